/*
 * Loads license details in the background and keeps them refreshed, exposing flags that read as
 * false until a license has loaded. A one-shot timer fires as soon as the object is constructed
 * and calls GetLicenseInfo. That method fetches the license until a fetch succeeds, refreshes it
 * on every later pass, and then rearms the timer itself. LicenseLoaded fires once, together with a
 * PropertyChanged for all properties; LicenseRefreshed follows each successful load and each
 * refresh. Disposing stops the timer.
 */
using System;
using System.Threading;
using System.ComponentModel;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Licensing;


namespace TELTATRA.PresentationCore.Licensing
{
    public abstract class LicenseInfoBase<T> : IDisposable, INotifyPropertyChanged
        where T : LicenseViewBase<T>
    {
        public T License { get; private set; }
        public bool IsLoaded => License != null;
        public bool IsLicensed => IsLoaded && License.IsLicensed;
        public bool IsDemo => IsLoaded && License.IsDemo;
        public bool IsDemoExpired => IsLoaded && License.IsDemoExpired;
        public bool IsViolated => IsLoaded && License.IsViolated;
        /// <summary>
        /// Without a demo license, including before loading, this reports 99 days rather than zero.
        /// </summary>
        public TimeSpan DemoPeriodRemaining => IsDemo ? License.DemoTimeRemaining : TimeSpan.FromDays(99);
        public bool IsSubscriptionLicense => IsLoaded && License.IsSubscriptionLicense;
        /// <summary>
        /// Unlike the guarded flags, this reads License directly, so it needs a loaded license
        /// first; ProductTiers below has the same requirement.
        /// </summary>
        public DateTime SubscriptionExpirationDate => License.SubscriptionExpirationDate;
        /// <summary>
        /// Before loading this reports minus 99 days.
        /// </summary>
        public TimeSpan RemainingSubscriptionPeriod => IsLoaded ? License.RemainingSubscriptionTime : TimeSpan.FromDays(-99);
        public bool ErrorLoadingSubscriptionInfo => IsLoaded && License.ErrorLoadingSubscriptionInfo;

        public bool IsWin911LicenseType => IsLoaded && License.IsWin911LicenseType;
        public bool IsGELicenseType => IsLoaded && License.IsGELicenseType;
        public bool IsGalletoLicenseType => IsLoaded && License.IsGalletoLicenseType;

        public ProductTierType ProductTiers => License.ProductTierType;

        private Timer _refreshTimer = null;
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        public event EventHandler LicenseLoaded = delegate { };
        public event EventHandler LicenseRefreshed = delegate { };

        protected LicenseInfoBase()
        {
            License = null;
            // A due time of 0 starts the first pass at once on a thread-pool thread, and an
            // Infinite period makes the timer fire only once, so each pass must rearm it through
            // RestartTimer.
            _refreshTimer = new Timer(o =>
            {
                GetLicenseInfo();
            },
            null,
            0,
            Timeout.Infinite);
        }

        private async void GetLicenseInfo()
        {
            if (License == null)
            {
                // A failed fetch is logged and License stays null, so the next pass tries another
                // fetch.
                var result = await LicenseViewBase<T>.FetchAsync();

                if (!result.Succeeded)
                {
                    Logger.Log(LogType.Error, 0, 903, "Error fetching license information.");
                }
                else
                {
                    License = result.Result;
                    RaiseLicenseLoaded();
                    RaiseLicenseRefreshed();
                }
            }
            else
            {
                // Once a license is loaded, later passes refresh that same object instead of
                // fetching a new one.
                await License.RefreshAsync();
                RaiseLicenseRefreshed();
            }
            // The timer is rearmed only after the await completes, so the next pass cannot start
            // while this one is still running.
            RestartTimer();
        }

        private void RaiseLicenseLoaded()
        {
            LicenseLoaded(this, EventArgs.Empty);
            // A null property name tells bindings that every property changed, so all the derived
            // flags are read again.
            PropertyChanged(this, new PropertyChangedEventArgs(null));
        }

        private void RaiseLicenseRefreshed()
        {
            LicenseRefreshed(this, EventArgs.Empty);
        }

        private void RestartTimer()
        {
            // Example: while no license is loaded, the retry comes 6000 ms later; once one is
            // loaded, refreshes run every 60000 ms.
            var delay = License == null ? 6000 : 60000;
            _refreshTimer.Change(delay, Timeout.Infinite);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // Setting the field to null makes a second Dispose call do nothing.
            if (disposing && _refreshTimer != null)
            {
                _refreshTimer.Dispose();
                _refreshTimer = null;
            }
        }
    }
}
