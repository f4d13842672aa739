/*
 * Creates and binds its own ConfigurationViewModel, which replaces
 * ConfigurationViewModel.Instance, then loads the stored configuration.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Configuration;

public partial class ConfigurationView : UserControl
{
    public ConfigurationView()
    {
        InitializeComponent();
        var viewModel = new ConfigurationViewModel();
        DataContext = viewModel;
        viewModel.Load();
    }
}
