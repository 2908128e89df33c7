/*
 * Client sync provider for SQL Server Compact; only the string constructor sets ConnectionString.
 */
using Microsoft.Synchronization.Data.SqlServerCe;

namespace Midafen.Framework.Models
{
    public class EfaCacheClientSyncProvider : SqlCeClientSyncProvider
    {
        public EfaCacheClientSyncProvider() : base()
        {
        }

        public EfaCacheClientSyncProvider(string connectionString) : base()
        {
            this.ConnectionString = connectionString;
        }
    }
}
