/*
 * Builds the lookup table that maps placeholder keys to XSLT node objects, choosing one of two
 * fixed sets depending on whether alarm or report data is being formatted. GetMap dispatches on
 * the TargetDataTypes value to one of two private builders. Each builder returns a new dictionary
 * holding new node instances on every call, so maps from separate calls never share node objects.
 * Several node types appear in both sets and receive the set they belong to through a constructor
 * argument.
 */
using System;
using System.Collections.Generic;
using TELTATRA.PresentationCore.SimpleFormat.AlarmElements;
using TELTATRA.PresentationCore.SimpleFormat.ReportElements;
using TELTATRA.PresentationCore.SimpleFormat.ReportElements.AlarmItems;
using TELTATRA.PresentationCore.SimpleFormat.ReportElements.Common;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat
{
    public static class XsltMapFactory
    {
        /// <summary>
        /// Gets a map of identifiable XSLT nodes that need to be populated with their corresponding values based on the provided context.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public static Dictionary<string, IXsltNode> GetMap(TargetDataTypes targetData)
        {
            // Only Alarm and Report have builders, so any other value reaches the default branch,
            // including an integer cast to the enum.
            switch (targetData)
            {
                case TargetDataTypes.Alarm:
                    // The alarm map holds one node per alarm field and has no item start or end
                    // markers.
                    return GetAlarmMap();
                case TargetDataTypes.Report:
                    return GetReportMap();
                default:
                    // The exception carries the parameter name and the rejected value but no
                    // custom message.
                    throw new ArgumentOutOfRangeException(nameof(targetData), targetData, null);
            }
        }

        /// <summary>
        /// Keys come from each node type's static Key member, so lookups match whatever text that
        /// member holds. Node types shared with the report set are constructed with
        /// TargetDataTypes.Alarm.
        /// </summary>
        private static Dictionary<string, IXsltNode> GetAlarmMap()
        {
            // The collection initializer calls Add for each entry, so a repeated key would throw
            // ArgumentException as soon as the map is built, not at lookup time.
            return new Dictionary<string, IXsltNode>
            {
                { AlarmLifetimeId.Key, new AlarmLifetimeId() },
                { AlarmSourceType.Key, new AlarmSourceType() },
                { NotificationPolicy.Key, new NotificationPolicy() },
                { EventQuality.Key, new EventQuality() },
                { AlarmAckState.Key, new AlarmAckState(TargetDataTypes.Alarm) },
                { AlarmActiveTime.Key, new AlarmActiveTime() },
                { AlarmActor.Key, new AlarmActor(TargetDataTypes.Alarm) },
                { AlarmActiveState.Key, new AlarmActiveState(TargetDataTypes.Alarm) },
                { AlarmArea.Key, new AlarmArea() },
                { AlarmAckComment.Key, new AlarmAckComment(TargetDataTypes.Alarm) },
                { AlarmConditionCategory.Key, new AlarmConditionCategory() },
                { AlarmConditionDescriptionOrName.Key, new AlarmConditionDescriptionOrName(TargetDataTypes.Alarm) },
                { AlarmConditionDescription.Key, new AlarmConditionDescription() },
                { AlarmConditionLimit.Key, new AlarmConditionLimit() },
                { AlarmConditionLimitOperator.Key, new AlarmConditionLimitOperator() },
                { AlarmConditionName.Key, new AlarmConditionName() },
                { AlarmConditionNativeSeverity.Key, new AlarmConditionNativeSeverity() },
                { AlarmDescription.Key, new AlarmDescription() },
                { AlarmName.Key, new AlarmName() },
                { AlarmNativeId.Key, new AlarmNativeId() },
                { AlarmSeverity.Key, new AlarmSeverity(TargetDataTypes.Alarm) },
                { AlarmSourceName.Key, new AlarmSourceName() },
                { AlarmVtqValue.Key, new AlarmVtqValue(TargetDataTypes.Alarm) },
                { EngineeringUnits.Key, new EngineeringUnits(TargetDataTypes.Alarm) },
                { AlarmSuppressState.Key, new AlarmSuppressState(TargetDataTypes.Alarm) },
                { EventTime.Key, new EventTime(TargetDataTypes.Alarm) },
                { Labels.Key, new Labels(TargetDataTypes.Alarm) }
            };
        }

        /// <summary>
        /// The report set pairs start and end entries for report items, data items and alarm items,
        /// alongside per-item fields. Node types shared with the alarm set are constructed here
        /// with TargetDataTypes.Report.
        /// </summary>
        private static Dictionary<string, IXsltNode> GetReportMap()
        {
            // The three item start entries are keyed by literal strings, while their end entries
            // use static Key members, so changing a start placeholder means editing the literal
            // here. As in the alarm map, a repeated key would throw ArgumentException during
            // construction.
            return new Dictionary<string, IXsltNode>
            {
                { ReportName.Key, new ReportName() },
                { ReportNumber.Key, new ReportNumber() },
                { "[[[Report Items Start]]]", new ReportItemsStart() },
                { ReportItemsEnd.Key, new ReportItemsEnd() },
                { "[[[Data Items Start]]]", new DataItemStart() },
                { DataItemEnd.Key, new DataItemEnd() },
                { "[[[Alarm Items Start]]]", new AlarmItemStart() },
                { AlarmItemEnd.Key, new AlarmItemEnd() },
                { ReportItemIndex.Key, new ReportItemIndex() },
                { ReportItemName.Key, new ReportItemName() },
                { ReportDescription.Key, new ReportDescription() },
                { EventTime.Key, new EventTime(TargetDataTypes.Report) },
                { AlarmVtqValue.Key, new AlarmVtqValue(TargetDataTypes.Report) },
                { VtqQuality.Key, new VtqQuality() },
                { EngineeringUnits.Key, new EngineeringUnits(TargetDataTypes.Report) },
                { ItemName.Key, new ItemName() },
                { ItemArea.Key, new ItemArea() },
                { ItemDescription.Key, new ItemDescription() },
                { ItemNativeId.Key, new ItemNativeId() },
                { ItemSourceName.Key, new ItemSourceName() },
                { AlarmConditionDescriptionOrName.Key, new AlarmConditionDescriptionOrName(TargetDataTypes.Report) },
                { AlarmItemConditionName.Key, new AlarmItemConditionName() },
                { AlarmItemConditionDescription.Key, new AlarmItemConditionDescription() },
                { AlarmSeverity.Key, new AlarmSeverity(TargetDataTypes.Report) },
                { AlarmItemConditionCategory.Key, new AlarmItemConditionCategory() },
                { AlarmItemConditionLimit.Key, new AlarmItemConditionLimit() },
                { AlarmItemConditionLimitOperator.Key, new AlarmItemConditionLimitOperator() },
                { AlarmActiveState.Key, new AlarmActiveState(TargetDataTypes.Report) },
                { AlarmAckState.Key, new AlarmAckState(TargetDataTypes.Report) },
                { AlarmAckComment.Key, new AlarmAckComment(TargetDataTypes.Report) },
                { AlarmActor.Key, new AlarmActor(TargetDataTypes.Report) },
                { AlarmSuppressState.Key, new AlarmSuppressState(TargetDataTypes.Report) },
                { Labels.Key, new Labels(TargetDataTypes.Report) }
            };
        }
    }
}
