/*
 * Client-side SQL Server Compact provider for the login cache; the second constructor only sets
 * the connection string after base construction.
 */
using Microsoft.Synchronization.Data.SqlServerCe;

namespace Midafen.Framework.Models
{
    public class LoginCacheClientSyncProvider : SqlCeClientSyncProvider
    {
        public LoginCacheClientSyncProvider() :
            base()
        {
        }

        public LoginCacheClientSyncProvider(string connectionString) :
            base()
        {
            this.ConnectionString = connectionString;
        }
    }
}
