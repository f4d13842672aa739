/*
 * Dialog body that hosts a given user control and closes its enclosing RadWindow, setting
 * DialogResult to true for OK and false for Cancel.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;


namespace TELTATRA.PresentationCore.Layouts.Elements
{
    public partial class ChildDialog
    {
        /// <summary>
        /// This parameterless path hooks up neither button; only the public constructor connects OK
        /// and Cancel.
        /// </summary>
        private ChildDialog()
        {
            InitializeComponent();
        }

        public ChildDialog(UserControl content)
        {
            InitializeComponent();

            OkButton.Click += (o, e) => CloseWindow(true);
            CancelButton.Click += (o, e) => CloseWindow(false);
            contentContainer.Content = content;
        }

        private void CloseWindow(bool result)
        {
            RadWindow parentWindow = RadWindow.GetParentRadWindow(this);
            parentWindow.DialogResult = result;
            parentWindow.Close();
        }
    }
}
