/*
 * Runs a blood-pressure test item that also sets the viewer's current cell and disables its
 * settings while the test runs. The constructor subscribes once to the viewer's TableChange event,
 * which saves through the assistant device. PreRun installs the viewer's blood-pressure callback
 * before starting the test, and PostRun re-enables the settings and stops the test. ProcedureItem
 * gathers the viewer's string values, throws a range message for an empty one, and parses this
 * item's ProcedureItem nodes with them. Saving appends one ProcedureItems copy for Neonatal and
 * one for Other. Before reading the viewer's values for each copy, it switches the viewer's adult
 * flag.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;
using PrivoTo;

namespace MivoZa
{
    class TestController_YY_9706_230_2_30_201_12_1_103 : TestController_YY_9706_230_2_30
    {
        public TestController_YY_9706_230_2_30_201_12_1_103(XmlDocument xmlDocument) : base(xmlDocument)
        {
            // TestViewer is cast only after its type is set, and TableChange is subscribed here
            // once per controller rather than on each run.
            TestViewerType = typeof(TestSettingViewer_YY_9706_230_2_30_201_12_1_103);
            (TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_103).TableChange += onTableChange;
        }

        protected override string Id
        {
            get { return "yy_9706_230_2_30_201_12_1_103"; }
        }

        public override void PreRun()
        {
            TestSettingViewer_YY_9706_230_2_30_201_12_1_103 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_103;

            ((AssistantDeviceBPA700)IAssistantDevice.Instance).bloodPressureCallback = viewer.BloodPressureCallback;

            // These calls all come after the device callback is installed, so StartTest runs last
            // with the callback already in place.
            viewer.SetCurrentCell();
            viewer.EnableSetting(false);
            viewer.IndicateTest(true);
            viewer.ClearResult();
            viewer.StartTest();
        }

        public override void PostRun()
        {
            TestSettingViewer_YY_9706_230_2_30_201_12_1_103 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_103;

            viewer.IndicateTest(false);
            viewer.EnableSetting(true);
            // StopTest runs after the settings are re-enabled, the reverse of PreRun, where
            // StartTest comes last.
            viewer.StopTest();
        }

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                TestSettingViewer_YY_9706_230_2_30_201_12_1_103 viewer
                  = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_103;

                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("isAdult", viewer.IsAdult ? "ON" : "OFF");

                // These viewer values are strings, so an empty one reaches the check below as ""
                // and a non-empty one passes on unparsed.
                dict.Add("systolic", viewer.Systolic);
                dict.Add("diastolic", viewer.Diastolic);
                dict.Add("pulseVol", viewer.PulseVolume);
                dict.Add("envelopesys", viewer.EnvelopeSys);
                dict.Add("envelopedias", viewer.EnvelopeDia);

                // Chooses which entry of each per-unit min/max array in ParametersDefault appears
                // in the messages; the pulse-volume limits are not indexed by unit.
                int pressureUnitIndex = MainForm.Instance.CurrentPressureUnit;

                foreach (KeyValuePair<string, string> keyValue in dict)
                {
                    // Only empty values are rejected, one field per throw, and isAdult, always ON
                    // or OFF, never matches.
                    if (keyValue.Value == "")
                    {
                        if (keyValue.Key.Equals("systolic"))
                        {
                            throw new Exception(string.Format("Error: systolic range is {0} mmHg - {1} mmHg",
                                    ParametersDefault.SystolicMin[pressureUnitIndex], ParametersDefault.SystolicMax[pressureUnitIndex]));
                        }
                        if (keyValue.Key.Equals("diastolic"))
                        {
                            throw new Exception(string.Format("Error: diastolic range is {0} mmHg - {1} mmHg",
                                ParametersDefault.DiastolicMin[pressureUnitIndex], ParametersDefault.DiastolicMax[pressureUnitIndex]));
                        }
                        if (keyValue.Key.Equals("pulseVol"))
                        {
                            throw new Exception(string.Format("Error: pulse volume range is {0} ml - {1} ml",
                                ParametersDefault.PulseVolumeMin, ParametersDefault.PulseVolumeMax));
                        }
                        if (keyValue.Key.Equals("envelopesys"))
                        {
                            throw new Exception(string.Format("Error: envelope systolic range is {0} mmHg - {1} mmHg",
                                ParametersDefault.EnvelopeMin[pressureUnitIndex], ParametersDefault.EnvelopeMax[pressureUnitIndex]));
                        }
                        if (keyValue.Key.Equals("envelopedias"))
                        {
                            throw new Exception(string.Format("Error: envelope diastolic range is {0} mmHg - {1} mmHg",
                                ParametersDefault.EnvelopeMin[pressureUnitIndex], ParametersDefault.EnvelopeMax[pressureUnitIndex]));
                        }
                    }
                }

                // Matches the ProcedureItem nodes under this item's TestItem in the Standard named
                // StandardName.
                string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems/ProcedureItem",
                    StandardName, Id);
                XmlNodeList xmlProcedureItems = xmlDocument.SelectNodes(xpath);

                return ParseProcedureItems(xmlProcedureItems, dict);
            }
        }

        protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
        {
            TestSettingViewer_YY_9706_230_2_30_201_12_1_103 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_103;

            bool[] bIsAdults = new bool[] { false, true };
            string[] strAgeCategory = new string[] { "Neonatal", "Other" };
            // Pass 0 writes Neonatal with IsAdult false, and pass 1 writes Other with IsAdult
            // true.
            for (int i = 0; i < bIsAdults.Length; i++)
            {
                string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}",
                  StandardName, Id, "ProcedureItems");
                XmlElement xmlProcedureItems = CloneXmlNode(xmlDoc, xpath) as XmlElement;
                // A missing node stops the loop, so a failure on the first pass saves no category.
                if (xmlProcedureItems == null)
                    return;

                xmlProcedureItems.SetAttribute("name", strAgeCategory[i]);
                // IsAdult is set before the values below are read, so any viewer value that
                // depends on it is read for this pass. After the loop the viewer is left with
                // IsAdult true.
                viewer.IsAdult = bIsAdults[i];
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("isAdult", bIsAdults[i] ? "ON" : "OFF");

                dict.Add("systolic", viewer.Systolic);
                dict.Add("diastolic", viewer.Diastolic);
                dict.Add("envelopesys", viewer.EnvelopeSys);
                dict.Add("envelopedias", viewer.EnvelopeDia);
                dict.Add("pulseVol", viewer.PulseVolume);

                FormatTextXmlProcedureItems(xmlProcedureItems, dict);

                xmlTestItem.AppendChild(xmlProcedureItems);
            }
        }

        /// <summary>
        /// Turns every table change into a device save with argument false.
        /// </summary>
        private void onTableChange(object sender, EventArgs e)
        {
            IAssistantDevice.Instance.InvokeSave(false);
        }
    }
}
