/*
 * Single-letter keys naming the folder, SQL instance and logical-system arguments.
 */
namespace TELTATRA.BackupRestore.Helpers
{
    public static class ArgumentKey
    {
        public const string Folder = "f";
        public const string Sql = "s";
        public const string LogicalSystem = "l";
    }
}
