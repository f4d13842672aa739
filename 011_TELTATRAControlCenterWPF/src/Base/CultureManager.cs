/*
 * Keeps the UI culture of the calling thread, and the default for new threads, in step. SetCulture
 * raises CultureUpdated with the new and old cultures only when the culture really changes, so
 * setting an equal culture does nothing and notifies no one.
 */
using System;
using System.Globalization;
using System.Threading;

namespace TELTATRA.ControlCenter.WPF
{
    /// <summary>
    /// Holds the culture the Control Center shows its text in and tells the view models when it
    /// changes.
    /// </summary>
    public static class CultureManager
    {
        public static event EventHandler<CultureChangeEventArg> CultureUpdated;

        public static CultureInfo GetCultureInfo() => Thread.CurrentThread.CurrentUICulture;

        public static void SetCulture(CultureInfo cultureInfo)
        {
            var oldCultureInfo = GetCultureInfo();
            // Uses CultureInfo equality, so passing a second "en-US" instance while "en-US" is
            // current returns early.
            if (Equals(oldCultureInfo, cultureInfo))
            {
                return;
            }

            Thread.CurrentThread.CurrentUICulture = cultureInfo;
            CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
            // Raised after both assignments, so handlers on this thread that call GetCultureInfo
            // already see the new culture; the sender is always null.
            CultureUpdated?.Invoke(null, new CultureChangeEventArg(cultureInfo, oldCultureInfo));
        }
    }

    public class CultureChangeEventArg : EventArgs
    {
        public CultureChangeEventArg(CultureInfo newCultureInfo, CultureInfo oldCultureInfo)
        {
            NewCultureInfo = newCultureInfo;
            OldCultureInfo = oldCultureInfo;
        }

        public CultureInfo NewCultureInfo { get; }

        public CultureInfo OldCultureInfo { get; }
    }
}
