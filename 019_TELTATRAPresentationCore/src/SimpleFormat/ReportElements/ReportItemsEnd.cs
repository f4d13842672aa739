/*
 * Maps [[[Report Items Ends]]] to the </xsl:for-each> that closes the item loop ReportItemsStart
 * opens.
 */
namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements
{
    public class ReportItemsEnd : XsltNodes.ValueBasedNode
    {
        public override string PrimaryPropertyPath { get; } = "</xsl:for-each>";

        public static string Key { get; } = "[[[Report Items Ends]]]";

        public ReportItemsEnd()
            : base(Key)
        {
        }

        public override string GetXsltNode() => "</xsl:for-each>";
    }
}
