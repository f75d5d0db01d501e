/*
 * Base for controllers of one standard: the constructor passes the XML document to the base type
 * and sets Standard, and StandardName gives the fixed name that subclasses use in XPath lookups.
 */
using System.IO.Ports;
using System.Xml;

namespace MivoZa
{
	/// <summary>
	/// 控制器抽象基类
	/// </summary>
	public abstract class TestController_YY_9706_230_2_30 : ITestController
	{
		public TestController_YY_9706_230_2_30(XmlDocument xmlDocument) : base(xmlDocument)
		{
			Standard = StandardAssistant.YY_9703_2_30;
		}

		public override string StandardName => "YY 9706.2.30-2023";
	}
}
