/*
 * Maps [[[Item Description]]] to ItemInfo/Description when GenericResult/Succeeded is 'true', and
 * to GenericResult/Error otherwise.
 */
namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements.Common
{

    public class ItemDescription : XsltNodes.ConditionallyPrimaryOrSecondaryValueNode
    {
        public override string PrimaryPropertyPath { get; }
        public override string SecondaryPropertyPath { get; }
        public override string Condition { get; }
        public string XslStringForMatch { get; }

        public static string Key { get; } = "[[[Item Description]]]";

        public ItemDescription()
            : base(Key)
        {
            PrimaryPropertyPath = @"ItemInfo/Description";
            SecondaryPropertyPath = @"GenericResult/Error";
            // &#39; escapes the apostrophes, since the condition ends up inside a double-quoted
            // test attribute.
            Condition = @"GenericResult/Succeeded = &#39;true&#39;";
            XslStringForMatch = @"GenericResult/Succeeded = 'true'";
        }
    }
}
