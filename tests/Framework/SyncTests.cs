/*
 * Points the login cache sync agent at a loopback port where nothing listens, and expects
 * Synchronize to throw a CommunicationException or a subtype of it.
 */
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Microsoft.Synchronization.Data;
using Midafen.Framework.Models;
using Midafen.Framework.SyncServiceReference;
using Xunit;

namespace Melmeno.Tests.Framework
{
    public class SyncTests
    {
        [Fact]
        public void LoginCacheSyncThroughTheSyncClientReportsThatTheServerCannotBeReached()
        {
            // Port 0 lets the system choose a free port; stopping the listener right away leaves
            // that port closed, so the connection is refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var agent = new LoginCacheSyncAgent();
            agent.RemoteProvider = new ServerSyncProviderProxy(new SyncClient(new BasicHttpBinding(), new EndpointAddress("http://127.0.0.1:" + port + "/Sync.svc")));
            agent.Configuration.SyncParameters.Add("ServerSyncId", "01234567-0123-0123-0123-0123456789A0");

            Assert.ThrowsAny<CommunicationException>(() => agent.Synchronize());
        }
    }
}
