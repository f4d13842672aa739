/*
 * Dialog content that lists module types as buttons and records the chosen type. Clicking an
 * enabled button stores its Type and closes the hosting RadWindow with a true result. The host
 * fills SelectionMessage and Modules, which raise no change notification.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Controls.ModuleTypeSelector
{
    public partial class ModuleTypeSelector
    {
        public string SelectionMessage { get; set; }
        public List<ModuleType> Modules { get; set; }
        public string SelectedModuleType { get; set; }

        public ModuleTypeSelector()
        {
            InitializeComponent();
            // The control binds to its own properties.
            DataContext = this;
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // The type string comes from the button's Tag, which is bound to ModuleType.Type.
            SelectedModuleType = (sender as RadButton)?.Tag as string;
            CloseWindow(true);
        }

        private void CloseWindow(bool result)
        {
            // The control must be hosted in a RadWindow, and a DialogResult of true tells the
            // caller that a selection was made.
            var window = RadWindow.GetParentRadWindow(this);
            window.DialogResult = result;
            window.Close();
        }

        public class ModuleType
        {
            public string Name { get; set; }
            public string Type { get; set; }
            public bool ShowWarningIcon { get; set; }
            public string WarningMessage { get; set; }
            public bool CanCreate { get; set; }
        }
    }
}
