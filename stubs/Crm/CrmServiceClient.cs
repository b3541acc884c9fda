// Stand-in for Microsoft.Xrm.Tooling.Connector (not served): CrmServiceClient, connected to the in-memory Dynamics 365 stand-in; once disposed, its service refuses work as a real proxy does.
using System;
using Microsoft.Xrm.Sdk;

namespace Microsoft.Xrm.Tooling.Connector
{
    public class CrmServiceClient : IDisposable
    {
        private InMemoryOrganizationService service = new InMemoryOrganizationService();

        /// <summary>
        /// The connection string is ignored here; the real client parses it and connects.
        /// </summary>
        public CrmServiceClient(string connectionString)
        {
        }

        public IOrganizationService OrganizationWebProxyClient
        {
            get { return service; }
        }

        public IOrganizationService OrganizationServiceProxy
        {
            get { return null; }
        }

        public void Dispose()
        {
            service.Disposed = true;
            service = null;
        }
    }
}
