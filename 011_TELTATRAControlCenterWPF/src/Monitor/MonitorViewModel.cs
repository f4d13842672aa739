/*
 * The alarm monitor: the living alarms of every connected Dispatcher, kept from AlarmBroker's UI
 * events, with the per-system counts the dashboard's current-alarm widget shows, and the column
 * layouts: the default one and those saved in ColumnSettings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.ControlCenter.WPF.AlarmSubscription;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;
using TELTATRA.ControlCenter.WPF.Enums;

namespace TELTATRA.ControlCenter.WPF.Monitor
{
    public class MonitorViewModel : BaseViewModel
    {
        public const string DefaultLayoutName = "Default";

        private ColumnSettingsViewModel _selectedLayout;

        public MonitorViewModel()
        {
            Instance = this;
            AlarmBroker.ProcessNotificationEvent += HandleProcessNotification;
            AlarmBroker.InvalidateNotificationEvent += HandleInvalidateNotification;
            AlarmBroker.InvalidateDispatcherEvents += HandleInvalidateDispatcherEvents;
        }

        public static MonitorViewModel Instance { get; private set; }

        /// <summary>
        /// Raised after every change with the counts keyed by system name.
        /// </summary>
        public event Action<Dictionary<string, AlarmCounts>> OnAlarmCountUpdate;

        public ObservableCollection<Broadcast> Alarms { get; } = new ObservableCollection<Broadcast>();

        public ObservableCollection<ColumnSettingsViewModel> Layouts { get; } = new ObservableCollection<ColumnSettingsViewModel>();

        /// <summary>
        /// The layout the monitor's columns show; the view applies it when it changes.
        /// </summary>
        public ColumnSettingsViewModel SelectedLayout
        {
            get => _selectedLayout;
            set => SetProperty(ref _selectedLayout, value, () => OnPropertyChanged(nameof(CanRenameLayout)));
        }

        /// <summary>
        /// Only a saved layout can be renamed; the default one is never stored.
        /// </summary>
        public bool CanRenameLayout => SelectedLayout?.ConfigurationType == ColumnsConfigurationType.CustomView;

        /// <summary>
        /// The default layout shows the given columns; the saved ones follow it.
        /// </summary>
        public void LoadLayouts(IReadOnlyList<string> defaultColumns)
        {
            var invalidNames = new[] { DefaultLayoutName };
            Layouts.Clear();
            Layouts.Add(new ColumnSettingsViewModel(new ColumnSettings { Name = DefaultLayoutName, Columns = defaultColumns.ToList() }, invalidNames, ColumnsConfigurationType.Default));
            foreach (var settings in new ColumnSettingsRepository().GetAll().Result ?? new List<ColumnSettings>())
            {
                Layouts.Add(new ColumnSettingsViewModel(settings, invalidNames, ColumnsConfigurationType.CustomView));
            }

            SelectedLayout = Layouts[0];
        }

        /// <summary>
        /// Saves the shown columns and sort under the selected layout, or as a new one when the
        /// default is saved or the name changes; a new layout is listed and selected.
        /// </summary>
        public void SaveLayout(List<string> columns, Dictionary<string, ListSortDirection> sortSettings)
        {
            if (SelectedLayout == null)
            {
                return;
            }

            SelectedLayout.Model.Columns = columns;
            SelectedLayout.Model.FieldSortSettings = sortSettings;
            var result = SelectedLayout.SaveView();
            if (result.Succeeded && result.Result != SelectedLayout)
            {
                Layouts.Add(result.Result);
                SelectedLayout = result.Result;
            }
        }

        private void HandleProcessNotification(Guid dispatcherId, bool isInStandByMode, Broadcast broadcast)
        {
            var existing = Alarms.FirstOrDefault(a => a.DispatcherId == dispatcherId && a.AlarmEvent.AlarmLifetimeId == broadcast.AlarmEvent.AlarmLifetimeId);
            if (existing != null)
            {
                Alarms[Alarms.IndexOf(existing)] = broadcast;
            }
            else
            {
                Alarms.Add(broadcast);
            }

            UpdateCounts();
        }

        private void HandleInvalidateNotification(Guid dispatcherId, UniqueAlarmId alarmId)
        {
            foreach (var alarm in Alarms.Where(a => a.DispatcherId == dispatcherId && a.AlarmEvent.AlarmLifetimeId == alarmId.AlarmLifetimeId).ToList())
            {
                Alarms.Remove(alarm);
            }

            UpdateCounts();
        }

        private void HandleInvalidateDispatcherEvents(Guid dispatcherId)
        {
            foreach (var alarm in Alarms.Where(a => a.DispatcherId == dispatcherId).ToList())
            {
                Alarms.Remove(alarm);
            }

            UpdateCounts();
        }

        private void UpdateCounts()
        {
            var systems = new ConfigurationRepository().GetDefault().Result?.ConfigurationItems;
            if (systems == null)
            {
                return;
            }

            var counts = systems.ToDictionary(s => s.Name, s =>
            {
                var states = Alarms.Where(a => a.DispatcherId == s.Id).Select(a => a.AlarmEvent.State).ToList();
                return new AlarmCounts
                {
                    ActiveUnacked = states.Count(x => x.IsActive && !x.IsAcked),
                    ActiveAcked = states.Count(x => x.IsActive && x.IsAcked),
                    InactiveUnacked = states.Count(x => !x.IsActive && !x.IsAcked)
                };
            });
            OnAlarmCountUpdate?.Invoke(counts);
        }

        protected override void Dispose(bool disposing)
        {
            AlarmBroker.ProcessNotificationEvent -= HandleProcessNotification;
            AlarmBroker.InvalidateNotificationEvent -= HandleInvalidateNotification;
            AlarmBroker.InvalidateDispatcherEvents -= HandleInvalidateDispatcherEvents;
            base.Dispose(disposing);
        }
    }
}
