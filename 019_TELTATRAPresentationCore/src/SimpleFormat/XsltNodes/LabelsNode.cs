/*
 * Base for keys that list the Name of every node under PrimaryPropertyPath, separated by commas:
 * three children A, B and C print A,B,C.
 */
using System.Xml;

namespace TELTATRA.PresentationCore.SimpleFormat.XsltNodes
{
    public abstract class LabelsNode : IXsltNode
    {
        public abstract string PrimaryPropertyPath { get; }

        public string Key { get; }
        public string DisplayPropertyName { get; }

        protected LabelsNode(string key)
        {
            Key = key;
            DisplayPropertyName = key.Trim('[').Trim(']');
        }

        /// <summary>
        /// The count guard skips the loop when the path selects nothing, and position() != last()
        /// puts a comma after every entry except the last.
        /// </summary>
        public string GetXsltNode() => $@"<xsl:variable name=""child"" select=""{PrimaryPropertyPath}""/>
                      <xsl:if test=""count($child) > 0"">
                        <xsl:for-each select=""{PrimaryPropertyPath}"">
                          <xsl:value-of select=""Name""/>
	                      <xsl:if test=""position() != last()"">
                              <xsl:text>,</xsl:text>
                          </xsl:if>
                        </xsl:for-each>
                      </xsl:if>";

        /// <summary>
        /// Any node containing the path matches, including both the xsl:variable and the xsl:if of
        /// this fragment.
        /// </summary>
        public bool IsXsltNodeMatch(XmlNode xmlNode) => xmlNode.OuterXml.Contains(PrimaryPropertyPath);
    }
}
