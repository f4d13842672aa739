/*
 * Keeps a subscription's announcement conditions and turns any change in them into one
 * ModelChanged notification on the subscription. Replacing the list moves the handlers from the
 * old collection to the new one. Adding or removing items moves the per-item handlers through the
 * CollectionChanged callback. An edit inside any condition is forwarded by
 * AnnouncementConditionModelChanged. IsAnnouncementConditionsEmpty is derived rather than stored,
 * so it is raised by name whenever the list or its contents change.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using LiteDB;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Models;

public class Subscription : BaseModel
{
    #region " Properties "

    private ObservableCollection<AnnouncementCondition> _announcementConditions;

    public ObservableCollection<AnnouncementCondition> AnnouncementConditions
    {
        get => _announcementConditions;
        set
        {
            // Captured before SetField replaces the field, so the previous collection can still be
            // unhooked.
            var oldConditions = _announcementConditions;
            if (!SetField(ref _announcementConditions, value))
            {
                return;
            }

            // Remove old event handlers.
            if (oldConditions != null)
            {
                oldConditions.CollectionChanged -= AnnouncementConditionsCollectionChanged;
                foreach (var announcementCondition in oldConditions)
                {
                    announcementCondition.ModelChanged -= AnnouncementConditionModelChanged;
                }
            }

            // Attach new event handlers.
            if (_announcementConditions != null)
            {
                _announcementConditions.CollectionChanged += AnnouncementConditionsCollectionChanged;
                foreach (var announcementCondition in _announcementConditions)
                {
                    announcementCondition.ModelChanged += AnnouncementConditionModelChanged;
                }
            }

            // Raised by hand because the derived property has no setter. Null counts as empty, so
            // assigning null makes it true.
            OnPropertyChanged("IsAnnouncementConditionsEmpty");
        }
    }

    [BsonIgnore]
    public bool IsAnnouncementConditionsEmpty => AnnouncementConditions == null || AnnouncementConditions.Count == 0;

    #endregion

    public Subscription()
    {
        // Goes through the setter, so even the first empty collection is wired before any
        // condition is added.
        AnnouncementConditions = new ObservableCollection<AnnouncementCondition>();
    }

    private void AnnouncementConditionsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // OldItems is null on an add and NewItems is null on a remove. On a replace both are set,
        // so the outgoing item is unhooked and the incoming one is hooked.
        if (e.OldItems != null)
        {
            foreach (var item in e.OldItems.Cast<AnnouncementCondition>())
            {
                item.ModelChanged -= AnnouncementConditionModelChanged;
            }
        }

        if (e.NewItems != null)
        {
            foreach (var item in e.NewItems.Cast<AnnouncementCondition>())
            {
                item.ModelChanged += AnnouncementConditionModelChanged;
            }
        }

        // Propagate the event
        OnModelChanged();

        // Adds and removes change Count, so the empty flag is refreshed here as well as in the
        // setter.
        OnPropertyChanged("IsAnnouncementConditionsEmpty");
    }

    private void AnnouncementConditionModelChanged(object sender, System.EventArgs e)
    {
        // Propagate the event.
        OnModelChanged();
    }
}
