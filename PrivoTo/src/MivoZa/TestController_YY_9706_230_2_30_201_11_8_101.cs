/*
 * Runs one blood-pressure waveform test item. PreRun and PostRun switch the viewer's test
 * indicator and editing around a run. ProcedureItem reads parameter values from the viewer, checks
 * them twice through Utils, then fills the matching XML procedure items. Saving writes one
 * procedure-items copy for each patient mode.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PrivoTo;

namespace MivoZa
{
	///////////////////////////////////////////////////
	// === 2.30.201.11.8.101 	血压波形 ===
	//
	internal class TestController_YY_9706_230_2_30_201_11_8_101 : TestController_YY_9706_230_2_30
	{
		public TestController_YY_9706_230_2_30_201_11_8_101(XmlDocument xmlDocument) : base(xmlDocument)
		{
			TestViewerType = typeof(TestSettingViewer_YY_9706_230_2_30_201_11_8_101);
		}

		protected override string Id => "yy_9706_230_2_30_201_11_8_101";

		public override void PreRun()
		{
			TestSettingViewer_YY_9706_230_2_30_201_11_8_101
				v = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_11_8_101;
			// Before a run, clears old results and points the device's callback at the viewer, so
			// readings go straight to it.
			v.IndicateTest(true);
			v.EnableModify(false);
			v.ClearResult();
			(IAssistantDevice.Instance as AssistantDeviceBPA700).bloodPressureCallback = v.BloodPressureCallback;
		}

		public override void PostRun()
		{
			TestSettingViewer_YY_9706_230_2_30_201_11_8_101
				v = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_11_8_101;
			v.IndicateTest(false);
			v.EnableModify(true);
		}

		public override ProcedureItem[] ProcedureItem
		{
			get
			{
				TestSettingViewer_YY_9706_230_2_30_201_11_8_101
					v = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_11_8_101;
				Dictionary<string, string> dic = new Dictionary<string, string>();
				// The booleans become ON or OFF; other values are written in their ToString form.
				dic.Add("isAdult", v.IsAdult ? "ON" : "OFF");
				dic.Add("systolic", v.Systolic.ToString());
				dic.Add("diastolic", v.Diastolic.ToString());
				dic.Add("envelopesys", v.EnvelopeSys.ToString());
				dic.Add("envelopedias", v.EnvelopeDia.ToString());
				dic.Add("pulseVol", v.PulseVolume.ToString());

				// Both checks take sysIndex 0 and the same five viewer values and differ only in
				// the first index, 4 or 5. A failure throws before any XML is read.
				int correlationCoeffIndex = 4;
				int sysIndex = 0;
				int shiftValueIndex = 5;
				if (!Utils.CheckAssistantBloodPressure(correlationCoeffIndex, sysIndex, v.Systolic, v.Diastolic, v.PulseVolume, v.EnvelopeSys, v.EnvelopeDia))
				{
					throw new Exception($"Error: shift value is out of range");
				}

				if (!Utils.CheckAssistantBloodPressure(shiftValueIndex, sysIndex, v.Systolic, v.Diastolic, v.PulseVolume, v.EnvelopeSys, v.EnvelopeDia))
				{
					throw new Exception($"Error: shift value is out of range");
				}
				// Only nodes under both this StandardName and this Id match.
				string xpath = $"/Standards/Standard[@name=\"{StandardName}\"]/TestItems/TestItem[@id=\"{Id}\"]/ProcedureItems/ProcedureItem";
				XmlNodeList nodes = xmlDocument.SelectNodes(xpath);
				return ParseProcedureItems(nodes, dic);
			}
		}

		protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
		{
			TestSettingViewer_YY_9706_230_2_30_201_11_8_101
				v = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_11_8_101;
			// Index 0 pairs false with Neonatal and index 1 pairs true with Other.
			bool[] adults = new bool[]
              {
                  false, true,
              };
			string[] names = new string[]
			{
				  "Neonatal", "Other",
			};
			for (int i = 0; i < adults.Length; i++)
			{
				string xpath = $"/Standards/Standard[@name=\"{StandardName}\"]/TestItems/TestItem[@id=\"{Id}\"]/{"ProcedureItems"}";
				XmlNode cloned = CloneXmlNode(xmlDoc, xpath);
				// A null clone returns at once, so nothing more is appended.
				if (null == cloned) { return; }
				XmlElement xmlElement = cloned as XmlElement;
				xmlElement.SetAttribute("name", names[i]);
				// This overwrites the viewer's IsAdult, leaving it true after a full loop.
				v.IsAdult = adults[i];
				Dictionary<string, string> dic = new Dictionary<string, string>();
				dic.Add("isAdult", v.IsAdult ? "ON" : "OFF");
				dic.Add("pulseVol", v.PulseVolume.ToString());
				this.FormatTextXmlProcedureItems(xmlElement, dic);
				xmlTestItem.AppendChild(xmlElement);
			}
		}
	}
}
