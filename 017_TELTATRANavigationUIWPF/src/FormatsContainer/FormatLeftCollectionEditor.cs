/*
 * Fixes the generic collection editor's layout template to FormatCollectionEditorTemplateLeft
 * while leaving the view model, object, collection and license types open, so every format editor
 * built on it shares that template. It adds no behaviour of its own: the constructor only passes
 * the collection selector to the base CollectionEditor.
 */
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Licensing;
using TELTATRA.Navigation.Business.Licensing;
using TELTATRA.Navigation.UI.WPF.Controls;
using TELTATRA.PresentationCore.Controls;
using TELTATRA.PresentationCore.Controls.CollectionEditor;
using TELTATRA.PresentationCore.Controls.CollectionSelector;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.Navigation.UI.WPF.FormatsContainer
{
    public abstract class FormatLeftCollectionEditor<TObjectViewModel, TObject, TObjectCollection, TLicense> : CollectionEditor<TObjectViewModel, TObject, TObjectCollection, TLicense, FormatCollectionEditorTemplateLeft>
        where TObjectViewModel : IWin911InstanceViewModel<TObjectViewModel, TObject>
        where TObject : IWin911BusinessBase
        where TObjectCollection : IWin911BusinessObjectCollection<TObject>
        where TLicense : LicenseViewBase<TLicense>
    {
        protected FormatLeftCollectionEditor(ICollectionSelector collectionSelector)
            : base(collectionSelector)
        {
        }
    }
}
