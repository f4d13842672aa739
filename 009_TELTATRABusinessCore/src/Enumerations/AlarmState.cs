/*
 * Flag set of alarm state filters, where each combined member is the sum of an activity bit and an
 * acknowledgement bit, as in Active 1 plus Acked 4 giving 5.
 */
using System;
using System.ComponentModel;

namespace TELTATRA.BusinessCore.Enumerations
{
	[Flags]
	public enum AlarmState
	{
		/// <summary>
		/// All is zero, so it sets no bit and HasFlag(All) is true for every value.
		/// </summary>
		[Description("All Alarm States")]
		All = 0x0,
		[Description("All Active Alarms")]
		Active = 0x0001,
		[Description("All Inactive Alarms")]
		Inactive = 0x0002,
		[Description("All Acked Alarms")]
		Acked = 0x0004,
		[Description("Active, Acked Alarms")]
		ActiveAcked = Active + Acked,
		[Description("Inactive, Acked Alarms")]
		InactiveAcked = Inactive + Acked,
		[Description("All Unacked Alarms")]
		Unacked = 0x0008,
		[Description("Active, Unacked Alarms")]
		ActiveUnacked = Active + Unacked,
		[Description("Inactive, Unacked Alarms")]
		InactiveUnacked = Inactive + Unacked
	}
}
