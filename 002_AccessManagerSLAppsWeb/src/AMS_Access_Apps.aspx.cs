/*
 * On the first request only, puts the session's admin ID into the value attribute of the
 * initParams element as "key1=<id>", or as "key1=NOLOGIN" when the session has none; postbacks
 * leave the attribute unchanged.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AccessManager_SL_Apps.Web
{
    public partial class AMS_Access_Apps : System.Web.UI.Page
    {
        private const string Session_AdminID = "AdminID";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack) 
            {
                string lSysValue;
                string lAdmin;
                if (Session[Session_AdminID] != null)
                    lAdmin = Session[Session_AdminID].ToString();
                else
                    lAdmin = "NOLOGIN";

                lSysValue = string.Format("key1={0}", lAdmin);
                this.initParams.Attributes.Add("value", lSysValue);
            }
            
        }
    }
}
