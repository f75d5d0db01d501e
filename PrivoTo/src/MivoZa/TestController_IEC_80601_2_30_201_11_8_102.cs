/*
 * Drives the viewer for this test item through a run and builds its procedure items from the
 * viewer's blood pressure settings. PreRun disables editing, clears old results and routes the
 * BPA700 device's readings into the viewer. PostRun restores the indicator and editing. The getter
 * checks the settings against both patient groups before it fills the matching XML templates.
 * Saving adds a Neonatal copy and an Other copy of the template to the output.
 */
#define customized

using System;
using System.Collections.Generic;
using System.Xml;
using PrivoTo;

namespace MivoZa
{
    /// <summary>
    /// Low-level protective function
    /// </summary>
    internal class TestController_IEC_80601_2_30_201_11_8_102 : TestController_IEC_80601_2_30
    {
        public TestController_IEC_80601_2_30_201_11_8_102(XmlDocument xmlDocument) : base(xmlDocument)
        {
            TestViewerType = typeof(TestSettingViewer_IEC_80601_2_30_201_11_8_102);
        }

        protected override string Id => "iec_80601_2_30_201_11_8_102";

        /// <summary>
        /// run before a test start.
        /// modify text in TestSettingViewer
        /// </summary>
        public override void PreRun()
        {
            // The cast requires TestViewer to be this item's viewer type. The device cast after
            // ClearResult requires an AssistantDeviceBPA700; without it PreRun throws after the
            // viewer has already been locked.
            var sender = (TestSettingViewer_IEC_80601_2_30_201_11_8_102)TestViewer;
            sender.IndicateTest(true);
            sender.EnableModify(false);
            sender.ClearResult();

            ((AssistantDeviceBPA700)IAssistantDevice.Instance).bloodPressureCallback =
                sender.BloodPressureCallback;
        }

        public override void PostRun()
        {
            var sender = (TestSettingViewer_IEC_80601_2_30_201_11_8_102)TestViewer;
            sender.IndicateTest(false);
            sender.EnableModify(true);
        }        

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                var sender = (TestSettingViewer_IEC_80601_2_30_201_11_8_102)TestViewer;
                // Each key fills the placeholder of the same name in the templates. The two checks
                // below use 4 and then 5, so one set of values has to satisfy both. A failure
                // throws with the same message either way.
                var dict = new Dictionary<string, string>
                {
                    {"isAdult", sender.IsAdult ? "ON" : "OFF"},
                    {"systolic", sender.Systolic.ToString()},
                    {"diastolic", sender.Diastolic.ToString()},
                    {"envelopesys", sender.EnvelopeSys.ToString()},
                    {"envelopedias", sender.EnvelopeDia.ToString()},
                    {"pulseVol", sender.PulseVolume.ToString()}
                };

                //300  4 Other
                if (!Utils.CheckAssistantBloodPressure(4, 0, sender.Systolic, sender.Diastolic,
                    sender.PulseVolume, sender.EnvelopeSys, sender.EnvelopeDia))
                    throw new Exception(string.Format("Error: shift value is out of range"));

                //150  5 Neonate
                if (!Utils.CheckAssistantBloodPressure(5, 0, sender.Systolic, sender.Diastolic,
                    sender.PulseVolume, sender.EnvelopeSys, sender.EnvelopeDia))
                    throw new Exception("Error: shift value is out of range");

                // Only ProcedureItem children of this Id's ProcedureItems under the standard named
                // by StandardName are selected and parsed with the dictionary.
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
            var sender = (TestSettingViewer_IEC_80601_2_30_201_11_8_102)TestViewer;
            // There are two passes: Neonatal with IsAdult false, then Other with IsAdult true. The
            // viewer keeps IsAdult true once the loop ends.
            bool[] isAdults = new bool[] { false, true };
            string[] nodenames = new string[] { "Neonatal", "Other" };
            for (int i = 0; i < isAdults.Length; i++)
            {
                var xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}",
                                           StandardName, Id, "ProcedureItems");
                // The template path does not change between passes, so a null clone on the first
                // pass means no copy is written.
                var xmlProcedureItem = (XmlElement)CloneXmlNode(xmlDoc, xpath);
                if (xmlProcedureItem == null) { return; }

                xmlProcedureItem.SetAttribute("name", nodenames[i]);
                // Setting IsAdult comes before PulseVolume is read, and the saved copy is filled
                // with only these two keys.
                sender.IsAdult = isAdults[i];
                var dict = new Dictionary<string, string>
                {
                    {"isAdult", sender.IsAdult ? "ON":"OFF" },
                    {"pulseVol", sender.PulseVolume.ToString()}
                };
                FormatTextXmlProcedureItems(xmlProcedureItem, dict);

                xmlTestItem.AppendChild(xmlProcedureItem);
            }
        }
    }
}
