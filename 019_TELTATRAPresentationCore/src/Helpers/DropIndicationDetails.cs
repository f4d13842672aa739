/*
 * Tracks drag-and-drop state for a view: the item being dragged, the item under the cursor, the
 * drop position and the drop index, raising property-changed notifications for the first three
 * whenever they change.
 */
using Telerik.Windows.Controls;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.PresentationCore.Helpers;

public class DropIndicationDetails<T> : ViewModelBase where T : class, IItemName, new()
{
    private object _currentDraggedItem;
    private DropPosition _currentDropPosition;

    private object _currentDraggedOverItem;

    public object CurrentDraggedOverItem
    {
        get { return _currentDraggedOverItem; }
        set
        {
            if (_currentDraggedOverItem == value) return;
            _currentDraggedOverItem = value;
            OnPropertyChanged(nameof(CurrentDraggedOverItem));
        }
    }

    public int DropIndex { get; set; }

    public DropPosition CurrentDropPosition
    {
        get { return _currentDropPosition; }
        set
        {
            if (_currentDropPosition == value) return;
            _currentDropPosition = value;
            OnPropertyChanged(nameof(CurrentDropPosition));
        }
    }

    public object CurrentDraggedItem
    {
        get { return _currentDraggedItem; }
        set
        {
            // The dragged item is stored as the value GetItemName returns for it, not as the
            // object, using a throwaway T; a value whose name equals the stored one, compared
            // ordinally, is ignored and raises no notification.
            var n = new T().GetItemName(value);
            if (_currentDraggedItem != null &&
                _currentDraggedItem.ToString()!.Equals(n, StringComparison.Ordinal)) return;
            _currentDraggedItem = n;
            OnPropertyChanged(nameof(CurrentDraggedItem));
        }
    }
}
