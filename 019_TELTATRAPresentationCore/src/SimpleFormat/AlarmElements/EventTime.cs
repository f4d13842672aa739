/*
 * Value node for the event time in Vtq. The ternary picks Vtq/EventTime for reports, or the same
 * path prefixed with NotificationEvent/AlarmEvent for other targets.
 */
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class EventTime : ValueBasedNode
    {
        public EventTime(TargetDataTypes targetDataTypes) : base(Key)
        {
            PrimaryPropertyPath = (targetDataTypes == TargetDataTypes.Report) ? "Vtq/EventTime" : "NotificationEvent/AlarmEvent/Vtq/EventTime";
        }

        public override string PrimaryPropertyPath { get; }

        public new static string Key { get; } = "[[[Event Time]]]";
    }
}
