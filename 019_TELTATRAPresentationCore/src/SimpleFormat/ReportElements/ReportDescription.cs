/*
 * Maps [[[Report Description]]] to an xsl:value-of of Report/Description, and back from nodes that
 * contain that path followed by a quote.
 */
namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements
{
    public class ReportDescription : XsltNodes.ValueBasedNode
    {
        public override string PrimaryPropertyPath { get; } = "Report/Description";

        public static string Key { get; } = "[[[Report Description]]]";

        public ReportDescription()
            : base(Key)
        {
        }
    }
}
