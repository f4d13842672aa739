/*
 * Holds one spoken announcement for an alarm broadcast under an announcement condition. Play
 * formats the alarm text and speaks the condition's prefix and then that text. Unless the
 * announcement is expired or has no repeat interval, Play then starts a one-shot timer. When the
 * timer fires, IsPlayed is cleared and Repeat is raised so the owner can play it again. One lock
 * guards the flags and the timer against concurrent Play, timer and Dispose calls.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using TELTATRA.ControlCenter.WPF.AlarmSubscription;
using TELTATRA.ControlCenter.WPF.Announcer.Enum;
using TELTATRA.ControlCenter.WPF.Announcer.Runtime.Interfaces;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using Timer = System.Timers.Timer;

namespace TELTATRA.ControlCenter.WPF.Announcer.Runtime.Models
{
    public class Announcement : IAnnouncement, IDisposable
    {
        private readonly object _lock = new object();
        private bool _isNew = true;
        private readonly Broadcast _broadcast;
        private readonly DataRepository.Models.AnnouncementCondition _condition;
        private bool _isExpired;
        private bool _isPlayed;
        private Timer _repeatTimer = new Timer();
        private bool _isDisposed;

        public event EventHandler Repeat;

        /// <summary>
        /// These default to shared singletons and a new logger, and are settable so other
        /// implementations can be assigned before Play.
        /// </summary>
        public IAudioManager AudioManager { get; set; } = Managers.AudioManager.Singleton;
        public IAlarmFormatter AlarmFormatter { get; set; } = Managers.AlarmFormatManager.Singleton;
        public ILogger Logger { get; set; } = new RuntimeLogger();

        public Announcement(DataRepository.Models.AnnouncementCondition condition, Broadcast broadcast)
        {
            _condition = condition;
            _broadcast = broadcast;

            // AutoReset is off, so each Play schedules at most one Repeat; the cycle goes on only
            // if a Repeat handler plays again.
            _repeatTimer.AutoReset = false;
            _repeatTimer.Elapsed += HandleRepeatTimerElapsed;
            
            var interval = condition.RepeatInterval.TotalMilliseconds;

            // Timer.Interval rejects zero, negative values and values above Int32.MaxValue, so
            // only values in that range are assigned; for example, 30 seconds becomes 30000.
            if (interval > 0 && interval <= int.MaxValue)
            {
                _repeatTimer.Interval = interval;
            }
        }

        public Broadcast Broadcast
        {
            get
            {
                lock (_lock)
                {
                    return _broadcast;
                }
            }
        }

        public bool IsNew
        {
            get
            {
                lock (_lock)
                {
                    return _isNew;
                }
            }
            private set
            {
                lock (_lock)
                {
                    _isNew = value;
                }
            }
        }

        public bool IsPlayed
        {
            get
            {
                lock (_lock)
                {
                    return _isPlayed;
                }
            }
            set
            {
                lock (_lock)
                {
                    _isPlayed = value;
                }
            }
        }

        public bool IsExpired
        {
            get
            {
                lock (_lock)
                {
                    return _isExpired;
                }
            }
            set
            {
                lock (_lock)
                {
                    _isExpired = value;
                }
            }
        }

        public Guid SubscriptionStrategyId => _condition.StrategyId;

        public async Task Play()
        {
            // The flags are set before anything is awaited, so the announcement counts as played
            // and no longer new even if formatting or audio fails.
            IsPlayed = true;
            IsNew = false;

            try
            {
                var audioText = AlarmFormatter.FormatAlarm(Broadcast.AlarmEvent, _condition);
                
                Logger.Log(LogType.Debug, 0, $"Playing alarm: {Broadcast.AlarmEvent.AlarmLifetimeId}");
                
                await AudioManager.PlayAudio(_condition.MessagePrefix, _condition.MessagePrefixType);
                await AudioManager.PlayAudio(audioText, AudioType.TextToSpeech);

                // This is checked after speaking, so an announcement that expired during playback
                // schedules no repeat.
                if (IsExpired || _condition.RepeatInterval == TimeSpan.Zero)
                {
                    return;
                }

                lock (_lock)
                {
                    // Dispose may run while audio plays; this check under the same lock keeps
                    // Start off a disposed or null timer.
                    if (_isDisposed)
                    {
                        return;
                    }

                    _repeatTimer.Start();
                }
            }
            catch (Exception e)
            {
                // The exception is logged here and does not propagate to the awaiting caller.
                Logger.LogException(e, message: $"Error while playing alarm {Broadcast.AlarmEvent.AlarmLifetimeId}");
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. IsPlayed is cleared before subscribers are notified, so
        /// they see the announcement as due again.
        /// </summary>
        private void HandleRepeatTimerElapsed(object sender, ElapsedEventArgs e)
        {
            IsPlayed = false;
            OnRepeat();
        }

        private void OnRepeat()
        {
            Repeat?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// A second call finds the timer null and does nothing further.
        /// </summary>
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
