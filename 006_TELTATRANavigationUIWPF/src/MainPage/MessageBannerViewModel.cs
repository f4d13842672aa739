/*
 * Keeps the subscription-license banner's visibility, text and message type in step with the
 * license singleton. The constructor evaluates the license once and then re-evaluates on every
 * refresh event. Each evaluation ends in UpdateBannerInfo, which writes all three bound properties
 * through SetProperty. A call to UpdateBannerInfo with no arguments acts as the reset that hides
 * the banner.
 */
using System;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Licensing;
using TELTATRA.ContractsCore.Enumerations;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.Navigation.UI.WPF.MainPage
{
    /// <summary>
    /// viewModel to support displaying messages on a banner for a subscription license.
    /// </summary>
    public class MessageBannerViewModel : PropertySetter
    {
        private bool _shouldShowBanner;
        private SystemMessageType _messageType;
        private string _message;

        /// <summary>
        /// Bound for the banner's visibility.
        /// </summary>
        public bool ShouldShowBanner
        {
            get => _shouldShowBanner;
            set => SetProperty(ref _shouldShowBanner, value);
        }

        /// <summary>
        /// Bound for the type of message.  Is bound to the background color of the banner.
        /// </summary>
        public SystemMessageType MessageType
        {
            get => _messageType;
            set => SetProperty(ref _messageType, value);
        }

        /// <summary>
        /// Bound for the banner text.
        /// </summary>
        public string Message
        {
            get => _message;
            set => SetProperty(ref _message,  value);
        }

        /// <summary>
        /// Constructor.  Will synchronize whenever the subscription license is refreshed.
        /// </summary>
        public MessageBannerViewModel()
        {
            // Running the handler directly before subscribing sets the banner from the current
            // license state, so it is correct before any refresh fires; the handler ignores sender
            // and args, so nulls are passed.
            OnLicenseRefreshed(null,null);
            LicenseInfo.Singleton.LicenseRefreshed += OnLicenseRefreshed;
        }

        private void OnLicenseRefreshed(object sender, EventArgs e)
        {
            if (LicenseInfo.Singleton.IsSubscriptionLicense)
            {
                // A failure to load subscription data takes precedence over the remaining period:
                // the banner is shown as critical with a fixed grace-period text.
                if (LicenseInfo.Singleton.ErrorLoadingSubscriptionInfo)
                {
                    UpdateBannerInfo(
                        SystemMessageType.Critical,
                        true,
                        StringResources.Subscription_GracePeriodEnded + " "
                        + StringResources.Message_ContactSales
                    );
                    return;

                }
                var message = SubscriptionLicenseHelper.GetSubscriptionViolationMessages(
                   LicenseInfo.Singleton.IsSubscriptionLicense,
                   LicenseInfo.Singleton.RemainingSubscriptionPeriod
                );
                // A null or empty message means no violation for the remaining period, so the
                // banner is reset to hidden.
                if (string.IsNullOrEmpty(message))
                {
                    UpdateBannerInfo();
                    return;
                }
                // The message type is derived from the same two inputs as the message, so the
                // banner colour matches the text.
                var messageType = SubscriptionLicenseHelper.GetLicenseMessageType(LicenseInfo.Singleton.IsSubscriptionLicense,LicenseInfo.Singleton.RemainingSubscriptionPeriod);
                message = message + " " + StringResources.Message_ContactSales;
                UpdateBannerInfo(messageType, true, message);
                return;
            }
            // Licenses that are not subscriptions always get the reset, hidden banner.
            UpdateBannerInfo();
        }

        /// <summary>
        /// Message type and text are assigned before visibility, so the content is already in place
        /// when the banner becomes visible.
        /// </summary>
        private void UpdateBannerInfo(SystemMessageType messageType = SystemMessageType.Information, bool showBanner = false, string message = "")
        {
            MessageType = messageType;
            Message = message;
            ShouldShowBanner = showBanner;
        }
    }
}
