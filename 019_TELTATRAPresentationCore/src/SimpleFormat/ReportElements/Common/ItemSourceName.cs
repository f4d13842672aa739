/*
 * Prints ItemInfo/SourceName for a succeeded item and GenericResult/Error otherwise.
 */
namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements.Common
{

    public class ItemSourceName : XsltNodes.ConditionallyPrimaryOrSecondaryValueNode
    {
        public override string PrimaryPropertyPath { get; }
        public override string SecondaryPropertyPath { get; }
        public override string Condition { get; }
        public string XslStringForMatch { get; }

        /// <summary>
        /// Users type this key and see TELTATRA - Module Type as its display name, although the
        /// value comes from ItemInfo/SourceName.
        /// </summary>
        public static string Key { get; } = "[[[TELTATRA - Module Type]]]";

        public ItemSourceName()
            : base(Key)
        {
            PrimaryPropertyPath = @"ItemInfo/SourceName";
            SecondaryPropertyPath = @"GenericResult/Error";
            Condition = @"GenericResult/Succeeded = &#39;true&#39;";
            XslStringForMatch = @"GenericResult/Succeeded = 'true'";
        }
    }
}
