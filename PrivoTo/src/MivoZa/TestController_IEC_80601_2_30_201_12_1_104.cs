/*
 * Runs the repeatability test for this item. The viewer's TableNumber chooses which ProcedureItems
 * group of the XML is used. PreRun wires the BPA700 blood pressure callback and the viewer's
 * completion and table-selection events, then starts the viewer's test; PostRun stops it. Only
 * table 0 carries blood pressure settings, which are range-checked before use. Saving writes a
 * Neonatal copy and an Other copy of the selected table's template.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PrivoTo;

namespace MivoZa
{
    //TestController_IEC_80601_2_30_201_12_1_104          Measurement repeatability
    internal class TestController_IEC_80601_2_30_201_12_1_104 : TestController_IEC_80601_2_30
    {
        public TestController_IEC_80601_2_30_201_12_1_104(XmlDocument xmlDocument) : base(xmlDocument)
        {
            TestViewerType = typeof(TestSettingViewer_IEC_80601_2_30_201_12_1_104);
        }

        protected override string Id => "iec_80601_2_30_201_12_1_104";

        /// <summary>
        /// run before a test start.
        /// Register the blood pressure callback and the viewer's test events.
        /// Clear result. 
        /// </summary>
        public override void PreRun()
        {
            // The viewer cast and the device cast below both throw if the runtime types differ.
            var sender = ((TestSettingViewer_IEC_80601_2_30_201_12_1_104)TestViewer);
            ((AssistantDeviceBPA700)(IAssistantDevice.Instance)).bloodPressureCallback = sender.BloodPressureCallback;

            // Removing a handler before adding it stops repeated PreRun calls from stacking
            // duplicate subscriptions. Delegates built from the same instance method compare
            // equal, so the removal matches the earlier addition.
            sender.TestCompleted -= new EventHandler(onTestCompleted);
            sender.TableSelected -= new TestSettingViewer_IEC_80601_2_30_201_12_1_104.TableSelectedHandler(onTableSelecded);
            sender.TestCompleted += new EventHandler(onTestCompleted);
            sender.TableSelected += new TestSettingViewer_IEC_80601_2_30_201_12_1_104.TableSelectedHandler(onTableSelecded);
            sender.ClearResult();
            sender.IndicateTest(true);
            sender.EnableModify(false);
            sender.StartTest();
        }

        public override void PostRun()
        {
            var sender = ((TestSettingViewer_IEC_80601_2_30_201_12_1_104)TestViewer);
            sender.IndicateTest(false);
            sender.EnableModify(true);
            sender.StopTest();
        }

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                var sender = (TestSettingViewer_IEC_80601_2_30_201_12_1_104)TestViewer;
                var dict = new Dictionary<string, string>
                {
                    { "isAdult", sender.IsAdult ? "ON":"OFF" }
                };

                // Only table 0 adds the pressure and pulse values. Those values must pass the
                // checks with both 4 and 5, or the getter throws. Other tables get only isAdult.
                if (sender.TableNumber == 0)
                {
                    dict.Add("systolic", sender.Systolic.ToString());
                    dict.Add("diastolic", sender.Diastolic.ToString());
                    dict.Add("envelopesys", sender.EnvelopeSys.ToString());
                    dict.Add("envelopedias", sender.EnvelopeDia.ToString());
                    dict.Add("pulseVol", sender.PulseVolume.ToString());


                    //Check value with ALS shiftValue
                    //300  4 Other
                    if (!Utils.CheckAssistantBloodPressure(4, 0, sender.Systolic, sender.Diastolic,
                        sender.PulseVolume, sender.EnvelopeSys, sender.EnvelopeDia))
                        throw new Exception(string.Format("Error: shift value is out of range"));

                    //150  5 Neonate
                    if (!Utils.CheckAssistantBloodPressure(5, 0, sender.Systolic, sender.Diastolic,
                        sender.PulseVolume, sender.EnvelopeSys, sender.EnvelopeDia))
                        throw new Exception("Error: shift value is out of range");
                }

                // For table 2, for example, the path ends in
                // /ProcedureItems[@table="2"]/ProcedureItem. A table number with no matching
                // element selects no nodes.
                var xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems[@table=\"{2}\"]/ProcedureItem", StandardName, Id, sender.TableNumber);
                var nodes = xmlDocument.SelectNodes(xpath);
                return ParseProcedureItems(nodes, dict);
            }
        }

        protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
        {
            var sender = ((TestSettingViewer_IEC_80601_2_30_201_12_1_104)TestViewer);
            bool[] pres = new bool[] { false, true };
            string[] nodenames = new string[] { "Neonatal", "Other" };
            for (int i = 0; i < pres.Length; i++)
            {
                // The template is picked by the viewer's current TableNumber. The same path is
                // cloned on both passes, and a null clone stops the method.
                var xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems[@table=\"{2}\"]",
                                           StandardName, Id, sender.TableNumber);
                var xmlProcedureItem = (XmlElement)CloneXmlNode(xmlDoc, xpath);
                if (xmlProcedureItem == null) { return; }

                xmlProcedureItem.SetAttribute("name", nodenames[i]);
                // The viewer's IsAdult is overwritten on each pass and ends as true after saving.
                sender.IsAdult = pres[i];
                var dict = new Dictionary<string, string>
                {
                    {"isAdult", sender.IsAdult?"ON":"OFF" }
                };
                if (sender.TableNumber == 0)
                {
                    // For table 0 the saved systolic and diastolic values are fixed strings for
                    // each group, 300/100 for Other and 150/40 for Neonatal, not the viewer's
                    // entries. Only pulseVol comes from the viewer.
                    dict.Add("systolic", sender.IsAdult ? "300" : "150");
                    dict.Add("diastolic", sender.IsAdult ? "100" : "40");
                    dict.Add("pulseVol", sender.PulseVolume.ToString());
                }

                FormatTextXmlProcedureItems(xmlProcedureItem, dict);
                xmlTestItem.AppendChild(xmlProcedureItem);
            }
        }

        private void onTableSelecded(double[] x, double[] y)
        {
            // The x and y arrays from the selected table are passed unchanged to the assistant
            // device.
            IAssistantDevice.Instance.InvokeTableSelected(x, y);
        }
        private void onTestCompleted(object sender, EventArgs e)
        {
            // Completion of the viewer's test tells the device the run is finished.
            IAssistantDevice.Instance.InvokeFinish();
        }
    }

}
