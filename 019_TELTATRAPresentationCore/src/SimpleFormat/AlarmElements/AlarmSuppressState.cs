/*
 * Boolean node that maps State/IsSuppressed to Format_Suppressed or Format_Unsuppressed. Like the
 * other state nodes, it keeps an entity-encoded Condition and a literal XslStringForMatch. The two
 * must stay textually identical apart from the apostrophes.
 */
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmSuppressState : BooleanBasedStringNode
    {
        public AlarmSuppressState(TargetDataTypes targetDataTypes) : base(Key)
        {
            if (targetDataTypes == TargetDataTypes.Report)
            {
                // For reports the test starts at State. Otherwise it reaches State through
                // NotificationEvent/AlarmEvent.
                Condition = "State/IsSuppressed = &#39;true&#39;";
                XslStringForMatch = "State/IsSuppressed = 'true'";
            }
            else
            {
                Condition = "NotificationEvent/AlarmEvent/State/IsSuppressed = &#39;true&#39;";
                XslStringForMatch = "NotificationEvent/AlarmEvent/State/IsSuppressed = 'true'";
            }
        }

        public new static string Key { get; } = "[[[Alarm Suppress State]]]";
        public override string TrueStringKey { get; } = "Format_Suppressed";
        public override string FalseStringKey { get; }= "Format_Unsuppressed";
        public override string Condition { get; }
        public override string XslStringForMatch { get; }
    }
}
