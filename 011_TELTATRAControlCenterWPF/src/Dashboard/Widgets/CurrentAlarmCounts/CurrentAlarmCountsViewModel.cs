/*
 * Displays three live alarm counts for one configured system; the monitor pushes the counts and
 * the widget does not poll for them. The constructor turns refreshing off and subscribes to the
 * monitor's count event. Each event carries counts for many systems keyed by name, and the handler
 * copies the matching system's three counts into properties that notify the view only when a value
 * changes.
 */
using System;
using System.Collections.Generic;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.Monitor;
using TELTATRA.ControlCenter.WPF.Resources;
using Telerik.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.CurrentAlarmCounts
{
    public class CurrentAlarmCountsViewModel : ConfiguredWidgetBase<CurrentAlarmCountsWidgetConfiguration>
    {
        private int _activeUnackedCount;
        private int _activeAckedCount;
        private int _inactiveUnackedCount;

        public override string Name => ControlCenterStringResources.Label_CurrentAlarmsWidget;
        public override string Description => ControlCenterStringResources.Label_CurrentAlarmsWidgetDesc;
        public override WidgetSize Size => WidgetSize.OneByThree;
        public override Type UserControlType => typeof(CurrentAlarmCountsWidget);

        public CurrentAlarmCountsViewModel()
        {
            IsRefreshable = false;
            // The subscription happens only here, so a widget built before the monitor instance
            // exists never receives counts.
            if (MonitorViewModel.Instance != null)
            {
                MonitorViewModel.Instance.OnAlarmCountUpdate += OnAlarmCountUpdate;
            }
        }

        private void OnAlarmCountUpdate(Dictionary<string,AlarmCounts> systemAlarmCounts)
        {
            // The configured system name leads to a connection entry, and that entry's Name is the
            // key into the update dictionary.
            ConfigurationItemEdit connection = GetConfiguration(this.Configuration.SystemName);
                
            // An unknown system, or one missing from this update, leaves the previous counts on screen.
            if (connection is null || !systemAlarmCounts.TryGetValue(connection.Name, out AlarmCounts counts))
            {
                return;
            }
            // Each setter raises its own notification, so a count that stays the same causes no
            // view update.
            ActiveUnackedCount = counts.ActiveUnacked;
            ActiveAckedCount = counts.ActiveAcked;
            InactiveUnackedCount= counts.InactiveUnacked;
        }
        
        

        public int ActiveUnackedCount
        {
            get => _activeUnackedCount;
            set
            {
                RaiseAndSetIfChanged(ref _activeUnackedCount, value);
            }
        }
        public int ActiveAckedCount
        {
            get => _activeAckedCount;
            set
            {
                RaiseAndSetIfChanged(ref _activeAckedCount, value);
            }
        }
        public int InactiveUnackedCount
        {
            get => _inactiveUnackedCount;
            set
            {
                RaiseAndSetIfChanged(ref _inactiveUnackedCount, value);
            }
        }

    }
}
