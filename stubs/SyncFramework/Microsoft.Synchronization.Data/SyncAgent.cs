// Stand-in for Microsoft Sync Framework (Microsoft.Synchronization.Data.dll), which is not
// available here. Only the members the Midafen Framework calls. A sync asks the server for its
// information through the remote provider; when the server cannot be reached, that error is what
// Synchronize throws. Applying server changes to a local database is not part of the stand-in.
namespace Microsoft.Synchronization
{
    using System;
    using Microsoft.Synchronization.Data;

    /// <summary>
    /// Syncs the tables of its configuration between a local and a remote provider.
    /// </summary>
    public class SyncAgent
    {
        private readonly SyncConfiguration mConfiguration = new SyncConfiguration();

        /// <summary>
        /// Gets the tables and parameters of this sync.
        /// </summary>
        public SyncConfiguration Configuration
        {
            get { return this.mConfiguration; }
        }

        /// <summary>
        /// Gets or sets the provider of the local database.
        /// </summary>
        public SyncProvider LocalProvider { get; set; }

        /// <summary>
        /// Gets or sets the provider of the server; only a <see cref="ServerSyncProviderProxy"/>
        /// is synced through.
        /// </summary>
        public SyncProvider RemoteProvider { get; set; }

        /// <summary>
        /// Starts a session with the configured parameters and asks the server for its
        /// information. Errors of the server call (such as an unreachable endpoint) are thrown.
        /// </summary>
        public void Synchronize()
        {
            if (this.LocalProvider == null)
                throw new InvalidOperationException("The local provider is not set.");

            var proxy = this.RemoteProvider as ServerSyncProviderProxy;
            if (proxy == null)
                throw new InvalidOperationException("The remote provider must be a ServerSyncProviderProxy.");

            var session = new SyncSession { ClientId = Guid.NewGuid(), SyncParameters = this.Configuration.SyncParameters };
            var serverInfo = proxy.GetServerInfo(session);
            if (serverInfo == null)
                throw new InvalidOperationException("The server returned no server information.");

            throw new NotSupportedException("The Sync Framework stand-in reached the server; applying its changes to the local database needs the real Sync Framework.");
        }
    }
}
