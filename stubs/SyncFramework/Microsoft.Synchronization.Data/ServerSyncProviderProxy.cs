// Stand-in for Microsoft Sync Framework (Microsoft.Synchronization.Data.dll): the remote provider
// that forwards to a service proxy (such as a WCF client), and the data the service exchanges.
namespace Microsoft.Synchronization.Data
{
    using System;
    using System.Reflection;
    using System.Runtime.ExceptionServices;
    using System.Runtime.Serialization;

    /// <summary>
    /// Remote provider that calls the sync operations of a service proxy by name.
    /// </summary>
    public class ServerSyncProviderProxy : SyncProvider
    {
        private readonly object mServiceProxy;

        /// <summary>
        /// Initializes the provider with the service proxy it forwards to.
        /// </summary>
        public ServerSyncProviderProxy(object serviceProxy)
        {
            if (serviceProxy == null)
                throw new ArgumentNullException("serviceProxy");

            this.mServiceProxy = serviceProxy;
        }

        /// <summary>
        /// Asks the service for its information; errors of the service call are thrown as they are.
        /// </summary>
        public SyncServerInfo GetServerInfo(SyncSession syncSession)
        {
            var method = this.mServiceProxy.GetType().GetMethod("GetServerInfo", new[] { typeof(SyncSession) });
            if (method == null)
                throw new InvalidOperationException("The service proxy has no GetServerInfo(SyncSession) operation.");

            try
            {
                return (SyncServerInfo)method.Invoke(this.mServiceProxy, new object[] { syncSession });
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }
    }

    /// <summary>
    /// One sync session: the client and the parameters it sends.
    /// </summary>
    [DataContract]
    public class SyncSession
    {
        /// <summary>
        /// Gets or sets the id of the syncing client.
        /// </summary>
        [DataMember]
        public Guid ClientId { get; set; }

        /// <summary>
        /// Gets or sets the parameters sent to the server.
        /// </summary>
        [DataMember]
        public SyncParameterCollection SyncParameters { get; set; }
    }

    /// <summary>
    /// Information the server gives about itself.
    /// </summary>
    [DataContract]
    public class SyncServerInfo
    {
    }

    /// <summary>
    /// The schema of the synced tables.
    /// </summary>
    [DataContract]
    public class SyncSchema
    {
    }

    /// <summary>
    /// The tables of a sync group and their anchors.
    /// </summary>
    [DataContract]
    public class SyncGroupMetadata
    {
    }

    /// <summary>
    /// The changes and anchors returned by a server call.
    /// </summary>
    [DataContract]
    public class SyncContext
    {
    }
}
