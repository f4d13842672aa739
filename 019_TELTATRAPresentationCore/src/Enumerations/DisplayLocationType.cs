/*
 * Where an editor places its selector; LEFT is another name for Left.
 */
namespace TELTATRA.PresentationCore.Enumerations
{
    public enum DisplayLocationType
    {
        Left,
        Center,
        Top,
        LEFT = Left,
        None
    }
}
