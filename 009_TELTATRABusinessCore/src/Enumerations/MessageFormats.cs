/*
 * Flags for message text formats, where the Description attributes give display names and None (0)
 * means unformatted.
 */
using System;
using System.ComponentModel;

namespace TELTATRA.BusinessCore.Enumerations
{
	[Flags]
	public enum MessageFormats
	{
		[Description("Unformatted")]
		None       = 0,
		[Description("Plain Text")]
		PlainText  = 1,
		[Description("Rich Text")]
		RichText   = 2,
	}
}
