/*
 * Configures the SQL Server side of synchronization for dbo.Applications by building one
 * SqlCommand for each operation the sync runtime can run against the table. The constructor builds
 * every command and then sets the table name. The write commands tag their changes with the client
 * id through CHANGE_TRACKING_CONTEXT and report @sync_row_count. The incremental selects compare
 * that tag to skip a client's own changes. The write commands, and the incremental selects once a
 * client is initialized, end by raising an error when change tracking has already purged versions
 * newer than the client's last anchor.
 */
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Diagnostics;

using Microsoft.Synchronization.Data.Server;

namespace Midafen.Framework.Models
{
    public class ApplicationsSyncAdapter : SyncAdapter
    {
        #region Constructors
        public ApplicationsSyncAdapter()
        {
            this.InitializeCommands();
            this.InitializeAdapterProperties();
        }
        #endregion

        #region Methods
        [DebuggerNonUserCode()]
        private void InitializeCommands()
        {
            this.InsertCommand = new SqlCommand();
            // The insert runs under the client id context, so change tracking records this client
            // as the source and later incremental selects skip the row for it. The trailing check
            // raises severity 16 when the table's minimum valid version is above
            // @sync_last_received_anchor. For example, an anchor of 40 against a minimum of 55
            // means the versions in between are gone and the client cannot be brought up to date
            // incrementally.
            this.InsertCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.Applications ([Id], [Name], [OfflineDays]) VALUES (@Id, @Name, @OfflineDays) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Applications\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.Applications\') ";
            this.InsertCommand.CommandType = CommandType.Text;
            this.InsertCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            this.InsertCommand.Parameters.Add(new SqlParameter("@Id", SqlDbType.UniqueIdentifier));
            this.InsertCommand.Parameters.Add(new SqlParameter("@Name", SqlDbType.NVarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@OfflineDays", SqlDbType.Int));
            // Output direction lets the @@rowcount captured inside the batch flow back to the
            // caller. A value of 0 means the write did not apply.
            SqlParameter insertRowCountParameter = new SqlParameter("@sync_row_count", SqlDbType.Int);
            insertRowCountParameter.Direction = ParameterDirection.Output;
            this.InsertCommand.Parameters.Add(insertRowCountParameter);
            this.InsertCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));

            this.DeleteCommand = new SqlCommand();
            // The delete applies only when the server row may be overwritten: the write is forced,
            // the row has no tracked version, its last change is at or before the client's anchor,
            // or its last change came from this same client. With anchor 100, a change at version
            // 120 from another client fails every test, so the row survives and @sync_row_count is
            // 0.
            this.DeleteCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.Applications FROM dbo.Applications JOIN CHANGETABLE(VERSION dbo.Applications, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.Applications.[Id] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Applications\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.Applications\') ";
            this.DeleteCommand.CommandType = CommandType.Text;
            this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            this.DeleteCommand.Parameters.Add(new SqlParameter("@Id", SqlDbType.UniqueIdentifier));
            // A value of 1 short-circuits the version tests in the WHERE clause, so the delete
            // goes through even over newer server changes.
            this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_force_write", SqlDbType.Bit));
            this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            SqlParameter deleteRowCountParameter = new SqlParameter("@sync_row_count", SqlDbType.Int);
            deleteRowCountParameter.Direction = ParameterDirection.Output;
            this.DeleteCommand.Parameters.Add(deleteRowCountParameter);

            this.UpdateCommand = new SqlCommand();
            // The update uses the same guard as the delete. With anchor 100, a row last changed at
            // version 90 is updated and the count is 1, while one changed at 120 by another client
            // is left alone and the count is 0. CHANGETABLE(VERSION ...) is keyed on the single
            // @Id, so at most one row is touched.
            this.UpdateCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.Applications SET [Name] = @Name, [OfflineDays] = @OfflineDays FROM dbo.Applications  JOIN CHANGETABLE(VERSION dbo.Applications, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.Applications.[Id] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Applications\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.Applications\') ";
            this.UpdateCommand.CommandType = CommandType.Text;
            this.UpdateCommand.Parameters.Add(new SqlParameter("@Name", SqlDbType.NVarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@OfflineDays", SqlDbType.Int));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@Id", SqlDbType.UniqueIdentifier));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_force_write", SqlDbType.Bit));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            SqlParameter updateRowCountParameter = new SqlParameter("@sync_row_count", SqlDbType.Int);
            updateRowCountParameter.Direction = ParameterDirection.Output;
            this.UpdateCommand.Parameters.Add(updateRowCountParameter);

            this.SelectConflictDeletedRowsCommand = new SqlCommand();
            // This query reports whether @Id was deleted on the server after the client's anchor.
            // It returns the id with the context and version of that delete, or no row when no
            // delete falls in that range.
            this.SelectConflictDeletedRowsCommand.CommandText = "SELECT CT.[Id], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGETABLE(CHANGES dbo.Applications, @sync_last_received_anchor) CT WHERE (CT.[Id] = @Id AND CT.SYS_CHANGE_OPERATION = \'D\')";
            this.SelectConflictDeletedRowsCommand.CommandType = CommandType.Text;
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new SqlParameter("@Id", SqlDbType.UniqueIdentifier));

            this.SelectConflictUpdatedRowsCommand = new SqlCommand();
            // This query returns the current server values of @Id with its latest change context
            // and version. The inner join on dbo.Applications means a row that no longer exists
            // yields nothing here.
            this.SelectConflictUpdatedRowsCommand.CommandText = "SELECT dbo.Applications.[Id], [Name], [OfflineDays], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM dbo.Applications JOIN CHANGETABLE(VERSION dbo.Applications, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.Applications.[Id]";
            this.SelectConflictUpdatedRowsCommand.CommandType = CommandType.Text;
            this.SelectConflictUpdatedRowsCommand.Parameters.Add(new SqlParameter("@Id", SqlDbType.UniqueIdentifier));

            this.SelectIncrementalInsertsCommand = new SqlCommand();
            // When @sync_initialized is 0 every row is sent; the LEFT OUTER JOIN keeps rows
            // unchanged since the anchor (NULL context) and drops only rows last changed by this
            // client. Once the client is initialized, only 'I' rows created up to
            // @sync_new_received_anchor are sent. With anchors 100 and 150, a row created at 130
            // is returned and one created at 160 waits for the next round. The cleanup check sits
            // only in the initialized branch.
            this.SelectIncrementalInsertsCommand.CommandText = "IF @sync_initialized = 0 SELECT dbo.Applications.[Id], [Name], [OfflineDays] FROM dbo.Applications LEFT OUTER JOIN CHANGETABLE(CHANGES dbo.Applications, @sync_last_received_anchor) CT ON CT.[Id] = dbo.Applications.[Id] WHERE (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary) ELSE  BEGIN SELECT dbo.Applications.[Id], [Name], [OfflineDays] FROM dbo.Applications JOIN CHANGETABLE(CHANGES dbo.Applications, @sync_last_received_anchor) CT ON CT.[Id] = dbo.Applications.[Id] WHERE (CT.SYS_CHANGE_OPERATION = \'I\' AND CT.SYS_CHANGE_CREATION_VERSION  <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Applications\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.Applications\') " +
                " END ";
            this.SelectIncrementalInsertsCommand.CommandType = CommandType.Text;
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));

