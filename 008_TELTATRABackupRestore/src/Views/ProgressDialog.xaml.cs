/*
 * Code-behind for a progress dialog shown while an asynchronous task runs. The caller supplies a
 * CancellationTokenSource whose token the task can observe. Cancel logs the request, signals that
 * source and closes the hosting window. A second handler opens the log file with its associated
 * program and shows any failure in an alert.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using Telerik.Windows.Controls;
using TELTATRA.BackupRestore.Helpers;

namespace TELTATRA.BackupRestore.Views
{
    /// <summary>
    /// ProgressDialog that is a colloseum for an asynchronous task.
    /// </summary>
    public partial class ProgressDialog
    {
        /// <value>
        /// Sender for cancellation tokens
        /// </value>
        public CancellationTokenSource CancellationTokenSource { get; }

        public ProgressDialog(CancellationTokenSource cancellationTokenSOurce)
        {
            InitializeComponent();
            CancellationTokenSource = cancellationTokenSOurce;
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            Logger.WriteLogEntry("User canceled progress");
            CancellationTokenSource?.Cancel();
            // This closes the dialog only when a RadWindow ancestor exists; otherwise nothing
            // happens.
            this.ParentOfType<RadWindow>()?.Close();
        }

        private void OpenLogFile(object sender, RoutedEventArgs e)
        {
            try
            {
                // Start throws if the file or its associated program is missing.
                Process.Start(Logger.LogFilePath);
            }
            catch (Exception ex)
            {
                RadWindow.Alert(ex.ToString());
            }
        }
    }
}
