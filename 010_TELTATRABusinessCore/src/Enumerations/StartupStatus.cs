using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    [ExcludeFromCodeCoverage]
    public enum StartupStatus
    {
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
    }
}
