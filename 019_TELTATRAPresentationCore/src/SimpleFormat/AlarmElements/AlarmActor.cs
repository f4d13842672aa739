/*
 * Value node for who acknowledged the alarm. Reports read Actor directly, while other targets read
 * it under NotificationEvent/AlarmEvent. The path is fixed once in the constructor and exposed
 * read-only.
 */
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmActor : ValueBasedNode
    {
        public AlarmActor(TargetDataTypes targetDataTypes) : base(Key)
        {
            if (targetDataTypes == TargetDataTypes.Report)
            {
                PrimaryPropertyPath = "Actor";
            }
            else
            {
                PrimaryPropertyPath = "NotificationEvent/AlarmEvent/Actor";
            }
        }

        public override string PrimaryPropertyPath { get; }

        public new static string Key { get; } = "[[[Acked By]]]";
    }
}
