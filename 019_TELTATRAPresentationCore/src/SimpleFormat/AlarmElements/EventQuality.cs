/*
 * Value node that always reads the quality part of the alarm's Vtq, under
 * NotificationEvent/AlarmEvent.
 */
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class EventQuality : ValueBasedNode
    {
        public EventQuality() : base(Key)
        {
        }

        public override string PrimaryPropertyPath => "NotificationEvent/AlarmEvent/Vtq/Quality";


        public new static string Key { get; } = "[[[Event Quality]]]";
    }
}
