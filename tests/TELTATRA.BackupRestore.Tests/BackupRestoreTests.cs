/*
 * Tests a backup and restore tool from two sides: its executable is started under Mono and judged
 * by exit code and log text, while its zip, SQL matching and registry helpers are called
 * in-process. Each test gets fresh temp folders from NewFolder, so no files are shared between
 * them. The in-process tests do share process-wide state. SqlManager.Win911Databases is a static
 * list that one test assigns. The registry test sets MONO_REGISTRY_PATH for the whole test process
 * and leaves it set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Microsoft.Win32;
using TELTATRA.BackupRestore.Helpers;
using TELTATRA.BackupRestore.Managers;
using Xunit;

namespace TELTATRA.BackupRestore.Tests
{
    public class BackupRestoreTests
    {
        static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "br-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        // Runs the exe under Mono with its log going to a private temp folder; returns exit code and log text.
        static (int, string) RunCommandLine(string arguments)
        {
            var temp = NewFolder();
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TELTATRA.BackupRestore.exe");
            var start = new ProcessStartInfo("mono", $"\"{exe}\" {arguments}") { UseShellExecute = false, RedirectStandardOutput = true };
            // .NET on Unix takes its temp path from TMPDIR, so the tool's log lands in this fresh
            // folder, where the read below expects it.
            start.EnvironmentVariables["TMPDIR"] = temp;
            using (var process = Process.Start(start))
            {
                // Standard output is drained before waiting; otherwise a full pipe buffer could
                // block the child and the two-minute wait would fail.
                process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(120000));
                // ReadAllText throws if the tool wrote no log, so a missing log fails the test as
                // well.
                return (process.ExitCode, File.ReadAllText(Path.Combine(temp, "TELTATRA Backup Restore.log")));
            }
        }

        [Fact]
        public void Command_line_without_sql_instance_asks_for_it()
        {
            // Only -f is given; the tool is expected to exit 0 after asking for -s and before any
            // backup check starts.
            var (exitCode, log) = RunCommandLine("-f " + NewFolder());

            Assert.Equal(0, exitCode);
            Assert.Contains("Please specify SQL Server instance with -s <target>", log);
            Assert.DoesNotContain("Starting Backup Checks", log);
        }

        [Fact]
        public void Backup_against_unreachable_instance_logs_failure_and_exits_1()
        {
            var folder = NewFolder();
            // The escaped quotes pass the instance as one argument, localhost\BOGUS, which the log
            // is expected to echo back verbatim.
            var (exitCode, log) = RunCommandLine($"-f {folder} -s \"localhost\\BOGUS\" -l Site");

            Assert.Equal(1, exitCode);
            Assert.Contains($"SQL Instance target: localhost\\BOGUS Backup folder: {folder}", log);
            Assert.Contains("Unable to connect to the SQL Server instance", log);
        }

        [Fact]
        public void Zip_step_packs_bak_files_and_clears_temp_folder()
        {
            var folder = NewFolder();
            // The helper must create this directory, since File.WriteAllText below throws if the
            // folder is missing.
            var temp = ZipManager.GetWin911TempDirectory(folder);
            File.WriteAllText(Path.Combine(temp, "Site.Dispatcher.Alarm.bak"), "a");
            File.WriteAllText(Path.Combine(temp, "Site.Dispatcher.Log.bak"), "b");

            var zip = ZipManager.CreateBackupZipFile(folder, "Site");
            ZipManager.CleanupTempDirectory(folder);

            Assert.Contains("TELTATRA Backup-Site-", zip);
            using (var archive = ZipFile.OpenRead(zip))
                Assert.Equal(new[] { "Site.Dispatcher.Alarm.bak", "Site.Dispatcher.Log.bak" }, archive.Entries.Select(e => e.Name).OrderBy(n => n));
            Assert.False(Directory.Exists(temp));
        }

        /// <summary>
        /// CreateFromDirectory leaves out the base folder, so each entry is just
        /// "&lt;name&gt;.bak". The zip goes in a separate folder so it is not inside the folder it
        /// packs.
        /// </summary>
        static string MakeBackupZip(params string[] databases)
        {
            var source = NewFolder();
            foreach (var database in databases)
                File.WriteAllText(Path.Combine(source, database + ".bak"), "x");
            var zip = Path.Combine(NewFolder(), "backup.zip");
            ZipFile.CreateFromDirectory(source, zip);
            return zip;
        }

        [Fact]
        public void Backup_matches_target_by_module_name_across_logical_systems()
        {
            // Static target list that DoesBackupMatchTarget compares against; it stays set for
            // later tests.
            SqlManager.Win911Databases = new List<string> { "Plant.Dispatcher.Alarm", "Plant.Dispatcher.Log" };

            // Backup "Site.Dispatcher.alarm" matches target "Plant.Dispatcher.Alarm" despite the
            // different first part and letter case. The call also records that the logical system
            // names differ.
            var match = SqlManager.DoesBackupMatchTarget(MakeBackupZip("Site.Dispatcher.alarm", "Site.Dispatcher.Log"), NewFolder());
            Assert.True(match.Success);
            Assert.False(SqlManager.DoLogicalSystemNamesMatch());

            // Users is extra and Log is missing, and the message is expected to name both. Both
            // sides use Plant, so the names match this time.
            var mismatch = SqlManager.DoesBackupMatchTarget(MakeBackupZip("Plant.Dispatcher.Alarm", "Plant.Dispatcher.Users"), NewFolder());
            Assert.False(mismatch.Success);
            Assert.Contains("Users does not exist in", mismatch.Message);
            Assert.Contains("Log is not in the backup archive", mismatch.Message);
            Assert.True(SqlManager.DoLogicalSystemNamesMatch());
        }

        [Fact]
        public void Reads_sql_server_and_logical_system_from_the_registry()
        {
            // Set before Registry is first touched, so Mono keeps the keys written below in this
            // fresh folder.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", NewFolder());
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Wow6432Node\Classes\CLSID\{28348216-4658-427C-AD63-EBADD20F1ED2}"))
            {
                key.SetValue("SQLServer", @"localhost\TELTATRA");
                key.SetValue("LogicalSystem", "Plant");
            }

            Assert.Equal(@"localhost\TELTATRA", RegistryManager.GetSqlServer());
            Assert.Equal("Plant", RegistryManager.GetLogicalSystem());
        }
    }
}
