/*
 * Master page for the report site that, on each request, checks the application license and the
 * user's login and rights, then trims the side menu to what the user may open. Page_Load fetches
 * the license DataSet once per session and keeps it in Session["ApplicationPermission"]. It then
 * calls NoAccessValidation to gate the current page, ConstructGroups to tie menu controls to
 * permission names, and MenuValidationByPermission to hide what the user lacks. The same
 * permission name strings appear in three places: the PermissionName column of
 * Session["UserPermission"], the switch in GetRightNameByWebPage and the item names in
 * ConstructGroups, so a renamed right must change in all three. cpExtMenu_load separately restores
 * each collapsible panel's open or closed state from a cookie.
 */
using System;
using System.Data;
using ObraTra.Account;

namespace ObraTra.BelsaNixReport
{
    public partial class SiteReport : System.Web.UI.MasterPage
    {
        /// <summary>
        /// The order of calls matters. NoAccessValidation runs first, so a user without access is
        /// redirected before any menu work is done. MenuValidationByPermission reads the group
        /// object that ConstructGroups leaves in Context.Items, so it must come after it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //--------If MDB DB - must set the parameter
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);
            //-----------------

            if (Session["ApplicationPermission"] == null)
            {
                AccessError lPErr = new AccessError();
                // The license lookup reports failure through lPErr rather than by throwing.
                // Because the result is kept in the session, the lookup runs only while
                // Session["ApplicationPermission"] is still null.
                DataSet lDS = LicenseClass.GetApplication(lPErr);
                if (!lPErr.NoErrorStatus)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "Get application license error: " + lPErr.ErrorMessage);
                    string lPage = System.IO.Path.GetFileName(Request.Path);
                    // Skipping the redirect when the request is already for NoAccess.aspx avoids
                    // sending that page back to itself if it uses this master.
                    if (lPage.ToLower() != "noaccess.aspx")
                    {
                        Response.Redirect("~/NoAccess.aspx?Reason=0");
                    }
                }
                Session["ApplicationPermission"] = lDS;
            }
            NoAccessValidation();
            // The menu groups are built on every request from this page's controls and kept
            // in Context.Items["ReportGroup"] for this request only.
            ConstructGroups();
            MenuValidationByPermission();
        }

        //-Check if this user can access this site
        private void NoAccessValidation()
        {
            string lPage = System.IO.Path.GetFileName(Request.Path);
            DataSet lDSApp = (DataSet)Session["ApplicationPermission"];
            // Every license row is checked. Any row for the report application with Enabled equal
            // to 0 blocks the whole site, and both columns are parsed as integers.
            foreach (DataRow lDr in lDSApp.Tables[0].Rows)
            {
                if (int.Parse(lDr["ApplicationID"].ToString()) == (int)APPLICATION_TYPE.REPORT && int.Parse(lDr["Enabled"].ToString()) == 0)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "Report - No access(reason 4)");
                    // Response.Redirect with only a URL ends the response, so nothing after a
                    // redirect in this method runs for that request.
                    Response.Redirect("~/NoAccess.aspx?Reason=4");
                    break;
                }
            }

            if (!this.Context.User.Identity.IsAuthenticated)
            {
                // Clears any rights kept in the session when the request is not authenticated.
                Session["UserPermission"] = null;
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "Report - No access(reason 1)");
                Response.Redirect("~/NoAccess.aspx?Reason=1");
            }

            if (Session["UserPermission"] == null)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "Report - No access(reason 5)");
                Response.Redirect("~/NoAccess.aspx?Reason=5");
            }
            DataSet lDS = (DataSet)Session["UserPermission"];
            // The first row is read without a count check, so the rights table is expected to hold
            // at least one row. An admin value of "1" grants every page and skips the
            // page-to-right lookup below.
            if (lDS.Tables[0].Rows[0]["Admin"].ToString() == "1")
            {
                return;     //has permission / super admin
            }
            // A user whose only row has an empty PermissionID holds no rights at all and gets
            // reason 2.
            if (lDS.Tables[0].Rows.Count == 1 && lDS.Tables[0].Rows[0]["PermissionID"].ToString() == "")
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "Report - No access(reason 2)");
                Response.Redirect("~/NoAccess.aspx?Reason=2");
            }

            //for default .aspx
            if (lPage.ToLower() == "frmdefault.aspx")
            {
                // The default page needs no named right, only the checks above.
                return;
            }

            // The switch matches the file name exactly and is case-sensitive, unlike the
            // lower-case comparisons above. A page that is not listed returns "" and gets reason
            // 0.
            string lPermitN = GetRightNameByWebPage(lPage);
            if (lPermitN == "")
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "Report - No access(reason 0): cannot find the right name with file name:[" + lPage + "]");
                Response.Redirect("~/NoAccess.aspx?Reason=0");
            }

            bool lPermit = false;
            foreach (DataRow lDr in lDS.Tables[0].Rows)
            {
                // For this page any of three names is accepted, and the ApplicationID is not
                // checked. For example, a single row named "Assign Group Type" opens
                // frmEmp_GrpType.aspx, even though the switch maps the page to "Assign
                // Employee/Group Type".
                if (lPage == "frmEmp_GrpType.aspx")
                {
                    if (lDr["PermissionName"].ToString() == "Assign Employee/Group Type" ||
                        lDr["PermissionName"].ToString() == "Assign Group Type" ||
                        lDr["PermissionName"].ToString() == "Assign Employee Type")
                    {
                        lPermit = true;
                        break;						
                    }
                }
                else if (lDr["PermissionName"].ToString() == lPermitN)
                {
                    // The ApplicationID is compared as the string "2". A row with the right name
                    // that belongs to another application does not grant the page.
                    if(lDr["ApplicationID"].ToString() == "2")
                    {
                        lPermit = true;
                        break;
                    }
                }
            }
            if (!lPermit)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "Report - No access(reason 3): [" + lPage + "]");
                // The blocked page name is passed in the query string so NoAccess.aspx can receive
                // it.
                Response.Redirect("~/NoAccess.aspx?Reason=3&Page="+lPage);
            }
        }

        /// <summary>
        /// Maps an exact, case-sensitive page file name to the permission name that guards it, or
        /// "" for any page not listed. Each returned string must equal a PermissionName value in
        /// the user's rights for NoAccessValidation to allow the page.
        /// </summary>
        private string GetRightNameByWebPage(string pPageName)
        {
            string lPermitN = "";
            switch (pPageName)
            {
                #region //--------------Employees-----------
                case "frmEmpUser.aspx":     //--------Enter Employee Detail
                    lPermitN = "Enter Employee Detail";
                    break;

                case "frmEditEmpUser.aspx":     //--------View/Edit Employee Detail
                    lPermitN = "View/Edit Employee Detail";
                    break;

                case "frmEmp_GrpType.aspx":     //--------Assign Employee/Group Type
                    lPermitN = "Assign Employee/Group Type";
                    break;

                case "frmEmp_Leave.aspx":      //--------Add Employee Leave
                    lPermitN = "Add Employee Leave";
                    break;

                case "frmEmp_EditLeave.aspx":       //--------View/Edit Employee Leave
                    lPermitN = "View/Edit Employee Leave";
                    break;
                #endregion

                #region //--------------Employee Group Setup-----------
                case "frmEmp_Grp.aspx":      //--------Add/Edit/Delete Group Type
                    lPermitN = "Add/Edit/Delete Group Type";
                    break;

                case "frmEmpGrp_Sch.aspx": 		//--------Assign Schedules
                    lPermitN = "Assign Schedules";
                    break;
                #endregion

                #region //--------------Employee Type Setup-----------
                case "frmEmp_Type.aspx":       //--------Add/Edit/Delete Employee Type
                    lPermitN = "Add/Edit/Delete Employee Type";
                    break;
                #endregion

                #region //--------------Work/Shift Schedules-----------
                case "frmShift.aspx":       //--------Create Shift Schedule
                    lPermitN = "Create Shift Schedule";
                    break;

                case "frmEditShift.aspx":       //--------View/Edit Shift Schedule
                    lPermitN = "View/Edit Shift Schedule";
                    break;

                case "frmShiftRate.aspx":       //--------Shift Rate Setup
                    lPermitN = "Shift Rate Setup";
                    break;
                #endregion

                #region //--------------Leave & Holiday-----------
                case "frmLeaveTy.aspx":         //--------Add/Edit/Delete Leave Type
                    lPermitN = "Add/Edit/Delete Leave Type";
                    break;

                case "frmHolidays.aspx":        //--------Add Holidays
                    lPermitN = "Add Holidays";
                    break;
                case "frmEditHolidays.aspx":    //--------View/Edit Holidays
                    lPermitN = "View/Edit Holidays";
                    break;
                #endregion

                #region //--------------Reports-----------
                case "rptFILO.aspx":     //--------Daily In/Out Report
                    lPermitN = "Daily In/Out Report";
                    break;
                case "rptIODt.aspx":     //--------Detail Report
                    lPermitN = "Detail Report";
                    break;

                case "rptIOAtt.aspx":     //--------Attendance Report
                    lPermitN = "Attendance Report";
                    break;

                case "rptAbsPre.aspx":     //--------Absent Report
                    lPermitN = "Absent Report";
                    break;

                case "rptLate.aspx":     //--------Late Report
                    lPermitN = "Late Report";
                    break;
                #endregion

                default:
                    break;
            }

            return lPermitN;
        }

        /// <summary>
        /// Builds a tree of headers, items and controls. Each header holds its menu panel, its
        /// collapsible extender and its footer, and each item holds an icon control and a menu
        /// entry control. An item's name is the string MenuValidationByPermission matches against
        /// PermissionName, so it must equal the right that guards the item's page. The tree is
        /// rebuilt on every request because the control fields are new instances each time.
        /// </summary>
        private void ConstructGroups()
        {
            PermissionGroup pg = new PermissionGroup();
            PermissionGroupHeader pgh = null;
            PermissionGroupItem pgi = null;

            #region //--------------Employees-------------
            // The header object is reassigned for each section, so items always attach to the
            // header created most recently above them.
            pgh = new PermissionGroupHeader("Employees", PanelEmpHeader, CollapsiblePanelExtender1, EmployeesFooter);
            //--------Enter Employee Detail
            pgi = new PermissionGroupItem("Enter Employee Detail");
            pgi.AddGroupItem(AddEmployeeDetailIcon);
            pgi.AddGroupItem(AddEmployeeDetailItem);
            pgh.AddGroupItem(pgi);
            //--------View/Edit Employee Detail
            pgi = new PermissionGroupItem("View/Edit Employee Detail");
            pgi.AddGroupItem(EditEmployeeDetailIcon);
            pgi.AddGroupItem(EditEmployeeDetailItem);
            pgh.AddGroupItem(pgi);
            //--------Assign Employee/Group Type
            pgi = new PermissionGroupItem("Assign Employee/Group Type");
            pgi.AddGroupItem(AssignEmployeeGroupTypeIcon);
            pgi.AddGroupItem(AssignEmployeeGroupTypeItem);
            pgh.AddGroupItem(pgi);
            pg.AddHeader(pgh);
            //--------Add Employee Leave
            pgi = new PermissionGroupItem("Add Employee Leave");
            pgi.AddGroupItem(AddEmployeeLeaveIcon);
            pgi.AddGroupItem(AddEmployeeLeaveItem);
            pgh.AddGroupItem(pgi);
            pg.AddHeader(pgh);
            //--------View/Edit Employee Leave
            pgi = new PermissionGroupItem("View/Edit Employee Leave");
            pgi.AddGroupItem(EditEmployeeLeaveIcon);
            pgi.AddGroupItem(EditEmployeeLeaveItem);
            pgh.AddGroupItem(pgi);
            pg.AddHeader(pgh);

            #endregion

            #region //--------------Employee Group Setup-------------
            pgh = new PermissionGroupHeader("Employee Group Setup", PanelEmpGrpHeader, CollapsiblePanelExtender2, EmployeeGroupSetupFooter);
            //--------Add/Edit/Delete Group Type
            pgi = new PermissionGroupItem("Add/Edit/Delete Group Type");
            pgi.AddGroupItem(AddGroupTypeIcon);
            pgi.AddGroupItem(AddGroupTypeItem);
            pgh.AddGroupItem(pgi);
            pg.AddHeader(pgh);

            #endregion

            #region //--------------Employee Type Setup-------------
            pgh = new PermissionGroupHeader("Employee Type Setup", PanelEmpTypeHeader, CollapsiblePanelExtender3, EmployeeTypeSetupFooter);
            //--------Add/Edit/Delete Employee Type
            pgi = new PermissionGroupItem("Add/Edit/Delete Employee Type");
            pgi.AddGroupItem(AddEmployeeTypeIcon);
            pgi.AddGroupItem(AddEmployeeTypeItem);
            pgh.AddGroupItem(pgi);
            pg.AddHeader(pgh);
            #endregion

            #region //--------------Work/Shift Schedules-------------
            pgh = new PermissionGroupHeader("Work/Shift Schedules", Panel1ShiftsHeader, CollapsiblePanelExtender4, ShiftScheduleFooter);
            //--------Create Shift Schedule
            pgi = new PermissionGroupItem("Create Shift Schedule");
            pgi.AddGroupItem(CreateShiftScheduleIcon);
            pgi.AddGroupItem(CreateShiftScheduleItem);
            pgh.AddGroupItem(pgi);
            //--------View/Edit Shift Schedule
            pgi = new PermissionGroupItem("View/Edit Shift Schedule");
            pgi.AddGroupItem(EditShiftScheduleIcon);
            pgi.AddGroupItem(EditShiftScheduleItem);
            pgh.AddGroupItem(pgi);
            //--------Assign Schedules
            pgi = new PermissionGroupItem("Assign Schedules");
            // The Assign Schedules entry sits under Work/Shift Schedules, while its page
            // frmEmpGrp_Sch.aspx is listed with group setup in the switch. Menu placement has no
            // effect on the page check.
            pgi.AddGroupItem(ShiftAssignSchedulesIcon);
            pgi.AddGroupItem(ShiftAssignSchedulesItem);
            pgh.AddGroupItem(pgi);
            pg.AddHeader(pgh);
            #endregion
			
			#region //--------------Leave & Holiday-------------
            pgh = new PermissionGroupHeader("Leave & Holiday", PanelLeaveHeader, CollapsiblePanelExtender5, LeaveHolidayFooter);
            //--------Add/Edit/Delete Leave Type
            pgi = new PermissionGroupItem("Add/Edit/Delete Leave Type");
            pgi.AddGroupItem(AddLeaveTypeIcon);
            pgi.AddGroupItem(AddLeaveTypeItem);
            pgh.AddGroupItem(pgi);
            //--------Add Holidays
            pgi = new PermissionGroupItem("Add Holidays");
            pgi.AddGroupItem(AddHolidayIcon);
            pgi.AddGroupItem(AddHolidayItem);
            pgh.AddGroupItem(pgi);
            //--------View/Edit Holidays
            pgi = new PermissionGroupItem("View/Edit Holidays");
            pgi.AddGroupItem(EditHolidayIcon);
            pgi.AddGroupItem(EditHolidayItem);
            pgh.AddGroupItem(pgi);
            pg.AddHeader(pgh);
            #endregion
			
			#region //--------------Reports-------------
            pgh = new PermissionGroupHeader("Reports", PanelReportHeader, CollapsiblePanelExtender6, ReportFooter);
            //--------Daily In/Out Report
            pgi = new PermissionGroupItem("Daily In/Out Report");
            pgi.AddGroupItem(FirstInFirstOutIcon);
            pgi.AddGroupItem(FirstInFirstOutItem);
            pgh.AddGroupItem(pgi);
            //--------Detail Report
            pgi = new PermissionGroupItem("Detail Report");
            pgi.AddGroupItem(InOutDetailIcon);
            pgi.AddGroupItem(InOutDetailItem);
            pgh.AddGroupItem(pgi);
			//--------Attendance Report
            pgi = new PermissionGroupItem("Attendance Report");
            pgi.AddGroupItem(InOutAttIcon);
            pgi.AddGroupItem(InOutAttItem);
            pgh.AddGroupItem(pgi);
            pg.AddHeader(pgh);
			//--------Absent Report
            pgi = new PermissionGroupItem("Absent Report");
            pgi.AddGroupItem(AbsentPresentIcon);
            pgi.AddGroupItem(AbsentPresentItem);
            pgh.AddGroupItem(pgi);
            pg.AddHeader(pgh);
			//--------Late Report
            pgi = new PermissionGroupItem("Late Report");
            pgi.AddGroupItem(LateIcon);
            pgi.AddGroupItem(LateItem);
            pgh.AddGroupItem(pgi);
            pg.AddHeader(pgh);			
            #endregion

            Context.Items["ReportGroup"] = pg;
        }

        /// <summary>
        /// Hides every menu item the user holds no report right for, then hides whole sections left
        /// with no visible item. It hides only what is shown; opening a page is still gated by
        /// NoAccessValidation.
        /// </summary>
        private void MenuValidationByPermission()
        {
            // Both the user rights and the report group must be present. If either is missing,
            // the user is sent to NoAccess.
            if (Session["UserPermission"] == null || Context.Items["ReportGroup"] == null)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "MenuValidationByPermission(Report) - session is null");
                Response.Redirect("~/NoAccess.aspx?Reason=5");
                return;
            }
            DataSet lDS = (DataSet)Session["UserPermission"];
            // An admin sees the full menu, the same rule NoAccessValidation uses for pages.
            if (lDS.Tables[0].Rows[0]["Admin"].ToString() == "1")
            {
                return;     //has permission / super admin
            }

            PermissionGroup pg = (PermissionGroup)Context.Items["ReportGroup"];
            System.Collections.Hashtable ht = pg.HeaderList;
            // Hashtable enumeration order is not defined. That is harmless here because each
            // header is handled on its own.
            foreach (System.Collections.DictionaryEntry entryPg in ht)
            {
                PermissionGroupHeader pgh = (PermissionGroupHeader)entryPg.Value;
                System.Collections.Hashtable ht1 = pgh.ItemList;
                foreach (System.Collections.DictionaryEntry entryPgh in ht1)
                {
                    PermissionGroupItem pgi = (PermissionGroupItem)entryPgh.Value;

                    bool lPermit = false;
                    // The same rule as the page check applies (matching name and ApplicationID
                    // "2"), but without the three-name case. A user holding only "Assign Group
                    // Type" can open frmEmp_GrpType.aspx, yet the "Assign Employee/Group Type"
                    // entry stays hidden.
                    foreach (DataRow lDr in lDS.Tables[0].Rows)
                    {
                        if (lDr["PermissionName"].ToString() == pgi.Name)
                        {
                            if(lDr["ApplicationID"].ToString() == "2")
                            {
                                lPermit = true;
                                break;
                            }
                        }
                    }

                    if (!lPermit)
                    {
                        System.Collections.ArrayList arrOH = pgi.ObjectList;
                        foreach (object obj in arrOH)
                        {
                            // Every control added through AddGroupItem is cast to
                            // HtmlGenericControl, so a control of another type here throws
                            // InvalidCastException.
                            System.Web.UI.HtmlControls.HtmlGenericControl lHGC = 
                                (System.Web.UI.HtmlControls.HtmlGenericControl)obj;
                            lHGC.Visible = false;
                        }
                    }
                }
                // When IsAllItemsInvisible reports true, the section's panel is hidden, its
                // extender is disabled and its footer is hidden, so no empty section is drawn. The
                // casts require the header to have been built with a Panel, a
                // CollapsiblePanelExtender and an HtmlGenericControl.
                if (pgh.IsAllItemsInvisible())
                {
                    System.Web.UI.WebControls.Panel lP = (System.Web.UI.WebControls.Panel)pgh.HeaderObject;
                    lP.Visible = false;
                    AjaxControlToolkit.CollapsiblePanelExtender lCPE = (AjaxControlToolkit.CollapsiblePanelExtender)pgh.HeaderExtender;
                    lCPE.Enabled = false;
                    System.Web.UI.HtmlControls.HtmlGenericControl lHGC = (System.Web.UI.HtmlControls.HtmlGenericControl)pgh.ContentFooter;
                    lHGC.Visible = false;
                }
            }
        }

        /// <summary>
        /// Load handler for a collapsible panel extender. The panel's state is kept in a cookie
        /// named after the extender's BehaviorID.
        /// </summary>
        protected void cpExtMenu_load(Object sender, EventArgs e)
        {
            AjaxControlToolkit.CollapsiblePanelExtender extender = (AjaxControlToolkit.CollapsiblePanelExtender)sender;

            string id = extender.BehaviorID;
            bool state;
            // With no cookie the panel starts collapsed.
            if (Request.Cookies[id] == null)
            {
                state = true; // false for open panel
            }
            else
            {
                string cookieValue = Request.Cookies[id].Value;
                // Convert.ToBoolean accepts "True" or "False" in any letter case and throws
                // FormatException for other text. For example, a cookie value of "false" leaves
                // the panel open.
                state = Convert.ToBoolean(cookieValue);
            }
            // Collapsed set to true closes the panel and false opens it.
            extender.Collapsed = state;
        }
    }
}
