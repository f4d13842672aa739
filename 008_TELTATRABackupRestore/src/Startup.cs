/*
 * Program entry point that picks a mode from the command line. With no arguments it starts the WPF
 * application; otherwise it runs the automated argument handling and blocks until it finishes.
 * Both paths return exit code 0.
 */
using System;
using System.Windows;
using TELTATRA.BackupRestore.Helpers;
using TELTATRA.BackupRestore.Resources;

namespace TELTATRA.BackupRestore
{
    public class Startup
    {
        /// <summary>
        /// WPF requires a single-threaded apartment on the UI thread, which StartGui uses.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // Startup logging
            Logger.WriteLogEntry("");
            Logger.WriteLogEntry("");
            Logger.WriteLogEntry("");
            Logger.WriteLogEntry("----------------------  Starting TELTATRA Backup Restore  ----------------------");
            Logger.WriteLogEntry("");

            // Start GUI mode
            if (args.Length == 0)
            {
                Logger.WriteLogEntry("GUI Mode");
                StartGui();
            }
            // Start background automated mode
            else
            {
                Logger.WriteLogEntry("Background Automated Mode");
                // Wait keeps Main from returning before the asynchronous handling completes.
                ArgumentParser.HandleArguments().Wait();
            }

            // say goodbye
            return 0;
        }

        private static void StartGui()
        {
            var app = new App();
            // App.xaml resources must be loaded before Run, which blocks until the application
            // shuts down.
            app.InitializeComponent();
            app.Run();
        }
    }
}
