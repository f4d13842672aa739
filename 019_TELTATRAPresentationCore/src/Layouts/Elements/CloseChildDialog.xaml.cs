/*
 * Dialog body that shows a given user control; its Close handler closes the enclosing RadWindow
 * without setting any DialogResult, unlike the OK/Cancel dialog.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;


namespace TELTATRA.PresentationCore.Layouts.Elements
{
    public partial class CloseChildDialog
    {
        public CloseChildDialog(UserControl content)
        {
            InitializeComponent();

            contentContainer.Content = content;
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            RadWindow parentWindow = RadWindow.GetParentRadWindow(this);
            parentWindow.Close();
        }
    }
}
