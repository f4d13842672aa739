/*
 * Value node for the alarm's initial event time. It takes no target type and always reads
 * NotificationEvent/AlarmEvent/ActiveTime.
 */
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmActiveTime : ValueBasedNode
    {
        public AlarmActiveTime() : base(Key)
        {
        }

        public override string PrimaryPropertyPath => "NotificationEvent/AlarmEvent/ActiveTime";


        public new static string Key { get; } = "[[[TELTATRA - Initial Event Time]]]";
    }
}
