/*
 * Re-encrypts one protected column of a table in place, using plain ADO.NET on the connection
 * string in TableInfoDto. Every Id and column value is first read into a dictionary. Each value
 * then goes through CryptoHelper.UpdateEncryptionFromV4CoreToV5Core and is written back by Id with
 * a parameterised UPDATE. Rows whose conversion fails are logged and left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.DataCore.Helpers;

namespace TELTATRA.DataCore
{
    public static class EncryptedDataMigration
    {
        public static void MigrateEncryptedData(TableInfoDto tableInfoDto)
        {
            // A null argument is logged and the method returns without throwing.
            if (tableInfoDto is null)
            {
                //Log error
                EventLogWriter.Singleton.WriteInformationToLog("Provided Information is null. Unable to process with encrypted string migration", "");
                return;
            }

            using (var sqlConnection = new SqlConnection(tableInfoDto.ConnectionString))
            {
                Dictionary<Guid, string> idEncryptedDictionaries = new Dictionary<Guid, string>();

                sqlConnection.Open();

                // Column 0 is read as a Guid Id, and the table and field names go into the SQL
                // text as given.
                using (SqlCommand selectCommand = new SqlCommand("SELECT [Id], " + tableInfoDto.ProtectedFieldName + " FROM " + tableInfoDto.TableName, sqlConnection))
                {
                    using (SqlDataReader reader = selectCommand.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                // A null column value becomes an empty string through
                                // TryGetString, and a repeated Id would make Add throw.
                                idEncryptedDictionaries.Add(reader.GetGuid(0), reader.TryGetString(1));
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                }

                if (!idEncryptedDictionaries.Any())
                {
                    return;
                }

                // Updates start only after the reader is disposed, because a SqlConnection without
                // multiple active result sets cannot run a second command while a reader is open.
                foreach (KeyValuePair<Guid, string> items in idEncryptedDictionaries)
                {
                    var decryptedPasswordResult = new CryptoHelper().UpdateEncryptionFromV4CoreToV5Core(items.Value);

                    if (decryptedPasswordResult.Succeeded)
                    {
                        using (var updateCommand = new SqlCommand($"UPDATE {tableInfoDto.TableName} SET {tableInfoDto.ProtectedFieldName} = @protectedValue WHERE [Id] = @id", sqlConnection))
                        {
                            // A null converted value is stored as an empty string.
                            updateCommand.Parameters.AddWithValue("@protectedValue", decryptedPasswordResult.Result ?? string.Empty);
                            updateCommand.Parameters.AddWithValue("@id", items.Key);

                            // Success is logged only when the UPDATE changed at least one row, so
                            // an update that matches no rows leaves no log entry.
                            if (updateCommand.ExecuteNonQuery() > 0)
                            {
                                EventLogWriter.Singleton.WriteInformationToLog($"Successfully Migrated {tableInfoDto.ModuleName} {tableInfoDto.TableName} with id: {items.Key} encrypted Password strings.", "");
                            }
                        }
                    }
                    else
                    {
                        EventLogWriter.Singleton.WriteInformationToLog($"Error Migrating {tableInfoDto.ModuleName} {tableInfoDto.TableName} with id: {items.Key} encrypted Password strings. Field will not be updated.", "");
                    }
                }
            }
        }
    }
}
