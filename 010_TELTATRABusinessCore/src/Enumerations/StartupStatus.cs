/*
 * Startup and health status codes, each with an explicit, distinct number from 0 to 31; the enum
 * is not Flags, so every value is a single state, not a bit combination.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    [ExcludeFromCodeCoverage]
    public enum StartupStatus
    {
        /// <summary>
        /// Uncertain is 0, which is the value default(StartupStatus) yields for an unset field.
        /// </summary>
        Uncertain = 0,
        SqlServerUnresponsive = 1,
        UiRequestsReady = 2,
        LicenseInvalid = 3,
        ModuleServicesNotStarted = 4,
        WaitingForOtherModules = 5,
        StartupLogicFailed = 6,
        Ready = 7,
        Good = 8,
        Warning = 9,
        Error = 10,
        CriticalError = 11,

        // Names the callers use
        Unknown = 12,
        /// <summary>
        /// Explicit numbering continues from CriticalError (11); a new member should take 32 so
        /// that it stays distinct from every existing value.
        /// </summary>
        NotStarted = 13,
        Started = 14,
        Connecting = 15,
        Connection = 16,
        Pending = 17,
        Initialized = 18,
        WaitingOnSystem = 19,
        ServiceReady = 20,
        UiReady = 21,
        Online = 22,
        Unhealthy = 23,
        ProblemFound = 24,
        Restarting = 25,
        Stopped = 26,
        ServiceCrashed = 27,
        CheckingModuleStatus = 28,
        DataAwaitingConnection = 29,
        InitializationComplete = 30,
        UiStartupServicesNotStarted = 31
    }
}
