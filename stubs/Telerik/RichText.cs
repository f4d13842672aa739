// Stand-in for Telerik UI for WPF (not served here): the rich-text box (its document and undo groups) and the data
// provider that keeps a text property and the box's document in step through a format provider.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Documents.FormatProviders;
using Telerik.Windows.Documents.FormatProviders.Txt;
using Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Controls
{
    public class RadRichTextBox : Control
    {
        public static readonly DependencyProperty DocumentProperty =
            DependencyProperty.Register(nameof(Document), typeof(RadDocument), typeof(RadRichTextBox),
                new PropertyMetadata(null, (d, e) => ((RadRichTextBox)d)._undoSnapshot = null));

        private List<object> _undoSnapshot;

        public RadRichTextBox()
        {
            Document = new RadDocument();
        }

        public RadDocument Document
        {
            get => (RadDocument)GetValue(DocumentProperty);
            set => SetValue(DocumentProperty, value);
        }

        /// <summary>Starts a group of edits that <see cref="CancelUndoGroup"/> takes back as one.</summary>
        public void BeginUndoGroup()
        {
            _undoSnapshot = new List<object>(Document.Items);
        }

        public void EndUndoGroup(string groupName)
        {
            _undoSnapshot = null;
        }

        public void CancelUndoGroup()
        {
            if (_undoSnapshot == null)
            {
                return;
            }
            Document.Items.Clear();
            Document.Items.AddRange(_undoSnapshot);
            Document.Selection.Clear();
            _undoSnapshot = null;
        }

        /// <summary>Deletes the selection, or else the element after the caret.</summary>
        public void Delete()
        {
            new RadDocumentEditor(Document).Delete();
        }
    }

    /// <summary>Imports <see cref="Text"/> into <see cref="RichTextBox"/>'s document with <see cref="FormatProvider"/>.</summary>
    public class TxtDataProvider : FrameworkElement
    {
        public static readonly DependencyProperty RichTextBoxProperty =
            DependencyProperty.Register(nameof(RichTextBox), typeof(RadRichTextBox), typeof(TxtDataProvider),
                new PropertyMetadata(null, (d, e) => ((TxtDataProvider)d).ImportText()));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(nameof(Text), typeof(string), typeof(TxtDataProvider),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((TxtDataProvider)d).ImportText()));

        private ITextBasedDocumentFormatProvider _formatProvider = new TxtFormatProvider();

        public TxtDataProvider()
        {
            Visibility = Visibility.Collapsed;
        }

        public RadRichTextBox RichTextBox
        {
            get => (RadRichTextBox)GetValue(RichTextBoxProperty);
            set => SetValue(RichTextBoxProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ITextBasedDocumentFormatProvider FormatProvider
        {
            get => _formatProvider;
            set
            {
                _formatProvider = value;
                ImportText();
            }
        }

        private void ImportText()
        {
            if (RichTextBox != null && FormatProvider != null)
            {
                RichTextBox.Document = FormatProvider.Import(Text ?? string.Empty);
            }
        }
    }
}
