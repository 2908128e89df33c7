/*
 * Maps dbo.StandardRoles, keyed by a uniqueidentifier Id with an nvarchar Name, onto the command
 * set of a SyncAdapter built on SQL Server Change Tracking. The constructor fills eight SqlCommand
 * properties with parameterized T-SQL and then sets TableName. The sync runtime supplies the
 * @sync_* values and the column values by parameter name whenever it runs a command. Writes stamp
 * their change with the client id so the incremental selects can skip that client's own changes.
 * Every write and incremental select raises an error once change-tracking history older than the
 * client's last anchor has been purged.
 */
namespace Midafen.Framework.Models {
    using Microsoft.Synchronization;
    using Microsoft.Synchronization.Data;
    using Microsoft.Synchronization.Data.Server;
    using System.Data;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    
    
    /// <summary>
    /// Defines the SyncAdapter for StandardRoles.
    /// </summary>
    public class StandardRolesSyncAdapter : SyncAdapter {
        #region Constructor
        
        /// <summary>
        /// Every command and the table name are set before the instance is returned.
        /// </summary>
        public StandardRolesSyncAdapter() {
            this.InitializeCommands();
            this.InitializeAdapterProperties();
        }
        #endregion
        
        #region SyncAdapter Initialization
        
        /// <summary>
        /// DebuggerNonUserCode makes the debugger treat this method as external code and step over
        /// it by default.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeCommands() {
            // Applies an insert sent by the client. The leading semicolon ends any earlier
            // statement, which T-SQL requires before a WITH clause. CHANGE_TRACKING_CONTEXT
            // records @sync_client_id_binary as the change's context, so this client's incremental
            // selects later exclude the new row.
            this.InsertCommand = new global::System.Data.SqlClient.SqlCommand();
            // After the insert, @sync_row_count takes @@rowcount, which is 1 on success. The
            // trailing check compares CHANGE_TRACKING_MIN_VALID_VERSION with
            // @sync_last_received_anchor. For example, with an anchor of 50 and a minimum valid
            // version of 60, RAISERROR fires at severity 16, which SqlClient surfaces as a
            // SqlException telling the client to reinitialize.
            this.InsertCommand.CommandText = @";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.StandardRoles ([Id], [Name]) VALUES (@Id, @Name) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.StandardRoles')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.StandardRoles') ";
            this.InsertCommand.CommandType = global::System.Data.CommandType.Text;
            // SqlClient binds text-command parameters by name, so the order they are added in need
            // not follow the SQL; the update command below adds its parameters in a different
            // order.
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Name", global::System.Data.SqlDbType.NVarChar));
            global::System.Data.SqlClient.SqlParameter syncRowCount;
            syncRowCount = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);
            // The output direction lets the runtime read the affected-row count after execution; a
            // count of 0 is how a write that did not apply is reported.
            syncRowCount.Direction = global::System.Data.ParameterDirection.Output;
            this.InsertCommand.Parameters.Add(syncRowCount);
            // The anchor is BigInt because change-tracking versions are bigint.
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.DeleteCommand = new global::System.Data.SqlClient.SqlCommand();
            // Deletes only when the server row is not newer than what the client last saw. The
            // JOIN to CHANGETABLE(VERSION ...) for @Id yields the row's last change version and
            // context. The delete goes through when @sync_force_write is 1, when no change is
            // tracked, when the version is at or below @sync_last_received_anchor, or when the
            // last change came from this client. Example: with anchor 100 and the row last changed
            // at 105 by another client, with force off, nothing is deleted and @sync_row_count
            // becomes 0.
            this.DeleteCommand.CommandText = @";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.StandardRoles FROM dbo.StandardRoles JOIN CHANGETABLE(VERSION dbo.StandardRoles, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.StandardRoles.[Id] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.StandardRoles')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.StandardRoles') ";
            this.DeleteCommand.CommandType = global::System.Data.CommandType.Text;
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));
            // Setting @sync_force_write to 1 bypasses the version test, so the client's change is
            // applied whatever version the server row holds.
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_force_write", global::System.Data.SqlDbType.Bit));
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            global::System.Data.SqlClient.SqlParameter syncRowCount1;
            syncRowCount1 = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);
            syncRowCount1.Direction = global::System.Data.ParameterDirection.Output;
            this.DeleteCommand.Parameters.Add(syncRowCount1);
            this.UpdateCommand = new global::System.Data.SqlClient.SqlCommand();
            // Uses the same guard as the delete. With anchor 100 and the row's version at 98, Name
            // is overwritten and @sync_row_count is 1. At version 105 from another client, the row
            // is left untouched and the count is 0. Because the join is an inner join on the
            // stored row, an Id missing from dbo.StandardRoles also gives 0.
            this.UpdateCommand.CommandText = @";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.StandardRoles SET [Name] = @Name FROM dbo.StandardRoles  JOIN CHANGETABLE(VERSION dbo.StandardRoles, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.StandardRoles.[Id] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.StandardRoles')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.StandardRoles') ";
            this.UpdateCommand.CommandType = global::System.Data.CommandType.Text;
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Name", global::System.Data.SqlDbType.NVarChar));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_force_write", global::System.Data.SqlDbType.Bit));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            global::System.Data.SqlClient.SqlParameter syncRowCount2;
            syncRowCount2 = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);
            syncRowCount2.Direction = global::System.Data.ParameterDirection.Output;
            this.UpdateCommand.Parameters.Add(syncRowCount2);
            this.SelectConflictDeletedRowsCommand = new global::System.Data.SqlClient.SqlCommand();
            // Looks up whether @Id has a delete change recorded after @sync_last_received_anchor,
            // and returns that change's context and version.
            this.SelectConflictDeletedRowsCommand.CommandText = "SELECT CT.[Id], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGETABLE(CHAN" +
                "GES dbo.StandardRoles, @sync_last_received_anchor) CT WHERE (CT.[Id] = @Id AND " +
                "CT.SYS_CHANGE_OPERATION = \'D\')";
            this.SelectConflictDeletedRowsCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));
            this.SelectConflictUpdatedRowsCommand = new global::System.Data.SqlClient.SqlCommand();
            // Returns the current server row for @Id with its last change context and version;
            // unlike the other commands, it takes no anchor and has no cleanup check.
            this.SelectConflictUpdatedRowsCommand.CommandText = "SELECT dbo.StandardRoles.[Id], [Name], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSI" +
                "ON FROM dbo.StandardRoles JOIN CHANGETABLE(VERSION dbo.StandardRoles, ([Id]), (@I" +
                "d)) CT  ON CT.[Id] = dbo.StandardRoles.[Id]";
            this.SelectConflictUpdatedRowsCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectConflictUpdatedRowsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));
            this.SelectIncrementalInsertsCommand = new global::System.Data.SqlClient.SqlCommand();
            // When @sync_initialized is 0, this sends the whole table as inserts. The LEFT OUTER
            // JOIN keeps rows with no change since the anchor, whose context is NULL, and drops
            // only rows whose latest change carries this client's id. Otherwise it sends only 'I'
            // changes created within the anchor window. With anchors 100 and 120, a row created at
            // 110 goes now and one created at 125 waits for the next pass. The cleanup check runs
            // only in this second branch.
            this.SelectIncrementalInsertsCommand.CommandText = @"IF @sync_initialized = 0 SELECT dbo.StandardRoles.[Id], [Name] FROM dbo.StandardRoles LEFT OUTER JOIN CHANGETABLE(CHANGES dbo.StandardRoles, @sync_last_received_anchor) CT ON CT.[Id] = dbo.StandardRoles.[Id] WHERE (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary) ELSE  BEGIN SELECT dbo.StandardRoles.[Id], [Name] FROM dbo.StandardRoles JOIN CHANGETABLE(CHANGES dbo.StandardRoles, @sync_last_received_anchor) CT ON CT.[Id] = dbo.StandardRoles.[Id] WHERE (CT.SYS_CHANGE_OPERATION = 'I' AND CT.SYS_CHANGE_CREATION_VERSION  <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.StandardRoles')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.StandardRoles')  END ";
            this.SelectIncrementalInsertsCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand = new global::System.Data.SqlClient.SqlCommand();
            // Returns no result set while @sync_initialized is 0, since the full-table insert
            // select covers that case. Afterwards it returns the Ids of 'D' changes whose version
            // is above the last anchor and at or below the new one, from other contexts, then runs
            // the cleanup check.
            this.SelectIncrementalDeletesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT CT.[Id] FROM CHANGETABLE(CHANGES dbo.Stand" +
                @"ardRoles, @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION = 'D' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.StandardRoles')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.StandardRoles')  END ";
            this.SelectIncrementalDeletesCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            this.SelectIncrementalUpdatesCommand = new global::System.Data.SqlClient.SqlCommand();
            // Applies the same window and context filter as the delete select, but to 'U'
            // operations, joined to the table so the current Name is sent. CHANGES reports the net
            // operation since the anchor, so a row both inserted and updated after it appears as
            // 'I' and is sent by the insert select instead.
            this.SelectIncrementalUpdatesCommand.CommandText = @"IF @sync_initialized > 0  BEGIN SELECT dbo.StandardRoles.[Id], [Name] FROM dbo.StandardRoles JOIN CHANGETABLE(CHANGES dbo.StandardRoles, @sync_last_received_anchor) CT ON CT.[Id] = dbo.StandardRoles.[Id] WHERE (CT.SYS_CHANGE_OPERATION = 'U' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.StandardRoles')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.StandardRoles')  END ";
            this.SelectIncrementalUpdatesCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeAdapterProperties() {
            // The sync runtime knows this adapter by the TableName StandardRoles, which must match
            // the table name used in the synchronization setup; it is separate from the
            // dbo.StandardRoles literal inside the SQL.
            this.TableName = "StandardRoles";
        }
        #endregion

    }
}
