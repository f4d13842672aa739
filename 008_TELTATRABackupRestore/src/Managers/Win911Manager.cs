/*
 * Stops and restarts locally installed services and processes around a backup or restore, and runs
 * each module's database migration tool. It handles Windows services picked by display name, WPF
 * host executables found under the install folder, and the mapper and workspace processes.
 * Services and WpfModels are shared static lists: HasServices must run first to fill Services, and
 * StopAllApplications fills WpfModels, which StartAllApplications then reuses. Long operations run
 * on pool threads and report progress through CurrentStepMessage. Cancellation is checked only
 * between steps, never inside one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Windows.Threading;
using TELTATRA.BackupRestore.Helpers;
using TELTATRA.BackupRestore.Models;
using TELTATRA.BackupRestore.Resources;
using TELTATRA.BackupRestore.ViewModels;

namespace TELTATRA.BackupRestore.Managers
{
    public static class Win911Manager
    {
        public static async Task StopAllApplications(System.Threading.CancellationTokenSource cancellationTokenSource)
        {
            await StopAllServices(cancellationTokenSource);
            GetWpfHosts();
            // Cancellation is checked after the services are stopped and the host list is built,
            // so a cancel skips killing the hosts, mapper and workspace but leaves the services
            // stopped.
            if (cancellationTokenSource?.IsCancellationRequested == true) return;
            await StopWpfHosts();
            await StopMapper();
            await StopWorkspace();
        }
        public static async Task StartAllApplications(System.Threading.CancellationTokenSource cancellationTokenSource)
        {
            await StartAllServices(cancellationTokenSource);
            // After a cancel the WPF hosts are not restarted, while services started before the
            // cancel stay running.
            if (cancellationTokenSource?.IsCancellationRequested == true) return;
            StartWpfHosts();
        }

        /// <summary>
        /// Null until GetServices runs, so StopAllServices and StartAllServices throw if
        /// HasServices was never called.
        /// </summary>
        public static List<ServiceModel> Services { get; set; }
        public static async Task<bool> HasServices()
        {
            await GetServices();
            return Services.Any();
        }
        private static async Task GetServices()
        {
            Services = new List<ServiceModel>();

            await Task.Run(() =>
            {
                try
                {
                    var services = ServiceController.GetServices();
                    // Contains is a case-sensitive match. If listing fails, the exception is
                    // logged and Services keeps whatever was added before the failure.
                    foreach (var service in services.Where(s => s.DisplayName.Contains("TELTATRA")))
                        Services.Add(new ServiceModel
                        {
                            DisplayName = service.DisplayName,
                            ServiceName = service.ServiceName,
                            Status = service.Status
                        });
                }
                catch (Exception e)
                {
                    Logger.WriteLogEntry(e.ToString());
                }
            });

            if (Services.Any())
                Logger.WriteLogEntry($"Local TELTATRA Services found:\n\t\t\t\t\t{string.Join("\n\t\t\t\t\t", Services)}");
            else
                Logger.WriteLogEntry("No local TELTATRA services found.");
        }
        public static async Task StopAllServices(System.Threading.CancellationTokenSource cancellationTokenSource)
        {
            foreach (var service in Services)
            {
                // Checked before each service, so a cancel leaves the remaining services in their
                // current state.
                if (cancellationTokenSource?.IsCancellationRequested == true) return;
                await StopService(service);
            }
        }

        private static async Task StopService(ServiceModel service)
        {
            await Task.Run(() =>
            {
                try
                {
                    Logger.WriteLogEntry($"Stopping {service}");
                    CurrentStepMessage(string.Format(BackupRestoreStringResources.Step_StoppingThisService, service.DisplayName));
                    var timeout = TimeSpan.FromSeconds(30);
                    // The ServiceController is opened by display name, which it accepts as well as
                    // the service name. If the service is not running, only its current status is
                    // recorded.
                    if (!string.IsNullOrWhiteSpace(service?.DisplayName))
                        using (var serviceController = new ServiceController(service?.DisplayName))
                        {
                            if (serviceController.Status == ServiceControllerStatus.Running)
                            {
                                serviceController.Stop();
                                // WaitForStatus throws a timeout after 30 seconds; the catch logs
                                // it and service.Status keeps its previous value.
                                serviceController.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                            }
                            service.Status = serviceController.Status;
                        }
                }
                catch (Exception e)
                {
                    Logger.WriteLogEntry(e.ToString());
                }
            });
        }

        public static async Task StartAllServices(System.Threading.CancellationTokenSource cancellationTokenSource)
        {
            foreach (var service in Services)
            {
                if (cancellationTokenSource?.IsCancellationRequested == true) return;
                await StartService(service);
            }
        }
        private static async Task StartService(ServiceModel service)
        {
            await Task.Run(() =>
            {
                try
                {
                    Logger.WriteLogEntry($"Starting {service}");
                    CurrentStepMessage(string.Format(BackupRestoreStringResources.Step_StartingThisService, service.DisplayName));
                    var timeout = TimeSpan.FromSeconds(30);
                    if (!string.IsNullOrWhiteSpace(service?.DisplayName))
                        using (var serviceController = new ServiceController(service?.DisplayName))
                        {
                            // Starting a service always restarts it: a Running service goes to
                            // Stopped and then to Running, while a Stopped one is simply started.
                            if (serviceController.Status == ServiceControllerStatus.Running)
                            {
                                serviceController.Stop();
                                serviceController.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                            }
                            try
                            {
                                // A second stop attempt covers states other than Running or
                                // Stopped, such as a pending or paused service. Its errors are
                                // ignored so that Start is still tried.
                                if (serviceController.Status != ServiceControllerStatus.Stopped)
                                {
                                    serviceController.Stop();
                                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                                }
                            }
                            catch (Exception) { }
                            // If Start or the 30-second wait fails, the outer catch logs the error
                            // and the model keeps its old status.
                            serviceController.Start();
                            serviceController.WaitForStatus(ServiceControllerStatus.Running, timeout);
                            service.Status = serviceController.Status;
                        }
                }
                catch (Exception e)
                {
                    Logger.WriteLogEntry(e.ToString());
                }
            });
        }

        /// <summary>
        /// Install root under Program Files (x86), searched recursively for WPF hosts and migration
        /// tools.
        /// </summary>
        public static string Win911Path { get; } = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\TELTATRA Software\TELTATRA"; 
        public static List<FileModel> WpfModels { get; set; }
        private static void GetWpfHosts()
        {
            try
            {
                // Rebuilt on every call. If the install folder is missing, the list stays empty;
                // if the search fails, it keeps whatever was added before the failure.
                WpfModels = new List<FileModel>();

                if (Directory.Exists(Win911Path))
                {
                    foreach (var file in Directory.GetFiles(Win911Path, "*WPFH*.exe", SearchOption.AllDirectories))
                        WpfModels.Add(new FileModel(file));
                }
            }
            catch (Exception e)
            {
                Logger.WriteLogEntry(e.ToString());
            }
        }
        private static async Task StopWpfHosts()
        {
            // Only hosts whose FileModel reports OriginallyRunning are killed, by process name
            // through StopProcess.
            foreach (var wpf in WpfModels.Where(w => w.OriginallyRunning))
            {
                Logger.WriteLogEntry("Stopping WPFHost: " + wpf.Name);
                await StopProcess(wpf.Name);
            }
        }
        private static void StartWpfHosts()
        {
            foreach (var wpf in WpfModels.Where(w => w.OriginallyRunning))
            {
                Logger.WriteLogEntry("Starting WPFHost: " + wpf.Name);
                // Launches the host without waiting, and disposing the returned handle does not
                // end the process. There is no catch here, so a failed launch propagates to the
                // caller of StartAllApplications.
                System.Diagnostics.Process.Start(wpf.FilePath)?.Dispose();
            }
        }
        public static async Task MigrateModules(System.Threading.CancellationTokenSource cancellationTokenSource)
        {
            // The files are listed on the calling thread, so a missing install folder throws
            // DirectoryNotFoundException before any migration runs.
            var initializeExecutables = Directory.GetFiles(Win911Path, "InitializeDatabase.exe", SearchOption.AllDirectories);
            await Task.Run(() =>
            {
                foreach (var file in initializeExecutables)
                {
                    // Checked before each tool; a tool that has already started always runs to
                    // completion, and its exit code is not checked.
                    if (cancellationTokenSource?.IsCancellationRequested == true) return;
                    Logger.WriteLogEntry("Running database migration with " + file + " migrate");
                    // The step message names the tool's folder, so
                    // ...\Alarms\InitializeDatabase.exe reports "Alarms".
                    CurrentStepMessage(string.Format(BackupRestoreStringResources.Step_MigratingThis, new DirectoryInfo(Path.GetDirectoryName(file)).Name));

                    using (var migration = System.Diagnostics.Process.Start(new ProcessStartInfo { FileName = file, Arguments = "migrate" }))
                        migration.WaitForExit();
                }
            });
        }
        public static void ResetContactCreation()
        {
            // This folder is under the per-user local application data, not the common data
            // folder; it is deleted recursively with all its stored workspace settings, and errors
            // propagate to the caller.
            var programData = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "TELTATRA_Software");
            if (Directory.Exists(programData))
            {
                Logger.WriteLogEntry("Deleting Workspace stored settings to enable regeneration of Contacts.");
                Directory.Delete(programData, true);
            }
        }
        public static async Task StopWorkspace()
        {
            // Process names are given without the .exe extension, as GetProcessesByName expects.
            await StopProcess("TELTATRA.Navigation.UI.WPF");
        }
        public static async Task StopMapper()
        {
            await StopProcess("Module Mapper");
        }
        public static async Task StartMapperAndWait()
        {
            var mapperPath = Win911Path + @"\Module Mapper\Module Mapper.exe";
            if (!File.Exists(mapperPath))
            {
                Logger.WriteLogEntry("No Module Mapper installed");
                Logger.WriteLogEntry(BackupRestoreStringResources.Warning_NoModuleMapper);
                return;
            }
            Logger.WriteLogEntry("Starting Module Mapper");

            // Blocks a pool thread until the mapper process exits, so the awaiting caller resumes
            // only after that.
            await Task.Run(() =>
            {
                using (var mapper = System.Diagnostics.Process.Start(new ProcessStartInfo { FileName = mapperPath }))
                    mapper.WaitForExit();
            });
        }
        private static async Task StopProcess(string name)
        {
            await Task.Run(() =>
            {
                // Every process with this name is killed. A failure on one, such as a process that
                // already exited or denied access, is logged and the rest are still handled, and
                // each handle is disposed.
                var processes = Process.GetProcessesByName(name);
                foreach (var process in processes)
                {
                    try
                    {
                        Logger.WriteLogEntry("Stopping " + process.ProcessName);
                        process.Kill();
                        process.WaitForExit();
                    }
                    catch (Exception e)
                    {
                        Logger.WriteLogEntry(e.ToString());
                    }
                    finally
                    {
                        process.Dispose();
                    }
                }
            });
        }

        /// <summary>
        /// When null, CurrentStepMessage drops its message.
        /// </summary>
        public static BackupRestoreViewModel viewModel { get; set; }
        private static void CurrentStepMessage(string message)
        {
            var update = new Action(() =>
            {
                if (viewModel != null) viewModel.CurrentStepMessage = message;
            });
            // Callers run on pool threads, so the update is sent synchronously to the WPF
            // dispatcher; when no WPF Application exists, or when already on its thread, it runs
            // inline.
            Dispatcher dispatcher = System.Windows.Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess()) update();
            else dispatcher.Invoke(update);
        }
    }
}
