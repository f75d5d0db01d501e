/*
 * Declares the assistant standards, where Max equals the number of real entries before it, and the
 * interface for saving, loading and clearing test results in XML.
 */
using System.Windows.Forms;
using MivoZa;

namespace MivoZa
{
    public enum StandardAssistant
    {
        IEC_80601_2_30 = 0,
        YY_9703_2_30,
        Max,
    }

    public interface ITestSettingViewer
    {
        bool SaveTestResult(MivoZa.ITestController controller, System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlRoot, bool playZoneSave = false);
        bool LoadTestResult(MivoZa.ITestController controller, System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlRoot);
        void ClearAll();
    }
}
