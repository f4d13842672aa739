/*
 * Keeps a persisted set of AnnouncementCondition objects and calls OnModelChanged whenever the
 * collection or any condition inside it changes. The setter and the CollectionChanged handler both
 * move ModelChanged subscriptions as items come and go. _subscribedConditions holds a snapshot of
 * the last known items, so a Reset, which carries no OldItems, can still unhook the removed ones.
 * IsAnnouncementConditionsEmpty is recomputed on each read and announced by name after every
 * change.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace TELTATRA.Announcer.Runtime.DataRepository.Models
{
    public class Subscription : BaseModel
    {
        private ObservableCollection<AnnouncementCondition> _announcementConditions;

        /// <summary>
        /// Snapshot of the items last seen in the collection. A Reset event reports no OldItems, so
        /// this list is the only way to unhook handlers from items that were cleared.
        /// </summary>
        private List<AnnouncementCondition> _subscribedConditions = new List<AnnouncementCondition>();

        public ObservableCollection<AnnouncementCondition> AnnouncementConditions
        {
            get => _announcementConditions;
            set
            {
                var currentValue = _announcementConditions;
                if (!SetField(ref _announcementConditions, value))
                {
                    return;
                }

                if (currentValue != null)
                {
                    currentValue.CollectionChanged -= AnnouncementConditionsCollectionChanged;
                    foreach (AnnouncementCondition item in currentValue)
                    {
                        item.ModelChanged -= AnnouncementConditionModelChanged;
                    }
                }

                if (_announcementConditions != null)
                {
                    _announcementConditions.CollectionChanged += AnnouncementConditionsCollectionChanged;
                    foreach (AnnouncementCondition item in _announcementConditions)
                    {
                        item.ModelChanged += AnnouncementConditionModelChanged;
                    }
                }

                // Refresh the snapshot to match the new collection, or make it empty when the
                // value is null, so a later Reset unhooks the right items. The setter only
                // announces IsAnnouncementConditionsEmpty and does not call OnModelChanged.
                _subscribedConditions = _announcementConditions?.ToList() ?? new List<AnnouncementCondition>();
                OnPropertyChanged("IsAnnouncementConditionsEmpty");
            }
        }

        [BsonIgnore]
        public bool IsAnnouncementConditionsEmpty => this.AnnouncementConditions == null || this.AnnouncementConditions.Count == 0;

        public Subscription()
        {
            // The constructor goes through the setter, so even a fresh instance has its
            // CollectionChanged handler attached.
            this.AnnouncementConditions = new ObservableCollection<AnnouncementCondition>();
        }

        private void AnnouncementConditionsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems.Cast<AnnouncementCondition>())
                {
                    item.ModelChanged -= this.AnnouncementConditionModelChanged;
                }
            }

            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems.Cast<AnnouncementCondition>())
                {
                    item.ModelChanged += this.AnnouncementConditionModelChanged;
                }
            }

            var conditions = (ObservableCollection<AnnouncementCondition>)sender;
            // Example: Clear() on a collection of two conditions raises Reset with neither
            // OldItems nor NewItems. The snapshot still holds both conditions, so their handlers
            // are removed here, and the now-empty collection adds nothing back.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (var item in _subscribedConditions)
                {
                    item.ModelChanged -= this.AnnouncementConditionModelChanged;
                }

                foreach (var item in conditions)
                {
                    item.ModelChanged += this.AnnouncementConditionModelChanged;
                }
            }

            // The snapshot is refreshed after each collection change, so the next Reset works from
            // the current items.
            _subscribedConditions = conditions.ToList();

            OnModelChanged();
            OnPropertyChanged("IsAnnouncementConditionsEmpty");
        }

        /// <summary>
        /// An edit inside any single condition is reported as a change of the whole subscription.
        /// </summary>
        private void AnnouncementConditionModelChanged(object sender, EventArgs e)
        {
            OnModelChanged();
        }
    }
}
