/*
 * Saves and reads AudioSettings records through the shared base repository, in the "AudioSettings"
 * LiteDB collection.
 */
using TELTATRA.ControlCenter.WPF.DataRepository.Interfaces;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Repositories
{
    public class AudioSettingsRepository : BaseRepository<AudioSettings>, IAudioRepository
    {
        public override string ModelName { get; } = "AudioSettings";
    }
}
