/*
 * User control with a bindable IsSelected flag that every left mouse press on the control flips
 * between true and false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TELTATRA.PresentationCore.Icons
{
    /// <summary>
    /// Interaction logic for NotOverlay.xaml
    /// </summary>
    public partial class NotOverlay : UserControl
    {
        public NotOverlay()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to true, so a new control starts selected until its first click.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(NotOverlay), new PropertyMetadata(true));
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            IsSelected = !IsSelected;
            // Marks the press handled so parent elements do not also react to it.
            e.Handled = true;
        }
    }
}
