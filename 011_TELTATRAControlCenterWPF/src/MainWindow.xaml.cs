using System.Windows;

namespace TELTATRA.ControlCenter.WPF;

/// <summary>
/// Holds the Control Center's screens: monitor, dashboard, configuration and announcer.
/// </summary>
public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
    }
}
