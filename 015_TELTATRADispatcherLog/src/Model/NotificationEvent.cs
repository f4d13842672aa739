using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TELTATRA.Dispatcher.Log.Model
{
    public class NotificationEvent
    {
        /// <summary>
        /// Status records (i.e. Identifier).
        /// </summary>
        [Key] public Guid Id { get; set; }

        public string BlockIdentifier { get; set; }

        /// <summary>
        /// The event time of the notification.
        /// </summary>
        [Index]
        public DateTime EventTime { get; set; }

        /// <summary>
        /// A string indicating the notification type 
        /// </summary>
        public string NotifierType { get; set; }

        /// <summary>
        /// A string indicating the connection 
        /// </summary>
        public string Connection { get; set; }

        /// <summary>
        /// Flag to indicate if this notification resulted in an error.
        /// </summary>
        public bool Error { get; set; }

        /// <summary>
        /// Flag to indicate if this notification resulted in a warning.
        /// </summary>
        public bool Warning { get; set; }

        /// <summary>
        /// The details for this notification.
        /// </summary>
        public string Details { get; set; }

        /// <summary>
        /// The parent strategy identifier for this notification.
        /// </summary>
        [Index]
        public Guid StrategyId { get; set; }

        /// <summary>
        /// The name of the strategy for this notification event.
        /// </summary>
        [NotMapped]
        public string StrategyName { get; set; }

        /// <summary>
        /// The tactic identifier for this notification event.
        /// </summary>
        [Index]
        public Guid? TacticId { get; set; }

        /// <summary>
        /// The name of the tactic for this notification event.
        /// </summary>
        [NotMapped]
        public string TacticName { get; set; }

        /// <summary>
        /// The guid identifier for the acknlowedgement notification (if any).
        /// </summary>
        public string NotificationEventId { get; set; }

        /// <summary>
        /// The identifier for the connection id.
        /// </summary>
        public Guid ConnectionId { get; set; }

        /// <summary>
        /// The identifier for the notification event category.
        /// </summary>
        public string EventCategory { get; set; }

        /// <summary>
        /// Gets or sets a reference to the strategy that this notification event belongs to.
        /// </summary>
        public virtual Strategy Strategy { get; set; }

    }
}
