/*
 * Runs a blood-pressure test item whose viewer can report table selections. PreRun gives the
 * viewer's blood-pressure callback to the BPA700 device, attaches the completion and
 * table-selection handlers, and starts the viewer. PostRun stops it and turns its buttons back on.
 * ProcedureItem refuses to build steps until systolic and diastolic are set, then maps the
 * viewer's pressures, envelope shifts, heart rate and pulse volume to names for
 * ParseProcedureItems. DoSaveToDocumentProcedureItems writes a Neonatal and an Other table from
 * the same values, differing only in the group flag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace MivoZa
{
	internal class TestController_IEC_80601_2_30_201_104 : TestController_IEC_80601_2_30
	{
		public TestController_IEC_80601_2_30_201_104(XmlDocument xmlDocument)
			: base(xmlDocument)
		{
			// Each member casts TestViewer to this type, so this must match the viewer used below.
			TestViewerType = typeof(TestSettingViewer_IEC_80601_2_30_201_104);
		}

		protected override string Id
		{
			// Must equal a TestItem id attribute in the standards XML for the XPath queries to
			// find anything.
			get { return "iec_80601_2_30_201_104"; }
		}

		/// <summary>
		/// Forwards the selection to the viewer, which handles it itself.
		/// </summary>
		public override void ItemBeSelected()
		{
			(this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_104).ItemBeSelected();
		}

		public override void PreRun()
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_104;

			(IAssistantDevice.Instance as AssistantDeviceBPA700).bloodPressureCallback = testSetting.BloodPressureCallback;
			// Both handlers are removed before they are added, so each event triggers the device
			// once however many runs there have been.
			testSetting.TestCompleted -= onTestCompleted;
			testSetting.TableSelected -= onTableSelecded;
			testSetting.TestCompleted += onTestCompleted;
			testSetting.TableSelected += onTableSelecded;

			// Buttons are disabled before StartTest, so the settings cannot be changed mid-run.
			testSetting.IndicateTest(true);
			testSetting.ClearResult();
			testSetting.EnableButton(false);
			testSetting.StartTest();
		}

		public override void PostRun()
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_104;
			testSetting.StopTest();
			testSetting.IndicateTest(false);
			testSetting.EnableButton(true);
		}

		public override ProcedureItem[] ProcedureItem
		{
			get
			{
				var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_104;

				Dictionary<string, string> parasName = new Dictionary<string, string>();
				parasName.Add("isAdult", testSetting.IsAdult ? "ON" : "OFF");

				// -1 stands for an unset value; either one being unset stops the build with an
				// exception before any XML is read.
				if (testSetting.Systolic == -1 || testSetting.Diastolic == -1)
				{
					throw new Exception("Error: parameter is empty");
				}

				parasName.Add("systolic", testSetting.Systolic.ToString());
				parasName.Add("diastolic", testSetting.Diastolic.ToString());
				// The XML names envelopesys and envelopedias carry the viewer's SystolicShift and
				// DiastolicShift values.
				parasName.Add("envelopesys", testSetting.SystolicShift.ToString());
				parasName.Add("envelopedias", testSetting.DiastolicShift.ToString());
				parasName.Add("heartRate", testSetting.HeartRate.ToString());
				parasName.Add("pulseVol", testSetting.PulseVolume.ToString());

				// Selects every ProcedureItem under this standard and test item, in document
				// order.
				string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems/ProcedureItem", StandardName, Id);
				XmlNodeList nodeList = xmlDocument.SelectNodes(xpath);

				return ParseProcedureItems(nodeList, parasName);
			}
		}

		protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_104;
			// Unlike the other items, the viewer's IsAdult is never changed here, so saving leaves
			// the viewer's patient group as it was.
			bool[] isAdult = new bool[] { false, true };
			string[] tableName = new string[] { "Neonatal", "Other" };
			// Each table is written with the patient group flag that matches its name.
			for (int j = 0; j < isAdult.Length; ++j)
			{
				string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}", StandardName, Id, XmlNodeName.ProcedureItems);
				// A null clone returns at once, so if the first pass misses, neither table is
				// written.
				var xmlElement = CloneXmlNode(xmlDoc, xpath) as XmlElement;
				if (xmlElement == null)
					return;

				xmlElement.SetAttribute("name", tableName[j]);

				Dictionary<string, string> parasName = new Dictionary<string, string>();
				// The group flag comes from the array, not the viewer, so both tables get the same
				// pressures, shifts, heart rate and volume.
				parasName.Add("isAdult", isAdult[j] ? "ON" : "OFF");
				parasName.Add("systolic", testSetting.Systolic.ToString());
				parasName.Add("diastolic", testSetting.Diastolic.ToString());
				parasName.Add("envelopesys", testSetting.SystolicShift.ToString());
				parasName.Add("envelopedias", testSetting.DiastolicShift.ToString());
				parasName.Add("heartRate", testSetting.HeartRate.ToString());
				parasName.Add("pulseVol", testSetting.PulseVolume.ToString());
				FormatTextXmlProcedureItems(xmlElement, parasName);
				xmlTestItem.AppendChild(xmlElement);
			}
		}

		private void onTestCompleted(object sender, EventArgs e)
		{
			IAssistantDevice.Instance.InvokeFinish();
		}

		private void onTableSelecded(double[] x, double[] y)
		{
			IAssistantDevice.Instance.InvokeTableSelected(x, y);
		}
	}
}