            this.SelectIncrementalDeletesCommand = new SqlCommand();
            // On a first sync the IF skips the select, so no result set comes back. Otherwise the
            // ids are read from the change table alone, because deleted rows are no longer in
            // dbo.Applications, keeping deletes up to the new anchor that did not come from this
            // client.
            this.SelectIncrementalDeletesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT CT.[Id] FROM CHANGETABLE(CHANGES dbo.Applications, @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION = \'D\' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Applications\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.Applications\') " +
                " END ";
            this.SelectIncrementalDeletesCommand.CommandType = CommandType.Text;
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));

            this.SelectIncrementalUpdatesCommand = new SqlCommand();
            // This query mirrors the delete select for 'U' operations but joins the base table to
            // return current column values. With anchors 100 and 150, a row updated at 140 by
            // another client is returned, while one updated by this client is dropped by its
            // change context.
            this.SelectIncrementalUpdatesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT dbo.Applications.[Id], [Name], [OfflineDays] FROM dbo.Applications JOIN CHANGETABLE(CHANGES dbo.Applications, @sync_last_received_anchor) CT ON CT.[Id] = dbo.Applications.[Id] WHERE (CT.SYS_CHANGE_OPERATION = \'U\' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Applications\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.Applications\') " +
                " END ";
            this.SelectIncrementalUpdatesCommand.CommandType = CommandType.Text;
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
        }

        [DebuggerNonUserCode()]
        private void InitializeAdapterProperties()
        {
            // This name matches the TableName set by ApplicationsSyncTable in EfaCacheSyncAgent,
            // so renaming one means renaming the other.
            this.TableName = "Applications";
        }
        #endregion
    }
}
