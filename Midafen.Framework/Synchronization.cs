/*
 * Runs Sync Framework download syncs from a remote service into local SQL Server Compact databases
 * and prepares new local files. Synchronize gives the agent a fresh local provider on the
 * connection's string and points it at the WCF proxy. It sets each table to download only, and for
 * a missing file it first syncs the schema and runs local setup. This class also holds the
 * decrypted database key shared by sign-in and user updates, and it opens the view that runs these
 * syncs in the background.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Midafen.Framework.Common;
using Midafen.Framework.Enums;
using Midafen.Framework.Models;
using Midafen.MVVM;
using Midafen.MVVM.Enums;
using Midafen.Framework.ViewModels;
using Midafen.Framework.Views;
using Microsoft.Synchronization;
using Microsoft.Synchronization.Data;
using Microsoft.Synchronization.Data.Server;
using Microsoft.Synchronization.Data.SqlServerCe;
using Midafen.Framework.SyncServiceReference;

namespace Midafen.Framework
{
    public static class Synchronization
    {
        /// <summary>
        /// The parameter name under which the server receives the sync scope id.
        /// </summary>
        private const string SERVER_SYNC_ID = "ServerSyncId";
        private const string FK_SCRIPT = "foreignkeys";
        /// <summary>
        /// Statements that recreate a table's RowVersion column; {0} is the table name with each ]
        /// doubled.
        /// </summary>
        private const string DROP_STATEMENT = "ALTER TABLE [{0}] DROP COLUMN [RowVersion]";
        private const string ADD_STATEMENT = "ALTER TABLE [{0}] ADD [RowVersion] rowversion";
        /// <summary>
        /// Set by GetUser and read by UpdateUser; it stays null until a sign-in succeeds and holds
        /// one value for the whole process.
        /// </summary>
        private static string mLocalPassword;

        internal static void SaveLocalPassword(string localPassword)
        {
            mLocalPassword = localPassword;
        }

        internal static bool Synchronize(SyncAgent syncAgent, MidafenSqlConnection localConnection, string serverId)
        {
            try
            {
                if (syncAgent == null || localConnection == null)
                    return false;

                var localProviderType = syncAgent.LocalProvider.GetType();

                // Builds a new provider of the agent's own provider type, bound to this
                // connection's Compact string; if that type is not a SqlCeClientSyncProvider, the
                // method returns false.
                var localProvider = Activator.CreateInstance(localProviderType, new object[] { localConnection.ConnectionString }) as SqlCeClientSyncProvider;
                if (localProvider == null)
                {
                    Logging.LogError("Unable to create local provider: " + localProviderType);
                    return false;
                }

                syncAgent.LocalProvider = localProvider;                

                // Creates the database folder first, because the first sync creates the Compact
                // file inside it.
                var directory = Path.GetDirectoryName(localConnection.EntityConnection.DataSource);
                if (!string.IsNullOrEmpty(directory))
                    Directory.CreateDirectory(directory);

                var syncClient = new SyncClient();

                syncAgent.RemoteProvider = new ServerSyncProviderProxy(syncClient);
                // The scope id is added only once, so an agent reused across calls keeps its first
                // id.
                if (!syncAgent.Configuration.SyncParameters.Contains(SERVER_SYNC_ID))
                {
                    syncAgent.Configuration.SyncParameters.Add(SERVER_SYNC_ID, serverId);
                }

                foreach (var syncTable in syncAgent.Configuration.SyncTables)
                {
                    syncTable.SyncDirection = SyncDirection.DownloadOnly;
                }

                // A missing file means a first run: the schema sync and setup happen, then the
                // regular sync below, so a new database is synchronised twice in one call.
                if (!File.Exists(localProvider.Connection.Database))
                {
                    //Do first sync with schema
                    syncAgent.Synchronize();                    

                    //Set up change tracking and foreign keys
                    InitializeLocalDatabase(syncAgent);
                }

                syncAgent.Synchronize();
                return true;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
            // Any failure is logged and reported as false.
            return false;
        }

        internal static string GetLocalPassword()
        {
            return mLocalPassword;
        }

        /// <summary>
        /// Opens the synchronisation view with a view model that runs the given syncs, plus the
        /// three framework ones when system is true.
        /// </summary>
        internal static void SynchronizeDatabases(Models.MFramework model, List<DatabaseParameters> parameters, bool system)
        {
            try
            {
                var synchronize = new VMSynchronize(model, parameters, system);
                ViewService.Instance.AddView(EEntityViews.Synchronize, typeof(VSynchronize));
                ViewService.Instance.ShowView(EEntityViews.Synchronize, synchronize, true, null);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        public static void SynchronizeAppDatabases(List<DatabaseParameters> databaseParameters)
        {
            // With no model and system false, only the listed databases are synced and the null
            // model is never used.
            SynchronizeDatabases(null, databaseParameters, false);
        }

        /// <summary>
        /// Prepares a freshly synced Compact database. It recreates each sync table's RowVersion
        /// column and re-enables change tracking with all options. It then runs, in batches, the
        /// first resource in the agent's assembly whose name contains foreignkeys in any case. It
        /// returns without changes if that script, the Compact provider or its connection is
        /// missing.
        /// </summary>
        private static void InitializeLocalDatabase(SyncAgent syncAgent)
        {
            if (syncAgent == null)
                return;

            try
            {
                var agentAssembly = Assembly.GetAssembly(syncAgent.GetType());
                if (agentAssembly == null)
                    return;

                var resources = agentAssembly.GetManifestResourceNames();
                var stream = resources.Where(resource => resource.ToLower().Contains(FK_SCRIPT)).Select(resource => agentAssembly.GetManifestResourceStream(resource)).FirstOrDefault();
                if (stream == null)
                    return;

                var localProvider = syncAgent.LocalProvider as SqlCeClientSyncProvider;
                if (localProvider == null)
                    return;

                var setupCommand = new SqlCeCommand();

                setupCommand.Connection = localProvider.Connection as SqlCeConnection;
                if (setupCommand.Connection == null)
                    return;

                if (setupCommand.Connection.State == ConnectionState.Closed)
                    setupCommand.Connection.Open();

                var changeTracking = new SqlCeChangeTracking(setupCommand.Connection);
                TrackingOptions trackingOption;

                foreach (var syncTable in syncAgent.Configuration.SyncTables)
                {
                    changeTracking.GetTrackingOptions(syncTable.TableName, out trackingOption);
                    // Tracking is off while the column is dropped and re-added; a SqlCeException,
                    // such as a table with no RowVersion column, is skipped and tracking is still
                    // re-enabled.
                    changeTracking.DisableTracking(syncTable.TableName);

                    try
                    {
                        // Doubling ] keeps a name like a]b inside the brackets as [a]]b].
                        var tableName = syncTable.TableName == null ? null : syncTable.TableName.Replace("]", "]]");

                        setupCommand.CommandText = string.Format(DROP_STATEMENT, tableName);
                        setupCommand.ExecuteNonQuery();

                        setupCommand.CommandText = string.Format(ADD_STATEMENT, tableName);
                        setupCommand.ExecuteNonQuery();
                    }
                    catch (SqlCeException) { }
                    
                    changeTracking.EnableTracking(syncTable.TableName, TrackingKeyType.PrimaryKey, TrackingOptions.All);
                }

                var reader = new StreamReader(stream);
                String sqlBatch = string.Empty;

                // Lines gather until one is exactly GO; then the [dbo]. prefixes and the GO are
                // removed and the batch runs. For example, "ALTER TABLE [dbo].[A] ..." followed by
                // "GO" runs "ALTER TABLE [A] ...". Lines after the last GO are never run.
                do
                {
                    var nextLine = reader.ReadLine();

                    sqlBatch += nextLine + Environment.NewLine;
                    if (nextLine == "GO")
                    {
                        sqlBatch = sqlBatch.Replace("[dbo].", string.Empty);
                        sqlBatch = sqlBatch.Remove(sqlBatch.LastIndexOf(nextLine, StringComparison.Ordinal));

                        setupCommand.CommandText = sqlBatch;
                        try
                        {
                            sqlBatch = string.Empty;
                            setupCommand.ExecuteNonQuery();
                        }
                        catch (SqlCeException)
                        {
                        }
                        catch (Exception)
                        {
                            reader.Close();
                            setupCommand.Connection.Close();
                            return;
                        }
                    }
                } while (!reader.EndOfStream);

                reader.Close();
                setupCommand.Connection.Close();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }
    }
}
