/*
 * Runs a blood pressure test item on the BPA700 assistant device with isAdult fixed to ON, both in
 * the live procedure tags and in the single saved copy. The constructor forwards the viewer's
 * TestCompleted to the device as a finish signal. Each PreRun re-attaches table selection
 * forwarding, gives the device's blood pressure callback to the viewer, starts the test and locks
 * the button until PostRun. ProcedureItem checks the viewer's readings with two
 * CheckAssistantBloodPressure calls before parsing the procedure template.
 */
using System;

using System.Collections.Generic;

using System.Xml;

namespace MivoZa
{
    class TestController_YY_9706_230_2_30_201_105_3 : TestController_YY_9706_230_2_30
    {
        public TestController_YY_9706_230_2_30_201_105_3(XmlDocument xmlDocument)
            : base(xmlDocument)
        {
            // The completion handler is subscribed once at construction and stays attached for
            // every run of this controller.
            this.TestViewerType = typeof(TestSettingViewer_yy_9706_230_2_30_201_105_3);
            (this.TestViewer as TestSettingViewer_yy_9706_230_2_30_201_105_3).TestCompleted += onTestCompleted;
        }

        protected override string Id { get { return "yy_9706_230_2_30_201_105_3"; } }

        public override void ItemBeSelected()
        {
            (this.TestViewer as TestSettingViewer_yy_9706_230_2_30_201_105_3).ItemBeSelected();
        }

        public override void PreRun()
        {
            TestSettingViewer_yy_9706_230_2_30_201_105_3 viewer = (this.TestViewer as TestSettingViewer_yy_9706_230_2_30_201_105_3);
            // The assistant instance must be an AssistantDeviceBPA700; any other type leaves
            // device null and the next line throws.
            AssistantDeviceBPA700 device = IAssistantDevice.Instance as AssistantDeviceBPA700;
            device.bloodPressureCallback = viewer.BloodPressureCallback;
            // Detaching and then attaching keeps a single table selection forwarding across
            // repeated runs.
            viewer.TableSelected -= onTableSelecded;
            viewer.TableSelected += onTableSelecded;

            // StartTest comes before ClearResult and the button lock; PostRun stops the test
            // before re-enabling the button.
            viewer.StartTest();
            viewer.ClearResult();
            viewer.EnableBtn(false);
        }

        public override void PostRun()
        {
            var viewer = (this.TestViewer as TestSettingViewer_yy_9706_230_2_30_201_105_3);
            viewer.StopTest();
            viewer.EnableBtn(true);
        }

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                var viewer = (this.TestViewer as TestSettingViewer_yy_9706_230_2_30_201_105_3);
                Dictionary<string, string> tags = new Dictionary<string, string>();

                // isAdult is ON whatever the viewer's setting.
                tags.Add("isAdult", "ON"); 
                tags.Add("systolic", viewer.Systolic.ToString());
                tags.Add("diastolic", viewer.Diastolic.ToString());
                tags.Add("envelopesys", viewer.EnvelopeSys.ToString());
                tags.Add("envelopedias", viewer.EnvelopeDia.ToString());
                tags.Add("pulseVol", viewer.PulseVolume.ToString());

                // Either check failing throws before the XML query, so the caller gets an
                // exception instead of items.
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
            var viewer = this.TestViewer as TestSettingViewer_yy_9706_230_2_30_201_105_3;

            // Only one copy of the template is saved, because there is no loop over patient types.
            String xpath = String.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}", this.StandardName, this.Id, this.NODE);
            XmlElement xmlElement = (XmlElement)this.CloneXmlNode(xmlDoc, xpath);
            if (xmlElement == null)
            {
                return;
            }

            Dictionary<string, string> tags = new Dictionary<string, string>();
            // The saved copy carries only isAdult ON and pulseVol; pressures and envelope values
            // are not written.
            tags.Add("isAdult", "ON");
            tags.Add("pulseVol", viewer.PulseVolume.ToString());

            this.FormatTextXmlProcedureItems(xmlElement, tags);
            xmlTestItem.AppendChild(xmlElement);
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
