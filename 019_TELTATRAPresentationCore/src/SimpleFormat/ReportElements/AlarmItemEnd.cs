/*
 * Maps [[[Alarm Items Ends]]] to the </xsl:if> that closes the block AlarmItemStart opens. It
 * never matches a parsed node, so the builder writes this key itself after an alarm block.
 */
using System.Xml;

namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements
{
    public class AlarmItemEnd : XsltNodes.ValueBasedNode
    {
        public override string PrimaryPropertyPath { get; } = "</xsl:if>";

        public static string Key { get; } = "[[[Alarm Items Ends]]]";

        public AlarmItemEnd()
            : base(Key)
        {
        }

        public override string GetXsltNode() => "</xsl:if>";

        public override bool IsXsltNodeMatch(XmlNode xmlNode) => false;
    }
}
