/*
 * Computes the percentage of ten-minute slots in a look-back window in which at least as many
 * alarm strategies started as there are operators. OnRefresh opens the log database for the
 * widget's system and loads the start times inside the window. It buckets those times by
 * ten-minute slot, walks the slots from the floored window start, and counts the slots that meet
 * the threshold. The result is kept as a formatted string and exposed through Value.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using System.ComponentModel.DataAnnotations;
using TELTATRA.ControlCenter.WPF.Resources;
using Telerik.Windows.Controls;
using TELTATRA.Dispatcher.Log.Model;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.FloodPerPeriodPercentage
{
    public class FloodPerPeriodPercentageViewModel : ConfiguredWidgetBase<FloodPerPeriodPercentageWidgetConfiguration>
    {
        public override string Name { get; } = ControlCenterStringResources.FloodPerPeriodPercentageName;
        public override string Description { get; } = ControlCenterStringResources.FloodPerPeriodPercentageDescription;
        public override WidgetSize Size { get; }
        public override Type UserControlType { get; } = typeof(FloodPerPeriodPercentageWidget);


        private string _value;

        [BsonIgnore]
        public string Value => _value;

        public override async Task OnRefresh()
        {
            string connectionString = GetConfiguration(this.SystemName)?.LogConnectionString;
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new Exception("Connection String Is Invalid");
            }

            using (LogViewerContext context = new LogViewerContext(connectionString))
            {
                DateTime endTime = DateTime.Now;
                DateTime startTime = endTime.Add(Configuration.StartTimeAgo);


                // The start is exclusive and the end inclusive; only the start times are pulled
                // into memory for grouping.
                List<DateTime> strategyStartTimes = context.Strategies
                    .Where(x => x.StartTime > startTime && x.StartTime <= endTime)
                    .Select(x => x.StartTime)
                    .ToList();

                // Example: minus one day is 1440 minutes, giving 144 slots.
                int totalInterval10MinPeriods = (int)Math.Abs(Configuration.StartTimeAgo.TotalMinutes) / 10;

                // Floors to the slot boundary and drops the seconds so the value matches the group
                // keys; 13:47:23 becomes 13:40:00, and that first slot holds only starts after
                // 13:47:23.
                startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, (startTime.Minute / 10) * 10, 0);
                Dictionary<DateTime, int> groupedByInterval = strategyStartTimes
                    .GroupBy(a => new DateTime(a.Year, a.Month, a.Day, a.Hour, (a.Minute / 10) * 10, 0)) 
                    .ToDictionary(g => g.Key, g => g.Count()); 

                int totalPeriodsMeetingThreshold = 0;
                // With 144 slots from 13:40, the last slot checked begins at 13:30 today, so the
                // slot that holds the current time is not counted.
                for (int i = 0; i < totalInterval10MinPeriods; i++)
                {
                    DateTime intervalStart = startTime.AddMinutes(i * 10);
                    if (groupedByInterval.TryGetValue(intervalStart, out int count))
                    {
                        // Equivalent to count >= Operators. With Operators at 0 the quotient is
                        // infinity, so every slot with a start passes. Slots with no starts are
                        // never tested.
                        if ((double)count / Configuration.Operators >= 1.0)
                        {
                            totalPeriodsMeetingThreshold++;
                        }
                    }
                }

                // Example: 36 of 144 slots gives 25, which is shown as 25.0%.
                double percentageMeetingThreshold = ((double)totalPeriodsMeetingThreshold / totalInterval10MinPeriods) * 100;

                _value = $"{percentageMeetingThreshold:0.0}%";
                RaisePropertyChanged(nameof(Value));
                RaisePropertyChanged(nameof(SystemName));
            }
        }
    }
}
