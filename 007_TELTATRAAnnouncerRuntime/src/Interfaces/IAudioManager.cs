/*
 * Contract for audio playback with separate runtime and UI settings. PlayUiAudio returns a
 * Playback result synchronously, while PlayAudio is awaited and takes a retry count that defaults
 * to one.
 */
namespace TELTATRA.ControlCenter.WPF.Announcer.Runtime.Interfaces
{
    using System;
    using TELTATRA.ControlCenter.WPF.Announcer.Enum;
    using TELTATRA.ControlCenter.WPF.DataRepository.Interfaces;
    using TELTATRA.ControlCenter.WPF.DataRepository.Models;
    using TELTATRA.ControlCenter.WPF.Announcer.Runtime.Models;
    using TELTATRA.BusinessCore.Interfaces;
    using System.Threading.Tasks;

    public interface IAudioManager
    {
        IAudioRepository AudioRepository { get; set; }
        /// <summary>
        /// RuntimeConfiguration is read-only through this contract, while UiConfiguration can be
        /// replaced.
        /// </summary>
        AudioSettings RuntimeConfiguration { get; }
        AudioSettings UiConfiguration { get; set; }
        ILogger Logger { get; set; }
        Playback PlayUiAudio(string data, AudioType audioType);
        Task PlayAudio(string data, AudioType audioType, int errorRetries = 1);
        void Stop(Guid id);
    }
}
