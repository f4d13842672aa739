/*
 * Stores Subscription records through the shared base repository, in the "Subscription" LiteDB
 * collection.
 */
using TELTATRA.ControlCenter.WPF.DataRepository.Interfaces;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Repositories
{
    public class SubscriptionRepository : BaseRepository<Subscription>, ISubscriptionRepository
    {
        public override string ModelName { get; } = "Subscription";
    }
}
