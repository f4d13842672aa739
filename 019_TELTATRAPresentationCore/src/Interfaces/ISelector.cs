using System;
using System.Collections;
using System.Windows;
using Telerik.Windows.Controls;

namespace TELTATRA.PresentationCore.Interfaces
{
    /// <summary>
    /// A list control a collection selector shows its items in (a grid or a combo box).
    /// </summary>
    public interface ISelector
    {
        event EventHandler<SelectionChangeEventArgs> SelectionChanged;
        event EventHandler<EventArgs> DataLoaded;
        event RoutedEventHandler Loaded;
        bool IsLoaded { get; }
        bool IsBusy { get; }
        IList Items { get; }
        IEnumerable ItemsSource { get; set; }
        IList SelectedItems { get; }
        object SelectedItem { get; set; }
        void UnselectAll();
    }
}
