/*
 * Runs one static-pressure test item. The constructor chooses the settings viewer type. PreRun
 * gives the viewer's static-pressure callback to the BPA700 assistant device and starts the
 * viewer, and PostRun undoes the viewer changes PreRun made. ProcedureItem turns the viewer's
 * settings into a name-to-value map and hands it, with this item's ProcedureItem nodes, to
 * ParseProcedureItems. DoSaveToDocumentProcedureItems writes one copy of the ProcedureItems node
 * for each patient group. A TestCompleted event from the viewer tells the device to finish.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace MivoZa
{
	internal class TestController_IEC_80601_2_30_201_101_2 : TestController_IEC_80601_2_30
	{
		public TestController_IEC_80601_2_30_201_101_2(XmlDocument xmlDocument)
			: base(xmlDocument)
		{
			// Every member below casts TestViewer to this type, so it must stay in step with the
			// type set here; any other viewer makes each cast null.
			TestViewerType = typeof(TestSettingViewer_IEC_80601_2_30_201_101_2);
		}

		protected override string Id
		{
			// Must match the id attribute of a TestItem in the standards XML, or the XPath queries
			// below select no nodes.
			get { return "iec_80601_2_30_201_101_2"; }
		}

		public override void PreRun()
		{
			// The callback is assigned, not added, so each run points the device at this viewer
			// and replaces whatever callback was there before.
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_101_2;
			(IAssistantDevice.Instance as AssistantDeviceBPA700).StaticPressureCallback = testSetting.StaticPressureCallback;
			// The handler is removed before it is added, so it stays attached only once.
			testSetting.TestCompleted -= onTestCompleted;
			testSetting.TestCompleted += onTestCompleted;

			// Results are cleared and cell editing is turned off before StartTest, so the settings
			// cannot be edited while the test runs.
			testSetting.ClearResult();
			testSetting.IndicateTest(true);
			testSetting.EnableEditCell(false);
			testSetting.StartTest();
		}

		public override void PostRun()
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_101_2;
			testSetting.IndicateTest(false);
			testSetting.EnableEditCell(true);
			testSetting.StopTest();
		}

		public override ProcedureItem[] ProcedureItem
		{
			get
			{
				var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_101_2;

				Dictionary<string, string> parasName = new Dictionary<string, string>();

				// Pressures is a single double here, so string.Join formats just that one number;
				// 150 gives "150".
				double pressurseValue = testSetting.Pressures;

				parasName.Add("isAdult", testSetting.IsAdult ? "ON" : "OFF");
				parasName.Add("pressures", string.Join("/", pressurseValue));
				parasName.Add("measuretime", testSetting.MeasureTime.ToString());

				// StandardName and Id pick the standard and test item, and SelectNodes returns its
				// ProcedureItem nodes in document order.
				string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems/ProcedureItem", StandardName, Id);
				XmlNodeList nodeList = xmlDocument.SelectNodes(xpath);

				return ParseProcedureItems(nodeList, parasName);
			}
		}

		protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_101_2;
			// Index 0 pairs false with "Neonatal" and index 1 pairs true with "Other", so the two
			// arrays must stay the same length and order.
			bool[] isAdult = new bool[] { false, true };
			string[] tableName = new string[] { "Neonatal", "Other" };
			for (int j = 0; j < isAdult.Length; ++j)
			{
				string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}", StandardName, Id, XmlNodeName.ProcedureItems);
				// A null clone ends the whole method, so a miss on the first pass writes neither
				// table.
				var xmlElement = CloneXmlNode(xmlDoc, xpath) as XmlElement;
				if (xmlElement == null)
					return;

				// IsAdult is set on the viewer before Pressures and MeasureTime are read, so any
				// value tied to the group follows it; the loop leaves the viewer with IsAdult
				// true.
				testSetting.IsAdult = isAdult[j];

				Dictionary<string, string> parasName = new Dictionary<string, string>();
				double pressurev = testSetting.Pressures;
				xmlElement.SetAttribute("name", tableName[j]);
				parasName.Add("isAdult", testSetting.IsAdult ? "ON" : "OFF");
				parasName.Add("pressures", string.Join("/", pressurev));
				parasName.Add("measuretime", testSetting.MeasureTime.ToString());
				FormatTextXmlProcedureItems(xmlElement, parasName);
				xmlTestItem.AppendChild(xmlElement);
			}
		}

		/// <summary>
		/// Attached in PreRun, so the device only finishes for runs started through this
		/// controller.
		/// </summary>
		private void onTestCompleted(object sender, EventArgs e)
		{
			IAssistantDevice.Instance.InvokeFinish();
		}
	}
}
