/*
 * Code-behind for the Info edit view. It sets the view model's LanguageChanged flag when the
 * language selection changes. After repeated clicks on the language label, it toggles an extra
 * language option. It also copies the view model's support URL to the clipboard.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using TELTATRA.PresentationCore.Controls;
using Telerik.Windows.Controls;
using System.Windows.Controls;

namespace TELTATRA.Navigation.UI.WPF.Info
{
    public partial class InfoEditForm : NavigationControlBase
    {
        public InfoEditForm()
        {
            this.InitializeComponent();
            // The language handler is attached on Loaded rather than in the constructor, and is
            // re-attached each time Loaded fires.
            this.Loaded += this.HookLanguageChange;
        }

        private void HookLanguageChange(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps a single subscription when Loaded fires more than once,
            // so one selection change is not handled twice.
            this.LanguageComboBox.SelectionChanged -= this.OnLanguageChanged;
            this.LanguageComboBox.SelectionChanged += this.OnLanguageChanged;
        }

        private void OnLanguageChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            (this.DataContext as InfoEditVM).LanguageChanged = true;
        }

        /// <summary>
        /// Never reset, so once past five clicks, every further click toggles the option again.
        /// </summary>
        private int belarusianClickCount;
        private void EnableBelarusian(object sender, MouseButtonEventArgs e)
        {
            this.belarusianClickCount++;
            // The sixth click is the first to toggle. Click 6 gives magenta and click 7 gives
            // cyan, so the colour shows which way the last toggle went.
            if (this.belarusianClickCount > 5)
            {
                (this.DataContext as InfoEditVM).ToggleBelarusian();
                this.LangaugeLabel.Background = this.belarusianClickCount % 2 == 0
                    ? new SolidColorBrush(Colors.Magenta)
                    : new SolidColorBrush(Colors.Cyan);
            }
        }

        private void CopySupportLinkToClipboard(object sender, RoutedEventArgs e)
        {
            Clipboard.SetDataObject((this.DataContext as InfoEditVM)?.Url);
        }
    }
}
