/*
 * Value node that always reads the condition's native severity under
 * NotificationEvent/AlarmEvent/Condition, for any target.
 */
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmConditionNativeSeverity : ValueBasedNode
    {
        public AlarmConditionNativeSeverity() : base(Key)
        {
        }

        public override string PrimaryPropertyPath => "NotificationEvent/AlarmEvent/Condition/NativeSeverity";


        public new static string Key { get; } = "[[[Native Severity]]]";
    }
}
