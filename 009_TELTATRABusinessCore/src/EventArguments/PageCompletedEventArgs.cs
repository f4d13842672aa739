/*
 * Immutable event argument pairing a page number with that page's result, both set once in the
 * constructor.
 */
using System;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.EventArguments
{
    public class PageCompletedEventArgs : EventArgs
	{
		public int Page { get; }
		public GenericResult Result { get; }

		public PageCompletedEventArgs(
			int page,
			GenericResult result)
		{
			Page = page;
			Result = result;
		}
	}
}
