using System.Web.Services;
using System.Web.Services.Protocols;

namespace ObraTra.AccessSystemService
{
    /// <summary>
    /// Client proxy of the access server's SystemService.asmx, with only the three version calls the
    /// About page makes. The caller sets Url. That service is not one of this project's parts, so
    /// here the call fails and the page keeps its "UNKNOWN" labels.
    /// </summary>
    [WebServiceBinding(Name = "SystemServiceSoap", Namespace = Ns)]
    public class SystemService : SoapHttpClientProtocol
    {
        // Not known from this project: taken to be that of the terminal service (AccessService).
        private const string Ns = "http://belsanix.com/";

        [SoapDocumentMethod(Ns + "AccessVersiom", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public string AccessVersiom()
        {
            return (string)Invoke("AccessVersiom", new object[0])[0];
        }

        [SoapDocumentMethod(Ns + "AgentVersion", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public string AgentVersion()
        {
            return (string)Invoke("AgentVersion", new object[0])[0];
        }

        [SoapDocumentMethod(Ns + "AccessCoreVersion", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public string AccessCoreVersion()
        {
            return (string)Invoke("AccessCoreVersion", new object[0])[0];
        }
    }
}
