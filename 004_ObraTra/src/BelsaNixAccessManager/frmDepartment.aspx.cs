/*
 * Code-behind for the department maintenance page: a form to add a department plus a GridView
 * bound to an ObjectDataSource for listing, editing and deleting. Grid and data-source events are
 * chained so that each data-source operation receives a fresh AccessError in its Updating,
 * Deleting or Selecting handler. The matching Updated, Deleted or Selected handler reads that same
 * _error field to show success or failure. Sorting is kept in session as one "expression
 * direction" string that the Selecting handler splits into method parameters. Rendering is
 * intercepted so that Localize(...) tokens in the output HTML are replaced with a resource string.
 * A user whose session permission names a department gets a read-only view.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ObraTra.Account;

namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmDepartment : System.Web.UI.Page
    {
        /// <summary>
        /// Shared between an ObjectDataSource's "-ing" and "-ed" handlers within one request. Each
        /// "-ing" handler replaces it, so each result handler sees the error from its own
        /// operation.
        /// </summary>
        private AccessError _error = new AccessError();

        /// <summary>
        /// Static, so these strings are shared by every request in the application domain. They are
        /// refreshed from page resources on each Page_Load.
        /// </summary>
        public static string msgDeptName;
        public static string msgDeptLength;
        public static string msgDesLength;
        public static string msgExist;
        
        private string msgNoUSerReg;
        private string msgDepartment;
        private string msgAddSuccess;
        private string msgUpdateSuccess;
        private string msgDeleteRight;
        private string msgRelation;
        private string msgDeleteSuccess;

        /// <summary>
        /// Runs on every request, postbacks included, so the message box starts hidden and is only
        /// shown by a handler that runs later in the same request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {            
            ucMessageBox.Visible = false; //hide message
            LoadLangStrings();
                                        
            int userCount = 0;
            AccessError error = new AccessError();
            userCount = UserClass.GetUserCount(error);
            // Adding is blocked when no users are registered at all, and a warning is shown.
            if (userCount <= 0)
            {
                ucMessageBox.Show(Account.MessageController.MessageType.Warning, msgNoUSerReg);
                btnAdd.Enabled = false;

            }
            else
            {                 
                btnAdd.Enabled = true;
            }

            // A department-scoped permission disables the add form and hides the grid completely.
            if (GetDepartmentID() != -1)
            {
                btnAdd.Enabled = false;
                txtDepartmentName.Enabled = false;
                txtDescription.Enabled = false;
                gvDepartment.Visible = false;
            }

        }

        /// <summary>
        /// Reads DepartmentID from the first row of the first table of the UserPermission DataSet
        /// stored in session. The result is -1 when there is no session entry, no table, a stored
        /// value of "-1" or a value that does not parse as an int.
        /// </summary>
        private int GetDepartmentID()
        {
            int deptID = -1;
            if (Session["UserPermission"] != null)
            {
                DataSet ds = (DataSet)Session["UserPermission"];
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1")
                {
                    if (!int.TryParse(ds.Tables[0].Rows[0]["DepartmentID"].ToString(), out deptID))
                        deptID = -1;
                }
            }
            return deptID;

        }

        /// <summary>
        /// Renders the page into a buffer first so the full HTML can be rewritten by Localize
        /// before it reaches the response.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            HtmlTextWriter htw = new HtmlTextWriter(sw);

            base.Render(htw);
            writer.Write(Localize(sb.ToString()));
        }

        /// <summary>
        /// Finds every Localize( ... ) token whose content has no closing parenthesis and replaces
        /// it with the page resource "msg". The text between the parentheses is ignored, so
        /// Localize(a) and Localize(b) both become the same string.
        /// </summary>
        private string Localize(string html)
        {
            var rex = new System.Text.RegularExpressions.Regex(@"Localize\(([^\))]*)\)", System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.Singleline);
            var collection = rex.Matches(html);
            foreach (System.Text.RegularExpressions.Match match in collection)
            {
                html = html.Replace(match.Value, GetLocalResourceObject("msg").ToString());
            }
            return html;
        }

        #region Events

        /// <summary>
        /// Adds a department from the trimmed text boxes. On failure the error is shown and logged
        /// and the grid is left as is. On success a message is shown and the grid is rebound so the
        /// new row appears.
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            string deptName = txtDepartmentName.Text.Trim();
            string deptDescription = txtDescription.Text.Trim();

            AppLogClass.WriteLog("AccessManager", Account.LogLevel.INFO, "Adding department - name:[" + deptName + "], description:[" + deptDescription + "]");
            
            _error = new AccessError();
            DepartmentClass.AddDepartment(deptName, deptDescription, _error);

            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(Account.MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, _error.ErrorMessage);
                return;
            }

            // The success message uses the untrimmed text box value, while the department was
            // added with the trimmed name.
            ucMessageBox.Show(Account.MessageController.MessageType.Success, msgDepartment + " [" + txtDepartmentName.Text + "] " + msgAddSuccess);
            AppLogClass.WriteLog("AccessManager", Account.LogLevel.INFO, msgDepartment + " [" + txtDepartmentName.Text + "] " + msgAddSuccess);

            gvDepartment.DataBind();
        }
        
        /// <summary>
        /// Copies the edited row's values into NewValues under the data source's parameter names,
        /// so the update method receives the department ID, name and description from the row's
        /// template controls.
        /// </summary>
        protected void gvDepartment_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            TextBox departmentName = (TextBox)gvDepartment.Rows[e.RowIndex].FindControl("gvEditDepartmentName");
            TextBox description = (TextBox)gvDepartment.Rows[e.RowIndex].FindControl("gvEditDescription");
            Label departmentID = (Label)gvDepartment.Rows[e.RowIndex].FindControl("lblDepartmentID");
            
            AppLogClass.WriteLog("AccessManager", Account.LogLevel.INFO, "Updating department - ID:[" + departmentID.Text + "], name:[" + departmentName.Text + "], description:[" + description.Text + "]");

            e.NewValues["pDepartmentID"] = departmentID.Text;
            e.NewValues["pDepartmentName"] = departmentName.Text;
            e.NewValues["pDescription"] = description.Text;
        }
        /// <summary>
        /// Injects a fresh AccessError as the pError argument before the update method runs, so
        /// objDataSourceDepartment_Updated can read the outcome.
        /// </summary>
        protected void objDataSourceDepartment_Updating(object sender, ObjectDataSourceMethodEventArgs e)
        {
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }
        protected void objDataSourceDepartment_Updated(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(Account.MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, _error.ErrorMessage);
                return;
            }

            ucMessageBox.Show(Account.MessageController.MessageType.Success, msgUpdateSuccess);
            AppLogClass.WriteLog("AccessManager", Account.LogLevel.INFO, msgUpdateSuccess);
        }

        /// <summary>
        /// Checks three conditions before the data source deletes, and each one can cancel: ID "0"
        /// is never deletable, the attachment lookup failed, or the department is still attached.
        /// The checks after the ID "0" test still run when it has already cancelled.
        /// </summary>
        protected void gvDepartment_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            Label DepartmentID = (Label)gvDepartment.Rows[e.RowIndex].FindControl("lblDepartmentID");
            // The delete parameter is set before any check, so it already holds this row's ID when
            // the delete is allowed.
            objDataSourceDepartment.DeleteParameters["pDepartmentID"].DefaultValue = DepartmentID.Text;
                        
            AppLogClass.WriteLog("AccessManager", Account.LogLevel.INFO, "Deleting department - ID:[" + DepartmentID.Text + "]");

            if (DepartmentID.Text == "0")
            {
                ucMessageBox.Show(Account.MessageController.MessageType.Error, msgDeleteRight);
                AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, msgDeleteRight);
                e.Cancel = true;
            }
           
            AccessError error = new AccessError();
            bool flag = DepartmentClass.IsDepartmentAttached(int.Parse(DepartmentID.Text), error);

            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(Account.MessageController.MessageType.Error, error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, error.ErrorMessage);
                e.Cancel = true;
            }

            if (flag == true)
            {
                Label departmentName = (Label)gvDepartment.Rows[e.RowIndex].FindControl("lblDepartmentName");
                ucMessageBox.Show(Account.MessageController.MessageType.Error, msgDepartment + " [" + departmentName.Text + "] " + msgRelation);
                AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR,  msgDepartment + " [" + departmentName.Text + "] " + msgRelation);
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Same role as the update hook: a fresh AccessError is passed to the delete method and
        /// read back in objDataSourceDepartment_Deleted.
        /// </summary>
        protected void objDataSourceDepartment_Deleting(object sender, ObjectDataSourceMethodEventArgs e)
        {
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }
        protected void objDataSourceDepartment_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(Account.MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, _error.ErrorMessage);
                return;
            }

            ucMessageBox.Show(Account.MessageController.MessageType.Success, msgDeleteSuccess);
            AppLogClass.WriteLog("AccessManager", Account.LogLevel.INFO, msgDeleteSuccess);
        }
        #endregion

        #region GridView events
        /// <summary>
        /// Hides the first cell of every row except pager rows (header, data and footer) with CSS.
        /// The column still renders, so controls such as lblDepartmentID stay available to the
        /// other handlers.
        /// </summary>
        protected void gvDepartment_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                e.Row.Cells[0].Style.Add("display", "none");
            }
        }

        /// <summary>
        /// Keeps track of the last sort order for department
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvDepartment_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Session key "SortExpressionAndDirection1" holds for example "DepartmentName asc".
            // Clicking the same column flips it to "DepartmentName desc". Clicking another column,
            // for example Description, sets "Description asc".
            if (Session["SortExpressionAndDirection1"] == null)
            {
                Session["SortExpressionAndDirection1"] = "DepartmentID asc";
            }
            string[] test = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');
            if (e.SortExpression == test[0])
            {
                if (test[1] == "asc")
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
            // The grid is rebound with the new session value and built-in sorting is cancelled,
            // because the data source reads the order from session in its Selecting handler.
            gvDepartment.DataBind();

            e.Cancel = true;
        }

        /// <summary>
        /// Supplies sort expression and direction from the session string, defaulting to
        /// DepartmentID ascending and storing that default. A fresh AccessError is attached for the
        /// select method and checked in objDataSourceDepartment_Selected.
        /// </summary>
        protected void objDataSourceDepartment_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            if (Session["SortExpressionAndDirection1"] == null)
            {
                e.InputParameters["pSortExpression"] = "DepartmentID";
                e.InputParameters["pSortDirection"] = "asc";
                Session["SortExpressionAndDirection1"] = "DepartmentID asc";
            }
            else
            {
                string[] test = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');

                e.InputParameters["pSortExpression"] = test[0];
                e.InputParameters["pSortDirection"] = test[1];
            }

            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceDepartment_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(Account.MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Hides the delete link on the department with ID "0", matching the refusal in
        /// gvDepartment_RowDeleting.
        /// </summary>
        protected void gvDepartment_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label departmentID = (Label)e.Row.FindControl("lblDepartmentID");
                LinkButton btnDelete = (LinkButton)e.Row.FindControl("lbtnDelete");
                if (departmentID.Text.ToLower() == "0" && btnDelete != null)
                {
                    btnDelete.Visible = false;
                }
            }
        }
        #endregion


        /// <summary>
        /// Loads watermark texts and message strings from the page's local resources. It must run
        /// before any handler builds a message from them, which Page_Load ensures.
        /// </summary>
        private void LoadLangStrings()
        {
            TextBoxWatermarkExtender1.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender1").ToString();
            TextBoxWatermarkExtender4.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender4").ToString();
            msgNoUSerReg = GetLocalResourceObject("msgNoUSerReg").ToString();
            msgDepartment = GetLocalResourceObject("msgDepartment").ToString();
            msgAddSuccess = GetLocalResourceObject("msgAddSuccess").ToString();
            msgUpdateSuccess = GetLocalResourceObject("msgUpdateSuccess").ToString();
            msgDeleteRight = GetLocalResourceObject("msgDeleteRight").ToString();
            msgRelation = GetLocalResourceObject("msgRelation").ToString();
            msgDeleteSuccess = GetLocalResourceObject("msgDeleteSuccess").ToString();
            msgDeptName = GetLocalResourceObject("msgDeptName").ToString();
            msgDeptLength = GetLocalResourceObject("msgDeptLength").ToString();
            msgDesLength = GetLocalResourceObject("msgDesLength").ToString();
            msgExist = GetLocalResourceObject("msgExist").ToString();
            
        }
    }
}
