/*
 * Maps [[[Report Name]]] to an xsl:value-of of Report/Name.
 */
namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements
{
    public class ReportName : XsltNodes.ValueBasedNode
    {
        public override string PrimaryPropertyPath { get; } = "Report/Name";

        public static string Key { get; } = "[[[Report Name]]]";

        public ReportName()
            : base(Key)
        {
        }
    }
}
