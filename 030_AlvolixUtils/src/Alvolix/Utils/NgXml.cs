using System.Xml;

namespace Alvolix.Utils
{
    /// <summary>XML helpers.</summary>
    public static class NgXml
    {
        /// <summary>The nodes that the XPath selects in the document.</summary>
        public static XmlNodeList GetNodeList(XmlDocument doc, string xpath)
        {
            return doc.SelectNodes(xpath);
        }
    }
}
