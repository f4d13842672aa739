/*
 * Prints ItemInfo/Name for a succeeded item and GenericResult/Error otherwise, under the key
 * [[[Item Name]]]. A parsed node maps back here when it contains both paths.
 */
namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements.Common
{

    public class ItemName : XsltNodes.ConditionallyPrimaryOrSecondaryValueNode
    {
        public override string PrimaryPropertyPath { get; }
        public override string SecondaryPropertyPath { get; }
        public override string Condition { get; }
        public string XslStringForMatch { get; }

        public static string Key { get; } = "[[[Item Name]]]";

        public ItemName()
            : base(Key)
        {
            PrimaryPropertyPath = @"ItemInfo/Name";
            SecondaryPropertyPath = @"GenericResult/Error";
            Condition = @"GenericResult/Succeeded = &#39;true&#39;";
            XslStringForMatch = @"GenericResult/Succeeded = 'true'";
        }
    }
}
