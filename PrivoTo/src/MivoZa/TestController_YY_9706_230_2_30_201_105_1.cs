/*
 * Runs a blood pressure test item on the BPA700 assistant device. The constructor forwards the
 * viewer's TestCompleted to the device as a finish signal. PreRun re-attaches table selection
 * forwarding, gives the device's blood pressure callback to the viewer and locks its button until
 * PostRun. ProcedureItem builds tags from the patient type and viewer readings and checks them
 * with two calls to CheckAssistantBloodPressure before parsing the procedure template.
 * DoSaveToDocumentProcedureItems writes one copy per patient type.
 */
using System;
using System.Collections.Generic;

using System.Xml;
namespace MivoZa
{
    class TestController_YY_9706_230_2_30_201_105_1 : TestController_YY_9706_230_2_30
    {
        public TestController_YY_9706_230_2_30_201_105_1(XmlDocument xmlDocument)
            : base(xmlDocument)
        {
            // TestCompleted is subscribed once, at construction, so the same handler serves every
            // later run.
            this.TestViewerType = typeof(TestSettingViewer_YY_9706_230_2_30_201_105_1);

            (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_105_1).TestCompleted += onTestCompleted;
        }

        protected override string Id { get { return "yy_9706_230_2_30_201_105_1"; } }

        public override void PreRun()
        {
            TestSettingViewer_YY_9706_230_2_30_201_105_1 viewer = (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_105_1);
            AssistantDeviceBPA700 device = IAssistantDevice.Instance as AssistantDeviceBPA700;
            device.bloodPressureCallback = viewer.BloodPressureCallback;
            // Detaching first keeps a single table selection subscription, however many runs came
            // before.
            viewer.TableSelected -= onTableSelecded;
            viewer.TableSelected += onTableSelecded;

            viewer.StartTest();
            viewer.ClearResult();
            viewer.EnableBtn(false);
        }

        public override void PostRun()
        {
            var viewer = (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_105_1);
            viewer.StopTest();
            viewer.EnableBtn(true);
        }

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                var viewer = (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_105_1);
                Dictionary<string, string> tags = new Dictionary<string, string>();

                tags.Add("isAdult", viewer.IsAdult ? "ON" : "OFF");
                // The systolic and diastolic tags are fixed by patient type: 120/80 for adult and
                // 70/40 otherwise. The checks below use the viewer's own Systolic and Diastolic.
                tags.Add("systolic", viewer.IsAdult ? "120" : "70");
                tags.Add("diastolic", viewer.IsAdult ? "80" : "40");
                tags.Add("envelopesys", viewer.EnvelopeSys.ToString());
                tags.Add("envelopedias", viewer.EnvelopeDia.ToString());
                tags.Add("pulseVol", viewer.PulseVolume.ToString());

                // The two checks differ only in their first argument. If either one fails, it
                // throws before the XML is queried and no items are returned.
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
            var viewer = (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_105_1);

            bool[] bAdults = { false, true };
            string[] names = { "Neonatal", "Other" };
            for (int i = 0; i < bAdults.Length; i++)
            {
                // The path is identical on both passes, so a null clone ends the save on the first
                // pass with nothing appended.
                String xpath = String.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}", this.StandardName, this.Id, this.NODE);
                XmlElement xmlElement = (XmlElement)this.CloneXmlNode(xmlDoc, xpath);
                if (xmlElement == null)
                {
                    return;
                }

                // IsAdult is set on the viewer before PulseVolume is read, and it stays true once
                // the loop ends.
                viewer.IsAdult = bAdults[i];
                xmlElement.SetAttribute("name", names[i]);
                Dictionary<string, string> tags = new Dictionary<string, string>();
                tags.Add("isAdult", viewer.IsAdult ? "ON" : "OFF");
                // Saved copies carry only isAdult and pulseVol; no systolic, diastolic or envelope
                // tags are added.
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
