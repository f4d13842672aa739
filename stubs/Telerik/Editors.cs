// Stand-in for Telerik UI for WPF (not served here): schedule view and syntax editor, with the settings the code sets.
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.ScheduleView;

namespace Telerik.Windows.Controls
{
    public class RadScheduleView : Control
    {
        public static readonly DependencyProperty ReadOnlyBehaviorProperty =
            DependencyProperty.Register(nameof(ReadOnlyBehavior), typeof(ReadOnlyBehavior), typeof(RadScheduleView),
                new PropertyMetadata(new ReadOnlyBehavior()));

        public ReadOnlyBehavior ReadOnlyBehavior
        {
            get => (ReadOnlyBehavior)GetValue(ReadOnlyBehaviorProperty);
            set => SetValue(ReadOnlyBehaviorProperty, value);
        }
    }

    public class RadSyntaxEditor : Control
    {
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(RadSyntaxEditor), new PropertyMetadata(false));

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }
    }
}
