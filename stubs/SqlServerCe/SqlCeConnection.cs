// Stand-in for SQL Server Compact 3.5 (System.Data.SqlServerCe.dll), which is not available here.
// Only the members the Midafen Framework calls. There is no database engine: a connection opens an
// existing .sdf file, and a command that would have to run SQL throws a SqlCeException saying so.
namespace System.Data.SqlServerCe
{
    using System.Collections.Generic;
    using System.Data.Common;
    using System.IO;

    /// <summary>
    /// Connection to one local database file, named by "Data Source" in the connection string.
    /// </summary>
    public class SqlCeConnection : DbConnection
    {
        private string mConnectionString;
        private string mDataSource;
        private ConnectionState mState = ConnectionState.Closed;

        /// <summary>
        /// Initializes a closed connection with its connection string.
        /// </summary>
        public SqlCeConnection(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get
            {
                return this.mConnectionString;
            }
            set
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = value ?? string.Empty };
                object dataSource;
                this.mDataSource = builder.TryGetValue("Data Source", out dataSource) ? (string)dataSource : string.Empty;
                this.mConnectionString = value;
            }
        }

        /// <summary>
        /// Gets the full path of the database file.
        /// </summary>
        public override string Database
        {
            get { return this.mDataSource; }
        }

        public override string DataSource
        {
            get { return this.mDataSource; }
        }

        public override string ServerVersion
        {
            get { return "3.5"; }
        }

        public override ConnectionState State
        {
            get { return this.mState; }
        }

        /// <summary>
        /// Opens the connection; the database file must exist.
        /// </summary>
        public override void Open()
        {
            if (!File.Exists(this.mDataSource))
                throw new SqlCeException(string.Format("The database file cannot be found. Check the path to the database. [ Data Source = {0} ]", this.mDataSource));

            this.mState = ConnectionState.Open;
        }

        public override void Close()
        {
            this.mState = ConnectionState.Closed;
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("A SQL Server Compact connection holds one database file.");
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new NotSupportedException("Transactions need the SQL Server Compact engine.");
        }

        protected override DbCommand CreateDbCommand()
        {
            throw new NotSupportedException("Use SqlCeCommand.");
        }
    }

    /// <summary>
    /// The provider factory registered in a host's configuration under the invariant name
    /// "System.Data.SqlServerCe.3.5"; it makes the connections.
    /// </summary>
    public sealed class SqlCeProviderFactory : DbProviderFactory
    {
        public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();

        public override DbConnection CreateConnection()
        {
            return new SqlCeConnection(null);
        }
    }

    /// <summary>
    /// A SQL statement on a connection.
    /// </summary>
    public class SqlCeCommand
    {
        public SqlCeConnection Connection { get; set; }

        public string CommandText { get; set; }

        /// <summary>
        /// Runs the statement: needs an open connection, and the SQL Server Compact engine to
        /// execute the SQL, which this stand-in does not have.
        /// </summary>
        public int ExecuteNonQuery()
        {
            if (this.Connection == null || this.Connection.State != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteNonQuery requires an open connection.");

            throw new SqlCeException("The SQL Server Compact engine is not available to run: " + this.CommandText);
        }
    }

    /// <summary>
    /// An error reported by SQL Server Compact.
    /// </summary>
    public class SqlCeException : DbException
    {
        public SqlCeException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Turns change tracking of the tables of a database on and off.
    /// </summary>
    public class SqlCeChangeTracking
    {
        private static readonly Dictionary<string, TrackingOptions> Tracked = new Dictionary<string, TrackingOptions>(StringComparer.OrdinalIgnoreCase);
        private readonly SqlCeConnection mConnection;

        /// <summary>
        /// Initializes change tracking for the database of an open connection.
        /// </summary>
        public SqlCeChangeTracking(SqlCeConnection connection)
        {
            if (connection == null || connection.State != ConnectionState.Open)
                throw new InvalidOperationException("Change tracking requires an open connection.");

            this.mConnection = connection;
        }

        /// <summary>
        /// Tells whether a table is tracked, and with which options.
        /// </summary>
        public bool GetTrackingOptions(string tableName, out TrackingOptions trackingOptions)
        {
            lock (Tracked)
            {
                var tracked = Tracked.TryGetValue(this.Key(tableName), out trackingOptions);
                if (!tracked)
                    trackingOptions = TrackingOptions.None;
                return tracked;
            }
        }

        public void DisableTracking(string tableName)
        {
            lock (Tracked)
                Tracked.Remove(this.Key(tableName));
        }

        public void EnableTracking(string tableName, TrackingKeyType trackingKeyType, TrackingOptions trackingOptions)
        {
            lock (Tracked)
                Tracked[this.Key(tableName)] = trackingOptions;
        }

        private string Key(string tableName)
        {
            return this.mConnection.Database + "|" + tableName;
        }
    }

    /// <summary>
    /// The changes tracked for a table.
    /// </summary>
    [Flags]
    public enum TrackingOptions
    {
        None = 0,
        Insert = 1,
        Update = 2,
        Delete = 4,
        All = Insert | Update | Delete,
    }

    /// <summary>
    /// What identifies a tracked row.
    /// </summary>
    public enum TrackingKeyType
    {
        PrimaryKey,
    }
}
