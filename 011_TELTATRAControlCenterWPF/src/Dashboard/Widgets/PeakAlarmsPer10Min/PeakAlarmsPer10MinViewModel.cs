/*
 * Finds the busiest ten-minute window of alarm starts since a configured date and shows its count
 * and time span. OnRefresh reads the log connection for SystemName and runs a T-SQL batch that
 * walks forward in ten-minute steps. It reads the peak back through output parameters and then
 * raises change notices for the bound properties.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;
using TELTATRA.Dispatcher.Log.Model;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.PeakAlarmsPer10Min
{
    public class PeakAlarmsPer10MinViewModel : ConfiguredWidgetBase<PeakAlarmsPer10MinWidgetConfiguration>
    {
        private DateTime? _10MinPeriodStart;
        private int _peakAlarmsPer10Min;

        private const string SQL = @"
DECLARE @IntervalEnd datetime = GetDate();  
 
DECLARE @CurrentIntervalStart datetime, @NextIntervalStart datetime, @MaxAlarmEndTimeInterval datetime;  
DECLARE @AlarmCount FLOAT = 0;  
DECLARE @perc as FLOAT

Set @MaxAlarmCount = 0;  
 
-- Set current interval start  
SET @CurrentIntervalStart = @IntervalStart;  
 
WHILE (@CurrentIntervalStart < @IntervalEnd)  
BEGIN  
    -- Calculate next interval start  
    SET @NextIntervalStart = DATEADD(MINUTE, 10, @CurrentIntervalStart);  
 
    -- Count alarms in current interval  
    SELECT @AlarmCount = COUNT(*)  
FROM Strategies  
    WHERE StartTime >= @CurrentIntervalStart AND StartTime < @NextIntervalStart; 
 
-- check if alarm count is above 10 
IF(@AlarmCount > @MaxAlarmCount)  
    BEGIN  
SET @MaxAlarmStartTimeInterval = @CurrentIntervalStart;
SET @MaxAlarmEndTimeInterval = @NextIntervalStart;
        SET @MaxAlarmCount = @AlarmCount;  
    END  
 
    -- Move to the next interval  
    SET @CurrentIntervalStart = @NextIntervalStart;  
END  
 
-- Return flood count  
SELECT @MaxAlarmCount AS PeakAlarmsPer10Min, @MaxAlarmStartTimeInterval AS StartTime, @MaxAlarmEndTimeInterval AS EndTime;";

        public override string Name => ControlCenterStringResources.Label_PeakAlarmsPer10Min;

        public override string Description => ControlCenterStringResources.Label_PeakAlarmsPer10MinDescription;

        public override WidgetSize Size => WidgetSize.OneByOne;

        public override Type UserControlType => typeof(PeakAlarmsPer10MinWidget);

        /// <summary>
        /// For a peak starting at 14:10 this gives the short date followed by 14:10-14:20. It is
        /// empty when no window had any alarms.
        /// </summary>
        public string Formatted10MinPeriodStart => this._10MinPeriodStart.HasValue ? $"{this._10MinPeriodStart.Value.ToShortDateString()} {this._10MinPeriodStart.Value.ToShortTimeString()}-{this._10MinPeriodStart.Value.AddMinutes(10).ToShortTimeString()}" : string.Empty;
        public int PeakAlarmsPer10Min { get => this._peakAlarmsPer10Min; set { this._peakAlarmsPer10Min = value; this.RaisePropertyChanged(nameof(PeakAlarmsPer10Min)); } }

        public override async Task OnRefresh()
        {
            // Throws before any database work when no log connection string is configured for
            // SystemName.
            var connectionString = this.GetConfiguration(SystemName)?.LogConnectionString;
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new Exception("Connection String Is Invalid");
            }
            using (var dataContext = new LogViewerContext(connectionString))
            {
                // These names match the undeclared variables in the batch, so these output
                // parameters supply @MaxAlarmCount and @MaxAlarmStartTimeInterval.
                var maxAlarmCountParam = new SqlParameter { ParameterName = "MaxAlarmCount", DbType = DbType.Int32, Direction = ParameterDirection.Output };
                var intervalInParam = new SqlParameter { ParameterName = "MaxAlarmStartTimeInterval", DbType = DbType.DateTime, Direction = ParameterDirection.Output };
                // Only the date part is sent, so the scan begins at midnight of the configured
                // day.
                var intervalInput = new SqlParameter { ParameterName = "IntervalStart", DbType = DbType.DateTime, Direction = ParameterDirection.Input, Value = this.Configuration.StartDate.Date };

                dataContext.Database.ExecuteSqlCommand(SQL, intervalInput, maxAlarmCountParam, intervalInParam);

                // The backing fields are set directly, so the change notices below are needed for
                // the view to update.
                this._peakAlarmsPer10Min = (int)maxAlarmCountParam.Value;
                // DBNull comes back when no window beat zero. It maps to null, which gives an
                // empty formatted period.
                this._10MinPeriodStart = intervalInParam.Value is System.DBNull ? null : (DateTime?)intervalInParam.Value;
                this.RaisePropertyChanged(nameof(PeakAlarmsPer10Min));
                this.RaisePropertyChanged(nameof(Formatted10MinPeriodStart));
                this.RaisePropertyChanged(nameof(SystemName));
            }
        }
    }
}
