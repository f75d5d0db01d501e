/*
 * Drives one blood-pressure test item. On run it gives the settings viewer the device's
 * blood-pressure callback and locks the viewer's editing; after the run it unlocks it.
 * ProcedureItem reads the viewer's adult flag, pressures, envelope values and pulse volume into a
 * name-to-text dictionary. It throws if either Utils.CheckAssistantBloodPressure call fails, and
 * otherwise parses this item's ProcedureItem nodes from the XML document with that dictionary.
 * Saving writes two copies of the ProcedureItems node, one per age category, into the target
 * document. Every member casts TestViewer to this test's viewer type, so the viewer must be of
 * that type.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using PrivoTo;

namespace MivoZa
{
    class TestController_YY_9706_230_2_30_201_11_8_102 : TestController_YY_9706_230_2_30
    {
        public TestController_YY_9706_230_2_30_201_11_8_102(XmlDocument xmlDocument) : base(xmlDocument)
        {
            // Set in the constructor, so every member below that reads TestViewer runs after it
            // and casts the viewer to this type.
            TestViewerType = typeof(TestSettingViewer_YY_9706_230_2_30_201_11_8_102);
        }

        /// <summary>
        /// Matched against the id attribute of TestItem in every XPath below, so it must equal the
        /// id used in the standards XML.
        /// </summary>
        protected override string Id
        {
            get { return "yy_9706_230_2_30_201_11_8_102"; }
        }

        public override void PreRun()
        {
            TestSettingViewer_YY_9706_230_2_30_201_11_8_102 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_11_8_102;

            // The indicator and edit lock are set before the device callback is assigned. That
            // assignment replaces any earlier callback rather than adding to it, and the cast
            // throws if the device instance is not AssistantDeviceBPA700.
            viewer.IndicateTest(true);
            viewer.EnableModify(false);
            viewer.ClearResult();
            ((AssistantDeviceBPA700)IAssistantDevice.Instance).bloodPressureCallback = viewer.BloodPressureCallback;
        }

        public override void PostRun()
        {
            TestSettingViewer_YY_9706_230_2_30_201_11_8_102 viewer
                = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_11_8_102;

            viewer.IndicateTest(false);
            viewer.EnableModify(true);
        }

        public override ProcedureItem[] ProcedureItem
        {
            get
            {
                TestSettingViewer_YY_9706_230_2_30_201_11_8_102 viewer
                  = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_11_8_102;

                Dictionary<string, string> dict = new Dictionary<string, string>();
                // The values are turned into text for the dictionary, while the range checks below
                // take the same viewer values in their own types.
                dict.Add("isAdult", viewer.IsAdult ? "ON" : "OFF");

                dict.Add("systolic", viewer.Systolic.ToString());
                dict.Add("diastolic", viewer.Diastolic.ToString());
                dict.Add("envelopesys", viewer.EnvelopeSys.ToString());
                dict.Add("envelopedias", viewer.EnvelopeDia.ToString());
                dict.Add("pulseVol", viewer.PulseVolume.ToString());

                // The values are checked twice, with first argument 4 and then 5. Failing either
                // check throws, so no procedure items are built from rejected values.
                if (!Utils.CheckAssistantBloodPressure(4, 0, viewer.Systolic, viewer.Diastolic,
                    viewer.PulseVolume, viewer.EnvelopeSys, viewer.EnvelopeDia))
                {
                    throw new Exception(string.Format("Error: shift value is out of range"));
                }
                if (!Utils.CheckAssistantBloodPressure(5, 0, viewer.Systolic, viewer.Diastolic,
                    viewer.PulseVolume, viewer.EnvelopeSys, viewer.EnvelopeDia))
                {
                    throw new Exception("Error: shift value is out of range");
                }

                // Selects every ProcedureItem under this item's TestItem in the Standard named
                // StandardName. If none match, an empty list goes to ParseProcedureItems.
                string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/ProcedureItems/ProcedureItem",
                    StandardName, Id);
                XmlNodeList xmlProcedureItems = xmlDocument.SelectNodes(xpath);

                return ParseProcedureItems(xmlProcedureItems, dict);
            }
        }

        protected override void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
        {
            TestSettingViewer_YY_9706_230_2_30_201_11_8_102 viewer
                  = TestViewer as TestSettingViewer_YY_9706_230_2_30_201_11_8_102;

            // Index i pairs bIsAdults[i] with strAgeCategory[i]: false goes with Neonatal and true
            // with Other.
            bool[] bIsAdults = new bool[] { false, true };
            string[] strAgeCategory = new string[] { "Neonatal", "Other" };
            for (int i = 0; i < bIsAdults.Length; i++)
            {
                string xpath = string.Format("/Standards/Standard[@name=\"{0}\"]/TestItems/TestItem[@id=\"{1}\"]/{2}",
                  StandardName, Id, "ProcedureItems");
                XmlElement xmlProcedureItems = CloneXmlNode(xmlDoc, xpath) as XmlElement;
                // Returning here ends the whole save, so if the first clone fails, neither
                // category is written.
                if (xmlProcedureItems == null)
                    return;

                xmlProcedureItems.SetAttribute("name", strAgeCategory[i]);

                // Writing IsAdult changes the viewer's state, and after the loop it is left true,
                // the value from the last pass.
                viewer.IsAdult = bIsAdults[i];

                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("isAdult", viewer.IsAdult ? "ON" : "OFF");

                // Only the adult flag and pulse volume are saved; pressure and envelope values are
                // not put in this dictionary.
                dict.Add("pulseVol", viewer.PulseVolume.ToString());

                FormatTextXmlProcedureItems(xmlProcedureItems, dict);

                xmlTestItem.AppendChild(xmlProcedureItems);
            }
        }
    }
}
