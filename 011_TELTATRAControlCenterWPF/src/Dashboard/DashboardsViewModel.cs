/*
 * Manages the stored dashboards and the widgets of the selected one. Start reloads every dashboard
 * and selects the first. Selecting a dashboard copies its widgets into Widgets and starts a
 * refresh that is not awaited. Adding, removing or configuring a widget updates both the
 * dashboard's own list and Widgets, then saves the dashboard; additions and edits also refresh
 * that one widget. A refresh groups widgets by system name, asks that system's Dispatcher once per
 * group whether the dashboard is licensed, and refreshes a group's widgets in parallel only when
 * it is.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using LiteDB;
using Microsoft.Extensions.DependencyInjection;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.ControlCenter.WPF.AlarmSubscription;
using TELTATRA.ControlCenter.WPF.Dashboard.Dashboard;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AboveOneAlarmTenMin;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AlarmFloods;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AverageAlarmsPerHourDuringFlood;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AverageAlarmsPerPeriod;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AvgAlarmsPerHourNonFlood;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.ChatteringFleetingAlarmsPerPeriod;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.CurrentAlarmCounts;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.FloodPerPeriodPercentage;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.NewAlarms;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.PeakAlarmsPer10Min;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.StaleAlarms;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.StandingAlarms;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.TopTenContributionPerPeriod;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.TopTenContributors;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;
using TELTATRA.PresentationCore.Helpers;

namespace TELTATRA.ControlCenter.WPF.Dashboard
{
    /// <summary>
    /// The stored dashboards and the one shown; Start loads them and refreshes the shown widgets.
    /// Widgets are refreshed only for systems whose Dispatcher licenses the dashboard.
    /// </summary>
    public class DashboardsViewModel : BaseViewModel
    {
        private DashboardEdit _selectedDashboard;
        /// <summary>
        /// Filled on the first read of WidgetTypes and reused afterwards. Its entries act only as
        /// prototypes: AddWidget creates a fresh instance of the chosen one's type.
        /// </summary>
        private List<WidgetBase> _widgetTypes;
        private WidgetBase _selectedWidgetType;
        private string _newDashboardName;
        /// <summary>
        /// Overwritten with the check's InvalidReason on every add attempt, valid or not.
        /// </summary>
        private string _dashboardNameError;
        private string _licenceMessage;

        public DashboardRepository Repository { get; set; } = new DashboardRepository();

        /// <summary>
        /// Null when no service provider is set or it has no DispatcherManager; IsLicensed then
        /// reports every system as unlicensed.
        /// </summary>
        public DispatcherManager DispatcherManager { get; set; } = ModuleSettings.ServiceProvider?.GetService<DispatcherManager>();

        public ObservableCollection<DashboardEdit> Dashboards { get; } = new ObservableCollection<DashboardEdit>();

        public DashboardEdit SelectedDashboard
        {
            get => _selectedDashboard;
            set
            {
                // Only a real change rebuilds Widgets. The refresh task is discarded, so the
                // setter returns before refreshing ends and LicenceMessage is set later.
                if (SetProperty(ref _selectedDashboard, value))
                {
                    Widgets.Clear();
                    // A null selection leaves Widgets empty.
                    foreach (var widget in _selectedDashboard?.Widgets ?? Enumerable.Empty<WidgetBase>())
                    {
                        Widgets.Add(widget);
                    }

                    // ToList passes a snapshot, so later edits to Widgets do not change what this
                    // refresh groups.
                    _ = RefreshWidgets(Widgets.ToList());
                }
            }
        }

        /// <summary>
        /// The selected dashboard's widgets, as the page shows them.
        /// </summary>
        public ObservableCollection<WidgetBase> Widgets { get; } = new ObservableCollection<WidgetBase>();

        /// <summary>
        /// Says which systems are not licensed for the dashboard; null when all are.
        /// </summary>
        public string LicenceMessage
        {
            get => _licenceMessage;
            set => SetProperty(ref _licenceMessage, value);
        }

        /// <summary>
        /// One widget of each type, to choose from when adding a widget.
        /// </summary>
        public List<WidgetBase> WidgetTypes => _widgetTypes ??= new List<WidgetBase>
        {
            new NewAlarmsWidgetViewModel(), new StaleAlarmsViewModel(), new StandingAlarmsWidgetViewModel(),
            new CurrentAlarmCountsViewModel(), new AlarmFloodsViewModel(), new AboveOneAlarmTenMinViewModel(),
            new AverageAlarmsPerHourDuringFloodViewModel(), new AvgAlarmsPerHourNonFloodViewModel(),
            new FloodPerPeriodPercentageViewModel(), new AverageAlarmsPerPeriodViewModel(),
            new ChatteringFleetingAlarmsPerPeriodViewModel(), new PeakAlarmsPer10MinViewModel(),
            new TopTenContributorsViewModel(), new TopTenContributionPerPeriodViewModel()
        };

        public WidgetBase SelectedWidgetType
        {
            get => _selectedWidgetType;
            set => SetProperty(ref _selectedWidgetType, value);
        }

        public string NewDashboardName
        {
            get => _newDashboardName;
            set => SetProperty(ref _newDashboardName, value);
        }

        public string DashboardNameError
        {
            get => _dashboardNameError;
            set => SetProperty(ref _dashboardNameError, value);
        }

        /// <summary>
        /// Each of these command properties builds a new DelegateCommand on every read.
        /// </summary>
        public ICommand AddDashboardCommand => new DelegateCommand(_ => AddDashboard(NewDashboardName));

        /// <summary>
        /// Only the chosen prototype's type is used, never the prototype itself.
        /// </summary>
        public ICommand AddWidgetCommand => new DelegateCommand(_ => AddWidget(SelectedWidgetType?.GetType()));

        public ICommand RemoveWidgetCommand => new DelegateCommand(widget => RemoveWidget(widget as WidgetBase));

        public ICommand ConfigureWidgetCommand => new DelegateCommand(widget => ConfigureWidget(widget as WidgetBase));

        public void Start()
        {
            Dashboards.Clear();
            // Result blocks until the repository answers; a null result gives an empty list.
            foreach (var dashboard in Repository.GetAll().Result ?? Enumerable.Empty<DashboardEdit>())
            {
                Dashboards.Add(dashboard);
            }

            // Goes through the setter, so this also fills Widgets and starts their refresh. With
            // no dashboards it selects null.
            SelectedDashboard = Dashboards.FirstOrDefault();
        }

        /// <summary>
        /// Asks each widget system's Dispatcher for the dashboard licence and refreshes the widgets
        /// of the licensed systems only; the others query nothing and are named in LicenceMessage.
        /// </summary>
        public async Task RefreshWidgets(IList<WidgetBase> widgets)
        {
            var unlicensed = new List<string>();
            // One licence call per system rather than per widget. For example, three widgets on A
            // and one on B cost two calls. Groups are handled one after another.
            foreach (var system in widgets.GroupBy(widget => widget.SystemName))
            {
                if (await IsLicensed(system.Key))
                {
                    // Widgets of a licensed system refresh concurrently on the thread pool.
                    // Refresh catches and logs its own failures, so OnRefresh errors do not fault
                    // WhenAll.
                    await Task.WhenAll(system.Select(widget => Task.Run(() => widget.Refresh())));
                }
                else
                {
                    unlicensed.Add(system.Key);
                }
            }

            // For example, unlicensed A and B end the message with "for: A, B". When every system
            // is licensed, the message is cleared to null.
            LicenceMessage = unlicensed.Any() ? $"No dashboard licence, or no answer from the Dispatcher, for: {string.Join(", ", unlicensed)}" : null;
        }

        private async Task<bool> IsLicensed(string systemName)
        {
            // Reads the stored configuration again on every call and matches Name exactly and
            // case-sensitively. A system that is not found counts as unlicensed.
            var system = new ConfigurationRepository().GetDefault().Result?.ConfigurationItems.FirstOrDefault(c => c.Name == systemName);
            if (system == null || DispatcherManager == null)
            {
                return false;
            }

            var licensed = await DispatcherManager.GetDashboardLicensed(system);
            // A failed Dispatcher call counts as unlicensed, the same as an explicit no.
            return licensed.Succeeded && licensed.Result;
        }

        /// <summary>
        /// A name must be given and must not be the title of another dashboard.
        /// </summary>
        public DashboardNameValidResponse CheckDashboardName(string name)
        {
            // Null, empty or whitespace-only names fail here.
            if (string.IsNullOrWhiteSpace(name))
            {
                return new DashboardNameValidResponse(false, "Enter a dashboard name.");
            }

            // The name is trimmed and compared with every title ignoring case, so " Plant "
            // clashes with "plant".
            return Dashboards.Any(d => string.Equals(d.Title, name.Trim(), StringComparison.OrdinalIgnoreCase))
                ? new DashboardNameValidResponse(false, $"A dashboard named '{name.Trim()}' exists.")
                : new DashboardNameValidResponse(true);
        }

        private void AddDashboard(string name)
        {
            var valid = CheckDashboardName(name);
            // Runs before the validity check, so a valid name clears any earlier error shown.
            DashboardNameError = valid.InvalidReason;
            if (!valid.Valid)
            {
                return;
            }

            // The dashboard's system defaults to the first stored system's name, or null when no
            // system is stored.
            var dashboard = new DashboardEdit
            {
                Title = name.Trim(),
                Widgets = new List<WidgetBase>(),
                ShowInformationToolTip = true,
                ColorData = new List<WidgetColorListViewData>(),
                ShowSystems = true,
                SelectedSystem = new ConfigurationRepository().GetDefault().Result?.ConfigurationItems.FirstOrDefault()?.Name
            };
            // Only a saved dashboard is added and selected. Selecting it empties Widgets, since it
            // has none yet, and the typed name is then cleared.
            if (Save(dashboard))
            {
                Dashboards.Add(dashboard);
                SelectedDashboard = dashboard;
                NewDashboardName = null;
            }
        }

        private void AddWidget(Type widgetType)
        {
            if (widgetType == null || SelectedDashboard == null)
            {
                return;
            }

            // A fresh instance each time, so two widgets of one type never share state. It starts
            // on the dashboard's selected system.
            var widget = (WidgetBase)Activator.CreateInstance(widgetType);
            widget.WidgetConfiguration.SystemName = SelectedDashboard.SelectedSystem;
            SelectedDashboard.Widgets.Add(widget);
            Widgets.Add(widget);
            // If the save fails, Save shows the error, but the widget remains in both lists.
            Save(SelectedDashboard);
            _ = RefreshWidgets(new[] { widget });
        }

        private void RemoveWidget(WidgetBase widget)
        {
            if (widget == null || SelectedDashboard == null)
            {
                return;
            }

            // Removed from the model and from the shown list before saving.
            SelectedDashboard.Widgets.Remove(widget);
            Widgets.Remove(widget);
            Save(SelectedDashboard);
        }

        /// <summary>
        /// Opens the widget's configuration view on a copy of its settings; OK stores the copy and
        /// refreshes the widget.
        /// </summary>
        private void ConfigureWidget(WidgetBase widget)
        {
            if (widget == null)
            {
                return;
            }

            var configurationType = widget.WidgetConfiguration.GetType();
            // Round-tripping through LiteDB's BsonMapper makes a copy that holds only the mapped
            // properties. Cancel therefore leaves the widget's own settings untouched.
            var edited = (WidgetConfigurationBase)BsonMapper.Global.Deserialize(configurationType, BsonMapper.Global.Serialize(configurationType, widget.WidgetConfiguration));
            // The configuration names its own editing view, which is created fresh and bound to
            // the copy.
            var view = (UserControl)Activator.CreateInstance(edited.UserControlType);
            view.DataContext = edited;
            // Unless the dialog returns true, the copy is dropped and nothing is saved.
            if (!DialogHelper.ShowWindow(widget.Name, view, acceptAndCancel: true))
            {
                return;
            }

            // The WidgetConfiguration setter casts the copy to the widget's configuration type and
            // raises a change for Configuration.
            widget.WidgetConfiguration = edited;
            Save(SelectedDashboard);
            _ = RefreshWidgets(new[] { widget });
        }

        private bool Save(DashboardEdit dashboard)
        {
            // Returns whether the repository stored the dashboard. On failure the error goes to
            // Dialog, when one is set.
            var result = Repository.Save(dashboard);
            if (!result.Succeeded)
            {
                Dialog?.ShowError(result.Error);
            }

            return result.Succeeded;
        }
    }
}
