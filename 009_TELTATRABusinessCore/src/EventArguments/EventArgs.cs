/*
 * Generic event argument wrapping one payload that is fixed at construction.
 */
using System;

namespace TELTATRA.BusinessCore.EventArguments
{
	public class EventArgs<T> : EventArgs
	{
		public T Item { get; private set; }

		public EventArgs(T item)
		{
			Item = item;
		}
	}	
}
