using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TELTATRA.Dispatcher.Log.Model
{
    public class Label
    {
        [Key] public Guid Id { get; set; }

        /// <summary>
        /// The strategy primary identifier that this alarm state belongs to.
        /// </summary>
        [Index]
        public Guid StrategyId { get; set; }

        /// <summary>
        /// The primary alarm identifier that this alarm state belongs to.
        /// </summary>
        [Index]
        public Guid AlarmId { get; set; }

        /// <summary>
        /// The label primary identifier that this alarm state belongs to.
        /// </summary>
        [Index]
        public Guid LabelId { get; set; }

        /// <summary>
        /// The navigation property for a label
        /// </summary>
        public virtual LabelDetail LabelDetail { get; set; }

        /// <summary>
        /// Gets or sets a reference to the strategy that this Label event belongs to.
        /// </summary>
        public virtual Strategy Strategy { get; set; }
    }
}
