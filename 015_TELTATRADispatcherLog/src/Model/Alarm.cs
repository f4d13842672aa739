using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TELTATRA.Dispatcher.Log.Model
{
    public class Alarm
    {
        /// <summary>
        /// Alarm records (i.e. Identifier).
        /// </summary>
        [Key] public Guid Id { get; set; }

        /// <summary>
        /// The strategy primary identifier that this alarm belongs to.
        /// </summary>
        [Index]
        public Guid StrategyId { get; set; }

        /// <summary>
        /// The identifier of the alarm's lifetime (one occurrence of the alarm).
        /// </summary>
        public string AlarmLifetimeId { get; set; }

        /// <summary>
        /// The subsystem the alarm comes from.
        /// </summary>
        public string SubSystem { get; set; }

        /// <summary>
        /// The name of the alarm source.
        /// </summary>
        public string SourceName { get; set; }

        /// <summary>
        /// The type of the alarm source.
        /// </summary>
        public string SourceType { get; set; }

        /// <summary>
        /// The name of the alarm.
        /// </summary>
        public string AlarmName { get; set; }

        /// <summary>
        /// The name of the alarm condition.
        /// </summary>
        public string ConditionName { get; set; }

        /// <summary>
        /// The area of the alarm.
        /// </summary>
        public string Area { get; set; }

        /// <summary>
        /// The class of the alarm.
        /// </summary>
        public string Class { get; set; }

        /// <summary>
        /// The group of the alarm.
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// The comment of the alarm.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// The severity of the alarm.
        /// </summary>
        public int Severity { get; set; }

        /// <summary>
        /// The severity as given by the alarm source.
        /// </summary>
        public string NativeSeverity { get; set; }

        /// <summary>
        /// The time of the alarm.
        /// </summary>
        public DateTime AlarmTime { get; set; }

        /// <summary>
        /// The condition of the alarm.
        /// </summary>
        [StringLength(64)]
        public string Condition { get; set; }

        /// <summary>
        /// The minimum display time of the alarm.
        /// </summary>
        public string MinimumDisplayTime { get; set; }

        /// <summary>
        /// The acknowledgement scheme of the alarm.
        /// </summary>
        public string AcknowledgementScheme { get; set; }

        /// <summary>
        /// Flag to describe if an acknowledgement policy is available for the alarm.
        /// </summary>
        public bool AckPolicyAvailable { get; set; }

        /// <summary>
        /// The notifications to accumulate for the alarm.
        /// </summary>
        public string NotificationToAccumulate { get; set; }

        /// <summary>
        /// The identifier of the last instance of the alarm.
        /// </summary>
        public Guid LastInstanceId { get; set; }

        /// <summary>
        /// The time the alarm has been in alarm.
        /// </summary>
        public int TimeInAlarm { get; set; }
    }
}
