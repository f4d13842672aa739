/*
 * Saves and reads AlarmFormat records through the shared base repository, in the "AlarmFormat"
 * LiteDB collection.
 */
using TELTATRA.ControlCenter.WPF.DataRepository.Interfaces;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Repositories
{
    public class AlarmFormatRepository : BaseRepository<AlarmFormat>, IAlarmFormatRepository
    {
        public override string ModelName { get; } = "AlarmFormat";
    }
}
