using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Monitor;

public partial class MonitorView : UserControl
{
    public MonitorView()
    {
        InitializeComponent();
        DataContext = new MonitorViewModel();
    }
}
