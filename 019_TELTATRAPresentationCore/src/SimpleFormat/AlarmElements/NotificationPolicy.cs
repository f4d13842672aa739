/*
 * A value-based node whose primary property path leads to the notification strategy name,
 * identified by its own key.
 */
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class NotificationPolicy : ValueBasedNode
    {
        /// <summary>
        /// Unqualified Key resolves to this class's static Key, which hides the base one.
        /// </summary>
        public NotificationPolicy() : base(Key)
        {
        }

        public override string PrimaryPropertyPath => "NotificationEvent/StrategyInfo/StrategyName";


        public new static string Key { get; } = "[[[TELTATRA - Notification Policy]]]";
    }
}
