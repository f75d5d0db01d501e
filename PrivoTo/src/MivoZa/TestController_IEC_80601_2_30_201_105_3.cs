/*
 * Controls one test item whose viewer runs against an AssistantDeviceBPA700. It forwards the
 * viewer's test completion and table selections to that device. The constructor sets the viewer
 * type and subscribes to the viewer it creates. PreRun installs the viewer's blood pressure
 * callback on the device, subscribes to table selection and starts the viewer; PostRun stops it.
 * Procedure steps are filled from the viewer's pressure, envelope and pulse values after a range
 * check, while the export fills only isAdult and pulseVol.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using MivoZa.AssistantViewer;

namespace MivoZa
{
    internal class TestController_IEC_80601_2_30_201_105_3: TestController_IEC_80601_2_30
    {
        public TestController_IEC_80601_2_30_201_105_3(XmlDocument xmlDocument)
            : base(xmlDocument)
        {
            // The type must be set before TestViewer is read, because TestViewer returns null
            // without it; reading it here creates the viewer that the TestCompleted handler is
            // attached to.
            TestViewerType = typeof(TestSettingViewer_IEC_80601_2_30_201_105_3);
            (TestViewer as TestSettingViewer_IEC_80601_2_30_201_105_3).TestCompleted += 
                new EventHandler(onTestCompleted);
        }

        protected override string Id
        {
            get { return "iec_80601_2_30_201_105_3"; }
        }
        public override void ItemBeSelected()
        {
            (TestViewer as TestSettingViewer_IEC_80601_2_30_201_105_3).ItemBeSelected();
        }

        public override void PreRun()
        {
            
            // The current device must be an AssistantDeviceBPA700, or the cast throws
            // InvalidCastException.
            TestSettingViewer_IEC_80601_2_30_201_105_3 setting = TestViewer as TestSettingViewer_IEC_80601_2_30_201_105_3;
            ((AssistantDeviceBPA700)IAssistantDevice.Instance).bloodPressureCallback = setting.BloodPressureCallback;
            // The handler is removed before it is added on every PreRun, so repeated runs keep a
            // single subscription.
            setting.TableSelected -= new TestSettingViewer_IEC_80601_2_30_201_105_3.TableSelectedHandler(onTableSelecded);
            setting.TableSelected += new TestSettingViewer_IEC_80601_2_30_201_105_3.TableSelectedHandler(onTableSelecded);
            setting.StartTest();
            setting.ClearResult();
            setting.EnableBtn(false);
        }

        public override void PostRun()
        {
            // Stops the viewer's test and re-enables its buttons.
            TestSettingViewer_IEC_80601_2_30_201_105_3 setting = TestViewer as TestSettingViewer_IEC_80601_2_30_201_105_3;
            setting.StopTest();
            setting.EnableBtn(true);
        }

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                TestSettingViewer_IEC_80601_2_30_201_105_3 setting = TestViewer as TestSettingViewer_IEC_80601_2_30_201_105_3;

                // Placeholder values come from the viewer's current inputs; isAdult is always ON.
                Dictionary<string, string> settings = new Dictionary<string, string>();
                settings.Add("isAdult", "ON");                
                settings.Add("systolic", setting.Systolic.ToString());
                settings.Add("diastolic", setting.Diastolic.ToString());
                settings.Add("envelopesys", setting.EnvelopeSys.ToString());
                settings.Add("envelopedias", setting.EnvelopeDia.ToString());
                settings.Add("pulseVol", setting.PulseVolume.ToString());

                // Both checks, with codes 4 and 5, must pass; if either fails, reading
                // ProcedureItem throws instead of returning steps.
                if (!PrivoTo.Utils.CheckAssistantBloodPressure(4, 0, setting.Systolic, setting.Diastolic, setting.PulseVolume, setting.EnvelopeSys, setting.EnvelopeDia))
                {
                    throw new Exception(string.Format("Error: shift value is out of range"));
                   
                }
                else if (!PrivoTo.Utils.CheckAssistantBloodPressure(5, 0, setting.Systolic, setting.Diastolic, setting.PulseVolume, setting.EnvelopeSys, setting.EnvelopeDia))
                {
                    throw new Exception(@"Error: shift value is out of range");
                }

                string xpath = string.Format(@"/Standards/Standard[@name=""{0}""]/TestItems/TestItem[@id=""{1}""]/ProcedureItems/ProcedureItem",
                    StandardName, Id);
                
                XmlNodeList xmlNodeList = xmlDocument.SelectNodes(xpath);
                return ParseProcedureItems(xmlNodeList, settings);
            }
        }

        /// <summary>
        /// Copies ProcedureItems from the source document and formats only isAdult and pulseVol in
        /// the copy, so placeholders for other keys remain as written in the export. Nothing is
        /// added when the source has no ProcedureItems.
        /// </summary>
        protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
        {
            TestSettingViewer_IEC_80601_2_30_201_105_3 setting = TestViewer as TestSettingViewer_IEC_80601_2_30_201_105_3;

            string xpath = string.Format(@"/Standards/Standard[@name=""{0}""]/TestItems/TestItem[@id=""{1}""]/{2}",
                StandardName, Id, "ProcedureItems");

            XmlElement copyProcedureItems = (XmlElement)CloneXmlNode(xmlDoc, xpath);
            if (copyProcedureItems == null)
                return;

            Dictionary<string, string> settings = new Dictionary<string, string>();
            settings.Add("isAdult", "ON");
            settings.Add("pulseVol", setting.PulseVolume.ToString());
            FormatTextXmlProcedureItems(copyProcedureItems, settings);

            xmlTestItem.AppendChild(copyProcedureItems);
        }

        /// <summary>
        /// Reports completion of the viewer's test to the device.
        /// </summary>
        private void onTestCompleted(object sender, EventArgs e)
        {
            AssistantDeviceBPA700.Instance.InvokeFinish();
        }

        /// <summary>
        /// Passes the selected table's X and Y series to the device unchanged.
        /// </summary>
        private void onTableSelecded(double[] x, double[] y) {
            AssistantDeviceBPA700.Instance.InvokeTableSelected(x, y);
        }
    }
}
