/*
 * Counts the alarm strategies in the log database that started within a look-back window before
 * now and exposes the count as Value. OnRefresh resolves the connection for the configured system,
 * runs the count, then raises changes for Value and the system name.
 */
using LiteDB;
using System;
using System.Data.Entity;
using System.Threading.Tasks;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;
using TELTATRA.Dispatcher.Log.Model;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.NewAlarms
{
    public class NewAlarmsWidgetViewModel : ConfiguredWidgetBase<NewAlarmsWidgetConfiguration>
    {
        public override string Name => ControlCenterStringResources.NewAlarmsWidgetName;
        public override string Description => ControlCenterStringResources.NewAlarmsWidgetDescription;
        public override WidgetSize Size => WidgetSize.OneByOne;
        public override Type UserControlType => typeof(NewAlarmsWidget);

        private int _value;
        [BsonIgnore]
        public int Value => _value;

        public override async Task OnRefresh()
        {
            string connectionString = GetConfiguration(Configuration.SystemName)?.LogConnectionString;
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new Exception("Connection String Is Invalid");
            }

            using (LogViewerContext context = new LogViewerContext(connectionString))
            {
                // Adding StartTimeAgo to now gives the window start, which lies in the past when
                // the span is negative.
                var startTime = DateTime.Now.Add(Configuration.StartTimeAgo);
                // There is no upper bound, so every start after the window start is counted, and
                // the count runs in the database.
                int count = await context.Strategies.CountAsync(x => x.StartTime > startTime);

                _value = count;
                RaisePropertyChanged(nameof(Value));
                RaisePropertyChanged(nameof(SystemName));
            }
        }
    }
}
