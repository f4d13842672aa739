/*
 * Code-behind that loads the XAML layout of the generic workspace template.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace TELTATRA.PresentationCore.Workspaces
{
    public partial class GenericWorkspaceTemplate : UserControl
    {
        public GenericWorkspaceTemplate()
        {
            InitializeComponent();
        }
    }
}
