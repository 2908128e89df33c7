/*
 * Gives the sync runtime the eight SQL Server Change Tracking commands it needs for dbo.Users,
 * whose rows carry a uniqueidentifier Id plus LoginName, Name, Superuser and Language. Three write
 * commands apply client changes, two conflict selects read the server's view of one Id, and three
 * incremental selects gather server changes between two anchors. All of them receive their values
 * by parameter name. Client writes are tagged with @sync_client_id_binary so they are not sent
 * back to that client. Each write and incremental select raises an error when change tracking has
 * purged versions the client still depends on.
 */
namespace Midafen.Framework.Models {
    using Microsoft.Synchronization;
    using Microsoft.Synchronization.Data;
    using Microsoft.Synchronization.Data.Server;
    using System.Data;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    
    
    /// <summary>
    /// Defines the SyncAdapter for Users.
    /// </summary>
    public class UsersSyncAdapter : SyncAdapter {
        #region Constructor
        
        /// <summary>
        /// Both initializers run here, so the adapter has its commands and TableName as soon as it
        /// is constructed.
        /// </summary>
        public UsersSyncAdapter() {
            this.InitializeCommands();
            this.InitializeAdapterProperties();
        }
        #endregion
        
        #region SyncAdapter Initialization
        
        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this method as external code by
        /// default.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeCommands() {
            this.InsertCommand = new global::System.Data.SqlClient.SqlCommand();
            // Inserts all five columns from the client's row. The WITH CHANGE_TRACKING_CONTEXT
            // prefix, preceded by a semicolon as T-SQL requires for WITH, tags the change with the
            // client id. @sync_row_count then holds @@rowcount. If
            // CHANGE_TRACKING_MIN_VALID_VERSION has passed @sync_last_received_anchor (say a
            // minimum of 300 against an anchor of 250), RAISERROR at severity 16 reaches the
            // caller as a SqlException asking for reinitialization.
            this.InsertCommand.CommandText = @";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.Users ([Id], [LoginName], [Name], [Superuser], [Language]) VALUES (@Id, @LoginName, @Name, @Superuser, @Language) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.Users')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.Users') ";
            this.InsertCommand.CommandType = global::System.Data.CommandType.Text;
            // Parameters are bound by name, so their order here does not have to match their order
            // in the SQL text.
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@LoginName", global::System.Data.SqlDbType.NVarChar));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Name", global::System.Data.SqlDbType.NVarChar));
            // Superuser is sent as Bit, while LoginName, Name and Language are NVarChar.
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Superuser", global::System.Data.SqlDbType.Bit));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Language", global::System.Data.SqlDbType.NVarChar));
            global::System.Data.SqlClient.SqlParameter syncRowCount;
            syncRowCount = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);
            // An output parameter, so the runtime can read how many rows the statement touched; 0
            // marks a write that did not take effect.
            syncRowCount.Direction = global::System.Data.ParameterDirection.Output;
            this.InsertCommand.Parameters.Add(syncRowCount);
            // The anchor is BigInt to match change-tracking version numbers.
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.DeleteCommand = new global::System.Data.SqlClient.SqlCommand();
            // Deletes @Id only if the server has no newer change from someone else.
            // CHANGETABLE(VERSION ...) supplies the row's last change version and context. The
            // delete proceeds on force write, on a NULL version, on a version at or below
            // @sync_last_received_anchor, or when the last change context equals this client's id.
            // Example: with anchor 200 and the row changed at 210 by another client, nothing is
            // deleted and @sync_row_count is 0; at version 190 the row is deleted and the count is
            // 1.
            this.DeleteCommand.CommandText = @";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.Users FROM dbo.Users JOIN CHANGETABLE(VERSION dbo.Users, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.Users.[Id] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.Users')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.Users') ";
            this.DeleteCommand.CommandType = global::System.Data.CommandType.Text;
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));
            // A @sync_force_write of 1 lets the delete win regardless of the server row's version.
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_force_write", global::System.Data.SqlDbType.Bit));
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            global::System.Data.SqlClient.SqlParameter syncRowCount1;
            syncRowCount1 = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);
            syncRowCount1.Direction = global::System.Data.ParameterDirection.Output;
            this.DeleteCommand.Parameters.Add(syncRowCount1);
            this.UpdateCommand = new global::System.Data.SqlClient.SqlCommand();
            // Overwrites LoginName, Name, Superuser and Language under the same version guard as
            // the delete; Id itself is never changed. An Id not present in dbo.Users fails the
            // inner join, so it also ends with @sync_row_count 0.
            this.UpdateCommand.CommandText = @";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.Users SET [LoginName] = @LoginName, [Name] = @Name, [Superuser] = @Superuser, [Language] = @Language FROM dbo.Users  JOIN CHANGETABLE(VERSION dbo.Users, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.Users.[Id] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.Users')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.Users') ";
            this.UpdateCommand.CommandType = global::System.Data.CommandType.Text;
            // These are the same column names as in the insert, but added in a different order,
            // which is harmless because binding is by name.
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@LoginName", global::System.Data.SqlDbType.NVarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Name", global::System.Data.SqlDbType.NVarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Superuser", global::System.Data.SqlDbType.Bit));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Language", global::System.Data.SqlDbType.NVarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_force_write", global::System.Data.SqlDbType.Bit));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            global::System.Data.SqlClient.SqlParameter syncRowCount2;
            syncRowCount2 = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);
            syncRowCount2.Direction = global::System.Data.ParameterDirection.Output;
            this.UpdateCommand.Parameters.Add(syncRowCount2);
            this.SelectConflictDeletedRowsCommand = new global::System.Data.SqlClient.SqlCommand();
            // Returns any delete recorded for @Id after @sync_last_received_anchor, with that
            // change's context and version.
            this.SelectConflictDeletedRowsCommand.CommandText = "SELECT CT.[Id], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGETABLE(CHAN" +
                "GES dbo.Users, @sync_last_received_anchor) CT WHERE (CT.[Id] = @Id AND CT.SYS_C" +
                "HANGE_OPERATION = \'D\')";
            this.SelectConflictDeletedRowsCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));
            this.SelectConflictUpdatedRowsCommand = new global::System.Data.SqlClient.SqlCommand();
            // Returns the server's current values for @Id together with its last change context
            // and version; it takes no anchor and runs no cleanup check.
            this.SelectConflictUpdatedRowsCommand.CommandText = "SELECT dbo.Users.[Id], [LoginName], [Name], [Superuser], [Language], CT.SYS_CHANG" +
                "E_CONTEXT, CT.SYS_CHANGE_VERSION FROM dbo.Users JOIN CHANGETABLE(VERSION dbo.User" +
                "s, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.Users.[Id]";
            this.SelectConflictUpdatedRowsCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectConflictUpdatedRowsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));
            this.SelectIncrementalInsertsCommand = new global::System.Data.SqlClient.SqlCommand();
            // When @sync_initialized is 0, every user row is sent as an insert, except rows whose
            // latest change since the anchor carries this client's id; the LEFT OUTER JOIN keeps
            // unchanged rows, whose context is NULL. Otherwise only 'I' changes with a creation
            // version at or below @sync_new_received_anchor are sent. With anchors 200 and 240, a
            // user created at 230 is sent and one created at 250 waits. Only this incremental
            // branch runs the cleanup check.
            this.SelectIncrementalInsertsCommand.CommandText = @"IF @sync_initialized = 0 SELECT dbo.Users.[Id], [LoginName], [Name], [Superuser], [Language] FROM dbo.Users LEFT OUTER JOIN CHANGETABLE(CHANGES dbo.Users, @sync_last_received_anchor) CT ON CT.[Id] = dbo.Users.[Id] WHERE (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary) ELSE  BEGIN SELECT dbo.Users.[Id], [LoginName], [Name], [Superuser], [Language] FROM dbo.Users JOIN CHANGETABLE(CHANGES dbo.Users, @sync_last_received_anchor) CT ON CT.[Id] = dbo.Users.[Id] WHERE (CT.SYS_CHANGE_OPERATION = 'I' AND CT.SYS_CHANGE_CREATION_VERSION  <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.Users')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.Users')  END ";
            this.SelectIncrementalInsertsCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand = new global::System.Data.SqlClient.SqlCommand();
            // Stays silent while @sync_initialized is 0. After that it returns the Ids of 'D'
            // changes above the last anchor and at or below the new one that did not come from
            // this client, then checks for purged history.
            this.SelectIncrementalDeletesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT CT.[Id] FROM CHANGETABLE(CHANGES dbo.Users" +
                @", @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION = 'D' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.Users')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.Users')  END ";
            this.SelectIncrementalDeletesCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            this.SelectIncrementalUpdatesCommand = new global::System.Data.SqlClient.SqlCommand();
            // Uses the same window and client filter as the delete select, for 'U' changes, joined
            // to dbo.Users so current column values are sent. A user inserted and then updated
            // after the anchor has a net operation of 'I' and goes through the insert select
            // instead.
            this.SelectIncrementalUpdatesCommand.CommandText = @"IF @sync_initialized > 0  BEGIN SELECT dbo.Users.[Id], [LoginName], [Name], [Superuser], [Language] FROM dbo.Users JOIN CHANGETABLE(CHANGES dbo.Users, @sync_last_received_anchor) CT ON CT.[Id] = dbo.Users.[Id] WHERE (CT.SYS_CHANGE_OPERATION = 'U' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.Users')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.Users')  END ";
            this.SelectIncrementalUpdatesCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeAdapterProperties() {
            // TableName Users is the key the sync runtime uses to pair this adapter with its table
            // in the synchronization setup; it is independent of the dbo.Users text in the
            // commands.
            this.TableName = "Users";
        }
        #endregion

    }
}
