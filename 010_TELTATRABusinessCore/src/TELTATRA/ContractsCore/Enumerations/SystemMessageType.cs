/*
 * Defines four system message levels numbered 0 to 3; three of them have alias names that share
 * their values.
 */
namespace TELTATRA.ContractsCore.Enumerations
{
    public enum SystemMessageType
    {
        Normal=0,
        Information=1,
        Warning=2,
        Urgent=3,

        // Names the callers use
        None = Normal,
        Notify = Information,
        Critical = Urgent
    }
}
