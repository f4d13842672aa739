namespace TELTATRA.PresentationCore.Interfaces
{
    /// <summary>
    /// How a collection selector lets its items be selected. Grid, SelectorView, Selector and Edit are the names the
    /// navigation editors use for a single selection.
    /// </summary>
    public enum CollectionSelectorMode
    {
        View,
        Select,
        MultipleSelect,
        NoSelection,
        Grid = Select,
        SelectorView = Select,
        Selector = Select,
        Edit = Select
    }
}
