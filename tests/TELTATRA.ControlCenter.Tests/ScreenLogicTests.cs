/*
 * Calls the static calculations behind the dashboard widgets directly, with fixed alarm times, so
 * no database or Dispatcher is needed. Flood intervals are ten-minute buckets holding more alarms
 * than there are operators, and the averaging, top-ten and stale-window helpers are traced with
 * small worked inputs. The last test drives BaseViewModel through a small subclass to check how
 * dirtiness, validation errors, CanSave and SaveAsync affect each other, and which events they
 * raise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELTATRA.ControlCenter.WPF;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AlarmFloods;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AverageAlarmsPerHourDuringFlood;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.StaleAlarms;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.TopTenContributors;
using TELTATRA.Dispatcher.Log.Model;
using Xunit;

namespace TELTATRA.ControlCenter.Tests
{
    public class ScreenLogicTests
    {
        /// <summary>
        /// Fixed reference time; the alarm times below are minutes after it.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2024, 3, 1, 8, 0, 0);

        // 3 alarms at 08:0x, 1 at 08:1x, 2 at 08:2x
        private static readonly List<DateTime> StartTimes = new List<DateTime>
        {
            Start.AddMinutes(1), Start.AddMinutes(5), Start.AddMinutes(9), Start.AddMinutes(12), Start.AddMinutes(21), Start.AddMinutes(29)
        };

        [Fact]
        public void FloodBucketsCountTenMinuteIntervalsWithMoreAlarmsThanOperators()
        {
            var range = TimeSpan.FromMinutes(-60);
            // One operator: 08:0x with 3 alarms and 08:2x with 2 exceed it, giving 2; with two
            // operators only 08:0x does (1); with three, none does (0).
            Assert.Equal(2, AlarmFloodsViewModel.CountFloodIntervals(StartTimes, Start, range, 1));
            Assert.Equal(1, AlarmFloodsViewModel.CountFloodIntervals(StartTimes, Start, range, 2));
            Assert.Equal(0, AlarmFloodsViewModel.CountFloodIntervals(StartTimes, Start, range, 3));
        }

        [Fact]
        public void AverageDuringFloodSumsTheFloodIntervalsPerHour()
        {
            // two operators: only 08:0x (3 alarms) floods; 3 alarms over 2 hours
            Assert.Equal(1.5.ToString(), AverageAlarmsPerHourDuringFloodViewModel.AverageDuringFlood(StartTimes, Start, Start.AddHours(2), TimeSpan.FromHours(-2), 2));
        }

        [Fact]
        public void TopTenCountsStrategiesPerAlarmInTheWindowAndPadsToTen()
        {
            var pump = new Alarm { Id = Guid.NewGuid(), AlarmName = "pump", SourceName = "s" };
            var tank = new Alarm { Id = Guid.NewGuid(), AlarmName = "tank", SourceName = "s" };
            var strategies = new[]
            {
                new Strategy { AlarmId = pump.Id, StartTime = Start.AddMinutes(1) },
                new Strategy { AlarmId = pump.Id, StartTime = Start.AddMinutes(2) },
                new Strategy { AlarmId = tank.Id, StartTime = Start.AddMinutes(3) },
                new Strategy { AlarmId = tank.Id, StartTime = Start.AddHours(-2) }
            };

            // The tank strategy two hours before Start is outside the window from Start to one
            // hour later, so tank counts 1 and pump counts 2.
            var top = TopTenContributorsViewModel.TopTen(strategies.AsQueryable(), new[] { pump, tank }.AsQueryable(), Start, Start.AddHours(1));

            // Each entry reads "name count", and the eight missing places are filled with "--- 0"
            // to make ten.
            Assert.Equal(new[] { "pump 2", "tank 1" }.Concat(Enumerable.Repeat("--- 0", 8)), top);
        }

        [Fact]
        public void StaleWindowEndsNowAndStartsInThePast()
        {
            // The span is negative, so adding it to the end time gives a start seven days earlier.
            Assert.Equal(Start.AddDays(-7), StaleAlarmsViewModel.StartTime(Start, TimeSpan.FromDays(-7)));
        }

        /// <summary>
        /// Validation needs a non-empty Name, and a save that passes it counts itself and clears
        /// IsDirty.
        /// </summary>
        private class NamedModel : BaseViewModel
        {
            public string Name { get; set; }
            public int Saved { get; private set; }

            public override void ValidateModel()
            {
                Errors.Clear();
                if (string.IsNullOrEmpty(Name)) Errors.Add("Name can not be empty");
            }

            public override void Save()
            {
                ValidateModel();
                if (HasErrors) return;
                Saved++;
                IsDirty = false;
            }
        }

        [Fact]
        public async System.Threading.Tasks.Task BaseViewModelTracksDirtyValidationAndSave()
        {
            var model = new NamedModel();
            var dirty = new List<bool>();
            var changed = new List<string>();
            model.ModelDirty += (_, d) => dirty.Add(d);
            model.PropertyChanged += (_, e) => changed.Add(e.PropertyName);

            // Setting IsDirty raises ModelDirty(true), and CanSave holds until validation records
            // an error.
            model.IsDirty = true;
            Assert.True(model.CanSave);
            model.ValidateModel();
            Assert.True(model.HasErrors);
            Assert.False(model.CanSave);
            // Save validates again and returns early on the error, so Saved stays 0 and IsDirty
            // stays true.
            await model.SaveAsync();
            Assert.Equal(0, model.Saved);

            model.Name = "view";
            await model.SaveAsync();
            Assert.Equal(1, model.Saved);
            Assert.False(model.IsDirty);
            // Only two ModelDirty events: true when marked dirty and false after the successful
            // save.
            Assert.Equal(new[] { true, false }, dirty);
            Assert.Contains(nameof(BaseViewModel.CanSave), changed);
        }
    }
}
