/*
 * Wraps a notification tactic (name, description, repeat count, delays and a list of callouts) as
 * a bindable model, filled either empty or from a BasicTacticDto. Setters raise property-change
 * notifications, and Repeats also refreshes the derived ShowRepeatDelay flag. Initialize
 * subscribes to the callout collection, registers a validator requiring at least one callout, and
 * refreshes each callout's dependent properties. Any add or remove on the subscribed collection
 * re-runs that validator.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using TELTATRA.BusinessCore.DTOs;
using TELTATRA.Dispatcher.Contracts.NotificationSettings;
using TELTATRA.OperatorWorkspace.Models;
using TELTATRA.OperatorWorkspace.Resources;

namespace TELTATRA.OperatorWorkspace.NotificationSettingService
{
    public class BasicTactic : NotificationSettingBase
    {
        /// <summary>
        /// The collection currently subscribed to, kept so its handler can be detached when
        /// CalloutList points to a new collection.
        /// </summary>
        private ObservableCollection<Callout> _currentCallOutList;
        private int _repeats;
        private TimeSpan _intitialDelay;
        private TimeSpan _repeatDelay;


        public Guid Id { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public int Version { get; set; }
        public string Description { get; set; }

        public int Repeats
        {
            get { return _repeats; }
            set
            {
                _repeats = value;
                RaisePropertyChanged(nameof(Repeats));
                // ShowRepeatDelay is derived from Repeats, so its notification is raised here too;
                // for example, going from 0 to 2 repeats flips it from false to true.
                RaisePropertyChanged(nameof(ShowRepeatDelay));
            }
        }

        public bool ShowRepeatDelay => Repeats > 0;

        public TimeSpan InitialDelay
        {
            get { return _intitialDelay; }
            set
            {
                _intitialDelay = value;
                RaisePropertyChanged(nameof(InitialDelay));
            }
        }

        public TimeSpan RepeatDelay
        {
            get { return _repeatDelay; }
            set
            {
                _repeatDelay = value;
                RaisePropertyChanged(nameof(RepeatDelay));
            }
        }

        /// <summary>
        /// Assigning a new collection raises no notification here; resubscription happens only
        /// through HandleChange.
        /// </summary>
        public ObservableCollection<Callout> CalloutList { get; set; } = new ObservableCollection<Callout>();

        public BasicTactic()
        {
            Initialize();
        }

        public BasicTactic(BasicTacticDto basicTacticDto)
        {
            Name = basicTacticDto.Name;
            Description = basicTacticDto.Description;
            Repeats = basicTacticDto.Repeats;
            InitialDelay = basicTacticDto.InitialDelay;
            RepeatDelay = basicTacticDto.RepeatDelay;
            Id = basicTacticDto.Id;
            CreatedDate = basicTacticDto.CreatedDate;
            LastModifiedDate = basicTacticDto.LastModifiedDate;
            Version = basicTacticDto.Version;

            // Callouts are added before Initialize attaches the handler, so these adds trigger no
            // validation.
            foreach (var calloutDto in basicTacticDto.CalloutList)
            {
                CalloutList.Add(Callout.FromCalloutDto(calloutDto));
            }

            Initialize();
        }

        /// <summary>
        /// The handler is attached before the validator is registered, and callouts are refreshed
        /// last.
        /// </summary>
        private void Initialize()
        {
            HandleCallOutListChanged();
            RegisterValidator(nameof(CalloutList), ValidateCallOutListLength);
            UpdateDependantProperties();
        }

        /// <summary>
        /// When given the CalloutList name, the subscription moves from the old collection to the
        /// current one.
        /// </summary>
        protected override void HandleChange(string propertyName)
        {
            if (propertyName == nameof(CalloutList))
            {
                HandleCallOutListChanged();
            }
        }

        public override void UpdateDependantProperties()
        {
            if (CalloutList == null)
            {
                return;
            }

            foreach (var resource in CalloutList)
            {
                resource.UpdateDependantProperties();
            }
        }

        /// <summary>
        /// A null or empty list yields an error with the "connections required" text; any callout
        /// at all yields null.
        /// </summary>
        public Error ValidateCallOutListLength()
        {
            if (CalloutList == null || !CalloutList.Any())
            {
                return new Error()
                {
                    Description = StringResources.Error_TacticConnectionsRequired
                };
            }

            return null;
        }

        private void HandleCallOutListChanged()
        {
            // Detaching first keeps a replaced collection from still triggering validation.
            if (_currentCallOutList != null)
            {
                _currentCallOutList.CollectionChanged -= OnCallOutListCollectionChanged;
            }
            _currentCallOutList = CalloutList;
            if (_currentCallOutList != null)
            {
                _currentCallOutList.CollectionChanged += OnCallOutListCollectionChanged;
            }
        }

        /// <summary>
        /// Every collection change, whether add, remove, replace, move or reset, re-validates
        /// CalloutList.
        /// </summary>
        private void OnCallOutListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Validate(nameof(CalloutList));
        }
    }
}
