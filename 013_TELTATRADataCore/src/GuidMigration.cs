/*
 * Gives existing Guids new version-4 values, remembers each old-to-new pair, and later rewrites a
 * table column using those pairs. Callers map Guids first through MigrateGuidToV4 and can look
 * them up with GetMappedV4Guid. They then call UpdateGuids once for each table and field that
 * holds the old values.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Extensions;

namespace TELTATRA.DataCore
{
    public class GuidMigration
    {
        private Dictionary<Guid, Guid> guidMigrationMap = new Dictionary<Guid, Guid>();
        /// <summary>
        /// The placeholders are {0} table, {1} field, {2} old value and {3} new value.
        /// </summary>
        private string updateSQL = @"UPDATE {0} SET {1} = '{3}' WHERE {1} = '{2}'";

        public Guid MigrateGuidToV4(Guid guid)
        {
            Guid guid4 = guid.ToVersion4();

            // Because this assigns through the indexer, mapping the same Guid twice keeps the
            // latest result.
            guidMigrationMap[guid] = guid4;

            return guid4;
        }

        public Guid GetMappedV4Guid(Guid guid)
        {
            if (guidMigrationMap.ContainsKey(guid))
            {
                return guidMigrationMap[guid];
            }
            // A Guid with no mapping is returned unchanged.
            return guid;
        }

        public void UpdateGuids(DbContext dbContext, string table, string field)
        {
            foreach (var guid in guidMigrationMap.Keys)
            {
                UpdateGuid(dbContext, table, field, guid.ToString(), guidMigrationMap[guid].ToString());
            }
        }

        private void UpdateGuid(DbContext dbContext, string table, string field, string oldGuid, string newGuid)
        {
            try
            {
                string updateCommandText = String.Format(updateSQL, table, field, oldGuid, newGuid);
                dbContext.Database.ExecuteSqlCommand(updateCommandText);
            }
            catch (Exception ex)
            {
                EventLogWriter.Singleton.WriteInformationToLog($"The following error occurred while migrating Guid. {ex}", "");
                throw;
            }
        }

    }
}
