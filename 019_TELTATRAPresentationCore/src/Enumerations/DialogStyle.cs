/*
 * The look and button set of a dialog; Ok and OK are separate members, with the values 5 and 6.
 */
namespace TELTATRA.PresentationCore.Enumerations
{
    public enum DialogStyle
    {
        Alert,
        Success,
        Error,
        Warning,
        Exclamation,
        Ok,
        OK,
        OkOnly,
        Retry,
        Confirmation
    }
}
