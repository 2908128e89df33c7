// Stand-in for Microsoft Sync Framework (Microsoft.Synchronization.Data.SqlServerCe.dll), which is
// not available here: the client provider over a local SQL Server Compact database.
namespace Microsoft.Synchronization.Data.SqlServerCe
{
    using System.Data;
    using System.Data.SqlServerCe;

    /// <summary>
    /// Client provider whose connection is built from its connection string.
    /// </summary>
    public class SqlCeClientSyncProvider : SyncProvider
    {
        private string mConnectionString;

        /// <summary>
        /// Gets or sets the connection string of the local database; setting it replaces
        /// <see cref="Connection"/>.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return this.mConnectionString;
            }
            set
            {
                this.mConnectionString = value;
                this.Connection = new SqlCeConnection(value);
            }
        }

        /// <summary>
        /// Gets the connection to the local database; its Database is the path of the file.
        /// </summary>
        public IDbConnection Connection { get; private set; }
    }
}
