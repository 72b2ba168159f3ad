/*
 * Code-behind for an export page; both the load handler and the export button's click handler
 * return without doing anything.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace ObraTra.BelsaNixAccessManager
{
 	public partial class frmExport : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{

		}
		protected void btnExport_Click(object sender, EventArgs e)
		{

		}
	}
}
