/*
 * Supplies the top-positioned collection editor layout through public ICollectionEditorTemplate
 * members, most of which wrap elements named in the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.PresentationCore.Interfaces;
using Telerik.Windows.Controls;

namespace TELTATRA.PresentationCore.Controls;

/// <summary>
///     Interaction logic for CollectionEditorTemplateTop.xaml
/// </summary>
public partial class CollectionEditorTemplateTop : UserControl, ICollectionEditorTemplate
{
    public CollectionEditorTemplateTop() { InitializeComponent(); }

    public DisplayLocationType DisplayTypeTemplate
      => DisplayLocationType.Top;

    /// <summary>
    /// Created in code rather than taken from the XAML, so this button is a separate instance that
    /// this class never places in its layout.
    /// </summary>
    public RadButton ConfigureButtonTemplate { get; } = new();

    public ContentPresenter CollectionSelectorContainerTemplate
      => CollectionSelectorContainer;

    public Grid ToolbarTemplate
      => Toolbar;

    public RadButton AddButtonTemplate
      => AddButton;

    public RadButton CopyButtonTemplate
      => CopyButton;

    public RadButton ImportButtonTemplate
      => ImportButton;

    public RadButton DeleteButtonTemplate
      => DeleteButton;

    /// <summary>
    /// Also a code-created instance rather than an element of the XAML.
    /// </summary>
    public RadPathButton Collapse { get; } = new();

    public RadBusyIndicator LicenseBusyIndicatorTemplate
      => LicenseBusyIndicator;

    public RadBusyIndicator UtilizerProviderBusyIndicatorTemplate
      => UtilizerProviderBusyIndicator;

    public RadBusyIndicator DeletionBusyIndicatorTemplate
      => DeletionBusyIndicator;

    /// <summary>
    /// Unlike the center layout, the buttons container here is MainContainer, not the toolbar grid.
    /// </summary>
    public FrameworkElement ButtonsContainer => MainContainer;
}
