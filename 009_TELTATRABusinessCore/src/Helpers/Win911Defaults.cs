/*
 * Supplies fixed identifiers for a default notification policy and schedule; each read parses the
 * same literal again.
 */
namespace TELTATRA.BusinessCore.Helpers
{
    public static class Win911Defaults
    {
        public static Guid NotificationPolicyNotifyAllContacts => Guid.Parse("20169823-dd3a-3340-a96d-bcb9d6719a99");
        public static Guid ScheduleAlways => Guid.Parse("911f7db8-232a-32ab-99dd-e18d1820ffd7");
    }
}
