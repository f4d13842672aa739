using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using TELTATRA.PresentationCore;
using TELTATRA.PresentationCore.Controls.ModuleTypeSelector;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.Navigation.UI.WPF.Resources ;

namespace TELTATRA.Navigation.UI.WPF.Controls
{
    /// <summary>
    /// Interaction logic for FormatTypeSelectionDialog.xaml
    /// </summary>
    public partial class FormatTypeSelectionDialog : UserControl
    {
        #region Properties

        public string FormatSelectionMessage { get; set; } = NavigationStringResources.Message_SelectTheFormatType;
        public string NotifierSelectionMessage { get; set; } = NavigationStringResources.Message_SelectTheNotifier;
        
        
        public string SelectedModuleType { get; set; }
        public bool IsSimpleFormatSelected { get; set; }
        public List<ModuleType> Modules { get; set; }

        #endregion

        public FormatTypeSelectionDialog()
        {
            InitializeComponent();
            DataContext = this;
        }

        #region Event Handlers

        /// <summary>
        /// Handles the OnClick event of the RadButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void NotifierSelected(object sender, RoutedEventArgs e)
        {
            var notifierTypeButton = sender as RadButton;
            SelectedModuleType = notifierTypeButton?.Tag as string;
            CloseWindow(true);
        }

        #endregion

        /// <summary>
        ///     Closes the window.
        /// </summary>
        /// <param name="result">if set to <c>true</c> [result].</param>
        private void CloseWindow(bool result)
        {
            var window = RadWindow.GetParentRadWindow(this);
            window.DialogResult = result;
            window.Close();
        }

      private void XsltBtn_OnClick(object sender, RoutedEventArgs e)
      {
          IsSimpleFormatSelected = false;
            // Display Notifier Types
            ModulesStackPanel.Visibility = Visibility.Visible;
      }

      private void SimpleBtn_OnClick(object sender, RoutedEventArgs e)
      {
         IsSimpleFormatSelected = true;
            // Display Notifier Types
            ModulesStackPanel.Visibility = Visibility.Visible;
      }
   }

   public delegate void AddModuleFormatDelegate(string moduleType);

    public delegate void FilterByFormatTypeDelegate(bool IsSimpleFormatFilter);
}
