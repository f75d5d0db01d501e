/*
 * Runs a static-pressure test item whose pressures come from rows chosen in the settings viewer.
 * PreRun routes the device's static-pressure callback to the viewer, clears results, starts the
 * test and locks cell editing; PostRun stops the test and unlocks the cells. ProcedureItem joins
 * the chosen pressures into one slash-separated string and adds the measure time. When no
 * pressures are chosen, it shows a message and returns null. The viewer's TestCompleted and
 * TableChange events are forwarded to the device through subscriptions made once in the
 * constructor.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MivoZa
{
    public class TestController_YY_9706_230_2_30_201_12_1_102 : TestController_YY_9706_230_2_30
    {
        public TestController_YY_9706_230_2_30_201_12_1_102(XmlDocument xmlDocument) : base(xmlDocument)
        {
            TestViewerType = typeof(TestSettingViewer_YY_9706_230_2_30_201_12_1_102);
            TestSettingViewer_YY_9706_230_2_30_201_12_1_102 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_102;
            viewer.TestCompleted += onTestCompleted;
            viewer.TableChange += onTableChange;
        }

        protected override string Id
        {
            get { return "yy_9706_230_2_30_201_12_1_102"; }
        }

        public override void PreRun()
        {
            // The viewer's handler replaces the device's static-pressure callback before the test
            // starts, and the cast throws if the device instance is not AssistantDeviceBPA700.
            TestSettingViewer_YY_9706_230_2_30_201_12_1_102 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_102;

            ((AssistantDeviceBPA700)IAssistantDevice.Instance).StaticPressureCallback = viewer.StaticPressureCallback;

            viewer.ClearResult();
            viewer.StartTest();
            viewer.EnableEditCell(false);
        }

        public override void PostRun()
        {
            TestSettingViewer_YY_9706_230_2_30_201_12_1_102 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_102;

            // StopTest runs before cell editing is unlocked, the reverse of PreRun, where the lock
            // follows StartTest.
            viewer.StopTest();
            viewer.EnableEditCell(true);
        }

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                TestSettingViewer_YY_9706_230_2_30_201_12_1_102 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_102;

                var dict = new Dictionary<string, string>();

                double[] pressures = viewer.Pressures;
                // With no rows chosen, the user sees a message box and callers get null instead of
                // an array, so they must handle null.
                if (pressures == null || pressures.Length == 0)
                {
                    MessageBox.Show("Check at least one of the row");
                    return null;
                }
                dict.Add("isAdult", viewer.IsAdult ? "ON" : "OFF");
                // Each double is joined with slashes using its current-culture text; for example
                // {100, 150.5} becomes "100/150.5" where the decimal mark is a point.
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
            TestSettingViewer_YY_9706_230_2_30_201_12_1_102 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_12_1_102;

            string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}",
                StandardName, Id, "ProcedureItems");
            XmlElement xmlProcedureItems = CloneXmlNode(xmlDoc, xpath) as XmlElement;
            if (xmlProcedureItems == null)
                return;

            // Runs only when the ProcedureItems node was found, since a null clone returns above.
            viewer.EnableAll();

            var dict = new Dictionary<string, string>();

            // Pressures is left out when the viewer has none, and no isAdult key is saved, so the
            // node may then carry only the measure time.
            if (viewer.Pressures != null)
                dict.Add("pressures", string.Join("/", viewer.Pressures));
            dict.Add("measuretime", viewer.MeasureTime.ToString());

            FormatTextXmlProcedureItems(xmlProcedureItems, dict);

            xmlTestItem.AppendChild(xmlProcedureItems);
        }

        private void onTableChange(object sender, EventArgs e)
        {
            IAssistantDevice.Instance.InvokeSave(false);
        }

        private void onTestCompleted(object sender, EventArgs e)
        {
            IAssistantDevice.Instance.InvokeFinish();
        }
    }
}
