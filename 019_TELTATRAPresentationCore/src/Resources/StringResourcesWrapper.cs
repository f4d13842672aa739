/*
 * Publicly constructible subclass of StringResources that adds no members of its own.
 */
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Resources
{
    public class StringResourcesWrapper : StringResources
    {
        public StringResourcesWrapper()
        {
        }
    }
}
