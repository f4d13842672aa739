namespace TELTATRA.BusinessCore.Enumerations
{
	public enum StartupStatus
	{
		Uncertain,                      // To start with, our state is always uncertain
		HighPriorityServiceNotStarted,  // The communications service has not been started
		SqlServerUnresponsive,          // The database is not responsing
		UiRequestsReady,                // Not yet ready to have our interfaces queried
		LicenseInvalid,                 // The licensing process has failed
		ModuleServicesNotStarted,       // Module entry points is not set
		WaitingForOtherModules,         // Other modules not online
		StartupLogicFailed,             // OnStart implementation failed
		Ready,                          // Completely started, sucessful
		Good,
		Warning,
		Error,
		CriticalError
	}
}
