/*
 * Converts between plain text holding triple-bracketed attribute keys and RadDocuments in which
 * each key is an AttributeInlineContainer chip. Import parses the text with the base
 * TxtFormatProvider, then swaps every bracketed match for a chip. Export swaps chips back for
 * their keys on a deep copy and lets the base write the text, so a key comes back unchanged. Every
 * chip made here is subscribed, so its remove button raises RemoveAttribute.
 */
using System;
using System.Linq;
using Telerik.Windows.Documents.FormatProviders;
using Telerik.Windows.Documents.FormatProviders.Txt;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.TextSearch;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.EventArguments;
using TELTATRA.PresentationCore.SimpleFormat;

namespace TELTATRA.PresentationCore.Controls.RichText;

/// <summary>
/// An <see cref="TxtFormatProvider"/> with custom handling for <see cref="TELTATRA.BusinessCore.SimpleFormat.Attribute"/> inline containers.
/// </summary>
public class AttributeFormatProvider : TxtFormatProvider, ITextBasedDocumentFormatProvider
{
    /// <summary>
    /// Raised with the clicked container when a chip's remove button is pressed; taking the chip
    /// out of the document is left to subscribers.
    /// </summary>
    public event EventHandler<EventArgs<AttributeInlineContainer>>? RemoveAttribute;

    /// <summary>
    /// Used to display correct text corresponding to the <see cref="TELTATRA.BusinessCore.SimpleFormat.Attribute"/> in the <see cref="AttributeInlineContainer"/>.
    /// </summary>
    public TargetDataTypes TargetDataType { get; set; }

    #region ITextBasedDocumentFormatProvider overrides

    /// <summary>
    /// The interface is implemented again here so that callers going through
    /// ITextBasedDocumentFormatProvider reach the hiding Import and Export below, not the base
    /// class versions.
    /// </summary>
    RadDocument ITextBasedDocumentFormatProvider.Import(string input)
    {
        return Import(input);
    }

    string ITextBasedDocumentFormatProvider.Export(RadDocument document)
    {
        return Export(document);
    }

    #endregion ITextBasedDocumentFormatProvider overrides

    /// <summary>
    /// Handles <see cref="TELTATRA.BusinessCore.SimpleFormat.Attribute"/> imports for the <see cref="TxtFormatProvider"/>.
    /// </summary>
    public new RadDocument Import(string input)
    {
        RadDocument document = base.Import(input);

        // Applied before the empty check, so even an empty document gets the exact spacing.
        SetupLineSpacing(document);

        if (document.IsEmpty)
        {
            return document;
        }

        ReplaceAllTextAttributes(document);

        return document;
    }

    /// <summary>
    /// Handles <see cref="TELTATRA.BusinessCore.SimpleFormat.Attribute"/> exports for the <see cref="TxtFormatProvider"/>.
    /// </summary>
    public new string Export(RadDocument document)
    {
        SetupLineSpacing(document);

        if (document.IsEmpty)
        {
            return base.Export(document);
        }

        // Edits go to a copy so the document on screen keeps its chips; the copy's containers
        // carry their own handler lists, so unsubscribing them leaves the originals wired.
        RadDocument then = (RadDocument)document.CreateDeepCopy();

        ReplaceAllInlineContainerAttributes(then);

        return base.Export(then);
    }

    public void InsertAttribute(string text, RadDocument document)
    {
        InsertAttribute(text, new RadDocumentEditor(document));
    }

    // Template text must be 16pt size - line spacing between exactly 24pt to line up properly.
    private static void SetupLineSpacing(RadDocument document)
    {
        if (document.LineSpacing != 24.0d)
        {
            document.LineSpacingType = LineSpacingType.Exact;
            document.LineSpacing = 24.0d;
        }
    }

    /// <summary>
    /// Finds any <see cref="AttributeInlineContainer"/> instances and replaces them with their text.
    /// </summary>
    private void ReplaceAllInlineContainerAttributes(RadDocument document)
    {
        RadDocumentEditor editor = new RadDocumentEditor(document);

        // ToList takes the whole set before the document is edited. Walking from the last chip
        // back means each replacement only changes content after the chips still to be handled.
        foreach (InlineUIContainer element in document.EnumerateChildrenOfType<InlineUIContainer>().Where(c => c is AttributeInlineContainer).Reverse().ToList())
        {
            document.CaretPosition.MoveToStartOfDocumentElement(element);
            editor.Delete();

            if (element is AttributeInlineContainer container)
            {
                container.Remove -= HandleAttributeInlineRemove;

                // A chip with no key becomes empty text.
                editor.Insert(container.Key ?? "");
            }
        }
    }

    /// <summary>
    /// Finds any text formatted <see cref="TELTATRA.BusinessCore.SimpleFormat.Attribute"/> and replaces them with an <see cref="AttributeInlineContainer"/>.
    /// </summary>
    private void ReplaceAllTextAttributes(RadDocument document)
    {
        document.Selection.Clear();

        // Matches three '[', then any run of characters other than '[', then three ']', for
        // example '[[[abc]]]'.
        string attributePattern = @"\[{3}[^\[]*\]{3}";

        RadDocumentEditor editor = new RadDocumentEditor(document);

        DocumentTextSearch textSearch = new DocumentTextSearch(document);

        while (true)
        {
            TextRange? range = textSearch.Find(attributePattern);
            if (range == null)
            {
                break;
            }

            // Selecting the match yields its text, brackets included, which becomes the chip's
            // key, so Export later writes back exactly the matched text.
            document.Selection.AddSelectionStart(range.StartPosition);
            document.Selection.AddSelectionEnd(range.EndPosition);

            string selectedText = document.Selection.GetSelectedText();

            InsertAttribute(selectedText, editor);

            range.StartPosition.Dispose();
            range.EndPosition.Dispose();
        }
    }

    private void HandleAttributeInlineRemove(object? sender, EventArgs<AttributeInlineContainer> e)
    {
        RemoveAttribute?.Invoke(this, e);
    }

    private void InsertAttribute(string key, RadDocumentEditor documentEditor)
    {
        // The chip shows the display name resolved for the current TargetDataType, so that
        // property must be set before Import to affect new chips.
        AttributeInlineContainer container = new AttributeInlineContainer(key, SimpleFormatBuilder.Singleton.GetDisplayName(key, TargetDataType));

        container.Remove += HandleAttributeInlineRemove;

        documentEditor.InsertInline(container);
    }
}
