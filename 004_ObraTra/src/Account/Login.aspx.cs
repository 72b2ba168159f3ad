/*
 * Runs the sign-in page. Every request first applies the culture stored in the Language cookie. On
 * first load the page checks the activation key, falls back to the demo key, and redirects to the
 * license page when neither is usable. On submit, the login control's Authenticate event looks up
 * the user's permission rows and accepts only a nonzero Activate value. It then stores the rows in
 * Session["UserPermission"] and writes the user's locale into the same Language cookie that
 * InitializeCulture reads on later requests. LoadLangStrings runs in Page_Load, which comes before
 * the control's event, so the handler finds the message fields filled.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using AccessManagerCore;
using ObraTra.BelsaNixAccessManager;
using ObraTra.Account;

namespace ObraTra.Account
{
    public class Login : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Localize Localize1;
        protected System.Web.UI.WebControls.Localize Localize2;
        /// <summary>
        /// Message box used to show activation and demo key errors on first load.
        /// </summary>
        protected MessageController ucMessageBox;
        protected System.Web.UI.WebControls.Login LoginUser;

        
        /// <summary>
        /// Defines the culture info of this current session
        /// </summary>

        protected override void InitializeCulture()
        {
            // Both the cookie and its value must be present; otherwise the thread keeps its
            // default culture and base.InitializeCulture is not called.
            if (Request.Cookies["Language"] != null)
             {
                 if (Request.Cookies["Language"].Value != null)
                 {
                     // CreateSpecificCulture turns a neutral name such as "fr" into a specific
                     // culture, which number and date formatting need. The UI culture may stay
                     // neutral for resource lookup. An unknown culture name throws.
                     System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture(Request.Cookies["Language"].Value);
                     System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Request.Cookies["Language"].Value);
                     base.InitializeCulture(); 
                 }
             }
        }

        protected void Page_Load(object sender, EventArgs e)
        {

            LoadLangStrings();
            // The license check runs only on the first GET, not on postbacks such as the login
            // submit.
            if (!IsPostBack)
            {
                string validationKey = string.Empty;
                ACTIVATION_STATUS eActivationKeyStatus = ACTIVATION_STATUS.NONE;
                AccessError error = new AccessError();
                // A false result with no recorded error means there is no valid full key, so the
                // demo key is tried next. A recorded error instead sends the user to the license
                // page.
                if (!LicenseClass.ValidateActivationKey(ref validationKey, ref eActivationKeyStatus, error))
                {
                    if (error.NoErrorStatus)
                    {
                        string demoKey = string.Empty;
                        ACTIVATION_STATUS activationDemoKeyStatus = LicenseClass.ValidateDemoKey(ref demoKey, error);
                        if (!error.NoErrorStatus)
                        {
                            ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                        }
                        else
                        {
                            // VALID_KEY and VALID_DEMO leave the login form in place; NO_DEMO_KEY,
                            // EXPIRED_DEMO and any other status redirect to LicenseKey.aspx.
                            switch (activationDemoKeyStatus)
                            {
                                case ACTIVATION_STATUS.VALID_KEY:
                                    break;
                                case ACTIVATION_STATUS.VALID_DEMO:
                                    break;
                                case ACTIVATION_STATUS.NO_DEMO_KEY:
                                    Response.Redirect("~/Account/LicenseKey.aspx");
                                    break;
                                case ACTIVATION_STATUS.EXPIRED_DEMO:
                                    Response.Redirect("~/Account/LicenseKey.aspx");
                                    break;
                                default:
                                    Response.Redirect("~/Account/LicenseKey.aspx");
                                    break;
                            }
                        }
                    }
                    else
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                        Response.Redirect("~/Account/LicenseKey.aspx");                        
                    }
                }
            }
        }

        /// <summary>
        /// An event raised whenever a user is authenticating
        /// </summary>

        protected void LoginUser_Authenticate(object sender, AuthenticateEventArgs e)
        {
            // Cleared first so a rejected or failed attempt cannot leave an earlier permission
            // DataSet in the session.
            Session["UserPermission"] = null;

            AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, msgLoginUser + ":[" + LoginUser.UserName + "]");
            AccessError error = new AccessError();
            // Returns the user's permission rows; only the first row's Activate column decides
            // whether the login is accepted.
            DataSet ds = ControlClass.GetPermissionByUserLogin(LoginUser.UserName, LoginUser.Password, error);
            // On a lookup error e.Authenticated is never set and keeps its default false, so the
            // attempt fails and the control shows the error text in place of its own failure
            // message.
            if (!error.NoErrorStatus)
            {
                LoginUser.FailureText = error.ErrorMessage;
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, error.ErrorMessage);
            }
            else
            {
                // Check if Activate = 1, else refuse login
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Activate is parsed from its string form; an empty or non-numeric value
                    // throws here rather than refusing the login.
                    int active = int.Parse(ds.Tables[0].Rows[0]["Activate"].ToString());

                    if (active == 0)
                    {
                        e.Authenticated = false;
                        LoginUser.FailureText = msgFailureText;
                        AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, msgFailureText);
                    }
                    else
                    {
                        e.Authenticated = true;
                        AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, msgLoginSuccess);
                        Session["UserPermission"] = ds;
                        // currentLoginName and currentLoginPassword are assigned through the type
                        // name, so they are static and shared by every request in the application;
                        // each successful login overwrites them.
                        ControlClass.currentLoginName = LoginUser.UserName;
                        ControlClass.currentLoginPassword = LoginUser.Password;

                        // Get Locale value
                        string locale = LocaleClass.GetLocale(LoginUser.UserName, LoginUser.Password, error);

                        if (locale != "")
                        {
                            Response.Cookies["Language"].Value = locale;
                        }
                        else
                        {
                            Response.Cookies["Language"].Value = "en-US";
                        }
                        // 365 * 50 gives 18250 days, about fifty years.
                        Response.Cookies["Language"].Expires = DateTime.Now.AddDays(365 * 50); // Expire 50 years later
                    }
                }
                else
                {
                    // With no matching rows e.Authenticated keeps its default false, so the login
                    // fails, yet the empty DataSet is still stored in the session.
                    Session["UserPermission"] = ds;
                }
            }
        }

        /// <summary>
        /// Load all language strings for this class and bind to local variables
        /// </summary>
        private string msgFailureText;
        private string msgLoginSuccess; 
        private string msgLoginUser;
        private string msgPassword;
        private string msgInvalidLicenseKey;
        /// <summary>
        /// Each key must exist in the page's local resources; a missing key returns null and
        /// ToString then throws.
        /// </summary>
        private void LoadLangStrings()
        {
            msgFailureText = GetLocalResourceObject("msgFailureText").ToString();
            msgLoginSuccess = GetLocalResourceObject("msgLoginSuccess").ToString();
            msgLoginUser = GetLocalResourceObject("msgLoginUser").ToString();
            msgPassword = GetLocalResourceObject("msgPassword").ToString();
            msgInvalidLicenseKey = GetLocalResourceObject("msgInvalidLicenseKey").ToString();
        }

    }
}
