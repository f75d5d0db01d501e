/*
 * Runs a blood-pressure item whose viewer raises a TableChange event when its table changes, and
 * each change makes the device save with false. PreRun gives the viewer's blood-pressure callback
 * to the BPA700 device, selects the current cell, locks the settings and starts the test. PostRun
 * unlocks them and stops. The viewer gives its values as strings. ProcedureItem rejects any empty
 * value with an error naming that field's range in the current pressure unit.
 * DoSaveToDocumentProcedureItems writes a Neonatal and an Other table, switching the viewer's
 * group before reading the values for each.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using PrivoTo;

namespace MivoZa
{
	internal class TestController_IEC_80601_2_30_201_12_1_103 : TestController_IEC_80601_2_30
	{
		public TestController_IEC_80601_2_30_201_12_1_103(XmlDocument xmlDocument)
			: base(xmlDocument)
		{
			// The cast below needs TestViewer to be this type already; otherwise it is null and
			// the subscription throws.
			TestViewerType = typeof(TestSettingViewer_IEC_80601_2_30_201_12_1_103);

			(this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_103).TableChange += onTableChange;
		}

		protected override string Id
		{
			// Must equal a TestItem id attribute in the standards XML.
			get { return "iec_80601_2_30_201_12_1_103"; }
		}

		public override void PreRun()
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_103;

			(IAssistantDevice.Instance as AssistantDeviceBPA700).bloodPressureCallback = testSetting.BloodPressureCallback;
			// SetCurrentCell runs before the settings are locked and the test starts.
			testSetting.SetCurrentCell();
			testSetting.EnableSetting(false);
			testSetting.IndicateTest(true);
			testSetting.ClearResult();
			testSetting.StartTest();
		}

		public override void PostRun()
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_103;

			testSetting.IndicateTest(false);
			testSetting.EnableSetting(true);
			testSetting.StopTest();
		}

		public override ProcedureItem[] ProcedureItem
		{
			get
			{
				var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_103;

				Dictionary<string, string> parasName = new Dictionary<string, string>();
				parasName.Add("isAdult", testSetting.IsAdult ? "ON" : "OFF");
				// Systolic and the other values are strings here, so they go into the map
				// unconverted and are checked for being empty below.
				parasName.Add("systolic", testSetting.Systolic);
				parasName.Add("diastolic", testSetting.Diastolic);
				parasName.Add("pulseVol", testSetting.PulseVolume);
				parasName.Add("envelopesys", testSetting.EnvelopeSys);
				parasName.Add("envelopedias", testSetting.EnvelopeDia);

				// Index into the per-unit min and max tables; pulse volume limits are single
				// values and ignore the unit.
				int currentPressUnit = MainForm.Instance.CurrentPressureUnit;
				// The first empty value met while enumerating decides the message; for example an
				// empty Systolic gives SystolicMin and SystolicMax for the current unit. isAdult
				// is always ON or OFF, so it never matches.
				foreach (var item in parasName)
				{
					if (item.Value == "")
					{
						if (item.Key.Equals("systolic"))
							throw new Exception(string.Format("Error: systolic range is {0} mmHg - {1} mmHg", ParametersDefault.SystolicMin[currentPressUnit], ParametersDefault.SystolicMax[currentPressUnit]));
						else if (item.Key.Equals("diastolic"))
							throw new Exception(string.Format("Error: diastolic range is {0} mmHg - {1} mmHg", ParametersDefault.DiastolicMin[currentPressUnit], ParametersDefault.DiastolicMax[currentPressUnit]));
						else if (item.Key.Equals("pulseVol"))
							throw new Exception(string.Format("Error: pulse volume range is {0} ml - {1} ml", ParametersDefault.PulseVolumeMin, ParametersDefault.PulseVolumeMax));
						else if (item.Key.Equals("envelopesys"))
							throw new Exception(string.Format("Error: envelope systolic range is {0} mmHg - {1} mmHg", ParametersDefault.EnvelopeMin[currentPressUnit], ParametersDefault.EnvelopeMax[currentPressUnit]));
						else if (item.Key.Equals("envelopedias"))
							throw new Exception(string.Format("Error: envelope diastolic range is {0} mmHg - {1} mmHg", ParametersDefault.EnvelopeMin[currentPressUnit], ParametersDefault.EnvelopeMax[currentPressUnit]));
					}
				}

				// Reached only when every value is non-empty; selects this item's ProcedureItem
				// nodes in document order.
				string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems/ProcedureItem", StandardName, Id);
				XmlNodeList nodeList = xmlDocument.SelectNodes(xpath);
				return ParseProcedureItems(nodeList, parasName);
			}
		}

		protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_103;
			bool[] isAdult = new bool[] { false, true };
			string[] tableName = new string[] { "Neonatal", "Other" };
			for (int j = 0; j < isAdult.Length; ++j)
			{
				string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}", StandardName, Id, XmlNodeName.ProcedureItems);
				var xmlElement = CloneXmlNode(xmlDoc, xpath) as XmlElement;
				// A null clone ends the method, so any remaining table is skipped.
				if (xmlElement == null)
					return;

				xmlElement.SetAttribute("name", tableName[j]);
				// IsAdult is set on the viewer before the strings are read, so values tied to the
				// group follow it; the viewer ends with IsAdult true.
				testSetting.IsAdult = isAdult[j];

				Dictionary<string, string> parasName = new Dictionary<string, string>();
				parasName.Add("isAdult", isAdult[j] ? "ON" : "OFF");
				parasName.Add("systolic", testSetting.Systolic);
				parasName.Add("diastolic", testSetting.Diastolic);
				parasName.Add("envelopesys", testSetting.EnvelopeSys);
				parasName.Add("envelopedias", testSetting.EnvelopeDia);
				parasName.Add("pulseVol", testSetting.PulseVolume);
				// Empty strings are written as they are here; only ProcedureItem rejects them.
				FormatTextXmlProcedureItems(xmlElement, parasName);
				xmlTestItem.AppendChild(xmlElement);
			}
		}

		private void onTableChange(object sender, EventArgs e)
		{
			// Tells the device to save, passing false, whenever the viewer's table changes.
			IAssistantDevice.Instance.InvokeSave(false);
		}
	}
}
