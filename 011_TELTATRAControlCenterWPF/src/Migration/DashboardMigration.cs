/*
 * Seeds one default dashboard with four alarm widgets, saves it, and sets the Control Center
 * database's user version to this migration's number. All widgets and the dashboard share one
 * selected system: the name of the first item in the first stored configuration. That name is null
 * when no configuration or item exists.
 */
using System.Collections.Generic;
using System.Linq;
using TELTATRA.ControlCenter.WPF.Dashboard.Dashboard;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.CurrentAlarmCounts;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.NewAlarms;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.StaleAlarms;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.StandingAlarms;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.ControlCenter.WPF.Migration
{
    public class DashboardMigration : IPendingMigration
    {
        private DashboardRepository _dashboardRepository { get; set; } = new DashboardRepository();
        public int MigrationNumber => 3;

        public GenericResult MigrateUp()
        {
            var configViewWidgets = new List<WidgetBase>();
            // New, stale and standing alarms fill one row: new alarms keep the default position,
            // and the other two are set to columns 1 and 2. Current alarm counts go to row 1. All
            // widgets except the counts widget show their time range.
            var newAlarmsWidget = new NewAlarmsWidgetViewModel();
            newAlarmsWidget.Configuration.ShowTimeRange = true;
            configViewWidgets.Add(newAlarmsWidget);

            var staleAlarmsWidget = new StaleAlarmsViewModel();
            staleAlarmsWidget.ColumnIndex = 1;
            staleAlarmsWidget.Configuration.ShowTimeRange = true;
            configViewWidgets.Add(staleAlarmsWidget);

            var standingAlarmsWidget = new StandingAlarmsWidgetViewModel();
            standingAlarmsWidget.ColumnIndex = 2;
            // Sets the standing-alarms widget's window to 24 hours.
            standingAlarmsWidget.Configuration.SelectedHours = 24;
            standingAlarmsWidget.Configuration.ShowTimeRange = true;

            configViewWidgets.Add(standingAlarmsWidget);

            var CurrentAlarmCountWidget = new CurrentAlarmCountsViewModel();
            CurrentAlarmCountWidget.RowIndex = 1;
            configViewWidgets.Add(CurrentAlarmCountWidget);

            // .Result blocks until the repository returns; the ?. steps give null instead of
            // throwing when there is no configuration or it has no items.
            var selectedSystem = new ConfigurationRepository().GetAll().Result.FirstOrDefault()?.ConfigurationItems
                ?.FirstOrDefault()?.Name;
            // Each widget reads the system its own configuration names.
            configViewWidgets.ForEach(widget => widget.WidgetConfiguration.SystemName = selectedSystem);

            // The version is set after this save call no matter what the save returns.
            _dashboardRepository.Save(new DashboardEdit
            {
                Title = "Default Dashboard",
                Widgets = configViewWidgets,
                ShowInformationToolTip = true,
                ColorData = new List<WidgetColorListViewData>(),
                ShowSystems = true,
                SelectedSystem = selectedSystem
            });
            DatabaseProvider.ControlCenterDatabase.UserVersion = MigrationNumber;

            return new GenericResult(true);
        }
    }
}
