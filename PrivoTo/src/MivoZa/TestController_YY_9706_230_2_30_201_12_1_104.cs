/*
 * Runs a blood-pressure test item whose procedure depends on which table the viewer has selected.
 * PreRun installs the viewer's blood-pressure callback, subscribes to TestCompleted and
 * TableSelected, and starts the test. PostRun stops the test and unsubscribes, so the handlers are
 * attached only while a run is active. For table 0, ProcedureItem adds the pressure, envelope and
 * pulse-volume values and range-checks them; other tables carry only the adult flag. Both reading
 * and saving pick the ProcedureItems node whose table attribute equals the viewer's TableNumber.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using PrivoTo;

namespace MivoZa
{
    class TestController_YY_9706_230_2_30_201_12_1_104 : TestController_YY_9706_230_2_30
    {
        public TestController_YY_9706_230_2_30_201_12_1_104(XmlDocument xmlDocument) : base(xmlDocument)
        {
            TestViewerType = typeof(TestSettingViewer_YY_9706_230_2_30_201_12_1_104);
        }

        protected override string Id
        {
            get { return "yy_9706_230_2_30_201_12_1_104"; }
        }

        public override void PreRun()
        {
            // The plain assignment replaces the device's earlier blood-pressure callback, and the
            // cast throws if the device instance is not AssistantDeviceBPA700.
            TestSettingViewer_YY_9706_230_2_30_201_12_1_104 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_104;

            ((AssistantDeviceBPA700)IAssistantDevice.Instance).bloodPressureCallback = viewer.BloodPressureCallback;

            // These += lines run on every PreRun; PostRun removes them again.
            viewer.TestCompleted += onTestCompleted;
            viewer.TableSelected += onTableSelecded;

            viewer.ClearResult();
            viewer.IndicateTest(true);
            viewer.EnableModify(false);
            viewer.StartTest();
        }

        public override void PostRun()
        {
            TestSettingViewer_YY_9706_230_2_30_201_12_1_104 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_104;

            viewer.IndicateTest(false);
            viewer.EnableModify(true);
            viewer.StopTest();

            // These pair with the += lines in PreRun, so events raised between runs reach neither
            // handler.
            viewer.TestCompleted -= onTestCompleted;
            viewer.TableSelected -= onTableSelecded;
        }

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                TestSettingViewer_YY_9706_230_2_30_201_12_1_104 viewer
                  = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_104;

                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("isAdult", viewer.IsAdult ? "ON" : "OFF");

                // Only table 0 carries blood-pressure values; for any other TableNumber the
                // dictionary holds just isAdult and no range check runs.
                if (viewer.TableNumber == 0)
                {
                    dict.Add("systolic", viewer.Systolic.ToString());
                    dict.Add("diastolic", viewer.Diastolic.ToString());
                    dict.Add("envelopesys", viewer.EnvelopeSys.ToString());
                    dict.Add("envelopedias", viewer.EnvelopeDia.ToString());
                    dict.Add("pulseVol", viewer.PulseVolume.ToString());

                    // The values are checked with first argument 4 and then 5, and failing either
                    // throws before any procedure item is built.
                    if (!Utils.CheckAssistantBloodPressure(4, 0, viewer.Systolic, viewer.Diastolic,
                        viewer.PulseVolume, viewer.EnvelopeSys, viewer.EnvelopeDia))
                    {
                        throw new Exception(string.Format("Error: shift value is out of range"));
                    }
                    if (!Utils.CheckAssistantBloodPressure(5, 0, viewer.Systolic, viewer.Diastolic,
                        viewer.PulseVolume, viewer.EnvelopeSys, viewer.EnvelopeDia))
                    {
                        throw new Exception("Error: shift value is out of range");
                    }
                }
                // TableNumber goes into the table attribute filter; for example, table 2 selects
                // ProcedureItems[@table="2"], and with no matching node the list is empty.
                string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems[@table=\"{2}\"]/ProcedureItem",
                   StandardName, Id, viewer.TableNumber);
                XmlNodeList xmlProcedureItems = xmlDocument.SelectNodes(xpath);
                return ParseProcedureItems(xmlProcedureItems, dict);
            }
        }

        protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
        {
            TestSettingViewer_YY_9706_230_2_30_201_12_1_104 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_104;

            bool[] bIsAdults = new bool[] { false, true };
            string[] strAgeCategory = new string[] { "Neonatal", "Other" };
            for (int i = 0; i < bIsAdults.Length; i++)
            {
                string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems[@table=\"{2}\"]",
                  StandardName, Id, viewer.TableNumber);
                // Clones only the selected table's ProcedureItems; a missing node returns at once
                // and skips the remaining category.
                XmlElement xmlProcedureItems = CloneXmlNode(xmlDoc, xpath) as XmlElement;
                if (xmlProcedureItems == null)
                    return;

                xmlProcedureItems.SetAttribute("name", strAgeCategory[i]);

                // The viewer's adult flag is overwritten on each pass and left true after the
                // loop.
                viewer.IsAdult = bIsAdults[i];

                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("isAdult", viewer.IsAdult ? "ON" : "OFF");

                if (viewer.TableNumber == 0)
                {
                    // For table 0, fixed pressures are saved in place of the viewer's values:
                    // adult gets systolic 300 and diastolic 100, neonatal gets 150 and 40. Pulse
                    // volume still comes from the viewer.
                    dict.Add("systolic", viewer.IsAdult ? "300" : "150");
                    dict.Add("diastolic", viewer.IsAdult ? "100" : "40");
                    dict.Add("pulseVol", viewer.PulseVolume.ToString());
                }

                FormatTextXmlProcedureItems(xmlProcedureItems, dict);

                xmlTestItem.AppendChild(xmlProcedureItems);
            }
        }

        /// <summary>
        /// Passes the selected table's x and y arrays straight on to the device.
        /// </summary>
        private void onTableSelecded(double[] x, double[] y)
        {
            IAssistantDevice.Instance.InvokeTableSelected(x, y);
        }

        private void onTestCompleted(object sender, EventArgs e)
        {
            IAssistantDevice.Instance.InvokeFinish();
        }
    }
}
