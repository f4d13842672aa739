/*
 * Boolean node that turns an alarm's acknowledged flag into one of two string-resource keys,
 * Label_ACKED or Label_UNACKED. The test compares State/IsAcked with 'true'. For reports it starts
 * at State; otherwise the path runs through NotificationEvent/AlarmEvent.
 */
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmAckState : BooleanBasedStringNode
    {
        public AlarmAckState(TargetDataTypes targetDataTypes) : base(Key)
        {
            if (targetDataTypes == TargetDataTypes.Report)
            {
                // Condition writes the apostrophes as &#39; entities, the same form the tests take
                // inside generated XSLT text. XslStringForMatch keeps literal apostrophes, because
                // that is how a parsed node's OuterXml shows the test.
                Condition = "State/IsAcked = &#39;true&#39;";
                XslStringForMatch = "State/IsAcked = 'true'";
            }
            else
            {
                Condition = "NotificationEvent/AlarmEvent/State/IsAcked = &#39;true&#39;";
                XslStringForMatch = "NotificationEvent/AlarmEvent/State/IsAcked = 'true'";
            }
        }

        public new static string Key { get; } = "[[[Ack State]]]";
        public override string TrueStringKey { get; } = "Label_ACKED";
        public override string FalseStringKey { get; } = "Label_UNACKED";
        public override string Condition { get; }

        public override string XslStringForMatch { get; }
    }
}
