/*
 * Maps [[[Alarm Items Start]]] to an opening xsl:if that keeps only items whose Type is 'Alarm'.
 * AlarmItemEnd must close it, or the generated stylesheet is not well-formed XML.
 */
namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements
{
    public class AlarmItemStart : XsltNodes.ValueBasedNode
    {
        public const string Key = "[[[Alarm Items Start]]]";
        public override string PrimaryPropertyPath { get; } = "Type=&#39;Alarm&#39;";
        public AlarmItemStart()
            : base(Key)
        {
        }

        public override string GetXsltNode() => "<xsl:if test=\"Type=&#39;Alarm&#39;\">";
    }
}
