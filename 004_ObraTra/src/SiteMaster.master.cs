/*
 * Runs on each page using this master to apply licensing to the menu and the banner label. The
 * permission set and the main and demo key results are fetched once per session and cached in
 * Session. ApplicationMenuValidation hides the report and RFID menus when they are not licensed.
 * Label1 then shows the main key's days left or its expiry. When the main key check returned
 * false, it shows the demo key's status instead.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data;
using ObraTra;
using System.IO;
using Microsoft.Win32;
using System.Web.Security;
using ObraTra.Account;
using ObraTra.BelsaNixAccessManager;
using ObraTra.DorleVan;

namespace ObraTra
{
    public partial class SiteMaster : System.Web.UI.MasterPage
    {
        /// <summary>
        /// The demo texts and msgExpDays are replaced from local resources on each load; the two
        /// main-key texts keep these defaults.
        /// </summary>
        string msgDemoExpiryDate = "Your trial period will expire in ";
        string msgExpDays = " days.";
        string msgDemoExpired = "Your trial period is expired.";

        string msgMainExpiryDate = "Your activation key will expire in ";
        string msgMainExpired = "Your activation key is expired.";

        protected void Page_Load(object sender, EventArgs e)
       { 
            //Load the resource for the messsage
            msgDemoExpiryDate = this.GetLocalResourceObject("msgDemoExpiryDate").ToString();
            msgExpDays = this.GetLocalResourceObject("msgExpDays").ToString();
            msgDemoExpired = this.GetLocalResourceObject("msgDemoExpired").ToString();

            // SQL Server Compact refuses to run inside ASP.NET unless this AppDomain flag is set.
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            AccessError ae = new AccessError();

            if (this.Session["ApplicationPermission"] == null)
            {
                DataSet licenseController = LicenseClass.GetApplication(ae);
                if (!ae.NoErrorStatus)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR,
                            "Get application license error: " + ae.ErrorMessage);
                    string requestName = Path.GetFileName(Request.Path);
                    // The name check stops NoAccess.aspx from redirecting to itself. Nothing is
                    // cached on failure, so the next request tries again.
                    if (requestName.ToLower() != "noaccess.aspx")
                    {
                        Response.Redirect("~/NoAccess.aspx?Reason=0");
                    }
                    return;
                }

                this.Session["ApplicationPermission"] = licenseController;
            }

            ApplicationMenuValidation();

            string strRem_Days = string.Empty;
            string strExpiryDate = string.Empty;
            //validate activation key
            ACTIVATION_STATUS strValidActivationKey = ACTIVATION_STATUS.NONE;
            //Get expiry date and days to expire
            ae = new AccessError();
            // Validated only once per session; the status and days to expiry are stored with it
            // and stay as first read.
            if (this.Session["ValidActivationKey"] == null)
            {
                this.Session["ValidActivationKey"] = LicenseClass.ValidateActivationKey(ref strExpiryDate, ref strValidActivationKey, ae);

                this.Session["MainKeyStatus"] = strValidActivationKey;
                this.Session["MainExpDate"] = strExpiryDate.ToString();
            }

            // Parsed back from its string form, ignoring case; other statuses leave Label1
            // unchanged here.
            ACTIVATION_STATUS strValidKey = (ACTIVATION_STATUS)Enum.Parse(typeof(ACTIVATION_STATUS), this.Session["MainKeyStatus"].ToString(), true);
            switch (strValidKey)
            {
                case ACTIVATION_STATUS.VALID_MAIN:
                    Label1.Font.Size = FontUnit.Point(16);
                    // A remaining-days value of "0" is shown as tomorrow.
                    if (this.Session["MainExpDate"].ToString() == "0")
                    { Label1.Text = msgMainExpiryDate + " tomorrow"; }
                    else
                    { Label1.Text = msgMainExpiryDate + " " + this.Session["MainExpDate"].ToString() + " " + msgExpDays; }
                    break;
                case ACTIVATION_STATUS.EXPIRED_MAIN:
                    Label1.Font.Size = FontUnit.Point(16);
                    Label1.Text = msgMainExpired; break;
            }

            // "False" is the string form of a false bool, so the demo check runs only after the
            // main key failed.
            if (this.Session["ValidActivationKey"].ToString() == "False")
            {
                //check demo access
                if (this.Session["ValidDemoKey"] == null)
                {
                    //Get expiry date and days to expire
                    this.Session["ValidDemoKey"] = LicenseClass.ValidateDemoKey(ref strRem_Days, ae);
                    this.Session["DemoExpDate"] = strRem_Days.ToString();
                }

                ACTIVATION_STATUS activationStatus = (ACTIVATION_STATUS)Enum.Parse(typeof(ACTIVATION_STATUS), this.Session["ValidDemoKey"].ToString(), true);

                // ae is shared with the main key check, so an error from either call on this
                // request is shown in Label1.
                if (!ae.NoErrorStatus)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR,
                            "Validate Demo key error: " + ae.ErrorMessage);
                    Label1.Text = ae.ErrorMessage;
                    return;
                }

                switch (activationStatus)
                {
                    case ACTIVATION_STATUS.VALID_DEMO:
                        Label1.Font.Size = FontUnit.Point(16);
                        Label1.Text = msgDemoExpiryDate + " " + this.Session["DemoExpDate"].ToString() + " " + msgExpDays; break;
                    case ACTIVATION_STATUS.EXPIRED_DEMO:
                        Label1.Font.Size = FontUnit.Point(16);
                        Label1.Text = msgDemoExpired; break;
                }
            }
        }

        private void ApplicationMenuValidation()
        {
            DataSet appPermission = (DataSet)Session["ApplicationPermission"];
            AccessError ae;

            // A REPORT row with Enabled 0 hides the report menu; menus are only hidden here, never
            // shown again.
            foreach (DataRow row in appPermission.Tables[0].Rows)
            {
                APPLICATION_TYPE appType = (APPLICATION_TYPE)int.Parse(row["ApplicationID"].ToString());

                if (appType == APPLICATION_TYPE.REPORT && int.Parse(row["Enabled"].ToString()) == 0) { menu_report.Visible = false; }
            }
            //if RFID validation key is not enabled, disable menu_rfid
            ae = new AccessError();
            // Unlike the cached key checks, the RFID key is validated on every request.
            if (!LicenseClass.ValidateRFIDActivationKey(ae))
            { menu_rfid.Visible = false; }
        }
    }
}
