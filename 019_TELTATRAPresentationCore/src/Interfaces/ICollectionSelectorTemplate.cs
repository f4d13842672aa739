/*
 * The named parts of a selector's template: the list control behind ISelector, the search label
 * and box, and the refresh button with its tooltip and storyboard, plus a busy indicator.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

namespace TELTATRA.PresentationCore.Interfaces
{
    public interface ICollectionSelectorTemplate
    {
        ISelector Selector { get; }
        Telerik.Windows.Controls.Label SearchLabelTemplate { get; }
        RadWatermarkTextBox SearchBoxTemplate { get; }
        Storyboard ExcessRefreshTooltipTemplate { get; }
        ToolTip RefreshToolTipTemplate { get; }
        Button RefreshButtonTemplate { get; }
        RadBusyIndicator NavigationControlBusyTemplate { get; }
    }
}
