/*
 * Tells the browser to reload this page 30 seconds before the session times out, so a 20-minute
 * timeout gives a 1170-second refresh.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace ObraTra.DorleVan
{
    public partial class SessionKeepAlive : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.AddHeader("Refresh", Convert.ToString((Session.Timeout * 60) - 30));
        }
    }
}
