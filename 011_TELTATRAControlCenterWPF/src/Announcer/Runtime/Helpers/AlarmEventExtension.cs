/*
 * Compares two alarm events field by field to decide whether a rebroadcast carries any change. It
 * checks the lifetime id, the actor, the acked, active and suppressed flags, and the value, time,
 * quality and type. It also checks the condition's name, category, severity, description, limit,
 * operator and native severity. Alarm, Comment, ActiveTime, Labels and Attachments are not
 * compared.
 */
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.Helpers;
using System;

namespace TELTATRA.ControlCenter.WPF.Announcer.Runtime.Helpers
{
    public static class AlarmEventExtension
    {
        /// <summary>
        /// Check if two alarms event are the same based on the following criterias:
        /// Condition, Vtq, State flags, Actor
        /// </summary>
        /// <param name="thisAlarmEvent">Alarm event being compared</param>
        /// <param name="otherAlarmEvent">Alarm event to be compared with</param>
        public static bool IsEqual(this AlarmEvent thisAlarmEvent, AlarmEvent otherAlarmEvent)
        {
            try 
            { 
                // Every comparison uses ==, which compares strings by content, so two events that
                // differ only in Comment are equal.
                return thisAlarmEvent.AlarmLifetimeId == otherAlarmEvent.AlarmLifetimeId &&
                       thisAlarmEvent.Actor == otherAlarmEvent.Actor &&
                       thisAlarmEvent.State.IsAcked == otherAlarmEvent.State.IsAcked &&
                       thisAlarmEvent.State.IsActive == otherAlarmEvent.State.IsActive &&
                       thisAlarmEvent.State.IsSuppressed == otherAlarmEvent.State.IsSuppressed &&
                       thisAlarmEvent.Vtq.Value == otherAlarmEvent.Vtq.Value &&
                       thisAlarmEvent.Vtq.EventTime == otherAlarmEvent.Vtq.EventTime &&
                       thisAlarmEvent.Vtq.Quality == otherAlarmEvent.Vtq.Quality &&
                       thisAlarmEvent.Vtq.ValueType == otherAlarmEvent.Vtq.ValueType &&
                       thisAlarmEvent.Condition.Name == otherAlarmEvent.Condition.Name &&
                       thisAlarmEvent.Condition.Category == otherAlarmEvent.Condition.Category &&
                       thisAlarmEvent.Condition.Severity == otherAlarmEvent.Condition.Severity &&
                       thisAlarmEvent.Condition.Description == otherAlarmEvent.Condition.Description &&
                       thisAlarmEvent.Condition.Limit == otherAlarmEvent.Condition.Limit &&
                       thisAlarmEvent.Condition.LimitOperator == otherAlarmEvent.Condition.LimitOperator && 
                       thisAlarmEvent.Condition.NativeSeverity == otherAlarmEvent.Condition.NativeSeverity;
            }
            catch (Exception e)
            {
                // Any exception during the comparison, such as one from a null argument or a null
                // State, Vtq or Condition, is logged and the events are treated as different.
                Logger.LogException(e);
                return false;
            }
        }
    }
}
