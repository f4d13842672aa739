/*
 * Ranks alarms by how many strategies they started within a recent time window and exposes the
 * result for a dashboard widget. OnRefresh looks up the log connection string for SystemName,
 * opens a LogViewerContext and derives the window from the current time. It passes the strategy
 * and alarm tables to TopTen, which ranks and formats the rows, then replaces Value and notifies
 * bindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;
using TELTATRA.Dispatcher.Log.Model;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.TopTenContributors;

public class TopTenContributorsViewModel : ConfiguredWidgetBase<TopTenContributorsWidgetConfiguration>
{
    #region Fields

    /// <summary>
    /// Ten formatted rows from the last refresh; null until OnRefresh first completes.
    /// </summary>
    private List<string> _value;

    #endregion Fields

    #region Properties

    public override string Name { get; } = ControlCenterStringResources.TopTenContributorsWidgetName;
    public override string Description { get; } = ControlCenterStringResources.TopTenContributorsWidgetDescription;
    public override WidgetSize Size => WidgetSize.TwoByOne;

    public override Type UserControlType { get; } = typeof(TopTenContributorsWidget);

    [LiteDB.BsonIgnore]
    public List<string> Value => _value;

    #endregion Properties

    #region Methods

    public override async Task OnRefresh()
    {
        // Null-conditional access means a missing configuration is handled like an empty
        // connection string and reaches the throw below.
        var connectionString = GetConfiguration(SystemName)?.LogConnectionString;

        if (string.IsNullOrEmpty(connectionString))
        {
            throw new Exception("Connection String Is Invalid");
        }

        using var context = new LogViewerContext(connectionString);

        var endTime = DateTime.Now;
        // StartTimeAgo is a negative offset, so adding it moves back in time: with -7 days and a
        // current time of noon, startTime is noon seven days earlier.
        var startTime = endTime.Add(Configuration.StartTimeAgo);
        
        _value = TopTen(context.Strategies, context.Alarms, startTime, endTime);
        RaisePropertyChanged(nameof(Value));

        RaisePropertyChanged(nameof(SystemName));
    }

    /// <summary>
    /// The ten alarms (by full identity) with the most strategies started in the window, as
    /// "AlarmName count", padded to ten rows.
    /// </summary>
    internal static List<string> TopTen(IQueryable<Strategy> strategies, IQueryable<Alarm> alarms, DateTime startTime, DateTime endTime)
    {
        List<string> values = new List<string>();

        // Grouping uses all five alarm fields, so alarms sharing an AlarmName but differing in
        // another field, such as SubSystem, are counted separately and can appear as two rows with
        // the same label. Rows with equal counts have no defined order.
        var strategiesCounts = (from strategy in strategies
                                join alarm in alarms on strategy.AlarmId equals alarm.Id
                                where strategy.StartTime > startTime && strategy.StartTime <= endTime
                                select new { Strategy = strategy, Alarm = alarm })
            .Select(a => new { a.Strategy, a.Alarm })
            .GroupBy(a => new
            {
                a.Alarm.SubSystem,
                a.Alarm.SourceType,
                a.Alarm.SourceName,
                a.Alarm.AlarmName,
                a.Alarm.ConditionName
            })
            .Select(g => new { Group = g.Key, Count = g.Count() })
            .OrderByDescending(g => g.Count)
            .Take(10)
            .ToList();

        foreach (var item in strategiesCounts)
        {
            var itemValue = $"{item.Group.AlarmName} {item.Count}";
            values.Add(itemValue);
        }

        while (values.Count < 10)
        {
            values.Add("--- 0");
        }
        return values;
    }

    #endregion Methods
}
