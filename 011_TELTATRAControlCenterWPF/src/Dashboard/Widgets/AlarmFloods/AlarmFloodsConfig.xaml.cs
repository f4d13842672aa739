using System.Windows;
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AlarmFloods;
/// <summary>
/// Interaction logic for AlarmFloodsConfig.xaml
/// </summary>
public partial class AlarmFloodsConfig
{
    /// <summary>
    /// Any code added after InitializeComponent can use named controls; code placed before it
    /// cannot.
    /// </summary>
    public AlarmFloodsConfig()
    {
        InitializeComponent();
    }
}
