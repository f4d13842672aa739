/*
 * Value node that always reads the condition limit from
 * NotificationEvent/AlarmEvent/Condition/Limit.
 */
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmConditionLimit : ValueBasedNode
    {
        public AlarmConditionLimit() : base(Key)
        {
        }

        public override string PrimaryPropertyPath => "NotificationEvent/AlarmEvent/Condition/Limit";


        public new static string Key { get; } = "[[[Limit]]]";
    }
}
