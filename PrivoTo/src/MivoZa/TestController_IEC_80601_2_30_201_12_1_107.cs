/*
 * Runs a blood-pressure item with several start and end tables, where the viewer raises
 * TableChange on each table change and the device then saves with false. PreRun gives the viewer's
 * blood-pressure callback to the BPA700 device, resets the cell colours, locks the buttons and
 * clears the verdict and mean/STD results; it does not call StartTest. PostRun resets the colours
 * and unlocks the buttons. ProcedureItem reads steps only from the ProcedureItems node of the
 * viewer's current table and passes the test index as "begin". DoSaveToDocumentProcedureItems
 * writes eight tables, four for each patient group.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using PrivoTo;

namespace MivoZa
{
	internal class TestController_IEC_80601_2_30_201_12_1_107 : TestController_IEC_80601_2_30
	{
		public TestController_IEC_80601_2_30_201_12_1_107(XmlDocument xmlDocument)
			: base(xmlDocument)
		{
			// The cast that follows needs TestViewer to be this type; a mismatch makes it null and
			// the subscription throws.
			TestViewerType = typeof(TestSettingViewer_IEC_80601_2_30_201_12_1_107);

			(this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_107).TableChange += onTableChange;
		}

		protected override string Id
		{
			// Must equal a TestItem id attribute in the standards XML.
			get { return "iec_80601_2_30_201_12_1_107"; }
		}

		public override void PreRun()
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_107;

			(IAssistantDevice.Instance as AssistantDeviceBPA700).bloodPressureCallback = testSetting.BloodPressureCallback;

			// Cell colours and both result areas are cleared before each run, so old verdicts and
			// statistics do not carry over.
			testSetting.ResetCellBackColor();
			testSetting.IndicateTest(true);
			testSetting.EnableButton(false);

			testSetting.ClearVerdictTable();
			testSetting.ClearMeanSTD();
		}

		public override void PostRun()
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_107;
			testSetting.ResetCellBackColor();
			testSetting.IndicateTest(false);
			testSetting.EnableButton(true);
		}

		public override ProcedureItem[] ProcedureItem
		{
			get
			{
				var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_107;

				Dictionary<string, string> parasName = new Dictionary<string, string>();
				parasName.Add("isAdult", testSetting.IsAdult ? "ON" : "OFF");
				parasName.Add("systolic", testSetting.Systolic.ToString());
				parasName.Add("diastolic", testSetting.Diastolic.ToString());
				parasName.Add("envelopesys", testSetting.EnvelopeSys.ToString());
				parasName.Add("envelopedias", testSetting.EnvelopeDia.ToString());
				parasName.Add("heartRate", testSetting.HeartRate.ToString());
				parasName.Add("pulseVol", testSetting.PulseVolume.ToString());
				// TestIndex is passed as "begin".
				parasName.Add("begin", testSetting.TestIndex.ToString());

				// Both checks use the same values and differ only in the first argument, 4 then 5;
				// either failure throws before the XML is read.
				if (!Utils.CheckAssistantBloodPressure(4, 0, testSetting.Systolic, testSetting.Diastolic, testSetting.PulseVolume, testSetting.EnvelopeSys, testSetting.EnvelopeDia))
				{
					throw new Exception(string.Format("Error: shift value is out of range"));
				}
				if (!Utils.CheckAssistantBloodPressure(5, 0, testSetting.Systolic, testSetting.Diastolic, testSetting.PulseVolume, testSetting.EnvelopeSys, testSetting.EnvelopeDia))
				{
					throw new Exception("Error: shift value is out of range");
				}

				// Only ProcedureItems whose table attribute equals the viewer's TableNumber are
				// read; for TableNumber 2 the steps come from the node with table="2".
				string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems[@table=\"{2}\"]/ProcedureItem", StandardName, Id, testSetting.TableNumber);
				XmlNodeList nodeList = xmlDocument.SelectNodes(xpath);
				return ParseProcedureItems(nodeList, parasName);
			}
		}

		protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
		{
			var testSetting = this.TestViewer as TestSettingViewer_IEC_80601_2_30_201_12_1_107;

			// Position in this array is also the table attribute looked up below: 0 is
			// BStartValues, 1 AStartValues, 2 AEndValues and 3 BEndValues.
			string[] tabNameId = new string[] { "BStartValues", "AStartValues", "AEndValues", "BEndValues" };
			bool[] isAdult = new bool[] { false, true };
			string[] tableName = new string[] { "Neonatal", "Other" };

			// Tables go in the outer loop and groups in the inner one, so the order is
			// BStartValues_Neonatal, BStartValues_Other, AStartValues_Neonatal and so on, eight
			// elements in all.
			for (int i = 0; i < tabNameId.Length; ++i)
			{
				for (int j = 0; j < isAdult.Length; ++j)
				{
					string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems[@table=\"{2}\"]", StandardName, Id, i);
					var xmlElement = CloneXmlNode(xmlDoc, xpath) as XmlElement;
					// A null clone ends the whole method, so no table after a missing one is
					// written, even for a later index.
					if (xmlElement == null)
						return;

					xmlElement.SetAttribute("name", string.Format("{0}_{1}", tabNameId[i], tableName[j]));
					// The viewer's IsAdult is switched before the values are read, so values tied
					// to the group follow it; it ends as true.
					testSetting.IsAdult = isAdult[j];

					Dictionary<string, string> parasName = new Dictionary<string, string>();
					parasName.Add("isAdult", isAdult[j] ? "ON" : "OFF");
					parasName.Add("systolic", testSetting.Systolic.ToString());
					parasName.Add("diastolic", testSetting.Diastolic.ToString());
					parasName.Add("envelopesys", testSetting.EnvelopeSys.ToString());
					parasName.Add("envelopedias", testSetting.EnvelopeDia.ToString());
					parasName.Add("heartRate", testSetting.HeartRate.ToString());
					parasName.Add("pulseVol", testSetting.PulseVolume.ToString());
					// All eight tables get the same TestIndex, since nothing here changes it.
					parasName.Add("begin", testSetting.TestIndex.ToString());
					FormatTextXmlProcedureItems(xmlElement, parasName);
					xmlTestItem.AppendChild(xmlElement);
				}
			}
		}

		private void onTableChange(object sender, EventArgs e)
		{
			// Tells the device to save, passing false, whenever the viewer's table changes.
			IAssistantDevice.Instance.InvokeSave(false);
		}
	}
}
