/*
 * Runs a blood-pressure item whose viewer raises table-selection events. The constructor attaches
 * the completion handler once, and PreRun manages only the table-selection handler. PreRun then
 * hands the viewer's blood-pressure callback to the BPA700 device and starts the viewer.
 * ProcedureItem fixes systolic and diastolic by patient group, and rejects settings unless both
 * Utils.CheckAssistantBloodPressure calls pass. DoSaveToDocumentProcedureItems writes a Neonatal
 * and an Other table holding only the group flag and pulse volume.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using PrivoTo;

namespace MivoZa
{
	internal class TestController_IEC_80601_2_30_201_105_1 : TestController_IEC_80601_2_30
	{
		public TestController_IEC_80601_2_30_201_105_1(XmlDocument xmlDocument)
			: base(xmlDocument)
		{
			// TestViewer must already be this viewer type once the type is set, else the cast
			// yields null and the subscription throws.
			TestViewerType = typeof(TestSettingViewer_IEC_80601_2_30_201_105_1);

			(this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_105_1).TestCompleted += onTestCompleted;
		}

		protected override string Id
		{
			// Must equal a TestItem id attribute in the standards XML.
			get { return "iec_80601_2_30_201_105_1"; }
		}

		public override void PreRun()
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_105_1;

			(IAssistantDevice.Instance as AssistantDeviceBPA700).bloodPressureCallback = testSetting.BloodPressureCallback;
			// This handler is removed before it is added, so each selection is sent to the
			// device once.
			testSetting.TableSelected -= onTableSelecded;
			testSetting.TableSelected += onTableSelecded;

			// StartTest runs before the results are cleared and the button is disabled; PostRun
			// reverses the button state after stopping.
			testSetting.StartTest();
			testSetting.ClearResult();
			testSetting.EnableBtn(false);
		}

		public override void PostRun()
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_105_1;
			testSetting.StopTest();
			testSetting.EnableBtn(true);
		}

		public override ProcedureItem[] ProcedureItem
		{
			get
			{
				var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_105_1;

				Dictionary<string, string> parasName = new Dictionary<string, string>();
				parasName.Add("isAdult", testSetting.IsAdult ? "ON" : "OFF");
				// The map gets fixed values, 120/80 for adults and 70/40 otherwise, while the
				// range checks below use the viewer's own Systolic and Diastolic.
				parasName.Add("systolic", testSetting.IsAdult ? "120" : "70");
				parasName.Add("diastolic", testSetting.IsAdult ? "80" : "40");
				parasName.Add("envelopesys", testSetting.EnvelopeSys.ToString());
				parasName.Add("envelopedias", testSetting.EnvelopeDia.ToString());
				parasName.Add("pulseVol", testSetting.PulseVolume.ToString());

				// Both checks get the same values and differ only in the first argument, 4 then 5;
				// failing either throws before any XML is read.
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
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_105_1;
			// Index 0 writes "Neonatal" with IsAdult false, and index 1 writes "Other" with
			// IsAdult true.
			bool[] isAdult = new bool[] { false, true };
			string[] tableName = new string[] { "Neonatal", "Other" };
			for (int j = 0; j < isAdult.Length; ++j)
			{
				string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}", StandardName, Id, XmlNodeName.ProcedureItems);
				// A null clone returns at once, skipping any table not yet written.
				var xmlElement = CloneXmlNode(xmlDoc, xpath) as XmlElement;
				if (xmlElement == null)
					return;

				xmlElement.SetAttribute("name", tableName[j]);
				// Changes the viewer's IsAdult; after the loop it is left true.
				testSetting.IsAdult = isAdult[j];

				Dictionary<string, string> parasName = new Dictionary<string, string>();
				// Only isAdult and pulseVol are given to FormatTextXmlProcedureItems here; the
				// pressure and envelope names used by ProcedureItem are not added.
				parasName.Add("isAdult", testSetting.IsAdult ? "ON" : "OFF");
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
