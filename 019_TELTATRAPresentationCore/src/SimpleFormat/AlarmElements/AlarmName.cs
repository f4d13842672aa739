/*
 * Value node that always reads the alarm's name from NotificationEvent/AlarmEvent/Alarm/Name.
 */
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmName : ValueBasedNode
    {
        public AlarmName() : base(Key)
        {
        }

        public override string PrimaryPropertyPath => "NotificationEvent/AlarmEvent/Alarm/Name";


        public new static string Key { get; } = "[[[Name]]]";
    }
}
