using System.Data.SqlClient;

namespace TELTATRA.DataCore.Helpers
{
    public static class SqlReaderExtensions
    {
        /// <summary>
        /// Return Value of SQLDataReader object
        /// </summary>
        /// <param name="reader">SqlDataReader</param>
        /// <param name="columnIndex">Column Index</param>
        /// <returns>String Value or empty string</returns>
        public static string TryGetString(this SqlDataReader reader, int columnIndex)
        {
            if (reader != null && !reader.IsDBNull(columnIndex))
            {
                return reader.GetString(columnIndex);
            }

            return string.Empty;
        }
    }
}
