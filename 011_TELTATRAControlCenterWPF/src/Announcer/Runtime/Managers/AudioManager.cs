/*
 * Plays announcements, either text spoken through System.Speech or a WAV file, on a DirectSound
 * output chosen by device name, using settings held by this single shared instance. The public
 * play methods pass text and a settings snapshot to TryPlay. TryPlay retries Play, which builds an
 * AudioProvider and a player for each attempt and waits for the player's PlaybackStopped event.
 * While it plays, each player is kept in a dictionary keyed by playback id so Stop can reach it.
 * Runtime settings are reloaded whenever the audio repository raises ModelChanged, while the UI
 * settings are filled only once.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Microsoft.Extensions.DependencyInjection;
using NAudio.Wave;
using System.Speech.Synthesis;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.ControlCenter.WPF.Announcer.Enum;
using TELTATRA.ControlCenter.WPF.Announcer.Helpers;
using TELTATRA.ControlCenter.WPF.Announcer.Runtime.Interfaces;
using TELTATRA.ControlCenter.WPF.Announcer.Runtime.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Interfaces;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;

namespace TELTATRA.ControlCenter.WPF.Announcer.Runtime.Managers;

[ExcludeFromCodeCoverage]
public class AudioManager : IAudioManager
{
    private static readonly AudioManager Instance = new();
    /// <summary>
    /// Holds only the players currently playing, keyed by playback id. Play adds and removes them,
    /// TryPlay removes them again if an attempt fails, and Stop reads them.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, IWavePlayer> _playbacks = new();
    /// <summary>
    /// Guards only the swaps of the two settings references, not changes made inside an
    /// AudioSettings object.
    /// </summary>
    private readonly object _lock = new();
    private AudioSettings? _runtimeSettings;
    private AudioSettings? _uiSettings;

    public IAudioRepository AudioRepository { get; set; } = new AudioSettingsRepository();

    public AudioSettings? RuntimeConfiguration
    {
        get
        {
            lock (_lock)
            {
                return _runtimeSettings;
            }
        }
        private set
        {
            lock (_lock)
            {
                _runtimeSettings = value;
            }
        }
    }

    public AudioSettings? UiConfiguration
    {
        get
        {
            lock (_lock)
            {
                return _uiSettings;
            }
        }
        set
        {
            lock (_lock)
            {
                _uiSettings = value;
            }
        }
    }

    /// <summary>
    /// Maps DirectSound device GUID strings to their descriptions. Entries are added or updated but
    /// never removed, so devices seen earlier stay listed.
    /// </summary>
    public ConcurrentDictionary<string, string> AudioDevices { get; } = new();

    /// <summary>
    /// Reads the latency setting each time a player is created, falling back to 100 ms.
    /// </summary>
    public Func<Guid, IWavePlayer> PlayerFactory { get; set; } = deviceId => new DirectSoundOut(deviceId,
        App.ServiceHost.Services.GetService<IAppSettings>()!
            .TryGetValue<int>("AudioLatencyMilliseconds", 100));

    public Func<Stream, IWaveProvider> StreamWaveProviderFactory { get; set; } = stream =>
        new StreamMediaFoundationReader(stream);

    public ILogger Logger { get; set; } = new RuntimeLogger();

    public static AudioManager Singleton => Instance;

    private AudioManager()
    {
        // Subscribes before the first load, so later repository changes always trigger a reload.
        AudioRepository.ModelChanged += HandleAudioConfigurationChanged;
        LoadConfiguration();
    }

    /// <summary>
    /// Returns the id together with the task so the caller can pass the id to Stop. Plays with the
    /// UI settings, not the runtime ones.
    /// </summary>
    public Playback PlayUiAudio(string data, AudioType audioType)
    {
        var id = Guid.NewGuid();
        var task = TryPlay(data, UiConfiguration!, audioType, id);
        return new Playback(id, task);
    }

    public Task PlayAudio(string data, AudioType audioType, int errorRetries = 1) =>
        TryPlay(data, RuntimeConfiguration!, audioType, Guid.NewGuid(), errorRetries);

    public List<string> GetAvailableAudioVoices() => GetVoices();

    public List<string> GetAvailableAudioDevices() => GetAudioDevices();

    /// <summary>
    /// Unknown or finished ids are ignored. A player that reports stopping without an exception
    /// counts as a successful play in Play, so a stopped announcement is not retried.
    /// </summary>
    public void Stop(Guid id)
    {
        try
        {
            if (_playbacks.TryGetValue(id, out var playback)) playback.Stop();
        }
        catch (Exception e)
        {
            Logger.LogException(e, message: "Error stopping audio playback");
        }
    }

    /// <summary>
    /// Volume 100 is the synthesizer's maximum and rate 0 its normal speed. An empty device name
    /// makes GetPlayer pass Guid.Empty to the factory.
    /// </summary>
    public AudioSettings GetDefaultAudioSettings()
    {
        return new AudioSettings
        {
            SelectedVoiceName = GetAvailableAudioVoices().FirstOrDefault(),
            AudioDevice = string.Empty,
            Volume = 100,
            SpeakingRate = 0
        };
    }

    private async Task TryPlay(string data, AudioSettings settings, AudioType audioType, Guid playId,
        int errorRetries = 1)
    {
        // Blank text and missing settings return at once without any playback or retries.
        if (string.IsNullOrWhiteSpace(data)) return;

        if (settings is null)
        {
            Logger.Log(LogType.ERROR, message: $"Configuration not found in order to play: {data}");
            return;
        }

        Logger.Log(LogType.INFO, message: $"Playing: {data}");

        try
        {
            // Makes errorRetries + 1 attempts in total when playback reports an error. With the
            // default of 1: the first failure waits one second and drops the count to 0, and a
            // second failure ends the loop. Exceptions thrown by Play, for example for an unknown
            // device or voice, skip the retries and are only logged.
            while (true)
            {
                var retryPlay = errorRetries > 0;
                var retry = !await Play(data, audioType, settings, playId);
                if (!retry) break;
                if (!retryPlay) break;

                await Task.Delay(TimeSpan.FromSeconds(1));
                Logger.Log(LogType.WARN, message: $"Retrying to play: {data}");
                errorRetries--;
            }
        }
        catch (Exception e)
        {
            Logger.LogException(e, message: $"Error playing: {data}");
        }
        finally
        {
            // Removes the id here too, because Play only removes it after a playback that finished
            // normally.
            _playbacks.TryRemove(playId, out _);
        }
    }

    private async Task<bool> Play(string data, AudioType audioType, AudioSettings settings, Guid playId)
    {
        // Declared before the player, so the player is disposed first and stops reading before the
        // stream is closed.
        await using var audioProvider = GetAudioProvider(data, audioType, settings);
        using var player = GetPlayer(settings);
        var playbackCompletion = new TaskCompletionSource<bool>();
        player.PlaybackStopped += (_, args) =>
        {
            if (args.Exception is not null)
                Logger.LogException(args.Exception, message: $"Error playing text: {data}");
            playbackCompletion.TrySetResult(args.Exception is null);
        };
        player.Init(audioProvider.WaveProvider);
        // Registered before Play starts, so Stop can find the player for the whole playback.
        _playbacks.AddOrUpdate(playId, player, (id, old) => player);
        player.Play();
        // Completes when PlaybackStopped fires. The result is true only when the event carries no
        // exception.
        var played = await playbackCompletion.Task;
        _playbacks.TryRemove(playId, out _);
        return played;
    }

    private AudioProvider GetAudioProvider(string data, AudioType audioType, AudioSettings settings)
    {
        switch (audioType)
        {
            case AudioType.TextToSpeech:
                {
                    // The whole text is synthesized into memory before playback starts.
                    var stream = GetStream(data, settings);
                    return new AudioProvider(stream, StreamWaveProviderFactory(stream));
                }
            case AudioType.WavFile:
                {
                    // For WAV files the reader serves as both stream and wave provider, so
                    // disposing the provider closes the file.
                    var reader = new AudioFileReader(data);
                    return new AudioProvider(reader, reader);
                }
            default: throw new ArgumentOutOfRangeException(nameof(audioType), audioType, null);
        }
    }

    private Stream GetStream(string text, AudioSettings settings)
    {
        using var synthesizer = new SpeechSynthesizer();
        SetSettings(synthesizer, settings);
        // Symbols are replaced with words before the SSML is built for the selected voice.
        var ssml = TELTATRA.Core.WPF.Helpers.SsmlHelper.GetSsml(CleanupText(text), synthesizer.Voice);
        Logger.Log(level: LogType.INFO, message: $"SSML Text to announce {ssml}");
        var ms = new MemoryStream();
        synthesizer.SetOutputToWaveStream(ms);
        synthesizer.SpeakSsml(ssml);
        // Rewinds the stream, because the synthesizer leaves it positioned at its end.
        ms.Position = 0;
        return ms;
    }

    private string CleanupText(string text)
    {
        // Two-character operators must be replaced before single ones. Otherwise "a<=5" would
        // become "a is less than =5" rather than "a is less than or equal to 5".
        text = text.Replace("<=", " is less than or equal to ");
        text = text.Replace(">=", " is greater than or equal to ");
        text = text.Replace("<", " is less than ");
        text = text.Replace(">", " is greater than ");
        text = text.Replace("&", " and ");
        return text;
    }

    private IWavePlayer GetPlayer(AudioSettings settings)
    {
        var deviceId = Guid.Empty;
        if (!string.IsNullOrWhiteSpace(settings.AudioDevice))
        {
            var pid = GetPlayerId(settings.AudioDevice);
            if (pid == null) throw new Exception($"No audio device was found with name '{settings.AudioDevice}'");

            // Device ids stored in AudioDevices are GUID strings, so they parse back here.
            deviceId = Guid.Parse(pid);
        }

        return PlayerFactory(deviceId);
    }

    /// <summary>
    /// Matches by description and returns the first matching key. On a miss it enumerates the
    /// devices again and searches once more, without refreshing a second time.
    /// </summary>
    private string? GetPlayerId(string name, bool refreshList = true)
    {
        var id = AudioDevices
            .Where(audioDevice => audioDevice.Value == name)
            .Select(audioDevice => audioDevice.Key)
            .FirstOrDefault();

        if (id != null || !refreshList) return id;

        GetAudioDevices();
        return GetPlayerId(name, refreshList: false);
    }

    private void SetSettings(SpeechSynthesizer synthesizer, AudioSettings settings)
    {
        // Fills in an empty voice name with the first enabled installed voice. This writes the
        // name back into the settings object that was passed in.
        if (string.IsNullOrEmpty(settings.SelectedVoiceName))
        {
            var firstVoice = synthesizer.GetInstalledVoices().FirstOrDefault(o => o.Enabled);
            if (firstVoice is null) throw new Exception("No voices available to generate audio.");

            settings.SelectedVoiceName = firstVoice.VoiceInfo.Name;
        }

        synthesizer.SelectVoice(settings.SelectedVoiceName);
        synthesizer.Rate = settings.SpeakingRate;
        synthesizer.Volume = settings.Volume;
    }

    private void HandleAudioConfigurationChanged(object? sender, EventArgs e)
    {
        LoadConfiguration();
    }

    private void LoadConfiguration()
    {
        // Blocks on the repository call. The runtime settings are replaced on every reload and may
        // become null, which makes PlayAudio log an error and play nothing.
        RuntimeConfiguration = AudioRepository.GetDefault().Result;

        // Fills the UI settings only when they are null, so later reloads keep what the UI has
        // set.
        UiConfiguration ??= RuntimeConfiguration ?? GetDefaultAudioSettings();
    }

    private List<string> GetVoices()
    {
        using var synthesizer = new SpeechSynthesizer();
        var voices = synthesizer.GetInstalledVoices()
            .Where(voice => voice.Enabled)
            .Select(voice => voice.VoiceInfo.Name);
        var result = new List<string>();
        foreach (var voice in voices)
        {
            try
            {
                // Lists only voices that SelectVoice accepts. A voice that throws is silently left
                // out.
                synthesizer.SelectVoice(voice);
                result.Add(voice);
            }
            catch
            {
            }
        }

        return result;
    }

    private List<string> GetAudioDevices()
    {
        var devices = from deviceInfo in DirectSoundOut.Devices
                      where deviceInfo.Guid != Guid.Empty
                      let id = deviceInfo.Guid.ToString()
                      let deviceName = deviceInfo.Description
                      select (id, deviceName);

        foreach (var (id, deviceName) in devices)
            AudioDevices.AddOrUpdate(id, deviceName, (s, s1) => deviceName);

        return AudioDevices.Values.ToList();
    }

    /// <summary>
    /// Pairs the stream to be released with the wave provider given to the player. Disposal closes
    /// only the stream.
    /// </summary>
    protected class AudioProvider : IAsyncDisposable
    {
        public AudioProvider(Stream stream, IWaveProvider waveProvider)
        {
            Stream = stream;
            WaveProvider = waveProvider;
        }

        public Stream Stream { get; }
        public IWaveProvider WaveProvider { get; }

        public ValueTask DisposeAsync() { Stream.Dispose(); return default; }
    }
}
