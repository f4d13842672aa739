/*
 * Value node that always reads AlarmLifetimeId directly under NotificationEvent/AlarmEvent, not
 * under Alarm.
 */
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmLifetimeId : ValueBasedNode
    {
        public AlarmLifetimeId() : base(Key)
        {
        }

        public override string PrimaryPropertyPath => "NotificationEvent/AlarmEvent/AlarmLifetimeId";


        public new static string Key { get; } = "[[[TELTATRA - AlarmLifetimeId]]]";
    }
}
