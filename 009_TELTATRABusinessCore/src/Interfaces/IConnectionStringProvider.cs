/*
 * Supplies connection settings, optionally starting from a given System.Configuration
 * ConnectionStringSettings; both members default that argument to null.
 */
using System.Configuration;

namespace TELTATRA.BusinessCore.Interfaces
{
        public interface IConnectionStringProvider
        {
            /// <summary>
            ///     Allows overriding the configured connection string
            /// </summary>

            ConnectionStringSettings ConnectionString(ConnectionStringSettings settings = null);
            /// <summary>
            /// Returns the connection string as plain text rather than as a settings object.
            /// </summary>
            string ModifyConnectionString(ConnectionStringSettings settings = null);
        }
}
