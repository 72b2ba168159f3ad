using System.Web.Services;
using System.Web.Services.Protocols;

namespace ObraTra.AccessManagerAPI
{
    /// <summary>
    /// Client proxy of the web API's AccessManagerService (AccessManagerService.asmx), with only the
    /// two version calls the About page makes. The caller sets Url.
    /// </summary>
    [WebServiceBinding(Name = "AccessManagerServiceSoap", Namespace = Ns)]
    public class AccessManagerService : SoapHttpClientProtocol
    {
        // The [WebService] namespace of the web API.
        private const string Ns = "http://BelsaNix.com/";

        [SoapDocumentMethod(Ns + "Version", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public string Version()
        {
            return (string)Invoke("Version", new object[0])[0];
        }

        [SoapDocumentMethod(Ns + "VersionAccessCore", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public string VersionAccessCore()
        {
            return (string)Invoke("VersionAccessCore", new object[0])[0];
        }
    }
}
