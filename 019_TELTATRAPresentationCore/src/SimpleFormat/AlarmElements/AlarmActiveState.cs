/*
 * Boolean node that maps State/IsActive to the keys Format_Active or Format_Inactive. It builds
 * the same pair of encoded and literal tests as the acknowledged-state node. The report form
 * starts at State, and the other form starts at NotificationEvent.
 */
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmActiveState : BooleanBasedStringNode
    {

        public AlarmActiveState(TargetDataTypes targetDataTypes) : base(Key)
        {
            if (targetDataTypes == TargetDataTypes.Report)
            {
                Condition = "State/IsActive = &#39;true&#39;";
                XslStringForMatch = "State/IsActive = 'true'";
            }
            else
            {
                Condition = "NotificationEvent/AlarmEvent/State/IsActive = &#39;true&#39;";
                XslStringForMatch = "NotificationEvent/AlarmEvent/State/IsActive = 'true'";
            }
        }

        public new static string Key { get; } = "[[[Active State]]]";

        public override string TrueStringKey { get; } =  "Format_Active";

        public override string FalseStringKey { get; } = "Format_Inactive";


        public override string Condition { get; }

        public override string XslStringForMatch { get;  }
    }
}
