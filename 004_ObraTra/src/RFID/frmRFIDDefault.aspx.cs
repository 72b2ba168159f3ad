/*
 * Code-behind for the RFID landing page; its load handler is empty, so no permission checks or
 * messages run.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ObraTra.Account;

namespace ObraTra.RFID
{
    public partial class frmRFIDDefault : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        }
}
