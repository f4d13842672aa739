/*
 * Drives the backup and restore window. Both commands pass their job to Run, which lets one job
 * run at a time, shows a cancellable progress window, checks SQL permissions and databases, and
 * reports the Result. The constructor hands itself to SqlManager and Win911Manager through static
 * fields and reads the SQL instance from the registry.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using Telerik.Windows.Controls;
using TELTATRA.BackupRestore.Helpers;
using TELTATRA.BackupRestore.Managers;
using TELTATRA.BackupRestore.Models;
using TELTATRA.BackupRestore.Resources;
using TELTATRA.BackupRestore.Views;

namespace TELTATRA.BackupRestore.ViewModels
{
    public class BackupRestoreViewModel : INotifyPropertyChanged
    {
        private string backupFolder;
        private string sqlInstance;
        private string currentStepMessage;
        private bool isBusy;

        public BackupRestoreViewModel()
        {
            // These static fields are overwritten by each new view model, so the managers see only
            // the latest one.
            SqlManager.viewModel = this;
            Win911Manager.viewModel = this;
            sqlInstance = RegistryManager.GetSqlServer();
            BackupCommand = new DelegateCommand(async o => await Run(Backup));
            RestoreCommand = new DelegateCommand(async o => await ChooseAndRestore());
            OpenLogCommand = new DelegateCommand(o => Process.Start(Logger.LogFilePath));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string BackupFolder
        {
            get => backupFolder;
            set { backupFolder = value; OnPropertyChanged(nameof(BackupFolder)); }
        }

        public string SqlInstance
        {
            get => sqlInstance;
            set { sqlInstance = value; OnPropertyChanged(nameof(SqlInstance)); }
        }

        public string CurrentStepMessage
        {
            get => currentStepMessage;
            set { currentStepMessage = value; OnPropertyChanged(nameof(CurrentStepMessage)); }
        }

        public bool IsBusy
        {
            get => isBusy;
            set { isBusy = value; OnPropertyChanged(nameof(IsBusy)); }
        }

        public ICommand BackupCommand { get; }

        public ICommand RestoreCommand { get; }

        public ICommand OpenLogCommand { get; }

        private Task<Result> Backup(CancellationTokenSource cancellationTokenSource)
        {
            // A missing folder fails before any SQL work, and Run shows this message as an alert.
            if (!Directory.Exists(BackupFolder))
                return Task.FromResult(new Result(false, "Backup folder does not exist."));
            return SqlManager.BeginBackup(BackupFolder, cancellationTokenSource);
        }

        private async Task ChooseAndRestore()
        {
            var dialog = new OpenFileDialog { Filter = "Zip (*.zip)|*.zip", InitialDirectory = BackupFolder };
            if (dialog.ShowDialog() != true)
                return;
            // The zip's folder becomes BackupFolder, which Restore uses for matching and for temp
            // cleanup.
            BackupFolder = Path.GetDirectoryName(dialog.FileName);
            await Run(cancellationTokenSource => Restore(dialog.FileName, cancellationTokenSource));
        }

        private async Task<Result> Restore(string backupFile, CancellationTokenSource cancellationTokenSource)
        {
            var match = SqlManager.DoesBackupMatchTarget(backupFile, BackupFolder);
            // A mismatch is only a warning. Yes continues; any other answer cleans the temp folder
            // and returns a failed Result with no message, which Run does not show as an alert.
            if (!match.Success && MessageBox.Show(match.Message, BackupRestoreStringResources.Title, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                ZipManager.CleanupTempDirectory(BackupFolder);
                return new Result();
            }

            // The applications are stopped here and started again at the end even when the restore
            // fails or is cancelled, unless an exception is thrown.
            await Win911Manager.HasServices();
            await Win911Manager.StopAllApplications(cancellationTokenSource);
            var result = await SqlManager.BeginRestore(BackupFolder, cancellationTokenSource);
            ZipManager.CleanupTempDirectory(BackupFolder);
            // Migration and the contact reset run only after a successful, uncancelled restore,
            // and the mapper is awaited only when logical system names differ.
            if (result.Success && !cancellationTokenSource.IsCancellationRequested)
            {
                await Win911Manager.MigrateModules(cancellationTokenSource);
                Win911Manager.ResetContactCreation();
                if (!SqlManager.DoLogicalSystemNamesMatch())
                    await Win911Manager.StartMapperAndWait();
            }
            await Win911Manager.StartAllApplications(cancellationTokenSource);
            return result;
        }

        private async Task Run(Func<CancellationTokenSource, Task<Result>> job)
        {
            // A job that is already running makes any further command return at once.
            if (IsBusy)
                return;
            IsBusy = true;
            // The same token source goes to the progress dialog and to the job.
            var cancellationTokenSource = new CancellationTokenSource();
            var progressWindow = new RadWindow { Header = BackupRestoreStringResources.Title, Content = new ProgressDialog(cancellationTokenSource) };
            progressWindow.Show();
            try
            {
                Result result;
                // The instance must first pass the permission check and then hold the Win911
                // databases; only then does the job run.
                if (!await SqlManager.SetInstanceAndCheckPermissions(SqlInstance))
                    result = new Result(false, BackupRestoreStringResources.Error_SqlPermission);
                else if (!await SqlManager.HasWin911Databases())
                    result = new Result(false, string.Format(BackupRestoreStringResources.Error_NoWin911Databases, SqlInstance));
                else
                    result = await job(cancellationTokenSource);

                // A successful result's message also becomes the step message, but only failures
                // that carry a message are shown as alerts.
                CurrentStepMessage = result.Message;
                if (!result.Success && !string.IsNullOrEmpty(result.Message))
                    RadWindow.Alert(result.Message);
            }
            catch (Exception e)
            {
                Logger.WriteLogEntry(e.ToString());
                RadWindow.Alert(e.Message);
            }
            finally
            {
                // Runs on every path, so an exception still closes the window and clears IsBusy.
                progressWindow.Close();
                IsBusy = false;
            }
        }

        private void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
