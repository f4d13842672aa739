namespace TELTATRA.BusinessCore.MessageData
{
    /// <summary>
    /// Values that indicate the result of a delivery attempt to a notification contact.
    /// </summary>
    public enum NotificationOutcome
    {
        /// <summary>
        /// No attempt has been made yet to contact the recipient.
        /// </summary>
        NotAttempted,

        /// <summary>
        /// The notification was successfully delivered.
        /// </summary>
        Successful,

        /// <summary>
        /// A best-effort notification attempt was made, but was not successful.
        /// No further attempts will be made to send this message.
        /// </summary>
        Failed,

        /// <summary>
        /// This notification attempt was skipped. Another notification (probably on a
        /// different delivery method) was already successful. 
        /// </summary>
        Skip
    }
}
