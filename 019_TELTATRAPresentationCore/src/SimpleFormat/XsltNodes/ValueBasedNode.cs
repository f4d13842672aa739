/*
 * Base for keys that print one XPath value through xsl:value-of; some subclasses override
 * GetXsltNode to emit loop or condition tags instead.
 */
using System.Xml;

namespace TELTATRA.PresentationCore.SimpleFormat.XsltNodes
{
    public abstract class ValueBasedNode : IXsltNode
    {
        public abstract string PrimaryPropertyPath { get; }

        public string Key { get; }
        public string DisplayPropertyName { get; }

        protected ValueBasedNode(string key)
        {
            Key = key;
            DisplayPropertyName = key.Trim('[').Trim(']');
        }

        public virtual string GetXsltNode() => $"<xsl:value-of select=\"{PrimaryPropertyPath}\"/>";

        /// <summary>
        /// The appended quote means the path must end an attribute value: select="Index" matches
        /// Index, but select="IndexX" does not.
        /// </summary>
        public virtual bool IsXsltNodeMatch(XmlNode xmlNode) => xmlNode.OuterXml.Contains(PrimaryPropertyPath + @"""");
    }
}
