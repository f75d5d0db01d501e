/*
 * Runs a blood pressure test item on the BPA700 assistant device. From construction on, the
 * viewer's TestCompleted is forwarded to the device as a finish signal. PreRun re-attaches table
 * selection forwarding, gives the device's blood pressure callback to the viewer, turns on the
 * running indication and locks the button; PostRun releases them. ProcedureItem takes the viewer's
 * readings as tags and rejects them through two CheckAssistantBloodPressure calls.
 * DoSaveToDocumentProcedureItems saves one copy per patient type with fixed pressures.
 */
using System;
using System.Collections.Generic;

using System.Xml;
namespace MivoZa
{
    class TestController_YY_9706_230_2_30_201_105_2 : TestController_YY_9706_230_2_30
    {
        public TestController_YY_9706_230_2_30_201_105_2(XmlDocument xmlDocument)
            : base(xmlDocument)
        {
            // The completion handler is attached once per controller, so, unlike table selection,
            // it is not re-attached on each run.
            this.TestViewerType = typeof(TestSettingViewer_YY_9706_230_2_30_201_105_2);
            (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_105_2).TestCompleted += onTestCompleted;
        }

        protected override string Id { get { return "yy_9706_230_2_30_201_105_2"; } }

        public override void ItemBeSelected()
        {
            (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_105_2).ItemBeSelected();
        }

        public override void PreRun()
        {
            TestSettingViewer_YY_9706_230_2_30_201_105_2 viewer = (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_105_2);
            // The assistant instance must be an AssistantDeviceBPA700, or device is null and the
            // callback assignment throws.
            AssistantDeviceBPA700 device = IAssistantDevice.Instance as AssistantDeviceBPA700;
            device.bloodPressureCallback = viewer.BloodPressureCallback;
            // Removed and then added again, so a repeated PreRun still leaves one forwarding
            // subscription.
            viewer.TableSelected -= onTableSelecded;
            viewer.TableSelected += onTableSelecded;
            
            viewer.IndicateTest(true);
            viewer.ClearResult();
            viewer.EnableBtn(false);

            viewer.StartTest();
        }

        public override void PostRun()
        {
            var viewer = (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_105_2);
            viewer.EnableBtn(true);
            viewer.StopTest();
            viewer.IndicateTest(false);
        }

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                var viewer = (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_105_2);
                Dictionary<string, string> tags = new Dictionary<string, string>();

                tags.Add("isAdult", viewer.IsAdult ? "ON" : "OFF");
                // Unlike the saved copies, the live tags use the viewer's actual Systolic and
                // Diastolic.
                tags.Add("systolic", viewer.Systolic.ToString());
                tags.Add("diastolic", viewer.Diastolic.ToString());
                tags.Add("envelopesys", viewer.EnvelopeSys.ToString());
                tags.Add("envelopedias", viewer.EnvelopeDia.ToString());
                tags.Add("pulseVol", viewer.PulseVolume.ToString());

                // Both checks take the same readings and differ only in the first argument. Either
                // one failing throws, and no procedure items are built.
                if (!PrivoTo.Utils.CheckAssistantBloodPressure(4, 0, viewer.Systolic, viewer.Diastolic, viewer.PulseVolume, viewer.EnvelopeSys, viewer.EnvelopeDia))
                {
                    throw new Exception(string.Format("Error: shift value is out of range"));
                }
                if (!PrivoTo.Utils.CheckAssistantBloodPressure(5, 0, viewer.Systolic, viewer.Diastolic, viewer.PulseVolume, viewer.EnvelopeSys, viewer.EnvelopeDia))
                {
                    throw new Exception("Error: shift value is out of range");
                }

                String xpath = String.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems/ProcedureItem", this.StandardName, this.Id);
                XmlNodeList xmlList = this.xmlDocument.SelectNodes(xpath);
                return this.ParseProcedureItems(xmlList, tags);
            }
        }

        protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
        {
            TestSettingViewer_YY_9706_230_2_30_201_105_2 viewer = (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_105_2);

            bool[] bAdults = { false, true };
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

                // IsAdult is set on the viewer before PulseVolume is read, and it is left true
                // when the loop ends.
                viewer.IsAdult = bAdults[i];
                xmlElement.SetAttribute("name", names[i]);
                Dictionary<string, string> tags = new Dictionary<string, string>();
                tags.Add("isAdult", viewer.IsAdult ? "ON" : "OFF");
                // Trace: pass 0 gives a Neonatal element with OFF, 70 and 40; pass 1 gives an
                // Other element with ON, 120 and 80.
                tags.Add("systolic", viewer.IsAdult ? "120" : "70");
                tags.Add("diastolic", viewer.IsAdult ? "80" : "40");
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
