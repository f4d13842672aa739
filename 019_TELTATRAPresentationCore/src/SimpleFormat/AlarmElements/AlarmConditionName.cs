/*
 * Value node that always reads the condition's name from
 * NotificationEvent/AlarmEvent/Condition/Name.
 */
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmConditionName : ValueBasedNode
    {
        public AlarmConditionName() : base(Key)
        {
        }

        public override string PrimaryPropertyPath => "NotificationEvent/AlarmEvent/Condition/Name";

        public new static string Key { get; } = "[[[Condition Name]]]";
    }
}
