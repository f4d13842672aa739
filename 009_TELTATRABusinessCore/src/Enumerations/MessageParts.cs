/*
 * Flags naming message parts, where Subject | Body is 3, meaning both parts.
 */
using System;

namespace TELTATRA.BusinessCore.Enumerations
{
	[Flags]
	public enum MessageParts
	{
		None     = 0,
		Subject  = 1,
		Body     = 2
	}
}
