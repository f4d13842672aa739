/*
 * Node that holds two XPaths plus a test, so the condition's description or its name can be shown.
 * Reports look under ConditionInfo; other targets look under
 * NotificationEvent/AlarmEvent/Condition. All three strings are set together in one constructor
 * branch, so the paths and the test always refer to the same parent.
 */
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat.AlarmElements
{
    public class AlarmConditionDescriptionOrName : ConditionallyPrimaryOrSecondaryValueNode
    {
        public AlarmConditionDescriptionOrName(TargetDataTypes targetDataTypes) : base(Key)
        {
            if (targetDataTypes == TargetDataTypes.Report)
            {
                PrimaryPropertyPath = "ConditionInfo/Description";
                SecondaryPropertyPath = "ConditionInfo/Name";
                // The test is an XPath 1.0 comparison. If the Description element is absent, the
                // comparison of an empty node-set is false, so a missing description behaves the
                // same as an empty one.
                Condition = "ConditionInfo/Description != ''";
            }
            else
            {
                PrimaryPropertyPath = "NotificationEvent/AlarmEvent/Condition/Description";
                SecondaryPropertyPath = "NotificationEvent/AlarmEvent/Condition/Name";
                Condition = "NotificationEvent/AlarmEvent/Condition/Description != ''";
            }
        }

        public override string PrimaryPropertyPath { get; }

        public override string SecondaryPropertyPath { get; }

        public override string Condition { get; }

        public new static string Key { get; } = "[[[Condition Description/Name]]]";
    }
}
