/*
 * Stores DashboardEdit models through the base repository, in the "DashboardEdit" collection.
 */
using TELTATRA.ControlCenter.WPF.DataRepository.Models;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Repositories
{
    public class DashboardRepository : BaseRepository<DashboardEdit>
    {
        public override string ModelName { get; } = "DashboardEdit";
    }
}
