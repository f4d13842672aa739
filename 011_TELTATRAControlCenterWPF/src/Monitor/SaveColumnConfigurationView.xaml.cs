using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Monitor;

/// <summary>
/// Asks for the name a monitor column layout is saved under.
/// </summary>
public partial class SaveColumnConfigurationView : UserControl
{
    public SaveColumnConfigurationView(ColumnSettingsViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
