/*
 * Compares two alarm events field by field instead of by reference, covering lifetime id, actor,
 * state flags, value-time-quality and condition details. Two separately built AlarmEvent objects
 * with the same content therefore count as equal.
 */
using TELTATRA.Announcer.Runtime.AlarmBroadcasterServiceReference;
using TELTATRA.Core.WPF.Helpers;

namespace TELTATRA.Announcer.Runtime.Helpers
{
    /// <summary>
    /// Alarm event extension to deal with IsEqual verification.
    /// </summary>
    public static class AlarmEventExtension
    {
        /// <summary>
        /// Custom comparison of AlarmEvent
        /// During testing i need a way to have a plain compairson of AlarmEvent
        /// as it makes me able to test Load/Unload easier
        /// </summary>
        /// <param name="thisAlarmEvent">this EmulatedAlarmEvent</param>
        /// <param name="otherAlarmEvent">Current EmulatedAlarmEvent</param>
        public static bool IsEqual(this AlarmEvent thisAlarmEvent, AlarmEvent otherAlarmEvent)
        {
            try
            {
                // The chain stops at the first difference, so later fields are not read once one
                // differs. A null argument, or a null State, Vtq or Condition on either side,
                // throws before a result is reached and lands in the catch.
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
            catch (System.Exception ex)
            {
                // Any exception is logged and reported as not equal, so a comparison never throws
                // to its caller, and events with missing parts are treated as different.
                Logger.LogException(ex, 0);
                return false;
            }
        }
    }
}
