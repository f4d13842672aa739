/*
 * Provides the left-docked layout of a format collection editor. Through explicit
 * ICollectionEditorTemplate members it hands its XAML-named buttons, busy indicators and
 * containers to the code that consumes the template. Its click handlers pass the user's choices on
 * to two delegates, which the consumer must assign before any button is clicked. ToggleAdMessage
 * shows or hides an overlay.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.Navigation.UI.WPF.Controls;

public partial class FormatCollectionEditorTemplateLeft : UserControl, ICollectionEditorTemplate
{
    public FormatCollectionEditorTemplateLeft()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Always reports LEFT for this template.
    /// </summary>
    public DisplayLocationType DisplayTypeTemplate => DisplayLocationType.LEFT;
    
    ContentPresenter ICollectionEditorTemplate.CollectionSelectorContainerTemplate => _collectionSelectorContainer;
    Grid ICollectionEditorTemplate.ToolbarTemplate => Toolbar;
    /// <summary>
    /// Not backed by a XAML element: every read builds and returns a new, distinct button.
    /// </summary>
    RadButton ICollectionEditorTemplate.AddButtonTemplate => new RadButton();
    RadButton ICollectionEditorTemplate.CopyButtonTemplate => CopyButton;
    RadButton ICollectionEditorTemplate.ImportButtonTemplate => ImportButton;
    RadButton ICollectionEditorTemplate.DeleteButtonTemplate => DeleteButton;
    RadButton ICollectionEditorTemplate.ConfigureButtonTemplate { get; } = null!;
    RadPathButton ICollectionEditorTemplate.Collapse => CollapseButton;
    RadBusyIndicator ICollectionEditorTemplate.LicenseBusyIndicatorTemplate => licenseBusyIndicator;
    RadBusyIndicator ICollectionEditorTemplate.UtilizerProviderBusyIndicatorTemplate => UtilizerProviderBusyIndicator;
    RadBusyIndicator ICollectionEditorTemplate.DeletionBusyIndicatorTemplate => DeletionBusyIndicator;
    FrameworkElement ICollectionEditorTemplate.ButtonsContainer => ButtonsContainer;

    /// <summary>
    /// Must be set before the XSLT or Simple buttons are clicked, because the handlers invoke it
    /// directly and an unassigned null delegate throws NullReferenceException.
    /// </summary>
    public FilterByFormatTypeDelegate FilterDelegate { get; set; } = null!;
    public AddModuleFormatDelegate AddModuleFilterDelegate { get; set; } = null!;

    void XsltBtn_OnClick(object sender, RoutedEventArgs e)
    {
        FilterDelegate(false);
    }
    void SimpleBtn_OnClick(object sender, RoutedEventArgs e)
    {
        FilterDelegate(true);
    }

    void AddNotifierFormat(object sender, RoutedEventArgs e)
    {
        // The delegate gets null when the sender is not a RadButton or its Tag is not a string.
        AddModuleFilterDelegate((sender as RadButton)?.Tag as string);
    }

    public void ToggleAdMessage(bool showAd)
    {
        // Collapsed rather than Hidden, so the overlay takes no layout space while it is off.
        AdOverlay.Visibility = showAd ? Visibility.Visible : Visibility.Collapsed;
    }
}
