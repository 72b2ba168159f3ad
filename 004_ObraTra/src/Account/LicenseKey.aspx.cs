/*
 * Shows the stored product key when the page loads. On submit, it tries the entered text first as
 * an activation key and then as a demo key, and sends the user to the login page once either is
 * accepted. Any failure is shown in the message box control and the text box is cleared.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using AccessManagerCore;

namespace ObraTra.Account
{
    public class LicenseKey : System.Web.UI.Page
    {
        protected MessageController ucMessageBox;
        protected Label Label2;
        protected Label lblProductKey;
        protected Label Label1;
        protected TextBox txtKey;
        protected Button btnSubmit;
        protected RequiredFieldValidator RequiredFieldValidator1;

        string msgInvalidKey = "Invalid activation key.";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page_Load runs before the click handler, so btnSubmit_Click always uses this
            // localized text and not the English default.
            msgInvalidKey = this.GetLocalResourceObject("msgInvalidKey").ToString();

            //show license key
            ucMessageBox.Visible = false;
            string key = string.Empty;
            AccessError err = new AccessError();

            key = LicenseClass.GetProductKey(err);

            // If the lookup fails, only the error is shown and the label keeps its markup text.
            if (!err.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, err.ErrorMessage);
                return;
            }

            lblProductKey.Text = key;
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            AccessError err = new AccessError();
            bool result;
            string key = txtKey.Text;

            //validating if activation key is valid?
            result = LicenseClass.ValidateAndSaveNewKey(key, err,"licensekey.aspx");

            // An error from the activation check stops here without trying the demo key, and it is
            // the only failure that is also written to the application log.
            if (!err.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgInvalidKey + err.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgInvalidKey + err.ErrorMessage);
                txtKey.Text = "";
                return;
            }

            if (result == true)
            {
                Session["ValidActivationKey"] = null;
                // Response.Redirect ends the response, so nothing after it runs once a key is
                // accepted.
                Response.Redirect("~/Account/Login.aspx");
            }
            else   //validating if demo key is valid?
            {
                // The same AccessError instance is reused, and whatever message it holds after
                // this call is appended to the text shown below.
                result = LicenseClass.ValidateAndSaveNewDemoKey(key, err,"licensekey.aspx");

                if (result == true)
                {
                    Session["ValidDemoKey"] = null;
                    Response.Redirect("~/Account/Login.aspx");
                }
                else
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgInvalidKey + err.ErrorMessage);
                    txtKey.Text = "";
                    return;
                }
            }
        }
    }
}
