/*
 * The two modes an editor or form switches between; View is the default value, 0.
 */
namespace TELTATRA.PresentationCore.Enumerations
{
    public enum DisplayMode
    {
        View,
        Edit
    }
}
