/*
 * Event data that carries one integer index, set at construction and read-only afterwards.
 */
using System;


namespace TELTATRA.PresentationCore.Interfaces
{
    public class IndexChangedEventArgs : EventArgs
    {
        public int Index { get; private set; }

        public IndexChangedEventArgs(int index)
        {
            Index = index;
        }
    }
}
