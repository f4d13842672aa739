/*
 * Event data whose HasPendingChanges flag latches: once set to true it stays true, and setting
 * false is ignored.
 */
using System;

namespace TELTATRA.ControlCenter.WPF.Announcer.Helpers
{
    public class AppClosingEventArgs: EventArgs
    {
        private bool _hasPendingChanges;

        public bool HasPendingChanges 
        {
            get { return _hasPendingChanges; }
            set
            {
                if (value) _hasPendingChanges = value;
            }
        }
    }
}
