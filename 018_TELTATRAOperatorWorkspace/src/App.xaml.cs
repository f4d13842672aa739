/*
 * Starts the Operator Workspace. Culture and theme are set from its settings before the main
 * window is shown, and two handlers let XAML pass actions to view models through Tag.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.OperatorWorkspace.Helpers;
using TELTATRA.OperatorWorkspace.NotificationSettingService;
using TELTATRA.OperatorWorkspace.ViewModels;
using TELTATRA.PresentationCore.Resources;

namespace TELTATRA.OperatorWorkspace
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // Culture and theme are set before base.OnStartup and before the window is created.
            CultureResources.ChangeCulture(new CultureInfo(OperatorWorkspaceAppSettings.GetLanguage()));
            Win911ThemeManager.Singleton.InitializeTheme(new AppSettings(null, new RuntimeLogger()), false, OperatorWorkspaceAppSettings.IsDarkTheme);
            base.OnStartup(e);
            new Views.MainWindow().Show();
        }

        private void OnMultiSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With a Tag that isn't an ICommand nothing runs. All of SelectedItems is passed, so a
            // multi-select list sends every selected item.
            var list = (ListBox)sender;
            (list.Tag as ICommand)?.Execute(list.SelectedItems);
        }

        private void OnRemoveRole(object sender, RoutedEventArgs e)
        {
            // A DataContext or CommandParameter of another type makes the casts throw. A Tag that
            // isn't a ConnectionsViewModel does nothing.
            var button = (Button)sender;
            (button.Tag as ConnectionsViewModel)?.RemoveRole((Role)button.DataContext, (GeneralConnection)button.CommandParameter);
        }
    }
}
