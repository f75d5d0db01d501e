/*
 * Runs a static-pressure test item that takes a list of pressures. PreRun gives the viewer's
 * static-pressure callback to the BPA700 device, then starts the test and locks cell editing.
 * PostRun stops the test and unlocks the cells. ProcedureItem joins the pressures with "/" and
 * returns null instead of steps when there are none. DoSaveToDocumentProcedureItems writes a
 * single table with no patient-group variants.
 */
using System.Collections.Generic;
using System.Xml;

namespace MivoZa
{
	internal class TestController_IEC_80601_2_30_201_12_1_106 : TestController_IEC_80601_2_30
	{
		public TestController_IEC_80601_2_30_201_12_1_106(XmlDocument xmlDocument)
			: base(xmlDocument)
		{
			// Every member casts TestViewer to this type, so the two must match.
			TestViewerType = typeof(TestSettingViewer_IEC_80601_2_30_201_12_1_106);
		}

		protected override string Id
		{
			// Must equal a TestItem id attribute in the standards XML.
			get { return "iec_80601_2_30_201_12_1_106"; }
		}

		public override void PreRun()
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_106;
			(IAssistantDevice.Instance as AssistantDeviceBPA700).StaticPressureCallback = testSetting.StaticPressureCallback;
			testSetting.ClearResult();
			testSetting.StartTest();
			testSetting.EnableEditCell(false);
		}

		public override void PostRun()
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_106;
			testSetting.StopTest();
			testSetting.EnableEditCell(true);
		}

		public override ProcedureItem[] ProcedureItem
		{
			get
			{
				var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_106;

				Dictionary<string, string> parasName = new Dictionary<string, string>();

				double[] pressurseValue = testSetting.Pressures;
				// A null or empty list yields null instead of an exception, so callers get no
				// steps for this item.
				if (pressurseValue == null || pressurseValue.Length == 0)
				{
					return null;
				}

				// The group flag is always ON here; the viewer has no group choice for this item.
				parasName.Add("isAdult", "ON");
				// For pressures {100, 150, 200} this gives "100/150/200".
				parasName.Add("pressures", string.Join("/", pressurseValue));
				parasName.Add("measuretime", testSetting.MeasureTime.ToString());

				string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems/ProcedureItem", StandardName, Id);
				XmlNodeList nodeList = xmlDocument.SelectNodes(xpath);

				return ParseProcedureItems(nodeList, parasName);
			}
		}

		protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_106;

			string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}", StandardName, Id, XmlNodeName.ProcedureItems);
			var xmlElement = CloneXmlNode(xmlDoc, xpath) as XmlElement;
			// A null clone returns before EnableAll, leaving the viewer untouched.
			if (xmlElement == null)
				return;

			// EnableAll runs before the values are read.
			testSetting.EnableAll();

			Dictionary<string, string> parasName = new Dictionary<string, string>();
			// A null list is written as an empty string rather than failing; no isAdult entry is
			// written.
			parasName.Add("pressures", string.Join("/", testSetting.Pressures ?? new double[0]));
			parasName.Add("measuretime", testSetting.MeasureTime.ToString());
			FormatTextXmlProcedureItems(xmlElement, parasName);
			xmlTestItem.AppendChild(xmlElement);
		}
	}
}
