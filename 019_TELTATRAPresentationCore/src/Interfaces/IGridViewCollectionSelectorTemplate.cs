/*
 * A selector template whose list is a SearchableRadGridView, exposed with that concrete type.
 */
using System;
using TELTATRA.PresentationCore.Controls.CollectionSelector;

namespace TELTATRA.PresentationCore.Interfaces
{
    public interface IGridViewCollectionSelectorTemplate : ICollectionSelectorTemplate
    {
        SearchableRadGridView SearchableGridView { get; }
    }
}
