/*
 * Code-behind for an editor panel that hands its XAML-named toolbar, buttons, busy indicators and
 * containers to a host through explicit ICollectionEditorTemplate members. Clicks on the
 * format-type and add buttons are passed on to two delegates that the host assigns; the panel does
 * no filtering or adding itself. The host can also show or hide an ad overlay.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.Navigation.UI.WPF.Controls
{
    /// <summary>
    /// Interaction logic for FormatCollectionEditorTemplateLeft.xaml
    /// </summary>
    public partial class FormatCollectionEditorTemplateLeft : ICollectionEditorTemplate
    {
        /// <summary>
        /// This template always reports None, whatever host uses it.
        /// </summary>
        public DisplayLocationType DisplayTypeTemplate => DisplayLocationType.None;
        public FilterByFormatTypeDelegate FilterDelegate { get; set; }
        public AddModuleFormatDelegate AddModuleFilterDelegate { get; set; }

        ContentPresenter ICollectionEditorTemplate.CollectionSelectorContainerTemplate => _collectionSelectorContainer;
        Grid ICollectionEditorTemplate.ToolbarTemplate => Toolbar;
        /// <summary>
        /// Each read builds a new RadButton that is not in this control's visual tree, so two reads
        /// never return the same instance.
        /// </summary>
        RadButton ICollectionEditorTemplate.AddButtonTemplate => new RadButton();
        RadButton ICollectionEditorTemplate.CopyButtonTemplate => CopyButton;
        RadButton ICollectionEditorTemplate.ImportButtonTemplate => ImportButton;
        RadButton ICollectionEditorTemplate.DeleteButtonTemplate => DeleteButton;
        RadButton ICollectionEditorTemplate.ConfigureButtonTemplate { get; }
        RadPathButton ICollectionEditorTemplate.Collapse => CollapseButton;
        RadBusyIndicator ICollectionEditorTemplate.LicenseBusyIndicatorTemplate => licenseBusyIndicator;
        RadBusyIndicator ICollectionEditorTemplate.UtilizerProviderBusyIndicatorTemplate => UtilizerProviderBusyIndicator;
        RadBusyIndicator ICollectionEditorTemplate.DeletionBusyIndicatorTemplate => DeletionBusyIndicator;
        FrameworkElement ICollectionEditorTemplate.ButtonsContainer => ButtonsContainer;

        public FormatCollectionEditorTemplateLeft()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The two type buttons share one delegate: the XSLT button passes false and the simple
        /// button passes true. FilterDelegate must be assigned before either is clicked, because it
        /// is invoked with no null check.
        /// </summary>
        private void XsltBtn_OnClick(object sender, RoutedEventArgs e)
        {
            FilterDelegate(false);
        }

        private void SimpleBtn_OnClick(object sender, RoutedEventArgs e)
        {
            FilterDelegate(true);
        }

        private void AddNotifierFormat(object sender, RoutedEventArgs e)
        {
            // The clicked button's Tag string names the module format to add. If the sender is not
            // a RadButton or its Tag is not a string, the delegate receives null.
            AddModuleFilterDelegate((sender as RadButton)?.Tag as string);
        }

        public void ToggleAdMessage(bool showAd)
        {
            if (showAd)
            {
                //show the ad overlay
                AdOverlay.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden, unlike Collapsed, keeps the overlay's layout space reserved.
                AdOverlay.Visibility = Visibility.Hidden;
            }
        }
    }
}
