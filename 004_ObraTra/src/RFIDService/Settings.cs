using System.Configuration;

namespace ObraTra.Properties {
    /// <summary>
    /// The application setting that gives the RFID web service proxy its first URL: the appSettings
    /// entry of the same name, else the service's address on this host. RFID/WebService.cs then sets
    /// the URL read from rfidWsUrl.txt on the one proxy it makes.
    /// </summary>
    internal sealed class Settings {
        private static readonly Settings defaultInstance = new Settings();

        public static Settings Default {
            get { return defaultInstance; }
        }

        public string ObraTra_RFIDService_RFIDService {
            get { return ConfigurationManager.AppSettings["ObraTra_RFIDService_RFIDService"] ?? "http://localhost/RFIDService.asmx"; }
        }
    }
}
