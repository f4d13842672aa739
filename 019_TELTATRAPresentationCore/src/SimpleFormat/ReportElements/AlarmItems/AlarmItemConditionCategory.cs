/*
 * Maps [[[Alarm Item Condition Category]]] to an xsl:value-of of ConditionInfo/Category, and back
 * from any node that contains that path followed by a quote.
 */
namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements.AlarmItems
{
    public class AlarmItemConditionCategory : XsltNodes.ValueBasedNode
    {
        public override string PrimaryPropertyPath { get; } = "ConditionInfo/Category";

        public static string Key { get; } = "[[[Alarm Item Condition Category]]]";

        public AlarmItemConditionCategory()
            : base(Key)
        {
        }
    }
}
