/*
 * Provides a server-side Sync Framework provider that serves data through a single
 * LoginSyncAdapter. Both constructors register that adapter and a command that reads the new
 * anchor. Only the string overload sets a SqlConnection, so after the parameterless one the base
 * Connection is left unset.
 */
namespace Midafen.Framework.Models
{
    public class LoginCacheServerSyncProvider : Microsoft.Synchronization.Data.Server.DbServerSyncProvider
    {
        private LoginSyncAdapter _loginSyncAdapter;

        public LoginCacheServerSyncProvider()
        {
            InitializeSyncAdapters();
            InitializeNewAnchorCommand();
        }

        public LoginCacheServerSyncProvider(string connectionString)
        {
            InitializeConnection(connectionString);
            InitializeSyncAdapters();
            InitializeNewAnchorCommand();
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        public LoginSyncAdapter LoginSyncAdapter
        {
            get
            {
                return this._loginSyncAdapter;
            }
            set
            {
                this._loginSyncAdapter = value;
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeConnection(string connectionString)
        {
            base.Connection = new System.Data.SqlClient.SqlConnection(connectionString);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeSyncAdapters()
        {
            // The LoginSyncAdapter property exposes this field; replacing it through the setter
            // does not change the adapter already registered in SyncAdapters.
            _loginSyncAdapter = new LoginSyncAdapter();
            base.SyncAdapters.Add(_loginSyncAdapter);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeNewAnchorCommand()
        {
            this.SelectNewAnchorCommand = new System.Data.SqlClient.SqlCommand();
            // The new anchor is SQL Server's current change-tracking version, returned through a
            // bigint output parameter; changes between the previous anchor and this one are what
            // get downloaded.
            this.SelectNewAnchorCommand.CommandText = "Select @sync_new_received_anchor = CHANGE_TRACKING_CURRENT_VERSION()";
            this.SelectNewAnchorCommand.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter p = new System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", System.Data.SqlDbType.BigInt);
            p.Direction = System.Data.ParameterDirection.Output;
            SelectNewAnchorCommand.Parameters.Add(p);
        }
    }
}
