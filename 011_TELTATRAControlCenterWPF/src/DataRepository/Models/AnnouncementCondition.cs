/*
 * Links a dispatcher id to a strategy id and holds a message prefix, the prefix's audio type and a
 * repeat interval. It reports strategy validation errors through INotifyDataErrorInfo. The two
 * error flags are set from outside and are not stored in LiteDB. Changing either flag raises
 * ErrorsChanged for StrategyId, and GetErrors then builds the messages from both flags. IsTts and
 * IsWav are derived views of MessagePrefixType, and RepeatInterval moves values between 0 and 5
 * minutes to off or to 5.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using LiteDB;
using System.Speech.Synthesis;
using TELTATRA.ControlCenter.WPF.Announcer.Enum;
using TELTATRA.ControlCenter.WPF.Resources;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Models
{
    public class AnnouncementCondition : BaseModel, INotifyDataErrorInfo
    {
        private Guid _dispatcherId;
        private Guid _strategyId;
        private AudioType _messagePrefixType;
        private string _messagePrefix;
        private TimeSpan _repeatInterval;

        private bool _isStrategyDuplicated;
        private bool _isStrategyIdNotFound;

        public Guid DispatcherId 
        { 
            get => _dispatcherId; 
            set => SetField(ref _dispatcherId, value);
        }

        public Guid StrategyId
        {
            get => _strategyId;
            set => SetField(ref _strategyId, value);
        }

        public AudioType MessagePrefixType
        {
            get => _messagePrefixType;
            set
            {
                // The old prefix belonged to the previous audio type, so it is cleared instead of
                // carried over. IsTts and IsWav are derived from this type and need their own
                // change notifications.
                if (!SetField(ref _messagePrefixType, value)) 
                    return;
                
                MessagePrefix = string.Empty;
                OnPropertyChanged(nameof(IsTts));
                OnPropertyChanged(nameof(IsWav));
            }
        }

        public string MessagePrefix 
        { 
            get => _messagePrefix; 
            set => SetField(ref _messagePrefix, value);
        }

        public TimeSpan RepeatInterval
        {
            get => _repeatInterval;
            set
            {
                var currentMinutes = _repeatInterval.TotalMinutes;
                var newMinutes = value.TotalMinutes;

                // Example: going from 15 to 3 minutes takes the first branch and turns the
                // interval off. Going from 0 to 3, or from 3 to 4, takes the second branch and
                // sets 5. Zero, values of 5 or more, and equal values pass through unchanged.
                if (currentMinutes > newMinutes && newMinutes > 0 && newMinutes < 5)
                {
                    // set value to off when decreasing below 5 minutes
                    value = TimeSpan.Zero;
                }
                else if (currentMinutes < newMinutes && newMinutes > 0 && newMinutes < 5)
                {
                    // set value to the 5 minute minimum when increasing from off
                    value = TimeSpan.FromMinutes(5);
                }

                SetField(ref _repeatInterval, value);
            }
        }

        [BsonIgnore]
        public bool IsStrategyDuplicated
        {
            get => _isStrategyDuplicated; 
            set
            {
                // A changed flag is reported under StrategyId, not under the flag's own name. That
                // is the property GetErrors answers for.
                if(!SetField(ref _isStrategyDuplicated, value, false))
                    return;

                OnErrorsChanged(nameof(StrategyId));
            }
        }

        [BsonIgnore]
        public bool IsStrategyIdNotFound
        {
            get => _isStrategyIdNotFound;
            set
            {
                if (!SetField(ref _isStrategyIdNotFound, value, false))
                    return;

                OnErrorsChanged(nameof(StrategyId));
            }
        }

        [BsonIgnore]
        public bool IsTts
        {
            // Assigning false is ignored, so clearing this flag leaves the type as it is. Only
            // setting IsWav to true moves it away.
            get => MessagePrefixType == AudioType.TextToSpeech;
            set
            {
                if (value) MessagePrefixType = AudioType.TextToSpeech;
            }
        }

        [BsonIgnore]
        public bool IsWav
        {
            get => MessagePrefixType == AudioType.WavFile;
            set
            {
                if (value) MessagePrefixType = AudioType.WavFile;
            }
        }

        /// <summary>
        /// Each new condition gets a fresh Guid and a 15-minute repeat. Coming from zero, 15 is not
        /// below 5, so the RepeatInterval setter keeps it unchanged.
        /// </summary>
        public AnnouncementCondition()
        {
            Id = Guid.NewGuid();
            RepeatInterval = TimeSpan.FromMinutes(15);
            MessagePrefix = string.Empty;
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        /// <summary>
        /// True when either flag is set. With both flags set, GetErrors returns two messages for
        /// StrategyId.
        /// </summary>
        [BsonIgnore] public bool HasErrors => IsStrategyDuplicated || IsStrategyIdNotFound;

        public IEnumerable GetErrors(string propertyName)
        {
            // StrategyId is the only property that can carry errors. Any other name gets null, and
            // StrategyId with no flag set gets an empty list.
            if (propertyName != nameof(StrategyId)) return null;

            var collection = new List<string>();
            if (IsStrategyDuplicated) collection.Add(ControlCenterStringResources.Error_StrategyDefinedOnce);
            if(IsStrategyIdNotFound) collection.Add(ControlCenterStringResources.Error_StrategyNotFound);

            return collection;
        }

        /// <summary>
        /// CallerMemberName would otherwise supply the calling setter's name, so both flag setters
        /// pass nameof(StrategyId) explicitly.
        /// </summary>
        private void OnErrorsChanged([CallerMemberName] string propertyName = null)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
    }
}
