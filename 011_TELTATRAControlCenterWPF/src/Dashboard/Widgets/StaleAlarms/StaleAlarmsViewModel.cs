/*
 * Counts stale alarms for the configured system within a chosen look-back span. OnRefresh builds
 * two entity queries over strategies joined to their alarm states and unions their strategy ids.
 * It stores the distinct count in Value and then raises change notices for the view.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;
using TELTATRA.Dispatcher.Log.Model;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.StaleAlarms
{
    public class StaleAlarmsViewModel : ConfiguredWidgetBase<StaleAlarmsWidgetConfiguration>
    {
        private int _value;
        public override WidgetSize Size { get; } = WidgetSize.OneByOne;
        public override string Name { get; } = ControlCenterStringResources.StaleAlarmsWidgetName;
        public override string Description { get; } = ControlCenterStringResources.StaleAlarmsWidgetDescription;

        public override Type UserControlType { get; } = typeof(StaleAlarmsWidget);
        [LiteDB.BsonIgnore]
        public int Value => this._value;

        public override async Task OnRefresh()
        {
            var connectionString = this.GetConfiguration(SystemName)?.LogConnectionString;
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new Exception("Connection String Is Invalid");
            }
            using (var dataContext = new LogViewerContext(connectionString))
            {
                var endTime = DateTime.Now;
                // With a StartTimeAgo of minus seven days, startTime is endTime less seven days.
                var startTime = StartTime(endTime, this.Configuration.StartTimeAgo);
                // First set: non-archivable strategies that started in the span at least 24 hours
                // before now and whose alarm states are all Urgent or Lated. Second set:
                // strategies in the span with a Flood or Inactive state whose earliest such event
                // came 24 or more hours after the strategy started. The join yields one row per
                // alarm state, so one strategy can appear many times.
                var numberOfEternalsOrFlood = dataContext.Strategies?.Join(dataContext.AlarmStates, strategy => strategy.Id, alarmState => alarmState.StrategyId,
                    (strategy, alarmState) => new { strategy, alarmState })
                    ?.Where(_ => _.strategy.StartTime >= startTime && _.strategy.StartTime <= endTime
                    && _.strategy.AlarmStates.All(x => x.State == (int)AlarmStates.Urgent || x.State == (int)AlarmStates.Lated)
                && DbFunctions.DiffHours(_.strategy.StartTime, endTime) >= 24 && _.strategy.IsArchivable == false)?.Select(_ => _.strategy.Id)
                .Union(dataContext.Strategies?.Join(dataContext.AlarmStates, strategy => strategy.Id, alarmState => alarmState.StrategyId,
                                    (strategy, alarmState) => new { strategy, alarmState })
                                    ?.Where(_ => _.strategy.StartTime >= startTime && _.strategy.StartTime <= endTime
                                && (_.alarmState.State == (int)AlarmStates.Flood || _.alarmState.State == (int)AlarmStates.Inactive)
                                && DbFunctions.DiffHours(_.strategy.StartTime, _.strategy.AlarmStates.Where(x => x.State == (int)AlarmStates.Flood || x.State == (int)AlarmStates.Inactive).Select(a => a.EventDateTime).Min()) >= 24)?.Select(_ => _.strategy.Id));

                // Distinct counts each strategy once, even when it matches both sets or has
                // several alarm states. A null query gives zero.
                _value = numberOfEternalsOrFlood?.Distinct()?.Count() ?? 0;
                this.RaisePropertyChanged(nameof(Value));
                // SystemName is re-announced so the view can show the system the count belongs to.
                this.RaisePropertyChanged(nameof(SystemName));
            }
        }

        /// <summary>
        /// The start of the period that ends at endTime; startTimeAgo is negative (-1, -7 or -30 days).
        /// </summary>
        internal static DateTime StartTime(DateTime endTime, TimeSpan startTimeAgo) => endTime.Add(startTimeAgo);
    }
}
