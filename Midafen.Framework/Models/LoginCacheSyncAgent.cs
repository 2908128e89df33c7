/*
 * Configures a Sync Framework agent that synchronizes a single table named Login between a server
 * provider and a SQL Server Compact client provider. The constructor first installs both
 * providers, then creates the Login sync table, gives it its own sync group and registers it in
 * the configuration. The Login property keeps that registration in step when the table object is
 * replaced.
 */
using Microsoft.Synchronization;
using Microsoft.Synchronization.Data;

namespace Midafen.Framework.Models
{
    /// <summary>
    /// Summary description for LoginCacheSyncAgent.
    /// </summary>
    public class LoginCacheSyncAgent : SyncAgent
    {
        #region Public Properties

        private LoginSyncTable _loginSyncTable;
        [System.Diagnostics.DebuggerNonUserCode()]
        public LoginSyncTable Login
        {
            get
            {
                return this._loginSyncTable;
            }
            set
            {
                // The old table is removed before the new one is added, so the configuration never
                // lists two Login tables after a swap.
                this.Configuration.SyncTables.Remove(this._loginSyncTable);
                this._loginSyncTable = value;
                this.Configuration.SyncTables.Add(this._loginSyncTable);
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Sync Agent class for LoginCacheSyncAgent
        /// </summary>
        public LoginCacheSyncAgent()
        {
            this.InitializeSyncProviders();
            this.InitializeSyncTables();
        }
        #endregion

        #region Sync Table Initialization
        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeSyncProviders()
        {
            this.RemoteProvider = new LoginCacheServerSyncProvider();
            this.LocalProvider = new LoginCacheClientSyncProvider();
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeSyncTables()
        {
            this._loginSyncTable = new LoginSyncTable();
            // Each table needs a sync group before synchronizing; here the Login table is the only
            // member of its group.
            this._loginSyncTable.SyncGroup = new SyncGroup("LoginSyncTableSyncGroup");
            this.Configuration.SyncTables.Add(this._loginSyncTable);
        }
        #endregion

        #region Table-specific SyncAdapters

        public class LoginSyncTable : SyncTable
        {
            public LoginSyncTable()
            {
                this.InitializeTableOptions();
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            private void InitializeTableOptions()
            {
                this.TableName = "Login";
                // If the Login table already exists in the client database its rows are uploaded;
                // otherwise a new table is created.
                this.CreationOption = TableCreationOption.UploadExistingOrCreateNewTable;
            }
        }
        #endregion
    }
}
