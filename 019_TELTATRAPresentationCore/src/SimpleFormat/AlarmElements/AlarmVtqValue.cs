/*
 * Value node for the value part of the alarm's Vtq element. Reports read Vtq/Value directly, and
 * other targets read it under NotificationEvent/AlarmEvent.
 */
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmVtqValue : ValueBasedNode
    {
        public AlarmVtqValue(TargetDataTypes targetDataTypes) : base(Key)
        {
            if (targetDataTypes == TargetDataTypes.Report)
            {
                PrimaryPropertyPath = "Vtq/Value";
            }
            else
            {
                PrimaryPropertyPath = "NotificationEvent/AlarmEvent/Vtq/Value";
            }
        }
        public new static string Key { get; } = "[[[Value]]]";
        public override string PrimaryPropertyPath { get; }
    }
}
