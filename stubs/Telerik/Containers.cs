// Stand-in for Telerik UI for WPF (not served here): busy indicator, transition control and docking containers.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Here IsBusy only stores a flag and nothing is drawn for it, unlike Telerik's control, which
    /// overlays a busy indicator while IsBusy is true.
    /// </summary>
    public class RadBusyIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(RadBusyIndicator), new PropertyMetadata(false));

        public static readonly DependencyProperty BusyContentProperty =
            DependencyProperty.Register(nameof(BusyContent), typeof(object), typeof(RadBusyIndicator), new PropertyMetadata(null));

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        public object BusyContent
        {
            get => GetValue(BusyContentProperty);
            set => SetValue(BusyContentProperty, value);
        }
    }

    public class RadTransitionControl : ContentControl
    {
    }

    public class RadDocking : ContentControl
    {
    }

    public class RadSplitContainer : ItemsControl
    {
    }

    public class RadPaneGroup : ItemsControl
    {
    }

    public class RadPane : HeaderedContentControl
    {
    }
}
