using System.IO;

namespace PrivoTo
{
    public static class UtilConfig
    {
        /// <summary>
        /// Indexes of the assistant viewers' {neonatal, adult} arrays.
        /// </summary>
        public const int AssistantNenotal = 0;
        public const int AssistantAdult = 1;
        /// <summary>
        /// Height of a collapsed row; matches AutoSequenceBox's item height.
        /// </summary>
        public const int GroupBoxDefaultHeight = 50;
        /// <summary>
        /// Graph update period in milliseconds.
        /// </summary>
        public const int PressureSamplingTime = 50;
        /// <summary>
        /// Pressure below which plotting stops after a run, like RecordData's STOP_PRESSURE.
        /// </summary>
        public const double StopUpdateGraphPressure = 5;
        public const double PressureMaxValue = 410;
        public const string FontName = "Segoe UI";

        public static string AssistantXsltFilePath
        {
            get { return Path.Combine(Utils.AssistantDataFolder(), "Assistant.xslt"); }
        }
    }
}
