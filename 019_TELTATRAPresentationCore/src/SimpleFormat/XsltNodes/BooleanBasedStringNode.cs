/*
 * Base for keys rendered as one of two localized strings. GetXsltNode emits an xsl:choose that
 * prints TrueStringKey's text when Condition holds and FalseStringKey's text otherwise. Reading
 * back, a node matches when its markup contains XslStringForMatch.
 */
using System.Xml;

namespace TELTATRA.PresentationCore.SimpleFormat.XsltNodes
{
    public abstract class BooleanBasedStringNode : IXsltNode
    {
        public abstract string TrueStringKey { get; }
        public abstract string FalseStringKey { get; }
        public abstract string Condition { get; }
        public abstract string XslStringForMatch { get; }

        public string Key { get; }
        public string DisplayPropertyName { get; }

        protected BooleanBasedStringNode(string key)
        {
            Key = key;
            DisplayPropertyName = key.Trim('[').Trim(']');
        }

        public virtual string GetXsltNode()
        {
            // Strings are looked up when the template is built, so they follow the culture
            // BuildXsltTemplate has just set.
            var true_ = LocalizedStringProvider.GetLocalizedString(TrueStringKey);
            var false_ = LocalizedStringProvider.GetLocalizedString(FalseStringKey);

            return $@"<xsl:choose>
  <xsl:when test=""{Condition}"">
    <xsl:text>{true_}</xsl:text>
  </xsl:when>
  <xsl:otherwise>
    <xsl:text>{false_}</xsl:text>
  </xsl:otherwise>
</xsl:choose>";
        }

        public virtual bool IsXsltNodeMatch(XmlNode xmlNode) => 
            xmlNode.OuterXml.Contains(XslStringForMatch);
    }
}
