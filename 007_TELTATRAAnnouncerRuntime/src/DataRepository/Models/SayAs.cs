/*
 * Holds a persisted list of SayAsItem entries in an observable collection. Whenever the list is
 * replaced, the setter moves the change-event subscriptions from the old collection to the new
 * one.
 */
using LiteDB;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
namespace TELTATRA.Announcer.Runtime.DataRepository.Models
{
    public class SayAs : BaseModel
    {
        private ObservableCollection<SayAsItem> _sayAsItems;

        public ObservableCollection<SayAsItem> SayAsItems
        {
            get => _sayAsItems;
            set
            {
                var currentValue = _sayAsItems;
                // SetField returns false when the value is unchanged. In that case the handlers
                // are left as they are, so nothing is unhooked or hooked twice.
                if (!SetField(ref _sayAsItems, value))
                {
                    return;
                }

                if (currentValue != null)
                {
                    currentValue.CollectionChanged -= CollectionChanged;
                    foreach (SayAsItem item in currentValue)
                    {
                        item.ModelChanged -= ConditionOnModelChanged;
                    }
                }

                if (_sayAsItems != null)
                {
                    _sayAsItems.CollectionChanged += CollectionChanged;
                    // A Reset is raised by hand so the CollectionChanged handler also processes
                    // the items already in the new collection, not only items added later.
                    CollectionChanged(_sayAsItems, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
        }
    }
}
