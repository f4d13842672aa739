using System;
using System.Linq;
using TELTATRA.Dispatcher.Contracts.NotificationSettings;
using TELTATRA.OperatorWorkspace.Models;
using TELTATRA.OperatorWorkspace.Services;

namespace TELTATRA.OperatorWorkspace.NotificationSettingService
{
    public class Callout : NotificationSettingBase
    {
        public Guid ConnectionId { get; set; }
        public string ConnectionType { get; set; }
        public string ScheduleName { get; set; }
        public int Retries { get; set; }
        public TimeSpan DelayBetween { get; set; }
        public TimeSpan DelayAfter { get; set; }

        public static Callout FromCalloutDto(CalloutDto calloutDto)
        {
            return new Callout
            {
                ConnectionId = calloutDto.ConnectionId,
                ConnectionType = calloutDto.ConnectionType,
                Retries = calloutDto.Retries,
                DelayBetween = calloutDto.DelayBetween,
                DelayAfter = calloutDto.DelayAfter
            };
        }

        // Name and schedule come from the connection the call-out points at.
        public override void UpdateDependantProperties()
        {
            var connection = ConnectionsManager.Default.Cache.FirstOrDefault(c => c.Id == ConnectionId);
            if (connection == null)
            {
                return;
            }

            Name = connection.Name;
            ScheduleName = connection.ScheduleName;
        }
    }
}
