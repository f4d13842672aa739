/*
 * Stores SayAs records through the shared base repository, in the "SayAs" collection.
 */
using TELTATRA.ControlCenter.WPF.DataRepository.Interfaces;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Repositories
{
    public class SayAsRepository : BaseRepository<SayAs>, ISayAsRepository
    {
        public override string ModelName { get; } = "SayAs";
    }
}
