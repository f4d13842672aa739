/*
 * The parts of a collection editor's template, exposed as properties so code can reach them: the
 * selector's container, a toolbar with add, copy, import, delete and configure buttons, a collapse
 * button, three busy indicators (licence, utilizer provider and deletion) and the buttons'
 * container. DisplayTypeTemplate gives the location the template is laid out for.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using TELTATRA.PresentationCore.Enumerations;

namespace TELTATRA.PresentationCore.Interfaces
{
    public interface ICollectionEditorTemplate
    {
        DisplayLocationType DisplayTypeTemplate { get; }
        ContentPresenter CollectionSelectorContainerTemplate { get; }
        Grid ToolbarTemplate { get; }
        RadButton AddButtonTemplate { get; }
        RadButton CopyButtonTemplate { get; }
        RadButton ImportButtonTemplate { get; }
        RadButton DeleteButtonTemplate { get; }
        RadButton ConfigureButtonTemplate { get; }
        RadPathButton Collapse { get; }
        RadBusyIndicator LicenseBusyIndicatorTemplate { get; }
        RadBusyIndicator UtilizerProviderBusyIndicatorTemplate { get; }
        RadBusyIndicator DeletionBusyIndicatorTemplate { get; }
        FrameworkElement ButtonsContainer { get; }
    }
}
