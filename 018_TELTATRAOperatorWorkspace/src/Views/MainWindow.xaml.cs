using System.ComponentModel;
using System.Windows;
using TELTATRA.OperatorWorkspace.Helpers;
using TELTATRA.OperatorWorkspace.Services;
using TELTATRA.OperatorWorkspace.ViewModels;

namespace TELTATRA.OperatorWorkspace.Views
{
    public partial class MainWindow : Window
    {
        private readonly ConnectionsViewModel _connections = new ConnectionsViewModel();
        private readonly CallOutSelectionViewModel _callOutSelection = new CallOutSelectionViewModel();

        public MainWindow()
        {
            InitializeComponent();
            ConnectionsContent.Content = _connections;
            CallOutSelectionContent.Content = _callOutSelection;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            OnRefresh(sender, e);
        }

        private void OnRefresh(object sender, RoutedEventArgs e)
        {
            _connections.RefreshViewModel();
            _callOutSelection.RefreshViewModel();
        }

        private void OnDispatcherHost(object sender, RoutedEventArgs e)
        {
            _connections.Dialog.ShowDialog<DispatcherHostViewModel>("Dispatcher Host", null, viewModel =>
            {
                OperatorWorkspaceAppSettings.NavigationEndpoint = viewModel.SelectedHost;
                OperatorWorkspaceAppSettings.NavigationPort = viewModel.SelectedPort;
                OnRefresh(sender, e);
            });
        }

        private void OnHelp(object sender, RoutedEventArgs e)
        {
            new HelpWindow().Show();
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (AppManager.Default.HasPendingChanges() &&
                MessageBox.Show("There are unsaved changes. Close anyway?", Title, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
            {
                e.Cancel = true;
            }
        }
    }
}
