/*
 * Tracks one module's license state and turns it into health updates and user-facing messages. The
 * constructor reads the LicenseSource setting to choose an OEM or Teltatra license provider, reads
 * subscription data and arms a one-shot refresh timer. Initialize, which a subclass has to call
 * and which the timer calls again later, re-reads tier, demo and subscription state. It then
 * clears the violation text and lets the subclass rebuild it through LoadLocalLicenseMessages.
 * CheckLicense turns the current state into three health codes, and the message getters pick GE,
 * Galleto or default wording from the license type.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using TELTATRA.BusinessCore.Commands;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Health;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Licensing.LicenseInfoProvider;

namespace TELTATRA.BusinessCore.Licensing
{
    public abstract class LicenseBase : ILicense, IDisposable
    {
        /// <summary>
        /// Product code whose license marks a subscription, and whose expiration
        /// CheckSubscriptionLicense reads.
        /// </summary>
        private const uint SubscriptionProductCode = 911;
        /// <summary>
        /// Product code passed to GetDemoTime when the demo period is read.
        /// </summary>
        private const uint DemoPeriodProductCode = 0;
        private readonly IAppSettings _appSettings;
        private readonly Concurrent<bool> _isDemo;
        private readonly Concurrent<DateTime> _demoExpiration;
        /// <summary>
        /// Holds the violation texts joined by new lines. Empty or whitespace means no violation,
        /// as IsViolated shows, and Initialize resets it to empty before messages are reloaded.
        /// </summary>
        private readonly Concurrent<string> _violationMessages = new(string.Empty);
        /// <summary>
        /// Stays DateTime.MinValue until a subscription expiration is read.
        /// </summary>
        private DateTime _subscriptionExpiration;
        private readonly System.Timers.Timer _refreshTimer;
        private readonly ILogger _logger;

        public abstract bool IsLicensed { get; }

        protected abstract uint GeModuleProductCode { get; }
        protected abstract uint WwModuleProductCode { get; }
        public LicenseType LicenseType { get; }
        public OemLicenseType OemLicenseType { get; }
        public ProductTierType ProductTierType { get; private set; }
        public abstract Collection<uint> ModuleAdditionalCodes { get; }
        protected abstract string DalFactoryType { get; }
        private ILicenseInfoProvider LicenseInfoProvider { get; }
        public bool IsDemo => _isDemo.Value;
        public bool IsGELicenseType => LicenseType == LicenseType.Oem && OemLicenseType == OemLicenseType.Ge;
        public bool IsGalletoLicenseType => LicenseType == LicenseType.Oem && OemLicenseType == OemLicenseType.Galleto;
        public bool IsWin911LicenseType => LicenseType == LicenseType.Teltatra;
        public bool IsOemLicenseType => LicenseType == LicenseType.Oem;

        public DateTime SubscriptionExpirationDate => _subscriptionExpiration.ToLocalTime();

        /// <summary>
        /// Not clamped, unlike DemoTimeRemaining, so it goes negative once the subscription has
        /// passed.
        /// </summary>
        public TimeSpan RemainingSubscriptionTime => SubscriptionExpirationDate - DateTime.Now.ToLocalTime();

        public bool IsSubscriptionLicense { get; private set; }
        public bool ErrorLoadingSubscriptionInfo { get; private set; }

        public DateTime DemoExpiration => _demoExpiration.Value.ToLocalTime();

        public TimeSpan DemoTimeRemaining
        {
            get
            {
                var timeSpanRemaining = _demoExpiration.Value - DateTime.Now.ToLocalTime();
                // Clamped so callers never see a negative span. While no demo expiration has been
                // read, the stored value is DateTime.MaxValue and the result is very large.
                return timeSpanRemaining < TimeSpan.Zero ? TimeSpan.Zero : timeSpanRemaining;
            }
        }

        /// <summary>
        /// A module that is not in demo mode never counts as expired, whatever DemoTimeRemaining
        /// returns.
        /// </summary>
        public bool IsDemoExpired => _isDemo.Value && DemoTimeRemaining <= TimeSpan.Zero;
        public string ViolationMessages => _violationMessages.Value;
        public string ModuleFriendlyName { get; }

        /// <summary>
        /// Galleto licenses map to WwModuleProductCode. Teltatra licenses, and OEM types other than
        /// GE and Galleto, get 2.
        /// </summary>
        public uint ModuleProductCode
        {
            get
            {
                if (IsGELicenseType)
                    return GeModuleProductCode;
                if (IsGalletoLicenseType)
                    return WwModuleProductCode;
                return 2;
            }
        }

        public virtual bool IsRedundant => false;

        public virtual bool CanAckAlarms => LicenseInfoProvider.CanAckAlarms(ProductTierType);
        public virtual bool CanRequestAlarms => LicenseInfoProvider.CanRequestAlarms(ProductTierType);
        public virtual bool CanRequestReports => LicenseInfoProvider.CanRequestReports(ProductTierType);

        /// <summary>
        /// True as soon as AddLicenseMessage has stored any text, and false again after Initialize
        /// clears it.
        /// </summary>
        public virtual bool IsViolated => !string.IsNullOrWhiteSpace(_violationMessages.Value);

        protected LicenseBase(string moduleFriendlyName, IAppSettings appSettings, ILogger logger,
            ILicenseInfoProviderFactory licenseInfoProviderFactory)
        {
            _logger = logger;
            _appSettings = appSettings;

            _isDemo = new Concurrent<bool>(false);
            _demoExpiration = new Concurrent<DateTime>(DateTime.MaxValue);
            _subscriptionExpiration = DateTime.MinValue;

            ModuleFriendlyName = moduleFriendlyName;

            //Start by checking for Oem License
            var licenseFactory = licenseInfoProviderFactory;
            // The LicenseSource value decides both the license type and the source string handed
            // to the provider factory.
            var isOemLicense = IsOemLicensed(out var licenseSourceValue);
            LicenseType = isOemLicense ? LicenseType.Oem : LicenseType.Teltatra;
            if (isOemLicense)
            {
                _logger.Log(LogType.Debug, FeatureCode.Unspecified, SystemCode.LicensingServer,
                    $"Initializing ProductCode from Oem License.");
                LicenseInfoProvider = licenseFactory.CreateLicenseInfoProvider(LicenseType.Oem, licenseSourceValue);
            }
            else
            {
                _logger.Log(LogType.Debug, FeatureCode.Unspecified, SystemCode.LicensingServer,
                    $"Initializing ProductCode from WIBU");
                LicenseInfoProvider = licenseFactory.CreateLicenseInfoProvider(LicenseType.Teltatra, string.Empty);
                // LicenseType is already Teltatra at this point, so ModuleProductCode resolves to
                // 2 even though OemLicenseType is not assigned yet. On the OEM path the tier is
                // not read here.
                ProductTierType = GetProductTier();
            }

            CheckSubscriptionLicense();

            // Assigned after CheckSubscriptionLicense. Until then IsOemLicenseType depends only on
            // LicenseType.
            OemLicenseType = LicenseInfoProvider.GetCurrentOemLicenseType();

            //Add a bit of randomness to the refresh timer, because we don't want all the components on the system 
            //all checking the license at the same time.
            var rand = new Random();
            // One day plus 1 to 119 seconds. For example, Next returning 30 gives 86,400,000 +
            // 30,000 = 86,430,000 ms. The timer is not started here; Initialize starts it at its
            // end.
            _refreshTimer = new System.Timers.Timer(TimeSpan.FromDays(1)
                .TotalMilliseconds + 1000 *
                rand.Next(1, 120))
            {
                AutoReset = false
            };

            // With AutoReset off, each Elapsed fires once, and Initialize re-arms the timer, so
            // refreshes keep repeating for as long as Initialize reaches its end.
            _refreshTimer.Elapsed += (_, _) => { Initialize(); };
        }

        private TELTATRA.BusinessCore.Enumerations.ProductTierType GetProductTier()
        {
            // Reads the value at start index 0 and offset 0 of the module's feature map. Values 1
            // to 4 map to a tier; 0 and anything above 4 fall to Unlicensed.
            var productTier = LicenseInfoProvider.GetFeatureMapValue(ModuleProductCode, 0, 0);

            switch (productTier)
            {
                case 1:
                    return ProductTierType.Basic;
                case 2:
                    return ProductTierType.Standard;
                case 3:
                    return ProductTierType.Advanced;
                case 4:
                    return ProductTierType.Ultimate;
                default:
                    return ProductTierType.Unlicensed;
            }
        }

        /// <summary>
        /// OEM licenses are never treated as subscriptions and report ErrorLoadingSubscriptionInfo.
        /// For Teltatra, when product code 911 is not licensed, the method returns early and leaves
        /// the error flag and expiration from the previous run. Exceptions are logged and
        /// swallowed, so fields set before a throw keep their new values.
        /// </summary>
        protected void CheckSubscriptionLicense()
        {
            try
            {
                if (IsOemLicenseType)
                {
                    IsSubscriptionLicense = false;
                    ErrorLoadingSubscriptionInfo = true;
                    _subscriptionExpiration = DateTime.MinValue;
                    return;
                }

                var hasSubscription = LicenseInfoProvider.IsProductCodeLicensed(SubscriptionProductCode);
                IsSubscriptionLicense = hasSubscription;
                if (!hasSubscription)
                    return;

                ErrorLoadingSubscriptionInfo =
                    !LicenseInfoProvider.TryGetSubscriptionExpirationDateTime(SubscriptionProductCode, out var expiration);

                // Assigned even when the read fails; ErrorLoadingSubscriptionInfo then tells
                // callers not to rely on it.
                _subscriptionExpiration = expiration;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex, FeatureCode.Unspecified, "Error checking subscription license");
            }
        }

        protected async void Initialize()
        {
            _logger.LogTrace(FeatureCode.Unspecified, SystemCode.LicensingServer);

            // Stopping the timer and starting it again at the end schedules the next refresh a
            // full interval after this run rather than overlapping it.
            _refreshTimer.Stop();

            //Do these only on Teltatra Service
            if (IsWin911LicenseType)
            {
                // A tier that has already been found is kept across refreshes; the feature map is
                // read again only while the tier is Unlicensed.
                if (ProductTierType == ProductTierType.Unlicensed) ProductTierType = GetProductTier();

                LicenseInfoProvider.ActivateDemoLicenses(ModuleProductCode, ModuleAdditionalCodes);

                InitializeDemoState();
            }

            CheckSubscriptionLicense();

            // Cleared before the subclass reloads, so messages that no longer apply drop out. An
            // unlicensed module skips the reload and stays unviolated.
            _violationMessages.TryUpdate(_ => string.Empty);

            if (IsLicensed)
                try
                {
                    await LoadLocalLicenseMessages();
                }
                catch (Exception ex)
                {
                    _logger.LogException(ex, FeatureCode.Unspecified, SystemCode.LicensingServer);
                }

            // Runs even when loading messages threw, because that exception is caught above.
            _refreshTimer.Start();
        }

        protected bool IsOemLicensed(out string licenseSourceValue)
        {
            _logger.Log(LogType.Debug, FeatureCode.Unspecified, SystemCode.LicensingServer,
                $"Checking License Source");
            licenseSourceValue = string.Empty;
            var licenseSource = _appSettings.TryGetValue("LicenseSource", string.Empty);
            // An empty setting or TELTATRA_Licensed (in any case) means a Teltatra license. Any
            // other value is treated as an OEM source name.
            if (string.IsNullOrEmpty(licenseSource)
                || licenseSource.Equals("TELTATRA_Licensed", StringComparison.InvariantCultureIgnoreCase))
                return false;
            licenseSourceValue = licenseSource;
            return true;
        }

        private void InitializeDemoState()
        {
            _isDemo.TryUpdate(_ =>
            {
                // The demo expiration is written only when a demo is reported; otherwise it keeps
                // its earlier value, which is DateTime.MaxValue at first.
                var isDemo = LicenseInfoProvider.GetDemoTime(DemoPeriodProductCode, out var expiration);
                if (isDemo) _demoExpiration.TryUpdate(__ => expiration);
                return isDemo;
            });
        }

        public bool IsProductCodeLicensed(uint productCode)
        {
            _logger.Log(LogType.Debug, FeatureCode.Unspecified, SystemCode.LicensingServer,
                $"Verifying Product Code for {productCode}");
            return LicenseInfoProvider.IsProductCodeLicensed(productCode);
        }

        public uint GetFeatureMapValue(uint productCode, int startIndex, int offset)
        {
            return LicenseInfoProvider.GetFeatureMapValue(productCode, startIndex, offset);
        }

        public bool ModuleHasFeature(uint productCode, uint featureCode)
        {
            return LicenseInfoProvider.ModuleHasFeature(productCode, featureCode);
        }

        public string GetNotLicensedMessage()
        {
            string message;
            if (IsGELicenseType)
                message = GELicenseNotificationStrings.ModuleNotLicensed(ModuleFriendlyName);
            else if (IsGalletoLicenseType)
                message = GalletoLicenseStrings.ModuleNotLicensed(ModuleFriendlyName);
            else
                message = LicenseNotificationStrings.ModuleNotLicensed(ModuleFriendlyName);

            return message;
        }

        /// <summary>
        /// Joins the type-specific violation header, a new line and every stored violation text.
        /// </summary>
        public string GetLicenseViolationMessage()
        {
            string message;
            if (IsGELicenseType)
                message = GELicenseNotificationStrings.ModuleLicenseInViolation(ModuleFriendlyName) +
                          Environment.NewLine +
                          ViolationMessages;
            else if (IsGalletoLicenseType)
                message = GalletoLicenseStrings.ModuleLicenseInViolation(ModuleFriendlyName) + Environment.NewLine +
                          ViolationMessages;
            else
                message = LicenseNotificationStrings.ModuleLicenseInViolation(ModuleFriendlyName) + Environment.NewLine +
                          ViolationMessages;
            return message;
        }

        public string GetDemoExpiredMessage()
        {
            string message;
            if (IsGELicenseType)
                message = GELicenseNotificationStrings.ModuleEvaluationExpired(ModuleFriendlyName);
            else if (IsGalletoLicenseType)
                message = GalletoLicenseStrings.ModuleEvaluationExpired(ModuleFriendlyName);
            else
                message = LicenseNotificationStrings.ModuleEvaluationExpired(ModuleFriendlyName);

            return message;
        }

        public string GetDemoExpiringMessage()
        {
            string getDemoExpiringMessage;
            if (IsGELicenseType)
                getDemoExpiringMessage = GELicenseNotificationStrings.ModuleEvaluationExpiring(ModuleFriendlyName,
                    DemoTimeRemaining);
            else if (IsGalletoLicenseType)
                getDemoExpiringMessage =
                    GalletoLicenseStrings.ModuleEvaluationExpiring(ModuleFriendlyName, DemoTimeRemaining);
            else
                getDemoExpiringMessage =
                    LicenseNotificationStrings.ModuleEvaluationExpiring(ModuleFriendlyName, DemoTimeRemaining);

            return getDemoExpiringMessage;
        }

        public abstract System.Threading.Tasks.Task LoadLocalLicenseMessages();

        /// <summary>
        /// Sets the license and violation health codes on every call, but sets the
        /// evaluation-expired code only while the module is in demo mode. Messages are not cleared
        /// here, and AddLicenseMessage's duplicate check keeps repeated runs from appending the
        /// same text twice. Any exception is logged and not passed on to the caller.
        /// </summary>
        public virtual async System.Threading.Tasks.ValueTask CheckLicense(IHealthManager healthManager)
        {
            try
            {
                if (!IsLicensed)
                    healthManager.UpdateHealth(false, ErrorCode.ModuleLicense, GetNotLicensedMessage());
                else
                    healthManager.UpdateHealth(true, ErrorCode.ModuleLicense, "");

                await LoadLocalLicenseMessages();

                if (IsViolated)
                    healthManager.UpdateHealth(false, ErrorCode.ModuleLicenseViolation, GetLicenseViolationMessage());
                else
                    healthManager.UpdateHealth(true, ErrorCode.ModuleLicenseViolation, "");

                if (IsDemo)
                {
                    if (IsDemoExpired)
                        healthManager.UpdateHealth(false, ErrorCode.ModuleLicenseEvaluationExpired,
                            GetDemoExpiredMessage());
                    else
                        healthManager.UpdateHealth(true, ErrorCode.ModuleLicenseEvaluationExpired, "");
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex, FeatureCode.Unspecified,
                    "Error checking license while updating health status");
            }
        }

        protected virtual void AddLicenseMessage(string message)
        {
            // This is a substring check, so a message contained in an existing one is skipped as
            // well.
            if (_violationMessages.Value.Contains(message))
                return;

            // Starting from empty, adding A gives A, and then adding B gives A, a new line, and B.
            var newMessage = _violationMessages.Value +
                             (string.IsNullOrEmpty(_violationMessages.Value) ? message : $"{Environment.NewLine}{message}");

            if (!_violationMessages.TryUpdate(_ => newMessage))
                _logger.Log(LogType.Error, FeatureCode.Unspecified, SystemCode.Licensing,
                    "Error Updating license violation message.");
        }

        protected virtual void AddObjectInsertionLimitViolation(uint objectLimit, string friendlyObjectName)
        {
            if (IsGELicenseType)
                AddLicenseMessage(GELicenseNotificationStrings.ModuleObjectCardinalityError(objectLimit,
                    friendlyObjectName));
            else if (IsGalletoLicenseType)
                AddLicenseMessage(
                    GalletoLicenseStrings.ModuleObjectCardinalityError(objectLimit, friendlyObjectName));
            else
                AddLicenseMessage(LicenseNotificationStrings.ModuleObjectCardinalityError(objectLimit,
                    friendlyObjectName));
        }

        protected virtual async System.Threading.Tasks.Task EvaluateObjectCardinalityLicense(string objectCollectionName,
            string friendlyObjectName,
            string productDescription, uint objectLimit, bool verifySourceInfo, string systemName)
        {
            var getObjectCountResult =
                await GetBusinessObjectTotalCountCommand.ExecuteAsync(objectCollectionName, DalFactoryType,
                       verifySourceInfo, systemName);

            // A failed fetch or a negative count throws, so the caller must handle the exception.
            // No violation is recorded in that case.
            if (!getObjectCountResult.Succeeded || getObjectCountResult.Result.TotalRecordCount < 0)
                throw new ArgumentException(string.Format(
                    StringResourceCore.Resources.StringResources.Error_UnableToFetchObjects, ModuleFriendlyName,
                    friendlyObjectName));

            // A count equal to the limit is allowed. With a limit of 50, a count of 51 adds a
            // violation.
            if (getObjectCountResult.Result.TotalRecordCount > objectLimit)
                AddObjectInsertionLimitViolation(objectLimit, friendlyObjectName);
        }

        protected virtual async System.Threading.Tasks.Task EvaluateObjectRedundancyLicense(string moduleType,
            string moduleFriendlyName,
            string moduleSystem, string modulePeerGroup)
        {
            // Non-redundant modules return here without reading module information.
            if (!IsRedundant)
                return;


            var getObjectCountResult = await GetModulesInformationCommand.ExecuteAsync(DalFactoryType);

            if (!getObjectCountResult.Succeeded)
                throw new ArgumentException(string.Format(
                    StringResourceCore.Resources.StringResources.Error_UnableToFetchObjects, "Navigation",
                    "ModuleInformation"));

            // Only modules with the same type, system and peer group count as copies of this
            // module.
            var dalModuleList = getObjectCountResult.Result.Modules.Where(s =>
                s.Type == moduleType && s.System == moduleSystem &&
                s.PeerGroup == modulePeerGroup).ToList();

            if (IsRedundant)
            {
                // A redundant pair may hold two modules, so three matching modules add a violation
                // with a limit of 2.
                if (dalModuleList.Count > 2)
                    AddObjectInsertionLimitViolation(2, moduleFriendlyName);
            }
            else
            {
                if (dalModuleList.Count > 1)
                    AddObjectInsertionLimitViolation(1, moduleFriendlyName);
            }
        }

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Stopping the timer keeps it from running Initialize again after disposal.
            if (disposing)
                _refreshTimer.Stop();
        }

        #endregion
    }
}
