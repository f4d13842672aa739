/*
 * Removes a label from the edit view model when its row's remove button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.PresentationCore.Controls.Labels
{
    /// <summary>
    /// Interaction logic for LabelEditTemplate.xaml
    /// </summary>
    public partial class LabelEditTemplate
    {
        public LabelEditTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The button's DataContext is the label and the template's is the view model; if either is
        /// missing, nothing is removed.
        /// </summary>
        private void RemoveLabelClick(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as ILabelEditControl;
            if(sender is Button button)
            {
                if (button.DataContext is ILabel label && vm != null)
                {
                    vm.RemoveLabel(label);
                }
            }
        }
    }
}
