using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.PresentationCore.Controls.CollectionSelector;

/// <summary>
/// A collection selector command with all controls shown.
/// </summary>
public class GridViewCollectionSelector<TCollectionViewModel, TCollection> : GridViewCollectionSelector<TCollectionViewModel, TCollection, GridViewCollectionSelectorTemplate>
    where TCollectionViewModel : class, IWin911CollectionViewModel<TCollection>
    where TCollection : IWin911BusinessObjectCollection
{
    /// <summary>
    /// Constructor
    /// </summary>
    public GridViewCollectionSelector(bool autoRefreshWhenLoaded = true, bool selectFirstItemWhenLoaded = true)
        : base(autoRefreshWhenLoaded, selectFirstItemWhenLoaded)
    {
    }
}
