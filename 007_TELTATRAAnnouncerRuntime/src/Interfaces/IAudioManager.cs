namespace TELTATRA.Announcer.Runtime.Interfaces
{
    using System;
    using TELTATRA.Announcer.Runtime.DataRepository.Models;
    using TELTATRA.Announcer.Runtime.Models;
    using TELTATRA.Core.WPF.Contracts;
    using System.Threading.Tasks;

    public interface IAudioManager
    {
        IAudioRepository AudioRepository { get; set; }
        AudioSettings RuntimeConfiguration { get; }
        AudioSettings UiConfiguration { get; set; }
        ILogger Logger { get; set; }
        Playback PlayUiAudio(string text);
        Task PlayAudio(string text);
        void Stop(Guid id);
    }
}
