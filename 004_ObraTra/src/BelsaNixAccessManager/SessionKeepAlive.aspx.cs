/*
 * Makes the browser reload this page 30 seconds before the session times out, which renews the
 * session; for example, a 20-minute timeout gives a Refresh header of 1170 seconds.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace ObraTra.BelsaNixAccessManager
{ 
    public class SessionKeepAlive : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form2;

        protected void Page_Load(object sender, EventArgs e)
        { 
            Response.AddHeader("Refresh", Convert.ToString((Session.Timeout * 60) - 30));
        }
    }
}
