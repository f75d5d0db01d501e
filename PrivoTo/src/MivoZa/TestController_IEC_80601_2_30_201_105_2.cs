/*
 * Runs a blood-pressure item with a selectable table, the counterpart of the 105_1 item with the
 * fixed and live values swapped. The constructor attaches the completion handler once. PreRun sets
 * the BPA700 device's blood-pressure callback, reattaches the selection handler, and starts the
 * viewer; PostRun reverses the button and indicator state. ProcedureItem sends the viewer's actual
 * pressures, envelopes and volume after two range checks. DoSaveToDocumentProcedureItems writes
 * per-group tables with fixed systolic and diastolic values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using PrivoTo;

namespace MivoZa
{
	internal class TestController_IEC_80601_2_30_201_105_2 : TestController_IEC_80601_2_30
	{
		public TestController_IEC_80601_2_30_201_105_2(XmlDocument xmlDocument)
			: base(xmlDocument)
		{
			// The cast that follows needs TestViewer to be this viewer type; a mismatch makes it
			// null and the subscription throws.
			TestViewerType = typeof(TestSettingViewer_IEC_80601_2_30_201_105_2);

			(this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_105_2).TestCompleted += onTestCompleted;
		}

		protected override string Id
		{
			// Must equal a TestItem id attribute in the standards XML for the XPath below to
			// match.
			get { return "iec_80601_2_30_201_105_2"; }
		}

		public override void ItemBeSelected()
		{
			(this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_105_2).ItemBeSelected();
		}

		/// <summary>
		/// Each call leaves a single TableSelected handler attached, so one selection reaches the
		/// device once however many runs have been made.
		/// </summary>
		public override void PreRun()
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_105_2;

			(IAssistantDevice.Instance as AssistantDeviceBPA700).bloodPressureCallback = testSetting.BloodPressureCallback;
			testSetting.TableSelected -= onTableSelecded;
			testSetting.TableSelected += onTableSelecded;

			// The indicator is on, results are cleared and the button is disabled, all before
			// StartTest.
			testSetting.IndicateTest(true);
			testSetting.ClearResult();
			testSetting.EnableBtn(false);
			testSetting.StartTest();
		}

		public override void PostRun()
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_105_2;

			// The button is enabled before StopTest, and the indicator goes off last.
			testSetting.EnableBtn(true);
			testSetting.StopTest();
			testSetting.IndicateTest(false);
		}

		public override ProcedureItem[] ProcedureItem
		{
			get
			{
				var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_105_2;

				Dictionary<string, string> parasName = new Dictionary<string, string>();
				// Unlike 105_1, the map carries the viewer's live systolic and diastolic values
				// rather than group defaults.
				parasName.Add("isAdult", testSetting.IsAdult ? "ON" : "OFF");
				parasName.Add("systolic", testSetting.Systolic.ToString());
				parasName.Add("diastolic", testSetting.Diastolic.ToString());
				parasName.Add("envelopesys", testSetting.EnvelopeSys.ToString());
				parasName.Add("envelopedias", testSetting.EnvelopeDia.ToString());
				parasName.Add("pulseVol", testSetting.PulseVolume.ToString());

				// The same values are checked with first argument 4, then 5; either failure throws
				// before any nodes are read.
				if (!Utils.CheckAssistantBloodPressure(4, 0, testSetting.Systolic, testSetting.Diastolic, testSetting.PulseVolume, testSetting.EnvelopeSys, testSetting.EnvelopeDia))
				{
					throw new Exception(string.Format("Error: shift value is out of range"));
				}
				if (!Utils.CheckAssistantBloodPressure(5, 0, testSetting.Systolic, testSetting.Diastolic, testSetting.PulseVolume, testSetting.EnvelopeSys, testSetting.EnvelopeDia))
				{
					throw new Exception("Error: shift value is out of range");
				}

				// Selects every ProcedureItem under this standard and test item, in document
				// order.
				string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems/ProcedureItem", StandardName, Id);
				XmlNodeList nodeList = xmlDocument.SelectNodes(xpath);
				return ParseProcedureItems(nodeList, parasName);
			}
		}

		protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_105_2;
			bool[] isAdult = new bool[] { false, true };
			string[] tableName = new string[] { "Neonatal", "Other" };
			for (int j = 0; j < isAdult.Length; ++j)
			{
				string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}", StandardName, Id, XmlNodeName.ProcedureItems);
				// A null clone ends the method, so later tables are skipped.
				var xmlElement = CloneXmlNode(xmlDoc, xpath) as XmlElement;
				if (xmlElement == null)
					return;

				xmlElement.SetAttribute("name", tableName[j]);
				// The viewer's IsAdult is changed for each pass and ends as true.
				testSetting.IsAdult = isAdult[j];

				Dictionary<string, string> parasName = new Dictionary<string, string>();
				parasName.Add("isAdult", testSetting.IsAdult ? "ON" : "OFF");
				// Fixed values go to the saved tables: 120 and 80 when IsAdult is true, 70 and 40
				// for the neonatal table.
				parasName.Add("systolic", testSetting.IsAdult ? "120" : "70");
				parasName.Add("diastolic", testSetting.IsAdult ? "80" : "40");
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
