namespace TELTATRA.BusinessCore.MessageData
{
    /// <summary>
    /// Represents the result of attempting to enforce the notification policy. It will represent one of
    /// the values of the enumeration.
    /// </summary>
    public enum NotificationOutcome
    {
        NotAttempted = 0,
        Successful = 1,
        Failed = 2,
        Skip = 3
    }
}
