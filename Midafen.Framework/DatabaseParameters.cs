/*
 * Bundles a sync agent, a context type, a local database name and a sync id, and on request builds
 * a local connection for them using ESqlVersion.Ce35 and the local password. The constructor only
 * stores values; LocalConnection stays unset until CreateConnection is called and its checks pass.
 */
namespace Midafen.Framework
{
    #region USING
    using System;
    using Microsoft.Synchronization;
    using Microsoft.Synchronization.Data;
    using Microsoft.Synchronization.Data.SqlServerCe;
    using System.Data.SqlClient;
    using Midafen.Framework.Enums;
    using Midafen.Framework.Models;
    #endregion USING

    public class DatabaseParameters
    {
        #region PROPERTIES

        public SyncAgent SyncAgent { get; private set; }

        public Type ObjectContextType { get; private set; }

        public string LocalDatabaseName { get; private set; }
        
        public string SyncId { get; private set; }

        public MidafenSqlConnection LocalConnection { get; private set; }

        #endregion PROPERTIES

        #region CONSTRUCTOR

        public DatabaseParameters(SyncAgent syncAgent, Type objectContextType, string localDatabaseName, string syncId)
        {
            this.SyncAgent = syncAgent;
            this.ObjectContextType = objectContextType;
            this.LocalDatabaseName = localDatabaseName;
            this.SyncId = syncId;
        }

        #endregion CONSTRUCTOR

        /// <summary>
        /// Any failure, including one from fetching the password, is logged through
        /// Logging.LogException and swallowed, leaving LocalConnection as it was.
        /// </summary>
        internal void CreateConnection()
        {
            try
            {
                var password = Synchronization.GetLocalPassword();

                // A missing context type, database name or password returns quietly without
                // touching LocalConnection.
                if (this.ObjectContextType == null ||
                    string.IsNullOrEmpty(this.LocalDatabaseName) ||
                    string.IsNullOrEmpty(password))
                {
                    return;
                }

                this.LocalConnection = new MidafenSqlConnection(
                    this.ObjectContextType,
                    ESqlVersion.Ce35,
                    this.LocalDatabaseName,
                    string.Empty,
                    password);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }
    }
}
