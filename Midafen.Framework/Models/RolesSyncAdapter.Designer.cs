using System.Data;
using System.Diagnostics;
using System.Linq;
using Microsoft.Synchronization.Data;
using Microsoft.Synchronization.Data.Server;

namespace Midafen.Framework.Models {
    /// <summary>
    /// Represents the synchronization logic for the 'Roles' table.
    /// </summary>
    public class RolesSyncAdapter : SyncAdapter {

        /// <summary>
        /// Instantiate a new 'Roles' sync adapter.
        /// </summary>
        public RolesSyncAdapter() {
            InitializeCommands();
            InitializeAdapterProperties();
        }

        [DebuggerNonUserCode()]
        private void InitializeCommands() {

            #region RolesSyncAdapter_InsertCommand

            this.InsertCommand = new global::System.Data.SqlClient.SqlCommand();

            ((global::System.Data.SqlClient.SqlCommand)(this.InsertCommand)).CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) INSERT INTO dbo.Roles (" +
                "[Id], [StdRoleId], [AppId]) VALUES (@Id, @StdRoleId, @AppId) SET @sync_row_count" +
                " = @@rowcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Roles\')) > @" +
                "sync_last_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up" +
                " tracking information for table \'\'%s\'\'. To recover from this error, the client m" +
                "ust reinitialize its local database and try again\',16,3,N\'dbo.Roles\') ";

            ((global::System.Data.SqlClient.SqlCommand)(this.InsertCommand)).CommandType = global::System.Data.CommandType.Text;

            ((global::System.Data.SqlClient.SqlCommand)(this.InsertCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));

            ((global::System.Data.SqlClient.SqlCommand)(this.InsertCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));

            ((global::System.Data.SqlClient.SqlCommand)(this.InsertCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@StdRoleId", global::System.Data.SqlDbType.UniqueIdentifier));

            ((global::System.Data.SqlClient.SqlCommand)(this.InsertCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@AppId", global::System.Data.SqlDbType.UniqueIdentifier));

            global::System.Data.SqlClient.SqlParameter param_insert_sync_row_count = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);

            param_insert_sync_row_count.Direction = global::System.Data.ParameterDirection.Output;

            ((global::System.Data.SqlClient.SqlCommand)(this.InsertCommand)).Parameters.Add(param_insert_sync_row_count);

            ((global::System.Data.SqlClient.SqlCommand)(this.InsertCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));

            #endregion

            #region RolesSyncAdapter_DeleteCommand

            this.DeleteCommand = new global::System.Data.SqlClient.SqlCommand();

            ((global::System.Data.SqlClient.SqlCommand)(this.DeleteCommand)).CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) DELETE dbo.Roles FROM " +
                "dbo.Roles JOIN CHANGETABLE(VERSION dbo.Roles, ([Id]), (@Id)) CT  ON CT.[Id] = dbo" +
                ".Roles.[Id] WHERE (@sync_force_write = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SY" +
                "S_CHANGE_VERSION <= @sync_last_received_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NU" +
                "LL AND CT.SYS_CHANGE_CONTEXT = @sync_client_id_binary)) SET @sync_row_count = @@ro" +
                "wcount; IF CHANGE_TRACKING_MIN_VALID_VERSION(object_id(N\'dbo.Roles\')) > @sync_last" +
                "_received_anchor RAISERROR (N\'SQL Server Change Tracking has cleaned up tracking i" +
                "nformation for table \'\'%s\'\'. To recover from this error, the client must reiniti" +
                "alize its local database and try again\',16,3,N\'dbo.Roles\') ";

            ((global::System.Data.SqlClient.SqlCommand)(this.DeleteCommand)).CommandType = global::System.Data.CommandType.Text;

            ((global::System.Data.SqlClient.SqlCommand)(this.DeleteCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));

            ((global::System.Data.SqlClient.SqlCommand)(this.DeleteCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));

            ((global::System.Data.SqlClient.SqlCommand)(this.DeleteCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_force_write", global::System.Data.SqlDbType.Bit));

            ((global::System.Data.SqlClient.SqlCommand)(this.DeleteCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));

            global::System.Data.SqlClient.SqlParameter param_delete_sync_row_count = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);

            param_delete_sync_row_count.Direction = global::System.Data.ParameterDirection.Output;

            ((global::System.Data.SqlClient.SqlCommand)(this.DeleteCommand)).Parameters.Add(param_delete_sync_row_count);

            #endregion

            #region RolesSyncAdapter_UpdateCommand

            this.UpdateCommand = new global::System.Data.SqlClient.SqlCommand();

            ((global::System.Data.SqlClient.SqlCommand)(this.UpdateCommand)).CommandText = ";WITH CHANGE_TRACKING_CONTEXT (@sync_client_id_binary) UPDATE dbo.Roles SET" +
                " [StdRoleId] = @StdRoleId, [AppId] = @AppId FROM dbo.Roles  JOIN CHANGETABLE(VERS" +
                "ION dbo.Roles, ([Id]), (@Id)) CT  ON CT.[Id] = dbo.Roles.[Id] WHERE (@sync_force_w" +
                "rite = 1 OR CT.SYS_CHANGE_VERSION IS NULL OR CT.SYS_CHANGE_VERSION <= @sync_last_re" +
                "ceived_anchor OR (CT.SYS_CHANGE_CONTEXT IS NOT NULL AND CT.SYS_CHANGE_CONTEXT = @sy" +
                "nc_client_id_binary)) SET @sync_row_count = @@rowcount; IF CHANGE_TRACKING_MIN_VALI" +
                "D_VERSION(object_id(N\'dbo.Roles\')) > @sync_last_received_anchor RAISERROR (N\'SQL Se" +
                "rver Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To reco" +
                "ver from this error, the client must reinitialize its local database and try agai" +
                "n\',16,3,N\'dbo.Roles\') ";

            ((global::System.Data.SqlClient.SqlCommand)(this.UpdateCommand)).CommandType = global::System.Data.CommandType.Text;

            ((global::System.Data.SqlClient.SqlCommand)(this.UpdateCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@StdRoleId", global::System.Data.SqlDbType.UniqueIdentifier));

            ((global::System.Data.SqlClient.SqlCommand)(this.UpdateCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@AppId", global::System.Data.SqlDbType.UniqueIdentifier));

            ((global::System.Data.SqlClient.SqlCommand)(this.UpdateCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));

            ((global::System.Data.SqlClient.SqlCommand)(this.UpdateCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_force_write", global::System.Data.SqlDbType.Bit));

            ((global::System.Data.SqlClient.SqlCommand)(this.UpdateCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));

            ((global::System.Data.SqlClient.SqlCommand)(this.UpdateCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));

            global::System.Data.SqlClient.SqlParameter param_update_sync_row_count = new global::System.Data.SqlClient.SqlParameter("@sync_row_count", global::System.Data.SqlDbType.Int);

            param_update_sync_row_count.Direction = global::System.Data.ParameterDirection.Output;

            ((global::System.Data.SqlClient.SqlCommand)(this.UpdateCommand)).Parameters.Add(param_update_sync_row_count);

            #endregion

            #region RolesSyncAdapter_SelectConflictDeletedRowsCommand

            this.SelectConflictDeletedRowsCommand = new global::System.Data.SqlClient.SqlCommand();

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectConflictDeletedRowsCommand)).CommandText = "SELECT CT.[Id], CT.SYS_CHANGE_CONTEXT, CT.SYS_CHANGE_VERSION FROM CHANGETABLE(" +
                "CHANGES dbo.Roles, @sync_last_received_anchor) CT WHERE (CT.[Id] = @Id AND CT.SYS_" +
                "CHANGE_OPERATION = \'D\')";

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectConflictDeletedRowsCommand)).CommandType = global::System.Data.CommandType.Text;

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectConflictDeletedRowsCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectConflictDeletedRowsCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));

            #endregion

            #region RolesSyncAdapter_SelectConflictUpdatedRowsCommand

            this.SelectConflictUpdatedRowsCommand = new global::System.Data.SqlClient.SqlCommand();

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectConflictUpdatedRowsCommand)).CommandText = "SELECT dbo.Roles.[Id], [StdRoleId], [AppId], CT.SYS_CHANGE_CONTEXT, CT.SYS_CH" +
                "ANGE_VERSION FROM dbo.Roles JOIN CHANGETABLE(VERSION dbo.Roles, ([Id]), (@Id)) CT " +
                " ON CT.[Id] = dbo.Roles.[Id]";

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectConflictUpdatedRowsCommand)).CommandType = global::System.Data.CommandType.Text;

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectConflictUpdatedRowsCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@Id", global::System.Data.SqlDbType.UniqueIdentifier));

