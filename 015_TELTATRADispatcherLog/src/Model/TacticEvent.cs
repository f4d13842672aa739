using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TELTATRA.Dispatcher.Log.Model
{
    public class TacticEvent
    {
        /// <summary>
        /// Status records (i.e. Identifier).
        /// </summary>
        [Key] public Guid Id { get; set; }

        /// <summary>
        /// The event time of the notification.
        /// </summary>
        public DateTime EventTime { get; set; }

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
        /// The parent tactic identifier for this tactic event.
        /// </summary>
        [Index]
        public Guid TacticId { get; set; }

        /// <summary>
        /// Gets or sets a reference to the tactic that this tactic event belongs to.
        /// </summary>
        public virtual Tactic Tactic { get; set; }
    }
}
