/*
 * Connects one settings viewer to the BPA700 assistant device and turns the viewer's entries into
 * procedure items. PreRun locks the viewer and sends the device's blood pressure readings to it,
 * and PostRun unlocks it, so the two calls bracket a run. The ProcedureItem getter checks the
 * entered values and fills the XML templates found by standard name and Id.
 * DoSaveToDocumentProcedureItems writes one filled copy of the template per patient group into the
 * saved document.
 */
#define customized
//TestController_IEC_80601_2_30_201_11_8_101                 Electronic Auscultation
using System;
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json;
using System.Windows.Forms;
using PrivoTo;

namespace MivoZa
{
    /// <summary>
    /// Auscultation
    /// </summary>
    internal class TestController_IEC_80601_2_30_201_11_8_101 : TestController_IEC_80601_2_30
    {


        public TestController_IEC_80601_2_30_201_11_8_101(XmlDocument xmlDocument) : base(xmlDocument)
        {
            TestViewerType = typeof(TestSettingViewer_IEC_80601_2_30_201_11_8_101);
        }

        protected override string Id => "iec_80601_2_30_201_11_8_101";

        /// <summary>
        /// run before a test start.
        /// modify text in TestSettingViewer
        /// </summary>
        public override void PreRun()
        {
            // The cast throws if TestViewer is not this item's viewer type. The cast of
            // IAssistantDevice.Instance below throws unless the device is an
            // AssistantDeviceBPA700; once it succeeds, that device's blood pressure callback goes
            // to this viewer.
            var sender = (TestSettingViewer_IEC_80601_2_30_201_11_8_101)TestViewer;
            sender.IndicateTest(true);
            sender.EnableModify(false);
            sender.ClearResult();

            ((AssistantDeviceBPA700)IAssistantDevice.Instance).bloodPressureCallback =
                sender.BloodPressureCallback;
        }

        public override void PostRun()
        {
            var sender = (TestSettingViewer_IEC_80601_2_30_201_11_8_101)TestViewer;
            sender.IndicateTest(false);
            sender.EnableModify(true);
        }

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                var sender = (TestSettingViewer_IEC_80601_2_30_201_11_8_101)TestViewer;
                // The keys match placeholders in the XML templates, and isAdult becomes ON or OFF.
                // The values must then pass the checks with both 4 and 5, whatever IsAdult is set
                // to, or the getter throws before any XML is read.
                var dict = new Dictionary<string, string>
                {
                    {"isAdult", sender.IsAdult ? "ON":"OFF" },
                    { "systolic", sender.Systolic.ToString() },
                    { "diastolic", sender.Diastolic.ToString() },
                    { "envelopesys", sender.EnvelopeSys.ToString() },
                    { "envelopedias", sender.EnvelopeDia.ToString() },
                    { "pulseVol", sender.PulseVolume.ToString() }
                };

                //300  4 Other
                if (!Utils.CheckAssistantBloodPressure(4, 0, sender.Systolic, sender.Diastolic,
                    sender.PulseVolume, sender.EnvelopeSys, sender.EnvelopeDia))
                    throw new Exception(string.Format("Error: shift value is out of range"));

                //150  5 Neonate
                if (!Utils.CheckAssistantBloodPressure(5, 0, sender.Systolic, sender.Diastolic,
                    sender.PulseVolume, sender.EnvelopeSys, sender.EnvelopeDia))
                    throw new Exception("Error: shift value is out of range");

                // For this item the path is /Standards/Standard[@name="IEC
                // 80601-2-30:2018"]/TestItems/TestItem[@id="iec_80601_2_30_201_11_8_101"]/ProcedureItems/ProcedureItem.
                var xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems/ProcedureItem", StandardName, Id);
                var nodes = xmlDocument.SelectNodes(xpath);
                return ParseProcedureItems(nodes, dict);
            }
        }

        /// <summary>
        /// Save Results
        /// Save settings
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlTestItem"></param>
        protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
        {
            var sender = (TestSettingViewer_IEC_80601_2_30_201_11_8_101)TestViewer;
            // Index 0 writes the Neonatal copy with IsAdult false and index 1 writes the Other
            // copy with IsAdult true, so the two arrays must stay aligned. After saving, the
            // viewer is left with IsAdult set to true.
            bool[] isAdults = new bool[] { false, true };
            string[] nodenames = new string[] { "Neonatal", "Other" };
            for (int i = 0; i < isAdults.Length; i++)
            {
                var xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}",
                                           StandardName, Id, "ProcedureItems");
                // Each pass clones the same template path; a null clone ends the method, and
                // nothing more is appended.
                var xmlProcedureItem = (XmlElement)CloneXmlNode(xmlDoc, xpath);
                if (xmlProcedureItem == null) { return; }

                xmlProcedureItem.SetAttribute("name", nodenames[i]);
                // IsAdult is set before PulseVolume is read below. Only isAdult and pulseVol are
                // filled into the saved copy.
                sender.IsAdult = isAdults[i];
                var dict = new Dictionary<string, string>
                {
                    {"isAdult", sender.IsAdult ? "ON":"OFF" },
                    { "pulseVol", sender.PulseVolume.ToString() }
                };
                FormatTextXmlProcedureItems(xmlProcedureItem, dict);

                xmlTestItem.AppendChild(xmlProcedureItem);
            }
        }
    }
}
