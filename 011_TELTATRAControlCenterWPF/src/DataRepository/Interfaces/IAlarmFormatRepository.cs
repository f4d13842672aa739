/*
 * Repository of AlarmFormat models; it adds nothing to IBaseRepository.
 */
using TELTATRA.ControlCenter.WPF.DataRepository.Models;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Interfaces
{
    public interface IAlarmFormatRepository : IBaseRepository<AlarmFormat>
    {
    }
}
