/*
 * Binds the generic collection editor to the left-hand format template and passes the selector
 * through to it unchanged.
 */
namespace TELTATRA.Navigation.UI.WPF.FormatsContainer
{
    using BusinessCore.Interfaces;
    using Controls;
    using PresentationCore.Controls.CollectionEditor;
    using PresentationCore.Controls.CollectionSelector;
    using PresentationCore.Interfaces;

    /// <summary>
    /// The four type parameters and their constraints pass straight to `CollectionEditor`; only the
    /// template argument is fixed here.
    /// </summary>
    public abstract class FormatLeftCollectionEditor<TObjectViewModel, TObject, TObjectCollection, TLicense> : CollectionEditor<TObjectViewModel, TObject, TObjectCollection, TLicense, FormatCollectionEditorTemplateLeft>
        where TObjectViewModel : IWin911InstanceViewModel<TObjectViewModel, TObject>
        where TObject : IWin911BusinessBase
        where TObjectCollection : IWin911BusinessObjectCollection<TObject>
        where TLicense : BusinessCore.Licensing.LicenseViewBase<TLicense>
    {
        protected FormatLeftCollectionEditor(ICollectionSelector collectionSelector) : base(collectionSelector)
        {
        }
    }
}
