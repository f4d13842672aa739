using System;
/*
 * Defines extensions to the System.EventArgs class to support generic
 * event args objects.
 */
namespace TELTATRA.BusinessCore.EventArguments
{
    public class EventArgs<T> : EventArgs
    {
        /// <summary>
        /// Returns the object which caused this event.
        /// </summary>
        public T Item { get; private set; }

        /// <summary>
        /// Creates an instance of the object.
        /// </summary>
        public EventArgs(T item)
        {
            Item = item;
        }
    }
}
