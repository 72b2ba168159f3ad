/*
 * Code-behind for a database backup page whose load handler does nothing; its form controls are
 * declared in the designer partial class.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace ObraTra.Account
{
    public partial class DatabaseBackup : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
