/*
 * Three-valued boolean, where True is -1, False is 0 and UseDefault is -2.
 */
using System;

namespace TELTATRA.BusinessCore.Enumerations
{
	[Obsolete("Delete it")]
	public enum TriState
	{
		UseDefault = -2,
		True = -1,
		False = 0
	}
}
