/*
 * Controls a test item that takes static pressure from the BPA700 assistant device. PreRun gives
 * the device's static pressure callback to the viewer and forwards the viewer's TestCompleted to
 * the device as a finish signal. PostRun returns the viewer to editing. ProcedureItem fills this
 * item's procedure template with the viewer's patient type, pressures and measuring time.
 * DoSaveToDocumentProcedureItems writes one copy per patient type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml;


namespace MivoZa
{
    class TestController_YY_9706_230_2_30_201_101_2 : TestController_YY_9706_230_2_30
    {
        public TestController_YY_9706_230_2_30_201_101_2(XmlDocument xmlDocument)
            : base(xmlDocument)
        {
            this.TestViewerType = typeof(TestSettingViewer_YY_9706_230_2_30_201_101_2);
        }

        protected override string Id { get { return "yy_9706_230_2_30_201_101_2"; } }

        public override void PreRun()
        {
            TestSettingViewer_YY_9706_230_2_30_201_101_2 viewer = (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_101_2);
            // The assistant instance must be an AssistantDeviceBPA700; otherwise the cast gives
            // null and the callback assignment throws.
            AssistantDeviceBPA700 device = IAssistantDevice.Instance as AssistantDeviceBPA700;
            device.StaticPressureCallback = viewer.StaticPressureCallback;
            // Removing before adding keeps one subscription however often PreRun runs, so each
            // completion reaches InvokeFinish once.
            viewer.TestCompleted -= onTestCompleted;
            viewer.TestCompleted += onTestCompleted;

            viewer.ClearResult();
            viewer.IndicateTest(true);
            // Cell editing stays off for the length of the run and is turned back on in PostRun.
            viewer.EnableEditCell(false);
            viewer.StartTest();
        }

        public override void PostRun()
        {
            TestSettingViewer_YY_9706_230_2_30_201_101_2 viewer = (this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_101_2);
            viewer.IndicateTest(false);
            viewer.EnableEditCell(true);
            viewer.StopTest();
        }

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                var viewer = this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_101_2;
                Dictionary<string, string> tags = new Dictionary<string, string>();
                // Pressures is a single double, so the joined text below is just that value's
                // string form, with no separator.
                double pressures = viewer.Pressures;

                tags.Add("isAdult", viewer.IsAdult ? "ON" : "OFF");
                tags.Add("pressures", string.Join("/", pressures));
                tags.Add("measuretime", viewer.MeasureTime.ToString());

                String xpath = String.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems/ProcedureItem", this.StandardName, this.Id);
                XmlNodeList xmlList = this.xmlDocument.SelectNodes(xpath);
                return this.ParseProcedureItems(xmlList, tags);
            }
        }

        protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
        {
            var viewer = this.TestViewer as TestSettingViewer_YY_9706_230_2_30_201_101_2;
            // The two arrays run in parallel: index 0 writes an element named Neonatal with
            // isAdult OFF, and index 1 writes one named Other with isAdult ON.
            bool[] bAdults = { false, true };
            string[] names = { "Neonatal", "Other" };

            for (int i = 0; i < bAdults.Length; i++)
            {
                String xpath = String.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}", this.StandardName, this.Id, this.NODE);
                XmlElement xmlElement = (XmlElement)this.CloneXmlNode(xmlDoc, xpath);
                // The path is the same on both passes, so a null clone returns on the first pass
                // with nothing appended.
                if (xmlElement == null)
                {
                    return;
                }

                // The patient type is switched on the viewer before Pressures and MeasureTime are
                // read. After the loop it is left at the last value, adult.
                viewer.IsAdult = bAdults[i];
                Dictionary<string, string> tags = new Dictionary<string, string>();
                double pressures = viewer.Pressures;

                xmlElement.SetAttribute("name", names[i]);
                tags.Add("isAdult", viewer.IsAdult ? "ON" : "OFF");
                tags.Add("pressures", string.Join("/", pressures));
                tags.Add("measuretime", viewer.MeasureTime.ToString());

                this.FormatTextXmlProcedureItems(xmlElement, tags);
                xmlTestItem.AppendChild(xmlElement);
            }
        }

        private void onTestCompleted(object sender, EventArgs e)
        {
            IAssistantDevice.Instance.InvokeFinish();
        }
    }
}
