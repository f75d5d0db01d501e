/*
 * Holds shared declarations: the kinds of test item, a cursor record with an enabled flag, an
 * activated flag, a position and a screen rectangle, an index enum for checked pressure points,
 * the interface each test item exposes to its host, and a callback for waveform changes that
 * carries a pressure and a percent.
 */
using System.Windows.Forms;
using System.Drawing;

namespace MivoZa
{
    #region struct definition
    public enum testItems {
        NeonatalMax,
        NeonatalMin,
        OtherMax,
        OtherMin,
    }

    public struct CursorData
    {
        public bool Enabled;
        public bool Activated;
        public double Position;
        public System.Drawing.Rectangle Area;
    }
    #endregion
}

namespace PrivoTo
{
    public enum CheckXIndex
    {
        /// <summary>
        /// None sits at -1, outside the 0 to 8 range of the real indices, so it can mark "no point"
        /// without clashing with one of them.
        /// </summary>
        None = -1,
        SettingPoint2 = 0,
        /// <summary>
        /// Prec is an alias of SettingPoint2, so both names stand for 0, and turning 0 back into a
        /// name may give either one.
        /// </summary>
        Prec = SettingPoint2,
        Pstart = 1,
        Systolic = 2,
        MAP2 = 3,
        MAP1 = 4,
        Diastolic = 5,
        Pend = 6,
        SettingPoint1 = 7,
        PulseVolume = 8,
    }

    public interface ITestItem
    {
        void onConnected(bool connected);
        void UpdateLanguage();
        void SetPressureUnit(int currentUnit);
        string GetName();
        int GetTestType();
        int GetIndex();
        void ClearEditedFlag();
        bool IsEdited();
        bool IsTesting();
        bool CheckParameterStartable();
        bool CheckParameterSaved();
        bool SaveAutoSequence(int order);
        void AutoSequence(bool enable);
        void SetStartEnable(bool enable);
        bool StartTest();
        bool StopTest();

        void SetResultControl(Control control);
        TestResultBaseControl GetResultControl();
    }

    public delegate void WaveformChangedHandler(double pressure, double percent);
}
