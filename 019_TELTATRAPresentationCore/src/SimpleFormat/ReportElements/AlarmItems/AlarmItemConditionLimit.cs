/*
 * Maps [[[Alarm Item Condition Limit]]] to an xsl:value-of of ConditionInfo/Limit. A parsed node
 * matches when it contains that path followed by a quote.
 */
namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements.AlarmItems
{
    public class AlarmItemConditionLimit : XsltNodes.ValueBasedNode
    {
        public override string PrimaryPropertyPath { get; } = "ConditionInfo/Limit";

        public static string Key { get; } = "[[[Alarm Item Condition Limit]]]";

        public AlarmItemConditionLimit()
            : base(Key)
        {
        }
    }
}
