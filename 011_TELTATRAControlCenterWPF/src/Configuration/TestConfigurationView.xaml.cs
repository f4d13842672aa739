/*
 * Shows a connection test result. It holds a connected flag and a message for each of Navigation,
 * Dispatcher, status and SQL, as plain properties that raise no change notification.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Configuration;

/// <summary>
/// The result of a connection test, one line per server.
/// </summary>
public partial class TestConfigurationView : UserControl
{
    public TestConfigurationView()
    {
        InitializeComponent();
    }

    public bool NavigationIsConnected { get; set; }
    public bool DispatcherIsConnected { get; set; }
    public bool StatusIsConnected { get; set; }
    public bool SqlIsConnected { get; set; }
    public string NavigationMessage { get; set; }
    public string DispatcherMessage { get; set; }
    public string StatusMessage { get; set; }
    public string SqlMessage { get; set; }
}
