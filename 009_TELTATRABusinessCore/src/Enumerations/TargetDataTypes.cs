/*
 * Flags for target data kinds, where Alarm | Report is 3, meaning both.
 */
using System;

namespace TELTATRA.BusinessCore.Enumerations
{
	[Flags]
	public enum TargetDataTypes
	{
		None = 0,
		Alarm = 1,
		Report = 2
	};
}
