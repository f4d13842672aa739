/*
 * Shows how many alarm strategies started since a configured date had their alarm state flip back
 * and forth across three consecutive events. OnRefresh resolves the log database connection for
 * the configured system and runs one SQL batch that writes its count into an output parameter. It
 * then stores the count and raises change notifications for the count, the date-range caption and
 * the system name. FormattedDateRange is rebuilt on each read from the configured start date and
 * today's date.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.Resources;
using TELTATRA.Dispatcher.Log.Model;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.ChatteringFleetingAlarmsPerPeriod
{
    public class ChatteringFleetingAlarmsPerPeriodViewModel : ConfiguredWidgetBase<ChatteringFleetingAlarmsPerPeriodWidgetConfiguration>
    {
        private const string SQL = @"
DECLARE @IntervalEnd datetime = GETDATE();

Set @TotalChatteringAlarms = 

( SELECT COUNT(DISTINCT t.Id)
FROM (
    SELECT s.Id,
        FIRST_VALUE(a.State) OVER (PARTITION BY a.StrategyId ORDER BY a.EventDateTime ROWS BETWEEN CURRENT ROW AND CURRENT ROW) AS FirstState,
        FIRST_VALUE(a.State) OVER (PARTITION BY a.StrategyId ORDER BY a.EventDateTime ROWS BETWEEN 1 FOLLOWING AND 1 FOLLOWING) AS SecondState,
        FIRST_VALUE(a.State) OVER (PARTITION BY a.StrategyId ORDER BY a.EventDateTime ROWS BETWEEN 2 FOLLOWING AND 2 FOLLOWING) AS ThirdState
    FROM Strategies s
    JOIN AlarmStates a ON s.Id = a.StrategyId
    WHERE s.StartTime >= @IntervalStart AND s.StartTime <= @IntervalEnd
) t
WHERE (FirstState = 1 AND SecondState = 3 AND ThirdState = 1) OR
      (FirstState = 3 AND SecondState = 1 AND ThirdState = 3) )
";
        private DateTime? _formattedDateRange;
        private int _totalChatteringAlarms;

        public override string Name => ControlCenterStringResources.Label_ChatteringFleetingAlarmsPerPeriod;
        public override string Description => ControlCenterStringResources.Label_ChatteringFleetingAlarmsPerPeriodDesc;
        public override WidgetSize Size => WidgetSize.OneByOne;
        public override Type UserControlType => typeof(ChatteringFleetingAlarmsPerPeriodWidget);

        /// <summary>
        /// Gives the start date alone when it is today, and otherwise the start date and today's
        /// date joined by a dash.
        /// </summary>
        public string FormattedDateRange
        {
            get {
                DateTime endDate = DateTime.Now;

                string formattedDateRange = this.Configuration.StartDate.ToShortDateString();
                if (endDate.Date != Configuration.StartDate.Date)
                {
                    formattedDateRange += " - " + DateTime.Now.ToShortDateString();
                }
                return formattedDateRange;
            }
        }
        public int TotalChatteringAlarms
        {
            get => _totalChatteringAlarms;

            set
            {
                _totalChatteringAlarms = value;
                RaisePropertyChanged(nameof(TotalChatteringAlarms));
            }
        }

        public override async Task OnRefresh()
        {
            string connectionString = GetConfiguration(this.Configuration.SystemName)?.LogConnectionString;
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new Exception("Connection String Is Invalid");
            }

            using (LogViewerContext context = new LogViewerContext(connectionString))
            {
                var parameterOutput = new SqlParameter
                {
                    ParameterName = "TotalChatteringAlarms",
                    DbType = DbType.Int32,
                    Direction = ParameterDirection.Output
                };

                // Only the date part is sent, so the window starts at midnight of the configured
                // start day.
                var parameterInput = new SqlParameter
                {
                    ParameterName = "IntervalStart",
                    DbType = DbType.DateTime,
                    Direction = ParameterDirection.Input,
                    Value = Configuration.StartDate.Date
                };

                context.Database.ExecuteSqlCommand(SQL, parameterInput, parameterOutput);

                // The output parameter holds the count once the command completes; the field is
                // written directly and the notification is raised below.
                _totalChatteringAlarms = (int) parameterOutput.Value;

                RaisePropertyChanged(nameof(TotalChatteringAlarms));
                RaisePropertyChanged(nameof(FormattedDateRange));
                RaisePropertyChanged(nameof(SystemName));
            }
        }
    }
}
