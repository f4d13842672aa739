public enum LogType
{
    None = 0,
    Error = 1,
    Warning = 2,
    Important = 4,
    Extended = 8,
    Debug = 16,

    // Names the callers use; each logs at the level of the member it stands for.
    Critical = Error,
    Information = Important,
    Info = Important,
    INFO = Important,
    ERROR = Error,
    WARN = Warning,
    Status = Important,
    Success = Important,
    FriendlyInformation = Important,
    Log = Important,
    Business = Extended,
    Engineering = Extended,
    DetailedWarning = Extended,
    File = Extended,
    Trace = Debug,
    Diagnostic = Debug,
    Verbose = Debug,
    DetailedDebug = Debug
}
