// Stand-in for Telerik UI for WPF (not served here): plain-text import and export of rich-text documents.
using Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Documents.FormatProviders
{
    public interface ITextBasedDocumentFormatProvider
    {
        RadDocument Import(string input);

        string Export(RadDocument document);
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Txt
{
    public class TxtFormatProvider : ITextBasedDocumentFormatProvider
    {
        public RadDocument Import(string input)
        {
            var document = new RadDocument();
            new RadDocumentEditor(document).Insert(input ?? string.Empty);
            document.CaretPosition.Index = 0;
            return document;
        }

        /// <summary>The document's characters; inline containers carry no text.</summary>
        public string Export(RadDocument document)
        {
            return document.GetText(0, document.Items.Count, false);
        }
    }
}
