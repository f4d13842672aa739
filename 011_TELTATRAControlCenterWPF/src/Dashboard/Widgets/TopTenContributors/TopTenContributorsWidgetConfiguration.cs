/*
 * Holds the widget's settings, chiefly how far back its counting window reaches. StartTimeAgo
 * stores the offset as a key of the shared TimeRanges table. SelectedTimeRange and
 * CurrentTimeRange translate that key to and from the selected entry and its label for the
 * configuration view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.TopTenContributors;

public class TopTenContributorsWidgetConfiguration : WidgetConfigurationBase
{
    #region Fields

    private bool _showTimeRange;
    private int _operators;

    #endregion Fields

    #region Properties
    public bool ShowTimeRange
    {
        get { return _showTimeRange; }
        set { RaiseAndSetIfChanged(ref _showTimeRange, value); }
    }

    /// <summary>
    /// Raises no change notification itself; CurrentTimeRange is refreshed only through
    /// SelectedTimeRange's setter.
    /// </summary>
    public new TimeSpan StartTimeAgo { get; set; } = TimeRanges.First().Key;

    public int Operators
    {
        get { return _operators; }
        set { RaiseAndSetIfChanged(ref _operators, value); }
    }
    public override Type UserControlType { get; } = typeof(TopTenContributorsConfig);


    [LiteDB.BsonIgnore]
    public string CurrentTimeRange => TimeRanges[StartTimeAgo];

    [LiteDB.BsonIgnore]
    public object SelectedTimeRange
    {
        get
        {
            if (TimeRanges.TryGetValue(StartTimeAgo, out var currentTimeRange))
            {
                return new KeyValuePair<TimeSpan, string>(StartTimeAgo, currentTimeRange);
            }

            return TimeRanges.First();
        }
        set
        {
            // A value of any other type leaves StartTimeAgo unchanged, yet CurrentTimeRange is
            // still notified.
            if (value is KeyValuePair<TimeSpan, string> lastTimeRange)
            {
                StartTimeAgo = lastTimeRange.Key;
            }

            RaisePropertyChanged(nameof(CurrentTimeRange));
        }
    }
    public static Dictionary<TimeSpan, string> TimeRanges { get; set; } = new ()
    {
        {TimeSpan.FromDays(-1) , ControlCenterStringResources.LastTwentyFourHoursLabel },
        {TimeSpan.FromDays(-7) , ControlCenterStringResources.LastSevenDaysLabel },
        {TimeSpan.FromDays(-30) , ControlCenterStringResources.LastThirtyDaysLabel },
    };

    #endregion Properties
}
