/*
 * Code-behind for a user control whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace TELTATRA.Navigation.UI.WPF.MainPage
{
    /// <summary>
    /// Interaction logic for Win911Workspace.xaml
    /// </summary>
    public partial class Win911Workspace : UserControl
    {
        public Win911Workspace()
        {
            InitializeComponent();
        }
    }
}
