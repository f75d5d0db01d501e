/*
 * Loads the embedded standard documents, builds one controller object per test item the licence
 * allows, and exports or displays each item's text from those documents. AssistantHandler first
 * loads the XML resources and then creates controllers that each keep a reference to one of those
 * documents, so its two Init calls must run in that order. Each ITestController reads its item's
 * name, pass criteria, preparation, figures and procedure steps by XPath, using its standard name,
 * its Id and the selected language. It also creates a viewer control on first use, which handles
 * saving, loading and clearing results. Procedure text can carry {key} placeholders and :calc(...)
 * expressions, which FormatText fills from a settings dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using MivoZa.AssistantService;
using MivoZa;
using System.Xml;
using System.Xml.XPath;
using System.Reflection;
using ZedGraph;
using System.Windows.Forms;
using MivoZa.AssistantViewer;
using System.Drawing;
using System.Data;

namespace MivoZa
{
    /// <summary>
    /// Row record holding a check flag, X/Y series and per-column cell values.
    /// </summary>
    class TableData
    {
        public Boolean check;
        public Double[] graphX;
        public Double[] graphY;
        public object[] colValue;
        /// <summary>
        /// Allocates colLength cells and sets each one to an empty string, so no column starts out
        /// null; colLength 0 gives an empty array.
        /// </summary>
        public TableData(int colLength)
        {
            this.colValue = new object[colLength];
            for(int i = 0; i < colLength; i++)
            {
                this.colValue[i] = "";
            }
        }
    }


    /// <summary>
    /// Owns the controllers for every loaded standard and writes them all into one exported
    /// document.
    /// </summary>
    internal class AssistantHandler
    {
        /// <summary>
        /// Filled once by InitTestController; its order follows the list built there, with IEC
        /// items before YY items.
        /// </summary>
        private ITestController[] testControllers;

        /// <summary>
        /// Index 0 comes from the first resource name in InitAssistantDocument and index 1 from the
        /// second; the controller constructors depend on this order.
        /// </summary>
        private XmlDocument[] xmlDocuments;

        public AssistantHandler()
        {
            // Documents must load first because InitTestController indexes xmlDocuments[0] and
            // [1].
            InitAssistantDocument();
            InitTestController();
        }

        /// <summary>
        /// Disposes each controller's viewer; returns at once when no controllers were built.
        /// </summary>
        public void FreeResource()
        {
            if (testControllers == null)
                return;

            for (int i = 0; i < testControllers.Length; i++)
                testControllers[i].FreeResource();
        }

        public void SaveToDocument()
        {
            // Builds a fresh export document: a stylesheet instruction, then a Standards root with
            // Standard elements, each holding a TestItems list that the controllers append to.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateProcessingInstruction("xml-stylesheet", "type='text/xsl'"));
            XmlElement standardsRoot = xmlDoc.CreateElement("Standards");

            for (int i = 0; i < testControllers.Length; i++)
            {
                string xpath = string.Format("/Standard[@name=\"{0}\"]", testControllers[i].StandardName);
                XmlElement standardRoot = standardsRoot.SelectSingleNode(xpath) as XmlElement;

                // When no Standard element with this name is found, a new one is created with an
                // empty TestItems child and appended to the root.
                if (standardRoot == null)
                {
                    standardRoot = xmlDoc.CreateElement("Standard");
                    standardRoot.SetAttribute("name", testControllers[i].StandardName);
                    standardRoot.AppendChild(xmlDoc.CreateElement("TestItems"));

                    standardsRoot.AppendChild(standardRoot);
                }

                // The path is relative, so it searches only the children of standardRoot.
                testControllers[i].SaveToDocument(xmlDoc, standardRoot.SelectSingleNode(@"./TestItems"));
            }

            // The root is attached only after the loop and after the processing instruction, so
            // the instruction comes first in the saved file.
            xmlDoc.AppendChild(standardsRoot);

            // Relative path, resolved against the process's current directory; the stylesheet and
            // HTML names below are resolved the same way, and Save overwrites an existing file.
            string fileName = "test.xml";
            xmlDoc.Save(fileName);

            // convert xml content to html
            XmlUtils.ToHtmlFile(fileName, @"AssistantSpec.xslt", "AssistantSpec.html");
        }

        public ITestController[] TestController
        {
            get { return testControllers; }
        }

        /// <summary>
        /// Distinct standard names in first-seen order, or null before controllers exist;
        /// controllers named A, A, B give ["A","B"].
        /// </summary>
        public string[] StandardName
        {
            get
            {
                if (testControllers == null)
                    return null;

                ArrayList list = new ArrayList();
                foreach (ITestController iTestController in testControllers)
                {
                    // A name is added only if it is not among the names collected so far.
                    if(Array.IndexOf((String[])list.ToArray(typeof(string)), iTestController.StandardName) == -1)
                        list.Add(iTestController.StandardName);
                }
                return (string[])list.ToArray(typeof(string));
            }
        }

        private void InitAssistantDocument()
        {
            // The order of these resource names fixes the indexes of xmlDocuments.
            string[] manifestStreamNames = new string[] { "PrivoTo.Resources.StandardIEC_80601_2_30_2018.xml"  , "PrivoTo.Resources.StandardYY_9706_230_2_30_2018.xml"};
            
            ArrayList xmlDocs = new ArrayList();
            foreach (string manifestStreamName in manifestStreamNames)
            {
                // GetManifestResourceStream returns null for an unknown name, and the StreamReader
                // constructor then throws, so a missing resource stops construction.
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(manifestStreamName))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.Load(reader);
                        xmlDocs.Add(xmlDoc);
                    }
                }
            }
            xmlDocuments = (XmlDocument[])xmlDocs.ToArray(typeof(XmlDocument));
        }

        /// <summary>
        /// Each licence flag picks either the full item set or a three-item subset for its
        /// standard; the list order becomes the order of TestController.
        /// </summary>
        private void InitTestController()
        {
            ArrayList list = new ArrayList();

            if (Licence.SupportAssistantIEC80601)
            {
                // Every item of this standard reads from xmlDocuments[0].
                list.Add(new TestController_IEC_80601_2_30_201_11_8_101(xmlDocuments[0]));
                list.Add(new TestController_IEC_80601_2_30_201_11_8_102(xmlDocuments[0]));
                list.Add(new TestController_IEC_80601_2_30_201_12_1_101(xmlDocuments[0]));
                list.Add(new TestController_IEC_80601_2_30_201_12_1_102(xmlDocuments[0]));
                list.Add(new TestController_IEC_80601_2_30_201_12_1_103(xmlDocuments[0]));
                list.Add(new TestController_IEC_80601_2_30_201_12_1_104(xmlDocuments[0]));
                list.Add(new TestController_IEC_80601_2_30_201_12_1_105(xmlDocuments[0]));
                list.Add(new TestController_IEC_80601_2_30_201_12_1_106(xmlDocuments[0]));
                list.Add(new TestController_IEC_80601_2_30_201_12_1_107(xmlDocuments[0]));
                list.Add(new TestController_IEC_80601_2_30_201_101_2(xmlDocuments[0]));
                list.Add(new TestController_IEC_80601_2_30_201_104(xmlDocuments[0]));
                list.Add(new TestController_IEC_80601_2_30_201_105_1(xmlDocuments[0]));
                list.Add(new TestController_IEC_80601_2_30_201_105_2(xmlDocuments[0]));
                list.Add(new TestController_IEC_80601_2_30_201_105_3(xmlDocuments[0]));
            }
            else
            {
                list.Add(new TestController_IEC_80601_2_30_201_12_1_103(xmlDocuments[0]));
                list.Add(new TestController_IEC_80601_2_30_201_12_1_104(xmlDocuments[0]));
                list.Add(new TestController_IEC_80601_2_30_201_105_1(xmlDocuments[0]));
            }
            if (Licence.SupportAssistantYY9706_230)
            {
                // Every item of this standard reads from xmlDocuments[1].
                list.Add(new TestController_YY_9706_230_2_30_201_11_8_101(xmlDocuments[1]));
                list.Add(new TestController_YY_9706_230_2_30_201_11_8_102(xmlDocuments[1]));
                list.Add(new TestController_YY_9706_230_2_30_201_12_1_101(xmlDocuments[1]));
                list.Add(new TestController_YY_9706_230_2_30_201_12_1_102(xmlDocuments[1]));
                list.Add(new TestController_YY_9706_230_2_30_201_12_1_103(xmlDocuments[1]));
                list.Add(new TestController_YY_9706_230_2_30_201_12_1_104(xmlDocuments[1]));
                list.Add(new TestController_YY_9706_230_2_30_201_12_1_105(xmlDocuments[1]));
                list.Add(new TestController_YY_9706_230_2_30_201_12_1_106(xmlDocuments[1]));
                list.Add(new TestController_YY_9706_230_2_30_201_12_1_107(xmlDocuments[1]));
                list.Add(new TestController_YY_9706_230_2_30_201_101_2(xmlDocuments[1]));
                list.Add(new TestController_YY_9706_230_2_30_201_104(xmlDocuments[1]));
                list.Add(new TestController_YY_9706_230_2_30_201_105_1(xmlDocuments[1]));
                list.Add(new TestController_YY_9706_230_2_30_201_105_2(xmlDocuments[1]));
                list.Add(new TestController_YY_9706_230_2_30_201_105_3(xmlDocuments[1]));
            }
            else
            {
                list.Add(new TestController_YY_9706_230_2_30_201_12_1_103(xmlDocuments[1]));
                list.Add(new TestController_YY_9706_230_2_30_201_12_1_104(xmlDocuments[1]));
                list.Add(new TestController_YY_9706_230_2_30_201_105_1(xmlDocuments[1]));
            }

            testControllers = (ITestController[])list.ToArray(typeof(ITestController));
        }


    }


    /// <summary>
    /// Base for one test item: it holds the source document, reads item text by StandardName and
    /// Id, and creates its viewer from TestViewerType on first use. Subclasses supply Id,
    /// StandardName and the viewer type, and may override the run hooks, the procedure list and the
    /// procedure export.
    /// </summary>
    public abstract class ITestController
    {
        /// <summary>
        /// Cached viewer instance; created by TestViewer and disposed by FreeResource.
        /// </summary>
        protected Control viewer;

        /// <summary>
        /// Source document shared with the other controllers of the same standard; CloneXmlNode
        /// imports copies from it and leaves it unchanged.
        /// </summary>
        protected XmlDocument xmlDocument;
        protected string NODE { get { return XmlNodeName.ProcedureItems; } }

        /// <summary>
        /// Cache of the language attribute split on commas; it stays null while the Standard
        /// element is not found, so it is queried again on each read.
        /// </summary>
        private string[] languages;

        /// <summary>
        /// Empty until SelectedLanguage is first read or set.
        /// </summary>
        private string selectedLanguage;
                
        public ITestController(XmlDocument xmlDocument)
        {
            // Max is the value that remains when a subclass does not set Standard.
            Standard = StandardAssistant.Max;
            this.xmlDocument = xmlDocument;
        }

        protected Type TestViewerType
        {
            get;
            set;
        }

        public StandardAssistant Standard
        {
            get;
            protected set;
        }

        /// <summary>
        /// Format Text
        /// </summary>
        public static string FormatText(string text, Dictionary<string, string> settings)
        {
            // With null settings the text comes back unchanged and no :calc is evaluated. For
            // example, settings systolic=120 turn "Set :calc({systolic}+5)" into "Set
            // :calc(120+5)" and then into "Set 125".
            if (settings == null)
                return text;

            // Each key is placed inside a regex pattern and each value is used as a replacement
            // string, so regex characters in keys and $ in values take their regex meanings.
            foreach (KeyValuePair<string, string> setting in settings)
                text = Regex.Replace(text, "{" + setting.Key + "}", setting.Value);

            // The expression runs from the "(" to the first ")", with at most one whitespace
            // character allowed before "(", so a nested parenthesis ends the match early.
            Regex regex = new Regex(@":calc\s?\((.*?)\)");
            return regex.Replace(text, CalcReplacement).Trim();
        }

        /// <summary>
        /// Empty by default; TestController_IEC_80601_2_30_201_105_3 overrides this and the two
        /// hooks below to drive its viewer.
        /// </summary>
        public virtual void ItemBeSelected()
        {
        }

        public virtual void PreRun()
        {
        }

        public virtual void PostRun()
        {
        }

        /// <summary>
        /// Clears the field after disposing, so the next TestViewer read creates a new instance.
        /// </summary>
        public void FreeResource()
        {
            if (viewer != null)
            {
                viewer.Dispose();
                viewer = null;
            }
        }

        /// <summary>
        /// Builds an unattached TestItem element in xmlDoc with this item's id and copies of its
        /// ItemName, PassCriteria and Version; parts missing from the source document are left out.
        /// The caller must append the result.
        /// </summary>
        public XmlElement CreateTestResultNode(XmlDocument xmlDoc)
        {
            XmlElement testItemNode = xmlDoc.CreateElement("TestItem");

            testItemNode.SetAttribute("id", Id);

            // copy xml node from storage document to target document
            string[] xpaths = new string[]
            {
                string.Format(@"/Standards/Standard[@name=""{0}""]/TestItems/TestItem[@id=""{1}""]/{2}", StandardName, Id, "ItemName"),
                string.Format(@"/Standards/Standard[@name=""{0}""]/TestItems/TestItem[@id=""{1}""]/{2}", StandardName, Id, "PassCriteria"),
                string.Format(@"/Standards/Standard[@name=""{0}""]/TestItems/TestItem[@id=""{1}""]/{2}", StandardName, Id, "Version"),
            };

            foreach (string xpath in xpaths)
            {
                XmlNode newChild = CloneXmlNode(xmlDoc, xpath);
                if (newChild != null)
                    testItemNode.AppendChild(newChild);
            }
            return testItemNode;
        }

        /// <summary>
        /// Creates one Setting element per entry, in dictionary enumeration order; {pulseVol: 3}
        /// gives a Setting named pulseVol with text 3. Null settings throws in the foreach.
        /// </summary>
        public XmlElement CreateSettingsNode(XmlDocument xmlDoc, Dictionary<string, string> settings)
        {
            XmlElement settingsNode = xmlDoc.CreateElement("Settings");

            foreach (KeyValuePair<string, string> kv in settings)
            {
                XmlElement settingNode = xmlDoc.CreateElement("Setting");
                settingNode.SetAttribute("name", kv.Key);
                settingNode.InnerText = kv.Value;
                settingsNode.AppendChild(settingNode);
            }
            return settingsNode;
        }

        /// <summary>
        /// With no viewer type there is nothing to save and true is returned; otherwise the viewer,
        /// which must implement ITestSettingViewer, does the work.
        /// </summary>
        public bool SaveTestResult(XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false)
        {
            if (TestViewer == null)
                return true;
            return (TestViewer as ITestSettingViewer).SaveTestResult(this, xmlDoc, xmlRoot, playZoneSave);
        }

        /// <summary>
        /// True is returned both when there is no viewer and when xmlDoc holds no TestItem for this
        /// standard and Id, so stored results that are absent do not count as a failure.
        /// </summary>
        public bool LoadTestResult(XmlDocument xmlDoc)
        {
            if (TestViewer == null)
                return true;

            string xpath = string.Format(@"/Standards/Standard[@name=""{0}""]/TestItems/TestItem[@id=""{1}""]", StandardName, Id);
            XmlNode xmlRoot = xmlDoc.SelectSingleNode(xpath);
            if (xmlRoot == null)
                return true;

            return (TestViewer as ITestSettingViewer).LoadTestResult(this, xmlDoc, xmlRoot);
        }

        /// <summary>
        /// Does nothing when no viewer type is set.
        /// </summary>
        public void ClearAll()
        {
            if (TestViewer == null)
                return;

            (TestViewer as ITestSettingViewer).ClearAll();
        }




        /// <summary>
        /// Writes this item's export: a TestItem with its id, copies of ItemName, PassCriteria,
        /// Preparation and Remark, then whatever DoSaveToDocumentProcedureItems adds. The finished
        /// element is appended last to xmlRoot, which must not be null.
        /// </summary>
        public void SaveToDocument(XmlDocument xmlDoc, XmlNode xmlRoot)
        {
            XmlElement testItemNode = xmlDoc.CreateElement("TestItem");

            testItemNode.SetAttribute("id", Id);

            // copy xml node from storage document to target document
            string[] xpaths = new string[]
            {
                string.Format(@"/Standards/Standard[@name=""{0}""]/TestItems/TestItem[@id=""{1}""]/{2}", StandardName, Id, "ItemName"),
                string.Format(@"/Standards/Standard[@name=""{0}""]/TestItems/TestItem[@id=""{1}""]/{2}", StandardName, Id, "PassCriteria"),
                string.Format(@"/Standards/Standard[@name=""{0}""]/TestItems/TestItem[@id=""{1}""]/{2}", StandardName, Id, "Preparation"),
                string.Format(@"/Standards/Standard[@name=""{0}""]/TestItems/TestItem[@id=""{1}""]/{2}", StandardName, Id, "Remark"),
            };
            foreach (string xpath in xpaths)
            {
                XmlNode newChild = CloneXmlNode(xmlDoc, xpath);
                if (newChild != null)
                    testItemNode.AppendChild(newChild);
            }

            DoSaveToDocumentProcedureItems(xmlDoc, testItemNode);

            xmlRoot.AppendChild(testItemNode);
        }

        /// <summary>
        /// Text for SelectedLanguage, or "" when the item or that language's child is missing;
        /// ToString returns this value.
        /// </summary>
        public string TestItemName
        {
            get
            {
                string xpath = string.Format(@"/Standards/Standard[@name=""{0}""]/TestItems/TestItem[@id=""{1}""]/ItemName/{2}",
                    StandardName, Id, SelectedLanguage);

                XmlNode xmlNode = xmlDocument.SelectSingleNode(xpath);
                if (xmlNode == null)
                    return "";
                return xmlNode.InnerText;

            }
        }

        /// <summary>
        /// Reads the standard's language attribute (default "en") and splits it on commas without
        /// trimming, so "en, zh" gives "en" and " zh".
        /// </summary>
        public string[] Language
        {
            get
            {
                if (languages == null)
                {
                    string xpath = string.Format(@"/Standards/Standard[@name=""{0}""]", StandardName);

                    XmlNode xmlNode = xmlDocument.SelectSingleNode(xpath);
                    if (xmlNode != null)
                    {
                        string languageString = XmlUtils.GetXmlNodeAttributeValueString(xmlNode, "language", "en");
                        languages = languageString.Split(',');
                    }
                }
                return languages;
            }
        }

        public string SelectedLanguage
        {
            get
            {
                // Resolved once: "en" when no languages are listed, otherwise the default-language
                // attribute (default "en"), which is not checked against Language.
                if (string.IsNullOrEmpty(selectedLanguage))
                {
                    if (this.Language == null || this.Language.Length == 0)
                        selectedLanguage = "en";
                    else
                    {
                        string xpath = string.Format(@"/Standards/Standard[@name=""{0}""]", StandardName);
                        XmlNode xmlNode = xmlDocument.SelectSingleNode(xpath);
                        if (xmlNode != null)
                            selectedLanguage = XmlUtils.GetXmlNodeAttributeValueString(xmlNode, "default-language", "en");
                        else if (Language != null && Language.Length != 0)
                            selectedLanguage = Language[0];
                        else
                            selectedLanguage = "en";
                    }
                }
                return selectedLanguage;
            }
            set
            {
                // Values not in Language are ignored; Array.IndexOf throws when Language is null.
                if (Array.IndexOf(Language, value) == -1)
                    return;
                selectedLanguage = value;
            }
        }

        /// <summary>
        /// Trimmed text for the selected language, or "" when it is missing.
        /// </summary>
        public string PassCriteria
        {
            get
            {
                string xpath = string.Format(@"/Standards/Standard[@name=""{0}""]/TestItems/TestItem[@id=""{1}""]/PassCriteria/{2}",
                    StandardName, Id, SelectedLanguage);

                XmlNode xmlNode = xmlDocument.SelectSingleNode(xpath);
                if (xmlNode == null)
                    return "";
                return xmlNode.InnerText.Trim();
            }
        }


        /// <summary>
        /// Loads each Figure src as a file path relative to the current directory, skipping missing
        /// files and load errors. Each read creates new Image objects that the caller owns;
        /// Image.FromFile keeps the file locked until the image is disposed.
        /// </summary>
        public Image[] Figure
        {
            get
            {
                string xpath = string.Format(@"/Standards/Standard[@name=""{0}""]/TestItems/TestItem[@id=""{1}""]/Figures/Figure",
                    StandardName, Id);

                ArrayList images = new ArrayList();
                foreach (XmlElement elem in xmlDocument.SelectNodes(xpath))
                {
                    string imageFilePath = elem.GetAttribute("src");
                    if (File.Exists(imageFilePath))
                    {
                        try
                        {
                            Image image = Image.FromFile(imageFilePath);
                            images.Add(image);
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
                return (Image[])images.ToArray(typeof(Image));
            }
        }

        public virtual string Preparation
        {
            get
            {
                // Trimmed text for the selected language, or "" when it is missing; subclasses may
                // override.
                string xpath = string.Format(@"/Standards/Standard[@name=""{0}""]/TestItems/TestItem[@id=""{1}""]/Preparation/{2}",
                    StandardName, Id, SelectedLanguage);

                XmlNode xmlNode = xmlDocument.SelectSingleNode(xpath);
                if (xmlNode == null)
                    return "";
                return xmlNode.InnerText.Trim();
            }
        }

        /// <summary>
        /// The base passes null settings, so placeholders and :calc expressions stay as written;
        /// subclasses override this to supply values.
        /// </summary>
        public virtual ProcedureItem[] ProcedureItem
        {
            get
            {
                string xpath = string.Format(@"/Standards/Standard[@name=""{0}""]/TestItems/TestItem[@id=""{1}""]/ProcedureItems/ProcedureItem",
                    StandardName, Id);

                XmlNodeList xmlNodeList = xmlDocument.SelectNodes(xpath);
                return ParseProcedureItems(xmlNodeList, null);
            }
        }

        public override string ToString()
        {
            return TestItemName;
        }

        /// <summary>
        /// Created on first read from TestViewerType. Returns null while the type is unset; a type
        /// that is not a Control also yields null and is tried again on each read.
        /// </summary>
        public Control TestViewer
        {
            get
            {
                if (TestViewerType == null)
                    return null;

                if (viewer == null)
                    viewer = Activator.CreateInstance(TestViewerType) as Control;

                return viewer;
            }
        }

        
        

        /// <summary>
        /// Id and StandardName together select this item's TestItem in every XPath here.
        /// </summary>
        protected abstract string Id
        {
            get;
        }

        public abstract string StandardName
        {
            get;
        }



        /// <summary>
        /// Evaluates the captured expression with DataTable.Compute and returns its ToString;
        /// "120+5" gives "125". An expression that Compute cannot parse throws out of FormatText.
        /// </summary>
        private static string CalcReplacement(Match match)
        {
            DataTable datatable = new DataTable();
            return datatable.Compute(match.Groups[1].Value, "").ToString();
        }

        /// <summary>
        /// Formats a copied node tree in place and recursively: text nodes are formatted directly,
        /// elements with children are descended into, and childless elements get their text and op
        /// attribute formatted. Because GetAttribute returns "" for a missing attribute, every
        /// childless element ends up with an op attribute.
        /// </summary>
        protected void FormatTextXmlProcedureItems(XmlNode xmlNode, Dictionary<string, string> settings)
        {
            XmlText xmlTextNode = xmlNode as XmlText;

            if (xmlNode is XmlText)
            {
                xmlTextNode.InnerText = FormatText(xmlTextNode.InnerText, settings);
                return;
            }

            XmlElement xmlElemNode = xmlNode as XmlElement;
            if (xmlElemNode == null)
                return;

            if (xmlElemNode.HasChildNodes)
            {
                foreach (XmlNode n in xmlElemNode.ChildNodes)
                    FormatTextXmlProcedureItems(n, settings);
            }
            else
            {
                xmlElemNode.InnerText = FormatText(xmlElemNode.InnerText, settings);
                xmlElemNode.SetAttribute("op", FormatText(xmlElemNode.GetAttribute("op"), settings));
            }
        }

        /// <summary>
        /// Turns each node's op attribute into a ProcedureItem. The part before the first comma is
        /// the name and is never formatted; the rest become values, formatted when settings are
        /// given. With systolic=120, op "set,{systolic},10" gives Name "set" and Value
        /// ["120","10"]. Every node must carry op.
        /// </summary>
        protected ProcedureItem[] ParseProcedureItems(XmlNodeList nodes, Dictionary<string, string> settings)
        {
            ArrayList list = new ArrayList();

            foreach (XmlNode node in nodes)
            {
                string[] op = node.Attributes["op"].Value.Split(',');

                if (settings != null)
                {
                    for (int i = 1; i < op.Length; i++)
                    {
                        foreach (KeyValuePair<string, string> setting in settings)
                            op[i] = FormatText(op[i], settings);
                    }
                }

                ProcedureItem item = new ProcedureItem(op[0]);
                // With no comma in op, Value stays null.
                if (op.Length > 1)
                {
                    item.Value = new string[op.Length - 1];
                    Array.Copy(op, 1, item.Value, 0, item.Value.Length);
                }
                // Description in the selected language; when it is absent, Description stays null.
                XmlNode descNode = node.SelectSingleNode(string.Format(@"./Description/{0}", SelectedLanguage));
                if (descNode != null)
                    item.Description = FormatText(descNode.InnerText, settings);
                list.Add(item);
            }
            return (ProcedureItem[])list.ToArray(typeof(ProcedureItem));
        }

        /// <summary>
        /// The base adds no ProcedureItems to the export; subclasses override this to copy and
        /// format them.
        /// </summary>
        protected virtual void DoSaveToDocumentProcedureItems(XmlDocument xmlDoc, XmlNode xmlTestItem)
        {
        }

        /// <summary>
        /// Looks up xpath in this controller's source document and deep-imports the first match
        /// into xmlDoc, unattached. Returns null when nothing matches.
        /// </summary>
        protected XmlNode CloneXmlNode(XmlDocument xmlDoc, string xpath)
        {
            XmlNode xmlNode = xmlDocument.SelectSingleNode(xpath);
            if (xmlNode == null)
                return null;

            return xmlDoc.ImportNode(xmlNode, true);
        }
    }

    public static class XmlNodeName { public const string ProcedureItems = "ProcedureItems"; }

    /// <summary>
    /// Parsed procedure step with a name, optional values and a localized description; the parsing
    /// here never sets Alarm.
    /// </summary>
    public class ProcedureItem
    {
        public ProcedureItem(string name)
        {
            Name = name;
        }

        public string Name
        {
            get;
            private set;
        }

        public string[] Value
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        public string Alarm
        {
            get;
            set;
        }

        /// <summary>
        /// Copies the object and its Value array, so changing the clone's values leaves the
        /// original's untouched; the strings are shared since they are immutable.
        /// </summary>
        public ProcedureItem Clone()
        {
            ProcedureItem item = (ProcedureItem)MemberwiseClone();
            if (Value != null)
                item.Value = (string[])Value.Clone();
            return item;
        }
    }
}
