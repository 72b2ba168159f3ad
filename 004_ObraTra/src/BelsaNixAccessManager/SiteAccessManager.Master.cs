/*
 * Acts as the master page that gates every page of the access manager and trims its left menu to
 * the signed-in user's permissions. On Init it checks the login, the permission DataSet kept in
 * session under "UserPermission", and whether the requested file's right name appears in that
 * DataSet. If a check fails it redirects to NoAccess.aspx with a reason code, while admins (Admin
 * = "1" in the first row) skip the checks. On Load it rebuilds a map from permission names to menu
 * controls, stores it in session, and hides the items and whole collapsible sections whose
 * permission the user lacks. Three places must agree exactly, case included: the page-to-right
 * switch, the item names in the menu map and the PermissionName values in the DataSet.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;

namespace ObraTra.BelsaNixAccessManager
{
    public partial class SiteAccessManager : System.Web.UI.MasterPage
    {
        /// <summary>
        /// base.OnInit raises the Init event for any attached handlers first, then the hosting flag
        /// is set and the access gate runs.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // SQL Server Compact reads this AppDomain flag and otherwise refuses to run inside
            // ASP.NET, so it is set on each request before page code can open a connection.
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);
            // Runs in the master's Init, before the content page's Init and Load, on every request,
            // postbacks included, so a session that expires mid-use is turned away on its next postback.
            NoAccessValidation();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only a first GET of a page clears the three sort keys, so values an earlier page
            // left in session are dropped while postbacks on the same page keep them.
            if (!IsPostBack)
            {
                Session["SortExpressionAndDirection1"] = null;
                Session["SortExpressionAndDirection2"] = null;
                Session["SortExpressionAndDirection3"] = null;

            }

            // The menu map holds references to this page instance's controls, so it is rebuilt on
            // every request and MenuValidationByPermission acts on the current controls.
            ConstructGroups();

            // Runs on every request, because control visibility set here is not kept between
            // postbacks.
            MenuValidationByPermission();
        }

        /// <summary>
        /// The checks run in a fixed order and each failure logs and redirects with its own Reason
        /// code: 1 not signed in, 5 no permission data, 2 no real permission, 0 page not mapped to
        /// a right, 3 right not granted. Response.Redirect with only a URL ends the request, so a
        /// failed check keeps the later ones from running.
        /// </summary>
        private void NoAccessValidation()
        {
            // Only the file name of the path is kept, so "/app/sub/frmAddUser.aspx" becomes
            // "frmAddUser.aspx" and folders play no part in the lookup.
            string fileName = Path.GetFileName(Request.Path);
                        
            if (!Context.User.Identity.IsAuthenticated)
            {
                // Clearing the cached permissions keeps a stale DataSet from outliving the
                // authentication it belonged to.
                Session["UserPermission"] = null;
                Account.AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, "Access Manager - No access(reason 1)");
                Response.Redirect("~/NoAccess.aspx?Reason=1");
            }

            // Reached when the user is signed in but no permission DataSet is in session, for
            // example when the session has expired while the authentication cookie is still valid.
            if (Session["UserPermission"] == null)
            {
                Account.AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, "Access Manager - No access(reason 5)");
                Response.Redirect("~/NoAccess.aspx?Reason=5");
            }

            // Table 0 holds one row per granted permission, with Admin, PermissionID and
            // PermissionName columns. The admin flag is read from the first row only, so the table
            // needs at least one row.
            DataSet ds = (DataSet)Session["UserPermission"];

            // Admins skip every later check, including the page-to-right lookup, so they can also
            // open pages that GetRightNameByWebPage does not map.
            if (ds.Tables[0].Rows[0]["Admin"].ToString() == "1")    // ds is an admin    
            {
                return;
            }

            // A single row with an empty PermissionID is taken to mean the user has no granted
            // rights. With two or more rows this check does not fire.
            if (ds.Tables[0].Rows.Count == 1 && ds.Tables[0].Rows[0]["PermissionID"].ToString() == "")    // left menu only
            {
                Account.AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, "Access Manager - No access(reason 2)");
                Response.Redirect("~/NoAccess.aspx?Reason=2");
            }

            // The default page needs no right and is matched case-insensitively, unlike the switch
            // in GetRightNameByWebPage.
            if (fileName.ToLower() == "frmdefault.aspx")
            {
                return;
            }
                        
            // A page missing from the switch gives "" and is refused for every non-admin, so a new
            // page has to be added there before non-admins can reach it.
            string rightName = GetRightNameByWebPage(fileName);
            if (rightName == "")
            {
                Account.AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, "Access Manager - No access(reason 0): cannot find the right name with file name:[" + fileName + "]");
                Response.Redirect("~/NoAccess.aspx?Reason=0");
            }

            bool bFound = false;
            // The search is linear and case-sensitive, so a row holding "Add users" would not
            // grant the "Add Users" right.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                if (row["PermissionName"].ToString() == rightName)
                {
                    bFound = true;
                    break;
                }
            }

            if (!bFound)
            {
                Account.AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, "Access Manager - No access(reason 3): [" + fileName + "]");

                // Unlike the other reasons, this one also carries the refused file name in the
                // query string.
                Response.Redirect("~/NoAccess.aspx?Reason=3&Page=" + fileName);
            }      
        }

        /// <summary>
        /// Maps a page file name to the right it requires. The switch compares exactly, case
        /// included, so "FRMADDUSER.aspx" falls through and returns "". Several pages can share one
        /// right: frmEditAccessRight.aspx and frmEditAccessRightDetails.aspx both need "View/Edit
        /// Access Right". Each returned string has to equal a PermissionName value character for
        /// character, and it matches the item name used for the same page in ConstructGroups.
        /// </summary>
        private string GetRightNameByWebPage(string pPageName)
        {
            string retVal = "";
            string page = pPageName;

            switch (page)
            {
                case "frmAddUser.aspx":
                    retVal = "Add Users";
                    break;

                case "frmEditUser.aspx":
                    retVal = "View/Edit User";
                    break;

                case "frmAddUserToTerminal.aspx":
                    retVal = "Add/Remove User To Terminal (Suite Only)";
                    break;

                case "frmDepartment.aspx":
                    retVal = "Add/Edit/Delete Department";
                    break;

                case "frmAccessGroup.aspx":
                    retVal = "Add/Edit/Delete Access Group";
                    break;

                case "frmAddAccessRight.aspx":
                    retVal = "Add Access Right";
                    break;

                case "frmEditAccessRight.aspx":
                    retVal = "View/Edit Access Right";
                    break;

                case "frmEditAccessRightDetails.aspx":
                    retVal = "View/Edit Access Right";
                    break;

                case "frmEditTrigger.aspx":
                    retVal = "Edit Triggers";
                    break;

                case "frmTriggerScheduleSetup.aspx":
                    retVal = "Trigger Schedule Setup";
                    break;

                case "frmHolidaySetup.aspx":
                    retVal = "Holiday Setup";
                    break;

                case "frmEventLog.aspx":
                    retVal = "View Event Logs";
                    break;

                case "frmManualEventLog.aspx":
                    retVal = "Add Manual Logs";
                    break;

                case "frmViewDeleteManualLogs.aspx":
                    retVal = "View/Delete Manual Logs";
                    break;

                case "frmTerminalList.aspx":
                    retVal = "View Terminal Lists";
                    break;

                case "frmTerminalCopyUser.aspx":
                    retVal = "Copy Terminal User (Suite Only)";
                    break;

                case "frmTerminalCopyAccessRight.aspx":
                    retVal = "Copy Group Access Right (Suite Only)";
                    break;

                case "frmTerminalCopyTrigger.aspx":
                    retVal = "Copy Trigger (Suite Only)";
                    break;

                case "frmTerminalDept.aspx":
                    retVal = "Department Association (Suite Only)";
                    break;

                case "frmImport.aspx":
                    retVal = "Data Import";
                    break;

                case "frmExport.aspx":
                    retVal = "Data Export";
                    break;

                case "frmBulkEditUser.aspx":
                    retVal = "Bulk Changes On Users (Suite Only)";
                    break;

                case "frmReportFirstInLastOut.aspx":
                    retVal = "Daily In/Out Report";
                    break;

                case "frmReportInOutDetail.aspx":
                    retVal = "Detail Report";
                    break;

                case "frmReportAbsentPresent.aspx":
                    retVal = "Absent Report";
                    break;

                case "frmReportLate.aspx":
                    retVal = "Late Report";
                    break;

                case "frmReportRollCall.aspx":
                    retVal = "User Status Report";
                    break;

                case "frmReportFire.aspx":
                    retVal = "Roll Call/ Fire Report";
                    break;

                case "frmReportAutoInOut.aspx":
                    retVal = "Auto In/Out Report";
                    break;

                case "frmDoorSchedule.aspx":
                    retVal = "Door Open Schedule";
                    break;

                case "frmBellSchedule.aspx":
                    retVal = "Bell Schedule";
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Builds the menu map. Each header pairs its first argument with a section's panel,
        /// collapsible extender and footer. Each item pairs a permission name with the icon and
        /// link controls that show it. The controls are fields of this page instance, which is why
        /// the map is rebuilt and stored again on each request.
        /// </summary>
        private void ConstructGroups()
        {
            Account.PermissionGroup accessMgrGroup = new Account.PermissionGroup();
            Account.PermissionGroupHeader header;
            Account.PermissionGroupItem item;

            // 1.1
            header = new Account.PermissionGroupHeader(
                "System Accounts", PanelUserHeader, cpExtUserMenu, UserAdminFooter);

            // MenuValidationByPermission casts every control added to an item to
            // HtmlGenericControl, so only that control type may be added. When the right is
            // missing, both controls of the item are hidden together, whatever order they were
            // added in.
            item = new Account.PermissionGroupItem("Add Users");
            item.AddGroupItem(AddUserItem);
            item.AddGroupItem(AddUserIcon);
            header.AddGroupItem(item);

            item = new Account.PermissionGroupItem("View/Edit User");
            item.AddGroupItem(EditUserIcon);
            item.AddGroupItem(EditUserItem);
            header.AddGroupItem(item);
                        
            item = new Account.PermissionGroupItem("Add/Remove User To Terminal (Suite Only)");
            item.AddGroupItem(AddUserToTerminalIcon);
            item.AddGroupItem(AddUserToTerminalItem);
            header.AddGroupItem(item);
            
            item = new Account.PermissionGroupItem("Bulk Changes On Users (Suite Only)");
            item.AddGroupItem(BulkChangesOnUsersIcon);
            item.AddGroupItem(BulkChangesOnUsersItem);
            header.AddGroupItem(item);

            // A header is added only after all its items, and the calls that follow reuse the
            // header and item variables for the next section.
            accessMgrGroup.AddHeader(header);

            // 1.2
            header = new Account.PermissionGroupHeader(
                 "Departments",
                 PanelDeptHeader, cpExtDeptMenu, DepartmentFooter);

            item = new Account.PermissionGroupItem("Add/Edit/Delete Department");
            item.AddGroupItem(DepartmentIcon);
            item.AddGroupItem(DepartmentItem);
            header.AddGroupItem(item);
                        
            accessMgrGroup.AddHeader(header);

            // 1.3
            header = new Account.PermissionGroupHeader(
                "GroupAccessRights",
               PanelGroupHeader, cpExtGroupMenu, GroupFooter);

            item = new Account.PermissionGroupItem("Add/Edit/Delete Access Group");
            item.AddGroupItem(AccessGroupIcon);
            item.AddGroupItem(AccessGroupItem);
            header.AddGroupItem(item);

            item = new Account.PermissionGroupItem("Add Access Right");
            item.AddGroupItem(AddAccessRightIcon);
            item.AddGroupItem(AddAccessRightItem);
            header.AddGroupItem(item);
            
            item = new Account.PermissionGroupItem("View/Edit Access Right");
            item.AddGroupItem(EditAccessRightIcon);
            item.AddGroupItem(EditAccessRightItem);
            header.AddGroupItem(item);

            accessMgrGroup.AddHeader(header);

            // 1.4
            header = new Account.PermissionGroupHeader(
                "TriggerHoliday",
                  PanelTrigHeader, cpExtTrig, TriggerFooter);

            item = new Account.PermissionGroupItem("Edit Triggers");
            item.AddGroupItem(EditTriggerIcon);
            item.AddGroupItem(EditTriggerItem);
            header.AddGroupItem(item);
            
            item = new Account.PermissionGroupItem("Trigger Schedule Setup");
            item.AddGroupItem(TriggerScheduleIcon);
            item.AddGroupItem(TriggerScheduleItem);
            header.AddGroupItem(item);
            
            item = new Account.PermissionGroupItem("Holiday Setup");
            item.AddGroupItem(HolidayIcon);
            item.AddGroupItem(HolidayItem);
            header.AddGroupItem(item);

            accessMgrGroup.AddHeader(header);

            // 1.5
            header = new Account.PermissionGroupHeader(
                "Door & Bell Schedule",
                  PanelScheduleHeader, cpExtScheduleMenu, ScheduleFooter);

            item = new Account.PermissionGroupItem("Door Open Schedule");
            item.AddGroupItem(DoorOpenIcon);
            item.AddGroupItem(DoorOpenItem);
            header.AddGroupItem(item);

            item = new Account.PermissionGroupItem("Bell Schedule");
            item.AddGroupItem(BellIcon);
            item.AddGroupItem(BellItem);
            header.AddGroupItem(item);

            accessMgrGroup.AddHeader(header);


            // 1.6
            header = new Account.PermissionGroupHeader(
                "EventLogs",
                PanelLogHeader, cpExtLogMenu, LogFooter);

            item = new Account.PermissionGroupItem("View Event Logs");
            item.AddGroupItem(EventLogIcon);
            item.AddGroupItem(EventLogItem);
            header.AddGroupItem(item);

            item = new Account.PermissionGroupItem("Add Manual Logs");
            item.AddGroupItem(ManualEventLogIcon);
            item.AddGroupItem(ManualEventLogItem);
            header.AddGroupItem(item);

            item = new Account.PermissionGroupItem("View/Delete Manual Logs");
            item.AddGroupItem(ViewDeleteManualEventLogIcon);
            item.AddGroupItem(ViewDeleteManualEventLogItem);
            header.AddGroupItem(item);

            accessMgrGroup.AddHeader(header);

            // 1.7
            header = new Account.PermissionGroupHeader(
                "Terminals",
                PanelTerminalHeader, cpExtTerminalMenu, TerminalFooter);

            item = new Account.PermissionGroupItem("View Terminal Lists");
            item.AddGroupItem(TerminalIcon);
            item.AddGroupItem(TerminalItem);
            header.AddGroupItem(item);

            item = new Account.PermissionGroupItem("Copy Terminal User (Suite Only)");
            item.AddGroupItem(CopyTerminalUserIcon);
            item.AddGroupItem(CopyTerminalUserItem);
            header.AddGroupItem(item);

            item = new Account.PermissionGroupItem("Copy Group Access Right (Suite Only)");
            item.AddGroupItem(CopyAccessRightIcon);
            item.AddGroupItem(CopyAccessRightItem);
            header.AddGroupItem(item);

            item = new Account.PermissionGroupItem("Copy Trigger (Suite Only)");
            item.AddGroupItem(CopyTriggerIcon);
            item.AddGroupItem(CopyTriggerItem);
            header.AddGroupItem(item);

            item = new Account.PermissionGroupItem("Department Association (Suite Only)");
            item.AddGroupItem(DeptAssocIcon);
            item.AddGroupItem(DeptAssocItem);
            header.AddGroupItem(item);

            accessMgrGroup.AddHeader(header);

            // 1.8
            header = new Account.PermissionGroupHeader(
                "Utilities",
                PanelUtilHeader, cpExtUtilMenu, UtilsFooter);

            item = new Account.PermissionGroupItem("Data Import");
            item.AddGroupItem(DataImportIcon);
            item.AddGroupItem(DataImportItem);
            header.AddGroupItem(item);

            accessMgrGroup.AddHeader(header);

            // 1.9
            header = new Account.PermissionGroupHeader(
                "Reports",
                PanelReportHeader, cpExtReportMenu, ReportFooter);

            item = new Account.PermissionGroupItem("Daily In/Out Report");
            item.AddGroupItem(ReportFirstInLastOutIcon);
            item.AddGroupItem(ReportFirstInLastOutItem);
            header.AddGroupItem(item);
            
            item = new Account.PermissionGroupItem("Detail Report");
            item.AddGroupItem(InOutDetailIcon);
            item.AddGroupItem(InOutDetailItem);
            header.AddGroupItem(item);

            item = new Account.PermissionGroupItem("Absent Report");
            item.AddGroupItem(AbsentPresentIcon);
            item.AddGroupItem(AbsentPresentItem);
            header.AddGroupItem(item);

            item = new Account.PermissionGroupItem("Late Report");
            item.AddGroupItem(LateIcon);
            item.AddGroupItem(LateItem); 
            header.AddGroupItem(item);

            item = new Account.PermissionGroupItem("User Status Report");
            item.AddGroupItem(RollCallIcon);
            item.AddGroupItem(RollCallItem);
            header.AddGroupItem(item);

            item = new Account.PermissionGroupItem("Roll Call/ Fire Report");
            item.AddGroupItem(FireIcon);
            item.AddGroupItem(FireItem);
            header.AddGroupItem(item);

            item = new Account.PermissionGroupItem("Auto In/Out Report");
            item.AddGroupItem(AutoInOutDetailIcon);
            item.AddGroupItem(AutoInOutDetailItem);
            header.AddGroupItem(item);

            accessMgrGroup.AddHeader(header);

            // Stored per session. Every later load of this master replaces it.
            Session["AccessManagerGroup"] = accessMgrGroup;
        }

        /// <summary>
        /// For non-admins, hides each menu item whose permission name is missing from the DataSet,
        /// then hides a whole section when its header reports that all its items are invisible.
        /// Admins return early and keep the full menu.
        /// </summary>
        private void MenuValidationByPermission()
        {            
            // Reached if the session holds no permissions or no menu map.
            if (Session["UserPermission"] == null || Session["AccessManagerGroup"] == null)
            {
                Account.AppLogClass.WriteLog("ControlPanel", Account.LogLevel.ERROR, "MenuValidationByPermission(AccessManager) - session is null");
                Response.Redirect("~/NoAccess.aspx?Reason=5");
                                
                return;
            }

            // Same DataSet layout as in NoAccessValidation, with the admin flag again taken from
            // the first row only.
            DataSet ds = (DataSet)Session["UserPermission"];

            if (ds.Tables[0].Rows[0]["Admin"].ToString() == "1") { return; } // ds is an admin            
                       
            Account.PermissionGroup accessMgrGroup = (Account.PermissionGroup)Session["AccessManagerGroup"];
                                                            
            // Hashtable enumeration order is unspecified, so sections and items are visited in no
            // set order. Each one is decided on its own, so the order does not change the result.
            Hashtable headers = accessMgrGroup.HeaderList;
            IDictionaryEnumerator header_it = headers.GetEnumerator();
            while (header_it.MoveNext())
            {
                Account.PermissionGroupHeader header_pair = (Account.PermissionGroupHeader)header_it.Value;

                Hashtable items = header_pair.ItemList;
                IDictionaryEnumerator item_it = items.GetEnumerator();
                while (item_it.MoveNext())
                {                    
                    Account.PermissionGroupItem item_pair = (Account.PermissionGroupItem)item_it.Value;
                    
                    bool bFound = false;
                    // Uses the same exact-case match as NoAccessValidation, so an item name that
                    // differs from the granted PermissionName by a single character stays hidden
                    // for every non-admin.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        if (row["PermissionName"].ToString() == item_pair.Name)
                        {
                            bFound = true;
                            break;
                        }
                    }

                    #region menu item
                    if (!bFound)
                    {
                        // ObjectList holds the controls added through AddGroupItem in
                        // ConstructGroups.
                        ArrayList al = item_pair.ObjectList;
                        foreach (object o in al)
                        {
                            HtmlGenericControl div = (HtmlGenericControl)o;
                            div.Visible = false;
                        } 
                    }
                    #endregion // menu item
                }

                #region menu collapsible panel
                // This runs after the inner loop has finished with the section's items, so the
                // header sees their final visibility. The casts below need HeaderObject to be a
                // Panel, HeaderExtender a CollapsiblePanelExtender and ContentFooter an
                // HtmlGenericControl, matching the constructor arguments in ConstructGroups.
                if (header_pair.IsAllItemsInvisible())
                {
                    Panel panel = (Panel)header_pair.HeaderObject;
                    panel.Visible = false;

                    AjaxControlToolkit.CollapsiblePanelExtender cpanelExt = (AjaxControlToolkit.CollapsiblePanelExtender)header_pair.HeaderExtender;
                    cpanelExt.Enabled = false;

                    HtmlGenericControl div = (HtmlGenericControl)header_pair.ContentFooter;
                    div.Visible = false;
                }
                #endregion // menu collapsible panel
            }//while
        }

        #region Collapsible Panel

        /// <summary>
        /// Shared Load handler for the collapsible extenders, where sender is whichever extender
        /// raised it. The extender's BehaviorID names a cookie holding its collapsed state.
        /// Convert.ToBoolean accepts "true" or "false" in any case and throws FormatException on
        /// other text.
        /// </summary>
        protected void cpExtMenu_load(object sender, EventArgs e)
        {
            AjaxControlToolkit.CollapsiblePanelExtender cpExtMenu = (AjaxControlToolkit.CollapsiblePanelExtender)sender;
            
            string cookieName = cpExtMenu.BehaviorID;
            bool bCollapsed;
            if (Request.Cookies[cookieName] != null)
            {
                string bolCollapsedVal = Request.Cookies[cookieName].Value;
                bCollapsed = System.Convert.ToBoolean(bolCollapsedVal);                
            }
            else
            {
                // With no cookie the section starts collapsed, so on a first visit every section
                // shows folded.
                bCollapsed = true;                
            }
            // This is set on every load, postbacks included, so the cookie rather than view state
            // decides the starting state.
            cpExtMenu.Collapsed = bCollapsed;            
        }

	#endregion // Collapsible Panel		
}
}
