/*
 * Holds the list of say-as substitution items. When the whole list is replaced, the setter
 * detaches collection and item handlers from the old list before attaching them to the new one, so
 * no list stays wired after it is dropped.
 */
using System.Collections.ObjectModel;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Models;

public class SayAs : BaseModel
{
    private ObservableCollection<SayAsItem> _sayAsItems;

    public ObservableCollection<SayAsItem> SayAsItems
    {
        get => _sayAsItems;
        set
        {
            // Captured before SetField overwrites the field; without it the old list's handlers
            // could not be removed.
            var oldItems = _sayAsItems;
            // Only continues when SetField reports a change, so assigning the same list leaves the
            // wiring alone.
            if (!SetField(ref _sayAsItems, value))
            {
                return;
            }

            // Remove handler from old collection
            if (oldItems != null)
            {
                oldItems.CollectionChanged -= CollectionChanged;
                foreach (var item in oldItems)
                {
                    item.ModelChanged -= ConditionOnModelChanged;
                }
            }

            // Add handler to new collection
            if (_sayAsItems != null)
            {
                _sayAsItems.CollectionChanged += CollectionChanged;
                foreach (var item in _sayAsItems)
                {
                    item.ModelChanged += ConditionOnModelChanged;
                }
            }
        }
    }
}
