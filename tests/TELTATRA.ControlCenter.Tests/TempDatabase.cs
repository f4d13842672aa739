using System;
using System.IO;
using System.Reflection;
using LiteDB;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;

namespace TELTATRA.ControlCenter.Tests
{
    /// <summary>
    /// Points DatabaseProvider at a fresh ControlCenter.db in a temp folder for one test.
    /// </summary>
    public sealed class TempDatabase : IDisposable
    {
        public TempDatabase()
        {
            Folder = Path.Combine(Path.GetTempPath(), "cc-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Database = new LiteDatabase($"Filename={Path.Combine(Folder, "ControlCenter.db")}; Connection=shared");
            SetDatabase(Database);
        }

        public string Folder { get; }

        public LiteDatabase Database { get; }

        private static void SetDatabase(LiteDatabase database) =>
            typeof(DatabaseProvider).GetProperty(nameof(DatabaseProvider.ControlCenterDatabase), BindingFlags.Public | BindingFlags.Static)
                .GetSetMethod(true).Invoke(null, new object[] { database });

        /// <summary>
        /// Waits out the change event that the repositories raise 500 ms after a save, so its reload of the shared
        /// ConfigurationManager does not land in the middle of a test.
        /// </summary>
        public void AwaitChangeEvents() => System.Threading.Thread.Sleep(700);

        public void Dispose()
        {
            // A save raises the repositories' change event 500 ms later, and its handlers read again: an empty
            // in-memory database takes those reads, so DatabaseProvider never opens the real ControlCenter.db.
            SetDatabase(new LiteDatabase(new MemoryStream()));
            // A read that such a handler began before the swap must end first: in shared mode it holds a
            // mutex that only its own thread may release, and closing the database under it throws.
            AwaitChangeEvents();
            Database.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
