/*
 * Web page for editing many access-control users at once: it lists users filtered by user ID,
 * department and group, lets the operator tick rows and stage changes, then writes everything on
 * commit. The user list lives in Session["UserList"] and serves as both the grid's data (read
 * through GetAllUserList) and the store of staged flag edits; staged department and group
 * assignments live in Session["UserDeptList"] and Session["UserGroupList"] with a replace flag per
 * user. A hidden field is set to "true" once anything is staged, and btnCommit_Click does nothing
 * but warn while it reads "false". A commit updates each listed user in the database, then builds
 * a per-terminal user update package from fresh database copies. When the session permission data
 * names a department, the department search and group lists are limited to it and department edits
 * are disabled.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

using AccessManagerCore;
using Iesi.Collections;
using ObraTra.Account;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;



namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmBulkEditUser : System.Web.UI.Page
    {
        /// <summary>
        /// Error holder passed to UserClass.GetAllUser in Page_Load and btnRefresh_Click;
        /// objDataSourceUser_Selecting replaces it with a new instance on every select before
        /// handing it to the data source.
        /// </summary>
        AccessError _error = new AccessError();
        /// <summary>
        /// The three filter values are rebuilt from the search controls on every request in
        /// Page_Load; null stands for an empty user ID box or the empty-valued "All" dropdown
        /// entry.
        /// </summary>
        string pUserID;
        int? pDepartmentID = null;
        int? pGroupID = null;
        /// <summary>
        /// Runs on every request, before any button handler in the ASP.NET lifecycle, so handlers
        /// see freshly loaded strings and current filter values. Only the first request loads users
        /// into the session, binds the grid and fills the dropdowns; on postbacks the dropdown
        /// items and selections come back from view state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {            
            // Hidden at the start of each request so a message shows only on the request that
            // raised it.
            this.ucMessageBox.Visible = false;
            this.LoadLangStrings();
            if (this.txtUserID.Text == "")
            {
                pUserID = null;
            }
            else
            {
                pUserID = this.txtUserID.Text;
            }

            // A department taken from the permission data overrides whatever the search dropdown
            // holds.
            if (GetDepartmentID() == -1)
            {
                if (this.ddlDeptSearch.SelectedValue == "")
                {
                    pDepartmentID = null;
                }
                else
                {
                    // Values come from LoadDepartment as department ID strings, so "12" parses to
                    // 12; the "All" entry has an empty value and is handled above.
                    pDepartmentID = int.Parse(ddlDeptSearch.SelectedValue);
                }
            }
            else
            {
                pDepartmentID = GetDepartmentID();
            }

            // Same rule for groups: empty value from the "All" entry means null, otherwise the
            // group ID string from LoadGroup is parsed.
            if (ddlGroupSearch.SelectedValue == "")
            {
                pGroupID = null;
            }
            else
            {
                pGroupID = int.Parse(ddlGroupSearch.SelectedValue);
            }
            if (!IsPostBack)
            {
                // On the first request the search dropdowns are still empty (they are filled
                // below), so pDepartmentID and pGroupID are null here unless the account is
                // restricted to a department.
                List<UserMap> userList = UserClass.GetAllUser(null, null, null, null, pUserID, pDepartmentID, pGroupID, this._error);
                // Must be stored before DataBind, because the grid reads this session list through
                // GetAllUserList.
                Session["UserList"] = userList;

                try
                {
                    gvUser.DataBind();
                }
                catch (Exception ex)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, ex.ToString());
                }                


                  // Filled after binding; the first select read only SelectedValue, which is empty
                  // for a list with no items.
                  LoadFPSecurityLevel();
                  LoadGroup();
                  LoadDepartment();
                  // Index 1 is the "Normal" entry with value "1" from LoadFPSecurityLevel; index 0
                  // of ddlDepartment and ddlAccessGroups is a real department or group because
                  // those lists carry no "All" entry.
                  ddlFPSecurity.SelectedIndex = 1;
                  ddlDepartment.SelectedIndex = 0;
                  ddlAccessGroups.SelectedIndex = 0;
                  // For a restricted account every department-edit control is disabled; the
                  // Enabled state then persists through view state on postbacks.
                  if (GetDepartmentID() != -1)
                  {
                      ddlDepartment.Enabled = false;
                      chkReplaceDept.Enabled = false;
                      btnDepartment.Enabled = false;
                  }
            }
        }

        /// <summary>
        /// Returns the department in the first row of the session permission data, or -1. With "7"
        /// TryParse sets depid to 7 and the condition is false, so 7 is returned; with "-1" the
        /// second test fails before TryParse runs and depid stays -1; with non-numeric text
        /// TryParse fails and depid is reset to -1. No permission data or no table also gives -1.
        /// Each call re-reads the session.
        /// </summary>
        private int GetDepartmentID()
        {
            int depid = -1;
            if (Session["UserPermission"] != null)
            {
                DataSet dsPermission = (DataSet)Session["UserPermission"];

                if ((dsPermission.Tables.Count > 0)
                    && (dsPermission.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1")
                        && (!int.TryParse(dsPermission.Tables[0].Rows[0]["DepartmentID"].ToString(),out depid)))
                {
                    depid = -1;
                }
            }
            return depid;
        }

        #region Gridview Event

        /// <summary>
        /// Toggles the sort stored in the session as "&lt;column&gt; &lt;asc|desc&gt;": clicking
        /// the stored column flips the direction, any other column starts ascending. Example:
        /// stored "UserID asc", clicking UserID gives "UserID desc"; clicking Name next gives "Name
        /// asc".
        /// </summary>
        protected void gvUser_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (Session["SortExpressionAndDirectionBulkUser"] == null)
            {
                Session["SortExpressionAndDirectionBulkUser"] = "UserID asc";

            }

            // Every write of this session key in the page uses the form expression + " " +
            // direction, so str[0] is the column and str[1] the direction.
            string[] str = Session["SortExpressionAndDirectionBulkUser"].ToString().Trim().Split(' ');
            if (e.SortExpression == str[0])
            {
                if (str[1] == "asc")
                {
                    Session["SortExpressionAndDirectionBulkUser"] = e.SortExpression + " desc";
                }
                else
                {
                    Session["SortExpressionAndDirectionBulkUser"] = e.SortExpression + " asc";
                }
            }
            else
            {
                Session["SortExpressionAndDirectionBulkUser"] = e.SortExpression + " asc";
            }

            // Rebinding makes Selecting and GetAllUserList read the new session value; the grid's
            // own sort is then cancelled so only that stored order applies.
            gvUser.DataBind();
            e.Cancel = true;
        }

        protected void gvUser_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // The pager row is skipped because it has its own single-cell layout rather than one
            // cell per column.
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                // Column 1 is hidden with CSS in header, data and footer rows, so the cell is
                // still rendered but not shown.
                e.Row.Cells[1].Style.Add("display", "none");
            }
        }

        /// <summary>
        /// Replaces the raw fingerprint security level in column 10 with its localized name. Codes
        /// "0" to "3" match the values from LoadFPSecurityLevel; any other text is left as bound.
        /// </summary>
        protected void gvUser_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblFPSecurity = (Label)e.Row.FindControl("lblFPLevel");
                if (lblFPSecurity.Text == "0")
                {
                    e.Row.Cells[10].Text = this.GetLocalResourceObject("ListItemLow").ToString();
                }
                else if (lblFPSecurity.Text == "1")
                {
                    e.Row.Cells[10].Text = this.GetLocalResourceObject("ListItemNormal").ToString();
                }
                else if (lblFPSecurity.Text == "2")
                {
                    e.Row.Cells[10].Text = this.GetLocalResourceObject("ListItemHigh").ToString();
                }
                else if (lblFPSecurity.Text == "3")
                {
                    e.Row.Cells[10].Text = this.GetLocalResourceObject("ListItemHighest").ToString();
                }
            }
        }



        #endregion

        #region ObjectDataSource Event

        /// <summary>
        /// Sends the current filters and the stored sort order to GetAllUserList. The department
        /// and group values are passed as numbers. A restricted account's own department overrides
        /// the dropdown.
        /// </summary>
        protected void objDataSourceUser_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            if (Session["SortExpressionAndDirectionBulkUser"] == null)
            {
                e.InputParameters["pSortExpression"] = "UserID";
                e.InputParameters["pSortDirection"] = "asc";
                Session["SortExpressionAndDirectionBulkUser"] = "UserID asc";

            }
            else
            {
                string[] str = Session["SortExpressionAndDirectionBulkUser"].ToString().Trim().Split(' ');
                e.InputParameters["pSortExpression"] = str[0];
                e.InputParameters["pSortDirection"] = str[1];
            }

            if (this.txtUserID.Text == "")
            {
                e.InputParameters["pUserID"] = null;
            }
            else
            {
                e.InputParameters["pUserID"] = this.txtUserID.Text;
            }

            if (GetDepartmentID() == -1)
            {
                if (this.ddlDeptSearch.SelectedValue == "")
                {
                    e.InputParameters["pDepartmentID"] = null;
                }
                else
                {
                    e.InputParameters["pDepartmentID"] = Convert.ToInt32(this.ddlDeptSearch.SelectedValue);
                }
            }
            else
            {
                e.InputParameters["pDepartmentID"] = GetDepartmentID();
            }

            if (this.ddlGroupSearch.SelectedValue == "")
            {
                e.InputParameters["pGroupID"] = null;
            }
            else
            {
                e.InputParameters["pGroupID"] = Convert.ToInt32(this.ddlGroupSearch.SelectedValue);
            }

            _error = new AccessError();
            e.InputParameters["pError"] = this._error;
        }

        #endregion

        #region CheckBox Event

        /// <summary>
        /// Applies the header checkbox to the rows of the current grid page only, since just
        /// gvUser.Rows is walked; ticks on other pages are untouched.
        /// </summary>
        protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chkSelectAllGrid;
            CheckBox chkSelectAll = (CheckBox)this.gvUser.HeaderRow.FindControl("chkSelectAll");
            if (chkSelectAll.Checked)
            {
                foreach (GridViewRow gRow in this.gvUser.Rows)
                {
                    // Checked is copied from the sender, which in this branch is the ticked header
                    // box.
                    chkSelectAllGrid = (CheckBox)gRow.Cells[0].FindControl("chkGridview");
                    chkSelectAllGrid.Checked = ((CheckBox)sender).Checked;
                    gRow.Cells[10].Text = gRow.Cells[10].Text;
                }
            }
            else
            {
                foreach (GridViewRow gRow in this.gvUser.Rows)
                {
                    chkSelectAllGrid = (CheckBox)gRow.Cells[0].FindControl("chkGridview");
                    chkSelectAllGrid.Checked = false;
                    gRow.Cells[10].Text = gRow.Cells[10].Text;
                }
            }
        }


        #endregion

        #region DropDownList Population

        /// <summary>
        /// In both cases ddlDepartment, the edit list, receives every department sorted by name. An
        /// unrestricted account also gets every department in ddlDeptSearch behind an "All" entry
        /// with empty value, which Page_Load and Selecting read as no filter. A restricted
        /// account's search list holds only its own department, loaded by ID, with no "All" entry.
        /// Load errors are shown and logged with a method-name prefix, and execution continues.
        /// </summary>
        private void LoadDepartment()
        {
            if (GetDepartmentID() == -1)
            {
                AccessError error = new AccessError();
                List<DepartmentMap> deptList = DepartmentClass.GetAllDepartment("DepartmentName", "asc", error);
                if (!error.NoErrorStatus)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmBulkEditUser), " + error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadDepartment(frmBulkEditUser), " + error.ErrorMessage);
                }
                IEnumerator<DepartmentMap> iterator = deptList.GetEnumerator();


                // The "All" entry goes first so it is the default selection on the first request.
                ddlDeptSearch.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemAll").ToString(), ""));
                while (iterator.MoveNext())
                {
                    DepartmentMap dept = iterator.Current;
                    ddlDepartment.Items.Add(new ListItem(dept.DepartmentName.ToString(), dept.DepartmentID.ToString()));
                    ddlDeptSearch.Items.Add(new ListItem(dept.DepartmentName.ToString(), dept.DepartmentID.ToString()));
                }
            }
            else
            {
                AccessError error = new AccessError();
                List<DepartmentMap> deptList = DepartmentClass.GetAllDepartment("DepartmentName", "asc", error);
                if (!error.NoErrorStatus)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmBulkEditUser), " + error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadDepartment(frmBulkEditUser), " + error.ErrorMessage);
                }
                IEnumerator<DepartmentMap> iterator = deptList.GetEnumerator();
                while (iterator.MoveNext())
                {
                    DepartmentMap dept = iterator.Current;
                    ddlDepartment.Items.Add(new ListItem(dept.DepartmentName.ToString(), dept.DepartmentID.ToString()));
                }

                error = new AccessError();
                // Loads just the account's own department so the search list offers only that one.
                DepartmentMap dep = DepartmentClass.GetDepartment(GetDepartmentID(), error);
                if (!error.NoErrorStatus)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(edit user), " + error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadDepartment(edit user), " + error.ErrorMessage);
                }
                ddlDeptSearch.Items.Add(new ListItem(dep.DepartmentName.ToString(), dep.DepartmentID.ToString()));
            }
        }

        /// <summary>
        /// The value strings "0" to "3" are parsed by SetChangesStatus into UserMap.FPLevel and
        /// matched again in gvUser_RowDataBound, so order and values must stay in step with both.
        /// </summary>
        private void LoadFPSecurityLevel()
        {
            ddlFPSecurity.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemLow").ToString(), "0"));
            ddlFPSecurity.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemNormal").ToString(), "1"));
            ddlFPSecurity.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemHigh").ToString(), "2"));
            ddlFPSecurity.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemHighest").ToString(), "3"));
        }

        /// <summary>
        /// Both branches give ddlGroupSearch an "All" entry with empty value; ddlAccessGroups gets
        /// none, so its first item is a real group for bulk assignment. A restricted account sees
        /// only the groups of its own department. Item text joins names as "Dept / Group", while
        /// the value is the numeric group ID.
        /// </summary>
        private void LoadGroup()
        {
            if (GetDepartmentID() == -1)
            {
                AccessError error = new AccessError();
                List<GroupMap> groupList = GroupClass.GetAllGroups("GroupName", "asc", error);
                if (!error.NoErrorStatus)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadGroup(frmBulkEditUser), " + error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadGroup(frmBulkEditUser), " + error.ErrorMessage);
                }
                IEnumerator<GroupMap> iterator = groupList.GetEnumerator();

                ddlGroupSearch.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemAll").ToString(), ""));
                while (iterator.MoveNext())
                {
                    GroupMap group = iterator.Current;
                    ddlAccessGroups.Items.Add(new ListItem(group.DepartmentMap.DepartmentName + " / " + group.GroupName.ToString(), group.GroupID.ToString()));
                    ddlGroupSearch.Items.Add(new ListItem(group.DepartmentMap.DepartmentName + " / " + group.GroupName.ToString(), group.GroupID.ToString()));                    
                }
            }
            else
            {
                AccessError error = new AccessError();
                // Groups are fetched by the account's department ID and sorted by group name, as
                // in the unrestricted branch.
                List<GroupMap> groupList = GroupClass.GetAllGroupsByDeptID(GetDepartmentID(), "GroupName", "asc", error);
                if (!error.NoErrorStatus)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadGroup(frmBulkEditUser), " + error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadGroup(frmBulkEditUser), " + error.ErrorMessage);
                }
                IEnumerator<GroupMap> iterator = groupList.GetEnumerator();
                ddlGroupSearch.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemAll").ToString(), ""));
                
                while (iterator.MoveNext())
                {
                    GroupMap group = iterator.Current;
                    ddlAccessGroups.Items.Add(new ListItem(group.DepartmentMap.DepartmentName + " / " + group.GroupName.ToString(), group.GroupID.ToString()));
                    ddlGroupSearch.Items.Add(new ListItem(group.DepartmentMap.DepartmentName + " / " + group.GroupName.ToString(), group.GroupID.ToString()));
                }
            }

        }

        #endregion

        #region Button Event

        /// <summary>
        /// Each edit button first checks that at least one row on the current grid page is ticked,
        /// then stages its change in the session; nothing reaches the database until
        /// btnCommit_Click.
        /// </summary>
        protected void btnFPSecurity_Click(object sender, EventArgs e)
        {
            if (this.ValidateUserSelected())
            {
                this.SetChangesStatus(STATUS_TYPE.FPLEVEL);
            }
        }
        protected void btnUserActive_Click(object sender, EventArgs e)
        {
            if (this.ValidateUserSelected())
            {
                this.SetChangesStatus(STATUS_TYPE.ACTIVE);
            }
        }
        protected void btnFingerprint_Click(object sender, EventArgs e)
        {
            if (this.ValidateUserSelected())
            {
                this.SetChangesStatus(STATUS_TYPE.FINGERPRINT);
            }
        }
        protected void btnAutomatch_Click(object sender, EventArgs e)
        {
            if (this.ValidateUserSelected())
            {
                this.SetChangesStatus(STATUS_TYPE.AUTOMATCH);
            }
        }
        protected void btnPassword_Click(object sender, EventArgs e)
        {
            if (this.ValidateUserSelected())
            {
                this.SetChangesStatus(STATUS_TYPE.PASSWORD);
            }
        }
        protected void btnSmartCard_Click(object sender, EventArgs e)
        {
            if (this.ValidateUserSelected())
            {
                this.SetChangesStatus(STATUS_TYPE.SMARTCARD);
            }
        }
        /// <summary>
        /// Department and group edits are staged in separate session dictionaries that pair each
        /// user with the state of its replace checkbox.
        /// </summary>
        protected void btnDepartment_Click(object sender, EventArgs e)
        {
            if (this.ValidateUserSelected())
            {
                this.SetChangesDept();
            }
        }
        protected void btnAccessGroups_Click(object sender, EventArgs e)
        {
            if (this.ValidateUserSelected())
            {
                this.SetChangesGroup();
            }
        }
        /// <summary>
        /// Reloads users from the database with the filters computed in Page_Load, replacing the
        /// list and any flag edits staged in it, and clears the change marker.
        /// Session["UserDeptList"] and Session["UserGroupList"] are not cleared here.
        /// </summary>
        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            List<UserMap> userList = UserClass.GetAllUser(null, null, null, null, pUserID, pDepartmentID, pGroupID,this._error);
            Session["UserList"] = userList;

            this.gvUser.DataBind();
            this.hdnValue.Value = "false";
        }
        /// <summary>
        /// Writes all staged edits. Each user in UserList goes to UserClass.UpdateUser together
        /// with its staged department and group, if any. The first update failure shows the error
        /// and returns, leaving the session data and the change marker as they were. Then, for
        /// every terminal, the users it holds are re-read from the database and queued into an
        /// update package for that terminal.
        /// </summary>
        protected void btnCommit_Click(object sender, EventArgs e)
        {

            bool isNoChange = true;
            AccessError error = new AccessError();

            // hdnValue becomes "true" in every SetChanges method and goes back to "false" after a
            // refresh or a successful commit; as a hidden field it keeps its value across
            // postbacks.
            if (this.hdnValue.Value == "false") //no change
            {
                ucMessageBox.Show(MessageController.MessageType.Warning, msgNoChange);
                AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgNoChange);
                gvUser.DataBind();
                return;
            }

            List<UserMap> userList = new List<UserMap>();
            // UserList holds every listed user, not only changed ones, so the loop below passes
            // each of them to UpdateUser.
            userList = (List<UserMap>)Session["UserList"];

            Dictionary<UserMap, bool> userdeptList = new Dictionary<UserMap, bool>();
            // Either dictionary is null when nothing of that kind has been staged since the last
            // successful commit; the loops below check for that.
            userdeptList = (Dictionary<UserMap, bool>)Session["UserDeptList"];

            Dictionary<UserMap, bool> usergroupList = new Dictionary<UserMap, bool>();
            usergroupList = (Dictionary<UserMap, bool>)Session["UserGroupList"];

            if (isNoChange == true) { 
            {//change
                // These four values are declared outside the user loop, so a user with no staged
                // department receives the last assigned deptID with isSetDept false; the same
                // applies to groups.
                int deptID = 0; //major dept
                int groupID = 0; //major group
                bool isReplaceDept = false;
                bool isReplaceGroup = false;

                foreach (UserMap user in userList)
                {
                    bool isSetDept = false;
                    bool isSetGroup = false;

                    // Matching is by UserID, not by dictionary key, and only the first
                    // UserDeptMap's DeptID is taken; SetChangesDept clears and re-adds a single
                    // entry each time a user is staged again.
                    if (userdeptList != null)
                    {
                        foreach (KeyValuePair<UserMap, bool> userdept in userdeptList)
                        {
                            UserMap userinDept = userdept.Key;
                            if (user.UserID == userinDept.UserID)
                            {
                                foreach (UserDeptMap dept in userinDept.UserDeptMap)
                                {
                                    deptID = dept.DeptID;
                                    isReplaceDept = userdept.Value;
                                    isSetDept = true;
                                    break;
                                }
                            }
                        }

                    }
                    // The group lookup follows the same pattern, taking the GroupID of the first
                    // UserGroupMap of the matching entry.
                    if (usergroupList != null)
                    {
                        foreach (KeyValuePair<UserMap, bool> usergroup in usergroupList)
                        {
                            UserMap usergrp = usergroup.Key;
                            if (user.UserID == usergrp.UserID)
                            {
                                foreach (UserGroupMap usergrpmap in usergrp.UserGroupMap)
                                {
                                    groupID = usergrpmap.GroupID;
                                    isReplaceGroup = usergroup.Value;
                                    isSetGroup = true;
                                    break;
                                }
                            }
                        }
                    }

                    // Called for every user in the list, including those without a staged
                    // department or group.
                    UserClass.UpdateUser(user, isSetDept, deptID, isReplaceDept
                                              , isSetGroup, groupID, isReplaceGroup, error);

                    if (!error.NoErrorStatus)
                    {
                        this.ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                        AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, error.ErrorMessage);
                        return;
                    }
                }

                // for controller sync
                List<TerminalMap> ctrlList = TerminalClass.GetAllTerminals(null, null, error);
                // After the user updates, each terminal's stored users are rebuilt from the
                // database: every user the terminal holds is re-read and queued in a
                // UserImportClass created for that terminal's ID.
                foreach (TerminalMap ctrl in ctrlList)
                {
                    List<TerminalUserMap> tmlUserList = new List<TerminalUserMap>();
                    tmlUserList = TerminalClass.GetTerminalUserList(ctrl.TerminalID, error);
                    UserImportClass newUserImport = new UserImportClass(ctrl.TerminalID);

                    foreach (TerminalUserMap tmlUser in tmlUserList)
                    {
                        string user_ID = tmlUser.UserID;
                        // A user that cannot be read is reported and skipped, so the rest of the
                        // terminal's users are still queued.
                        UserMap dbUserList = UserClass.GetUserByUserID(user_ID, error);
                        if (dbUserList == null)
                        {
                            ucMessageBox.Show(MessageController.MessageType.Error, "Prepare DB sync (commit) - " + error.ErrorMessage);
                            AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Prepare DB sync (commit) - " + error.ErrorMessage);
                        }
                        else
                        {
                            // The database ID is replaced by the terminal's own uniqueID. If the
                            // card serial was just the old database ID as text, it follows the new
                            // ID: database ID 42 with CardSN "42" and uniqueID 7 becomes ID 7 with
                            // CardSN "7", while a CardSN of "9001" stays as it is.
                            int orgID = dbUserList.ID;

                            dbUserList.ID = tmlUser.uniqueID;
                            if (dbUserList.CardSN == orgID.ToString())
                            {
                                dbUserList.CardSN = dbUserList.ID.ToString();
                            }


                            // A failure to queue one user is reported, and the loop moves on to
                            // the next user.
                            newUserImport.AddUser(dbUserList, error);
                            if (!error.NoErrorStatus)
                            {
                                ucMessageBox.Show(MessageController.MessageType.Error, "Prepare DB sync(commit - add user) - " + error.ErrorMessage);
                                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Prepare DB sync(commit - add user) - " + error.ErrorMessage);
                            }
                        }
                    }

                    // A package is created only for terminals holding at least one user; a package
                    // failure stops the commit before the success message and before the staged
                    // lists are cleared.
                    if (tmlUserList.Count > 0)
                    {
                        AccessError pkgError = new AccessError();
                        newUserImport.CreateUserSQLUpdatePackage(pkgError);
                        if (!pkgError.NoErrorStatus)
                        {
                            ucMessageBox.Show(MessageController.MessageType.Error, "Prepare DB sync(commit - create package) - " + pkgError.ErrorMessage);
                            AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Prepare DB sync(commit - create package) - " + pkgError.ErrorMessage);
                            return;
                        }
                    }
                }
            }
            }

            // Reached once all updates and packages are done, even if individual users were
            // reported as missing or failed to queue above.
            this.ucMessageBox.Show(MessageController.MessageType.Success, msgUpdateSuccess);
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgUpdateSuccess);
            gvUser.DataBind();
            
            // The staged department and group lists are cleared only here, so they survive
            // refreshes until a commit succeeds.
            Session["UserDeptList"] = null;
            Session["UserGroupList"] = null;
            this.hdnValue.Value = "false";
        }

        #endregion

        /// <summary>
        /// Scans only the rows of the current grid page and stops at the first ticked one. With
        /// none ticked it shows and logs the localized warning and rebinds the grid before
        /// returning false.
        /// </summary>
        private bool ValidateUserSelected()
        {
            bool selected = false;
            for (int i = 0; i < this.gvUser.Rows.Count; i++)
            {
                GridViewRow gvRow = this.gvUser.Rows[i];
                bool isChecked = ((CheckBox)gvRow.FindControl("chkGridview")).Checked;
                if (isChecked)
                {
                    selected = true;
                    break;
                }
            }

            if (!selected)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, msgUserSelect);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgUserSelect); 
                this.gvUser.DataBind();
            }
            return selected;

        }

        /// <summary>
        /// Stages one flag change for every ticked row by editing the matching UserMap inside
        /// Session["UserList"] in place; since the grid binds to that same list, the pending value
        /// shows after the rebind below. A user missing from the list is added as a new UserMap
        /// with only UserID and the changed field set. Radio index 0 means "on" for every option.
        /// </summary>
        private void SetChangesStatus(STATUS_TYPE sta)
        {
            this.hdnValue.Value = "true";
            List<UserMap> userList = null;
            if (Session["UserList"] != null)
            {
                userList = (List<UserMap>)Session["UserList"];
            }
            else
            {
                userList = new List<UserMap>();
            }

            //pending user
            for (int i = 0; i < this.gvUser.Rows.Count; i++)
            {
                GridViewRow gvRow = this.gvUser.Rows[i];
                bool isChecked = ((CheckBox)gvRow.FindControl("chkGridview")).Checked;
                Label lblUserID = (Label)gvRow.FindControl("lblUserID");
                if (isChecked)
                {
                    UserMap user = null;
                    bool isFound = false;
                    // Linear search by UserID; with n listed users and k ticked rows this makes up
                    // to n×k comparisons.
                    foreach (UserMap map in userList)
                    {
                        if (map.UserID == lblUserID.Text)
                        {
                            user = map;
                            isFound = true;
                            break;
                        }
                    }

                    if (user == null)
                    {
                        user = new UserMap();
                    }
                    // Every case sets UserID first, so a newly created UserMap carries the row's
                    // ID.
                    switch (sta)
                    {
                        case STATUS_TYPE.FPLEVEL:
                            user.UserID = lblUserID.Text;
                            user.FPLevel = int.Parse(this.ddlFPSecurity.SelectedValue);
                            break;
                        case STATUS_TYPE.ACTIVE:
                            user.UserID = lblUserID.Text;
                            if (this.optUserActive.SelectedIndex == 0)
                            {
                                user.Active = true;
                            }
                            else
                            {
                                user.Active = false;
                            }
                            break;
                        // Turning fingerprint off also turns automatch off, and turning automatch
                        // on also turns fingerprint on, so these edits never leave automatch set
                        // without fingerprint; turning automatch off leaves UseFP unchanged.
                        case STATUS_TYPE.FINGERPRINT:
                            user.UserID = lblUserID.Text;
                            if (this.optFingerprint.SelectedIndex == 0)
                            {
                                user.UseFP = true;
                            }
                            else
                            {
                                user.UseFP = false;
                                user.AutoMatch = false;
                            }
                            break;
                        case STATUS_TYPE.AUTOMATCH:
                            user.UserID = lblUserID.Text;
                            if (this.optAutoMatch.SelectedIndex == 0)
                            {
                                user.AutoMatch = true;
                                user.UseFP = true;
                            }
                            else
                            {
                                user.AutoMatch = false;
                            }
                            break;
                        case STATUS_TYPE.PASSWORD:
                            user.UserID = lblUserID.Text;
                            if (this.optPassword.SelectedIndex == 0)
                            {
                                user.UsePass = true;
                            }
                            else
                            {
                                user.UsePass = false;
                            }
                            break;
                        case STATUS_TYPE.SMARTCARD:
                            user.UserID = lblUserID.Text;
                            if (this.optSmartCard.SelectedIndex == 0)
                            {
                                user.UseCard = true;
                            }
                            else
                            {
                                user.UseCard = false;
                            }
                            break;

                    }
                    // Only new objects need adding; found users were already changed in place
                    // inside the list.
                    if (!isFound)
                    {
                        userList.Add(user);
                    }

                }
            }

            // Written back so a list created above, when the session had none, reaches the
            // session.
            Session["UserList"] = userList;

            //save the checked items to viewstate
            ArrayList alUserID = new ArrayList();
            // The ticked IDs are captured before DataBind recreates the rows with unticked boxes,
            // then used to tick them again; ticks on "u1" and "u3" come back as long as both are
            // still on the current page.
            for (int i = 0; i < this.gvUser.Rows.Count; i++)
            {
                GridViewRow gvRow = this.gvUser.Rows[i];
                bool isChecked = ((CheckBox)gvRow.FindControl("chkGridview")).Checked;
                Label lblUserID = (Label)gvRow.FindControl("lblUserID");
                if (isChecked)
                {
                    alUserID.Add(lblUserID.Text);
                }
            }
            this.ViewState["CheckUser"] = alUserID;


            // The rebind shows the staged values, because the grid reads the updated session list.
            gvUser.DataBind();

            //put back the selected checkboxes to the gridview
            ArrayList checkedUserIDs = (ArrayList)this.ViewState["CheckUser"];
            for (int i = 0; i < this.gvUser.Rows.Count; i++)
            {
                GridViewRow gRow = this.gvUser.Rows[i];
                Label lbluserID = (Label)gRow.FindControl("lblUserID");
                for (int j = 0; j < checkedUserIDs.Count; j++)
                {
                    if (lbluserID.Text == checkedUserIDs[j].ToString())
                    {
                        CheckBox gvcheckbox = (CheckBox)gRow.Cells[0].FindControl("chkGridview");
                        gvcheckbox.Checked = true;
                    }
                }
            }

        }

        /// <summary>
        /// Stages the department chosen in ddlDepartment for every ticked row in
        /// Session["UserDeptList"], with the user as key and the chkReplaceDept state as value. A
        /// user staged again keeps one entry: its departments are cleared, the new one is added,
        /// and the entry is removed and re-added so the flag takes the current checkbox value.
        /// Example: user A staged with department 3 and replace off, then with 5 and replace on,
        /// ends as A with department 5 and true.
        /// </summary>
        private void SetChangesDept()
        {
            this.hdnValue.Value = "true";
            Dictionary<UserMap, bool> userList = null;
            if (Session["UserDeptList"] != null)
            {
                userList = (Dictionary<UserMap, bool>)Session["UserDeptList"];
            }
            else
            {
                userList = new Dictionary<UserMap, bool>();
            }


            //pending user
            for (int i = 0; i < this.gvUser.Rows.Count; i++)
            {
                GridViewRow gvRow = this.gvUser.Rows[i];
                bool isChecked = ((CheckBox)gvRow.FindControl("chkGridview")).Checked;
                Label lblUserID = (Label)gvRow.FindControl("lblUserID");
                if (isChecked)
                {
                    UserMap user = null;
                    bool isFound = false;
                    // The lookup scans by UserID rather than by key; the dictionary is changed
                    // only after this loop has broken out, so enumeration is not disturbed.
                    foreach (KeyValuePair<UserMap, bool> map in userList)
                    {
                        UserMap thisUser = map.Key;

                        if (thisUser.UserID == lblUserID.Text)
                        {
                            user = thisUser;
                            isFound = true;
                            break;
                        }
                    }

                    if (user == null)
                    {
                        user = new UserMap();
                    }

                    UserDeptMap deptMap = new UserDeptMap();
                    // The selected value is a department ID string written by LoadDepartment.
                    deptMap.DeptID = int.Parse(ddlDepartment.SelectedValue);
                    user.UserID = lblUserID.Text;

                    if (!isFound)
                    {
                        user.AddDept(deptMap);
                        userList.Add(user, chkReplaceDept.Checked);
                    }
                    else
                    {
                        user.RemoveAllDept();
                        user.AddDept(deptMap);
                        userList.Remove(user);
                        userList.Add(user, chkReplaceDept.Checked);
                    }
                }
            }

            Session["UserDeptList"] = userList;

            //save the checked items to viewstate
            ArrayList alUserID = new ArrayList();
            // Same capture, rebind and re-tick sequence as in SetChangesStatus, keeping the
            // selection visible after the grid is rebound.
            for (int i = 0; i < this.gvUser.Rows.Count; i++)
            {
                GridViewRow gvRow = this.gvUser.Rows[i];
                bool isChecked = ((CheckBox)gvRow.FindControl("chkGridview")).Checked;
                Label lblUserID = (Label)gvRow.FindControl("lblUserID");
                if (isChecked)
                {
                    alUserID.Add(lblUserID.Text);
                }
            }
            this.ViewState["CheckUser"] = alUserID;


            gvUser.DataBind();



            //put back the selected checkboxes to the gridview
            ArrayList checkedUserIDs = (ArrayList)this.ViewState["CheckUser"];
            for (int i = 0; i < this.gvUser.Rows.Count; i++)
            {
                GridViewRow gRow = this.gvUser.Rows[i];
                Label lbluserID = (Label)gRow.FindControl("lblUserID");
                for (int j = 0; j < checkedUserIDs.Count; j++)
                {
                    if (lbluserID.Text == checkedUserIDs[j].ToString())
                    {
                        CheckBox gvcheckbox = (CheckBox)gRow.Cells[0].FindControl("chkGridview");
                        gvcheckbox.Checked = true;
                    }
                }
            }

        }

        /// <summary>
        /// Group counterpart of SetChangesDept: the group from ddlAccessGroups and the
        /// chkReplaceAccessGroups state are staged in Session["UserGroupList"], one group per user,
        /// and staging the same user again replaces both the earlier group and the earlier flag.
        /// </summary>
        private void SetChangesGroup()
        {
            this.hdnValue.Value = "true";
            Dictionary<UserMap, bool> userList = null;
            if (Session["UserGroupList"] != null)
            {
                userList = (Dictionary<UserMap, bool>)Session["UserGroupList"];
            }
            else
            {
                userList = new Dictionary<UserMap, bool>();
            }


            //pending user
            for (int i = 0; i < this.gvUser.Rows.Count; i++)
            {
                GridViewRow gvRow = this.gvUser.Rows[i];
                bool isChecked = ((CheckBox)gvRow.FindControl("chkGridview")).Checked;
                Label lblUserID = (Label)gvRow.FindControl("lblUserID");
                if (isChecked)
                {
                    UserMap user = null;
                    bool isFound = false;
                    foreach (KeyValuePair<UserMap, bool> map in userList)
                    {
                        UserMap thisUser = map.Key;
                        if (thisUser.UserID == lblUserID.Text)
                        {
                            user = thisUser;
                            isFound = true;
                            break;
                        }
                    }

                    if (user == null)
                    {
                        user = new UserMap();
                    }

                    UserGroupMap groupMap = new UserGroupMap();
                    // ddlAccessGroups has no empty-valued entry, so the selected value is a group
                    // ID string from LoadGroup whenever the list has items.
                    groupMap.GroupID = int.Parse(this.ddlAccessGroups.SelectedValue);
                    user.UserID = lblUserID.Text;
                    if (!isFound)
                    {
                        user.AddGroup(groupMap);
                        userList.Add(user, this.chkReplaceAccessGroups.Checked);
                    }
                    else
                    {
                        user.RemoveAllGroup();
                        user.AddGroup(groupMap);
                        userList.Remove(user);
                        userList.Add(user, this.chkReplaceAccessGroups.Checked);
                    }


                }
            }

            Session["UserGroupList"] = userList;

            //save the checked items to viewstate
            ArrayList alUserID = new ArrayList();
            // Same capture, rebind and re-tick sequence as in the other SetChanges methods.
            for (int i = 0; i < this.gvUser.Rows.Count; i++)
            {
                GridViewRow gvRow = this.gvUser.Rows[i];
                bool isChecked = ((CheckBox)gvRow.FindControl("chkGridview")).Checked;
                Label lblUserID = (Label)gvRow.FindControl("lblUserID");
                if (isChecked)
                {
                    alUserID.Add(lblUserID.Text);
                }
            }
            this.ViewState["CheckUser"] = alUserID;


            gvUser.DataBind();



            //put back the selected checkboxes to the gridview
            ArrayList checkedUserIDs = (ArrayList)this.ViewState["CheckUser"];
            for (int i = 0; i < this.gvUser.Rows.Count; i++)
            {
                GridViewRow gRow = this.gvUser.Rows[i];
                Label lbluserID = (Label)gRow.FindControl("lblUserID");
                for (int j = 0; j < checkedUserIDs.Count; j++)
                {
                    if (lbluserID.Text == checkedUserIDs[j].ToString())
                    {
                        CheckBox gvcheckbox = (CheckBox)gRow.Cells[0].FindControl("chkGridview");
                        gvcheckbox.Checked = true;
                    }
                }
            }

        }


        /// <summary>
        /// Select method for the grid's data source. It returns the Session["UserList"] instance
        /// itself, sorted in place, or an empty list when the session holds none. The list already
        /// reflects the filters used when it was loaded in Page_Load or btnRefresh_Click. The sort
        /// column comes from the session value and the direction from pSortDirection.
        /// </summary>
        public List<UserMap> GetAllUserList(string pSortExpression,
                                                string pSortDirection,
                                                string pUserID,
                                                int? pDepartmentID, int? pGroupID,
                                                AccessError pError)
        {

            List<UserMap> dbUserList = new List<UserMap>();

            if (Session["UserList"] != null)
            {
                dbUserList = (List<UserMap>)Session["UserList"];

                string DBorderBy = "";

                if (Session["SortExpressionAndDirectionBulkUser"] == null)
                {
                    DBorderBy = "UserID";
                    Session["SortExpressionAndDirectionBulkUser"] = "UserID asc";
                }
                else
                {
                    string[] str = Session["SortExpressionAndDirectionBulkUser"].ToString().Trim().Split(' ');
                    DBorderBy = str[0];
                    string DBorderDir = str[1];
                }

                // Example: stored "UserID desc" with pSortDirection "desc" sorts ascending by
                // UserID, then reverses it; each call sorts again before reversing, so repeated
                // binds do not flip the order back and forth.
                if (pSortExpression != null && pSortDirection != null)
                {
                    dbUserList.Sort(new GenericComparer<UserMap>(DBorderBy));
                }

                if (pSortDirection != null && pSortDirection.ToLower() == "desc")
                {
                    dbUserList.Reverse();
                }

            }

            return dbUserList;
        }

        /// <summary>
        /// The whole page is rendered into a buffer first so Localize can rewrite the finished HTML
        /// before it reaches the response.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            StringBuilder html = new StringBuilder();
            StringWriter sw = new StringWriter(html);
            HtmlTextWriter htmlWriter = new HtmlTextWriter(sw);
            base.Render(htmlWriter);

            writer.Write(Localize(html.ToString()));
        }

        /// <summary>
        /// Replaces every "Localize(...)" token in the HTML with the one "msg" resource string,
        /// whatever text sits inside the parentheses. The pattern ends at the first closing
        /// parenthesis, so "Localize(a)b)" matches only "Localize(a)". Replace swaps every copy of
        /// a match at once, so later duplicate matches find nothing left to change.
        /// </summary>
        private string Localize(string html)
        {
            Regex regex = new Regex(@"Localize\(([^\))]*)\)", RegexOptions.Compiled | RegexOptions.Singleline);
            MatchCollection matches = regex.Matches(html);
            foreach (Match match in matches)
            {
                html = html.Replace(match.Value, this.GetLocalResourceObject("msg").ToString());
            }
            return html;
        }


        /// <summary>
        /// Called at the start of every Page_Load, so the message fields below are filled before
        /// any button handler reads them.
        /// </summary>
        private void LoadLangStrings()
        {
            this.TextBoxWatermarkExtender3.WatermarkText = this.GetLocalResourceObject("TextBoxWatermarkExtender3").ToString();

            msgNoChange = this.GetLocalResourceObject("msgNoChange").ToString();
            msgUpdateSuccess = this.GetLocalResourceObject("msgUpdateSuccess").ToString();
            msgUserSelect = this.GetLocalResourceObject("msgUserSelect").ToString();

        }


        /// <summary>
        /// Localized message texts; a new page instance is created for each request, so they start
        /// null and are filled by LoadLangStrings.
        /// </summary>
        string msgNoChange = null;
        string msgUpdateSuccess = null;
        string msgUserSelect = null;
    }
}
