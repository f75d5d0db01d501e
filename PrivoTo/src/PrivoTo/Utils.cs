using System;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace PrivoTo
{
    public static class Utils
    {
        private static readonly ResourceManager langTexts = new ResourceManager(typeof(Utils));

        /// <summary>
        /// The UI text for key in the current UI culture (Utils.resx and its satellites); the key
        /// itself when no text exists.
        /// </summary>
        public static string GetLangText(string key)
        {
            return langTexts.GetString(key, CultureInfo.CurrentUICulture) ?? key;
        }

        /// <summary>
        /// Range check of one assistant field: 1 systolic, 2 diastolic, 3 pulse volume, 4 systolic
        /// and 5 diastolic envelope shift; other fields pass. unit indexes the ParametersDefault
        /// tables (0 = mmHg). A systolic or diastolic of -1 is not entered and skips the checks
        /// that relate the two.
        /// </summary>
        public static bool CheckAssistantBloodPressure(int field, int unit, double systolic, double diastolic, double pulseVolume, double envelopeSys, double envelopeDia)
        {
            double value;
            double min, max;
            switch (field)
            {
                case 1: value = systolic; min = ParametersDefault.SystolicMin[unit]; max = ParametersDefault.SystolicMax[unit]; break;
                case 2: value = diastolic; min = ParametersDefault.DiastolicMin[unit]; max = ParametersDefault.DiastolicMax[unit]; break;
                case 3: value = pulseVolume; min = ParametersDefault.PulseVolumeMin; max = ParametersDefault.PulseVolumeMax; break;
                case 4: value = envelopeSys; min = ParametersDefault.EnvelopeMin[unit]; max = ParametersDefault.EnvelopeMax[unit]; break;
                case 5: value = envelopeDia; min = ParametersDefault.EnvelopeMin[unit]; max = ParametersDefault.EnvelopeMax[unit]; break;
                default: return true;
            }
            if (value < min || value > max)
                return false;
            if (field == 3)
                return true;
            if (diastolic != -1 && diastolic + envelopeDia < 0)
                return false;
            if (systolic != -1 && diastolic != -1 && systolic + envelopeSys <= diastolic + envelopeDia)
                return false;
            return true;
        }

        /// <summary>
        /// Sets n to value clamped to its Minimum and Maximum and rounded to its DecimalPlaces.
        /// </summary>
        public static void SetNumericUpDownValue(NumericUpDown n, double value)
        {
            decimal v = Math.Round((decimal)value, n.DecimalPlaces);
            n.Value = Math.Min(n.Maximum, Math.Max(n.Minimum, v));
        }

        public static string BPDataFolder() { return DataFolder("BPData"); }
        public static string RecordDataFolder() { return DataFolder("RecordData"); }
        public static string AssistantDataFolder() { return DataFolder("Assistant"); }
        public static string MonitorByPressureHistoryDataFolder() { return DataFolder("MonitorByPressureHistory"); }
        public static string MonitorByTimeHistoryDataFolder() { return DataFolder("MonitorByTimeHistory"); }

        /// <summary>
        /// Opens a file or folder with the program the desktop has for it. Where none can open it
        /// (Mono then throws Win32Exception), nothing opens and the caller goes on.
        /// </summary>
        public static void OpenWithShell(string path)
        {
            try
            {
                System.Diagnostics.Process.Start(path);
            }
            catch (System.ComponentModel.Win32Exception)
            {
            }
        }

        /// <summary>
        /// A folder under the per-user data root (Documents\PrivoTo), created if missing.
        /// </summary>
        private static string DataFolder(string name)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "PrivoTo", name);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
