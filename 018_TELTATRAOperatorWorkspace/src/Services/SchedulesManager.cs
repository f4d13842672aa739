using System.Collections.Generic;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DTOs;

namespace TELTATRA.OperatorWorkspace.Services
{
    public class SchedulesManager : CollectionManager<ScheduleDto>
    {
        public static SchedulesManager Default { get; } = new SchedulesManager();

        protected override async Task<IEnumerable<ScheduleDto>> Fetch()
        {
            return await Client.GetAsync(s => s.GetAllSchedule());
        }
    }
}
