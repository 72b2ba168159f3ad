/*
 * Code-behind for a page whose localized labels and image buttons are declared as fields. The load
 * handler and the shift report click handler are empty, so the page adds no server-side behaviour.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ObraTra.AccessApps
{
    public class frmAccessApps : Page
    {
        protected Localize LocTitle;
        protected Localize LocSLMsg;
        protected Localize LocAMSApp;
        protected ImageButton imgButShiftManager;
        protected Localize locMiniAMS;
        protected ImageButton imgButInOutSorterApp;
        protected ImageButton imgRealTimeLogApp;
        protected ImageButton imgAddUserToTerm;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void imgButShiftReport_Click(object sender, ImageClickEventArgs e)
        {
        }

        public frmAccessApps()
        {
        }
    }
}
