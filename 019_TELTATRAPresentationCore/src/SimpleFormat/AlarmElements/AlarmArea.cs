/*
 * Value node that always reads the alarm's area from NotificationEvent/AlarmEvent/Alarm/Area.
 */
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmArea : ValueBasedNode
    {
        public AlarmArea() : base(Key)
        {
        }

        public override string PrimaryPropertyPath => "NotificationEvent/AlarmEvent/Alarm/Area";

        public new static string Key { get; } = "[[[Alarm Area]]]";
    }
}
