/*
 * Value node with one fixed path to the alarm condition's description under
 * NotificationEvent/AlarmEvent/Condition, used for every target.
 */
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmConditionDescription : ValueBasedNode
    {
        public AlarmConditionDescription() : base(Key)
        {
        }

        public override string PrimaryPropertyPath => "NotificationEvent/AlarmEvent/Condition/Description";

        public new static string Key { get; } = "[[[Condition Description]]]";
    }
}
