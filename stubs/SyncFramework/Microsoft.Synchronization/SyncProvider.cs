// Stand-in for Microsoft Sync Framework (Microsoft.Synchronization.dll), which is not available
// here: only the provider base type that the sync agents and providers share.
namespace Microsoft.Synchronization
{
    /// <summary>
    /// Base of every provider an agent syncs between: the local (client) provider and the remote
    /// (server) provider.
    /// </summary>
    public abstract class SyncProvider
    {
    }
}
