/*
 * Serves an ASP.NET page that lists, sorts, adds, edits and deletes access groups, scoped by
 * department. The logged-in user's department is read from the "UserPermission" DataSet in
 * session. It decides whether the department list holds every department or only the user's own,
 * and it is passed to the group data source on each select. The grid gvGroups works through
 * objDataSourceGroup. Each Selecting, Updating and Deleting handler stores a fresh AccessError in
 * _error and passes it as pError, and the matching Selected, Updated or Deleted handler reads that
 * same object to report the outcome. After rendering, the page HTML is rewritten so that
 * Localize(...) markers become a resource string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Reflection;
using ObraTra.Account;
using AccessManagerCore;
using ObraTra;
namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmAccessGroup : System.Web.UI.Page
    {
        /// <summary>
        /// Localized message texts, refilled from page resources by LoadLangStrings on every
        /// request before any handler uses them.
        /// </summary>
        string msgNoUSerReg, msgGroup, msgAddSuccess, msgUpdateSuccess, msgDeleteRight, msgDeleteSuccess;
        /// <summary>
        /// Being static, this holds the "ListItemSelect1" text from the most recent LoadLangStrings
        /// call on any instance of this page; GetEditDepartment uses it as the first row's display
        /// text.
        /// </summary>
        static string select;
        /// <summary>
        /// Shared between paired data source events: the "-ing" handler replaces it and passes it
        /// as pError, and the "-ed" handler of the same operation reads its status, so that pairing
        /// order must hold.
        /// </summary>
        private AccessError _error = new AccessError();

        /// <summary>
        /// Renders the whole page into an in-memory buffer first, because Localize has to work on
        /// the finished markup before anything reaches the real writer.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            System.Text.StringBuilder htmlBuilder = new System.Text.StringBuilder();
            System.IO.StringWriter stringWriter = new System.IO.StringWriter(htmlBuilder);
            HtmlTextWriter htmlTextWriter = new HtmlTextWriter(stringWriter);

            base.Render(htmlTextWriter);

            writer.Write(Localize(htmlBuilder.ToString()));
        }

        /// <summary>
        /// Replaces each text of the form Localize(...) with the single resource value "msg",
        /// whatever stands between the parentheses; the HTML comes back unchanged when nothing
        /// matches.
        /// </summary>
        private string Localize(string html)
        {
            // Matches "Localize(" followed by any run of characters other than ')' and then the
            // closing ')'; for example "Localize(abc)" matches whole, so nested parentheses are
            // not supported.
            string pattern=@"Localize\(([^\))]*)\)";
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.Singleline);
            System.Text.RegularExpressions.MatchCollection matchCollection = regex.Matches(html);
            foreach (System.Text.RegularExpressions.Match match in matchCollection)
            {
                // String.Replace swaps every occurrence of the matched text, so a repeated marker
                // is replaced on its first match and later identical matches find nothing left.
                html = html.Replace(match.Value, GetLocalResourceObject("msg").ToString());
            }

            return html;
        }


        #region Page Load
        /// <summary>
        /// Runs on every request; the department list is filled only on the first load, and the Add
        /// button is enabled only when at least one department was loaded.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden up front so that only a message shown during this request appears.
            ucMessageBox.Visible = false;

            // Must run before any handler below, since they read the message fields it fills.
            LoadLangStrings();

            if (!IsPostBack)
            {
                //check department
                int empty = 0;
                // LoadDepartment returns how many real departments were added, so zero means there
                // is nothing to add a group to.
                empty = LoadDepartment();		/*empty admin return error*/
                // ADD Condition 
                if (empty <= 0)
                {
                    ucMessageBox.Show(MessageController.MessageType.Warning, msgNoUSerReg);
                    btnAdd.Enabled = false;
                    return;
                }
                btnAdd.Enabled = true;
            }

        }

        /// <summary>
        /// Returns -1, meaning the root department, when there is no session permission data, no
        /// table, a DepartmentID of "-1" or a value that is not an integer; otherwise returns the
        /// parsed ID, e.g. "7" gives 7.
        /// </summary>
        private int GetDepartmentID()
        {
            int retDepartment = -1;//Root Depart

            //Check Login
            if (Session["UserPermission"] != null)
            {
                DataSet _dsUserPermission = (DataSet)Session["UserPermission"];
                //Check whether this user is root or not.
                if (_dsUserPermission.Tables.Count > 0 && _dsUserPermission.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1")
                {
                    // TryParse leaves 0 on failure, so the value is reset to -1 to treat
                    // unreadable IDs as root.
                    if (!int.TryParse(_dsUserPermission.Tables[0].Rows[0]["DepartmentID"].ToString(), out retDepartment))
                    {
                        retDepartment = -1;
                    }
                }
            }
            return retDepartment;
        }

        /// <summary>
        /// Root users get every department, sorted by name and preceded by a "select" item with an
        /// empty value, and the department count is returned; other users get only their own
        /// department, returning 1, or 0 if it is not found.
        /// </summary>
        private int LoadDepartment()
        {
            /*================================*/
            /* Load Department (Check admin) */
            /*==============================*/
            if (GetDepartmentID() == -1)
            {
                //Root
                // Load All department
                AccessError _error = new AccessError();
                List<DepartmentMap> lst = DepartmentClass.GetAllDepartment("DepartmentName", "asc", _error);
                int total = 0;

                // A null list counts as zero departments.
                if (lst != null)
                {
                    total = lst.Count;
                }
                else
                {
                    total = 0;
                }

                // A reported error is shown and logged, but filling the list still goes ahead.
                if (!_error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmAccessGroup), " + _error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadDepartment(frmAccessGroup), " + _error.ErrorMessage);
                }

                var enumerator = lst.GetEnumerator();

                // The placeholder is added before the departments, so it is item 0 and is not
                // included in the returned count.
                ddlDepartment.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));

                while (enumerator.MoveNext())
                {
                    DepartmentMap map = enumerator.Current;
                    ddlDepartment.Items.Add(new ListItem(map.DepartmentName.ToString(), map.DepartmentID.ToString()));
                }

                return total;
            }
            else
            {
                // Load only own department
                AccessError _error = new AccessError();
                // Looks the user's department up again by ID to get its display name.
                DepartmentMap map = DepartmentClass.GetDepartment(GetDepartmentID(), _error);
                if (map != null)
                {
                    ddlDepartment.Items.Add(new ListItem(map.DepartmentName.ToString(), map.DepartmentID.ToString()));
                    return 1;
                }
                return 0;
            }
            /*=========================================*/
        }

        /// <summary>
        /// Reads a named property by reflection for grid markup; returns "" when the object is null
        /// or has no such public property, and otherwise the property value's ToString().
        /// </summary>
        protected string CheckNullObject<T>(T objGrid, string pProperty)
        {
            if (objGrid == null)
            {
                return "";
            }

            // Get Type of Object
            Type objType = objGrid.GetType();
            // Get Property
            PropertyInfo pInfo = objType.GetProperty(pProperty);

            if (pInfo != null)
            {
                // GetValue with null index arguments reads a plain, non-indexed property.
                return pInfo.GetValue(objGrid, null).ToString();
            }
            return "";
        }

        /// <summary>
        /// Builds the data for the edit-row department dropdown: one table with display and value
        /// columns, whose first row is the "select" text with an empty value, followed by every
        /// department sorted by name.
        /// </summary>
        public DataSet GetEditDepartment()
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            DataColumn departmentDisplay = new DataColumn("departmentDisplay");
            departmentDisplay.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(departmentDisplay);

            DataColumn departmentValue = new DataColumn("departmentValue");
            departmentValue.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(departmentValue);

            DataRow row = dt.NewRow();
            row["departmentDisplay"] = select;
            row["departmentValue"] = "";
            dt.Rows.Add(row);

            _error = new AccessError();
            List<DepartmentMap> lst = DepartmentClass.GetAllDepartment("DepartmentName", "asc", _error);

            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "GetAllDepartment(Edit) - " + _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "GetAllDepartment(Edit) - " + _error.ErrorMessage);
                // On failure the table has not yet been added, so the caller receives a DataSet
                // with no tables.
                return ds;
            }

            foreach (DepartmentMap d in lst)
            {
                row = dt.NewRow();
                row["departmentDisplay"] = d.DepartmentName;
                // The department ID is stored in a string column, so it is converted to text.
                row["departmentValue"] = d.DepartmentID;
                dt.Rows.Add(row);
            }

            ds.Tables.Add(dt);
            return ds;

        }
        #endregion

        #region for Object Group
        /// <summary>
        /// Supplies sort column, direction, the user's department ID and a fresh error holder to
        /// the group select method; the sort comes from session and defaults to "GroupID asc" the
        /// first time.
        /// </summary>
        protected void objDataSourceGroup_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            if (Session["SortExpressionAndDirection1"] == null)
            {
                e.InputParameters["pSortExpression"] = "GroupID";
                e.InputParameters["pSortDirection"] = "asc";
                Session["SortExpressionAndDirection1"] = "GroupID asc";
            }
            else
            {
                // The session value is always written as "column direction" with a single space,
                // so the split yields exactly two parts.
                string[] str = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');
                e.InputParameters["pSortExpression"] = str[0];
                e.InputParameters["pSortDirection"] = str[1];
            }

            // -1 for root users, so what the data source does with this value decides which groups
            // appear.
            e.InputParameters["deptID"] = GetDepartmentID();
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        /// <summary>
        /// Reads the same AccessError that Selecting passed in as pError.
        /// </summary>
        protected void objDataSourceGroup_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Hides the first two columns on every row except the pager, so that these cells stay on
        /// the page but are not displayed.
        /// </summary>
        protected void gvGroups_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager) //pager row
            {
                e.Row.Cells[0].Style.Add("display", "none");
                e.Row.Cells[1].Style.Add("display", "none");
            }

        }

        /// <summary>
        /// Keeps sort state in session instead of using the grid's built-in sorting. Clicking the
        /// current column flips its direction, e.g. "GroupName asc" becomes "GroupName desc", while
        /// clicking another column starts it ascending, e.g. "GroupID asc".
        /// </summary>
        protected void gvGroups_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (Session["SortExpressionAndDirection1"] == null)	//set default session
            {
                Session["SortExpressionAndDirection1"] = "GroupID asc";
            }

            string[] str = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');
            if (e.SortExpression == str[0])
            {
                if (str[1] == "asc")
                {
                    Session["SortExpressionAndDirection1"] = e.SortExpression + " desc";
                }
                else
                {
                    Session["SortExpressionAndDirection1"] = e.SortExpression + " asc";
                }
            }
            else
            {
                Session["SortExpressionAndDirection1"] = e.SortExpression + " asc";
            }
            // Rebinding triggers objDataSourceGroup_Selecting, which reads the updated session
            // value.
            gvGroups.DataBind();
            // Cancelled because the sort has already been applied through the rebind above.
            e.Cancel = true;
        }

        /// <summary>
        /// Adds a group under the selected department; the dropdown value is parsed as an integer,
        /// and the grid is rebound only after a successful add.
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            int depID = int.Parse(ddlDepartment.SelectedValue.ToString());
            string groupName = txtGroupName.Text.Trim();

            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, "Adding group - name:[" + groupName + "], deptID:[" + depID.ToString() + "]");

            _error = new AccessError();
            // Errors come back through the passed AccessError, not as a return value.
            GroupClass.AddGroup(depID, groupName, _error);
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, msgGroup + " [" + groupName + "] " + msgAddSuccess);
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgGroup + " [" + groupName + "] " + msgAddSuccess);
            /*if the count(*) == take, datasource don't requery*/
            gvGroups.DataBind();
        }

        /// <summary>
        /// Reads group ID, department and name from the edit row's template controls and passes
        /// them as the parameters the data source's update method expects.
        /// </summary>
        protected void gvGroups_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            Label lblGroupID = (Label)gvGroups.Rows[e.RowIndex].FindControl("lblGroupID");
            DropDownList ddlEditDepartment = (DropDownList)gvGroups.Rows[e.RowIndex].FindControl("ddlEditDepartment");
            TextBox gvEditGroupName = (TextBox)gvGroups.Rows[e.RowIndex].FindControl("gvEditGroupName");

            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, "Updating group - ID:[" + lblGroupID.Text + "], name:[" + gvEditGroupName.Text + "], department:[" + ddlEditDepartment.SelectedItem.Text + "], departmentID:[" + ddlEditDepartment.SelectedValue + "]");

            e.NewValues["pGroupID"] = int.Parse(lblGroupID.Text);
            e.NewValues["pDepartmentID"] = int.Parse(ddlEditDepartment.SelectedValue);
            e.NewValues["pGroupName"] = gvEditGroupName.Text;
        }

        /// <summary>
        /// Updating runs after RowUpdating, so the new values are in place when this error holder
        /// is attached.
        /// </summary>
        protected void objDataSourceGroup_Updating(object sender, ObjectDataSourceMethodEventArgs e)
        {
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        /// <summary>
        /// Reports the outcome using the AccessError set in objDataSourceGroup_Updating.
        /// </summary>
        protected void objDataSourceGroup_Updated(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
                return;
            }
            
            ucMessageBox.Show(MessageController.MessageType.Success, msgUpdateSuccess);
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgUpdateSuccess);
        }

        /// <summary>
        /// Copies the row's group ID into the delete parameter, then cancels the delete for group
        /// ID "0", which cannot be removed.
        /// </summary>
        protected void gvGroups_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            Label lblGroupID = (Label)gvGroups.Rows[e.RowIndex].FindControl("lblGroupID");
            // Set before the check, but a cancelled delete never reaches the data source, so it
            // has no effect then.
            objDataSourceGroup.DeleteParameters["pGroupID"].DefaultValue = lblGroupID.Text;
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, "Deleting group - ID:[" + lblGroupID.Text + "]");

            //Error case change parameters
            if (lblGroupID.Text == "0")
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgDeleteRight);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgDeleteRight);
                e.Cancel = true;
            }

        }

        /// <summary>
        /// Gives the delete call a fresh error holder that objDataSourceGroup_Deleted reads
        /// afterwards.
        /// </summary>
        protected void objDataSourceGroup_Deleting(object sender, ObjectDataSourceMethodEventArgs e)
        {
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceGroup_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, msgDeleteSuccess);
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgDeleteSuccess);
        }

        /// <summary>
        /// Hides the delete link on the group with ID "0", matching the guard in
        /// gvGroups_RowDeleting; other row types are skipped because they have no such controls.
        /// </summary>
        protected void gvGroups_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblGroupID = (Label)e.Row.FindControl("lblGroupID");
                LinkButton lbtnDelete = (LinkButton)e.Row.FindControl("lbtnDelete");
                //hide group_all
                if (lblGroupID.Text.ToLower() == "0" && lbtnDelete != null) 
                {
                    lbtnDelete.Visible = false;
                }

            }
        }

        #endregion

        #region Validator
        /// <summary>
        /// Loads the watermark text and every message field from page resources; it runs on each
        /// request because none of these fields outlive the page instance except the static select.
        /// </summary>
        private void LoadLangStrings()
        {
            TextBoxWatermarkExtender1.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender1").ToString();
            msgNoUSerReg = GetLocalResourceObject("msgNoUSerReg").ToString();
            msgGroup = GetLocalResourceObject("msgGroup").ToString();
            msgAddSuccess = GetLocalResourceObject("msgAddSuccess").ToString();
            msgUpdateSuccess = GetLocalResourceObject("msgUpdateSuccess").ToString();
            msgDeleteRight = GetLocalResourceObject("msgDeleteRight").ToString();
            msgDeleteSuccess = GetLocalResourceObject("msgDeleteSuccess").ToString();
            select = GetLocalResourceObject("ListItemSelect1").ToString();

        }
        #endregion

    }
}
