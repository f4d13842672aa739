/*
 * Describes an executable by path and name, and records whether a process with that name was
 * running when the model was built.
 */
using System.Diagnostics;
using System.IO;

namespace TELTATRA.BackupRestore.Models
{
    public class FileModel
    {
        public FileModel(string path)
        {
            FilePath = path;
            Name = Path.GetFileNameWithoutExtension(path);
            OriginallyRunning = Process.GetProcessesByName(Name).Length > 0;
        }

        public string Name { get; }

        public string FilePath { get; }

        public bool OriginallyRunning { get; }
    }
}
