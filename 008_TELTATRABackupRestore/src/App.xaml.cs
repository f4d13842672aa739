/*
 * Sets the thread's culture and UI culture from the code CultureManager reads from program data,
 * then opens the main window, so resource lookups use that language.
 */
using System.Globalization;
using System.Threading;
using System.Windows;
using TELTATRA.BackupRestore.Helpers;

namespace TELTATRA.BackupRestore
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            var culture = new CultureInfo(CultureManager.GetCultureFromProgramData());
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            base.OnStartup(e);
            new MainWindow().Show();
        }
    }
}
