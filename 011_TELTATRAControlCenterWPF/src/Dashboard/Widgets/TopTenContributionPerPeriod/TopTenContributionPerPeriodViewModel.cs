/*
 * Ranks alarm names by their share of distinct alarm lifetimes among strategies started in the
 * configured period, for a two-by-one dashboard tile. OnRefresh reads the log connection string
 * for SystemName, joins strategies to their alarms within the window, computes an overall
 * distinct-lifetime total and a per-name count, and publishes ten formatted lines through Value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LiteDB;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;
using TELTATRA.Dispatcher.Log.Model;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.TopTenContributionPerPeriod
{
    public class TopTenContributionPerPeriodViewModel : ConfiguredWidgetBase<TopTenContributionPerPeriodWidgetConfiguration>
    {
        private List<string> _value;

        public override string Name { get; } = ControlCenterStringResources.TopTenContributionPerPeriodWidgetName;

        public override string Description { get; } = ControlCenterStringResources.TopTenContributionPerPeriodWidgetDescription;

        public override WidgetSize Size => WidgetSize.TwoByOne;

        public override System.Type UserControlType { get; } = typeof(TopTenContributionPerPeriodWidget);

        /// <summary>
        ///     Der Wert des Widgets.
        /// </summary>
        [BsonIgnore]
        public List<string> Value => _value;

        public override async Task OnRefresh()
        {
            var connectionString = GetConfiguration(SystemName)?.LogConnectionString;
            if(connectionString == null || string.IsNullOrEmpty(connectionString))
            {
                throw new System.Exception("Connection String Is Invalid");
            }

            var endTime = System.DateTime.Now;
            // StartTimeAgo holds a negative span such as minus seven days, so adding it moves the
            // start back into the past.
            var startTime = endTime.Add(Configuration.StartTimeAgo);

            using var context = new LogViewerContext(connectionString);
                // The window excludes startTime and includes endTime.
                var ranking = context.Strategies
                .Join(context.Alarms, strategy => strategy.AlarmId, alarm => alarm.Id, (strategy, alarm) =>
                    new
                    {
                        strategy,
                        alarm
                    })
                .Where(h =>
                    h.strategy.StartTime > startTime && h.strategy.StartTime <= endTime)
                .Select(h =>
                    new
                    {
                        Strategy = h.strategy,
                        Alarm = h.alarm
                    });

                // This is the denominator for every percentage: distinct lifetimes across all
                // names in the window.
                var entryCount = ranking.Select(x => x.Alarm.AlarmLifetimeId).Distinct().Count();

                var list = ranking.GroupBy(x => x.Alarm.AlarmName).Select((x) => new
                {
                    x.Key,
                    Count = x.Select(x => x.Alarm.AlarmLifetimeId).Distinct().Count()
                }).OrderByDescending(x => x.Count).Take(10).ToList();

            var result = new List<string>();
            for (int i = 0; i < list.Count; i++)
            {
                // Format 0.##% multiplies by 100, so 3 of 12 gives 25% and 1 of 3 gives 33.33%.
                // With no rows the list is empty, so the zero total is never divided by.
                result.Add(list[i].Key + " " + ((double)list[i].Count / (double)entryCount).ToString("0.##%"));
            }

            // Fewer than ten names are padded with placeholder lines, so Value holds exactly ten
            // entries.
            while (result.Count < 10)
            {
                result.Add("--- 0%");
            }

            _value = result;

            RaisePropertyChanged(nameof(Value));
            RaisePropertyChanged(nameof(SystemName));
        }
    }
}
