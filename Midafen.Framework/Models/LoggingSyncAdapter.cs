/*
 * Maps the Logging table between a SQL Server database that uses change tracking and a sync
 * client. Each command takes named parameters that the synchronization runtime fills in, such as
 * the client id and the last and new anchors. The insert, update and delete commands apply client
 * changes and report affected rows through @sync_row_count. The conflict selects fetch the
 * server's version of a clashing row, and the incremental selects gather server changes to
 * download. Every write, and every incremental select after the first sync, raises an error if
 * change tracking no longer holds history back to the client's last anchor.
 */
namespace Midafen.Framework.Models
{
    #region Using Directives

    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Diagnostics;
    
    using Microsoft.Synchronization.Data;
    using Microsoft.Synchronization.Data.Server;

    #endregion

    /// <summary>
    /// Represents the SyncAdapter for Logging.
    /// </summary>
    public class LoggingSyncAdapter : SyncAdapter
    {
    	#region Constructors
    	
    	public LoggingSyncAdapter()
    	{
    		this.InitializeCommands();
    		this.InitializeAdapterProperties();
    	}
    	#endregion
    	
    	#region Methods 
    	
    	// Initializes all the SyncAdapter IDbCommand properties.
    	[DebuggerNonUserCode()]
    	private void InitializeCommands()
    	{
    		// CHANGE_TRACKING_CONTEXT stamps the inserted row's change with the client id. The
    		// incremental selects skip changes carrying that id, so the client does not download
    		// its own inserts again. After the insert, the command compares the table's minimum
    		// valid tracking version with the client's anchor. If tracking history older than the
    		// anchor has been cleaned up, RAISERROR at severity 16 fails the command and the
    		// client has to reinitialize.
    		this.InsertCommand = new SqlCommand();
    		this.InsertCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.Logging ([Id], [DateTime], [Type], [Application], [Message]) VALUES (@Id, @DateTime, @Type, @Application, @Message) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Logging\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.Logging\') ";
    		this.InsertCommand.CommandType = CommandType.Text;
    		this.InsertCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
    		this.InsertCommand.Parameters.Add(new SqlParameter("@Id", SqlDbType.UniqueIdentifier));
    		this.InsertCommand.Parameters.Add(new SqlParameter("@DateTime", SqlDbType.DateTime));
    		this.InsertCommand.Parameters.Add(new SqlParameter("@Type", SqlDbType.NVarChar));
    		this.InsertCommand.Parameters.Add(new SqlParameter("@Application", SqlDbType.NVarChar));
    		this.InsertCommand.Parameters.Add(new SqlParameter("@Message", SqlDbType.NText));
    		// The runtime reads this count after each write; a value of 0 tells it the row was not
    		// applied, which it treats as a conflict.
    		SqlParameter adapterCreateParameter6 = new SqlParameter("@sync_row_count", SqlDbType.Int);
    		adapterCreateParameter6.Direction = ParameterDirection.Output;
    		this.InsertCommand.Parameters.Add(adapterCreateParameter6);
    		// In the insert this anchor is read only by the cleanup check, not by the INSERT
    		// itself.
    		this.InsertCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
    		this.DeleteCommand = new SqlCommand();
    		// The delete applies only if one of these is true: a forced write, no tracked version
    		// for the row, no server change since the client's last anchor, or the last change
    		// came from this same client. For example, with a last anchor of 100 and another
    		// client's update at version 105, no condition holds, no row is deleted,
    		// @sync_row_count is 0, and the runtime reports a conflict.
    		this.DeleteCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.Logging FROM dbo.Logging JOIN CHANGETABLE(VERSION dbo.Logging, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.Logging.[Id] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Logging\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.Logging\') ";
    		this.DeleteCommand.CommandType = CommandType.Text;
    		this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
    		this.DeleteCommand.Parameters.Add(new SqlParameter("@Id", SqlDbType.UniqueIdentifier));
    		// Force write is set to 1 when conflict resolution decides the client row should win.
    		// It bypasses the version checks so the retried write always matches the row.
    		this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_force_write", SqlDbType.Bit));
    		this.DeleteCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
    		SqlParameter adapterCreateParameter5 = new SqlParameter("@sync_row_count", SqlDbType.Int);
    		adapterCreateParameter5.Direction = ParameterDirection.Output;
    		this.DeleteCommand.Parameters.Add(adapterCreateParameter5);
    		this.UpdateCommand = new SqlCommand();
    		// Uses the same WHERE clause as the delete, so an update that hits a row changed on
    		// the server by someone else affects 0 rows and raises a conflict.
    		this.UpdateCommand.CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.Logging SET [DateTime] = @DateTime, [Type] = @Type, [Application] = @Application, [Message] = @Message FROM dbo.Logging  JOIN CHANGETABLE(VERSION dbo.Logging, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.Logging.[Id] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Logging\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.Logging\') ";
    		this.UpdateCommand.CommandType = CommandType.Text;
    		this.UpdateCommand.Parameters.Add(new SqlParameter("@DateTime", SqlDbType.DateTime));
    		this.UpdateCommand.Parameters.Add(new SqlParameter("@Type", SqlDbType.NVarChar));
    		this.UpdateCommand.Parameters.Add(new SqlParameter("@Application", SqlDbType.NVarChar));
    		this.UpdateCommand.Parameters.Add(new SqlParameter("@Message", SqlDbType.NText));
    		this.UpdateCommand.Parameters.Add(new SqlParameter("@Id", SqlDbType.UniqueIdentifier));
    		this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_force_write", SqlDbType.Bit));
    		this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
    		// SqlClient binds text-command parameters by name, so their order in the collection
    		// need not follow their order in the SQL.
    		this.UpdateCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
    		SqlParameter adapterCreateParameter7 = new SqlParameter("@sync_row_count", SqlDbType.Int);
    		adapterCreateParameter7.Direction = ParameterDirection.Output;
    		this.UpdateCommand.Parameters.Add(adapterCreateParameter7);
    		this.SelectConflictDeletedRowsCommand = new SqlCommand();
    		// Returns the tracking entry for @Id if the row was deleted on the server after the
    		// client's last anchor. This lets the runtime tell a delete conflict apart from a row
    		// that never existed.
    		this.SelectConflictDeletedRowsCommand.CommandText = "SELECT CT.[Id], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGETABLE(CHANGES dbo.Logging, @sync_last_received_anchor) CT WHERE (CT.[Id] = @Id AND CT.SYS_CHANGE_OPERATION = \'D\')";
    		this.SelectConflictDeletedRowsCommand.CommandType = CommandType.Text;
    		this.SelectConflictDeletedRowsCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
    		this.SelectConflictDeletedRowsCommand.Parameters.Add(new SqlParameter("@Id", SqlDbType.UniqueIdentifier));
    		this.SelectConflictUpdatedRowsCommand = new SqlCommand();
    		// Returns the server's current values of the clashing row together with its last
    		// change version and context, for conflict resolution.
    		this.SelectConflictUpdatedRowsCommand.CommandText = "SELECT dbo.Logging.[Id], [DateTime], [Type], [Application], [Message], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM dbo.Logging JOIN CHANGETABLE(VERSION dbo.Logging, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.Logging.[Id]";
    		this.SelectConflictUpdatedRowsCommand.CommandType = CommandType.Text;
    		this.SelectConflictUpdatedRowsCommand.Parameters.Add(new SqlParameter("@Id", SqlDbType.UniqueIdentifier));
    		this.SelectIncrementalInsertsCommand = new SqlCommand();
    		// On the first sync (@sync_initialized = 0), the left join returns every row in the
    		// table except rows whose latest tracked change came from this client, giving the
    		// client a full snapshot. After that, only rows inserted after the last anchor and no
    		// later than the new anchor are returned. For example, with a last anchor of 100 and a
    		// new anchor of 120, an insert at version 125 waits for the next sync, where 120
    		// becomes the last anchor.
    		this.SelectIncrementalInsertsCommand.CommandText = "IF @sync_initialized = 0 SELECT dbo.Logging.[Id], [DateTime], [Type], [Application], [Message] FROM dbo.Logging LEFT OUTER JOIN CHANGETABLE(CHANGES dbo.Logging, @sync_last_received_anchor) CT ON CT.[Id] = dbo.Logging.[Id] WHERE (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary) ELSE  BEGIN SELECT dbo.Logging.[Id], [DateTime], [Type], [Application], [Message] FROM dbo.Logging JOIN CHANGETABLE(CHANGES dbo.Logging, @sync_last_received_anchor) CT ON CT.[Id] = dbo.Logging.[Id] WHERE (CT.SYS_CHANGE_OPERATION = \'I\' AND CT.SYS_CHANGE_CREATION_VERSION  <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Logging\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.Logging\')  END ";
    		this.SelectIncrementalInsertsCommand.CommandType = CommandType.Text;
    		this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
    		this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
    		this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
    		// The new anchor is the value returned by the provider's SelectNewAnchorCommand for
    		// this sync session.
    		this.SelectIncrementalInsertsCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
    		this.SelectIncrementalDeletesCommand = new SqlCommand();
    		// Returns nothing on the first sync, because the insert snapshot already reflects the
    		// current table. Afterwards it returns the ids of rows deleted by other clients or on
    		// the server, within the anchor window.
    		this.SelectIncrementalDeletesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT CT.[Id] FROM CHANGETABLE(CHANGES dbo.Logging, @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION = \'D\' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Logging\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.Logging\')  END ";
    		this.SelectIncrementalDeletesCommand.CommandType = CommandType.Text;
    		this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
    		this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
    		this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
    		this.SelectIncrementalDeletesCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
    		this.SelectIncrementalUpdatesCommand = new SqlCommand();
    		// Like the delete select, this runs only after initialization. It returns the current
    		// values of rows updated within the anchor window, excluding this client's own
    		// changes.
    		this.SelectIncrementalUpdatesCommand.CommandText = "IF @sync_initialized > 0  BEGIN SELECT dbo.Logging.[Id], [DateTime], [Type], [Application], [Message] FROM dbo.Logging JOIN CHANGETABLE(CHANGES dbo.Logging, @sync_last_received_anchor) CT ON CT.[Id] = dbo.Logging.[Id] WHERE (CT.SYS_CHANGE_OPERATION = \'U\' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Logging\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the client must reinitialize its local database and try again\',16,3,N\'dbo.Logging\')  END ";
    		this.SelectIncrementalUpdatesCommand.CommandType = CommandType.Text;
    		this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_initialized", SqlDbType.Bit));
    		this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_last_received_anchor", SqlDbType.BigInt));
    		this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_new_received_anchor", SqlDbType.BigInt));
    		this.SelectIncrementalUpdatesCommand.Parameters.Add(new SqlParameter("@sync_client_id_binary", SqlDbType.VarBinary));
    	}
    	
    	// Initializes all the properties on the SyncAdapter base type.
    	[DebuggerNonUserCode()]
    	private void InitializeAdapterProperties()
    	{
    		// The runtime uses this name to match the adapter with the client's Logging sync
    		// table.
    		this.TableName = "Logging";
    	}
    	#endregion
    }
}
