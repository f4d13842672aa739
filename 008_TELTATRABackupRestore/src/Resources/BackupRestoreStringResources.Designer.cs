using System.Globalization;
using System.Resources;

namespace TELTATRA.BackupRestore.Resources
{
    /// <summary>
    /// Strongly-typed access to BackupRestoreStringResources.resx.
    /// </summary>
    public class BackupRestoreStringResources
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager("TELTATRA.BackupRestore.Resources.BackupRestoreStringResources", typeof(BackupRestoreStringResources).Assembly));

        public static CultureInfo Culture { get; set; }

        public static string Title => ResourceManager.GetString("Title", Culture);

        public static string Error_SqlPermission => ResourceManager.GetString("Error_SqlPermission", Culture);

        public static string Error_NoWin911Databases => ResourceManager.GetString("Error_NoWin911Databases", Culture);

        public static string Error_DatabaseMissmatch => ResourceManager.GetString("Error_DatabaseMissmatch", Culture);

        public static string Step_StartingSQLBackup => ResourceManager.GetString("Step_StartingSQLBackup", Culture);

        public static string Step_BackupUpThis => ResourceManager.GetString("Step_BackupUpThis", Culture);

        public static string Step_CreatingZip => ResourceManager.GetString("Step_CreatingZip", Culture);

        public static string Step_CleaningTemp => ResourceManager.GetString("Step_CleaningTemp", Culture);

        public static string Step_RestoringThis => ResourceManager.GetString("Step_RestoringThis", Culture);

        public static string Step_StoppingThisService => ResourceManager.GetString("Step_StoppingThisService", Culture);

        public static string Step_StartingThisService => ResourceManager.GetString("Step_StartingThisService", Culture);

        public static string Step_MigratingThis => ResourceManager.GetString("Step_MigratingThis", Culture);

        public static string Warning_ThisDoesNotExistInThat => ResourceManager.GetString("Warning_ThisDoesNotExistInThat", Culture);

        public static string Warning_ThisNotInBackup => ResourceManager.GetString("Warning_ThisNotInBackup", Culture);

        public static string Warning_DatabaseInvalidContinue => ResourceManager.GetString("Warning_DatabaseInvalidContinue", Culture);

        public static string Warning_NoModuleMapper => ResourceManager.GetString("Warning_NoModuleMapper", Culture);
    }
}
