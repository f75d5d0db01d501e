/*
 * Runs a blood-pressure test item whose readings the settings viewer collects while its test is
 * running. The constructor subscribes once to the viewer's TestCompleted and TableChange events
 * and forwards them to the assistant device as InvokeFinish and InvokeSave(false). PreRun installs
 * the viewer's blood-pressure callback on the device, clears results, disables the viewer's
 * buttons and starts the test; PostRun turns the indicator off, re-enables the buttons and stops
 * the test. ProcedureItem takes the viewer's values as text, throws a range message for an empty
 * one, and parses this item's ProcedureItem nodes with them. Saving writes one ProcedureItems copy
 * per age category.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using PrivoTo;

namespace MivoZa
{
    class TestController_YY_9706_230_2_30_201_12_1_101 : TestController_YY_9706_230_2_30
    {
        public TestController_YY_9706_230_2_30_201_12_1_101(XmlDocument xmlDocument) : base(xmlDocument)
        {
            // TestViewer is read only after TestViewerType is set. The two subscriptions made here
            // last as long as the controller, and PreRun and PostRun neither add nor remove them.
            TestViewerType = typeof(TestSettingViewer_YY_9706_230_2_30_201_12_1_101);
            TestSettingViewer_YY_9706_230_2_30_201_12_1_101 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_101;
            viewer.TestCompleted += onTestCompleted;
            viewer.TableChange += onTableChange;
        }

        protected override string Id
        {
            get { return "yy_9706_230_2_30_201_12_1_101"; }
        }

        public override void PreRun()
        {
            // The viewer's handler becomes the device's blood-pressure callback before the test
            // starts. The plain assignment replaces any earlier callback, and the cast throws if
            // the device instance is not AssistantDeviceBPA700.
            TestSettingViewer_YY_9706_230_2_30_201_12_1_101 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_101;

            ((AssistantDeviceBPA700)IAssistantDevice.Instance).bloodPressureCallback = viewer.BloodPressureCallback;

            viewer.IndicateTest(true);

            viewer.ClearResult();
            viewer.EnableButton(false);
            // StartTest is the last call, coming after ClearResult and after the buttons are
            // disabled.
            viewer.StartTest();
        }

        public override void PostRun()
        {
            TestSettingViewer_YY_9706_230_2_30_201_12_1_101 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_101;

            viewer.IndicateTest(false);

            viewer.EnableButton(true);
            // The buttons are re-enabled before StopTest runs.
            viewer.StopTest();
        }

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                TestSettingViewer_YY_9706_230_2_30_201_12_1_101 viewer
                  = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_101;

                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("isAdult", viewer.IsAdult ? "ON" : "OFF");

                // The viewer exposes these values as strings, so an empty value reaches the check
                // below as an empty string rather than failing a conversion.
                dict.Add("systolic", viewer.Systolic);
                dict.Add("diastolic", viewer.Diastolic);
                dict.Add("pulseVol", viewer.PulseVolume);
                dict.Add("envelopesys", viewer.EnvelopeSys);
                dict.Add("envelopedias", viewer.EnvelopeDia);

                // Picks which entry of each per-unit min/max array in ParametersDefault appears in
                // the error messages; the pulse-volume limits are not indexed by it.
                int pressureUnitIndex = MainForm.Instance.CurrentPressureUnit;

                // Only empty values throw, each with the allowed range for its own field, and
                // whichever empty entry the loop reaches first decides the message. Non-empty
                // values pass on unchecked, and isAdult, always ON or OFF, never throws.
                foreach (KeyValuePair<string, string> keyValue in dict)
                {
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

                // Filters by StandardName and this item's Id, then hands the node list and the
                // dictionary to ParseProcedureItems.
                string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems/ProcedureItem",
                    StandardName, Id);
                XmlNodeList xmlProcedureItems = xmlDocument.SelectNodes(xpath);

                return ParseProcedureItems(xmlProcedureItems, dict);
            }
        }

        protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
        {
            TestSettingViewer_YY_9706_230_2_30_201_12_1_101 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_101;

            // Entry i of bIsAdults goes with entry i of strAgeCategory. The loop length comes from
            // strAgeCategory, so both arrays must stay the same length.
            bool[] bIsAdults = new bool[] { false, true};
            string[] strAgeCategory = new string[] { "Neonatal", "Other" };
            for (int i = 0; i < strAgeCategory.Length; i++)
            {
                string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}",
                  StandardName, Id, "ProcedureItems");
                XmlElement xmlProcedureItems = CloneXmlNode(xmlDoc, xpath) as XmlElement;
                // Returning here skips any remaining category, so a missing node on the first pass
                // writes nothing.
                if (xmlProcedureItems == null)
                    return;

                xmlProcedureItems.SetAttribute("name", strAgeCategory[i]);

                Dictionary<string, string> dict = new Dictionary<string, string>();
                // The age flag comes from the array and the viewer's IsAdult is left alone. Both
                // copies therefore carry the same viewer values and differ only in isAdult and the
                // name attribute.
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
        /// Raised by the viewer when its test finishes, and tells the assistant device to finish.
        /// </summary>
        private void onTestCompleted(object sender, EventArgs e)
        {
            IAssistantDevice.Instance.InvokeFinish();
        }

        /// <summary>
        /// Saves through the device, with argument false, each time the viewer reports a table
        /// change.
        /// </summary>
        private void onTableChange(object sender, EventArgs e)
        {
            IAssistantDevice.Instance.InvokeSave(false);
        }
    }
}
