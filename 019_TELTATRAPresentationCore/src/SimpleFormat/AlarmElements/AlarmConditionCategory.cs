/*
 * Value node that always reads the condition category under
 * NotificationEvent/AlarmEvent/Condition, whatever the target.
 */
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmConditionCategory : ValueBasedNode
    {
        public AlarmConditionCategory() : base(Key)
        {
        }

        public override string PrimaryPropertyPath => "NotificationEvent/AlarmEvent/Condition/Category";

        public new static string Key { get; } = "[[[Condition Category]]]";
    }
}
