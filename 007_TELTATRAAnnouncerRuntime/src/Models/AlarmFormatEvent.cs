/*
 * Turns one alarm event into a flat set of display strings, one property per alarm field, each
 * tagged with a localized display-name key. The constructor picks a time pattern from the
 * requested format. It then fills every property from the event's state, alarm, condition and
 * value-time-quality parts, leaving a field null where an optional part is missing. The value
 * passes through RemoveTrailingZeros so numbers read without padded decimals.
 */
using System;
using System.Linq;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.Announcer.Runtime.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.Announcer.Runtime.Helpers;
using TELTATRA.BusinessCore.Helpers;
using CoreStrings = TELTATRA.ControlCenter.WPF.Resources.ControlCenterStringResources;

namespace TELTATRA.ControlCenter.WPF.Announcer.Runtime.Models
{
    public class AlarmFormatEvent
    {
        [LocalizedDisplayName("FormatAckState")]
        public string AckState { get; set; }
        [LocalizedDisplayName("FormatActiveState")]
        public string ActiveState { get; set; }
        [LocalizedDisplayName("FormatActiveTime")]
        public string ActiveTime { get; set; }
        [LocalizedDisplayName("FormatActor")]
        public string Actor { get; set; }
        [LocalizedDisplayName("FormatAlarmID")]
        public string AlarmId { get; set; }
        [LocalizedDisplayName("FormatArea")]
        public string Area { get; set; }
        [LocalizedDisplayName("FormatAttachments")]
        public string Attachments { get; set; }
        [LocalizedDisplayName("FormatCategory")]
        public string Category { get; set; }
        [LocalizedDisplayName("FormatComment")]
        public string Comment { get; set; }
        [LocalizedDisplayName("FormatConditionDescription")]
        public string ConditionDescription { get; set; }
        [LocalizedDisplayName("FormatConditionDescriptionOrName")]
        public string ConditionDescriptionName { get; set; }
        [LocalizedDisplayName("FormatConditionName")]
        public string ConditionName { get; set; }
        [LocalizedDisplayName("FormatEventTime")]
        public string EventTime { get; set; }
        [LocalizedDisplayName("FormatLabels")]
        public string Labels { get; set; }
        [LocalizedDisplayName("FormatLimit")]
        public string Limit { get; set; }
        [LocalizedDisplayName("FormatNativeSeverity")]
        public string NativeSeverity { get; set; }
        [LocalizedDisplayName("FormatQuality")]
        public string Quality { get; set; }
        [LocalizedDisplayName("FormatSeverity")]
        public string Severity { get; set; }
        [LocalizedDisplayName("FormatSource")]
        public string Source { get; set; }
        [LocalizedDisplayName("FormatSystem")]
        public string System { get; set; }
        [LocalizedDisplayName("FormatTagDescription")]
        public string TagDescription { get; set; }
        [LocalizedDisplayName("FormatTagDescriptionOrName")]
        public string TagDescriptionName { get; set; }
        [LocalizedDisplayName("FormatTagID")]
        public string TagId { get; set; }
        [LocalizedDisplayName("FormatTagName")]
        public string TagName { get; set; }
        [LocalizedDisplayName("FormatValue")]
        public string Value { get; set; }

        /// <summary>
        /// alarmEvent and its State, Attachments and Labels are used without null checks. Alarm,
        /// Condition and Vtq may be null, and then the properties drawn from them stay null,
        /// Severity and EventTime included.
        /// </summary>
        public AlarmFormatEvent(AlarmEvent alarmEvent, TimeFormatType timeFormatType)
        {
            string dateTimeFormat;
            // Every pattern is 12-hour with the current culture's AM/PM designator, so 14:05:09
            // gives 2:05 PM for ShortTime and 2:05:09 PM for LongTime. The date variants put the
            // full month name and day number in front. Any other enum value falls back to the
            // short time pattern.
            switch (timeFormatType)
            {
                case TimeFormatType.ShortTime:
                    dateTimeFormat = "h:mm tt";
                    break;
                case TimeFormatType.LongTime:
                    dateTimeFormat = "h:mm:ss tt";
                    break;
                case TimeFormatType.ShortDateShortTime:
                    dateTimeFormat = "MMMM d h:mm tt";
                    break;
                case TimeFormatType.ShortDateLongTime:
                    dateTimeFormat = "MMMM d h:mm:ss tt";
                    break;
                default:
                    dateTimeFormat = "h:mm tt";
                    break;
            }
            
            AckState = alarmEvent.State.IsAcked ? CoreStrings.FormatAcknowledged : CoreStrings.FormatUnacknowledged;
            ActiveState = alarmEvent.State.IsActive ? CoreStrings.FormatActive : CoreStrings.FormatInactive;
            ActiveTime = alarmEvent.ActiveTime.ToString(dateTimeFormat);
            // A blank or whitespace actor gives an empty string rather than a dangling prefix;
            // otherwise the prefix and the name are joined by one space.
            Actor = string.IsNullOrWhiteSpace(alarmEvent.Actor) ? string.Empty : $"{CoreStrings.FormatAckedBy} {alarmEvent.Actor}";
            AlarmId = alarmEvent.AlarmLifetimeId;
            Area = alarmEvent.Alarm?.Area;
            // Joined with comma and space; an empty collection gives an empty string.
            Attachments = string.Join(", ", alarmEvent.Attachments.Select(x => x.Description));
            Category = alarmEvent.Condition?.Category;
            Comment = alarmEvent.Comment;
            ConditionDescription = alarmEvent.Condition?.Description;
            // Falls back to the condition name when the description is null, empty or whitespace;
            // TagDescriptionName below uses the same rule for the alarm.
            ConditionDescriptionName = string.IsNullOrWhiteSpace(alarmEvent.Condition?.Description) ? alarmEvent.Condition?.Name : alarmEvent.Condition?.Description;
            ConditionName = alarmEvent.Condition?.Name;
            // With a null Vtq the whole expression is null, so EventTime stays null instead of
            // formatting a default time.
            EventTime = alarmEvent.Vtq?.EventTime.ToString(dateTimeFormat);
            Labels = string.Join(", ", alarmEvent.Labels.Select(x => x.Name));
            Limit = alarmEvent.Condition?.Limit;
            NativeSeverity = alarmEvent.Condition?.NativeSeverity;
            Quality = alarmEvent.Vtq?.Quality;
            Severity = alarmEvent.Condition?.Severity.ToString();
            Source = alarmEvent.Alarm?.SourceName;
            System = alarmEvent.Alarm?.System;
            TagDescription = alarmEvent.Alarm?.Description;
            TagDescriptionName = string.IsNullOrWhiteSpace(alarmEvent.Alarm?.Description) ? alarmEvent.Alarm?.Name : alarmEvent.Alarm?.Description;
            TagId = alarmEvent.Alarm?.NativeId;
            TagName = alarmEvent.Alarm?.Name;
            Value = RemoveTrailingZeros(alarmEvent.Vtq?.Value);
        }

        public string RemoveTrailingZeros(string value)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    return string.Empty;
                }

                return Convert.ToDouble(value).ToString("0.###");
            }
            catch
            {
                // Any parse failure, for example text such as "High", is logged at debug level and
                // the input comes back unchanged.
                Logger.Log(LogType.Debug, 0, $"Not a recognized numeric value: [{value}]");
                return value;
            }
        }

    }
}
