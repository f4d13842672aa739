using System;

namespace TELTATRA.Navigation.Business.DTOs
{
    public class ModuleHealthStatus
    {
        /// <summary>
        /// Value Object - used by licensing system ValueObject.cs
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Creates a new module errors
        /// </summary>
        public ModuleHealthStatus()
        {
        }

        /// <summary>
        /// The datetime the error was created / updated
        /// </summary>
        public DateTime LastUpdateTime { get; set; }

        /// <summary>
        /// Error details.
        /// </summary>
        public string Details { get; set; }

        public ErrorCode ErrorCode { get; set; }
    }

    public enum ErrorCode
    {
        None = 0,

        /// <summary>
        /// For module side internal errors.
        /// </summary>
        Module_SystemLicenseNotFound = 1000,
        Module_ModuleLicenseNotFound = 1001,
        Module_FeatureNotLicensed = 1002,
        Module_LicenseViolated = 1003,
        Module_DemoLicenseExpired = 1004,
        Module_SqlConnectionError = 1005,
        Module_NotReachable = 1006,
        Module_HostedServiceNotReachable = 1007,

        /// <summary>
        /// For front-end source errors
        /// </summary>
        Source_WatchdogActive = 2000,
        Source_FailedToDispatch = 2001,
        Source_NoServerConfigured = 2002,
        Source_NoItemsConfigured = 2003,

        /// <summary>
        /// For notifier errors
        /// </summary>
        Notifier_FailedToReachGateway = 3000,
        Notifier_ConsecutiveNotificationFailures = 3001,
        Notifier_NoGatewayConfigured = 3002,
        Notifier_NoConnectionConfigured = 3003,
        Notifier_FailedToReadIncoming = 3004,

        /// <summary>
        /// For dispatcher errors
        /// </summary>
        Dispatcher_ConsecutiveNotificationFailures = 4000

    }
}
