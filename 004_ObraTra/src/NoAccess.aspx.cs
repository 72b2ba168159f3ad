/*
 * Shows an error message chosen by the Reason request value, which other pages pass when they send
 * a user here. Reason is matched as text against the codes 0 to 5. A missing Reason or any other
 * value leaves the message box empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace ObraTra
{
    public partial class NoAccess : System.Web.UI.Page
    {
        /// <summary>
        /// Error code
        /// 
        /// 0 - General
        /// 1 - Login
        /// 2 - Rights
        /// 3 - Page
        /// 4 - Application
        /// 5 - Session expire
        /// </summary>
        string _reason = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // The Request indexer looks through the query string, form, cookies and server
            // variables, so Reason may come from any of them.
            if (Page.Request["Reason"] != null)
            {
                _reason = Page.Request["Reason"].ToString();
                switch (_reason)
                {
                    case "0":
                        ucMessageBox.Show(Account.MessageController.MessageType.Error, "Unexpected error, please check log files for more details");
                        break;

                    case "1":
                        ucMessageBox.Show(Account.MessageController.MessageType.Error, "Please login before proceeding");
                        break;

                    case "2":
                        ucMessageBox.Show(Account.MessageController.MessageType.Error, "Current login does not have any rights");
                        break;
                    
                    case "3":
                        // Code 3 may also carry a Page value naming the refused page; without it
                        // the message uses the generic wording.
                        if (Page.Request["Page"] != null)
                        {
                            // Encoded so that markup in the supplied name, e.g. <b>x</b>, appears
                            // as literal text in the message rather than being rendered.
                            string pageName = HttpUtility.HtmlEncode(Page.Request["Page"].ToString());
                            ucMessageBox.Show(Account.MessageController.MessageType.Error, "Current login does not have rights to access page: [" + pageName + "]");
                        }
                        else
                        {
                            ucMessageBox.Show(Account.MessageController.MessageType.Error, "Current login does not have rights to access page");
                        }

                        break;

                    case "4":
                        ucMessageBox.Show(Account.MessageController.MessageType.Error, "Do not have application permission to access the page");
                        break;

                    case "5":
                        ucMessageBox.Show(Account.MessageController.MessageType.Error, "Session is expired. Please re-login to continue.");
                        break;

                    // Unknown codes such as "7" or "abc" fall through silently and show no
                    // message.
                    default:
                        break;
                }
            }
        }
    }
}
