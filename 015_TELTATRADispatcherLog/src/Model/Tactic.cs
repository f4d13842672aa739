using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TELTATRA.Dispatcher.Log.Model
{
    public class Tactic 
    {
        public Tactic()
        {
            TacticEvents = new HashSet<TacticEvent>();
        }

        /// <summary>
        /// Status records (i.e. Identifier).
        /// </summary>
        [Key] public Guid Id { get; set; }

        /// <summary>
        /// The name of the tactic.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The parent strategy identifier for this event.
        /// </summary>
        [Index]
        public Guid StrategyId { get; set; }

        /// <summary>
        /// Gets or sets a reference to the strategy that this tactic belongs to.
        /// </summary>
        public virtual Strategy Strategy { get; set; }
        
        /// <summary>
        /// Gets a list of tactic events for this tactic.
        /// </summary>
        public virtual ICollection<TacticEvent> TacticEvents
        {
            get;
            set;
        }
    }
}
