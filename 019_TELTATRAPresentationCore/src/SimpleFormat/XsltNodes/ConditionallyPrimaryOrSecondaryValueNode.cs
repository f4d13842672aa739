/*
 * Base for keys whose value depends on a test. GetXsltNode emits an xsl:choose that prints
 * PrimaryPropertyPath when Condition holds and SecondaryPropertyPath otherwise.
 */
using System.Xml;

namespace TELTATRA.PresentationCore.SimpleFormat.XsltNodes
{
    public abstract class ConditionallyPrimaryOrSecondaryValueNode : IXsltNode
    {
        public abstract string PrimaryPropertyPath { get; }
        public abstract string SecondaryPropertyPath { get; }
        public abstract string Condition { get; }

        public string Key { get; }
        public string DisplayPropertyName { get; }

        protected ConditionallyPrimaryOrSecondaryValueNode(string key)
        {
            Key = key;
            DisplayPropertyName = key.Trim('[').Trim(']');
        }

        public virtual string GetXsltNode()
        {
            var result = $@"<xsl:choose>
  <xsl:when test=""{Condition}"">
    <xsl:value-of select=""{PrimaryPropertyPath}""/>
  </xsl:when>
  <xsl:otherwise>
    <xsl:value-of select=""{SecondaryPropertyPath}""/>
  </xsl:otherwise>
</xsl:choose>";
            return result;
        }
        /// <summary>
        /// Both paths must occur in the node's markup. Since the item keys share
        /// GenericResult/Error, the primary path is what tells them apart.
        /// </summary>
        public virtual bool IsXsltNodeMatch(XmlNode xmlNode) => xmlNode.OuterXml.Contains(PrimaryPropertyPath) && xmlNode.OuterXml.Contains(SecondaryPropertyPath);
    }
}
