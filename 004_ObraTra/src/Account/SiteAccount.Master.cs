/*
 * Master page for the account pages that gates access and trims the side menu by the permission
 * DataSet held in session. On Init it checks the requested page against that DataSet and redirects
 * to NoAccess.aspx with a reason code on failure. On Load it rebuilds a map of menu headers and
 * items into session, then hides each item, and each emptied header, whose permission no row
 * names. A first-row Admin value of "1" skips both the page check and the menu trimming. A
 * separate handler restores each collapsible menu's collapsed state from a cookie.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;

namespace ObraTra.Account
{
    public partial class SiteAccount : System.Web.UI.MasterPage
    {
        /// <summary>
        /// The page check runs in the master's Init, before the content page's Init and Load.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Sets the app-domain flag that SQL Server Compact checks before it agrees to run
            // under ASP.NET hosting.
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);
            NoAccessValidation();
        }

        /// <summary>
        /// Runs on every request, postbacks included: the group map of this page's controls is
        /// built, then the menu is filtered from that map.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // On a first request the stored sort state is cleared, while postbacks keep it.
                Session["SortExpressionAndDirection1"] = null;
            }
            // ConstructGroups must run first, because MenuValidationByPermission reads the map
            // back from Session["ControlPanelGroup"] and redirects if it is missing.
            ConstructGroups();
            MenuValidationByPermission();
        }
        
        /// <summary>
        /// The checks run in order and the first failure redirects: not authenticated (1), no
        /// DataSet in session (5), admin shortcut, a single row with an empty PermissionID (2),
        /// Default.aspx allowed, no right name for the page (0), and a right name found in no row
        /// (3).
        /// </summary>
        private void NoAccessValidation()
        {
            /*x1: No Login;
             * x2: no permission
             * x3: Access right error
             * x0: unknow right mame
             * x5: session[permission] is null
             * */
            string page = Path.GetFileName(Request.Path);
            
            if (!Context.User.Identity.IsAuthenticated)
            {
                Session["UserPermission"] = null;
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR,
                    "Control panel - No access(reason 1)");
                Response.Redirect("~/NoAccess.aspx?Reason=1");
            }

            // Response.Redirect(url) ends the request, so each later check runs only if the
            // earlier ones passed.
            if (Session["UserPermission"] == null)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR,
                    "Control panel - No access(reason 5)");
                Response.Redirect("~/NoAccess.aspx?Reason=5");
            }
            DataSet ds = (DataSet)Session["UserPermission"];
            
            //Administrator - has full rights
            if (ds.Tables[0].Rows[0]["Admin"].ToString() == "1")
            {
                // Only the first row's Admin column is read, and "1" grants every page.
                return;
            }

            //2:User has no permission
            if (ds.Tables[0].Rows.Count == 1 &&
                    ds.Tables[0].Rows[0]["PermissionID"].ToString() == "")
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR,
                    "Control panel - No access(reason 2)");
                Response.Redirect("~/NoAccess.aspx?Reason=2");
            }
            
            //Default
            if (page.ToLower() == "default.aspx")
            {
                // Any user who passed the no-permission check may open Default.aspx. This
                // comparison ignores case.
                return;
            }
            //convert web page to permission right name
            string rightName = GetRightNameByWebPage(page);
            // GetRightNameByWebPage matches file names case-sensitively, so "register.aspx" maps
            // to no right and is refused with reason 0.
            if (rightName == "")
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR,
                    "Control panel - No access(reason 0): cannot find the right name with file name:[" + page + "]");
                Response.Redirect("~/NoAccess.aspx?Reason=0");
            }
            //check permision table
            bool bValid = false;
            // The page is allowed if any row's PermissionName equals the right name exactly. For
            // example, AssignPermission.aspx needs a row named "Assign Permission".
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (dr["PermissionName"].ToString() == rightName)
                {
                    bValid = true;
                    break;
                }
            }
            if (!bValid)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR,
                    "Control panel - No access(reason 3): [" + page + "]");
                Response.Redirect("~/NoAccess.aspx?Reason=3&Page=" + page);
            }

        }

        /// <summary>
        /// Maps a page file name to the permission name used in the rows, and returns an empty
        /// string for an unlisted name. These names must match those in ConstructGroups so the page
        /// check and the menu agree.
        /// </summary>
        private string GetRightNameByWebPage(string pPageName)
        {
            string right = "";
            switch (pPageName)
            {
                case "Register.aspx": right = "Register/Edit/Delete Account"; break;
                case "AssignPermission.aspx": right = "Assign Permission"; break;
                case "ChangePassword.aspx": right = "Change Password"; break;
                case "DatabaseBackup.aspx": right = "Database Backup"; break;
                case "DatabaseConfig.aspx": right = "Database Configuration"; break;
                case "SystemUpdate.aspx": right = "System Configuration"; break;
                case "AuditLogViewer.aspx": right = "Audit Log"; break;
                case "ServerSetup.aspx": right = "Server Setup"; break;
                case "EditServerSetup.aspx": right = "Edit/Delete Server (Suite Only)"; break;
            }
            return right;
        }

        /// <summary>
        /// Builds three headers, each tying a name to its header Panel, collapsible extender and
        /// footer. Each header holds items that pair a permission name with its icon and link
        /// elements. The map is rebuilt and stored in session on every load.
        /// </summary>
        private void ConstructGroups()
        {
            PermissionGroup groups = new PermissionGroup();
            
            //0. System Accout group
            PermissionGroupHeader header = new PermissionGroupHeader("System Accounts", PanelAccountHeader, cpExtAccountMenu, SystemAccountFooter);
            //"Register/Edit/Delete Account"
            PermissionGroupItem item = new PermissionGroupItem("Register/Edit/Delete Account");
            item.AddGroupItem(RegisterItem);
            item.AddGroupItem(RegisterIcon);
            header.AddGroupItem(item);
            //"Change Password"
            item = new PermissionGroupItem("Change Password");
            item.AddGroupItem(ChangePasswordIcon);
            item.AddGroupItem(ChangePasswordItem);
            header.AddGroupItem(item);
            //"Assign Permission"
            item = new PermissionGroupItem("Assign Permission");
            item.AddGroupItem(AssignPermissionIcon);
            item.AddGroupItem(AssignPermissionItem);
            header.AddGroupItem(item);
            //Add Account Group
            groups.AddHeader(header);

            //1. System Configuration Group
            header = new PermissionGroupHeader("System Configuration", PaneConfigHeader, cpExConfigMenu, SystemConfigFooter);
            //"Database Configuration"
            item = new PermissionGroupItem("Database Configuration");
            item.AddGroupItem(DatabaseConfigItem);
            item.AddGroupItem(DatabaseConfigIcon);    
            header.AddGroupItem(item);            
            //"System Configuration"
            item = new PermissionGroupItem("System Configuration");
            item.AddGroupItem(SystemConfigIcon);
            item.AddGroupItem(SystemConfigItem);
            header.AddGroupItem(item);
            //"Server Setup"
            item = new PermissionGroupItem("Server Setup");
            item.AddGroupItem(ServerSetupIcon);
            item.AddGroupItem(ServerSetupItem);
            header.AddGroupItem(item);
            //"Edit/Delete Server (Suite Only)"
            item = new PermissionGroupItem("Edit/Delete Server (Suite Only)");
            item.AddGroupItem(EditServerSetupIcon);
            item.AddGroupItem(EditServerSetupItem);
            header.AddGroupItem(item);
            groups.AddHeader(header);

            //2. System Utilities Group
            header = new PermissionGroupHeader("System Utils", PanelSysUtilHeader, cpExUtilsMenu, SystemUtilsgFooter);
            //"Audit Log"
            item = new PermissionGroupItem("Audit Log");
            item.AddGroupItem(AuditLogIcon);
            item.AddGroupItem(AuditLogItem);
            header.AddGroupItem(item);
            groups.AddHeader(header);

            Session["ControlPanelGroup"] = groups;
        }

        /// <summary>
        /// Hides every item whose name no permission row contains. It then hides a header, disables
        /// its extender and hides its footer when IsAllItemsInvisible reports that nothing is left.
        /// Hashtable visit order is unspecified but does not change the result.
        /// </summary>
        private void MenuValidationByPermission()
        {
            if (Session["UserPermission"] == null || Session["ControlPanelGroup"] == null)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR,
                    "MenuValidationByPermission(ControlPanel) - session is null");
                Response.Redirect("~/NoAccess.aspx?Reason=5");
                return;
            }
            DataSet ds = (DataSet)Session["UserPermission"];
            //Administrator - has full rights
            if (ds.Tables[0].Rows[0]["Admin"].ToString() == "1")
            {
                return;
            }

            PermissionGroup groups = (PermissionGroup)Session["ControlPanelGroup"];
            Hashtable headerList = groups.HeaderList;
            IDictionaryEnumerator it = headerList.GetEnumerator();
            while (it.MoveNext())
            {
                PermissionGroupHeader header = (PermissionGroupHeader)it.Value;
                Hashtable itemList = header.ItemList;
                IDictionaryEnumerator it2 = itemList.GetEnumerator();
                while (it2.MoveNext())
                {
                    PermissionGroupItem item = (PermissionGroupItem)it2.Value;
                    //check the permission match the item or not
                    bool bDisplay = false;
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        if (dr["PermissionName"].ToString() == item.Name)
                        {
                            bDisplay = true;
                            break;
                        }
                    }
                    //no match, hide the objects in the item
                    if (!bDisplay)
                    {
                        ArrayList objectList = item.ObjectList;
                        foreach (Object obj in objectList)
                        {
                            // This cast requires every object added to an item to be an
                            // HtmlGenericControl, as all those registered in ConstructGroups are.
                            HtmlGenericControl ctrlObj = (HtmlGenericControl)obj;
                            ctrlObj.Visible = false;
                        }
                    }
                }
                //if all items are invisible, hide the header
                if (header.IsAllItemsInvisible())
                {
                    // These casts match the Panel, extender and footer types passed to each header
                    // in ConstructGroups.
                    Panel headerObject = (Panel)header.HeaderObject;
                    headerObject.Visible = false;
                    AjaxControlToolkit.CollapsiblePanelExtender extender = (AjaxControlToolkit.CollapsiblePanelExtender)header.HeaderExtender;
                    extender.Enabled = false;
                    HtmlGenericControl footer = (HtmlGenericControl)header.ContentFooter;
                    footer.Visible = false;
                }
            }
        }

        /// <summary>
        /// Shared load handler for the collapsible menus. A cookie named by the extender's
        /// BehaviorID holds "true" or "false" for its collapsed state, and with no cookie the menu
        /// starts expanded. A value that Convert.ToBoolean can't parse throws a FormatException.
        /// </summary>
        protected void cpExtMenu_load(object sender, EventArgs e)
        {
            AjaxControlToolkit.CollapsiblePanelExtender cpextMenu = (AjaxControlToolkit.CollapsiblePanelExtender)sender;
            string CookieName = cpextMenu.BehaviorID;
            if (Request.Cookies[CookieName] != null)
            {
                string CookieValue = Request.Cookies[CookieName].Value;
                cpextMenu.Collapsed = Convert.ToBoolean(CookieValue);
            }
            else
            {
                cpextMenu.Collapsed = false;
            }
        }
    }
}
