/*
 * Static XML helpers: typed attribute readers that fall back to a default value, element creation
 * and appending that tolerate null, and an XSLT transform that writes an HTML file.
 */
using System;
using System.Xml;
using System.Xml.Xsl;
using System.IO;

namespace MivoZa
{
    public class XmlUtils
    {
        #region Get Xml Node Attribute Value/////////////////////////////////////
        /// <summary>
        /// Returns the default only when the attribute is absent; an attribute that is present but
        /// empty returns "".
        /// </summary>
        public static string GetXmlNodeAttributeValueString(XmlNode node, string attribute, string defaultValue = "")
        {
            if (node.Attributes[attribute] == null)
                return defaultValue;
            return node.Attributes[attribute].Value;
        }

        /// <summary>
        /// Both a missing attribute and an unparsable value give the default, so callers cannot
        /// tell the two apart. Parsing uses the current culture.
        /// </summary>
        public static int GetXmlNodeAttributeValueInt(XmlNode node, string attribute, int defaultValue = 0)
        {
            if (node.Attributes[attribute] == null)
                return defaultValue;
            try
            {
                return int.Parse(node.Attributes[attribute].Value);
            }
            catch (Exception) { return defaultValue; }
        }

        /// <summary>
        /// double.Parse follows the current culture, so "1.5" may fail to parse where the comma is
        /// the decimal separator, and the default is then returned.
        /// </summary>
        public static double GetXmlNodeAttributeValueDouble(XmlNode node, string attribute, double defaultValue = 0)
        {
            if (node.Attributes[attribute] == null)
                return defaultValue;
            try
            {
                return double.Parse(node.Attributes[attribute].Value);
            }
            catch (Exception) { return defaultValue; }
        }

        /// <summary>
        /// bool.Parse accepts only "True" or "False", in any case and with surrounding whitespace,
        /// so "1" or "yes" yields the default.
        /// </summary>
        public static bool GetXmlNodeAttributeValueBool(XmlNode node, string attribute, bool defaultValue = false)
        {
            if (node.Attributes[attribute] == null)
                return defaultValue;
            try
            {
                return bool.Parse(node.Attributes[attribute].Value);
            }
            catch (Exception) { return defaultValue; }
        }
        #endregion///////////////////////////////////////////////////////////////

        public static XmlElement CreateElement(XmlDocument doc, string name)
        {
            if (doc == null)
                return null;
            return doc.CreateElement(name);
        }

        /// <summary>
        /// Skipping a null child lets this pair with CreateElement, whose null document gives a
        /// null element, so the combined call does nothing.
        /// </summary>
        public static void AppendChild(XmlNode node, XmlNode newChild)
        {
            if (newChild == null)
                return;
            node.AppendChild(newChild);
        }

        #region XML To HTML
        /// <summary>
        /// FileMode.Create overwrites any existing HTML file. The XML reader is closed only after
        /// the output stream has been written and disposed.
        /// </summary>
        public static void ToHtmlFile(string xmlFilePath, string xsltFilePath, string htmlFilePath)
        {
            XslCompiledTransform transform = new XslCompiledTransform();
            transform.Load(xsltFilePath);

            XmlReader xmlReader = XmlReader.Create(xmlFilePath);
            using (FileStream outFile = new FileStream(htmlFilePath, FileMode.Create))
                transform.Transform(xmlReader, null, outFile);
            xmlReader.Close();
        }
        #endregion
    }
}
