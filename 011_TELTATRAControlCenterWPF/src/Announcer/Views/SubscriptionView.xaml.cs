/*
 * Code-behind that binds the Subscription view to a new SubscriptionViewModel and loads it right
 * away.
 */
using TELTATRA.ControlCenter.WPF.Announcer.ViewModels;

namespace TELTATRA.ControlCenter.WPF.Announcer.Views;

public partial class SubscriptionView
{
    public SubscriptionView()
    {
        InitializeComponent();
        var viewModel = new SubscriptionViewModel();
        DataContext = viewModel;
        viewModel.Load();
    }
}
