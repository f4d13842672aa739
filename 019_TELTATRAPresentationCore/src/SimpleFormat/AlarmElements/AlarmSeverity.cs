/*
 * Value node for severity. Reports take it from ConditionInfo/Severity, while other targets take
 * it from Condition/Severity under NotificationEvent/AlarmEvent. The parent element therefore
 * differs as well as the prefix.
 */
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmSeverity : ValueBasedNode
    {
        public AlarmSeverity(TargetDataTypes targetDataTypes) : base(Key)
        {
            if (targetDataTypes == TargetDataTypes.Report)
            {
                PrimaryPropertyPath = "ConditionInfo/Severity";
            }
            else
            {
                PrimaryPropertyPath = "NotificationEvent/AlarmEvent/Condition/Severity";
            }
        }

        public override string PrimaryPropertyPath { get; }

        public new static string Key { get; } = "[[[Severity]]]";
    }
}
