/*
 * Value node that always reads the alarm's native id from
 * NotificationEvent/AlarmEvent/Alarm/NativeId.
 */
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmNativeId : ValueBasedNode
    {
        public AlarmNativeId() : base(Key)
        {
        }

        public override string PrimaryPropertyPath => "NotificationEvent/AlarmEvent/Alarm/NativeId";


        public new static string Key { get; } = "[[[Alarm Native Id]]]";
    }
}
