/*
 * Defines the server-side SQL that the Sync Framework runs against dbo.Login, which relies on SQL
 * Server Change Tracking being enabled for that table. The constructor builds eight text commands:
 * three that apply client inserts, updates and deletes, two that fetch the server row when one of
 * those writes collides, and three that read server changes to download. Every @sync_ parameter is
 * a session value the framework fills by name at run time, while @Id, @HashCode and @DbKey carry
 * the row's column values. Writes tag their changes with the client id so the select commands can
 * skip them later.
 */
using Microsoft.Synchronization.Data;
using Microsoft.Synchronization.Data.Server;
using System.Data;
using System.Data.SqlClient;

namespace Midafen.Framework.Models
{
    public class LoginSyncAdapter : SyncAdapter
    {
        #region Constructor
        public LoginSyncAdapter()
        {
            this.InitializeCommands();
            this.InitializeAdapterProperties();
        }
        #endregion

        #region Initialization

        #region Auto-generated design-time code
        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeCommands()
        {
            this.InsertCommand = new SqlCommand();
            // The CHANGE_TRACKING_CONTEXT prefix stamps the new row's change entry with the client
            // id, which the incremental selects compare against so a client never gets its own
            // insert back; the leading semicolon ends any preceding statement, as WITH requires.
            // The trailing check raises error 16/3 when tracking cleanup has passed the client's
            // anchor: with anchor 40 and minimum valid version 55, the changes in between can no
            // longer be read.
            this.InsertCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.Login ([Id], [HashCode], [DbKey]) VALUES (@Id, @HashCode, @DbKey) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Login\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.Login\') ";
            this.InsertCommand.CommandType = CommandType.Text;
            this.InsertCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            this.InsertCommand.Parameters.Add(new SqlParameter("@Id", SqlDbType.UniqueIdentifier));
            this.InsertCommand.Parameters.Add(new SqlParameter("@HashCode", SqlDbType.NVarChar));
            this.InsertCommand.Parameters.Add(new SqlParameter("@DbKey", SqlDbType.NVarChar));
            // Output parameter set from @@rowcount; the framework reads it to learn whether the
            // write was applied, and 0 counts as a conflict.
            SqlParameter paramSync_row_count0 = new SqlParameter("@sync_row_count", SqlDbType.Int);
            paramSync_row_count0.Direction = ParameterDirection.Output;
            this.InsertCommand.Parameters.Add(paramSync_row_count0);
            this.InsertCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.DeleteCommand = new SqlCommand();
            // Only deletes the row when the write is forced, the row has no tracked version, its
            // version is not newer than the client's last received anchor, or its last change came
            // from this same client. Example: anchor 40 and a server update at version 45 by
            // another client match none of these, so 0 rows are deleted and the conflict path
            // runs.
            this.DeleteCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.Login FROM dbo.Login JOIN CHANGETABLE(VERSION dbo.Login, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.Login.[Id] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Login\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.Login\') ";
            this.DeleteCommand.CommandType = CommandType.Text;
            this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            this.DeleteCommand.Parameters.Add(new SqlParameter("@Id", SqlDbType.UniqueIdentifier));
            this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_force_write", SqlDbType.Bit));
            this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            SqlParameter paramSync_row_count1 = new SqlParameter("@sync_row_count", SqlDbType.Int);
            paramSync_row_count1.Direction = ParameterDirection.Output;
            this.DeleteCommand.Parameters.Add(paramSync_row_count1);
            this.UpdateCommand = new SqlCommand();
            // Same guard as the delete: with anchor 40, a row last changed at version 38 is
            // overwritten, while one changed at 45 by another client is left alone unless
            // @sync_force_write is 1.
            this.UpdateCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.Login SET [HashCode] = @HashCode, [DbKey] = @DbKey FROM dbo.Login  JOIN CHANGETABLE(VERSION dbo.Login, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.Login.[Id] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Login\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.Login\') ";
            this.UpdateCommand.CommandType = CommandType.Text;
            // SqlClient binds these by name, so the order differing from the other commands has no
            // effect.
            this.UpdateCommand.Parameters.Add(new SqlParameter("@HashCode", SqlDbType.NVarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@DbKey", SqlDbType.NVarChar));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@Id", SqlDbType.UniqueIdentifier));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_force_write", SqlDbType.Bit));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            SqlParameter paramSync_row_count2 = new SqlParameter("@sync_row_count", SqlDbType.Int);
            paramSync_row_count2.Direction = ParameterDirection.Output;
            this.UpdateCommand.Parameters.Add(paramSync_row_count2);
            this.SelectConflictDeletedRowsCommand = new SqlCommand();
            // Reads the delete entry for @Id recorded after the last received anchor, with its
            // change context and version, so a rejected client write can be matched to a
            // server-side delete.
            this.SelectConflictDeletedRowsCommand.CommandText = "SELECT CT.[Id], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGETABLE(CHANGES dbo.Login, @sync_last_received_anchor) CT WHERE (CT.[Id] = @Id AND CT.SYS_CHANGE_OPERATION = \'D\')";
            this.SelectConflictDeletedRowsCommand.CommandType = CommandType.Text;
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new SqlParameter("@Id", SqlDbType.UniqueIdentifier));
            this.SelectConflictUpdatedRowsCommand = new SqlCommand();
            // Returns the current server row for @Id with the version and context of its latest
            // change; the inner join yields nothing once the row is gone from dbo.Login.
            this.SelectConflictUpdatedRowsCommand.CommandText = "SELECT dbo.Login.[Id], [HashCode], [DbKey], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM dbo.Login JOIN CHANGETABLE(VERSION dbo.Login, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.Login.[Id]";
            this.SelectConflictUpdatedRowsCommand.CommandType = CommandType.Text;
            this.SelectConflictUpdatedRowsCommand.Parameters.Add(new SqlParameter("@Id", SqlDbType.UniqueIdentifier));
            this.SelectIncrementalInsertsCommand = new SqlCommand();
            // On the first sync (@sync_initialized = 0) every row in dbo.Login is downloaded as an
            // insert, except rows whose change since the anchor came from this client; the left
            // join keeps rows with no change entry. Later syncs send only 'I' changes inside the
            // anchor window: with last anchor 40 and new anchor 60, a row created at 50 by another
            // client is sent, one created at 70 waits for the next sync. The min-valid-version
            // check runs only in the later-sync branch.
            this.SelectIncrementalInsertsCommand.CommandText = "IF @sync_initialized = 0 SELECT dbo.Login.[Id], [HashCode], [DbKey] FROM dbo.Login LEFT OUTER JOIN CHANGETABLE(CHANGES dbo.Login, @sync_last_received_anchor) CT ON CT.[Id] = dbo.Login.[Id] WHERE (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary) ELSE  BEGIN SELECT dbo.Login.[Id], [HashCode], [DbKey] FROM dbo.Login JOIN CHANGETABLE(CHANGES dbo.Login, @sync_last_received_anchor) CT ON CT.[Id] = dbo.Login.[Id] WHERE (CT.SYS_CHANGE_OPERATION = \'I\' AND CT.SYS_CHANGE_CREATION_VERSION  <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Login\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.Login\')  END ";
            this.SelectIncrementalInsertsCommand.CommandType = CommandType.Text;
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand = new SqlCommand();
            // Deletes are read only when @sync_initialized is above 0, since the first sync
            // already sent the full table as inserts; only keys deleted within the anchor window
            // by someone other than this client are returned.
            this.SelectIncrementalDeletesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT CT.[Id] FROM CHANGETABLE(CHANGES dbo.Login, @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION = \'D\' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Login\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.Login\')  END ";
            this.SelectIncrementalDeletesCommand.CommandType = CommandType.Text;
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
            this.SelectIncrementalUpdatesCommand = new SqlCommand();
            // CHANGETABLE(CHANGES) reports one net operation per key, so a row inserted and then
            // updated after the anchor shows as 'I' and is sent by the insert command rather than
            // here.
            this.SelectIncrementalUpdatesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT dbo.Login.[Id], [HashCode], [DbKey] FROM dbo.Login JOIN CHANGETABLE(CHANGES dbo.Login, @sync_last_received_anchor) CT ON CT.[Id] = dbo.Login.[Id] WHERE (CT.SYS_CHANGE_OPERATION = \'U\' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Login\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.Login\')  END ";
            this.SelectIncrementalUpdatesCommand.CommandType = CommandType.Text;
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeAdapterProperties()
        {
            // Matches the Login sync table name, which is how a sync table is paired with its
            // adapter.
            this.TableName = "Login";
        }
        #endregion
        #endregion
    }
}
