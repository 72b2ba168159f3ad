/*
 * Lets an administrator create accounts and list, edit and delete them in a grid bound to an
 * ObjectDataSource. Page_Load hides the message box and loads localized message texts into fields,
 * which the click and grid handlers later show. The submit button adds an account through
 * ControlClass. Grid edits run through RowUpdating, which gathers the edit controls and blocks a
 * user from demoting or deactivating themselves, then through objDataSourceAccount_Updating, which
 * renames the parameters for the update method. The gvError field carries the error holder from
 * each Selecting, Updating and Deleting handler to its matching Selected, Updated or Deleted
 * handler.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using AccessManagerCore;

namespace ObraTra.Account
{
    public partial class Register : System.Web.UI.Page
    {
        /// <summary>
        /// Shared error holder: each data source "-ing" handler replaces it with a fresh
        /// AccessError passed as pError, and the matching "-ed" handler reads its NoErrorStatus. It
        /// is a plain field, so it only links handlers within one request.
        /// </summary>
        AccessError gvError = new AccessError();
        /// <summary>
        /// Renders the whole page into an in-memory buffer first, so Localize(...) tokens produced
        /// by any control can be substituted in the finished HTML before it reaches the client.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            StringBuilder sb = new StringBuilder();
            StringWriter xwriter = new StringWriter(sb);
            HtmlTextWriter hwriter = new HtmlTextWriter(xwriter);
            base.Render(hwriter);
            writer.Write(Localize(sb.ToString()));
        }

        private string Localize(string html)
        {
            // Matches "Localize(" followed by any run of characters other than ")" and then ")".
            // For example, "Localize(header)" is matched whole, including its argument.
            var regex = new Regex(@"Localize\(([^\))]*)\)", RegexOptions.Compiled | RegexOptions.Singleline);
            var nodes = regex.Matches(html);
            foreach (Match match in nodes)
            {
                // Every token becomes the same "msg" resource text, whatever its argument. Replace
                // swaps all copies of the matched text at once, so later matches with the same
                // text find nothing left to replace.
                html = html.Replace(match.Value, GetLocalResourceObject("msg").ToString());
            }
            return html;
        }

        /// <summary>
        /// Runs on every request, postbacks included. Hiding the message box here means a message
        /// shows only when a later handler calls Show, and the msg fields are filled before any
        /// postback event handler reads them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //10-mar-10
            ucMessageBox.Visible = false;

            //13-mar-10
            LoadLangStrings();
        }

        /// <summary>
        /// Creates an account from the entry form, turning the checkboxes into 1/0 flags and the
        /// department choice into an ID.
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            //09-nov 2008
            string pLogin = txtLoginID.Text;
            string pName = txtName.Text;
            string pPassword = txtPassword.Text;

            int pAdmin = 0;
            if (chkAdmin.Checked)
            {
                pAdmin = 1;
            }

            int pActivate = 0;
            if (chkActivate.Checked)
            {
                pActivate = 1;
            }

            AccessError pError = new AccessError();


            //---------------- -1 means no department ID assigned
            int deptID = -1;
            // An empty or non-numeric selection fails TryParse, which leaves 0 in deptID, so it is
            // reset to -1. For example, "" gives -1 and "7" gives 7.
            if ((ddlDepartment.SelectedValue != null) && !Int32.TryParse(ddlDepartment.SelectedValue.ToString(), out deptID))
            {
                deptID = -1;
            }

            //-----------------------28-may-12:
            nHibernateSession hsession = nHibernateSession.Instance;
            DepartmentDAO oDeptDAO = new DepartmentDAO(hsession);

            // AddAccount reports failure through pError rather than by throwing, so the outcome is
            // decided by NoErrorStatus alone.
            ControlClass.AddAccount(pName, pLogin, pPassword, pAdmin, deptID, pActivate, pError);
            if (!pError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Account creation error: " + pError.ErrorMessage);
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Success, msgAccount + " [" + pName + "] " + msgCreateSuccess);

                //11-jul-12:
                AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, "Account created - name:[" + pName + "], login:[" + pLogin + "], activate:[" + pActivate + "], admin:[" + pAdmin + "]");
            }
            // Rebinds on both outcomes, so the grid shows the new account as soon as it is
            // created.
            gvAccount.DataBind();
        }
        /// <summary>
        /// Gives the select method a fresh error holder, which objDataSourceAccount_Selected checks
        /// after the select.
        /// </summary>
        protected void objDataSourceAccount_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            gvError = new AccessError();
            e.InputParameters["pError"] = gvError;
        }
        protected void objDataSourceAccount_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // Only reports the error; the grid still binds with whatever the select returned.
            if (!gvError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "objDataSourceAccount_Selected error: " + gvError.ErrorMessage);

                //11-jul-12:
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "objDataSourceAccount_Selected error:" + gvError.ErrorMessage);
            }
        }
        /// <summary>
        /// Hides the first three cells with CSS instead of removing them, so their fields stay in
        /// the row. The pager row is skipped because it has a single cell, and indexing Cells[1]
        /// there would throw.
        /// </summary>
        protected void gvAccount_RowCreated(object sender, GridViewRowEventArgs e)
        {
            //--09-dec-11: hide password, accountid and login columns
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                e.Row.Cells[0].Style.Add("display", "none");
                e.Row.Cells[1].Style.Add("display", "none");
                e.Row.Cells[2].Style.Add("display", "none");
            }
        }
        /// <summary>
        /// Runs before objDataSourceAccount_Updating. It copies the edit-template values into
        /// NewValues, with the flags stored as "1" or "0" strings, and then stops the signed-in
        /// user from taking away their own admin or active flag.
        /// </summary>
        protected void gvAccount_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            //NOTE: can not modify user's login level
            //----------------------
            CheckBox gvEditAdmin = ((CheckBox)gvAccount.Rows[e.RowIndex].FindControl("gvEditAdmin"));
            if (gvEditAdmin != null)
            {
                e.NewValues["pAdmin"] = Convert.ToString(gvEditAdmin.Checked ? (1) : (0));
            }

            //----------------------
            CheckBox gvEditActivate = ((CheckBox)gvAccount.Rows[e.RowIndex].FindControl("gvEditActivate"));
            if (gvEditActivate != null)
            {
                e.NewValues["pActivate"] = Convert.ToString(gvEditActivate.Checked ? (1) : (0));
            }

            //----------------------
            TextBox gvEditAccountPassword = ((TextBox)gvAccount.Rows[e.RowIndex].FindControl("gvEditAccountPassword"));
            // A blank box passes "" here, and objDataSourceAccount_Updating then substitutes the
            // stored password.
            e.NewValues["AccountPassword"] = gvEditAccountPassword.Text;

            //----------------------
            DropDownList gvEditDept = ((DropDownList)gvAccount.Rows[e.RowIndex].FindControl("gvEditDept"));
            if (gvEditDept != null)
            {
                // The list holds the values RowDataBound bound from DepartmentID.
                e.NewValues["DeptID"] = gvEditDept.SelectedValue.ToString();
            }

            //check for session timeout / unauthorised access
            if (Session["UserPermission"] == null)
            {
                //11-jul-12:
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "Control panel(account) - No access(reason 5)");

                //not valid user
                Response.Redirect("~/NoAccess.aspx?Reason=5");
                e.Cancel = true;
                return;
            }

            //-----------
            DataSet ds = (DataSet)Session["UserPermission"];
            // The first row of the session permission set holds the signed-in user's login. Only
            // an edit of that user's own row is restricted.
            String loginID = ds.Tables[0].Rows[0]["AccountLogin"].ToString();
            if (loginID == e.OldValues["AccountLogin"].ToString())
            {
                // Example: the old Admin is "1" and the box is unchecked, so pAdmin is "0" and the
                // update is cancelled. Raising the flag, or editing another account, passes.
                if ((e.OldValues["Admin"].ToString() == "1") && (e.NewValues["pAdmin"].ToString() == "0"))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgModifyLoginLevel);
                    e.Cancel = true;

                    //15-jul-12:
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgModifyLoginLevel);
                    return;
                }

                // Deactivating one's own account is refused with the same message as demotion.
                if ((e.OldValues["Activate"].ToString() == "1") && (e.NewValues["pActivate"].ToString() == "0"))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgModifyLoginLevel);
                    e.Cancel = true;

                    //15-jul-12:
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgModifyLoginLevel);
                    return;
                }
            }
        }

        /// <summary>
        /// Maps the grid's field names onto the p-prefixed names of the update method and removes
        /// the originals. ObjectDataSource picks the method by its parameter names, so any leftover
        /// names would make it look for a different signature.
        /// </summary>
        protected void objDataSourceAccount_Updating(object sender, ObjectDataSourceMethodEventArgs e)
        {
            string pAccountName     = e.InputParameters["AccountName"].ToString();
            string pAccountLogin    = e.InputParameters["AccountLogin"].ToString();
            string pAccountPassword = e.InputParameters["AccountPassword"].ToString();
            int pAccountID          = Int32.Parse(e.InputParameters["AccountID"].ToString());
            // Int32.Parse throws if the ID or department value is not an integer string.
            int pDeptID             = Int32.Parse(e.InputParameters["DeptID"].ToString());
            // A blank password box keeps the stored password, which the page does not carry.
            if (pAccountPassword == "")
                pAccountPassword = ControlClass.GetAccount(new AccessError()).Tables[0].Select("AccountID = " + pAccountID)[0]["AccountPassword"].ToString();

            // pAdmin and pActivate already carry their final names from gvAccount_RowUpdating, so
            // only these five are renamed here.
            e.InputParameters["pAccountName"] = pAccountName;
            e.InputParameters["pAccountLogin"] = pAccountLogin;
            e.InputParameters["pPassword"] = pAccountPassword;
            e.InputParameters["pAccountID"] = pAccountID;
            e.InputParameters["pDeptID"] = pDeptID;

            //11-jul-12:
            AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, "Updating account, login:[" + pAccountLogin + "], name:[" + pAccountName + "], admin:[" + e.InputParameters["pAdmin"].ToString() + "], activate:[" + e.InputParameters["pActivate"].ToString() + "]");

            //----
            gvError = new AccessError();
            // Fresh holder for this update, read by objDataSourceAccount_Updated.
            e.InputParameters["pError"] = gvError;

            e.InputParameters.Remove("AccountName");
            e.InputParameters.Remove("AccountLogin");
            e.InputParameters.Remove("AccountPassword");
            // Admin and Activate are the grid's old flag fields; their values now travel as pAdmin
            // and pActivate.
            e.InputParameters.Remove("Admin");
            e.InputParameters.Remove("Activate");
            e.InputParameters.Remove("AccountID");
            e.InputParameters.Remove("DeptID");
        }

        protected void objDataSourceAccount_Updated(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // The update method signals failure only through gvError, so success is shown whenever
            // no error was recorded.
            if (!gvError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "objDataSourceAccount_Updated error: " + gvError.ErrorMessage);
                
                //11-jul-12:
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "objDataSourceAccount_Updated error:" + gvError.ErrorMessage);
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Success, msgUpdateSuccess);

                //11-jul-12:
                AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, msgUpdateSuccess);
            }
        }

        protected void gvAccount_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The ID is set before the admin check, but the delete does not run if e.Cancel is set
            // below.
            objDataSourceAccount.DeleteParameters["pAccountID"].DefaultValue = 
                        e.Values["AccountID"].ToString();

            //11-jul-12
            AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, "Deleting account, login:[" + e.Values["AccountLogin"].ToString() + "], accountID:[" + e.Values["AccountID"].ToString() + "]");

            //can not delete "admin" login
            if (e.Values["AccountLogin"].ToString().ToLower().Trim() == "admin")
            {
                // The match ignores case and surrounding spaces, so " Admin " is refused too. This
                // backs up RowDataBound, which hides the link only for an exact lowercase match.
                ucMessageBox.Show(MessageController.MessageType.Error, msgDeleteRight);
                
                //11-jul-12:
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgDeleteRight);
                e.Cancel = true;
            }
        }
        protected void objDataSourceAccount_Deleting(object sender, ObjectDataSourceMethodEventArgs e)
        {

            // Fresh holder for this delete, read by objDataSourceAccount_Deleted.
            gvError = new AccessError();
            e.InputParameters["pError"] = gvError;
        }
        protected void objDataSourceAccount_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            //11-jul-12
            if (!gvError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "objDataSourceAccount_Deleted error: " + gvError.ErrorMessage);

                //11-jul-12:
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "objDataSourceAccount_Deleted error:" + gvError.ErrorMessage);
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Success, msgDeleteSuccess);

                //11-jul-12:
                AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, msgDeleteSuccess);
            }
        }

        protected void gvAccount_PreRender(object sender, EventArgs e)
        {
            //4-nov 2008: convert password for viewing (the stored password is not sent back to the browser)
            foreach (GridViewRow row in gvAccount.Rows)
            {
                // Only the row being edited has the password box. Password mode does not render
                // its Text, so the stored password never reaches the page and a box left blank
                // keeps it through objDataSourceAccount_Updating.
                if (row.RowIndex == gvAccount.EditIndex)
                {
                    TextBox tb = (TextBox)row.Cells[3].FindControl("gvEditAccountPassword");
                    tb.TextMode = TextBoxMode.Password;
                }
            }
        }
        protected void gvAccount_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Locks down the "admin" row: its delete link is hidden, and while it is edited its
            // admin flag and department cannot be changed.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //-----------------
                Label lblGVLogin = (Label)e.Row.FindControl("lblGVLogin");
                LinkButton lbtnDelete = (LinkButton)e.Row.FindControl("lbtnDelete");
                // This compares the lowercased label without trimming, unlike the trimmed check in
                // gvAccount_RowDeleting.
                if (lblGVLogin.Text.ToLower() == "admin")
                {
                    if (lbtnDelete != null)
                    {
                        lbtnDelete.Visible = false;
                    }

                    //------------- 09-feb-09
                    CheckBox gvEditAdmin = ((CheckBox)e.Row.FindControl("gvEditAdmin"));
                    if (gvEditAdmin != null)
                    {
                        gvEditAdmin.Enabled = false;
                    }

                    //------------- 12-aug-10
                    DropDownList gvEditDept = ((DropDownList)e.Row.FindControl("gvEditDept"));
                    if (gvEditDept != null)
                    {
                        gvEditDept.Enabled = false;
                    }

                }
            }

            //fill into gvEditDept(department dropdownlist)
            ControlClass cclass = new ControlClass();
            // Only the edit row's template contains gvEditDept, so the department list is loaded
            // and preselected just for the row being edited.
            DropDownList gvEditDept1 = ((DropDownList)e.Row.FindControl("gvEditDept"));
            if (gvEditDept1 != null)
            {
                gvEditDept1.DataSource = cclass.GetDepartments();
                gvEditDept1.DataTextField = @"DepartmentName";
                gvEditDept1.DataValueField = @"DepartmentID";
                gvEditDept1.DataBind();

                Label lbGVLogin = (Label)e.Row.FindControl("lblGVLogin");
                if (lbGVLogin != null)
                 {
                    AccessError gError = new AccessError();
                    // The department is not in the grid row, so every account is fetched and
                    // scanned for the row's login. The first match wins and ends the loop. If
                    // nothing matches or an error is recorded, the list keeps its default
                    // selection.
                    DataSet dsModifyID = ControlClass.GetAccount(gError);
                    if ((dsModifyID != null) && gError.NoErrorStatus)
                    {
                        int deptID = -1;
                        foreach (DataRow drow in dsModifyID.Tables[0].Rows)
                        {
                            if (drow["AccountLogin"].ToString() == lbGVLogin.Text)
                            {
                                deptID = -1;
                                // TryParse leaves 0 in deptID when it fails, so an empty or
                                // non-numeric DepartmentID is forced back to -1, the same "no
                                // department" value used on create.
                                if (Int32.TryParse(drow["DepartmentID"].ToString(), out deptID))
                                {
                                    gvEditDept1.SelectedValue = deptID.ToString();
                                }
                                else
                                {
                                    deptID = -1;
                                    gvEditDept1.SelectedValue = deptID.ToString();
                                }
                                break;
                            }
                        }
                     }
                 }
            }
             
        }

        //---------------------
        private void LoadLangStrings()
        {
            //-----mask display messages here
            TextBoxWatermarkExtender1.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender1").ToString();
            // GetLocalResourceObject reads the page's local resources for the current culture.
            // Page_Load reloads the texts on every request.
            TextBoxWatermarkExtender2.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender2").ToString();

            msgAccount = GetLocalResourceObject("msgAccount").ToString();
            msgCreateSuccess = GetLocalResourceObject("msgCreateSuccess").ToString();
            msgModifyLoginLevel = GetLocalResourceObject("msgModifyLoginLevel").ToString();            
            msgUpdateSuccess = GetLocalResourceObject("msgUpdateSuccess").ToString();
            msgDeleteRight = GetLocalResourceObject("msgDeleteRight").ToString();
            msgDeleteSuccess = GetLocalResourceObject("msgDeleteSuccess").ToString();
        }
        /// <summary>
        /// Per-request message texts. They are not kept in view state, so they are valid only after
        /// LoadLangStrings has run in Page_Load.
        /// </summary>
        private string msgAccount;
        private string msgCreateSuccess;
        private string msgModifyLoginLevel;
        private string msgUpdateSuccess;
        private string msgDeleteRight;
        private string msgDeleteSuccess;        
    }

}
