using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Monitor;

/// <summary>
/// Asks for the name a monitor column layout is saved under; OK and Cancel close the hosting
/// RadWindow with a true or false result.
/// </summary>
public partial class SaveColumnConfigurationView : UserControl
{
    public SaveColumnConfigurationView(ColumnSettingsViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;

        OkButton.Click += (o, e) => CloseWindow(true);
        CancelButton.Click += (o, e) => CloseWindow(false);
    }

    private void CloseWindow(bool result)
    {
        var window = RadWindow.GetParentRadWindow(this);
        window.DialogResult = result;
        window.Close();
    }
}
