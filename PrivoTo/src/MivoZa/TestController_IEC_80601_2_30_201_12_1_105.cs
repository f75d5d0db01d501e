/*
 * Binds one test item to its settings viewer. PreRun starts the viewer's test, and PostRun stops
 * it. While a run is active, each table selection the viewer raises is passed to the shared
 * assistant device. ProcedureItem fills this item's procedure nodes with the viewer's patient
 * setting. DoSaveToDocumentProcedureItems copies the item's node into another document.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace MivoZa
{
    class TestController_IEC_80601_2_30_201_12_1_105 : TestController_IEC_80601_2_30
    {
        /// <summary>
        /// Only the viewer type is recorded here; the viewer itself is reached through TestViewer,
        /// and every member below casts it to this type with as, so a viewer of another type would
        /// give null and the next member access would throw.
        /// </summary>
        public TestController_IEC_80601_2_30_201_12_1_105(XmlDocument xmlDocument)
            : base(xmlDocument)
        {
            this.TestViewerType = typeof(TestSettingViewer_IEC_80601_2_30_201_12_1_105);
        }

        protected override string Id { get { return "iec_80601_2_30_201_12_1_105"; } }

        public override void ItemBeSelected()
        {
            (this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_105).ItemBeSelected();
        }

        public override void PreRun()
        {
            var viewer = (this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_105);
            // Removed before it is added on every PreRun, so each table selection is forwarded
            // once however many runs there have been.
            viewer.TableSelected -= onTableSelecded;
            viewer.TableSelected += onTableSelecded;

            // The running indication is set and old results are cleared before StartTest, so the
            // new test begins on an empty result view.
            viewer.IndicateTest(true);
            viewer.ClearResult();
            viewer.StartTest();
        }

        public override void PostRun()
        {
            var viewer = (this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_105);
            // Teardown runs in the reverse order of PreRun: the test stops before the running
            // indication is turned off.
            viewer.StopTest();
            viewer.IndicateTest(false);
        }

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                var viewer = (this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_105);
                Dictionary<string, string> tags = new Dictionary<string, string>();
                tags.Add("isAdult", viewer.IsAdult ? "ON" : "OFF");

                String xpath = String.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems/ProcedureItem", this.StandardName, this.Id);
                XmlNodeList xmlList = this.xmlDocument.SelectNodes(xpath);
                return this.ParseProcedureItems(xmlList, tags);
            }
        }

        protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
        {
            var viewer = (this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_105);
            string xpath = String.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}", this.StandardName, this.Id, this.NODE);
            XmlElement xmlElement = (XmlElement)this.CloneXmlNode(xmlDoc, xpath);
            // With no node at that path, nothing is appended to the target test item.
            if (xmlElement == null)
            {
                return;
            }
            // The tag set is empty, so the saved copy gets no isAdult value, unlike the live
            // ProcedureItem.
            Dictionary<string, string> tags = new Dictionary<string, string>();
            this.FormatTextXmlProcedureItems(xmlElement, tags);
            xmlTestItem.AppendChild(xmlElement);
        }

        private void onTableSelecded(double[] x, double[] y)
        {
            IAssistantDevice.Instance.InvokeTableSelected(x,y);
        }
    }
}
