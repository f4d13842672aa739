/*
 * Carries the module name, table, column and connection string that EncryptedDataMigration works
 * on.
 */
namespace TELTATRA.DataCore
{
    public class TableInfoDto
    {
        public string ModuleName { get; set; }

        public string TableName { get; set; }

        public string ProtectedFieldName { get; set; }

        public string ConnectionString { get; set; }
    }
}
