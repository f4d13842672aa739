/*
 * Maps [[[Alarm Item Condition Description]]] to an xsl:choose that prints
 * ConditionInfo/Description when GenericResult/Succeeded is 'true' and GenericResult/Error
 * otherwise.
 */
namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements.AlarmItems
{
    public class AlarmItemConditionDescription : XsltNodes.ConditionallyPrimaryOrSecondaryValueNode
    {
        public override string PrimaryPropertyPath { get; }
        public override string SecondaryPropertyPath { get; }
        public override string Condition { get; }
        public string XslStringForMatch { get; }

        public static string Key { get; } = "[[[Alarm Item Condition Description]]]";

        public AlarmItemConditionDescription()
            : base(Key)
        {
            PrimaryPropertyPath = @"ConditionInfo/Description";
            SecondaryPropertyPath = @"GenericResult/Error";
            // The apostrophes are written as &#39; because Condition is inserted inside a
            // double-quoted test attribute.
            Condition = @"GenericResult/Succeeded = &#39;true&#39;";
            XslStringForMatch = @"GenericResult/Succeeded = 'true'";
        }
    }
}
