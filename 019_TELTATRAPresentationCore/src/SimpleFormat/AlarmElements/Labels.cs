/*
 * Labels node whose path selects the LabelInfo entries of an alarm. Reports use Labels/LabelInfo,
 * while other targets prefix it with NotificationEvent/AlarmEvent.
 */
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class Labels : LabelsNode
    {
        public Labels(TargetDataTypes targetDataTypes) : base(Key)
        {
            if (targetDataTypes == TargetDataTypes.Report)
            {
                PrimaryPropertyPath = "Labels/LabelInfo";
            }
            else
            {
                PrimaryPropertyPath = "NotificationEvent/AlarmEvent/Labels/LabelInfo";
            }
        }

        public override string PrimaryPropertyPath { get; }

        public new static string Key { get; } = "[[[TELTATRA - Labels]]]";
        /// <summary>
        /// Static copy of the non-report path, readable without building an instance or choosing a
        /// target.
        /// </summary>
        public static string AlarmLabelPath { get; } = "NotificationEvent/AlarmEvent/Labels/LabelInfo";
    }
}
