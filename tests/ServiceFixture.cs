using System;
using System.Net;
using System.ServiceModel;
using SimWebLinkServerCore;
using SimWebLinkWeb.ServiceReference1;
using Xunit;

namespace SimWebLink.Tests
{
    // Hosts the service as TestWCF's Program.Main does: one SimWebLinkCore in a ServiceHost,
    // configured by TestWCF's App.config (the test assembly's config).
    public class ServiceFixture : IDisposable
    {
        public const string Address = "http://localhost:8733/SimWebLinkCore/";
        private ServiceHost host;

        public ServiceFixture()
        {
            // Mono's host drops a kept-alive connection after 15 s idle, as long as a page waits for
            // an unreachable SQL server: the test's client lets it go first.
            ServicePointManager.MaxServicePointIdleTime = 10000;
            host = new ServiceHost(new SimWebLinkCore());
            host.Open();
        }

        public SimWebLinkCoreClient NewClient()
        {
            return new SimWebLinkCoreClient(new BasicHttpBinding(), new EndpointAddress(Address));
        }

        public void Dispose()
        {
            host.Close();
        }
    }

    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }
}
