/*
 * Report node that shows ConditionInfo/Name when GenericResult/Succeeded is 'true', and otherwise
 * points at GenericResult/Error. Condition holds the test with &#39; entities, while
 * XslStringForMatch holds the literal-apostrophe form a parsed node shows.
 */
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements.AlarmItems
{
    public class AlarmItemConditionName : ConditionallyPrimaryOrSecondaryValueNode
    {
        public AlarmItemConditionName() : base(Key)
        {
            PrimaryPropertyPath = "ConditionInfo/Name";
            SecondaryPropertyPath = "GenericResult/Error";
            Condition = "GenericResult/Succeeded = &#39;true&#39;";
            XslStringForMatch = "GenericResult/Succeeded = 'true'";
        }

        public new static string Key { get; } = "[[[Alarm Item Condition Name]]]";

        public override string PrimaryPropertyPath { get; }

        public override string SecondaryPropertyPath { get; }

        public override string Condition { get; }

        public string XslStringForMatch { get; }

    }
}
