/*
 * Refreshes the selected dashboard's widgets on their own schedules while the page is visible. A
 * DispatcherTimer checks every five seconds. Becoming visible runs one check at once and then
 * starts the timer, and hiding the page stops it. Each tick stops the timer and starts an
 * unawaited licence-checked refresh of every widget whose AutoRefreshInterval in seconds has
 * passed since its LastRefresh. It then restarts the timer in finally, so an exception is logged
 * without ending the cycle.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;

namespace TELTATRA.ControlCenter.WPF.Dashboard;

/// <summary>
/// Interaction logic for DashboardPage.xaml
/// </summary>
public partial class DashboardPage
{
    /// <summary>
    /// Milliseconds. This only sets how often intervals are checked, so a widget may refresh up to
    /// about five seconds after it falls due.
    /// </summary>
    private const int RefreshTimerInterval = 5000;

    private readonly DispatcherTimer _refreshTimer;

    public DashboardsViewModel DashboardsContent { get; }

    public DashboardPage()
    {
        DashboardsContent = new DashboardsViewModel();
        DataContext = this;

        InitializeComponent();

        DashboardsContent.Start();

        _refreshTimer = new DispatcherTimer();
        _refreshTimer.Interval = TimeSpan.FromMilliseconds(RefreshTimerInterval);
        _refreshTimer.Tick += OnRefreshTimerTick;
    }

    #region " Methods and Event Handlers "

    private void OnRefreshTimerTick(object sender, EventArgs args)
    {
        try
        {
            StopRefreshTimer();

            var selectedDashboard = DashboardsContent?.SelectedDashboard;
            if (selectedDashboard == null)
            {
                return;
            }

            var dueWidgets = new List<WidgetBase>();
            foreach (var widget in selectedDashboard.Widgets)
            {
                // Configuration is read by reflection, so only widgets exposing a property with
                // that name whose value is a WidgetConfigurationBase take part. A zero or negative
                // interval turns refresh off.
                var config = widget.GetType().GetProperty("Configuration")?.GetValue(widget) as WidgetConfigurationBase;
                if (config == null || config.AutoRefreshInterval <= 0)
                {
                    continue;
                }

                // Check if it is time to refresh
                if ((DateTime.Now - widget.LastRefresh).TotalSeconds >= config.AutoRefreshInterval)
                {
                    // Example: with an interval of 30 and a LastRefresh 32 seconds ago, 32 >= 30,
                    // so a refresh is due.
                    dueWidgets.Add(widget);
                }
            }

            // The due widgets refresh after their systems' licences are asked; not awaited.
            if (dueWidgets.Count > 0)
            {
                _ = DashboardsContent.RefreshWidgets(dueWidgets);
            }
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }
        finally
        {
            StartRefreshTimer();
        }
    }

    private void StopRefreshTimer()
    {
        _refreshTimer.Stop();
    }

    private void StartRefreshTimer(bool runNow = false)
    {
        if (runNow)
        {
            // Called with a null sender and args, which the handler never reads.
            OnRefreshTimerTick(null, null);
        }

        _refreshTimer.Start();
    }

    private void DashboardIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (IsVisible)
        {
            StartRefreshTimer(true);
        }
        else
        {
            StopRefreshTimer();
        }
    }

    #endregion
}
