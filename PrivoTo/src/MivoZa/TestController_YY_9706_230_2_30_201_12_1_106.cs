/*
 * Runs a static-pressure test item. PreRun routes the device's static-pressure callback to the
 * viewer, clears results, starts the test and locks cell editing; PostRun stops the test and
 * unlocks the cells. When the viewer has no pressures, ProcedureItem returns null without a
 * message. Otherwise it parses this item's ProcedureItem nodes with isAdult fixed at ON, the
 * pressures joined by slashes, and the measure time. Saving writes one ProcedureItems copy with
 * the pressures and measure time.
 */
using System.Xml;
using System.Collections.Generic;

namespace MivoZa
{
    class TestController_YY_9706_230_2_30_201_12_1_106 : TestController_YY_9706_230_2_30
    {
        public TestController_YY_9706_230_2_30_201_12_1_106(XmlDocument xmlDocument) : base(xmlDocument)
        {
            TestViewerType = typeof(TestSettingViewer_YY_9706_230_2_30_201_12_1_106);
        }

        protected override string Id
        {
            get { return "yy_9706_230_2_30_201_12_1_106"; }
        }

        public override void PreRun()
        {
            // The viewer's handler replaces the device's static-pressure callback before the test
            // starts, and the cast throws if the device instance is not AssistantDeviceBPA700.
            TestSettingViewer_YY_9706_230_2_30_201_12_1_106 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_106;

            ((AssistantDeviceBPA700)IAssistantDevice.Instance).StaticPressureCallback = viewer.StaticPressureCallback;

            viewer.ClearResult();
            viewer.StartTest();
            // Cell editing is locked only after StartTest, and PostRun unlocks it after StopTest.
            viewer.EnableEditCell(false);
        }

        public override void PostRun()
        {
            TestSettingViewer_YY_9706_230_2_30_201_12_1_106 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_106;

            viewer.StopTest();
            viewer.EnableEditCell(true);
        }

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                TestSettingViewer_YY_9706_230_2_30_201_12_1_106 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_106;

                var dict = new Dictionary<string, string>();

                double[] pressures = viewer.Pressures;
                // Callers get null, not an empty array, when no pressures are available, and no
                // message is shown.
                if (pressures == null || pressures.Length == 0)
                    return null;
                // The adult flag is always ON here, whatever the viewer holds.
                dict.Add("isAdult", "ON");
                // Each value is joined with slashes; for example, pressures {50, 100} give
                // "50/100".
                dict.Add("pressures", string.Join("/", pressures));
                dict.Add("measuretime", viewer.MeasureTime.ToString());

                string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems/ProcedureItem",
                    StandardName, Id);
                XmlNodeList xmlProcedureItems = xmlDocument.SelectNodes(xpath);

                return ParseProcedureItems(xmlProcedureItems, dict);
            }
        }

        protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
        {
            TestSettingViewer_YY_9706_230_2_30_201_12_1_106 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_106;

            string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}",
                StandardName, Id, "ProcedureItems");
            XmlElement xmlProcedureItems = CloneXmlNode(xmlDoc, xpath) as XmlElement;
            if (xmlProcedureItems == null)
                return;

            // EnableAll runs only after the ProcedureItems node has been found.
            viewer.EnableAll();

            var dict = new Dictionary<string, string>();

            // The pressures are joined with slashes as in ProcedureItem, and no isAdult value is
            // saved.
            dict.Add("pressures", string.Join("/", viewer.Pressures));
            dict.Add("measuretime", viewer.MeasureTime.ToString());

            FormatTextXmlProcedureItems(xmlProcedureItems, dict);

            xmlTestItem.AppendChild(xmlProcedureItems);
        }
    }
}
