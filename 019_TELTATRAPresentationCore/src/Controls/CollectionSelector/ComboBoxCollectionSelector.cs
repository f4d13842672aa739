using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.PresentationCore.Controls.CollectionSelector;

/// <summary>
/// A collection selector command with all controls shown.
/// </summary>
public class ComboBoxCollectionSelector<TCollectionViewModel, TCollection> : ComboBoxCollectionSelector<TCollectionViewModel, TCollection, ComboBoxCollectionSelectorTemplate>
    where TCollectionViewModel : class, IWin911CollectionViewModel<TCollection>
    where TCollection : IWin911BusinessObjectCollection
{
}

/// <summary>
/// A collection selector selector visualized with a RadComboBox.
/// </summary>
public class ComboBoxCollectionSelector<TCollectionViewModel, TCollection, TViewTemplate> : CollectionSelector<TCollectionViewModel, TCollection, TViewTemplate>
    where TCollectionViewModel : class, IWin911CollectionViewModel<TCollection>
    where TCollection : IWin911BusinessObjectCollection
    where TViewTemplate : IComboBoxCollectionSelectorTemplate, new()
{
    #region Properties

    /// <summary>
    /// The collection selector.
    /// </summary>
    public Telerik.Windows.Controls.RadComboBox SelectorComboBox => ContentControl.SelectorComboBox;

    /// <summary>
    /// The selector label.
    /// </summary>
    public Telerik.Windows.Controls.Label SelectorLabel => ContentControl.SelectorLabel;

    /// <summary>
    /// The selection mode. Use View for strict read-only mode.
    /// NOTE: comboboxes currently do not support a mode other than Select
    /// </summary>
    public override CollectionSelectorMode SelectionMode
    {
        get => CollectionSelectorMode.Select;
        set { }
    }

    /// <summary>
    /// Update the combobox's selection mode.
    /// </summary>
    protected override void UpdateSelectorSelectionMode()
    {
    }

    #endregion
}
