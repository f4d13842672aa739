/*
 * Stores ConfigurationEdit models through the base repository, under the collection name
 * "Configuration", not the type name.
 */
using TELTATRA.ControlCenter.WPF.DataRepository.Interfaces;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Repositories
{
    public class ConfigurationRepository : BaseRepository<ConfigurationEdit>, IConfigurationRepository
    {
        public override string ModelName { get; } = "Configuration";
    }
}
