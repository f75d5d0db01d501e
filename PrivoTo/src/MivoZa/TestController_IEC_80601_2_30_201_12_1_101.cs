/*
 * Runs the pressure test for this item by starting and stopping the viewer's own test. It passes
 * the viewer's completion and table-change events on to the assistant device. The viewer returns
 * its settings as strings. The ProcedureItem getter rejects any empty field with a range message
 * before it fills the XML templates. Saving writes a Neonatal copy and an Other copy of the
 * template with the current settings.
 */
#define customized

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using PrivoTo;

namespace MivoZa
{
	#region TestController_IEC_80601_2_30_201_12_1_101              Pressure indication accuracy
	internal class TestController_IEC_80601_2_30_201_12_1_101 : TestController_IEC_80601_2_30
	{
        public TestController_IEC_80601_2_30_201_12_1_101(XmlDocument xmlDocument) : base(xmlDocument)
        {
            TestViewerType = typeof(TestSettingViewer_IEC_80601_2_30_201_12_1_101);

            // TestViewer is read right after TestViewerType is assigned, so the cast depends on
            // the viewer of that type being available here. The handlers are attached once, when
            // the controller is built.
            var tmp = (TestSettingViewer_IEC_80601_2_30_201_12_1_101)TestViewer;
            tmp.TestCompleted += new EventHandler(onTestCompleted);
            tmp.TableChange += new EventHandler(onTableChange);
        }

		protected override string Id => "iec_80601_2_30_201_12_1_101";

        public override void PreRun()
        {
            // The BPA700 callback is assigned before the viewer starts its test, so readings
            // produced once StartTest runs reach the viewer.
            var sender = (TestSettingViewer_IEC_80601_2_30_201_12_1_101)TestViewer;
            ((AssistantDeviceBPA700)IAssistantDevice.Instance).bloodPressureCallback = sender.BloodPressureCallback;
            sender.IndicateTest(true);
            sender.ClearResult();
            sender.EnableButton(false);
            // StartTest runs last, after results are cleared and buttons are disabled. PostRun
            // undoes these steps and then calls StopTest.
            sender.StartTest();
        }

        public override void PostRun()
		{
			var sender = (TestSettingViewer_IEC_80601_2_30_201_12_1_101)TestViewer;

            sender.IndicateTest(false);
            sender.EnableButton(true);
            sender.StopTest();
		}

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                var sender = (TestSettingViewer_IEC_80601_2_30_201_12_1_101)TestViewer;
                // The values are put in as the viewer returns them, without parsing. Only isAdult
                // is converted, to ON or OFF.
                var dict = new Dictionary<string, string>
                {
                    {"isAdult", sender.IsAdult ? "ON" : "OFF"},
                    {"systolic", sender.Systolic},
                    {"diastolic", sender.Diastolic},
                    {"pulseVol", sender.PulseVolume},
                    {"envelopesys", sender.EnvelopeSys},
                    {"envelopedias", sender.EnvelopeDia}
                };

                // The current unit selects which limits appear in the error text for the pressure
                // fields. The pulse volume limits do not depend on it.
                var unit = MainForm.Instance.CurrentPressureUnit;

                foreach (var entry in dict)
                {
                    // Only an exactly empty value is rejected. isAdult is always ON or OFF, so it
                    // never matches, and the first empty field found throws its own range message.
                    if (entry.Value == "")
                    {
                        if (entry.Key.Equals("systolic"))
                            throw new Exception(string.Format("Error: systolic range is {0} mmHg - {1} mmHg",
                                ParametersDefault.SystolicMin[unit], ParametersDefault.SystolicMax[unit]));
                        if (entry.Key.Equals("diastolic"))
                            throw new Exception(string.Format("Error: diastolic range is {0} mmHg - {1} mmHg",
                                ParametersDefault.DiastolicMin[unit], ParametersDefault.DiastolicMax[unit]));
                        if (entry.Key.Equals("pulseVol"))
                            throw new Exception(string.Format("Error: pulse volume range is {0} ml - {1} ml",
                                ParametersDefault.PulseVolumeMin, ParametersDefault.PulseVolumeMax));
                        if (entry.Key.Equals("envelopesys"))
                            throw new Exception(string.Format("Error: envelope systolic range is {0} mmHg - {1} mmHg",
                                ParametersDefault.EnvelopeMin[unit], ParametersDefault.EnvelopeMax[unit]));
                        if (entry.Key.Equals("envelopedias"))
                            throw new Exception(string.Format("Error: envelope diastolic range is {0} mmHg - {1} mmHg",
                                ParametersDefault.EnvelopeMin[unit], ParametersDefault.EnvelopeMax[unit]));
                    }
                }

                // This path selects every ProcedureItem under this Id's ProcedureItems for the
                // standard named by StandardName.
                var xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems/ProcedureItem", StandardName, Id);
                var nodes = xmlDocument.SelectNodes(xpath);
                return ParseProcedureItems(nodes, dict);
            }
        }
        
        protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
        {
            var sender = (TestSettingViewer_IEC_80601_2_30_201_12_1_101)TestViewer;
            // Index 0 is Neonatal with isAdult OFF and index 1 is Other with isAdult ON. Here the
            // flag comes from this array, so the viewer's own IsAdult is not changed.
            bool[] pres = new bool[] { false, true };
            string[] nodenames = new string[] { "Neonatal", "Other" };
            for (int i = 0; i < nodenames.Length; i++)
            {
                var xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}",
                                           StandardName, Id, "ProcedureItems");
                // A null clone ends the method; because the path is the same on both passes,
                // nothing is appended in that case.
                var xmlProcedureItem = (XmlElement)CloneXmlNode(xmlDoc, xpath);
                if (xmlProcedureItem == null) { return; }

                xmlProcedureItem.SetAttribute("name", nodenames[i]);
                // Both copies get the same pressure and pulse values from the viewer; only isAdult
                // and the name attribute differ.
                var dict = new Dictionary<string, string>
                {
                    {"isAdult", pres[i] ? "ON":"OFF" },
                    { "systolic", sender.Systolic },
                    { "diastolic", sender.Diastolic },
                    { "envelopesys", sender.EnvelopeSys },
                    { "envelopedias", sender.EnvelopeDia },
                    { "pulseVol", sender.PulseVolume }
                };

                FormatTextXmlProcedureItems(xmlProcedureItem, dict);
                xmlTestItem.AppendChild(xmlProcedureItem);
            }
        }

        private void onTestCompleted(object sender, EventArgs e)
        {
            // When the viewer finishes its test, the assistant device is told the run is finished.
            IAssistantDevice.Instance.InvokeFinish();
        }
        private void onTableChange(object sender, EventArgs e)
        {
            // Each table change in the viewer asks the device to save, passing false.
            IAssistantDevice.Instance.InvokeSave(false);
        }
    }
    #endregion
}
