/*
 * Maps [[[Data Items Ends]]] to the </xsl:if> that closes DataItemStart's block. It never matches
 * a parsed node, so the builder emits this key itself after a data block.
 */
using System.Xml;

namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements
{
    public class DataItemEnd : XsltNodes.ValueBasedNode
    {
        public override string PrimaryPropertyPath { get; } = "</xsl:if>";

        public static string Key { get; } = "[[[Data Items Ends]]]";

        public DataItemEnd()
            : base(Key)
        {
        }

        public override string GetXsltNode() => "</xsl:if>";

        public override bool IsXsltNodeMatch(XmlNode xmlNode) => false;
    }
}
