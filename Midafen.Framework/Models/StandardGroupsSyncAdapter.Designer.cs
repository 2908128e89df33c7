using System.Data;
using System.Diagnostics;
using System.Linq;
using Microsoft.Synchronization.Data;
using Microsoft.Synchronization.Data.Server;

namespace Midafen.Framework.Models {
    /// <summary>
    /// Represents the synchronization logic for the 'StandardGroups' table.
    /// </summary>
    public class StandardGroupsSyncAdapter : SyncAdapter {

        /// <summary>
        /// Instantiate a new 'StandardGroups' sync adapter.
        /// </summary>
        public StandardGroupsSyncAdapter() {
            InitializeCommands();
            InitializeAdapterProperties();
        }

        [DebuggerNonUserCode()]
        private void InitializeCommands() {

            #region StandardGroupsSyncAdapter_InsertCommand

            this.InsertCommand = new global::System.Data.SqlClient.SqlCommand();

            ((global::System.Data.SqlClient.SqlCommand)(this.InsertCommand)).CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.Stan" +
                "dardGroups ([Id], [Name]) VALUES (@Id, @Name) SET @sync_row_count = @@rowcount; IF" +
                " CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.StandardGroups\')) > @sync_last_" +
                "received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking inf" +
                "ormation for table \'\'%s\'\'. To recover from this error, the client must reinitiali" +
                "ze its local database and try again\',16,3,N\'dbo.StandardGroups\') ";

            ((global::System.Data.SqlClient.SqlCommand)(this.InsertCommand)).CommandType = global::System.Data.CommandType.Text;

            ((global::System.Data.SqlClient.SqlCommand)(this.InsertCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));

            ((global::System.Data.SqlClient.SqlCommand)(this.InsertCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));

            ((global::System.Data.SqlClient.SqlCommand)(this.InsertCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Name", global::System.Data.SqlDbType.NVarChar));

            global::System.Data.SqlClient.SqlParameter param_insert_sync_row_count = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);

            param_insert_sync_row_count.Direction = global::System.Data.ParameterDirection.Output;

            ((global::System.Data.SqlClient.SqlCommand)(this.InsertCommand)).Parameters.Add(param_insert_sync_row_count);

            ((global::System.Data.SqlClient.SqlCommand)(this.InsertCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));

            #endregion

            #region StandardGroupsSyncAdapter_DeleteCommand

            this.DeleteCommand = new global::System.Data.SqlClient.SqlCommand();

            ((global::System.Data.SqlClient.SqlCommand)(this.DeleteCommand)).CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.Standard" +
                "Groups FROM dbo.StandardGroups JOIN CHANGETABLE(VERSION dbo.StandardGroups, ([Id]" +
                "), (@Id)) CT  ON CT.[Id] = dbo.StandardGroups.[Id] WHERE (@sync_force_write = 1 OR" +
                " CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_received_anc" +
                "hor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sync_client_" +
                "id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION" +
                "(object_id(N\'dbo.StandardGroups\')) > @sync_last_received_anchor RAISERROR (N\'SQL Ser" +
                "ver Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To reco" +
                "ver from this error, the client must reinitialize its local database and try agai" +
                "n\',16,3,N\'dbo.StandardGroups\') ";

            ((global::System.Data.SqlClient.SqlCommand)(this.DeleteCommand)).CommandType = global::System.Data.CommandType.Text;

            ((global::System.Data.SqlClient.SqlCommand)(this.DeleteCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));

            ((global::System.Data.SqlClient.SqlCommand)(this.DeleteCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));

            ((global::System.Data.SqlClient.SqlCommand)(this.DeleteCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_force_write", global::System.Data.SqlDbType.Bit));

            ((global::System.Data.SqlClient.SqlCommand)(this.DeleteCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));

            global::System.Data.SqlClient.SqlParameter param_delete_sync_row_count = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);

            param_delete_sync_row_count.Direction = global::System.Data.ParameterDirection.Output;

            ((global::System.Data.SqlClient.SqlCommand)(this.DeleteCommand)).Parameters.Add(param_delete_sync_row_count);

            #endregion

            #region StandardGroupsSyncAdapter_UpdateCommand

            this.UpdateCommand = new global::System.Data.SqlClient.SqlCommand();

            ((global::System.Data.SqlClient.SqlCommand)(this.UpdateCommand)).CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.Standa" +
                "rdGroups SET [Name] = @Name FROM dbo.StandardGroups  JOIN CHANGETABLE(VERSION dbo" +
                ".StandardGroups, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.StandardGroups.[Id] WHERE (@s" +
                "ync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @" +
                "sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_C" +
                "ONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACK" +
                "ING_MIN_VALID_VERSION(object_id(N\'dbo.StandardGroups\')) > @sync_last_received_ancho" +
                "r RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for t" +
                "able \'\'%s\'\'. To recover from this error, the client must reinitialize its local da" +
                "tabase and try again\',16,3,N\'dbo.StandardGroups\') ";

            ((global::System.Data.SqlClient.SqlCommand)(this.UpdateCommand)).CommandType = global::System.Data.CommandType.Text;

            ((global::System.Data.SqlClient.SqlCommand)(this.UpdateCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Name", global::System.Data.SqlDbType.NVarChar));

            ((global::System.Data.SqlClient.SqlCommand)(this.UpdateCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));

            ((global::System.Data.SqlClient.SqlCommand)(this.UpdateCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_force_write", global::System.Data.SqlDbType.Bit));

            ((global::System.Data.SqlClient.SqlCommand)(this.UpdateCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));

            ((global::System.Data.SqlClient.SqlCommand)(this.UpdateCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));

            global::System.Data.SqlClient.SqlParameter param_update_sync_row_count = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);

            param_update_sync_row_count.Direction = global::System.Data.ParameterDirection.Output;

            ((global::System.Data.SqlClient.SqlCommand)(this.UpdateCommand)).Parameters.Add(param_update_sync_row_count);

            #endregion

            #region StandardGroupsSyncAdapter_SelectConflictDeletedRowsCommand

            this.SelectConflictDeletedRowsCommand = new global::System.Data.SqlClient.SqlCommand();

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectConflictDeletedRowsCommand)).CommandText = "SELECT CT.[Id], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGETABLE(" +
                "CHANGES dbo.StandardGroups, @sync_last_received_anchor) CT WHERE (CT.[Id] = @Id A" +
                "ND CT.SYS_CHANGE_OPERATION = \'D\')";

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectConflictDeletedRowsCommand)).CommandType = global::System.Data.CommandType.Text;

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectConflictDeletedRowsCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectConflictDeletedRowsCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));

