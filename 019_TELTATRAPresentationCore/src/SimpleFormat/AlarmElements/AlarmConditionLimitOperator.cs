/*
 * Value node that reads the limit operator's raw text under
 * NotificationEvent/AlarmEvent/Condition. Unlike the report item node, it does not map the
 * operator to a symbol.
 */
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmConditionLimitOperator : ValueBasedNode
    {
        public AlarmConditionLimitOperator() : base(Key)
        {
        }

        public override string PrimaryPropertyPath => "NotificationEvent/AlarmEvent/Condition/LimitOperator";


        public new static string Key { get; } = "[[[Limit Operator]]]";
    }
}
