/*
 * Code-behind for an info-editing view. It marks the view model's LanguageChanged whenever the
 * language combo box selection changes, and it calls ToggleBelarusian after repeated clicks on the
 * language label. It also copies the view model's Url to the clipboard.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.PresentationCore.Controls;
using TELTATRA.PresentationCore.EventData;

namespace TELTATRA.Navigation.UI.WPF.Info
{
	/// <summary>
	/// Interaction logic for InfoEditForm.xaml
	/// </summary>
	public partial class InfoEditForm : NavigationControlBase
	{
		public InfoEditForm()
		{
			this.InitializeComponent();

			// Hook the handler for the Comp loading event.
			Loaded += this.HookLanguageChange;
		}
		private int belarusianClickCount = 0;

		/// <summary>
		/// Removing the handler before adding it keeps exactly one subscription, even if Loaded is
		/// raised more than once, for example when the control re-enters the visual tree.
		/// </summary>
		private void HookLanguageChange(object sender, RoutedEventArgs e)
		{
			this.LanguageComboBox.SelectionChanged -= this.OnLanguageChanged;
			this.LanguageComboBox.SelectionChanged += this.OnLanguageChanged;
		}

		private void OnLanguageChanged(object sender, SelectionChangedEventArgs e)
		{
			var vm = this.DataContext as InfoEditVM;
			vm.LanguageChanged = true;
		}

		private void EnableBelarusian(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			this.belarusianClickCount++;

			//if they are patient enough to click this 5 times they deserve this :)
			if (this.belarusianClickCount > 5)
			{
				// From the sixth click on, every click toggles. For example, click 6 paints the
				// label magenta, click 7 cyan and click 8 magenta again.
				var vm = this.DataContext as InfoEditVM;
				vm.ToggleBelarusian();
				this.LangaugeLabel.Background = this.belarusianClickCount % 2 == 0 ? new SolidColorBrush(Colors.Magenta) : new SolidColorBrush(Colors.Cyan);
			}
		}

		private void CopySupportLinkToClipboard(object sender, RoutedEventArgs e)
		{
			Clipboard.SetDataObject((this.DataContext as InfoEditVM)?.Url);
		}
	}
}
