using System;
using System.Threading.Tasks;
using System.Timers;
using TELTATRA.Announcer.Runtime.Interfaces;
using TELTATRA.Announcer.Runtime.Managers;
using TELTATRA.Core.WPF.Contracts;
using TELTATRA.Core.WPF.Enumerations;
using TELTATRA.Core.WPF.Helpers;
using ILogger = TELTATRA.Core.WPF.Contracts.ILogger;

namespace TELTATRA.Announcer.Runtime.Models
{
    public class Announcement : IAnnouncement, IDisposable
    {
        private readonly object _lock = new object();
        private bool _isNew = true;
        private readonly AnnouncerBroadcast _broadcast;
        private readonly DataRepository.Models.AnnouncementCondition _condition;
        private bool _isExpired;
        private bool _isPlayed;
        private Timer _repeatTimer = new Timer();
        private bool _isDisposed;

        public event EventHandler Repeat;

        public IAudioManager AudioManager { get; set; } = TELTATRA.Announcer.Runtime.Managers.AudioManager.Singleton;
        public IAlarmFormatter AlarmFormatter { get; set; } = TELTATRA.Announcer.Runtime.Managers.AlarmFormatManager.Singleton;
        public ILogger Logger { get; set; } = new RuntimeLogger();

        public Announcement(DataRepository.Models.AnnouncementCondition condition, AnnouncerBroadcast broadcast)
        {
            _condition = condition;
            _broadcast = broadcast;

            _repeatTimer.AutoReset = false;
            _repeatTimer.Elapsed += HandleRepeatTimerElapsed;
            
            var interval = condition.RepeatInterval.TotalMilliseconds;

            if (interval > 0 && interval <= int.MaxValue)
            {
                _repeatTimer.Interval = interval;
            }
        }

        public AnnouncerBroadcast Broadcast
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
            IsPlayed = true;
            IsNew = false;

            try
            {
                var audioText = AlarmFormatter.FormatAlarm(Broadcast.AlarmEvent, _condition);
                
                Logger.Log(LogType.Debug, 0, $"Playing alarm: {Broadcast.AlarmEvent.AlarmLifetimeId}");
                
                await AudioManager.PlayAudio(audioText);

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
            OnRepeat();
        }

        private void OnRepeat()
        {
            Repeat?.Invoke(this, new EventArgs());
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
