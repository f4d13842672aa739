using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TELTATRA.Dispatcher.Log.Model
{
    public class StrategyEvent
    {
        /// <summary>
        /// Status records (i.e. Identifier).
        /// </summary>
        [Key] public Guid Id { get; set; }

        /// <summary>
        /// The event time of the notification.
        /// </summary>
        [Index]
        public DateTime EventTime { get; set; }

        /// <summary>
        /// A string indicating the the condition that causes the trigger.
        /// </summary>
        public string Trigger { get; set; }

        /// <summary>
        /// A string value to describe the notification to be sent.
        /// </summary>
        [Index][StringLength(400)]
        public string Action { get; set; }


        /// <summary>
        /// The parent strategy identifier for this event.
        /// </summary>
        [Index]
        public Guid StrategyId { get; set; }

        /// <summary>
        /// Gets or sets a reference to the strategy that this strategy event belongs to.
        /// </summary>
        public virtual Strategy Strategy { get; set; }
    }
}
