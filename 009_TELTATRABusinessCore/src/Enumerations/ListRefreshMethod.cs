/*
 * Names three strategies for refreshing a list, where Conventional is the zero default.
 */
using System;

namespace TELTATRA.BusinessCore.Enumerations
{
	[Obsolete("Delete it")]
	public enum ListRefreshMethod
	{
		Conventional,
		Naive,
		Granular
	}
}
