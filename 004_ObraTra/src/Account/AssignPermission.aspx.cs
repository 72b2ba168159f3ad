/*
 * Lets a user pick an account and set the permissions it holds in three applications, each listed
 * in its own grid. Page_Load caches the license set in session, hides the report tab when that
 * application is disabled, and loads the texts the handlers show. Selecting an account binds the
 * grids, keeps its ID and admin flag in view state, and ticks boxes from stored grants, or ticks
 * and locks all for an admin. Applying deletes the account's grants, re-adds one per ticked box,
 * then rebinds and re-ticks.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Data.OleDb;

namespace ObraTra.Account
{
    public partial class AssignPermission : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by every data source on the page: each Selecting handler replaces it with a new
        /// object and passes it as pError, and the matching Selected handler reads it after the
        /// select has run.
        /// </summary>
        AccessError gvError = new AccessError();

        /// <summary>
        /// These texts stay null until LoadLangStrings runs at the end of Page_Load; the click and
        /// selection handlers run later in the request and rely on them.
        /// </summary>
        string msgselectedAccountIDNull;
        string msgselectedAdminStatusNull;
        string msgUpdateAdminPermission;
        string msgUpdatePermission;
        string msgDisplay;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The license set is fetched once per session; later requests reuse the cached
            // DataSet.
            if (Session["ApplicationPermission"] == null)
            {
                AccessError err = new AccessError();
                DataSet appPermission = LicenseClass.GetApplication(err);
                if (!err.NoErrorStatus == true)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "Get application license error: " + err.ErrorMessage);
                    string strPageName = System.IO.Path.GetFileName(Request.Path);
                    // The redirect is skipped when the current page is already the no-access page,
                    // which would otherwise redirect to itself.
                    if (strPageName.ToLower() != "noaccess.aspx")
                    {
                        Response.Redirect("~/NoAccess.aspx?Reason=0");
                    }
                    else
                    {
                        // Returning here leaves the session entry null, so the next request
                        // fetches the license set again.
                        return;
                    }
                }
                Session["ApplicationPermission"] = appPermission;
            }
               
            // Needs the cached set from above; it can only hide the report tab, never show it
            // again.
            this.ValidateApplicationPermissionOnTab();

            // Both are hidden on every request; the selection and apply handlers run after
            // Page_Load and make the panel visible again when they have something to show.
            ucMessageBox.Visible = false;
            permissionPanel.Visible = false;

            //Load LanguageTextID string
            LoadLangStrings();
        }

        private void ValidateApplicationPermissionOnTab()
        {
            // The first table's rows each give an ApplicationID, parsed into APPLICATION_TYPE, and
            // an Enabled value, where 0 means disabled.
            DataSet ds = (DataSet)Session["ApplicationPermission"];

            foreach (DataRow aRow in ds.Tables[0].Rows)
            {
                APPLICATION_TYPE appType = (APPLICATION_TYPE)int.Parse(aRow["ApplicationID"].ToString());
                if (appType == APPLICATION_TYPE.REPORT && int.Parse(aRow["Enabled"].ToString()) == 0)
                {
                    TabPanel2.Visible = false;
                }
            }
        }



        protected void objDataSourceAccount_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            gvError = new AccessError();
            // The select method receives this object as its pError argument and records its status
            // there for the Selected handler.
            e.InputParameters["pError"] = gvError;
           
        }

        protected void objDataSourceAccount_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // Reads the object set in the Selecting handler above, which the select has just
            // filled.
            if (!gvError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "objDataSourceAccount_Selected error: " + gvError.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "objDataSourceAccount_Selected(permission) error:" + gvError.ErrorMessage);
            }
        }


        protected void gvAccount_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                // The ID column is hidden by CSS but still rendered, so the selection handler can
                // read the account ID from Cells[0].Text.
                e.Row.Cells[0].Style.Add("display", "none");
            }
        }

        protected void gvAccount_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                int iSqlCeVersion = 0;
                iSqlCeVersion = AppLogClass.GetCurrentSqlCeVersion();
                // Schema update runs only on SQL CE version 4 or lower, before any permission grid
                // is bound.
                if (iSqlCeVersion <= 4)
                {
                    //update database schema on 4.0 platform
                    AccessError pErr = new AccessError();
                    ControlClass.UpdatePermissionDatabaseSchema(pErr);
                }
                

                // The grids must be bound first because both checkbox routines below walk their
                // rows.
                gvPermissionsControlPanel.DataBind();
                gvPermissionsAccessManager.DataBind();
                gvPermissionsReport.DataBind();
                permissionPanel.Visible = true;

                // Cell 0 holds the numeric account ID and cell 1 its display name; a non-numeric
                // ID throws and ends in the catch below.
                int selectedAccountID = int.Parse(gvAccount.SelectedRow.Cells[0].Text);
                string selectedAccount = gvAccount.SelectedRow.Cells[1].Text;
                lblDisplayPermission.Text = msgDisplay + selectedAccount;
                // The account ID and the admin flag are kept in view state because btnApply_Click
                // runs on a later postback of this page and reads both from there.
                Session["selectedAccountID"] = selectedAccountID;
                ViewState["selectedAccountID"] = selectedAccountID;

                CheckBox chkGVAdmin = (CheckBox)gvAccount.SelectedRow.FindControl("chkGVAdmin");
                // An admin gets every box ticked and locked; any other account gets boxes ticked
                // from its stored grants.
                if (chkGVAdmin.Checked == true)
                {
                    Session["selectedAdminStatus"] = 1;
                    ViewState["selectedAdminStatus"] = 1;
                    PopulateCheckBoxPermissionForAdmin();
                }
                else
                {
                    Session["selectedAdminStatus"] = 0;
                    ViewState["selectedAdminStatus"] = 0;
                    PopulateCheckBoxPermission(selectedAccountID);
                }

            }
            catch (Exception exp)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "gvAccount_SelectedIndexChanged exception:" + exp.Message);
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "gvAccount_SelectedIndexChanged exception:" + exp.Message);
            }
        }

        /// <summary>
        /// Ticks and disables the chkAllow box in each row of all three grids; rows that lack the
        /// control are passed over by the null check.
        /// </summary>
        private void PopulateCheckBoxPermissionForAdmin()
        {
            for (int i = 0; i < gvPermissionsControlPanel.Rows.Count; i++)
            {
                int permissionID = int.Parse(gvPermissionsControlPanel.Rows[i].Cells[0].Text);
                CheckBox chkAllow = (CheckBox)gvPermissionsControlPanel.Rows[i].FindControl("chkAllow");
           
                if (chkAllow != null)
                {
                        chkAllow.Checked = true;
                        chkAllow.Enabled = false;
                }
            }
            for (int i = 0; i < gvPermissionsAccessManager.Rows.Count; i++)
            {
                int permissionID = int.Parse(gvPermissionsAccessManager.Rows[i].Cells[0].Text);
                CheckBox chkAllow = (CheckBox)gvPermissionsAccessManager.Rows[i].FindControl("chkAllow");

                if (chkAllow != null)
                {
                    chkAllow.Checked = true;
                    chkAllow.Enabled = false;
                }
            }
            for (int i = 0; i < gvPermissionsReport.Rows.Count; i++)
            {
                int permissionID = int.Parse(gvPermissionsReport.Rows[i].Cells[0].Text);
                CheckBox chkAllow = (CheckBox)gvPermissionsReport.Rows[i].FindControl("chkAllow");

                if (chkAllow != null)
                {
                    chkAllow.Checked = true;
                    chkAllow.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Reads the account's stored grants and, for each grid row, clears the box and then ticks
        /// it if any grant's PermissionID equals the row's ID in cell 0. For grants {3, 7}, the row
        /// with ID 7 ends ticked and the row with ID 5 ends cleared.
        /// </summary>
        private void PopulateCheckBoxPermission(int pAccountID)
        {
            AccessError err = new AccessError();


            DataSet ds = ControlClass.GetAllPermissionByAccountID(pAccountID, err);

            // On a read error the boxes keep whatever state binding gave them, and the message box
            // shows the error.
            if (!err.NoErrorStatus == true)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "GetAllPermissionByAccountID error: " + err.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "GetAllPermissionByAccountID error:" + err.ErrorMessage);
                return;
            }

            // With no grants the method returns before clearing any box, so the boxes keep their
            // bound state instead of being cleared.
            if (ds.Tables[0].Rows.Count <= 0)
            {
                return;
            }


            for (int i = 0; i < gvPermissionsControlPanel.Rows.Count; i++)
            {
                int permissionID = int.Parse(gvPermissionsControlPanel.Rows[i].Cells[0].Text);
                CheckBox chkAllow = (CheckBox)gvPermissionsControlPanel.Rows[i].FindControl("chkAllow");

                if (chkAllow != null)
                {
                    chkAllow.Checked = false;
                    //for each permissionId, check if it is allowed
                    for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                    {
                        int db_permissionID = int.Parse(ds.Tables[0].Rows[j]["PermissionID"].ToString());
                        if (db_permissionID == permissionID)
                        {
                            chkAllow.Checked = true;
                        }
                    }
                }
            }

            // Same match as the loop above, for the Access Manager grid.
            for (int i = 0; i < gvPermissionsAccessManager.Rows.Count; i++)
            {
                int permissionID = int.Parse(gvPermissionsAccessManager.Rows[i].Cells[0].Text);
                CheckBox chkAllow = (CheckBox)gvPermissionsAccessManager.Rows[i].FindControl("chkAllow");

                if (chkAllow != null)
                {
                    chkAllow.Checked = false;
                    //for each permissionId, check if it is allowed
                    for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                    {
                        int db_permissionID = int.Parse(ds.Tables[0].Rows[j]["PermissionID"].ToString());
                        if (db_permissionID == permissionID)
                        {
                            chkAllow.Checked = true;
                        }
                    }
                }
            }

            // Same match again, for the Report grid.
            for (int i = 0; i < gvPermissionsReport.Rows.Count; i++)
            {
                int permissionID = int.Parse(gvPermissionsReport.Rows[i].Cells[0].Text);
                CheckBox chkAllow = (CheckBox)gvPermissionsReport.Rows[i].FindControl("chkAllow");

                if (chkAllow != null)
                {
                    chkAllow.Checked = false;
                    //for each permissionId, check if it is allowed
                    for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                    {
                        int db_permissionID = int.Parse(ds.Tables[0].Rows[j]["PermissionID"].ToString());
                        if (db_permissionID == permissionID)
                        {
                            chkAllow.Checked = true;
                        }
                    }
                }
            }




            return;

        }

        

        
       protected void objDataSourcePermissionControlPanel_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            gvError = new AccessError();
            e.InputParameters["pError"] = gvError;
            // Each permission data source passes its own application name, Control Panel here, as
            // pApplicationName to its select method.
            e.InputParameters["pApplicationName"] = "Control Panel";
        }

        protected void objDataSourcePermissionControlPanel_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!gvError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "objDataSourcePermissionControlPanel_Selected error: " + gvError.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "objDataSourcePermissionControlPanel_Selected error:" + gvError.ErrorMessage);
            }
        }


        protected void objDataSourcePermissionAccessManager_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            gvError = new AccessError();
            e.InputParameters["pError"] = gvError;
            // The Access Manager grid passes that application's name in the same way.
            e.InputParameters["pApplicationName"] = "Access Manager";
        }

        protected void objDataSourcePermissionAccessManager_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!gvError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "objDataSourcePermissionAccessManager_Selected error: " + gvError.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "objDataSourcePermissionAccessManager_Selected error:" + gvError.ErrorMessage);
            }
        }

        protected void objDataSourcePermissionReport_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            gvError = new AccessError();
            e.InputParameters["pError"] = gvError;
            // The Report grid passes Report in the same way.
            e.InputParameters["pApplicationName"] = "Report";
        }

        protected void objDataSourcePermissionReport_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!gvError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "objDataSourcePermissionReport_Selected error: " + gvError.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "objDataSourcePermissionReport_Selected error:" + gvError.ErrorMessage);
            }
        }

        
        protected void gvPermissionsControlPanel_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                // Cells 0 to 2 are hidden but still rendered; cell 0 holds the permission ID that
                // the checkbox routines and btnApply_Click parse.
                e.Row.Cells[0].Style.Add("display", "none");
                e.Row.Cells[1].Style.Add("display", "none");
                e.Row.Cells[2].Style.Add("display", "none");
            }
        }

        protected void gvPermissionsControlPanel_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                DataRowView dataRow = (DataRowView)e.Row.DataItem;
                // A PermissionOrder of 0 marks a heading row: it is drawn bold and coloured, cell
                // 3 spans five columns, and cell 4 is removed, so the cells after it shift left.
                int idx = int.Parse(dataRow["PermissionOrder"].ToString());
                if (idx == 0)
                {
                    e.Row.Width = Unit.Percentage(100);

                    e.Row.Style.Add("font-weight", "bold");
                    e.Row.Style.Add("background-color", "#1569C7");
                    e.Row.Style.Add("color", "white");

                    e.Row.Cells[3].ColumnSpan = 5;
                    e.Row.Cells.RemoveAt(4);
                }
            }
            
        }

        protected void gvPermissionsAccessManager_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                e.Row.Cells[0].Style.Add("display", "none");
                e.Row.Cells[1].Style.Add("display", "none");
                e.Row.Cells[2].Style.Add("display", "none");
            }
        }

        protected void gvPermissionsAccessManager_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                DataRowView dataRow = (DataRowView)e.Row.DataItem;
                // Same heading-row treatment as the Control Panel grid.
                int idx = int.Parse(dataRow["PermissionOrder"].ToString());
                if (idx == 0)
                {
                    e.Row.Width = Unit.Percentage(100);

                    e.Row.Style.Add("font-weight", "bold");
                    e.Row.Style.Add("background-color", "#1569C7");
                    e.Row.Style.Add("color", "white");

                    e.Row.Cells[3].ColumnSpan = 5;
                    e.Row.Cells.RemoveAt(4);
                }
            }

        }
        protected void gvPermissionsReport_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                e.Row.Cells[0].Style.Add("display", "none");
                e.Row.Cells[1].Style.Add("display", "none");
                e.Row.Cells[2].Style.Add("display", "none");
            }
        }

        protected void gvPermissionsReport_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                DataRowView dataRow = (DataRowView)e.Row.DataItem;
                // Same heading-row treatment for the Report grid.
                int idx = int.Parse(dataRow["PermissionOrder"].ToString());
                if (idx == 0)
                {
                    e.Row.Width = Unit.Percentage(100);

                    e.Row.Style.Add("font-weight", "bold");
                    e.Row.Style.Add("background-color", "#1569C7");
                    e.Row.Style.Add("color", "white");

                    e.Row.Cells[3].ColumnSpan = 5;
                    e.Row.Cells.RemoveAt(4);
                }
            }
        }
        /// <summary>
        /// Needs an earlier account selection, since the account ID and admin flag come from view
        /// state set by gvAccount_SelectedIndexChanged.
        /// </summary>
        protected void btnApply_Click(object sender, EventArgs e)
        {
            if (ViewState["selectedAccountID"] == null)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgselectedAccountIDNull);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgselectedAccountIDNull);
                return;
            }
            int selectAccountID = int.Parse(ViewState["selectedAccountID"].ToString());



            if (ViewState["selectedAdminStatus"] == null)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgselectedAdminStatusNull);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgselectedAdminStatusNull);
                return;
            }

            // For an admin nothing is written: the success text is shown and the grids are rebound
            // with every box ticked and locked.
            if (ViewState["selectedAdminStatus"].ToString() == "1")
            {
                ucMessageBox.Show(MessageController.MessageType.Success, msgUpdateAdminPermission);
                AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, msgUpdateAdminPermission);

                permissionPanel.Visible = true;
                gvPermissionsControlPanel.DataBind();
                gvPermissionsAccessManager.DataBind();
                gvPermissionsReport.DataBind();

                PopulateCheckBoxPermissionForAdmin();

                return;

            }



            AccessError err = new AccessError();
            bool addFailed = false;
            // All of the account's grants are removed first, so each unticked box ends with no
            // grant; if the delete fails the method returns before any add.
            ControlClass.DeletePermissionByAccountID(selectAccountID, err);
            if (!err.NoErrorStatus == true)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "DeletePermissionByAccountID, accountID:[" + selectAccountID + "], error: " + err.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "DeletePermissionByAccountID, accountID:[" + selectAccountID + "], error: " + err.ErrorMessage);
                return;
            }

            // The ticks read here are the box states posted back from the browser, before any
            // rebinding resets them.
            for (int i = 0; i < gvPermissionsControlPanel.Rows.Count; i++)
            {
                int permissionID = int.Parse(gvPermissionsControlPanel.Rows[i].Cells[0].Text);
                CheckBox chkAllow = (CheckBox)gvPermissionsControlPanel.Rows[i].FindControl("chkAllow");
                if (chkAllow.Checked)
                {
                    err = new AccessError();
                    ControlClass.AddPermissionByAccountID(selectAccountID, permissionID, err);

                    // A failed add is logged and shown, but the loop goes on with the next rows,
                    // and addFailed keeps the success message from showing.
                    if (!err.NoErrorStatus == true)
                    {
                        addFailed = true;
                        ucMessageBox.Show(MessageController.MessageType.Error, "AddPermissionByAccountID, accountID:[" + selectAccountID + "], permissionID: [" + permissionID + "], error: " + err.ErrorMessage);
                        AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "AddPermissionByAccountID, accountID:[" + selectAccountID + "], permissionID: [" + permissionID + "], error: " + err.ErrorMessage);
                    }
                    else
                    {
                        AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, "Added permission, accountID:[" + selectAccountID + "], permissionID: [" + permissionID + "]");
                    }
                }
            }

            for (int i = 0; i < gvPermissionsAccessManager.Rows.Count; i++)
            {
                int permissionID = int.Parse(gvPermissionsAccessManager.Rows[i].Cells[0].Text);
                CheckBox chkAllow = (CheckBox)gvPermissionsAccessManager.Rows[i].FindControl("chkAllow");
                if (chkAllow.Checked)
                {
                    err = new AccessError();
                    ControlClass.AddPermissionByAccountID(selectAccountID, permissionID, err);

                    if (!err.NoErrorStatus == true)
                    {
                        addFailed = true;
                        ucMessageBox.Show(MessageController.MessageType.Error, "AddPermissionByAccountID, accountID:[" + selectAccountID + "], permissionID: [" + permissionID + "], error: " + err.ErrorMessage);
                        AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "AddPermissionByAccountID, accountID:[" + selectAccountID + "], permissionID: [" + permissionID + "], error: " + err.ErrorMessage);
                    }
                    else
                    {
                        AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, "Added permission, accountID:[" + selectAccountID + "], permissionID: [" + permissionID + "]");
                    }
                }
            }
            for (int i = 0; i < gvPermissionsReport.Rows.Count; i++)
            {
                int permissionID = int.Parse(gvPermissionsReport.Rows[i].Cells[0].Text);
                CheckBox chkAllow = (CheckBox)gvPermissionsReport.Rows[i].FindControl("chkAllow");
                if (chkAllow.Checked)
                {
                    err = new AccessError();
                    ControlClass.AddPermissionByAccountID(selectAccountID, permissionID, err);

                    if (!err.NoErrorStatus == true)
                    {
                        addFailed = true;
                        ucMessageBox.Show(MessageController.MessageType.Error, "AddPermissionByAccountID, accountID:[" + selectAccountID + "], permissionID: [" + permissionID + "], error: " + err.ErrorMessage);
                        AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "AddPermissionByAccountID, accountID:[" + selectAccountID + "], permissionID: [" + permissionID + "], error: " + err.ErrorMessage);
                    }
                    else
                    {
                        AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, "Added permission, accountID:[" + selectAccountID + "], permissionID: [" + permissionID + "]");
                    }
                }
            }
            // The success text appears only when every add succeeded, including when no box was
            // ticked.
            if (!addFailed)
            {
                ucMessageBox.Show(MessageController.MessageType.Success, msgUpdatePermission);
            }

            permissionPanel.Visible = true;
            // Rebinding resets the boxes, so the block below ticks them again from what is now
            // stored.
            gvPermissionsControlPanel.DataBind();
            gvPermissionsAccessManager.DataBind();
            gvPermissionsReport.DataBind();

            
            if (ViewState["selectedAccountID"] != null)
            {
                if ((ViewState["selectedAdminStatus"] != null) && (ViewState["selectedAdminStatus"].ToString() == "1"))
                {
                    PopulateCheckBoxPermissionForAdmin();
                }
                // Re-reads the stored grants, so the boxes show what the database holds after the
                // delete and adds.
                PopulateCheckBoxPermission(int.Parse(ViewState["selectedAccountID"].ToString()));
            }
        }


        

        #region Load Language String

        //Load LanguageTextID string
        private void LoadLangStrings()
        {
            // Reads page-local resources: the three tab headers and the message texts the handlers
            // show.
            tbPanel1.HeaderText = this.GetLocalResourceObject("tbPanel1.HeaderText").ToString();
            TabPanel2.HeaderText = this.GetLocalResourceObject("TabPanel2.HeaderText").ToString();
            TabPanel3.HeaderText = this.GetLocalResourceObject("TabPanel3.HeaderText").ToString();

            

            msgselectedAccountIDNull = this.GetLocalResourceObject("msgselectedAccountIDNull").ToString();
            msgselectedAdminStatusNull = this.GetLocalResourceObject("msgselectedAdminStatusNull").ToString();
            msgUpdateAdminPermission = this.GetLocalResourceObject("msgUpdateAdminPermission").ToString();
            msgUpdatePermission = this.GetLocalResourceObject("msgUpdatePermission").ToString();
            msgDisplay = this.GetLocalResourceObject("msgDisplay").ToString();
        
        }
        #endregion


    }
}
