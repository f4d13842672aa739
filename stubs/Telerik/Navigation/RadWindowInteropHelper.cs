// Stand-in for Telerik UI for WPF (not served here): window interop settings kept as attached properties.
using System.Windows;

namespace Telerik.Windows.Controls.Navigation
{
    public static class RadWindowInteropHelper
    {
        public static readonly DependencyProperty AllowTransparencyProperty =
            DependencyProperty.RegisterAttached("AllowTransparency", typeof(bool), typeof(RadWindowInteropHelper),
                new PropertyMetadata(true));

        public static void SetAllowTransparency(DependencyObject obj, bool value) => obj.SetValue(AllowTransparencyProperty, value);
    }
}
