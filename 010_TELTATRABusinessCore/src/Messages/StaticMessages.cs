namespace TELTATRA.BusinessCore.Messages
{
    /// <summary>
    /// Fixed (not localized) texts the services put into their fault messages; the client replaces them with localized text.
    /// </summary>
    public static class StaticMessages
    {
        public const string ITEMALREADYEXISTS = "already exists";
    }
}
