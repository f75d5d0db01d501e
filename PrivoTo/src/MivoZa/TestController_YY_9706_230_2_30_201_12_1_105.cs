/*
 * Runs a table-selection test item that installs no device callback of its own. PreRun
 * resubscribes to the viewer's TableSelected event, which forwards the chosen x and y arrays to
 * the assistant device, and then starts the test; PostRun stops it. ItemBeSelected passes item
 * selection straight on to the viewer. Procedure items are parsed with only the adult flag, and
 * saving writes a single ProcedureItems copy formatted with an empty dictionary.
 */
using System.Xml;
using System.Collections.Generic;

namespace MivoZa
{
    class TestController_YY_9706_230_2_30_201_12_1_105 : TestController_YY_9706_230_2_30
    {
        public TestController_YY_9706_230_2_30_201_12_1_105(XmlDocument xmlDocument) : base(xmlDocument)
        {
            TestViewerType = typeof(TestSettingViewer_YY_9706_230_2_30_201_12_1_105);
        }

        protected override string Id
        {
            get { return "yy_9706_230_2_30_201_12_1_105"; }
        }

        /// <summary>
        /// Overrides the base hook and hands the selection to the viewer's own ItemBeSelected.
        /// </summary>
        public override void ItemBeSelected()
        {
            TestSettingViewer_YY_9706_230_2_30_201_12_1_105 viewer
                  = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_105;
            viewer.ItemBeSelected();
        }

        public override void PreRun()
        {
            TestSettingViewer_YY_9706_230_2_30_201_12_1_105 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_105;

            // The handler is removed before it is added on every PreRun, so repeated runs keep a
            // single subscription.
            viewer.TableSelected -= new TestSettingViewer_YY_9706_230_2_30_201_12_1_105.TableSelectedHandler(onTableSelecded);
            viewer.TableSelected += new TestSettingViewer_YY_9706_230_2_30_201_12_1_105.TableSelectedHandler(onTableSelecded);
            viewer.IndicateTest(true);
            viewer.ClearResult();
            viewer.StartTest();
        }

        public override void PostRun()
        {
            TestSettingViewer_YY_9706_230_2_30_201_12_1_105 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_105;

            // Stops the test before turning the indicator off. The TableSelected subscription
            // stays attached until the next PreRun removes and re-adds it.
            viewer.StopTest();
            viewer.IndicateTest(false);
        }

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                TestSettingViewer_YY_9706_230_2_30_201_12_1_105 viewer
                  = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_105;

                Dictionary<string, string> dict = new Dictionary<string, string>();
                // isAdult is the only value supplied to ParseProcedureItems.
                dict.Add("isAdult", viewer.IsAdult ? "ON" : "OFF");

                string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems/ProcedureItem",
                    StandardName, Id);
                XmlNodeList xmlProcedureItems = xmlDocument.SelectNodes(xpath);
                return ParseProcedureItems(xmlProcedureItems, dict);
            }
        }

        protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
        {
            TestSettingViewer_YY_9706_230_2_30_201_12_1_105 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_105;

            string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}",
                StandardName, Id, "ProcedureItems");
            XmlElement xmlProcedureItems = CloneXmlNode(xmlDoc, xpath) as XmlElement;
            // Without a ProcedureItems node, nothing is appended to the test item.
            if (xmlProcedureItems == null)
                return;

            var dict = new Dictionary<string, string>();

            // The empty dictionary supplies no values, so the clone is formatted without any
            // substitutions from this controller.
            FormatTextXmlProcedureItems(xmlProcedureItems, dict);

            xmlTestItem.AppendChild(xmlProcedureItems);
        }

        /// <summary>
        /// Passes the selected table's x and y arrays straight on to the device.
        /// </summary>
        private void onTableSelecded(double[] x, double[] y)
        {
            IAssistantDevice.Instance.InvokeTableSelected(x, y);
        }
    }
}
