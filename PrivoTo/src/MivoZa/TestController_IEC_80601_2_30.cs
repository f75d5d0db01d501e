//TestController_IEC_80601_2_30

using System.Xml;

namespace MivoZa
{
    public abstract class TestController_IEC_80601_2_30 : ITestController
    {
        public TestController_IEC_80601_2_30(XmlDocument xmlDocument) : base(xmlDocument)
        {
            Standard = StandardAssistant.IEC_80601_2_30;
        }

        /// <summary>
        /// Derived controllers put this text into their XPath queries to select the Standard
        /// element whose name attribute matches it exactly.
        /// </summary>
        public override string StandardName => "IEC 80601-2-30:2018";

    }

}
