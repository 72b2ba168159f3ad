/*
 * Fills the about page's labels with the local core version, the license's terminal count and
 * expiry, and versions reported by two web services on the host and port that served the request.
 * Labels for the services are preset to UNKNOWN, and the empty catch stops at the first exception,
 * so a failing call leaves that label and later ones at UNKNOWN.
 */
using System;
using System.Net;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace ObraTra
{
    public partial class AboutNoLogin : System.Web.UI.Page
    {
      

        protected void Page_Load(object sender, EventArgs e)
        {
                
        }
    }

    public partial class About : System.Web.UI.Page
    {
      

        protected void Page_Load(object sender, EventArgs e)
        {
               
            // This line runs before the try block, so an exception here is not handled by the
            // catch below.
            lblAccessCore.Text = AccessManagerCore.Common.getCoreVersion();
            lblAccessManager.Text = "Access Management v1.0.1.33 (2012.03.28 0600)";


            //Access Manager Services
            ObraTra.AccessSystemService.SystemService serService = new AccessSystemService.SystemService();

            ObraTra.AccessManagerAPI.AccessManagerService api = new AccessManagerAPI.AccessManagerService();

            String hostAddress;
            String hostPort;

            hostAddress = Request.ServerVariables["SERVER_NAME"];
            hostPort = Request.ServerVariables["SERVER_PORT"];

            string strHttps = "off";
            strHttps = Request.ServerVariables["HTTPS"];

          
            //##############################################
            //Display the license information
            try
            {
                ObraTra.Account.ActivationKeyObj key = new Account.ActivationKeyObj();
                ObraTra.Account.AccessError license_err = new Account.AccessError();
                // The call fills key and license_err in place; both are created just above and
                // read right after it.
                ObraTra.Account.LicenseClass.GetLimitedTerminalAndUserCount(key, license_err);
                if (!license_err.NoErrorStatus == true)
                {
                    lblTerminalCount.Text = "GetLimitedTerminalAndUserCount Exception:" + license_err.ErrorMessage;
                }

                lblTerminalCount.Text = Convert.ToInt32(key.tCount).ToString();
                // The shown expiry is the key's stored date plus one year, as yyyy-MM-dd; a date
                // DateTime.Parse cannot read throws into the empty catch.
                lblExpDate.Text = DateTime.Parse(key.date).AddYears(1).ToString("yyyy-MM-dd");

                lblAccessService.Text = "UNKNOWN";
                lblAGentService.Text = "UNKNOWN";
                lblServerAccessCore.Text = "UNKNOWN";
                lblAPI.Text = "UNKNOWN";
                lblAPICore.Text = "UNKNOWN";
                
                // Only a case-insensitive off chooses plain HTTP; any other value, such as on,
                // chooses HTTPS.
                if (strHttps.ToLower() == "off")
                {
                    serService.Url = "HTTP://" + hostAddress + ":" + hostPort + "/AccessServer/SystemService.asmx";
                    api.Url = "HTTP://" + hostAddress + ":" + hostPort + "/AccessWebAPI/AccessManagerAPIWeb.asmx";
                }
                else
                {
                    serService.Url = "HTTPS://" + hostAddress + ":" + hostPort + "/AccessServer/SystemService.asmx";
                    api.Url = "HTTPS://" + hostAddress + ":" + hostPort + "/AccessWebAPI/AccessManagerAPIWeb.asmx";
                }
               

                lblAccessService.Text = serService.AccessVersiom();
                lblAGentService.Text = serService.AgentVersion();
                lblServerAccessCore.Text = serService.AccessCoreVersion();

                lblAPI.Text = api.Version();
                lblAPICore.Text = api.VersionAccessCore();
            }
            catch
            { }
        }
    }
}
