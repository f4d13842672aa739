/*
 * Maps [[[Report Number]]] to an xsl:value-of of Report/Number.
 */
namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements
{
    public class ReportNumber : XsltNodes.ValueBasedNode
    {
        public override string PrimaryPropertyPath { get; } = "Report/Number";

        public static string Key { get; } = "[[[Report Number]]]";

        public ReportNumber()
            : base(Key)
        {
        }
    }
}
