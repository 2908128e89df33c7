/*
 * Pairs the Logging server and client providers in one sync agent and registers a single table,
 * Logging, in its configuration. The constructor creates both providers first, then the table,
 * which gets its own sync group and is set to be dropped and recreated on the client. Replacing
 * the table through the Logging property swaps it in Configuration.SyncTables, so the
 * configuration lists only the current table.
 */
namespace Midafen.Framework.Models
{
    using System.Diagnostics;
    
    using Microsoft.Synchronization;
    using Microsoft.Synchronization.Data;
    
    public class LoggingCacheSyncAgent : SyncAgent
    {
    	private LoggingCacheSyncAgent.LoggingSyncTable _loggingSyncTable;
        #region Constructors
        
        public LoggingCacheSyncAgent() : 
                base()
        {
            this.InitializeSyncProviders();
            this.InitializeSyncTables();
        }
        #endregion
        
        #region Properties
        
        [DebuggerNonUserCode()]
        public LoggingCacheSyncAgent.LoggingSyncTable Logging
        {
            get
            {
                return this._loggingSyncTable;
            }
            set
            {
            	// The old table is removed before the new one is added, so the configuration never
            	// holds two Logging entries. A table assigned here keeps whatever SyncGroup it
            	// already has; none is set by this property.
            	this.Configuration.SyncTables.Remove(this._loggingSyncTable);
            	this._loggingSyncTable = value;
            	this.Configuration.SyncTables.Add(this._loggingSyncTable);
            }
        }
        
        #endregion
         
        #region Methods

        // Creates client and server providers and assigns them to the 
        // RemoteProvider and LocalProvider of this agent. 
        [DebuggerNonUserCode()]
        private void InitializeSyncProviders()
        {
        	// Both providers are built without a connection string, so the server Connection and
        	// the client ConnectionString must be set on them before Synchronize is called.
        	this.RemoteProvider = new LoggingCacheServerSyncProvider();
        	this.LocalProvider = new LoggingCacheClientSyncProvider();
        }
        
        // Instantiates the synchronization tables of this agent and
        // adds the tables to the Configuration.
        [DebuggerNonUserCode()]
        private void InitializeSyncTables()
        {
        	this._loggingSyncTable = new LoggingCacheSyncAgent.LoggingSyncTable();
        	// A group with a single table is synchronized on its own, so its changes are applied
        	// independently of other tables.
        	this._loggingSyncTable.SyncGroup = new SyncGroup("LoggingSyncTableSyncGroup");
        	this.Configuration.SyncTables.Add(this._loggingSyncTable);
        }
        #endregion

        #region Nested table types

        /// <summary>
        /// Defines a SyncTable for the Logging table.
        /// </summary>
        public class LoggingSyncTable : SyncTable
        {
            #region Constructors
        
            public LoggingSyncTable() : 
                    base()
            {
                this.InitializeTableOptions();
            }
            #endregion
        
            #region Methods 
        
            // Sets the default options for a synchronization table.
            [DebuggerNonUserCode()]
            private void InitializeTableOptions()
            {
            	// This name must match LoggingSyncAdapter.TableName, because the runtime pairs the
            	// client table with the server adapter by name.
            	this.TableName = "Logging";
            	// When the table is first synchronized, any existing client table named Logging is
            	// dropped and recreated from the server schema, and the rows it held are
            	// discarded.
            	this.CreationOption = Microsoft.Synchronization.Data.TableCreationOption.DropExistingOrCreateNewTable;
            }
            #endregion
        }
        #endregion
    }
}
