/*
 * Codes the BusinessCore passes to the Logger (stack levels, event ids and tasks) and to the
 * licence checks (feature and system codes).
 */
namespace TELTATRA.BusinessCore
{
    /// <summary>Stack levels for log entries.</summary>
    public static class LogCode
    {
        /// <summary>A rule or object used before it was set up.</summary>
        public const int NotSetup = 0;
    }

    /// <summary>Event ids of log entries.</summary>
    public enum LogEvent
    {
        GENERALMESSAGE = 901,
        GETSTRINGDATA = 904
    }

    /// <summary>Tasks (event ids) of log entries.</summary>
    public enum LogTask
    {
        GETPROPERTY = 905
    }

    /// <summary>Event ids of logged exceptions.</summary>
    public enum WIN911Exception
    {
        GeneralLogException = 901
    }

    /// <summary>Modules that write log entries.</summary>
    public enum AppModule
    {
        None = 0,
        BusinessCore = 1
    }

    /// <summary>Stack levels of licence log entries.</summary>
    public static class FeatureCode
    {
        public const int Unspecified = 0;
    }

    /// <summary>Event ids of licence log entries.</summary>
    public static class SystemCode
    {
        public const int Licensing = 911;
        public const int LicensingServer = 913;
    }
}
