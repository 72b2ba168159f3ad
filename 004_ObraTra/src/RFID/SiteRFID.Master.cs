/*
 * Gates access to the content pages under this master and trims the side menu to the user's
 * permissions. In Init, NoAccessValidation checks authentication, the "UserPermission" DataSet in
 * session and the right name mapped from the requested file name, and on failure redirects to
 * NoAccess.aspx with a reason code. On each load, ConstructGroups stores a map from permission
 * names to menu icon and item controls in session under "RFIDGroup". MenuValidationByPermission
 * then hides the items without a matching permission row, and it hides a whole header with its
 * extender and footer once none of that header's items is visible. cpExtMenu_load restores each
 * collapsible panel's state from a cookie.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using AjaxControlToolkit;

using ObraTra.DALs;
using ObraTra.BLLs;
using ObraTra.App_Code;
using ObraTra.Account;
using System.Web.UI.WebControls.WebParts;


namespace ObraTra.RFID
{
    public partial class SiteRFID : System.Web.UI.MasterPage
    {
        /// <summary>
        /// The order matters. Access is checked in the master's Init, before the content page's
        /// Init and Load, so a user without access is redirected before any page or menu work runs.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // This AppDomain flag lets SQL Server Compact run under ASP.NET hosting, and it is set
            // on each Init before any access check.
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);
            NoAccessValidation();
        }

        /// <summary>
        /// The menu map holds this page instance's controls, so it is built and filtered on every
        /// request, including postbacks.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The sort settings kept in session are reset only on the first, non-postback request
            // of a page, so sorting survives postbacks on that page.
            if (!IsPostBack)
            {
                Session["SortExpressionAndDirection1"] = null;
                Session["SortExpressionAndDirection2"] = null;
                Session["SortExpressionAndDirection3"] = null;
            }
            // The map must be built before validation runs, because validation reads it back from
            // session.
            ConstructGroups();

            MenuValidationByPermission();
        }

        /// <summary>
        /// The checks run in a fixed order, and each failure redirects with its own reason: 1 for
        /// not authenticated, 5 for no permission data in session, 2 for no rights at all, 0 for a
        /// page with no right name, and 3 for a right that is not granted. Response.Redirect(url)
        /// ends the response, so the later checks do not run after a redirect.
        /// </summary>
        private void NoAccessValidation()
        {
            string tmpThisPage = System.IO.Path.GetFileName(this.Request.Path);

            if (! this.Context.User.Identity.IsAuthenticated) // 1. not authenticated
            {
                // Clears any stored permission data before redirecting an unauthenticated request.
                Session["UserPermission"] = null;
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Access Manager - No access(reason 1)");
                Response.Redirect("~/NoAccess.aspx?Reason=1");
            }
            // no session
            if (Session["UserPermission"] == null) // block all access
            {
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Access Manager - No access(reason 5)");
                Response.Redirect("~/NoAccess.aspx?Reason=5");
            }

            DataSet tmpUserPermission = (DataSet)Session["UserPermission"];

            // Admin users skip every remaining check, including the page-to-right mapping, so they
            // can open any page under this master.
            if (tmpUserPermission.Tables[0].Rows[0]["Admin"].ToString() == "1")
            {
                return;
            }

            // A permission DataSet with exactly one row and an empty PermissionID is treated as a
            // user with no rights at all.
            if (tmpUserPermission.Tables[0].Rows.Count == 1
                && tmpUserPermission.Tables[0].Rows[0]["PermissionID"].ToString() == "")
            {
                // no rights for access manager at all
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Access Manager - No access(reason 2)");
                Response.Redirect("~/NoAccess.aspx?Reason=2");
            }

            // The default page is compared case-insensitively and needs no specific right. The
            // switch in GetRightNameByWebPage is case-sensitive, so "frmzonemgmt.aspx" maps to no
            // right and redirects with reason 0.
            if (tmpThisPage.ToLower() == "frmdefault.aspx")
            {
                return;
            }

            // Example: a request to /RFID/frmZoneMgmt.aspx gives the file name "frmZoneMgmt.aspx",
            // which maps to "Zone", so access needs a row whose PermissionName is "Zone".
            string tmpFormName = GetRightNameByWebPage(tmpThisPage);
            if (tmpFormName == "")
            {
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Access Manager - No access(reason 0): cannot find the right name with file name:[" + tmpThisPage + "]");
                Response.Redirect("~/NoAccess.aspx?Reason=0");
            }

            bool tmpHasAccess = false;
            // Unlike the icon check on frmDefault, ApplicationID is not compared here, so any row
            // with the right name grants access.
            foreach (DataRow row in tmpUserPermission.Tables[0].Rows)
            {
                if (row["PermissionName"].ToString() == tmpFormName)
                {
                    tmpHasAccess = true;
                    break;
                }
            }
            if (!tmpHasAccess)
            {
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Access Manager - No access(reason 3): [" + tmpThisPage + "]");
                Response.Redirect("~/NoAccess.aspx?Reason=3&Page=" + tmpThisPage);
            }
        }

        /// <summary>
        /// Returns "" for any file name not listed. The names returned must match both the
        /// PermissionName values and the item names used in ConstructGroups.
        /// </summary>
        private string GetRightNameByWebPage(string pPageName)
        {
            string tmpRight = "";
            switch (pPageName)
            {
                case "frmAccessPointMgmt.aspx": tmpRight = "Access Point"; break;
                case "frmZoneMgmt.aspx": tmpRight = "Zone"; break;
                case "frmTagMgmt.aspx": tmpRight = "Tag"; break;
                case "frmAssetMgmt.aspx": tmpRight = "Asset"; break;
                case "frmUserAssetMgmt.aspx": tmpRight = "User Asset"; break;
                case "frmAlertRuleMgmt.aspx": tmpRight = "Alert Rule"; break;
                case "frmAlert.aspx": tmpRight = "Alert Panel"; break;
            }
            return tmpRight;
        }

        private void ConstructGroups()
        {
            PermissionGroup tmpRFIDGroup = new PermissionGroup();
            // The RFID header carries its panel, collapsible extender and footer so that
            // MenuValidationByPermission can switch them off together.
            PermissionGroupHeader tmpHeader = new PermissionGroupHeader("RFID", PanelRFIDHeader, cpExtRFIDMenu, RFIDFooter);
            PermissionGroupItem tmpItem;

            // Each item pairs an icon element with its menu entry element, and both are hidden
            // together when the permission is missing.
            tmpItem = new PermissionGroupItem("Access Point");
            tmpItem.AddGroupItem(AccessPointIcon);
            tmpItem.AddGroupItem(AccessPointItem);
            tmpHeader.AddGroupItem(tmpItem);

            tmpItem = new PermissionGroupItem("Zone");
            tmpItem.AddGroupItem(ZoneIcon);
            tmpItem.AddGroupItem(ZoneItem);
            tmpHeader.AddGroupItem(tmpItem);

            tmpItem = new PermissionGroupItem("Tag");
            tmpItem.AddGroupItem(TagIcon);
            tmpItem.AddGroupItem(TagItem);
            tmpHeader.AddGroupItem(tmpItem);

            tmpItem = new PermissionGroupItem("Asset");
            tmpItem.AddGroupItem(AssetIcon);
            tmpItem.AddGroupItem(AssetItem);
            tmpHeader.AddGroupItem(tmpItem);
            
            tmpItem = new PermissionGroupItem("User Asset");
            tmpItem.AddGroupItem(UserAssetIcon);
            tmpItem.AddGroupItem(UserAssetItem);
            tmpHeader.AddGroupItem(tmpItem);

            tmpItem = new PermissionGroupItem("Alert Rule");
            tmpItem.AddGroupItem(AlertRuleIcon);
            tmpItem.AddGroupItem(AlertRuleItem);
            tmpHeader.AddGroupItem(tmpItem);
            
            tmpItem = new PermissionGroupItem("Alert Panel");
            tmpItem.AddGroupItem(RealTimeAlertIcon);
            tmpItem.AddGroupItem(RealTimeAlertItem);
            tmpHeader.AddGroupItem(tmpItem);

            tmpRFIDGroup.AddHeader(tmpHeader);

            // Replaced on every load so that the map points at this request's controls.
            Session["RFIDGroup"] = tmpRFIDGroup;
        }

        private void MenuValidationByPermission()
        {
            if (Session["UserPermission"] == null || Session["RFIDGroup"] == null)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "MenuValidationByPermission(RFID) - session is null");
                Response.Redirect("~/NoAccess.aspx?Reason=5");
                return;
            }

            DataSet tmpUserPermission = (DataSet)Session["UserPermission"];

            // Admin users keep every menu item and header visible, and the Admin value is read
            // from the first row only.
            if (tmpUserPermission.Tables[0].Rows[0]["Admin"].ToString() == "1")
            {
                return; // admin has all rights, all menu are shown
            }


            PermissionGroup tmpGroup = (PermissionGroup)Session["RFIDGroup"];
            Hashtable tmpGroupHList = tmpGroup.HeaderList;
            IDictionaryEnumerator tmpGroupHEnumerator = tmpGroupHList.GetEnumerator();
            while (tmpGroupHEnumerator.MoveNext())
            {
                PermissionGroupHeader tmpGroupHItem = (PermissionGroupHeader)tmpGroupHEnumerator.Value;
                Hashtable tmpGroupIList = tmpGroupHItem.ItemList;
                IDictionaryEnumerator tmpGroupIEnumerator = tmpGroupIList.GetEnumerator();
                while (tmpGroupIEnumerator.MoveNext())
                {
                    PermissionGroupItem tmpGroupIItem = (PermissionGroupItem)tmpGroupIEnumerator.Value;
                    bool tmpHasPermission = false;

                    // As in NoAccessValidation, only PermissionName is compared, so a row with
                    // that name for any ApplicationID keeps the item visible.
                    foreach (DataRow row in tmpUserPermission.Tables[0].Rows)
                    {
                        if (row["PermissionName"].ToString() == tmpGroupIItem.Name)
                        {
                            tmpHasPermission = true;
                            break;
                        }
                    }

                    if (! tmpHasPermission ) // hide the whole item
                    {
                        ArrayList tmpIList = tmpGroupIItem.ObjectList;
                        foreach (var tmpObj in tmpIList)
                        {
                            // The cast requires every object in these items to be an
                            // HtmlGenericControl, which holds for all the icon and item elements
                            // added in ConstructGroups.
                            HtmlGenericControl tmpControl = (HtmlGenericControl)tmpObj;
                            tmpControl.Visible = false;
                        }
                    }
                } // tmpGroupIList end
                
                // This runs after the inner loop so that it sees the Visible flags set above. For
                // example, when none of the seven RFID rights is granted, the header panel and
                // footer are hidden and the extender is disabled.
                if (tmpGroupHItem.IsAllItemsInvisible()) // hide the whole group
                {
                    Panel tmpPanelH = (Panel)tmpGroupHItem.HeaderObject;
                    tmpPanelH.Visible = false;

                    CollapsiblePanelExtender tmpExtH = (CollapsiblePanelExtender)tmpGroupHItem.HeaderExtender;
                    tmpExtH.Enabled = false;

                    HtmlGenericControl tmpPanelF = (HtmlGenericControl)tmpGroupHItem.ContentFooter;
                    tmpPanelF.Visible = false;
                }
            } // tmpGroupHList end
        }

        /// <summary>
        /// Each collapsible panel's state is kept in a cookie named after its BehaviorID, and a
        /// missing cookie means collapsed. Otherwise the value is parsed with Convert.ToBoolean, so
        /// "true" or "false" in any case works and any other text throws a FormatException.
        /// </summary>
        protected void cpExtMenu_load(object sender, EventArgs e)
        {
            CollapsiblePanelExtender tmpExtender = (CollapsiblePanelExtender)sender;
            string tmpCookieName = tmpExtender.BehaviorID;

            if (Request.Cookies[tmpCookieName] == null)
            {
                tmpExtender.Collapsed = true;
            }
            else
            {
                string tmpValue = Request.Cookies[tmpCookieName].Value;
                tmpExtender.Collapsed = Convert.ToBoolean(tmpValue);
            }
        }
    }

    /// <summary>
    /// A plain property bag describing an alert rule, with no logic of its own.
    /// </summary>
    public class AlertRuleView
    {
        public int AlertRuleID
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public string Tag
        {
            get;
            set;
        }
        public Boolean Enabled
        {
            get;
            set;
        }
        public String Type
        {
            get;
            set;
        }
        public String Constraint
        {
            get;
            set;
        }
    }
}
