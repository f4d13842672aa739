/*
 * Closes the open template parameter of the five-argument collection editors. Each abstract class
 * here fixes that parameter to the left, top or center template type, keeps the same four
 * constraints, and passes the collection selector it receives straight to the base. Four classes
 * derive from CollectionEditor and four from LicensedCollectionEditor, so a concrete editor
 * chooses plain or licensed, and a layout, only by which class it extends. None of them adds
 * members.
 */
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Licensing;
using TELTATRA.PresentationCore.Controls.CollectionEditor;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.WPF.Controls;

namespace TELTATRA.PresentationCore.Controls;

#region Left

/// <summary>
/// With four type arguments this name resolves to the left layout, the same base that
/// LeftCollectionEditor uses. The constraints require a view model over TObject, a collection of
/// TObject and a self-referencing licence view type.
/// </summary>
public abstract class
    CollectionEditor<TObjectViewModel, TObject, TObjectCollection, TLicense> : CollectionEditor
        <TObjectViewModel, TObject, TObjectCollection, TLicense, CollectionEditorTemplateLeft>
    where TObjectViewModel : IWin911InstanceViewModel<TObjectViewModel, TObject>
    where TObject : IWin911BusinessBase
    where TObjectCollection : IWin911BusinessObjectCollection<TObject>
    where TLicense : LicenseViewBase<TLicense>
{
    /// <summary>
    /// Like every constructor here, it does nothing but forward the selector to the base.
    /// </summary>
    protected CollectionEditor(ICollectionSelector collectionSelector)
        : base(collectionSelector) { }
}

/// <summary>
/// Has the same base as the four-argument CollectionEditor; this name states the left layout
/// explicitly.
/// </summary>
public abstract class
    LeftCollectionEditor<TObjectViewModel, TObject, TObjectCollection, TLicense> : CollectionEditor
        <TObjectViewModel, TObject, TObjectCollection, TLicense, CollectionEditorTemplateLeft>
    where TObjectViewModel : IWin911InstanceViewModel<TObjectViewModel, TObject>
    where TObject : IWin911BusinessBase
    where TObjectCollection : IWin911BusinessObjectCollection<TObject>
    where TLicense : LicenseViewBase<TLicense>
{
    protected LeftCollectionEditor(ICollectionSelector collectionSelector)
        : base(collectionSelector) { }
}

#endregion

#region Top

/// <summary>
/// Uses the top template and is otherwise built like the left variant.
/// </summary>
public abstract class
    TopCollectionEditor<TObjectViewModel, TObject, TObjectCollection, TLicense> : CollectionEditor
        <TObjectViewModel, TObject, TObjectCollection, TLicense, CollectionEditorTemplateTop>
    where TObjectViewModel : IWin911InstanceViewModel<TObjectViewModel, TObject>
    where TObject : IWin911BusinessBase
    where TObjectCollection : IWin911BusinessObjectCollection<TObject>
    where TLicense : LicenseViewBase<TLicense>
{
    protected TopCollectionEditor(ICollectionSelector collectionSelector)
        : base(collectionSelector) { }
}

#endregion

#region Center

/// <summary>
/// Uses the center template and is otherwise built like the left variant.
/// </summary>
public abstract class
    CenterCollectionEditor<TObjectViewModel, TObject, TObjectCollection, TLicense> : CollectionEditor
        <TObjectViewModel, TObject, TObjectCollection, TLicense, CollectionEditorTemplateCenter>
    where TObjectViewModel : IWin911InstanceViewModel<TObjectViewModel, TObject>
    where TObject : IWin911BusinessBase
    where TObjectCollection : IWin911BusinessObjectCollection<TObject>
    where TLicense : LicenseViewBase<TLicense>
{
    protected CenterCollectionEditor(ICollectionSelector collectionSelector)
        : base(collectionSelector) { }
}

#endregion

#region Licensed

#region Left

/// <summary>
/// Licensed counterpart of the four-argument CollectionEditor: it derives from the five-argument
/// LicensedCollectionEditor with the left template.
/// </summary>
public abstract class LicensedCollectionEditor<TObjectViewModel, TObject, TObjectCollection, TLicense> :
    LicensedCollectionEditor
        <TObjectViewModel, TObject, TObjectCollection, TLicense, CollectionEditorTemplateLeft>
    where TObjectViewModel : IWin911InstanceViewModel<TObjectViewModel, TObject>
    where TObject : IWin911BusinessBase
    where TObjectCollection : IWin911BusinessObjectCollection<TObject>
    where TLicense : LicenseViewBase<TLicense>
{
    protected LicensedCollectionEditor(ICollectionSelector collectionSelector)
        : base(collectionSelector) { }
}

/// <summary>
/// Has the same base as the four-argument LicensedCollectionEditor and is named for the left
/// layout.
/// </summary>
public abstract class LeftLicensedCollectionEditor<TObjectViewModel, TObject, TObjectCollection, TLicense> :
    LicensedCollectionEditor
        <TObjectViewModel, TObject, TObjectCollection, TLicense, CollectionEditorTemplateLeft>
    where TObjectViewModel : IWin911InstanceViewModel<TObjectViewModel, TObject>
    where TObject : IWin911BusinessBase
    where TObjectCollection : IWin911BusinessObjectCollection<TObject>
    where TLicense : LicenseViewBase<TLicense>
{
    protected LeftLicensedCollectionEditor(ICollectionSelector collectionSelector)
        : base(collectionSelector) { }
}

#endregion

#region Top

/// <summary>
/// Licensed editor that uses the top template.
/// </summary>
public abstract class TopLicensedCollectionEditor<TObjectViewModel, TObject, TObjectCollection, TLicense> :
    LicensedCollectionEditor
        <TObjectViewModel, TObject, TObjectCollection, TLicense, CollectionEditorTemplateTop>
    where TObjectViewModel : IWin911InstanceViewModel<TObjectViewModel, TObject>
    where TObject : IWin911BusinessBase
    where TObjectCollection : IWin911BusinessObjectCollection<TObject>
    where TLicense : LicenseViewBase<TLicense>
{
    protected TopLicensedCollectionEditor(ICollectionSelector collectionSelector)
        : base(collectionSelector) { }
}

#endregion

#region Center

/// <summary>
/// Licensed editor that uses the center template.
/// </summary>
public abstract class
    CenterLicensedCollectionEditor<TObjectViewModel, TObject, TObjectCollection, TLicense> : LicensedCollectionEditor
        <TObjectViewModel, TObject, TObjectCollection, TLicense, CollectionEditorTemplateCenter>
    where TObjectViewModel : IWin911InstanceViewModel<TObjectViewModel, TObject>
    where TObject : IWin911BusinessBase
    where TObjectCollection : IWin911BusinessObjectCollection<TObject>
    where TLicense : LicenseViewBase<TLicense>
{
    protected CenterLicensedCollectionEditor(ICollectionSelector collectionSelector)
        : base(collectionSelector) { }
}

#endregion

#endregion
