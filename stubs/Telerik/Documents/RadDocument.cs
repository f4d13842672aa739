// Stand-in for Telerik UI for WPF (not served here): the rich-text document model. A document is a flat run of
// characters and inline UI containers; positions count each container as one place.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace Telerik.Windows.Documents.Model
{
    public enum LineSpacingType
    {
        Auto,
        AtLeast,
        Exact
    }

    public abstract class DocumentElement
    {
        /// <summary>A copy of this element made through <see cref="CreateNewElementInstance"/> and <see cref="CopyPropertiesFromOverride"/>.</summary>
        public DocumentElement CreateDeepCopy()
        {
            var copy = CreateNewElementInstance();
            copy.CopyPropertiesFromOverride(this);
            return copy;
        }

        protected abstract DocumentElement CreateNewElementInstance();

        protected virtual void CopyPropertiesFromOverride(DocumentElement fromElement)
        {
        }
    }

    public class InlineUIContainer : DocumentElement
    {
        public double Width { get; set; }

        public double Height { get; set; }

        public UIElement UiElement { get; set; }

        public virtual bool IsCopyable => false;

        protected override DocumentElement CreateNewElementInstance() => new InlineUIContainer();

        protected override void CopyPropertiesFromOverride(DocumentElement fromElement)
        {
            var other = (InlineUIContainer)fromElement;
            Width = other.Width;
            Height = other.Height;
            UiElement = other.UiElement;
        }
    }

    public class RadDocument : DocumentElement
    {
        /// <summary>The character that stands for an inline container in the searchable text.</summary>
        internal const char InlinePlaceholder = '\uFFFC';

        /// <summary>Each entry is a char or an InlineUIContainer.</summary>
        internal readonly List<object> Items = new List<object>();

        public RadDocument()
        {
            CaretPosition = new DocumentPosition(this);
            Selection = new DocumentSelection(this);
        }

        public bool IsEmpty => Items.Count == 0;

        public double LineSpacing { get; set; }

        public LineSpacingType LineSpacingType { get; set; }

        public DocumentPosition CaretPosition { get; }

        public DocumentSelection Selection { get; }

        public IEnumerable<T> EnumerateChildrenOfType<T>() where T : DocumentElement => Items.OfType<T>();

        internal string GetText(int start, int end, bool withPlaceholders)
        {
            var text = new StringBuilder();
            for (var i = start; i < end; i++)
            {
                if (Items[i] is char c)
                {
                    text.Append(c);
                }
                else if (withPlaceholders)
                {
                    text.Append(InlinePlaceholder);
                }
            }
            return text.ToString();
        }

        protected override DocumentElement CreateNewElementInstance() => new RadDocument();

        protected override void CopyPropertiesFromOverride(DocumentElement fromElement)
        {
            var other = (RadDocument)fromElement;
            LineSpacing = other.LineSpacing;
            LineSpacingType = other.LineSpacingType;
            foreach (var item in other.Items)
            {
                Items.Add(item is InlineUIContainer inline && inline.IsCopyable ? inline.CreateDeepCopy() : item);
            }
        }
    }

    public class DocumentPosition : System.IDisposable
    {
        private readonly RadDocument _document;

        public DocumentPosition(RadDocument document)
            : this(document, 0)
        {
        }

        internal DocumentPosition(RadDocument document, int index)
        {
            _document = document;
            Index = index;
        }

        internal int Index { get; set; }

        public void MoveToStartOfDocumentElement(DocumentElement element)
        {
            var index = _document.Items.IndexOf(element);
            if (index >= 0)
            {
                Index = index;
            }
        }

        public void Dispose()
        {
        }
    }

    public class DocumentSelection
    {
        private readonly RadDocument _document;

        internal DocumentSelection(RadDocument document)
        {
            _document = document;
        }

        internal int? Start { get; private set; }

        internal int? End { get; private set; }

        internal bool IsEmpty => Start == null || End == null || Start == End;

        public void Clear()
        {
            Start = null;
            End = null;
        }

        public void AddSelectionStart(DocumentPosition position)
        {
            Start = position.Index;
            End = position.Index;
        }

        public void AddSelectionEnd(DocumentPosition position)
        {
            End = position.Index;
        }

        public string GetSelectedText()
        {
            if (IsEmpty)
            {
                return string.Empty;
            }
            var (from, to) = Range;
            return _document.GetText(from, to, false);
        }

        internal (int From, int To) Range => Start.Value <= End.Value ? (Start.Value, End.Value) : (End.Value, Start.Value);
    }

    /// <summary>Edits a document at its caret, replacing the selection where there is one.</summary>
    public class RadDocumentEditor
    {
        private readonly RadDocument _document;

        public RadDocumentEditor(RadDocument document)
        {
            _document = document;
        }

        /// <summary>Deletes the selection, or else the element after the caret.</summary>
        public void Delete()
        {
            // This Delete takes no argument and only removes forward, unlike Telerik's Delete(bool
            // deletePrevious), which can also remove the element before the caret.
            if (!DeleteSelection() && _document.CaretPosition.Index < _document.Items.Count)
            {
                _document.Items.RemoveAt(_document.CaretPosition.Index);
            }
        }

        public void Insert(string text)
        {
            InsertItems(text.Cast<object>());
        }

        public void InsertInline(InlineUIContainer inline)
        {
            InsertItems(new object[] { inline });
        }

        private void InsertItems(IEnumerable<object> items)
        {
            DeleteSelection();
            var list = items.ToList();
            var caret = _document.CaretPosition;
            caret.Index = System.Math.Min(caret.Index, _document.Items.Count);
            _document.Items.InsertRange(caret.Index, list);
            caret.Index += list.Count;
        }

        private bool DeleteSelection()
        {
            var selection = _document.Selection;
            if (selection.IsEmpty)
            {
                selection.Clear();
                return false;
            }
            var (from, to) = selection.Range;
            _document.Items.RemoveRange(from, to - from);
            _document.CaretPosition.Index = from;
            selection.Clear();
            return true;
        }
    }
}
