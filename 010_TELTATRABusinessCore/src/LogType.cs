public enum LogType
{
    None = 0,
    Error = 1,
    Warning = 2,
    Important = 4,
    Extended = 8,
    Debug = 16
}
