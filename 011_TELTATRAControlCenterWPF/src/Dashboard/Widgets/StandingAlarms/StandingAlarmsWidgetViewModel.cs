/*
 * Counts standing alarms: distinct non-archivable strategies started within the configured hours
 * that have an alarm state other than Clearing. OnRefresh reads the log connection string for
 * SystemName, queries the log database, stores the count in Value and raises change notifications
 * for the bound tile.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LiteDB;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;
using TELTATRA.Dispatcher.Log.Model;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.StandingAlarms
{
    public class StandingAlarmsWidgetViewModel : ConfiguredWidgetBase<StandingAlarmsWidgetConfiguration>
    {
        private int _value;

        public override string Name => ControlCenterStringResources.Label_StandingAlarmsTitle;

        public override string Description => ControlCenterStringResources.Label_StandingAlarmsDesc;

        public override WidgetSize Size => WidgetSize.OneByOne;

        public override Type UserControlType => typeof(StandingAlarmsWidget);

        /// <summary>
        /// Getter für den Wert des Widgets. Entspricht der Anzahl der aktuell stehenden Meldungen.
        /// </summary>
        [BsonIgnore]
        public int Value => _value;

        /// <summary>
        ///     Aktualisiert die Werte
        /// </summary>
        public override async Task OnRefresh()
        {
            var connectionString = GetConfiguration(SystemName)?.LogConnectionString;
            // A missing or empty connection string aborts the refresh before any database access.
            if (connectionString == null || string.IsNullOrEmpty(connectionString))
            {
                throw new Exception("Connection String Is Invalid");
            }

            // A stored SelectedHours of 0 reads as 1, so the window then starts one hour before
            // now.
            var startTime = DateTime.Now.AddHours(-Configuration.SelectedHours);
            using var context = new LogViewerContext(connectionString);
                var ranking = context.Strategies.Join(context.AlarmStates, strategy => strategy.Id, alarmState => alarmState.StrategyId, (strategy, alarmState) => new
                {
                    strategy,
                    alarmState
                }).Where(h => h.strategy.StartTime >= startTime && h.alarmState.State != (int)AlarmStateType.Clearing && h.strategy.IsArchivable == false).Select(h => h.strategy.Id);
                // Each strategy Id appears once per qualifying alarm state, so Distinct counts a
                // strategy with two such states as 1.
                _value = ranking.Distinct().Count();

            RaisePropertyChanged(nameof(Value));
            RaisePropertyChanged(nameof(SystemName));
        }
    }
}
