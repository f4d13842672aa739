/*
 * A collection editor: a selector together with an edit area, placed at a display location and
 * switched between view and edit mode and between collapsed and expanded. It raises events when
 * the model is changing or has changed, on collapse and after the items are refreshed, and it
 * exposes its data context, navigation host and selector.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using TELTATRA.BusinessCore.EventArguments;
using TELTATRA.PresentationCore.Enumerations;

namespace TELTATRA.PresentationCore.Interfaces
{
    public interface ICollectionEditor
    {
        event EventHandler ModelChanging;
        event EventHandler<ModelEventArgs> ModelChanged;
        event EventHandler<EventArgs<bool>> Collapse;
        event EventHandler ItemsRefreshed;
        object DataContext { get; }
        DisplayLocationType DisplayType { get; }
        DisplayMode Mode { get; set; }
        bool IsCollapsed { get; set; }
        IChildDisplayProvider Navigation { get; set; }
        ICollectionSelector CollectionSelector { get; }
        void Refresh();
        Task ItemSaved();
        /// <summary>
        /// The bool result reports whether the item with this id was selected.
        /// </summary>
        bool TrySelectItem(Guid currentItemId);
        void ClearViewModel();
        void ResetViewModel();
        /// <summary>
        /// These handlers take the routed-event signature so they can be wired to buttons directly;
        /// deletion is asynchronous.
        /// </summary>
        void CopyButtonClick(object sender, RoutedEventArgs args);
        Task DeleteButtonClick(object sender, RoutedEventArgs args);
    }
}
