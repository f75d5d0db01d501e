/*
 * Controls a blood pressure test item whose procedures are split into numbered tables chosen in
 * the viewer. The constructor forwards each TableChange from the viewer to the device as
 * InvokeSave(false). PreRun gives the BPA700 device's blood pressure callback to the viewer and
 * clears its cell colours, verdict table and MeanSTD display without starting a test. PostRun
 * restores the viewer. ProcedureItem builds tags from the viewer's readings and test index for the
 * selected table. DoSaveToDocumentProcedureItems saves every table for both patient types.
 */
using System;
using System.Collections.Generic;

using System.Xml;


namespace MivoZa
{
    class TestController_YY_9706_230_2_30_201_12_1_107 : TestController_YY_9706_230_2_30
    {
        public TestController_YY_9706_230_2_30_201_12_1_107(XmlDocument xmlDocument)
            : base(xmlDocument)
        {
            // TableChange is attached once here, so every table change during this controller's
            // lifetime sends a save request to the device.
            this.TestViewerType = typeof(TestSettingViewer_YY_9706_230_2_30_201_12_1_107);
            (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_107).TableChange += new EventHandler(onTableChange);
        }

        protected override string Id { get { return "yy_9706_230_2_30_201_12_1_107"; } }

        public override void PreRun()
        {
            var viewer = (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_107);
            // The device must be an AssistantDeviceBPA700; any other type leaves device null and
            // the assignment throws.
            AssistantDeviceBPA700 device = IAssistantDevice.Instance as AssistantDeviceBPA700;
            device.bloodPressureCallback = viewer.BloodPressureCallback;

            // No StartTest call is made; PreRun only prepares the viewer's display and locks its
            // button.
            viewer.ResetCellBackColor();
            viewer.IndicateTest(true);
            viewer.EnableButton(false);

            viewer.ClearVerdictTable();
            viewer.ClearMeanSTD();
        }

        public override void PostRun()
        {
            var viewer = (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_107);
            viewer.ResetCellBackColor();
            viewer.IndicateTest(false);
            viewer.EnableButton(true);
        }

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                var viewer = (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_107);
                Dictionary<string, string> tags = new Dictionary<string, string>();

                tags.Add("isAdult", viewer.IsAdult ? "ON" : "OFF");
                tags.Add("systolic", viewer.Systolic.ToString());
                tags.Add("diastolic", viewer.Diastolic.ToString());
                tags.Add("envelopesys", viewer.EnvelopeSys.ToString());
                tags.Add("envelopedias", viewer.EnvelopeDia.ToString());
                tags.Add("heartRate", viewer.HeartRate.ToString());
                tags.Add("pulseVol", viewer.PulseVolume.ToString());
                tags.Add("begin", viewer.TestIndex.ToString());

                if (!PrivoTo.Utils.CheckAssistantBloodPressure(4, 0, viewer.Systolic, viewer.Diastolic, viewer.PulseVolume, viewer.EnvelopeSys, viewer.EnvelopeDia))
                {
                    throw new Exception(string.Format("Error: shift value is out of range"));
                }
                if (!PrivoTo.Utils.CheckAssistantBloodPressure(5, 0, viewer.Systolic, viewer.Diastolic, viewer.PulseVolume, viewer.EnvelopeSys, viewer.EnvelopeDia))
                {
                    throw new Exception("Error: shift value is out of range");
                }
                // Only the ProcedureItems group whose table attribute equals the viewer's
                // TableNumber is used. For example, TableNumber 2 selects
                // ProcedureItems[@table="2"]. A number with no such group gives an empty list.
                String xpath = String.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems[@table=\"{2}\"]/ProcedureItem", this.StandardName, this.Id, viewer.TableNumber);
                XmlNodeList xmlList = this.xmlDocument.SelectNodes(xpath);
                return this.ParseProcedureItems(xmlList, tags);
            }
        }

        protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
        {
            var viewer = (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_107);

            // Four tables times two patient types give eight saved elements in table order, with
            // each table's Neonatal element before its Other.
            string[] tables = { "BStartValues", "AStartValues", "AEndValues", "BEndValues" };
            bool originalIsAdult = viewer.IsAdult;
            bool[] bAdults = { false, true };
            string[] names = { "Neonatal", "Other" };
            for (int i = 0; i < tables.Length; i++)
            {
                for (int index = 0; index < bAdults.Length; ++index)
                {
                    // The loop index i, not the table name, fills the table attribute: i = 2 with
                    // index = 1 clones ProcedureItems[@table="2"] and names it AEndValues_Other.
                    String xpath = String.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems[@table=\"{2}\"]", this.StandardName, this.Id, i);
                    XmlElement xmlElement = (XmlElement)this.CloneXmlNode(xmlDoc, xpath);
                    if (xmlElement == null)
                    {
                        // When a group is missing, the viewer's patient type is restored before
                        // returning; elements already appended stay in xmlTestItem.
                        viewer.IsAdult = originalIsAdult;
                        return;
                    }

                    xmlElement.SetAttribute("name", string.Format("{0}_{1}", tables[i], names[index]));
                    // Set before the values are read, because Systolic, Diastolic and the other
                    // values may depend on the patient type; the original type is restored afterwards.
                    viewer.IsAdult = bAdults[index];
                    Dictionary<string, string> tags = new Dictionary<string, string>();
                    // isAdult comes straight from bAdults, which matches what the viewer was just
                    // set to.
                    tags.Add("isAdult", bAdults[index] ? "ON" : "OFF");
                    tags.Add("systolic", viewer.Systolic.ToString());
                    tags.Add("diastolic", viewer.Diastolic.ToString());
                    tags.Add("envelopesys", viewer.EnvelopeSys.ToString());
                    tags.Add("envelopedias", viewer.EnvelopeDia.ToString());
                    tags.Add("heartRate", viewer.HeartRate.ToString());
                    tags.Add("pulseVol", viewer.PulseVolume.ToString());
                    tags.Add("begin", viewer.TestIndex.ToString());
                    this.FormatTextXmlProcedureItems(xmlElement, tags);
                    xmlTestItem.AppendChild(xmlElement);
                }
            }
            viewer.IsAdult = originalIsAdult;
        }

        private void onTableChange(object sender, EventArgs e)
        {
            IAssistantDevice.Instance.InvokeSave(false);
        }

    }
}
