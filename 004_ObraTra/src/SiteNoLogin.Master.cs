/*
 * Master page code-behind whose load handler does nothing; its controls come from its designer
 * part.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace ObraTra
{
    public partial class SiteNoLogin : System.Web.UI.MasterPage
    {
       
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
