/*
 * Code-behind that gives the Say As view a new SayAsViewModel and loads it.
 */
using TELTATRA.ControlCenter.WPF.Announcer.ViewModels;

namespace TELTATRA.ControlCenter.WPF.Announcer.Views;

public partial class SayAsView
{
    public SayAsView()
    {
        InitializeComponent();
        var viewModel = new SayAsViewModel();
        DataContext = viewModel;
        viewModel.Load();
    }
}
