/*
 * Subclasses the string resources with a public parameterless constructor, giving an instantiable
 * type with the same members.
 */
using TELTATRA.StringResourceCore;

namespace TELTATRA.ControlCenter.WPF.Resources
{ 
    public class ControlCenterStringResourceWrapper : ControlCenterStringResources
    {
        public ControlCenterStringResourceWrapper()
        {

        }
    }
}
