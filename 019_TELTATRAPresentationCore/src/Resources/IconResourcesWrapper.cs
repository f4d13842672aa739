/*
 * Publicly constructible subclass of IconResources that adds no members of its own.
 */
namespace TELTATRA.PresentationCore.Resources
{
    public class IconResourcesWrapper : IconResources
    {
        public IconResourcesWrapper()
        {
        }
    }
}
