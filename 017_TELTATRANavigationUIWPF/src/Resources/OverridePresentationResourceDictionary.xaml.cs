/*
 * Loads this resource dictionary's XAML-defined contents through InitializeComponent when it is
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELTATRA.Navigation.UI.WPF.Resources {
    public partial class OverridePresentationResourceDictionary {
        public OverridePresentationResourceDictionary() => InitializeComponent();
    }
}
