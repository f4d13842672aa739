/*
 * Supplies a DisplayName taken from the CoreStrings resources instead of a literal, by resolving
 * the resource id once, when the attribute instance is created.
 */
namespace TELTATRA.Announcer.Runtime.Helpers
{
    using System.ComponentModel;
    using TELTATRA.Core.WPF.Resources;

    /// <summary>
    /// Added because this DisplayName is not coming from a Resource File
    /// </summary>
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// Constructor of the LocalizedDisplayNameAttribute
        /// </summary>
        /// <param name="resourceId"></param>
        public LocalizedDisplayNameAttribute(string resourceId) : base(GetMessageFromResource(resourceId))
        {

        }

        /// <summary>
        /// Will return a string from the CoreStrings class that matches our resource Id
        /// </summary>
        /// <param name="resourceId"></param>
        /// <returns></returns>
        private static string GetMessageFromResource(string resourceId)
        {
            // Looks the id up in the current UI culture; an id that is not found makes GetString
            // return null, which then becomes the display name.
            return CoreStrings.ResourceManager.GetString(resourceId);
        }
    }
}
