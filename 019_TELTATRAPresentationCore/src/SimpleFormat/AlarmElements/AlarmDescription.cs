/*
 * Value node that always reads the alarm's description from
 * NotificationEvent/AlarmEvent/Alarm/Description.
 */
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmDescription : ValueBasedNode
    {
        public AlarmDescription() : base(Key)
        {
        }

        public override string PrimaryPropertyPath => "NotificationEvent/AlarmEvent/Alarm/Description";

        public new static string Key { get; } = "[[[Alarm Description]]]";
    }
}
