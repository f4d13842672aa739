/*
 * Report node that renders a condition's limit operator as a comparison symbol rather than its
 * enum name. It overrides the XSLT text it emits and the test used to recognise that text in a
 * parsed stylesheet. The inherited PrimaryPropertyPath is set, but the overridden XSLT reads
 * ConditionInfo/LimitOperator itself.
 */
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements.AlarmItems
{
    public class AlarmItemConditionLimitOperator : ValueBasedNode
    {
        public AlarmItemConditionLimitOperator() : base(Key)
        {
        }

        public override string PrimaryPropertyPath { get; } = "Actor";


        public new static string Key { get; } = "[[[Alarm Item Condition Limit Operator]]]";



        /// <summary>
        /// Builds an xsl:choose with one branch per known operator name, for example
        /// GreaterThanEqualTo yields &gt;= and NotEqualTo yields &lt;&gt;. Branches that output
        /// &lt; or &gt; escape it as &amp;lt; or &amp;gt; and turn off output escaping, so the raw
        /// character is written. EqualTo needs no escaping. Any other value falls through to the
        /// raw LimitOperator text. Apostrophes in the tests are written as &amp;#39;.
        /// </summary>
        public override string GetXsltNode()
        {
            return "<xsl:choose>\r\n" +
                "<xsl:when test=\"ConditionInfo/LimitOperator = &#39;LessThan&#39;\">\r\n" +
                "\t<xsl:text disable-output-escaping=\"yes\">&lt;</xsl:text>\r\n" +
                "</xsl:when>\r\n" +
                "<xsl:when test=\"ConditionInfo/LimitOperator = &#39;LessThanEqualTo&#39;\">\r\n" +
                "\t<xsl:text disable-output-escaping=\"yes\">&lt;=</xsl:text>\r\n" +
                "</xsl:when>\r\n" +
                "<xsl:when test=\"ConditionInfo/LimitOperator = &#39;EqualTo&#39;\">\r\n" +
                "\t<xsl:text>=</xsl:text>\r\n" +
                "</xsl:when>\r\n" +
                "<xsl:when test=\"ConditionInfo/LimitOperator = &#39;NotEqualTo&#39;\">\r\n" +
                "\t<xsl:text disable-output-escaping=\"yes\">&lt;&gt;</xsl:text>\r\n" +
                "</xsl:when>\r\n" +
                "<xsl:when test=\"ConditionInfo/LimitOperator = &#39;GreaterThanEqualTo&#39;\">\r\n" +
                "\t<xsl:text disable-output-escaping=\"yes\">&gt;=</xsl:text>\r\n" +
                "</xsl:when>\r\n" +
                "<xsl:when test=\"ConditionInfo/LimitOperator = &#39;GreaterThan&#39;\">\r\n" +
                "\t<xsl:text disable-output-escaping=\"yes\">&gt;</xsl:text>\r\n" +
                "</xsl:when>\r\n" +
                "<xsl:otherwise>\r\n" +
                "\t<xsl:value-of select=\"ConditionInfo/LimitOperator\"/>\r\n" +
                "</xsl:otherwise>\r\n" +
                "</xsl:choose>";
        }

        /// <summary>
        /// Recognises the generated block by the literal text of its first branch's test. That text
        /// appears with plain apostrophes once the node is parsed and serialised through OuterXml.
        /// </summary>
        public override bool IsXsltNodeMatch(System.Xml.XmlNode xmlNode)
        {
            return xmlNode.OuterXml.Contains("ConditionInfo/LimitOperator = 'LessThan'");

        }
    }
}
