/*
 * Runs a two-step picker inside a RadWindow. Choosing XSLT or Simple records
 * IsSimpleFormatSelected and reveals the module panel. Choosing a module button then stores its
 * Tag as SelectedModuleType and closes the window with a true result. The two delegate types
 * declared here are the callbacks that the editor template invokes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using static TELTATRA.PresentationCore.Controls.ModuleTypeSelector.ModuleTypeSelector;
using TELTATRA.Navigation.Strings.Resources;
namespace TELTATRA.Navigation.UI.WPF.Controls
{

    public partial class FormatTypeSelectionDialog : UserControl
    {
        public string SelectedModuleType { get; set; } = null!;
        public bool IsSimpleFormatSelected { get; set; }


        public string FormatSelectionMessage { get; set; } = NavigationStringResources.Message_SelectTheFormatType;
        public string NotifierSelectionMessage { get; set; } = NavigationStringResources.Message_SelectTheNotifier;
        public List<ModuleType> Modules { get; set; } = null!;
        public FormatTypeSelectionDialog()
        {
            InitializeComponent();

            // Binds the XAML to this control, so it reads Modules and both messages. These are
            // plain properties that raise no change notification, so set them before the view
            // binds.
            DataContext = this;
        }

        void XsltBtn_OnClick(object sender, RoutedEventArgs e)
        {
            IsSimpleFormatSelected = false;
            ModulesStackPanel.Visibility = Visibility.Visible;
        }
        void SimpleBtn_OnClick(object sender, RoutedEventArgs e)
        {
            IsSimpleFormatSelected = true;
            ModulesStackPanel.Visibility = Visibility.Visible;

        }
        void NotifierSelected(object sender, RoutedEventArgs e)
        {
            // This is null if the sender is not a RadButton or its Tag is not a string. The window
            // still closes with true.
            SelectedModuleType = (sender as RadButton)?.Tag as string;
            CloseWindow(true);

        }

        void CloseWindow(bool result)
        {
            var window = RadWindow.GetParentRadWindow(this);
            // Setting DialogResult before Close lets the code that opened the window read which
            // way it was closed.
            window.DialogResult = result;
            window.Close();
        }
    }

    public delegate void AddModuleFormatDelegate(string moduleType);

    /// <summary>
    /// A value of true selects simple formats and false selects XSLT, matching both handlers.
    /// </summary>
    public delegate void FilterByFormatTypeDelegate(bool IsSimpleFormatFilter);
}
