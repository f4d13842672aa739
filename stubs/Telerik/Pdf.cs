// Stand-in for Telerik UI for WPF (not served here): the PDF viewer, its toolbar and the PDF import. The document holds
// the file's bytes; no page is rendered.
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Documents.Fixed.Model;

namespace Telerik.Windows.Controls
{
    public class RadPdfViewer : Control
    {
        public static readonly DependencyProperty DocumentProperty =
            DependencyProperty.Register(nameof(Document), typeof(RadFixedDocument), typeof(RadPdfViewer), new PropertyMetadata(null));

        public RadFixedDocument Document
        {
            get => (RadFixedDocument)GetValue(DocumentProperty);
            set => SetValue(DocumentProperty, value);
        }
    }

    public class RadPdfViewerToolBar : Control
    {
        public static readonly DependencyProperty RadPdfViewerProperty =
            DependencyProperty.Register(nameof(RadPdfViewer), typeof(RadPdfViewer), typeof(RadPdfViewerToolBar), new PropertyMetadata(null));

        public RadPdfViewer RadPdfViewer
        {
            get => (RadPdfViewer)GetValue(RadPdfViewerProperty);
            set => SetValue(RadPdfViewerProperty, value);
        }
    }
}

namespace Telerik.Windows.Documents.Fixed.Model
{
    public class RadFixedDocument
    {
        internal RadFixedDocument(byte[] data)
        {
            Data = data;
        }

        /// <summary>The PDF file's bytes.</summary>
        public byte[] Data { get; }
    }
}

namespace Telerik.Windows.Documents.Fixed.FormatProviders
{
    public enum ReadingMode
    {
        AllAtOnce,
        OnDemand
    }

    public class FormatProviderSettings
    {
        public FormatProviderSettings(ReadingMode readingMode)
        {
            ReadingMode = readingMode;
        }

        public ReadingMode ReadingMode { get; }
    }
}

namespace Telerik.Windows.Documents.Fixed.FormatProviders.Pdf
{
    public class PdfFormatProvider
    {
        private readonly Stream _input;

        public PdfFormatProvider(Stream input, FormatProviderSettings settings)
        {
            _input = input;
            Settings = settings;
        }

        public FormatProviderSettings Settings { get; }

        /// <summary>Reads the PDF from the stream.</summary>
        public RadFixedDocument Import()
        {
            using (var data = new MemoryStream())
            {
                _input.CopyTo(data);
                return new RadFixedDocument(data.ToArray());
            }
        }
    }
}
