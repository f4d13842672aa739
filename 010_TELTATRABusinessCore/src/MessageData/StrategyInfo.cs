/*
 * Selects which notification strategy, tactic and block to run for an alarm and whether schedules
 * are ignored; NotificationEvent uses Clone to copy it.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class StrategyInfo : ICloneable
    {
        public StrategyInfo()
        {
        }

        public object Clone()
        {
            // MemberwiseClone already copies IsScheduleIgnored and the string references;
            // string.Copy then gives the clone its own string instances with equal content, and
            // null stays null.
            var clone = MemberwiseClone() as StrategyInfo;
            clone.StrategyName = StrategyName == null ? null : string.Copy(StrategyName);
            clone.TacticName = TacticName == null ? null : string.Copy(TacticName);
            clone.BlockIdentifier = BlockIdentifier == null ? null : string.Copy(BlockIdentifier);
            return clone;
        }

        /// <summary>
        /// The name of the strategy that should be executed.
        /// </summary>
        [DataMember(Order = 1, EmitDefaultValue = false)]
        public string StrategyName { get; set; }

        /// <summary>
        /// The name of the tactic to use.
        /// </summary>
        [DataMember(Order = 2, EmitDefaultValue = false)]
        public string TacticName { get; set; }

        /// <summary>
        /// The name of the block that should be executed. Defaults to the condition state if 0.
        /// </summary>
        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string BlockIdentifier { get; set; }

        /// <summary>
        /// Ignore blackouts or schedules? Defaults to false.
        /// </summary>
        [DataMember(Order = 4)]
        public bool IsScheduleIgnored { get; set; }
    }
}
