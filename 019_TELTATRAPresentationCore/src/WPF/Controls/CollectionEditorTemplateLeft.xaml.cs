/*
 * Code-behind for the left-positioned collection editor layout. Its named XAML elements are
 * exposed through ICollectionEditorTemplate, so code that works against the interface can reach
 * the toolbar, buttons, busy indicators and collapse button without knowing the layout. Most
 * members are explicit implementations, reachable only through an interface reference.
 * DisplayTypeTemplate reports Left, and no configure button is exposed.
 */
using System.Windows;
using System.Windows.Controls;
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.PresentationCore.WPF.Controls
{
    public partial class CollectionEditorTemplateLeft : UserControl, ICollectionEditorTemplate
    {
        public CollectionEditorTemplateLeft()
        {
            // Assigns the named element fields; until it runs, every interface property below
            // would return null.
            InitializeComponent();
        }

        /// <summary>
        /// Implicit, unlike the other members, so it can also be read through the class itself.
        /// </summary>
        public DisplayLocationType DisplayTypeTemplate => DisplayLocationType.Left;

        ContentPresenter ICollectionEditorTemplate.CollectionSelectorContainerTemplate => _collectionSelectorContainer;

        Grid ICollectionEditorTemplate.ToolbarTemplate => Toolbar;

        Telerik.Windows.Controls.RadButton ICollectionEditorTemplate.AddButtonTemplate => AddButton;

        Telerik.Windows.Controls.RadButton ICollectionEditorTemplate.CopyButtonTemplate => CopyButton;

        Telerik.Windows.Controls.RadButton ICollectionEditorTemplate.ImportButtonTemplate => ImportButton;

        Telerik.Windows.Controls.RadButton ICollectionEditorTemplate.DeleteButtonTemplate => DeleteButton;

        /// <summary>
        /// Returns null because this layout provides no configure button, so callers must expect
        /// null here.
        /// </summary>
        Telerik.Windows.Controls.RadButton ICollectionEditorTemplate.ConfigureButtonTemplate => null;

        Telerik.Windows.Controls.RadBusyIndicator ICollectionEditorTemplate.LicenseBusyIndicatorTemplate => licenseBusyIndicator;

        Telerik.Windows.Controls.RadBusyIndicator ICollectionEditorTemplate.UtilizerProviderBusyIndicatorTemplate => UtilizerProviderBusyIndicator;

        Telerik.Windows.Controls.RadBusyIndicator ICollectionEditorTemplate.DeletionBusyIndicatorTemplate => DeletionBusyIndicator;

        /// <summary>
        /// Typed only as FrameworkElement, so callers can rely on nothing more specific.
        /// </summary>
        FrameworkElement ICollectionEditorTemplate.ButtonsContainer => ButtonsContainer;

        Telerik.Windows.Controls.RadPathButton ICollectionEditorTemplate.Collapse => CollapseButton;
    }
}
