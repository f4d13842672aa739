/*
 * Exposes the named elements of its XAML layout to the selector code through the
 * IGridViewCollectionSelectorTemplate properties; Selector and SearchableGridView both return the
 * same GridView element.
 */
using System.Windows.Media.Animation;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.StringResourceCore;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace TELTATRA.PresentationCore.Controls.CollectionSelector;

/// <summary>
/// Interaction logic for GridViewCollectionSelectorTemplate.xaml
/// </summary>
public partial class GridViewCollectionSelectorTemplate : UserControl, IGridViewCollectionSelectorTemplate
{
    /// <summary>
    /// The named elements are assigned while InitializeComponent loads the XAML.
    /// </summary>
    public GridViewCollectionSelectorTemplate() => InitializeComponent();
    
    public ISelector Selector => GridView;
    
    public Telerik.Windows.Controls.Label SearchLabelTemplate => SearchLabel;

    public RadWatermarkTextBox SearchBoxTemplate => SearchBox;
    
    /// <summary>
    /// FindResource throws if the key is missing; the "as" cast gives null if the resource is not a
    /// Storyboard.
    /// </summary>
    public Storyboard ExcessRefreshTooltipTemplate => GridResource.FindResource("GridExcessRefreshTooltip") as Storyboard;

    public ToolTip RefreshToolTipTemplate => RefreshToolTip;
    
    public Button RefreshButtonTemplate => RefreshButton;

    public SearchableRadGridView SearchableGridView => GridView;

    public RadBusyIndicator NavigationControlBusyTemplate => NavControlBusy;
}
