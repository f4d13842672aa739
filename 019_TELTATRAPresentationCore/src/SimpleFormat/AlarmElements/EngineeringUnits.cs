/*
 * Value node for engineering units. Reports read a top-level EngineeringUnits element, while other
 * targets read it inside Condition under NotificationEvent/AlarmEvent.
 */
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class EngineeringUnits : ValueBasedNode
    {
        public EngineeringUnits(TargetDataTypes targetDataTypes) : base(Key)
        {
            PrimaryPropertyPath = (targetDataTypes == TargetDataTypes.Report) ? "EngineeringUnits" : "NotificationEvent/AlarmEvent/Condition/EngineeringUnits";
        }

        public override string PrimaryPropertyPath { get; }

        public new static string Key { get; } = "[[[Engineering Units]]]";
    }
}
