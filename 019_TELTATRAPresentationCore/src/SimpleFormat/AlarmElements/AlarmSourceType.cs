/*
 * Value node keyed as module type that always reads NotificationEvent/AlarmEvent/Alarm/SourceType.
 */
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmSourceType : ValueBasedNode
    {
        public AlarmSourceType() : base(Key)
        {
        }

        public override string PrimaryPropertyPath => "NotificationEvent/AlarmEvent/Alarm/SourceType";


        public new static string Key { get; } = "[[[TELTATRA - Module Type]]]";
    }
}
