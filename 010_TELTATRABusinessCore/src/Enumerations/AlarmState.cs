/*
 * A flag set of alarm states in which each combined member is the bitwise OR of its parts, as its
 * Description text says.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    [ExcludeFromCodeCoverage]
    [Flags]
    public enum AlarmState
    {
        /// <summary>
        /// All is zero, so (state &amp; All) == All and HasFlag(All) hold for every value; compare
        /// with == to test for All itself.
        /// </summary>
        [Description("All Alarm States")] All = 0,
        [Description("All Active Alarms")] Active = 1,
        [Description("All Inactive Alarms")] Inactive = 2,
        [Description("All Acked Alarms")] Acked = 4,
        [Description("Active, Acked Alarms")] ActiveAcked = Active | Acked,//5
        [Description("Inactive, Acked Alarms")] InactiveAcked = Inactive | Acked, //6
        [Description("All Unacked Alarms")] Unacked = 8,
        [Description("Active, Unacked Alarms")] ActiveUnacked = Active | Unacked, //9
        /// <summary>
        /// Inactive | Unacked gives 2 | 8 = 10.
        /// </summary>
        [Description("Inactive, Unacked Alarms")] InactiveUnacked = Inactive | Unacked,
    }
}