            #endregion

            #region StandardGroupsSyncAdapter_SelectConflictUpdatedRowsCommand

            this.SelectConflictUpdatedRowsCommand = new global::System.Data.SqlClient.SqlCommand();

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectConflictUpdatedRowsCommand)).CommandText = "SELECT dbo.StandardGroups.[Id], [Name], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_" +
                "VERSION FROM dbo.StandardGroups JOIN CHANGETABLE(VERSION dbo.StandardGroups, ([Id" +
                "]), (@Id)) CT  ON CT.[Id] = dbo.StandardGroups.[Id]";

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectConflictUpdatedRowsCommand)).CommandType = global::System.Data.CommandType.Text;

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectConflictUpdatedRowsCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));

            #endregion

            #region StandardGroupsSyncAdapter_SelectIncrementalInsertsCommand

            this.SelectIncrementalInsertsCommand = new global::System.Data.SqlClient.SqlCommand();

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalInsertsCommand)).CommandText = "IF @sync_initialized = 0 SELECT dbo.StandardGroups.[Id], [Name] FROM dbo.St" +
                "andardGroups LEFT OUTER JOIN CHANGETABLE(CHANGES dbo.StandardGroups, @sync_last_re" +
                "ceived_anchor) CT ON CT.[Id] = dbo.StandardGroups.[Id] WHERE (CT.SYS_CHANGE_CONTEX" +
                "T IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary) ELSE  BEGIN SELECT dbo" +
                ".StandardGroups.[Id], [Name] FROM dbo.StandardGroups JOIN CHANGETABLE(CHANGES dbo.S" +
                "tandardGroups, @sync_last_received_anchor) CT ON CT.[Id] = dbo.StandardGroups.[Id]" +
                " WHERE (CT.SYS_CHANGE_OPERATION = \'I\' AND CT.SYS_CHANGE_CREATION_VERSION  <= @sync_" +
                "new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CHANGE_CONTEXT <> " +
                "@sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Stand" +
                "ardGroups\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has" +
                " cleaned up tracking information for table \'\'%s\'\'. To recover from this error, the" +
                " client must reinitialize its local database and try again\',16,3,N\'dbo.StandardGrou" +
                "ps\') " +
                " END ";

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalInsertsCommand)).CommandType = global::System.Data.CommandType.Text;

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalInsertsCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalInsertsCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalInsertsCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalInsertsCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));

            #endregion

            #region StandardGroupsSyncAdapter_SelectIncrementalDeletesCommand

            this.SelectIncrementalDeletesCommand = new global::System.Data.SqlClient.SqlCommand();

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalDeletesCommand)).CommandText = "IF @sync_initialized > 0  BEGIN SELECT CT.[Id] FROM CHANGETABLE(CHANGES dbo." +
                "StandardGroups, @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION = \'D" +
                "\' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT" +
                " IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_M" +
                "IN_VALID_VERSION(object_id(N\'dbo.StandardGroups\')) > @sync_last_received_anchor RA" +
                "ISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table" +
                " \'\'%s\'\'. To recover from this error, the client must reinitialize its local databa" +
                "se and try again\',16,3,N\'dbo.StandardGroups\')  END ";

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalDeletesCommand)).CommandType = global::System.Data.CommandType.Text;

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalDeletesCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalDeletesCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalDeletesCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalDeletesCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));

            #endregion

            #region StandardGroupsSyncAdapter_SelectIncrementalUpdatesCommand

            this.SelectIncrementalUpdatesCommand = new global::System.Data.SqlClient.SqlCommand();

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalUpdatesCommand)).CommandText = "IF @sync_initialized > 0  BEGIN SELECT dbo.StandardGroups.[Id], [Name] FROM" +
                " dbo.StandardGroups JOIN CHANGETABLE(CHANGES dbo.StandardGroups, @sync_last_received" +
                "_anchor) CT ON CT.[Id] = dbo.StandardGroups.[Id] WHERE (CT.SYS_CHANGE_OPERATION = \'" +
                "U\' AND CT.SYS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEX" +
                "T IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_" +
                "MIN_VALID_VERSION(object_id(N\'dbo.StandardGroups\')) > @sync_last_received_anchor RA" +
                "ISERROR (N\'SQL Server Change Tracking has cleaned up tracking information for table" +
                " \'\'%s\'\'. To recover from this error, the client must reinitialize its local databa" +
                "se and try again\',16,3,N\'dbo.StandardGroups\')  END ";

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalUpdatesCommand)).CommandType = global::System.Data.CommandType.Text;

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalUpdatesCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalUpdatesCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalUpdatesCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalUpdatesCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));

            #endregion
        }

        [DebuggerNonUserCode()]
        private void InitializeAdapterProperties() {
            this.TableName = "StandardGroups";
        }
    }
}
