/*
 * The kinds of log entry. Each value is the LoggingLevel flag that lets it through (Logger casts one to the other).
 */
namespace TELTATRA.Core.WPF.Enumerations
{
    public enum LogType
    {
        Error = 1,
        Info = 4,
        Debug = 16
    }
}
