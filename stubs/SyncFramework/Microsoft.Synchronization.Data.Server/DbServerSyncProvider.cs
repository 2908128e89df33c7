// Stand-in for Microsoft Sync Framework (Microsoft.Synchronization.Data.Server.dll), which is not
// available here: the server-side provider and adapters, holding the connection and the commands
// that a sync host runs against the server database. On the client they are only built.
namespace Microsoft.Synchronization.Data.Server
{
    using System.Collections.ObjectModel;
    using System.Data;

    /// <summary>
    /// Server provider over a database connection, with one adapter per table.
    /// </summary>
    public class DbServerSyncProvider : SyncProvider
    {
        private readonly SyncAdapterCollection mSyncAdapters = new SyncAdapterCollection();

        /// <summary>
        /// Gets or sets the connection to the server database.
        /// </summary>
        public IDbConnection Connection { get; set; }

        /// <summary>
        /// Gets the adapters of the synced tables.
        /// </summary>
        public SyncAdapterCollection SyncAdapters
        {
            get { return this.mSyncAdapters; }
        }

        /// <summary>
        /// Gets or sets the command that gives the new anchor of a sync.
        /// </summary>
        public IDbCommand SelectNewAnchorCommand { get; set; }
    }

    /// <summary>
    /// The adapters of a server provider.
    /// </summary>
    public class SyncAdapterCollection : Collection<SyncAdapter>
    {
    }

    /// <summary>
    /// The commands that read and write one server table.
    /// </summary>
    public class SyncAdapter
    {
        public string TableName { get; set; }

        public IDbCommand InsertCommand { get; set; }

        public IDbCommand DeleteCommand { get; set; }

        public IDbCommand UpdateCommand { get; set; }

        public IDbCommand SelectConflictDeletedRowsCommand { get; set; }

        public IDbCommand SelectConflictUpdatedRowsCommand { get; set; }

        public IDbCommand SelectIncrementalInsertsCommand { get; set; }

        public IDbCommand SelectIncrementalDeletesCommand { get; set; }

        public IDbCommand SelectIncrementalUpdatesCommand { get; set; }
    }
}
