using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TELTATRA.Dispatcher.Log.Model
{
    public class AckEvent
    {
        /// <summary>
        /// Status records (i.e. Identifier).
        /// </summary>
        [Key] public Guid Id { get; set; }

        /// <summary>
        /// The event date time.
        /// </summary>
        [Index]
        public DateTime EventDateTime { get; set; }

        /// <summary>
        /// The type of acknowledgement.
        /// </summary>
        public string AckType { get; set; }

        /// <summary>
        /// The source of the acknowledgement.
        /// </summary>
        public string AckSource { get; set; }

        /// <summary>
        /// The user identifier or username of the acknowledger.
        /// </summary>
        public string AckUser { get; set; }

        /// <summary>
        /// The user location of the acknowledgement if known.
        /// </summary>
        public string AckLocation { get; set; }

        /// <summary>
        /// The user machine of the acknowledgement if known.
        /// </summary>
        public string AckMachine { get; set; }

        /// <summary>
        /// The details critical to this ack event.
        /// </summary>
        public string Details { get; set; }

        /// <summary>
        /// The strategy identifier that this ack event belongs to.
        /// </summary>
        [Index]
        public Guid StrategyId { get; set; }

        /// <summary>
        /// Flag to indicate if this acknowledgement resulted in an error.
        /// </summary>
        public bool Error { get; set; }

        /// <summary>
        /// Flag to indicate if this acknowledgement resulted in a warning.
        /// </summary>
        public bool Warning { get; set; }

        /// <summary>
        /// Gets or sets a reference to the strategy that this AckEvent belongs to.
        /// </summary>
        public virtual Strategy Strategy { get; set; }
    }
}
