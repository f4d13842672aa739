/*
 * Shows a multi-select grid of labels with Name and Description columns, where each label's Name
 * cell takes that label's background and foreground colours. The grid is always bound to one
 * internal collection, which SetCollection refills.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.PresentationCore.Controls.CollectionSelector;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.ViewModels;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Controls.Labels;

public class LabelCollectionSelector<TLabelView, TCollectionViewModel, TViewCollection> : GridViewCollectionSelector<TCollectionViewModel, TViewCollection>
    where TLabelView : ILabel
    where TCollectionViewModel : Win911CollectionViewModelBase<TCollectionViewModel, TViewCollection>, new()
    where TViewCollection : IWin911BusinessObjectCollection
{
    /// <summary>
    /// The same instance is used for the selector's lifetime; only its contents change.
    /// </summary>
    private readonly ObservableCollection<TLabelView> _collection = new ObservableCollection<TLabelView>();

    public LabelCollectionSelector() : base(true, true)
    {
        SetupGridView();
    }

    public void SetCollection(ObservableCollection<TLabelView> collection)
    {
        // Items are copied in, so later changes to the caller's collection do not reach the grid.
        _collection.Clear();

        foreach (TLabelView item in collection)
        {
            _collection.Add(item);
        }

        GridView.ItemsSource = _collection;

        // Cleared after the refill so rows selected earlier do not stay selected.
        GridView.SelectedItems.Clear();
    }

    public void SetupGridView()
    {
        GridView.ItemsSource = _collection;

        UpdateGridViewColumnsAndMode(GetColumns(), CollectionSelectorMode.MultipleSelect);

        GridView.CellLoaded += CellLoaded;
    }

    private static Collection<GridViewColumn> GetColumns()
    {
        return new Collection<GridViewColumn>
        {
            NewColumn("Name", StringResources.Label_Name, typeof(string)),
            NewColumn("Description", StringResources.Label_Description, typeof(string))
        };
    }


    private void CellLoaded(object? sender, CellEventArgs e)
    {
        // Only data cells of the Name column are coloured; header cells, other columns and rows
        // that are not a TLabelView are left alone.
        if (e.Cell is GridViewCell && e.Cell.Column.UniqueName == "Name")
        {
            if (e.Cell.DataContext is TLabelView item)
            {
                // Brushes are made for each cell from that row's own colour strings, so every
                // label shows its own colours.
                e.Cell.Background = new SolidColorBrush(ColorsConverter.GetColorFromString(item.BackgroundColor));
                e.Cell.Foreground = new SolidColorBrush(ColorsConverter.GetColorFromString(item.ForegroundColor));
            }
        }
    }
}
