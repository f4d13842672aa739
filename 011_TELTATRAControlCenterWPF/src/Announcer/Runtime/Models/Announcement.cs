/*
 * One queued announcement: plays the condition's prefix (spoken text or a WAV file) and then the
 * alarm's text from the alarm formatter, and after RepeatInterval raises Repeat so the queue plays
 * it again.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.ControlCenter.WPF.AlarmSubscription;
using TELTATRA.ControlCenter.WPF.Announcer.Enum;
using TELTATRA.ControlCenter.WPF.Announcer.Runtime.Interfaces;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using Timer = System.Timers.Timer;

namespace TELTATRA.ControlCenter.WPF.Announcer.Runtime.Models
{
    public class Announcement : IAnnouncement
    {
        private readonly object _lock = new object();
        private readonly AnnouncementCondition _condition;
        private bool _isNew = true;
        private bool _isExpired;
        private bool _isPlayed;
        private Timer _repeatTimer = new Timer();
        private bool _isDisposed;

        public event EventHandler Repeat;

        public IAudioManager AudioManager { get; set; } = Managers.AudioManager.Singleton;
        public IAlarmFormatter AlarmFormatter { get; set; } = Managers.AlarmFormatManager.Singleton;
        public ILogger Logger { get; set; } = new RuntimeLogger();

        public Announcement(AnnouncementCondition condition, Broadcast broadcast)
        {
            _condition = condition;
            Broadcast = broadcast;

            _repeatTimer.AutoReset = false;
            _repeatTimer.Elapsed += HandleRepeatTimerElapsed;

            var interval = condition.RepeatInterval.TotalMilliseconds;
            if (interval > 0 && interval <= int.MaxValue)
            {
                _repeatTimer.Interval = interval;
            }
        }

        public Broadcast Broadcast { get; }

        public bool IsNew
        {
            get { lock (_lock) return _isNew; }
            private set { lock (_lock) _isNew = value; }
        }

        public bool IsPlayed
        {
            get { lock (_lock) return _isPlayed; }
            set { lock (_lock) _isPlayed = value; }
        }

        public bool IsExpired
        {
            get { lock (_lock) return _isExpired; }
            set { lock (_lock) _isExpired = value; }
        }

        public Guid SubscriptionStrategyId => _condition.StrategyId;

        public async Task Play()
        {
            IsPlayed = true;
            IsNew = false;

            try
            {
                Logger.Log(LogType.Debug, 0, $"Playing alarm: {Broadcast.AlarmEvent.AlarmLifetimeId}");

                await AudioManager.PlayAudio(_condition.MessagePrefix, _condition.MessagePrefixType);
                await AudioManager.PlayAudio(AlarmFormatter.FormatAlarm(Broadcast.AlarmEvent, _condition), AudioType.TextToSpeech);

                if (IsExpired || _condition.RepeatInterval == TimeSpan.Zero)
                {
                    return;
                }

                lock (_lock)
                {
                    if (_isDisposed)
                    {
                        return;
                    }

                    _repeatTimer.Start();
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e, message: $"Error while playing alarm {Broadcast.AlarmEvent.AlarmLifetimeId}");
            }
        }

        private void HandleRepeatTimerElapsed(object sender, ElapsedEventArgs e)
        {
            IsPlayed = false;
            Repeat?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            try
            {
                lock (_lock)
                {
                    _isDisposed = true;
                    _repeatTimer?.Stop();
                    _repeatTimer?.Dispose();
                    _repeatTimer = null;
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }
    }
}
