/*
 * Value node that always reads the alarm's source name from
 * NotificationEvent/AlarmEvent/Alarm/SourceName.
 */
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmSourceName : ValueBasedNode
    {
        public AlarmSourceName() : base(Key)
        {
        }

        public override string PrimaryPropertyPath => "NotificationEvent/AlarmEvent/Alarm/SourceName";


        public new static string Key { get; } = "[[[TELTATRA - Source Name]]]";
    }
}
