using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TELTATRA.Dispatcher.Log.Model
{
    public class AlarmState
    {
        /// <summary>
        /// Status records (i.e. Identifier).
        /// </summary>
        [Key] public Guid Id { get; set; }

        /// <summary>
        /// The primary alarm identifier that this alarm state belongs to.
        /// </summary>
        [Index]
        public Guid AlarmId { get; set; }

        /// <summary>
        /// The event date time record.
        /// </summary>
        [Index]
        public DateTime EventDateTime { get; set; }

        /// <summary>
        /// The value of the alarm.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// The type of value that the alarm is for (i.e. Discrete or Analog).
        /// </summary>
        public string ValueType { get; set; }

        /// <summary>
        /// The quality of signal of the alarm value.
        /// </summary>
        public string Quality { get; set; }

        /// <summary>
        /// Flag to describe if this change was because of an acknowledge event
        /// </summary>
        public bool ChangeAcked { get; set; }

        /// <summary>
        /// Flag to describe if this change was because of an active state change
        /// </summary>
        public bool ChangeActive { get; set; }

        /// <summary>
        /// Flag to describe if this change was because of a quality state change
        /// </summary>
        public bool ChangeQuality { get; set; }

        /// <summary>
        /// Flag to describe if this change was because of a value state change
        /// </summary>
        public bool ChangeValue { get; set; }

        /// <summary>
        /// Flag to describe if this change was because of a suppress event
        /// </summary>
        public bool ChangeSuppressed { get; set; }

        /// <summary>
        /// Flag to describe if this change was because of a condition state change
        /// </summary>
        public bool ChangeCondition { get; set; }

        /// <summary>
        /// Flag to describe if the alarm is currently suppressed or not.
        /// </summary>
        public bool IsSuppressed { get; set; }

        /// <summary>
        /// Flag to describe if the alarm is currently bypassed or not.
        /// </summary>
        public bool IsBypassed { get; set; }

        /// <summary>
        /// The primary state of the alarm.
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// The strategy primary identifier that this alarm state belongs to.
        /// </summary>
        [Index]
        public Guid StrategyId { get; set; }

        /// <summary>
        /// Gets or sets a reference to the strategy that this AlarmState event belongs to.
        /// </summary>
        public virtual Strategy Strategy { get; set; }
    }
}
