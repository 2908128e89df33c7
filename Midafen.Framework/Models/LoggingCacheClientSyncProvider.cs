namespace Midafen.Framework.Models
{
    using Microsoft.Synchronization.Data;
    using Microsoft.Synchronization.Data.SqlServerCe;
    
    /// <summary>
    /// Provides the schema for the local database, as well as local database 
    /// change-tracking and metadata management.
    /// </summary>
    public class LoggingCacheClientSyncProvider : SqlCeClientSyncProvider
    {
        #region Constructors
        
        public LoggingCacheClientSyncProvider()
            : base()
        {
        }
        
        /// <summary>
        /// Only the connection string is set here; the parameterless form leaves it for the caller
        /// to set before syncing.
        /// </summary>
        public LoggingCacheClientSyncProvider(global::System.String connectionString)
            : base()
        {
            this.ConnectionString = connectionString;
        }
        #endregion
    }
}
