/*
 * Shows a PDF help manual that is read from the folder holding the running assembly, in a window
 * sized to a share of the screen. The constructor sets the size and the not-found text, and the
 * PDF is loaded on activation. Once a document is set, later activations return at once. A failed
 * read logs the error, hides the toolbar and shows the not-found message, so the next activation
 * tries again.
 */
using System;
using System.IO;
using System.Reflection;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.OperatorWorkspace.Helpers;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.Fixed.FormatProviders;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using UserResources = TELTATRA.OperatorWorkspace.Resources.StringResources;

namespace TELTATRA.OperatorWorkspace.Views
{
    public partial class HelpWindow : RadWindow
    {
        #region Constants

        /// <summary>
        /// Only a file name; LoadPdf joins it to the assembly's directory, and the not-found
        /// message shows it.
        /// </summary>
        private const string PdfFilePath = "TELTATRA.OperatorWorkspace.pdf";

        #endregion

        #region Constructor

        public HelpWindow()
        {
            InitializeComponent();

            SetPreferredSize();
            NotFoundMessageLabel.Content = string.Format(UserResources.Message_HelpFileNotFound, PdfFilePath);
        }

        #endregion

        private void SetPreferredSize()
        {
            // Asks the provider for a size at a 0.6 fraction of the screen.
            var screenSizeProvider = new ScreenSizeProvider { ScreenSizePercentage = 0.6 };
            var screenSize = screenSizeProvider.GetPreferredSize();

            Width = screenSize.Width;
            Height = screenSize.Height;
        }

        #region Events

        private void OnActivated(object sender, EventArgs e)
        {
            // Activation can happen many times, so LoadPdf guards against reloading.
            LoadPdf();
        }

        #endregion

        #region Load PDF

        private void LoadPdf()
        {
            if (PdfViewer.Document != null)
            {
                return;
            }

            using (var pdfMemoryStream = new MemoryStream())
            {
                try
                {
                    // CodeBase is a URI, so its path is unescaped (for example, %20 becomes a
                    // space) before the directory is taken.
                    var uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                    using (var fileStream = File.OpenRead(Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path)) + "\\" + PdfFilePath))
                    {
                        // The file is copied into memory so its handle is closed before the
                        // import.
                        fileStream.CopyTo(pdfMemoryStream);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    ToolBar.Visibility = System.Windows.Visibility.Collapsed;
                    NotFoundMessageLabel.Visibility = System.Windows.Visibility.Visible;
                    return;
                }

                ToolBar.Visibility = System.Windows.Visibility.Visible;
                NotFoundMessageLabel.Visibility = System.Windows.Visibility.Collapsed;

                // AllAtOnce reads the whole document during Import, before the using block
                // disposes the memory stream.
                var settings = new FormatProviderSettings(ReadingMode.AllAtOnce);
                var document = new PdfFormatProvider(pdfMemoryStream, settings).Import();

                PdfViewer.Document = document;
            }
        }

        #endregion
    }
}
