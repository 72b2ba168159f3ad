/*
 * Runs a web page that edits which users are assigned to one terminal and then writes that
 * assignment to the database sync tables. Picking a terminal loads its users into
 * Session["TerminalUserList"]. Add and Remove change only that session list, and the user search
 * grid hides users already in it. Commit checks the terminal's user limit, replaces the terminal's
 * sync rows with the session list, then builds a sync package from the users read back. Sort state
 * lives in two session strings and the commit lock in ViewState["EnabledCommit"]. A terminal must
 * be chosen before Add, Remove or Commit, because each of them refuses to run while the session
 * list is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Collections;
using ObraTra.Account;
using AccessManagerCore;
using System.Data;
using System.Data.OleDb;


namespace ObraTra.BelsaNixAccessManager
{
    /// <summary>
    /// Handlers share state only through Session, ViewState and the _error field, so each postback
    /// rebuilds its view from those.
    /// </summary>
    public class frmAddUserToTerminal : System.Web.UI.Page
    {
        /// <summary>
        /// objDataSourceUser_Selecting replaces this instance before each select and passes it as
        /// pError, and objDataSourceUser_Selected reads it afterwards. Both events must therefore
        /// run on the same page instance within one request.
        /// </summary>
        private AccessError _error = new AccessError();

        //Message
        private string msgAddSessionNull;
        /// <summary>
        /// These message fields stay null until LoadLangStrings fills them from the page's local
        /// resources at the start of every Page_Load.
        /// </summary>
        private string msgButtonClickSessionNull;
        private string msgRemoveSessionNull;
        private string msgSelectUserAdd;
        private string msgSelectUserRemove;
        private string msgTerminal;
        private string msgUpdateSuccess;
        /// <summary>
        /// This literal is overwritten by the resource value in LoadLangStrings before Page_Load
        /// can show it.
        /// </summary>
        private string msgAutoSyncEnable = "When auto sync is enabled - add/remove terminal users is disallowed.";
        /// <summary>
        /// LoadLangStrings never overwrites this field, so btnCommit_Click shows this literal text
        /// when the user limit is exceeded.
        /// </summary>
        private string msgTerminalUser = "The number of users for the terminal exceed.";

        //Controls
        protected Localize Localize13;
        /// <summary>
        /// Page_Load hides this box on every request, so a message stays visible only for the
        /// request that raised it.
        /// </summary>
        protected MessageController ucMessageBox;
        protected Localize Localize1;
        protected Label lblLastName;
        protected TextBox txtLastName;
        protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected Label lblFirstName;
        protected TextBox txtFirstName;
        protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender2;
        protected Label lblUserID;
        protected TextBox txtUserID;
        protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender3;
        protected Label lblDepartment;
        protected DropDownList ddlDepartment;
        protected Label lblGroup;
        protected DropDownList ddlGroup;
        protected Button btnSearch;
        protected HtmlGenericControl GridViewDIVUser;
        protected GridView gvUser;
        protected ObjectDataSource objDataSourceUser;
        protected Localize Localize2;
        protected Button btnAddUser;
        protected Button btnRemoveUser;
        protected Localize Localize3;
        protected Label lblTerminal;
        protected DropDownList ddlTerminalList;
        protected RequiredFieldValidator terminalRequired;
        protected HtmlGenericControl divGvTerminalUser;
        protected GridView gvTerminalUser;
        protected ObjectDataSource objDataSourceTerminalUser;
        protected Localize Localize4;
        protected Label lblCommitTerminal;
        protected Panel Panel1;
        protected Label lblDBSync;
        protected Button btnCommit;

        /// <summary>
        /// Runs before any control event handler, so the message strings and the hidden message box
        /// are ready when a handler needs them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Clears any message left over from the previous request.
            ucMessageBox.Visible = false;

            // Must run on postbacks too, because the message fields are not kept between requests.
            LoadLangStrings();

            // Dropdown items are added only on the first request and are carried across postbacks
            // by view state, so adding them again would duplicate them.
            if (!Page.IsPostBack)
            {
                //Clear sestion TerminalUserList
                Session["TerminalUserList"] = null;
                LoadTerminal();

                //Group
                LoadGroup();

                //Department
                LoadDepartment();

                AccessError aerror = new AccessError();
                // The returned flag is only trusted when aerror reports no error.
                bool isAutoSync = ControlClass.GetAutoSync(aerror);
                if (aerror.NoErrorStatus == false)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "GetAutoSync(frmAddUserToTerminal), " + aerror.ErrorMessage);

                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "GetAutoSync(frmAddUserToTerminal), " + aerror.ErrorMessage);

                    // Returning here leaves the four buttons in whatever state the page markup
                    // gives them.
                    return;
                }

                // With auto sync on, every editing button is disabled. The ViewState flag stops
                // ddlTerminalList_SelectedIndexChanged from turning Commit back on later.
                if (isAutoSync == true)
                {
                    btnAddUser.Enabled = false;
                    btnRemoveUser.Enabled = false;
                    btnSearch.Enabled = false;
                    btnCommit.Enabled = false;

                    this.ViewState["EnabledCommit"] = false;

                    this.ucMessageBox.Show(MessageController.MessageType.Warning, msgAutoSyncEnable);
                }
                else
                    btnCommit.Enabled = false;
            }
        }

        /// <summary>
        /// Reads DepartmentID from the first row of the first table in the session's UserPermission
        /// DataSet. It returns -1 when that session entry is missing, when the DataSet has no
        /// tables, when the stored text is "-1", or when the text is not an integer. For example,
        /// "12" returns 12 and "abc" returns -1. Callers treat -1 as "show every department" and
        /// any other value as "restrict to that department".
        /// </summary>
        private int GetDepartmentID()
        {
            int departmentID = -1;

            if (Session["UserPermission"] != null)
            {
                DataSet userPermission = (DataSet)Session["UserPermission"];

                if (userPermission.Tables.Count > 0 && userPermission.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1")
                {
                    if (!int.TryParse(userPermission.Tables[0].Rows[0]["DepartmentID"].ToString(), out departmentID))
                        departmentID = -1;
                }
            }

            return departmentID;
        }

        /// <summary>
        /// Fills ddlDepartment. For the unrestricted case it adds an "All" entry with an empty
        /// value followed by every department sorted by name. Otherwise it adds only the department
        /// returned by GetDepartmentID.
        /// </summary>
        private void LoadDepartment()
        {
            AccessError errorBack;

            if (GetDepartmentID() == -1)
            {
                errorBack = new AccessError();
                List<DepartmentMap> departments = DepartmentClass.GetAllDepartment("DepartmentName", "asc", errorBack);

                if (!errorBack.NoErrorStatus)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmAddUserToTerminal), " + errorBack.ErrorMessage);

                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadDepartment(frmAddUserToTerminal), " + errorBack.ErrorMessage);
                }

                IEnumerator<DepartmentMap> e = departments.GetEnumerator();

                // The empty value is what objDataSourceUser_Selecting turns into a null
                // pDepartmentID, so choosing "All" applies no department filter.
                ddlDepartment.Items.Add(new ListItem(GetLocalResourceObject("ListItemAll").ToString(), ""));

                while (e.MoveNext())
                {
                    DepartmentMap department = e.Current;
                    ddlDepartment.Items.Add(new ListItem(department.DepartmentName.ToString(), department.DepartmentID.ToString()));
                }
            }
            else
            {
                errorBack = new AccessError();
                DepartmentMap department = DepartmentClass.GetDepartment(GetDepartmentID(), errorBack);

                if (!errorBack.NoErrorStatus)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmAddUserToTerminal), " + errorBack.ErrorMessage);

                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadDepartment(frmAddUserToTerminal), " + errorBack.ErrorMessage);
                }

                // The list holds one item, so every search sends this department's ID as the
                // filter.
                ddlDepartment.Items.Add(new ListItem(department.DepartmentName.ToString(), department.DepartmentID.ToString()));
            }
        }

        /// <summary>
        /// Fills ddlGroup with an "All" entry with an empty value, then groups sorted by name. It
        /// loads every group when unrestricted, or only the groups of the user's department
        /// otherwise.
        /// </summary>
        private void LoadGroup()
        {
            AccessError errorBack;

            if (GetDepartmentID() == -1)
            {
                errorBack = new AccessError();
                List<GroupMap> groups = GroupClass.GetAllGroups("GroupName", "asc", errorBack);

                if (!errorBack.NoErrorStatus)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadGroup(frmAddUserToTerminal), " + errorBack.ErrorMessage);

                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadGroup(frmAddUserToTerminal), " + errorBack.ErrorMessage);
                }

                IEnumerator<GroupMap> e = groups.GetEnumerator();

                ddlGroup.Items.Add(new ListItem(GetLocalResourceObject("ListItemAll").ToString(), ""));

                while (e.MoveNext())
                {
                    GroupMap group = e.Current;
                    // Each entry's text is the department name and group name joined by " / ", for
                    // example "Sales / Night", and its value is the GroupID.
                    ddlGroup.Items.Add(new ListItem(group.DepartmentMap.DepartmentName + " / " + group.GroupName.ToString(), group.GroupID.ToString()));
                }
            }
            else
            {
                errorBack = new AccessError();
                List<GroupMap> groups = GroupClass.GetAllGroupsByDeptID(GetDepartmentID(), "GroupName", "asc", errorBack);

                if (!errorBack.NoErrorStatus)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadGroup(frmAddUserToTerminal), " + errorBack.ErrorMessage);

                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadGroup(frmAddUserToTerminal), " + errorBack.ErrorMessage);
                }

                IEnumerator<GroupMap> e = groups.GetEnumerator();

                ddlGroup.Items.Add(new ListItem(GetLocalResourceObject("ListItemAll").ToString(), ""));

                while (e.MoveNext())
                {
                    GroupMap group = e.Current;
                    ddlGroup.Items.Add(new ListItem(group.DepartmentMap.DepartmentName + " / " + group.GroupName.ToString(), group.GroupID.ToString()));
                }
            }
        }

        /// <summary>
        /// Sorting for gvUser is tracked in Session["SortExpressionAndDirection1"] as
        /// "&lt;expression&gt; &lt;direction&gt;". Clicking the same column flips the direction,
        /// for example "UserID asc" becomes "UserID desc". Clicking a different column, such as
        /// LastName, starts at "LastName asc".
        /// </summary>
        protected void gvUser_Sorting(object sender, GridViewSortEventArgs e)
        {
            // objDataSourceUser_Selecting later writes pSortExpression from the session string, so
            // that string is what the select actually uses.
            this.objDataSourceUser.SelectParameters[0].DefaultValue = e.SortExpression;

            if (Session["SortExpressionAndDirection1"] == null)
            {
                Session["SortExpressionAndDirection1"] = "UserID asc";
            }
            
            // The string is split on single spaces, so a sort expression containing a space would
            // shift the direction into the wrong slot.
            string[] sortArray = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');

            if (e.SortExpression == sortArray[0])
            {
                if (sortArray[1] == "asc")
                    Session["SortExpressionAndDirection1"] = e.SortExpression + " desc";
                else
                    Session["SortExpressionAndDirection1"] = e.SortExpression + " asc";
            }
            else
            {
                Session["SortExpressionAndDirection1"] = e.SortExpression + " asc";
            }

            this.gvUser.DataBind();
            // Cancelling stops the GridView's built-in sort. The DataBind above already
            // re-selected using the session string.
            e.Cancel = true;
        }

        /// <summary>
        /// Hides the second column of every non-pager row with CSS display:none. The cell is still
        /// rendered, so the controls inside it remain part of the page.
        /// </summary>
        protected void gvUser_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
                e.Row.Cells[1].Style.Add("display", "none");
        }

        /// <summary>
        /// Builds the search parameters for the user query. Sort values come from the session
        /// string, which defaults to "UserID asc". Each empty textbox or dropdown value becomes
        /// null, so that field is not used as a filter.
        /// </summary>
        protected void objDataSourceUser_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            if (Session["SortExpressionAndDirection1"] == null)
            {
                e.InputParameters["pSortExpression"] = "UserID";
                e.InputParameters["pSortDirection"] = "asc";

                Session["SortExpressionAndDirection1"] = e.InputParameters["pSortExpression"] + " " + e.InputParameters["pSortDirection"];
            }
            else
            {
                string[] sortArray = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');
                e.InputParameters["pSortExpression"] = sortArray[0];
                e.InputParameters["pSortDirection"] = sortArray[1];
            }

            if (this.txtUserID.Text == "")
                e.InputParameters["pUserID"] = null;
            else
                e.InputParameters["pUserID"] = this.txtUserID.Text;

            if (this.txtLastName.Text == "")
                e.InputParameters["pLastName"] = null;
            else
                e.InputParameters["pLastName"] = this.txtLastName.Text;

            if (this.txtFirstName.Text == "")
                e.InputParameters["pFirstName"] = null;
            else
                e.InputParameters["pFirstName"] = this.txtFirstName.Text;

            // Non-empty values come from LoadDepartment's own items, which are department IDs, so
            // the parse expects an integer.
            if (this.ddlDepartment.SelectedValue == "")
                e.InputParameters["pDepartmentID"] = null;
            else
                e.InputParameters["pDepartmentID"] = int.Parse(this.ddlDepartment.SelectedValue);

            if (this.ddlGroup.SelectedValue == "")
                e.InputParameters["pGroupID"] = null;
            else
                e.InputParameters["pGroupID"] = int.Parse(this.ddlGroup.SelectedValue);

            // A new error object is created for every select, so a failure from an earlier search
            // cannot leak into this one.
            this._error = new AccessError();
            e.InputParameters["pError"] = this._error;
        }

        /// <summary>
        /// Runs after the user query returns. On error it shows and logs the message. Otherwise,
        /// when a terminal is selected, it removes from the result every user already listed in
        /// gvTerminalUser, so the search grid offers only users not yet on the terminal.
        /// </summary>
        protected void objDataSourceUser_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (_error.NoErrorStatus == false)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);

                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);

                return;
            }

            if (this.ddlTerminalList.SelectedValue != "")
            {
                // ReturnValue is the same list the grid will bind, so removing items from it in
                // place changes the rows gvUser shows.
                List<UserMap> lstUsers = (List<UserMap>)e.ReturnValue;

                //remove those users that are already in terminal
                ArrayList al = new ArrayList();
                GridViewRow gvr;
                Label lblID;

                foreach (UserMap umap in lstUsers)
                {
                    // Compares against the rows gvTerminalUser holds at this moment. That is why
                    // callers bind gvTerminalUser before gvUser. The UserID match is exact and
                    // case-sensitive.
                    for (int j = 0; j < gvTerminalUser.Rows.Count; j++)
                    {
                        gvr = gvTerminalUser.Rows[j];
                        lblID = (Label)gvr.FindControl("lblUserID");

                        if (umap.UserID == lblID.Text)
                        {
                            al.Add(umap);
                            break;
                        }
                    }
                }

                IEnumerator ie = al.GetEnumerator();
                while (ie.MoveNext())
                {
                    lstUsers.Remove((UserMap)ie.Current);
                }
            }
        }

        /// <summary>
        /// Header checkbox handler for gvUser: checking it checks every row's chkGridview, and
        /// unchecking it clears them all. It affects only the rows currently in the grid.
        /// </summary>
        protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbox;

            //locate header - a check box for selecting every row
            CheckBox cboxSelectAll = (CheckBox)gvUser.HeaderRow.FindControl("chkSelectAll");
            if (cboxSelectAll.Checked)
            {
                //check all check box of rows
                foreach (GridViewRow gvr in gvUser.Rows)
                {
                    cbox = (CheckBox)gvr.Cells[0].FindControl("chkGridview");
                    // The sender is the header box, so this copies its checked state to each row.
                    cbox.Checked = ((CheckBox)sender).Checked;
                }
            }
            else
            {
                foreach (GridViewRow gvr in gvUser.Rows)
                {
                    cbox = (CheckBox)gvr.Cells[0].FindControl("chkGridview");
                    cbox.Checked = false;
                }
            }
        }

        /// <summary>
        /// Fills ddlTerminalList with a "Select" entry with an empty value, followed by terminals
        /// whose text and value are both the TerminalID. It lists all terminals sorted by ID when
        /// unrestricted, or the department's terminals sorted by name otherwise.
        /// </summary>
        private void LoadTerminal()
        {
            AccessError errorBack = new AccessError();
            List<TerminalMap> terminals;

            if (GetDepartmentID() == -1)
            {
                terminals = TerminalClass.GetAllTerminals("TerminalID", "asc", errorBack);

                if (errorBack.NoErrorStatus == false)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "GetAllTerminals(frmAddUserToTerminal), " + errorBack.ErrorMessage);

                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "GetAllTerminals(frmAddUserToTerminal), " + errorBack.ErrorMessage);
                    // On error the method returns before the "Select" entry is added, so the
                    // dropdown stays empty.
                    return;
                }

                this.ddlTerminalList.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
                foreach (TerminalMap tmap in terminals)
                {
                    this.ddlTerminalList.Items.Add(new ListItem(tmap.TerminalID, tmap.TerminalID));
                }

            }
            else
            {
                errorBack = new AccessError();
                terminals = TerminalClass.GetTerminalsByDeptID(GetDepartmentID(), "TerminalName", "asc", errorBack);

                if (errorBack.NoErrorStatus == false)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "GetAllTerminals(frmAddUserToTerminal), " + errorBack.ErrorMessage);

                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "GetAllTerminals(frmAddUserToTerminal), " + errorBack.ErrorMessage);
                    return;
                }

                this.ddlTerminalList.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
                foreach (TerminalMap tmap in terminals)
                {
                    this.ddlTerminalList.Items.Add(new ListItem(tmap.TerminalID, tmap.TerminalID));
                }
            }
            
        }

        /// <summary>
        /// Returns the session terminal-user list sorted by the expression stored in
        /// Session["SortExpressionAndDirection2"], or an empty list when no terminal list is
        /// loaded. The sort happens in place, so the order of the session list itself changes as
        /// well.
        /// </summary>
        public List<TerminalUserMap> GetTerminalUser()
        {
            List<TerminalUserMap> lstTerminalUser = new List<TerminalUserMap>();

            if (Session["TerminalUserList"] != null)
            {
                lstTerminalUser = (List<TerminalUserMap>)Session["TerminalUserList"];

                //sort list
                string se = "";
                string sd = "";

                // On first use this also stores the default "UserID asc", so the sorting handler
                // finds a value to toggle.
                if (Session["SortExpressionAndDirection2"] == null)
                {
                    se = "UserID";
                    sd = "asc";

                    Session["SortExpressionAndDirection2"] = "UserID asc";
                }
                else
                {
                    string[] sortArray = Session["SortExpressionAndDirection2"].ToString().Trim().Split(' ');

                    se = sortArray[0];
                    sd = sortArray[1];
                }

                // Descending order is produced by sorting ascending with the comparer and then
                // reversing. For example, "LastName desc" sorts by LastName and then reverses the
                // list.
                lstTerminalUser.Sort(new GenericComparer<TerminalUserMap>(se));

                if (sd.ToLower() == "desc")
                    lstTerminalUser.Reverse();
            }

            return lstTerminalUser;
        }

        /// <summary>
        /// Works the same way as gvUser_Sorting but on the session key for the terminal grid, which
        /// GetTerminalUser reads when sorting.
        /// </summary>
        protected void gvTerminalUser_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (Session["SortExpressionAndDirection2"] == null)
            {
                Session["SortExpressionAndDirection2"] = "UserID asc";
            }

            string[] sortArray = Session["SortExpressionAndDirection2"].ToString().Trim().Split(' ');

            if (e.SortExpression == sortArray[0])
            {
                if (sortArray[1] == "asc")
                    Session["SortExpressionAndDirection2"] = e.SortExpression + " desc";
                else
                    Session["SortExpressionAndDirection2"] = e.SortExpression + " asc";
            }
            else
            {
                Session["SortExpressionAndDirection2"] = e.SortExpression + " asc";
            }

            this.gvTerminalUser.DataBind();
            e.Cancel = true;
        }

        /// <summary>
        /// Loads the chosen terminal's users from the database into Session["TerminalUserList"],
        /// ordered by UserID. It stores null when the placeholder is chosen or when the load fails,
        /// which makes Add, Remove and Commit refuse to run. It then rebinds both grids and sets
        /// the state of the Commit button.
        /// </summary>
        protected void ddlTerminalList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlTerminalList.SelectedValue != "")
            {
                AccessError errorBack = new AccessError();
                List<TerminalUserMap> lstTerminalUser = TerminalClass.GetAllTerminalUserListByTerminalID("UserID", "asc", this.ddlTerminalList.SelectedValue, errorBack);
                if (errorBack.NoErrorStatus == false)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "GetAllTerminalUserListByTerminalID(frmAddUserToTerminal), " + errorBack.ErrorMessage);

                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "GetAllTerminalUserListByTerminalID(frmAddUserToTerminal), " + errorBack.ErrorMessage);
                    lstTerminalUser = null;
                }
                Session["TerminalUserList"] = lstTerminalUser;
            }
            else
            {
                Session["TerminalUserList"] = null;
            }

            // The terminal grid is bound first so that objDataSourceUser_Selected filters search
            // results against the newly loaded terminal users.
            this.gvTerminalUser.DataBind();
            this.gvUser.DataBind();
            // For a DropDownList, Text returns the selected value, so the label shows the
            // TerminalID, or an empty string for the placeholder.
            this.lblCommitTerminal.Text = this.ddlTerminalList.Text;

            if (lblCommitTerminal.Text == "")
            {
                this.btnCommit.Enabled = false;
            }
            else
            {
                // A stored "false" keeps Commit disabled. A stored value other than "false" leaves
                // the button as it was. No stored value enables it.
                if (this.ViewState["EnabledCommit"] != null)
                {
                    if (this.ViewState["EnabledCommit"].ToString().ToLower() == "false")
                    {
                        this.btnCommit.Enabled = false;
                    }
                }
                else
                {
                    this.btnCommit.Enabled = true;
                }
            }
        }
        
        /// <summary>
        /// Checks that at least one gvUser row is ticked, stopping at the first ticked row. If none
        /// is ticked it shows and logs msgSelectUserAdd instead of calling AddUsers.
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            bool isSelect = false;

            for (int i = 0; i < gvUser.Rows.Count; i++)
            {
                GridViewRow gvr = gvUser.Rows[i];

                bool isChecked = ((System.Web.UI.WebControls.CheckBox)gvr.FindControl("chkGridview")).Checked;
                if (isChecked == true)
                {
                    isSelect = true;
                    break;
                }
            }

            if (isSelect == false)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, this.msgSelectUserAdd);

                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, this.msgSelectUserAdd);

                return;
            }

            AddUsers();
        }

        /// <summary>
        /// Adds each ticked user from gvUser to the session list unless a row with the same UserID
        /// is already there. Nothing reaches the database until Commit.
        /// </summary>
        private void AddUsers()
        {
            if (Session["TerminalUserList"] == null)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, msgAddSessionNull);

                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgAddSessionNull);

                return;
            }

            List<TerminalUserMap> lstTerminalUser = new List<TerminalUserMap>();
            // This is the same list object stored in session, so the Add calls below change the
            // session list directly.
            lstTerminalUser = (List<TerminalUserMap>)Session["TerminalUserList"];

            for (int i = 0; i < gvUser.Rows.Count; i++)
            {
                GridViewRow gvr = gvUser.Rows[i];

                bool isChecked = ((System.Web.UI.WebControls.CheckBox)gvr.FindControl("chkGridview")).Checked;
                Label lblUserID = (Label)gvr.FindControl("lblUserID");

                if (isChecked == true)
                {
                    TerminalUserMap searchResult = lstTerminalUser.Find(umap => umap.UserID == lblUserID.Text);

                    if (searchResult == null)
                    {
                        // New entries get the selected terminal, the user ID and an ID of -1.
                        // btnCommit_Click uses that ID only when no access UID is found for the
                        // user.
                        TerminalUserMap newTerminalUser = new TerminalUserMap(this.ddlTerminalList.SelectedValue, lblUserID.Text, -1);
                        lstTerminalUser.Add(newTerminalUser);
                    }
                }
            } // end for loop of gvUser

            Session["TerminalUserList"] = lstTerminalUser;
            // Rebinding the terminal grid first makes the newly added users drop out of the search
            // results when gvUser rebinds.
            this.gvTerminalUser.DataBind();
            this.gvUser.DataBind();

        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            this.gvUser.DataBind();
        }

        /// <summary>
        /// Checks that at least one gvTerminalUser row is ticked. If none is ticked it shows and
        /// logs msgSelectUserRemove instead of calling RemoveUsers.
        /// </summary>
        protected void btnRemoveUser_Click(object sender, EventArgs e)
        {
            bool isSelect = false;

            for (int i = 0; i < gvTerminalUser.Rows.Count; i++)
            {
                GridViewRow gvr = gvTerminalUser.Rows[i];

                bool isChecked = ((System.Web.UI.WebControls.CheckBox)gvr.FindControl("chkGridview")).Checked;
                if (isChecked == true)
                {
                    isSelect = true;
                    break;
                }
            }

            if (isSelect == false)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, this.msgSelectUserRemove);

                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, this.msgSelectUserRemove);

                return;
            }

            RemoveUsers();
        }

        /// <summary>
        /// Removes each ticked terminal-grid user from the session list. Only the first entry
        /// matching the UserID is removed for each ticked row.
        /// </summary>
        private void RemoveUsers()
        {
            if (Session["TerminalUserList"] == null)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, msgRemoveSessionNull);

                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgRemoveSessionNull);

                return;
            }

            List<TerminalUserMap> lstTerminalUser = new List<TerminalUserMap>();
            lstTerminalUser = (List<TerminalUserMap>)Session["TerminalUserList"];

            for (int i = 0; i < gvTerminalUser.Rows.Count; i++)
            {
                GridViewRow gvr = gvTerminalUser.Rows[i];

                bool isChecked = ((System.Web.UI.WebControls.CheckBox)gvr.FindControl("chkGridview")).Checked;
                Label lblUserID = (Label)gvr.FindControl("lblUserID");

                if (isChecked == true)
                {
                    TerminalUserMap searchResult = lstTerminalUser.Find(umap => umap.UserID == lblUserID.Text);

                    if (searchResult != null)
                        lstTerminalUser.Remove(searchResult);
                }
            } // end for loop of gvTerminalUser

            Session["TerminalUserList"] = lstTerminalUser;
            // Rebinding in this order makes removed users show up again in the search results.
            this.gvTerminalUser.DataBind();
            this.gvUser.DataBind();
        }

        /// <summary>
        /// Header checkbox handler for the terminal grid. Checking it checks every row except user
        /// A999, whose box is always cleared. Unchecking it clears every row.
        /// </summary>
        protected void chkSelectAllTerminal_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbox;

            //locate header - a check box for selecting every row
            CheckBox cboxSelectAll = (CheckBox)gvTerminalUser.HeaderRow.FindControl("chkSelectAll");
            if (cboxSelectAll.Checked)
            {
                //check all check box of rows
                foreach (GridViewRow gvr in gvTerminalUser.Rows)
                {
                    Label lblUserID = (Label)gvr.FindControl("lblUserID");
                    cbox = (CheckBox)gvr.Cells[0].FindControl("chkGridview");

                    string theSpecialUser = lblUserID.Text.ToUpper();
                    // The ID is upper-cased first, so "a999" is skipped as well.
                    if (theSpecialUser == "A999")
                    { cbox.Checked = false; }
                    else
                    { cbox.Checked = ((CheckBox)sender).Checked; }
                }
            }
            else
            {
                foreach (GridViewRow gvr in gvTerminalUser.Rows)
                {
                    cbox = (CheckBox)gvr.Cells[0].FindControl("chkGridview");
                    cbox.Checked = false;
                }
            }
        }

        /// <summary>
        /// Hides the row checkbox for user ID A999, compared case-insensitively, so that user
        /// cannot be ticked in the search grid.
        /// </summary>
        protected void gvUser_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblUserID = (Label)e.Row.FindControl("lblUserID");
                CheckBox cb = (CheckBox)e.Row.FindControl("chkGridview");

                //remove the special user from list
                if (lblUserID.Text.ToLower() == "a999" && cb != null)
                {
                    cb.Visible = false;
                }
            }
        }

        /// <summary>
        /// Does the same for the terminal grid. Together with chkSelectAllTerminal_CheckedChanged,
        /// this means user A999 cannot be chosen for removal through the page.
        /// </summary>
        protected void gvTerminalUser_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblUserID = (Label)e.Row.FindControl("lblUserID");
                CheckBox cb = (CheckBox)e.Row.FindControl("chkGridview");

                //remove the special user from list
                if (lblUserID.Text.ToLower() == "a999" && cb != null)
                {
                    cb.Visible = false;
                }
            }
        }

        /// <summary>
        /// Writes the session list to the database. It checks the list against the terminal's
        /// MaxUser, deletes the terminal's existing sync rows, and adds one row per listed user. It
        /// then reads the rows back, re-keys each user with its row's uniqueID, and builds the sync
        /// package. Most failures show and log a message and stop. A user lookup or add failure
        /// inside the read-back loop is reported and the loop moves on to the next user.
        /// </summary>
        protected void btnCommit_Click(object sender, EventArgs e)
        {
            bool isSuccess = true;

            if (Session["TerminalUserList"] == null)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, msgButtonClickSessionNull);

                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgButtonClickSessionNull);
                return;
            }

            List<TerminalUserMap> lstTerminalUser = new List<TerminalUserMap>();
            lstTerminalUser = (List<TerminalUserMap>)Session["TerminalUserList"];

            //check number of users limitation
            string terminalID = this.ddlTerminalList.SelectedValue;
            AccessError errorBack = new AccessError();
            TerminalMap tmap = new TerminalMap();
            tmap = TerminalClass.GetTerminalByTerminalID(terminalID, errorBack);

            if (errorBack.NoErrorStatus == false)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, errorBack.ErrorMessage);

                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, errorBack.ErrorMessage);
                return;
            }

            int maxUsers = tmap.MaxUser;
            // The check is strictly greater than, so a list exactly at the limit passes. With
            // MaxUser 50, 50 users commit and 51 are rejected.
            if (lstTerminalUser.Count > maxUsers)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, this.msgTerminalUser);

                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgTerminalUser);
                return;
            }

            if (isSuccess == true)
            {
                AccessError errorback;

                //---> start first compare db
                errorback = new AccessError();
                List<TerminalUserMap> dbUsersList = new List<TerminalUserMap>();
                errorBack = new AccessError();
                TerminalClass.GetTerminalUserList(terminalID, errorBack); //db users list

                //need to delete db users for first time to handle the new row table ID (for unique id need for SP)
                TerminalClass.DeleteAllTerminalUserDBSync(this.ddlTerminalList.SelectedValue, errorback);
                if (errorback.NoErrorStatus == false)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, errorback.ErrorMessage);

                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, errorback.ErrorMessage);
                    return;
                }

                foreach (TerminalUserMap terminalUser in lstTerminalUser)
                {
                    errorback = new AccessError();
                    int uid = -1;
                    // A UID of 1 or more is used as the user's ID. Otherwise the entry's own ID is
                    // used, which is -1 for users added through AddUsers.
                    uid = TerminalClass.GetExistingAccessUserUid(terminalUser.UserID, errorback); //user id for user
                    if (uid >= 1) //just in case..
                    {
                        TerminalClass.AddTerminalUserDBSync(terminalUser.UserID, terminalID, uid, errorback);
                    }
                    else
                    {
                        TerminalClass.AddTerminalUserDBSync(terminalUser.UserID, terminalID, terminalUser.ID, errorback);
                    }

                    if (errorback.NoErrorStatus == false)
                    {
                        this.ucMessageBox.Show(MessageController.MessageType.Error, errorback.ErrorMessage);

                        AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, errorback.ErrorMessage);
                        return;
                    }
                }

                //need to setup db users list ID for user datalist
                UserImportClass dbsyncfromDB = new UserImportClass(this.ddlTerminalList.SelectedValue, true);
                List<TerminalUserMap> newTerminalUserList = new List<TerminalUserMap>();
                errorback = new AccessError();
                // This reads the rows just written, whose uniqueID values are used to re-key each
                // user below.
                newTerminalUserList = TerminalClass.GetTerminalUserList(this.ddlTerminalList.SelectedValue, errorback);

                foreach (TerminalUserMap newTerminalUser in newTerminalUserList)
                {
                    string userid = newTerminalUser.UserID;

                    errorback = new AccessError();
                    UserMap theUser = UserClass.GetUserByUserID(userid, errorback);

                    // An unknown user is reported and skipped, and the loop continues with the
                    // next row.
                    if (theUser == null)
                    {
                        this.ucMessageBox.Show(MessageController.MessageType.Error, "Prepare DB sync (commit) - "  + errorback.ErrorMessage);

                        AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Prepare DB sync (commit) - " + errorback.ErrorMessage);
                    }
                    else
                    {
                        // The user's ID is replaced by the row's uniqueID. The card serial is
                        // replaced too when it was simply the old ID as text. For example, ID 17
                        // with CardSN "17" and uniqueID 203 becomes ID 203 and CardSN "203". A
                        // CardSN of "9001" would stay unchanged.
                        int id = theUser.ID;
                        theUser.ID = newTerminalUser.uniqueID;
                        if (theUser.CardSN == id.ToString()) { theUser.CardSN = theUser.ID.ToString(); }

                        errorback = new AccessError();
                        dbsyncfromDB.AddUser(theUser, errorback);

                        if (errorback.NoErrorStatus == false)
                        {
                            this.ucMessageBox.Show(MessageController.MessageType.Error, "Prepare DB sync(commit - add user) - " + errorback.ErrorMessage);

                            AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Prepare DB sync(commit - add user) - " + errorback.ErrorMessage);
                        }

                    }
                }

                //now execute dbsync package
                AccessError setdbsyncPackage = new AccessError();
                // Builds the package from every user passed to AddUser above. A failure here stops
                // before the success message.
                dbsyncfromDB.CreateUserSQLPackage(setdbsyncPackage);
                if (setdbsyncPackage.NoErrorStatus == false)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "Prepare DB sync(commit - create package) - " + setdbsyncPackage.ErrorMessage);

                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Prepare DB sync(commit - create package) - " + setdbsyncPackage.ErrorMessage);
                    return;
                }
                //<--- end first compare db
            }

            // The message is built as msgTerminal, then the terminal ID in brackets, then
            // msgUpdateSuccess. For terminal T01 that gives "<msgTerminal> [T01]
            // <msgUpdateSuccess>".
            this.ucMessageBox.Show(MessageController.MessageType.Success, msgTerminal + " [" + this.ddlTerminalList.SelectedValue + "] " + msgUpdateSuccess);

            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgTerminal + " [" + this.ddlTerminalList.SelectedValue + "] " + msgUpdateSuccess);
        }

        /// <summary>
        /// Loads the watermark texts and message strings from the page's local resources.
        /// msgTerminalUser is the one message field not loaded here.
        /// </summary>
        private void LoadLangStrings()
        {
            this.TextBoxWatermarkExtender1.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender1").ToString();
            this.TextBoxWatermarkExtender2.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender2").ToString();
            this.TextBoxWatermarkExtender3.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender3").ToString();
            this.msgAddSessionNull = GetLocalResourceObject("msgAddSessionNull").ToString();
            this.msgAutoSyncEnable = GetLocalResourceObject("msgAutoSyncEnable").ToString();
            this.msgButtonClickSessionNull = GetLocalResourceObject("msgButtonClickSessionNull").ToString();
            this.msgRemoveSessionNull = GetLocalResourceObject("msgRemoveSessionNull").ToString();
            this.msgSelectUserAdd = GetLocalResourceObject("msgSelectUserAdd").ToString();
            this.msgSelectUserRemove = GetLocalResourceObject("msgSelectUserRemove").ToString();
            this.msgTerminal = GetLocalResourceObject("msgTerminal").ToString();
            this.msgUpdateSuccess = GetLocalResourceObject("msgUpdateSuccess").ToString();
        }

    }
}
