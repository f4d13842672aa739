using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using TELTATRA.BusinessCore.Helpers;

namespace TELTATRA.Dispatcher.Log.Model
{
    public class Strategy
    {
        public Strategy()
        {
            AckEvents = new HashSet<AckEvent>();
            AlarmStates = new HashSet<AlarmState>();
            Labels = new HashSet<Label>();
            NotificationEvents = new HashSet<NotificationEvent>();
            StrategyEvents = new HashSet<StrategyEvent>();
            Tactics = new HashSet<Tactic>();
        }

        /// <summary>
        /// Strategy records (i.e. Identifier).
        /// </summary>
        [Key] public Guid Id { get; set; }

        /// <summary>
        /// The primary identifier of the Alarm the strategy is operating on.
        /// </summary>
        [Index]
        public Guid AlarmId { get; set; }

        /// <summary>
        /// The name of the alarm.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The time of the latest activity.
        /// </summary>
        [Index]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Flag to mark this strategy as being archivable or not.
        /// </summary>
        [Index]
        public bool IsArchivable { get; set; }

        /// <summary>
        /// gets or sets the AckEvents entries for this primary strategy.
        /// </summary>
        public virtual ICollection<AckEvent> AckEvents
        {
            get;
            set;
        }
        /// <summary>
        /// gets or sets the AlarmStates entries for this primary strategy.
        /// </summary>
        public virtual ICollection<AlarmState> AlarmStates
        {
            get;
            set;
        }
        /// <summary>
        /// gets or sets the Label entries for this primary strategy.
        /// </summary>
        public virtual ICollection<Label> Labels
        {
            get;
            set;
        }
        /// <summary>
        /// gets or sets the NotificationEvents entries for this primary strategy.
        /// </summary>
        public virtual ICollection<NotificationEvent> NotificationEvents
        {
            get;
            set;
        }
        /// <summary>
        /// gets or sets the StrategyEvents entries for this primary strategy.
        /// </summary>
        public virtual ICollection<StrategyEvent> StrategyEvents
        {
            get;
            set;
        }
        /// <summary>
        /// gets or sets the Tactics entries for this primary strategy.
        /// </summary>
        public virtual ICollection<Tactic> Tactics
        {
            get;
            set;
        }

        /// <summary>
        /// Gets an indicator of there were any errors for this alarm (strategy) any notification events or acknowledgment events.
        /// </summary>
        [NotMapped]
        public bool Error
        {
            get
            {
                try
                {
                    return AckEvents.Any(e => e.Error) || NotificationEvents.Any(e => e.Error) ||
                           Tactics.Any(t => t.TacticEvents.Any(e => e.Error));
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets an indicator of there were any warnings for this alarm (strategy) any notification events or acknowledgment events.
        /// </summary>
        [NotMapped]
        public bool Warning
        {
            get
            {
                try
                {
                    return AckEvents.Any(e => e.Warning) || NotificationEvents.Any(e => e.Warning) ||
                           Tactics.Any(t => t.TacticEvents.Any(e => e.Warning));
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    return false;
                }
            }
        }

    }
}
