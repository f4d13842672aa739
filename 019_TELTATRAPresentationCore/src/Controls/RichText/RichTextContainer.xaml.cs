/*
 * Hosts a RadRichTextBox whose content a TxtDataProvider syncs with Text through an
 * AttributeFormatProvider, so bracketed keys show as chips. Setting TextToInsert to a key drops a
 * chip at the caret and then resets the property. TargetDataType is passed to the format provider
 * and decides whether the provider binds to this control. A chip's remove click travels through
 * RemoveAttribute to HandleRemoveAttribute, which deletes the chip as one undoable step.
 */
using System;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.FormatProviders.Txt;
using Telerik.Windows.Documents.Model;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.EventArguments;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Controls.RichText;

/// <summary>
/// Contains a <see cref="RadRichTextBox"/> with special handling for showing <see cref="AttributeInlineContainer"/> instances.
/// </summary>
public partial class RichTextContainer
{
    /// <summary>
    /// There is no change callback: the TxtDataProvider's Text binding resolves against its own
    /// DataContext, so it reaches this property only while that context is this control.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
        nameof(Text),
        typeof(string),
        typeof(RichTextContainer)
    );

    /// <summary>
    /// Because the value is reset to empty after each insert, the same key can be set twice in a
    /// row and still raise the callback.
    /// </summary>
    public static readonly DependencyProperty TextToInsertProperty = DependencyProperty.Register(
        nameof(TextToInsert),
        typeof(string),
        typeof(RichTextContainer),
        new PropertyMetadata(HandleTextToInsertPropertyChanged)
    );

    public static readonly DependencyProperty TargetDataTypeProperty = DependencyProperty.Register(
        nameof(TargetDataType),
        typeof(TargetDataTypes),
        typeof(RichTextContainer),
        new PropertyMetadata(HandleTargetDataTypePropertyChanged)
    );
    
    /// <summary>
    /// Containers with raw text in the format '[[[b7745f87-f2c2-4199-a0b8-c09bace616a1]]]' will be turned into <see cref="AttributeInlineContainer"/> instances.
    /// </summary>
    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    /// <summary>
    /// When this property is used, an <see cref="AttributeInlineContainer"/> will be placed at the current caret position.
    /// </summary>
    public string TextToInsert
    {
        get => (string)GetValue(TextToInsertProperty);
        set => SetValue(TextToInsertProperty, value);
    }

    /// <summary>
    /// Used by the container to ensure that proper text is displayed in the <see cref="AttributeInlineContainer"/>.
    /// </summary>
    public TargetDataTypes TargetDataType
    {
        get => (TargetDataTypes)GetValue(TargetDataTypeProperty);
        set => SetValue(TargetDataTypeProperty, value);
    }

    private readonly AttributeFormatProvider _formatProvider = new AttributeFormatProvider();

    public RichTextContainer()
    {
        InitializeComponent();

        _formatProvider.RemoveAttribute += HandleRemoveAttribute;

        TextDataProvider.FormatProvider = _formatProvider;
        // An empty object gives the Text binding nothing to bind to until
        // UpdateFormatProviderTargetDataType makes this control the context.
        TextDataProvider.DataContext = new { };
    }

    private static void HandleTextToInsertPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
        (sender as RichTextContainer)?.InsertAttribute();
    }

    private static void HandleTargetDataTypePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
        (sender as RichTextContainer)?.UpdateFormatProviderTargetDataType();
    }

    private void InsertAttribute()
    {
        string? attribute = TextToInsert;
        // This check also makes the callback raised by the reset below do nothing.
        if (string.IsNullOrEmpty(attribute))
            return;

        _formatProvider.InsertAttribute(attribute!, RichTextBox.Document);

        RichTextBox.Focus();

        // Queued on the dispatcher, so the reset runs after the current property-change callback
        // has returned.
        Dispatcher.InvokeAsync(() => TextToInsert = string.Empty);
    }

    private void UpdateFormatProviderTargetDataType()
    {
        // Chips made from now on get display names for the new type; chips already in the document
        // keep their text.
        _formatProvider.TargetDataType = TargetDataType;

        if (TargetDataType == TargetDataTypes.DeclarativeCondition)
        {
            // Declarative Conditions don't have the means to insert attributes, so don't bother with the logic.
            TextDataProvider.DataContext = new { };
        }
        else
        {
            // Connects the Text binding to this control.
            TextDataProvider.DataContext = this;
        }
    }

    private void HandleRemoveAttribute(object? sender, EventArgs<AttributeInlineContainer> e)
    {
        // The caret move and the deletion undo as one step labelled with the key; any exception
        // cancels the group, is logged and is shown to the user.
        RichTextBox.BeginUndoGroup();

        try
        {
            // Matches by UiElement because every container, clones included, owns a distinct
            // template, and that template identifies the chip whose button was clicked.
            InlineUIContainer? found = RichTextBox.Document.EnumerateChildrenOfType<InlineUIContainer>().FirstOrDefault(c => c.UiElement == e.Item.UiElement);

            RichTextBox.Document.CaretPosition.MoveToStartOfDocumentElement(found!);
            RichTextBox.Delete();

            RichTextBox.Focus();

            RichTextBox.EndUndoGroup(string.Format(StringResources.Label_EndUndoGroupRemoveAttribute, e.Item.Key));
        }
        catch (Exception exc)
        {
            RichTextBox.CancelUndoGroup();

            Logger.LogException(exc, message: "Unable to remove element " + e.Item.Key);

            MessageBox.Show(string.Format(StringResources.Error_RemovingElement, e.Item.Key, exc.Message));
        }
    }
}
