/*
 * Builds the commands a Sync Framework server provider uses to exchange rows of dbo.Groups (Id,
 * StdGroupId, AppId) with clients, based on SQL Server change tracking. The constructor creates
 * eight SqlCommands and names the table; the provider fills in the @sync_* parameters and runs the
 * commands. Each write from a client is stamped with that client's id through
 * CHANGE_TRACKING_CONTEXT, and each read leaves out rows stamped with the reading client's id, so
 * a client does not get its own changes back. Most commands end by raising an error once change
 * tracking has discarded versions older than the client's last anchor.
 */
namespace Midafen.Framework.Models {
    using Microsoft.Synchronization;
    using Microsoft.Synchronization.Data;
    using Microsoft.Synchronization.Data.Server;
    using System.Data;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    
    
    /// <summary>
    /// Defines the SyncAdapter for Groups.
    /// </summary>
    public class GroupsSyncAdapter : SyncAdapter {
        #region Constructor
        
        /// <summary>
        /// The commands are built first and TableName is set second; nothing else is configured, so
        /// the adapter is complete once it is constructed.
        /// </summary>
        public GroupsSyncAdapter() {
            this.InitializeCommands();
            this.InitializeAdapterProperties();
        }
        #endregion
        
        #region SyncAdapter Initialization
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeCommands() {
            this.InsertCommand = new global::System.Data.SqlClient.SqlCommand();
            // The insert has no WHERE and no version test, so it is never refused as a conflict,
            // and an existing Id fails with a key error. The closing check runs after the insert:
            // if CHANGE_TRACKING_MIN_VALID_VERSION is above @sync_last_received_anchor (for
            // example 500 against 450), it raises a severity 16 error telling the client to
            // reinitialize.
            this.InsertCommand.CommandText = @";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.Groups ([Id], [StdGroupId], [AppId]) VALUES (@Id, @StdGroupId, @AppId) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.Groups')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.Groups') ";
            this.InsertCommand.CommandType = global::System.Data.CommandType.Text;
            // The client's id in binary form; CHANGE_TRACKING_CONTEXT stores it with the change so
            // that the incremental selects can skip this client's rows on its next download.
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@StdGroupId", global::System.Data.SqlDbType.UniqueIdentifier));
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@AppId", global::System.Data.SqlDbType.UniqueIdentifier));
            global::System.Data.SqlClient.SqlParameter syncRowCount;
            syncRowCount = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);
            // Output, so the value set by SET @sync_row_count = @@rowcount inside the batch comes
            // back to the caller: 1 when the row was written, 0 when the statement matched
            // nothing.
            syncRowCount.Direction = global::System.Data.ParameterDirection.Output;
            this.InsertCommand.Parameters.Add(syncRowCount);
            this.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.DeleteCommand = new global::System.Data.SqlClient.SqlCommand();
            // The row is deleted only if the client may overwrite it: @sync_force_write is 1, or
            // the row has no tracked change (version NULL), or its last change is not newer than
            // @sync_last_received_anchor, or that change was made by this same client. With anchor
            // 40, a row last changed at version 38 is deleted and the count is 1. A row changed at
            // 45 by another client matches nothing and the count is 0, as it is for a missing row.
            this.DeleteCommand.CommandText = @";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.Groups FROM dbo.Groups JOIN CHANGETABLE(VERSION dbo.Groups, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.Groups.[Id] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.Groups')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.Groups') ";
            this.DeleteCommand.CommandType = global::System.Data.CommandType.Text;
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));
            // When 1, the first OR clause is true for any existing row, so the version checks no
            // longer apply.
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_force_write", global::System.Data.SqlDbType.Bit));
            this.DeleteCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            global::System.Data.SqlClient.SqlParameter syncRowCount1;
            syncRowCount1 = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);
            syncRowCount1.Direction = global::System.Data.ParameterDirection.Output;
            this.DeleteCommand.Parameters.Add(syncRowCount1);
            this.UpdateCommand = new global::System.Data.SqlClient.SqlCommand();
            // Uses the same guard as DeleteCommand: the Id is kept while StdGroupId and AppId are
            // overwritten. With anchor 40, a row changed at 40 is still updated because the test
            // is <=. A row changed at 41 by another client is left alone and reports 0 rows. The
            // context clause lets a client rewrite a row whose newest change it made itself, even
            // after the anchor.
            this.UpdateCommand.CommandText = @";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.Groups SET [StdGroupId] = @StdGroupId, [AppId] = @AppId FROM dbo.Groups  JOIN CHANGETABLE(VERSION dbo.Groups, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.Groups.[Id] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.Groups')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.Groups') ";
            this.UpdateCommand.CommandType = global::System.Data.CommandType.Text;
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@StdGroupId", global::System.Data.SqlDbType.UniqueIdentifier));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@AppId", global::System.Data.SqlDbType.UniqueIdentifier));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_force_write", global::System.Data.SqlDbType.Bit));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.UpdateCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            global::System.Data.SqlClient.SqlParameter syncRowCount2;
            syncRowCount2 = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);
            syncRowCount2.Direction = global::System.Data.ParameterDirection.Output;
            this.UpdateCommand.Parameters.Add(syncRowCount2);
            // Looks for a tracked delete of @Id made after the client's last anchor; an empty
            // result means no such delete. CHANGETABLE(CHANGES) keeps only the key of a deleted
            // row, so only Id and that change's context and version can be returned.
            this.SelectConflictDeletedRowsCommand = new global::System.Data.SqlClient.SqlCommand();
            this.SelectConflictDeletedRowsCommand.CommandText = "SELECT CT.[Id], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGETABLE(CHANGES dbo.Groups, @sync_last_received_anchor) CT WHERE (CT.[Id] = @Id AND CT.SYS_CHANGE_OPERATION = 'D')";
            this.SelectConflictDeletedRowsCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));
            // Returns the current row for @Id with the version and context of its latest change,
            // with no anchor filter. Because of the inner join, nothing comes back once the row is
            // gone.
            this.SelectConflictUpdatedRowsCommand = new global::System.Data.SqlClient.SqlCommand();
            this.SelectConflictUpdatedRowsCommand.CommandText = "SELECT dbo.Groups.[Id], [StdGroupId], [AppId], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM dbo.Groups JOIN CHANGETABLE(VERSION dbo.Groups, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.Groups.[Id]";
            this.SelectConflictUpdatedRowsCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectConflictUpdatedRowsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));
            // @sync_initialized chooses between two branches. At 0 (first download) the whole
            // table is returned: the LEFT OUTER JOIN keeps rows with no change since the anchor,
            // whose CT columns are NULL, and drops only rows changed by this client. Otherwise
            // only net inserts are returned, with creation version up to the new anchor, excluding
            // this client's own. With anchors 100 and 120, an insert created at 110 by another
            // client is sent, and one created at 125 waits for the next download. Only the second
            // branch has the cleanup check.
            this.SelectIncrementalInsertsCommand = new global::System.Data.SqlClient.SqlCommand();
            this.SelectIncrementalInsertsCommand.CommandText = @"IF @sync_initialized = 0 SELECT dbo.Groups.[Id], [StdGroupId], [AppId] FROM dbo.Groups LEFT OUTER JOIN CHANGETABLE(CHANGES dbo.Groups, @sync_last_received_anchor) CT ON CT.[Id] = dbo.Groups.[Id] WHERE (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary) ELSE  BEGIN SELECT dbo.Groups.[Id], [StdGroupId], [AppId] FROM dbo.Groups JOIN CHANGETABLE(CHANGES dbo.Groups, @sync_last_received_anchor) CT ON CT.[Id] = dbo.Groups.[Id] WHERE (CT.SYS_CHANGE_OPERATION = 'I' AND CT.SYS_CHANGE_CREATION_VERSION  <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.Groups')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.Groups')  END ";
            this.SelectIncrementalInsertsCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));
            // Runs only when @sync_initialized is above 0, because the first download already sent
            // the whole table; at 0 the batch returns no result set. It returns the Ids of rows
            // deleted by other clients after the last anchor and up to the new one.
            this.SelectIncrementalDeletesCommand = new global::System.Data.SqlClient.SqlCommand();
            this.SelectIncrementalDeletesCommand.CommandText = @"IF @sync_initialized > 0  BEGIN SELECT CT.[Id] FROM CHANGETABLE(CHANGES dbo.Groups, @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION = 'D' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.Groups')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.Groups')  END ";
            this.SelectIncrementalDeletesCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
            // Picks rows whose net change is an update. CHANGETABLE(CHANGES) reports a row that
            // was inserted and then updated since the anchor as 'I', so such a row arrives once,
            // through the insert command. Changes above @sync_new_received_anchor are left for the
            // next download.
            this.SelectIncrementalUpdatesCommand = new global::System.Data.SqlClient.SqlCommand();
            this.SelectIncrementalUpdatesCommand.CommandText = @"IF @sync_initialized > 0  BEGIN SELECT dbo.Groups.[Id], [StdGroupId], [AppId] FROM dbo.Groups JOIN CHANGETABLE(CHANGES dbo.Groups, @sync_last_received_anchor) CT ON CT.[Id] = dbo.Groups.[Id] WHERE (CT.SYS_CHANGE_OPERATION = 'U' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N'dbo.Groups')) > @sync_last_received_anchor RAISERROR (N'SQL Server Change Tracking has cleaned up tracking information for table ''%s''. To recover from this error, the client must reinitialize its local database and try again',16,3,N'dbo.Groups')  END ";
            this.SelectIncrementalUpdatesCommand.CommandType = global::System.Data.CommandType.Text;
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeAdapterProperties() {
            // The name by which the sync provider matches this adapter to the table it
            // synchronizes; the SQL above names dbo.Groups directly and does not read this value.
            this.TableName = "Groups";
        }
        #endregion

    }
}
