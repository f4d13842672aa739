/*
 * Removes a role when the X button on its row is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.PresentationCore.Controls.Roles;

public partial class RoleEditTemplate
{
    public RoleEditTemplate()
    {
        InitializeComponent();
    }

    private void RemoveRoleClick(object sender, RoutedEventArgs e)
    {
        var roleEditControl = DataContext as IRoleEditControl;
        var button = sender as Button;
        // The button's DataContext is that row's role; if the role or the view model is missing,
        // the click does nothing.
        var role = button?.DataContext as IRole;
        if (role != null && roleEditControl != null)
        {
            roleEditControl.RemoveRole(role);
        }
    }
}
