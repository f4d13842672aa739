/*
 * Health error codes grouped by thousands: 1000s for common module problems, 2000s for the source
 * manager, 3000s for the notifier, 4000s for the dispatcher and 5000s for the status service, with
 * Unspecified at 0.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Health
{
    [ExcludeFromCodeCoverage]
    public enum ErrorCode
    {
        /// <summary>
        /// Zero is also default(ErrorCode), so an unset code reads as Unspecified.
        /// </summary>
        Unspecified = 0,

        // Common module problem
        Module_SystemLicenseNotFound = 1000,
        Module_ModuleLicenseNotFound = 1001,
        Module_FeatureNotLicensed = 1002,
        Module_LicenseViolated = 1003,
        Module_DemoLicenseExpired = 1004,
        Module_SqlConnectionError = 1005,
        Module_NotReachable = 1006,
        Module_HostedServiceNotReachable = 1007,

        // Source Manager
        Source_WatchdogActive = 2000,
        Source_FailedToDispatch = 2001,
        Source_NoServerConfigured = 2002,
        Source_NoItemsConfigured = 2003,
        Source_NoStatusWatchdogConfigured = 2004,

        // Notifier Manager
        Notifier_FailedToReachGateway = 3000,
        Notifier_ConsecutiveNotificationFailures = 3001,
        Notifier_NoGatewayConfigured = 3002,
        Notifier_NoConnectionConfigured = 3003,
        Notifier_FailedToReadIncoming = 3004,

        // Dispatcher
        Dispatcher_ConsecutiveNotificationFailures = 4000,
        Dispatcher_SubscriptionLicenseWarning = 4001,

        // Status Service
        Status_NoModulesMapped = 5000,

        // Names the callers use
        ModuleLicense = Module_ModuleLicenseNotFound,
        /// <summary>
        /// These aliases reuse existing numbers; SqlUnresponsive, for example, is 1005 like
        /// Module_SqlConnectionError, so one switch statement cannot list both names as separate
        /// cases.
        /// </summary>
        ModuleLicenseViolation = Module_LicenseViolated,
        ModuleLicenseEvaluationExpired = Module_DemoLicenseExpired,
        SqlUnresponsive = Module_SqlConnectionError,
        HostingServerUnreachable = Module_HostedServiceNotReachable
    }
}
