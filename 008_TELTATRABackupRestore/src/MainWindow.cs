/*
 * The GUI mode's main window: its constructor loads the XAML-defined content and sets the title
 * from localized resources.
 */
using System.Windows;
using TELTATRA.BackupRestore.Helpers;
using TELTATRA.BackupRestore.Resources;

namespace TELTATRA.BackupRestore
{
    public partial class MainWindow : Window
    {
        public static string[] Args { get; set; }

        public MainWindow()
        {
            InitializeComponent();
            Title = BackupRestoreStringResources.Title;
        }

    }
}
