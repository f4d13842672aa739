/*
 * A display name attribute whose text comes from the string resources, looked up by id.
 */
using System.ComponentModel;
using TELTATRA.ControlCenter.WPF.Resources;

namespace TELTATRA.ControlCenter.WPF.Announcer.Runtime.Helpers
{
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        public LocalizedDisplayNameAttribute(string resourceId)
            : base(GetMessageFromResource(resourceId))
        {
        }

        private static string GetMessageFromResource(string resourceId)
        {
            // Looked up with the current UI culture; an unknown id gives a null name.
            return ControlCenterStringResources.ResourceManager.GetString(resourceId);
        }
    }
}
