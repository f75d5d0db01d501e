/*
 * Drives a blood pressure test item on the BPA700 assistant device. PreRun gives the device's
 * blood pressure callback to the viewer and forwards its completion and table selection events to
 * the shared device. It also locks the viewer's button until PostRun. ProcedureItem turns the
 * viewer's pressures, envelope shifts, heart rate and pulse volume into tags for this item's
 * procedure template, and refuses while either pressure is unset. DoSaveToDocumentProcedureItems
 * writes one copy per patient type.
 */
using System;
using System.Collections.Generic;

using System.Xml;


namespace MivoZa
{
    class TestController_YY_9706_230_2_30_201_104 : TestController_YY_9706_230_2_30
    {
        public TestController_YY_9706_230_2_30_201_104(XmlDocument xmlDocument)
            : base(xmlDocument)
        {
            this.TestViewerType = typeof(TestSettingViewer_YY_9706_230_2_30_201_104);
        }

        protected override string Id { get { return "yy_9706_230_2_30_201_104"; } }

        public override void ItemBeSelected()
        {
            (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_104).ItemBeSelected();
        }

        public override void PreRun()
        {
            var viewer = (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_104);
            // The assistant instance must be an AssistantDeviceBPA700; otherwise device is null
            // and the next line throws.
            AssistantDeviceBPA700 device = IAssistantDevice.Instance as AssistantDeviceBPA700;
            device.bloodPressureCallback = viewer.BloodPressureCallback;
            // Detached before subscribing so each event reaches its handler once per run.
            viewer.TestCompleted -= onTestCompleted;
            viewer.TableSelected -= onTableSelecded;
            viewer.TestCompleted += onTestCompleted;
            viewer.TableSelected += onTableSelecded;

            // The running indication, cleared results and locked button come before StartTest.
            // PostRun undoes them in reverse: it stops first and re-enables the button last.
            viewer.IndicateTest(true);
            viewer.ClearResult();
            viewer.EnableButton(false);
            
            viewer.StartTest();
        }

        public override void PostRun()
        {
            var viewer = (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_104);
            viewer.StopTest();
            viewer.IndicateTest(false);
            viewer.EnableButton(true);
        }

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                var viewer = (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_104);
                Dictionary<string, string> tags = new Dictionary<string, string>();

                tags.Add("isAdult", viewer.IsAdult ? "ON" : "OFF");
                // A value of -1 in either pressure throws, so no procedure items are built and the
                // XML is never queried.
                if (viewer.Systolic == -1 || viewer.Diastolic == -1)
                {
                    throw new Exception("Error: parameter is empty");
                }

                tags.Add("systolic", viewer.Systolic.ToString());
                tags.Add("diastolic", viewer.Diastolic.ToString());
                
                tags.Add("envelopesys", viewer.SystolicShift.ToString());
                tags.Add("envelopedias", viewer.DiastolicShift.ToString());

                tags.Add("heartRate", viewer.HeartRate.ToString());
                tags.Add("pulseVol", viewer.PulseVolume.ToString());

                // Every ProcedureItem under this item's id in the current standard is parsed
                // against the seven tags gathered above.
                String xpath = String.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems/ProcedureItem", this.StandardName, this.Id);
                XmlNodeList xmlList = this.xmlDocument.SelectNodes(xpath);
                return this.ParseProcedureItems(xmlList, tags);
            }
        }

        protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
        {
            var viewer = this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_104;

            // Unlike the sibling items, IsAdult is not set on the viewer in the loop; each saved
            // element takes its isAdult value from bAdults.
            bool[] bAdults = { false, true };
            // names[i] pairs with bAdults[i]: Neonatal goes with OFF and Other with ON.
            string[] names = { "Neonatal", "Other" };
            
            for (int i = 0; i < bAdults.Length; i++)
            {
                // The path does not change between passes, so a missing template returns on the
                // first pass with nothing appended.
                String xpath = String.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}", this.StandardName, this.Id, this.NODE);
                XmlElement xmlElement = (XmlElement)this.CloneXmlNode(xmlDoc, xpath);
                if (xmlElement == null)
                {
                    return;
                }
                xmlElement.SetAttribute("name", names[i]);
                Dictionary<string, string> tags = new Dictionary<string, string>();
                tags.Add("isAdult", bAdults[i] ? "ON" : "OFF");
                // Both copies take the same viewer readings; only the isAdult tag and the name
                // attribute differ between them.
                tags.Add("systolic", viewer.Systolic.ToString());
                tags.Add("diastolic", viewer.Diastolic.ToString());
                tags.Add("envelopesys", viewer.SystolicShift.ToString());
                tags.Add("envelopedias", viewer.DiastolicShift.ToString());
                tags.Add("heartRate", viewer.HeartRate.ToString());
                tags.Add("pulseVol", viewer.PulseVolume.ToString());

                this.FormatTextXmlProcedureItems(xmlElement, tags);
                xmlTestItem.AppendChild(xmlElement);
            }
        }

        private void onTestCompleted(object sender, EventArgs e)
        {
            IAssistantDevice.Instance.InvokeFinish();
        }

        private void onTableSelecded(double[] x, double[] y)
        {
            IAssistantDevice.Instance.InvokeTableSelected(x, y);
        }
    }
}
