/*
 * Maps the pop-up-on-alarm modes to localized labels from the string resources, so the modes can
 * be shown as text. The dictionary is built once when the type is initialized, so it keeps the
 * resource values read at that moment.
 */
using System.Collections.Generic;
using TELTATRA.ControlCenter.WPF.Resources;
using TELTATRA.ControlCenter.WPF.Enums;

namespace TELTATRA.ControlCenter.WPF.Enums
{
    public static class PopUpOnAlarmModes
    {
        public static readonly Dictionary<PopUpOnAlarmMode, string> Localizations = new Dictionary<PopUpOnAlarmMode, string>
        {
            { PopUpOnAlarmMode.None, ControlCenterStringResources.Label_None },
            { PopUpOnAlarmMode.AnyChange, ControlCenterStringResources.Label_AnyChange },
            { PopUpOnAlarmMode.NewUnacked, ControlCenterStringResources.Label_NewUnacked },
        };
    };
}
