// Stand-in for Telerik UI for WPF (not served here): regular-expression search in a rich-text document.
using System.Text.RegularExpressions;
using Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Documents.TextSearch
{
    public class TextRange
    {
        internal TextRange(DocumentPosition startPosition, DocumentPosition endPosition)
        {
            StartPosition = startPosition;
            EndPosition = endPosition;
        }

        public DocumentPosition StartPosition { get; }

        public DocumentPosition EndPosition { get; }
    }

    public class DocumentTextSearch
    {
        private readonly RadDocument _document;

        public DocumentTextSearch(RadDocument document)
        {
            _document = document;
        }

        /// <summary>The first match of <paramref name="regex"/> in the document's text, or null.</summary>
        public TextRange Find(string regex)
        {
            var match = Regex.Match(_document.GetText(0, _document.Items.Count, true), regex);
            if (!match.Success)
            {
                return null;
            }
            return new TextRange(new DocumentPosition(_document, match.Index), new DocumentPosition(_document, match.Index + match.Length));
        }
    }
}
