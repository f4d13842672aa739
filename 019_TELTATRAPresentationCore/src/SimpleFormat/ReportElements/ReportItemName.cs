/*
 * Maps [[[Report Item Name]]] to the relative path ItemInfo/Name, which is read for each item
 * within the item loop.
 */
namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements
{
    public class ReportItemName : XsltNodes.ValueBasedNode
    {
        public override string PrimaryPropertyPath { get; } = "ItemInfo/Name";

        public static string Key { get; } = "[[[Report Item Name]]]";

        public ReportItemName()
            : base(Key)
        {
        }
    }
}
