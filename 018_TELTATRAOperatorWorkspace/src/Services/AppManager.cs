/*
 * Lets the app ask every ClosingApp subscriber, through one shared instance, whether unsaved work
 * exists.
 */
using System;
using TELTATRA.OperatorWorkspace.Helpers;

namespace TELTATRA.OperatorWorkspace.Services
{
    public class AppManager
    {
        public event EventHandler<AppClosingEventArgs> ClosingApp;

        private static readonly AppManager _singleton = new AppManager();
        public static AppManager Default
        {
            get
            {
                return _singleton;
            }
        }

        private AppManager()
        {
        }

        public bool HasPendingChanges()
        {
            var args = new AppClosingEventArgs();
            // All handlers receive the same args object, so the returned flag is whatever they
            // leave on it; with no subscribers it keeps its default.
            ClosingApp?.Invoke(this, args);

            return args.HasPendingChanges;
        }
    }
}
