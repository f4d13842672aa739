using Telerik.Windows.Controls;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.PresentationCore.Controls.CollectionSelector;

/// <summary>
/// Interaction logic for ComboBoxCollectionSelectorTemplate.xaml
/// </summary>
public partial class ComboBoxCollectionSelectorTemplate : IComboBoxCollectionSelectorTemplate
{
    /// <summary>
    /// Complex constructor for resolver operations.
    /// </summary>
    public ComboBoxCollectionSelectorTemplate()
        : base()
    {
        InitializeComponent();
    }

    #region IComboBoxCollectionSelectorTemplate

    /// <summary>
    /// Internal interface selector.
    /// </summary>
    public Interfaces.ISelector Selector => SelectionComboBox;

    /// <summary>
    /// Searchbox label.
    /// </summary>
    public Label SearchLabelTemplate => SearchLabel;

    /// <summary>
    /// Searchbox.
    /// </summary>
    public RadWatermarkTextBox SearchBoxTemplate => SearchBox;

    /// <summary>
    /// Storyboard for the excess refresh tooltip.
    /// </summary>
    public System.Windows.Media.Animation.Storyboard ExcessRefreshTooltipTemplate => GridResource.FindResource("ExcessRefreshTooltip") as System.Windows.Media.Animation.Storyboard;

    /// <summary>
    /// Refresh toolTip.
    /// </summary>
    public System.Windows.Controls.ToolTip RefreshToolTipTemplate => RefreshToolTip;

    /// <summary>
    /// Refresh button.
    /// </summary>
    public System.Windows.Controls.Button RefreshButtonTemplate => RefreshButton;

    /// <summary>
    /// Selection label.
    /// </summary>
    public Label SelectorLabel => SelectionLabel;

    /// <summary>
    /// Seleciton combobox.
    /// </summary>
    public Telerik.Windows.Controls.RadComboBox SelectorComboBox => SelectionComboBox;

    /// <summary>
    /// Navigation control busy.
    /// </summary>
    public RadBusyIndicator NavigationControlBusyTemplate => NavControlBusy;

    #endregion
}
