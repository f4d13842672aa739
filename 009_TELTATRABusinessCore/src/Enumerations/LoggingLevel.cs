/*
 * Nested verbosity levels, where each level's bits include those of the level below: 7, 15, 31.
 */
using System;

namespace TELTATRA.BusinessCore.Enumerations
{
	[Flags]
	public enum LoggingLevel
	{
		None         =  0,
		Default      =  7,
		Extended     =  Default | 8,       //  0Xf
		Debug        =  Extended | 16      //  0x1f
	}
}
