/*
 * Bit flags for log destinations that can be combined with |.
 */
using System;

namespace TELTATRA.BusinessCore.Enumerations
{
	[Flags]
	public enum LogSinks
	{
		None                    =  0,
		LogToDebugConsole       =  1,
		LogToConsole            =  2,
		LogToEventLog           =  4,
		/// <summary>
		/// Default leaves out LogToFile (8), while All sets every non-sign bit, so it includes each
		/// member above.
		/// </summary>
		Default                 =  LogToDebugConsole | LogToConsole | LogToEventLog, //  7
		LogToFile               =  8,
		All                     =  int.MaxValue
	}
}
