/*
 * Value node for an alarm's acknowledgement comment. Its static Key is handed to the base
 * constructor. The XPath it reads depends on the target: a bare Comment for reports, or the same
 * field reached through NotificationEvent/AlarmEvent otherwise.
 */
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmAckComment : ValueBasedNode
    {
        public AlarmAckComment(TargetDataTypes targetDataTypes) : base(Key)
        {
            if (targetDataTypes == TargetDataTypes.Report)
            {
                this.PrimaryPropertyPath = "Comment";
            }
            else
            {
                this.PrimaryPropertyPath = "NotificationEvent/AlarmEvent/Comment";
            }
        }

        public override string PrimaryPropertyPath { get; }

        /// <summary>
        /// Hides the base Key. The static initializer has already run by the time the constructor
        /// passes Key to base.
        /// </summary>
        public new static string Key { get; } = "[[[TELTATRA - Ack Comment]]]";
    }
}
