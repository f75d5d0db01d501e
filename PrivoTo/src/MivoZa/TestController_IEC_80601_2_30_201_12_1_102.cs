/*
 * Runs the static-pressure test for this item. The viewer holds the list of chosen pressures, and
 * the device reports through its static pressure callback. Completion and table-change events from
 * the viewer are passed to the assistant device. The ProcedureItem getter turns the chosen
 * pressures and measure time into template values. Saving writes one filled template copy without
 * per-group copies.
 */
#define customized

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace MivoZa
{
    //TestController_IEC_80601_2_30_201_12_1_102                 Static accuracy of indicated pressure
    public class TestController_IEC_80601_2_30_201_12_1_102 : TestController_IEC_80601_2_30
    {

        public TestController_IEC_80601_2_30_201_12_1_102(XmlDocument xmlDocument) : base(xmlDocument)
        {
            TestViewerType = typeof(TestSettingViewer_IEC_80601_2_30_201_12_1_102);

            // The cast reads TestViewer right after its type is set. The two handlers are attached
            // once per controller instance.
            var tmp = (TestSettingViewer_IEC_80601_2_30_201_12_1_102)TestViewer;
            tmp.TestCompleted += new EventHandler(onTestCompleted);
            tmp.TableChange += new EventHandler(onTableChange);
        }

        protected override string Id => "iec_80601_2_30_201_12_1_102";

        /// <summary>
        /// Controller
        /// </summary>
        public override void PreRun()
        {
            // The device cast requires an AssistantDeviceBPA700. It wires the static pressure
            // callback, not the blood pressure one, before the viewer clears results and starts.
            var sender = (TestSettingViewer_IEC_80601_2_30_201_12_1_102)TestViewer;
            ((AssistantDeviceBPA700)(IAssistantDevice.Instance)).StaticPressureCallback = sender.StaticPressureCallback;
            sender.ClearResult();
            sender.StartTest();
            sender.EnableEditCell(false);
        }

        public override void PostRun()
        {
            var sender = (TestSettingViewer_IEC_80601_2_30_201_12_1_102)TestViewer;
            sender.StopTest();
            sender.EnableEditCell(true);
        }

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                var sender = (TestSettingViewer_IEC_80601_2_30_201_12_1_102)TestViewer;
                var dict = new Dictionary<string,string>();

                //Parse the Pressures
                //If null or Length == 0, show message, return.
                var tmpData = sender.Pressures;

                // When no rows are chosen, the getter shows a message and returns null instead of
                // throwing, so callers get a null array.
                if (tmpData == null || tmpData.Length == 0)
                {
                    MessageBox.Show("Check at least one of the row");
                    return null;
                }
                dict.Add("isAdult", sender.IsAdult ? "ON" : "OFF");
                // The chosen pressures are joined with slashes. For example, rows 50, 100 and 150
                // give "50/100/150".
                dict.Add("pressures", string.Join("/", tmpData));
                dict.Add("measuretime", sender.MeasureTime.ToString());


                var xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems/ProcedureItem", StandardName, Id);
                var nodes = xmlDocument.SelectNodes(xpath);
                return ParseProcedureItems(nodes, dict);
            }
        }

        protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
        {
            var sender = (TestSettingViewer_IEC_80601_2_30_201_12_1_102)TestViewer;
            var xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}",
                                           StandardName, Id, "ProcedureItems");
            var xmlProcedureItem = (XmlElement)CloneXmlNode(xmlDoc, xpath);
            if (xmlProcedureItem == null) { return; }

            // EnableAll is called on the viewer before Pressures is read for saving.
            sender.EnableAll();
            var pressures = sender.Pressures;
            var dict = new Dictionary<string, string>();
            // When Pressures is null, the pressures key is left out, and only measuretime is
            // filled.
            if (pressures != null)
                dict.Add("pressures",string.Join("/", pressures));
            dict.Add("measuretime", sender.MeasureTime.ToString());
            FormatTextXmlProcedureItems(xmlProcedureItem,dict);

            xmlTestItem.AppendChild(xmlProcedureItem);
        }

        private void onTableChange(object sender, EventArgs e)
        {
            // Each table change asks the device to save, passing false.
            IAssistantDevice.Instance.InvokeSave(false);
        }
        private void onTestCompleted(object sender, EventArgs e)
        {
            IAssistantDevice.Instance.InvokeFinish();
        }
    }
}