            #endregion

            #region RolesSyncAdapter_SelectIncrementalInsertsCommand

            this.SelectIncrementalInsertsCommand = new global::System.Data.SqlClient.SqlCommand();

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalInsertsCommand)).CommandText = "IF @sync_initialized = 0 SELECT dbo.Roles.[Id], [StdRoleId], [AppId] FROM dbo" +
                ".Roles LEFT OUTER JOIN CHANGETABLE(CHANGES dbo.Roles, @sync_last_received_anchor" +
                ") CT ON CT.[Id] = dbo.Roles.[Id] WHERE (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CH" +
                "ANGE_CONTEXT <> @sync_client_id_binary) ELSE  BEGIN SELECT dbo.Roles.[Id], [StdRole" +
                "Id], [AppId] FROM dbo.Roles JOIN CHANGETABLE(CHANGES dbo.Roles, @sync_last_receive" +
                "d_anchor) CT ON CT.[Id] = dbo.Roles.[Id] WHERE (CT.SYS_CHANGE_OPERATION = \'I\' AND CT" +
                ".SYS_CHANGE_CREATION_VERSION  <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTE" +
                "XT IS NULL OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING" +
                "_MIN_VALID_VERSION(object_id(N\'dbo.Roles\')) > @sync_last_received_anchor RAISERROR" +
                " (N\'SQL Server Change Tracking has cleaned up tracking information for table \'\'%s\'" +
                "\'. To recover from this error, the client must reinitialize its local database a" +
                "nd try again\',16,3,N\'dbo.Roles\') " +
                " END ";

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalInsertsCommand)).CommandType = global::System.Data.CommandType.Text;

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalInsertsCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalInsertsCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalInsertsCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalInsertsCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));

            #endregion

            #region RolesSyncAdapter_SelectIncrementalDeletesCommand

            this.SelectIncrementalDeletesCommand = new global::System.Data.SqlClient.SqlCommand();

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalDeletesCommand)).CommandText = "IF @sync_initialized > 0  BEGIN SELECT CT.[Id] FROM CHANGETABLE(CHANGES dbo.R" +
                "oles, @sync_last_received_anchor) CT WHERE (CT.SYS_CHANGE_OPERATION = \'D\' AND CT.S" +
                "YS_CHANGE_VERSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL " +
                "OR CT.SYS_CHANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_" +
                "VERSION(object_id(N\'dbo.Roles\')) > @sync_last_received_anchor RAISERROR (N\'SQL Serv" +
                "er Change Tracking has cleaned up tracking information for table \'\'%s\'\'. To reco" +
                "ver from this error, the client must reinitialize its local database and try agai" +
                "n\',16,3,N\'dbo.Roles\')  END ";

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalDeletesCommand)).CommandType = global::System.Data.CommandType.Text;

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalDeletesCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalDeletesCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalDeletesCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalDeletesCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));

            #endregion

            #region RolesSyncAdapter_SelectIncrementalUpdatesCommand

            this.SelectIncrementalUpdatesCommand = new global::System.Data.SqlClient.SqlCommand();

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalUpdatesCommand)).CommandText = "IF @sync_initialized > 0  BEGIN SELECT dbo.Roles.[Id], [StdRoleId], [AppId] FR" +
                "OM dbo.Roles JOIN CHANGETABLE(CHANGES dbo.Roles, @sync_last_received_anchor) CT O" +
                "N CT.[Id] = dbo.Roles.[Id] WHERE (CT.SYS_CHANGE_OPERATION = \'U\' AND CT.SYS_CHANGE_VE" +
                "RSION <= @sync_new_received_anchor AND (CT.SYS_CHANGE_CONTEXT IS NULL OR CT.SYS_CH" +
                "ANGE_CONTEXT <> @sync_client_id_binary)); IF CHANGE_TRACKING_MIN_VALID_VERSION(obj" +
                "ect_id(N\'dbo.Roles\')) > @sync_last_received_anchor RAISERROR (N\'SQL Server Change T" +
                "racking has cleaned up tracking information for table \'\'%s\'\'. To recover from thi" +
                "s error, the client must reinitialize its local database and try again\',16,3,N\'dbo.R" +
                "oles\')  END ";

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalUpdatesCommand)).CommandType = global::System.Data.CommandType.Text;

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalUpdatesCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_initialized", global::System.Data.SqlDbType.Bit));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalUpdatesCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_last_received_anchor", global::System.Data.SqlDbType.BigInt));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalUpdatesCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_new_received_anchor", global::System.Data.SqlDbType.BigInt));

            ((global::System.Data.SqlClient.SqlCommand)(this.SelectIncrementalUpdatesCommand)).Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@sync_client_id_binary", global::System.Data.SqlDbType.VarBinary));

            #endregion
        }

        [DebuggerNonUserCode()]
        private void InitializeAdapterProperties() {
            this.TableName = "Roles";
        }
    }
}
