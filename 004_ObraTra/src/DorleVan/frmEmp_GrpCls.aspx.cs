/*
 * Code-behind for a page that manages employee group types. A group is added from two text boxes,
 * and groups are edited or deleted through a GridView bound to an ObjectDataSource. Each path
 * trims the input, enforces the name and description length limits, checks for duplicates through
 * EmpGroupClass, shows the outcome in the message box and logs it under "Report". The _error field
 * links each data source "-ing" event, which creates a fresh AccessError and passes it as pError,
 * to the matching "-ed" event, which reads that same instance after the data method runs. Deleting
 * a group linked to employees goes through a modal popup: the group ID waits in ViewState until
 * btnYes_Click deletes it directly.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace ObraTra.DorleVan
{
    public partial class frmEmp_GrpCls : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the error object shared by a paired "-ing"/"-ed" handler within one request; each
        /// operation replaces it before use so an earlier status is never read.
        /// </summary>
        private Account.AccessError _error = new Account.AccessError();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The message box starts hidden on every request, and any handler that later has an
            // outcome calls Show.
            ucMessageBox.Visible = false;            
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            string groupName = txtGroupName.Text.Trim();
            string description = txtDescription.Text.Trim();

            // Lengths are measured after trimming, so "  abc  " counts as 3 characters, and a
            // 16-character name is rejected before any database call.
            if (groupName.Length > 15)
            {
                ucMessageBox.Show(Account.MessageController.MessageType.Error,
                    "Group type [" + groupName + "] cannot be more than 15 characters");
                Account.AppLogClass.WriteLog("Report", Account.LogLevel.ERROR,
					"Group type [" + groupName + "] cannot be more than 15 characters");
                return;
            }

            if (description.Length > 50)
            {
				ucMessageBox.Show(Account.MessageController.MessageType.Error,
					"Description [" + description + "] cannot be more than 50 characters");
				Account.AppLogClass.WriteLog("Report", Account.LogLevel.ERROR,
					"Description [" + description + "] cannot be more than 50 characters");
                return;
            }

			Account.AppLogClass.WriteLog("Report", Account.LogLevel.INFO,
				"Adding employee group type - name:[" + groupName + "], description:[" + description + "]");

			// The new-group check passes -1 as the ID, while the update path passes the edited
			// row's ID.
			_error = new Account.AccessError();
			bool isGroupExist = EmpGroupClass.IsGroupTypeExist(-1, groupName, _error);
			// The lookup status is checked first because isGroupExist means nothing when the
			// lookup failed.
			if (!_error.NoErrorStatus)
			{
				ucMessageBox.Show(Account.MessageController.MessageType.Error,
					_error.ErrorMessage);
				Account.AppLogClass.WriteLog("Report", Account.LogLevel.ERROR, _error.ErrorMessage);
				return;
			}
			if (isGroupExist)
			{
				ucMessageBox.Show(Account.MessageController.MessageType.Error,
					"Group Type [" + groupName + "] is already exist in database");
				Account.AppLogClass.WriteLog("Report", Account.LogLevel.ERROR,
					"Group Type [" + groupName + "] is already exist in database");
				return;
			}

			// This is reset again so that AddGroup's status is not mixed with the status left by
			// the lookup.
			_error = new Account.AccessError();
			EmpGroupClass.AddGroup(groupName, description, _error);

			if (!_error.NoErrorStatus)
			{
				ucMessageBox.Show(Account.MessageController.MessageType.Error, _error.ErrorMessage);
				Account.AppLogClass.WriteLog("Report", Account.LogLevel.ERROR, _error.ErrorMessage);
				return;
			}

            ucMessageBox.Show(Account.MessageController.MessageType.Success,
                    "Employee group type [" + groupName + "] has been added successfully");
			Account.AppLogClass.WriteLog("Report", Account.LogLevel.INFO,
				"Employee group type [" + groupName + "] has been added successfully");

			// The grid is rebound only on success, so it shows the new row.
			gvGroup.DataBind();
        }

        protected void objDataSourceGroup_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
			// The select method receives this instance through pError, and the Selected handler
			// reads it through the field.
			_error = new Account.AccessError();
			e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceGroup_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
			if (!_error.NoErrorStatus)
			{
				ucMessageBox.Show(Account.MessageController.MessageType.Error, _error.ErrorMessage);
				Account.AppLogClass.WriteLog("Report", Account.LogLevel.ERROR, _error.ErrorMessage);
			}
        }

        protected void objDataSourceGroup_Updating(object sender, ObjectDataSourceMethodEventArgs e)
        {
            // Edited values arrive keyed by the grid's bound field names; they are trimmed and
            // checked against the same 15- and 50-character limits as the add path.
            string ID = Convert.ToString(e.InputParameters["EmpGroup_ID"]).Trim();
            string groupName = Convert.ToString(e.InputParameters["Emp_Group"]).Trim();
            string description = Convert.ToString(e.InputParameters["Emp_Grp_Desc"]).Trim();

            if (groupName.Length > 15)
            {
                ucMessageBox.Show(Account.MessageController.MessageType.Error,
                    "Group type [" + groupName + "] cannot be more than 15 characters");
                Account.AppLogClass.WriteLog("Report", Account.LogLevel.ERROR,
                    "Group type [" + groupName + "] cannot be more than 15 characters");
                // Cancelling stops the data source from invoking its update method.
                e.Cancel = true;
                return;
            }

            if (description.Length > 50)
            {
                ucMessageBox.Show(Account.MessageController.MessageType.Error,
                    "Description [" + description + "] cannot be more than 50 characters");
                Account.AppLogClass.WriteLog("Report", Account.LogLevel.ERROR,
                    "Description [" + description + "] cannot be more than 50 characters");
                e.Cancel = true;
                return;
            }

			Account.AppLogClass.WriteLog("Report", Account.LogLevel.INFO,
				"Updating employee group type - name:[" + groupName + "], Description:[" + description + "]");

			// New keys are added and the grid's keys removed, so the update method is invoked with
			// pError, pGroupID, pGroupName and pDescription.
			_error = new Account.AccessError();
			e.InputParameters["pError"] = _error;
			e.InputParameters["pGroupID"] = ID;
			e.InputParameters["pGroupName"] = groupName;
			e.InputParameters["pDescription"] = description;

			// Remove the old input parameter
			e.InputParameters.Remove("EmpGroup_ID");
			e.InputParameters.Remove("Emp_Group");
			e.InputParameters.Remove("Emp_Grp_Desc");

			// A separate error object keeps _error, already passed as pError, untouched for the
			// Updated handler; int.Parse throws if the ID is not numeric.
			Account.AccessError newError = new Account.AccessError();
			bool isGroupNameExist = EmpGroupClass.IsGroupTypeExist(int.Parse(ID), groupName, newError);
			if (!newError.NoErrorStatus)
			{
				ucMessageBox.Show(Account.MessageController.MessageType.Error, newError.ErrorMessage);
				Account.AppLogClass.WriteLog("Report", Account.LogLevel.ERROR, newError.ErrorMessage);
				e.Cancel = true;
			}
			// Neither check returns early, so an error and a duplicate can both be shown; either
			// one cancels the update.
			if (isGroupNameExist)
			{
				ucMessageBox.Show(Account.MessageController.MessageType.Error,
					"Group Type [" + groupName + "] is already exist in database");
				Account.AppLogClass.WriteLog("Report", Account.LogLevel.ERROR,
					"Group Type [" + groupName + "] is already exist in database");
				e.Cancel = true;
			}
        }

        protected void objDataSourceGroup_Updated(object sender, ObjectDataSourceStatusEventArgs e)
        {
			// This reads the instance that the Updating handler passed as pError.
			if (!_error.NoErrorStatus)
			{
				ucMessageBox.Show(Account.MessageController.MessageType.Error, _error.ErrorMessage);
				Account.AppLogClass.WriteLog("Report", Account.LogLevel.ERROR, _error.ErrorMessage);
				return;
			}

			ucMessageBox.Show(Account.MessageController.MessageType.Success,
					"Employee group type is updated successfully");
			Account.AppLogClass.WriteLog("Report", Account.LogLevel.INFO,
					"Employee group type is updated successfully");

        }

        protected void gvGroup_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The group ID comes from the label in the deleted row's first cell, which is hidden
            // by gvGroup_RowCreated but still present.
            Label lblGroupID = (Label)gvGroup.Rows[e.RowIndex].FindControl("lblGroupID");
            
            // Set the input parameter in order to set to ObjectDataSource
            objDataSourceGroup.DeleteParameters["pGroupID"].DefaultValue = lblGroupID.Text;

            // The link check uses its own error object; int.Parse throws if the label text is not
            // numeric.
            Account.AccessError newError = new Account.AccessError();
			bool isLinked = EmpGroupClass.IsGroupLinkedToEmployee(int.Parse(lblGroupID.Text), newError);
			if (!newError.NoErrorStatus)
			{
				ucMessageBox.Show(Account.MessageController.MessageType.Error, newError.ErrorMessage);
				Account.AppLogClass.WriteLog("Report", Account.LogLevel.ERROR, newError.ErrorMessage);
				e.Cancel = true;
				return;
			}

            // A linked group is not deleted through the grid: its ID is kept in ViewState so it
            // survives the popup's postback, and the grid delete is cancelled.
            if (isLinked)
            {
                ViewState["DeleteGroupID"] = lblGroupID.Text;
                this.mdlPopup.Show();

                e.Cancel = true;
                return;
            }

			// An unlinked group proceeds to the data source, which then raises Deleting and
			// Deleted.
			Account.AppLogClass.WriteLog("Report", Account.LogLevel.INFO,
				"Deleting employee group type - groupID:[" + lblGroupID.Text + "]");
        }

        protected void objDataSourceGroup_Deleting(object sender, ObjectDataSourceMethodEventArgs e)
        {
			// The delete method receives a fresh error object, which the Deleted handler then
			// reads.
			_error = new Account.AccessError();
			e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceGroup_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
			// The status set during the delete method is read here through the shared field.
			if (!_error.NoErrorStatus)
			{
				ucMessageBox.Show(Account.MessageController.MessageType.Error, _error.ErrorMessage);
				Account.AppLogClass.WriteLog("Report", Account.LogLevel.ERROR, _error.ErrorMessage);
				return;
			}

			ucMessageBox.Show(Account.MessageController.MessageType.Success,
					"Employee group type is deleted successfully");
			Account.AppLogClass.WriteLog("Report", Account.LogLevel.INFO,
					"Employee group type is deleted successfully");
        }

        protected void gvGroup_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hide the ID column
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                // Every row except the pager gets display:none on column 0, which hides the ID
                // while keeping its controls in the page.
                e.Row.Cells[0].Style.Add("display", "none");
            }
        }

        protected void btnYes_Click(object sender, EventArgs e)
        {
            // With no pending linked delete the value is null and the click does nothing.
            if (ViewState["DeleteGroupID"] != null)
            {
				Account.AppLogClass.WriteLog("Report", Account.LogLevel.INFO,
					"Deleting employee group type - groupID:[" + ViewState["DeleteGroupID"].ToString() + "]");

                int groupID = int.Parse(ViewState["DeleteGroupID"].ToString());

				_error = new Account.AccessError();
                // This deletes through EmpGroupClass directly, bypassing the data source events,
                // so the outcome is reported here.
                EmpGroupClass.DeleteGroup(groupID, _error);
				if (!_error.NoErrorStatus)
				{
					ucMessageBox.Show(Account.MessageController.MessageType.Error, _error.ErrorMessage);
					Account.AppLogClass.WriteLog("Report", Account.LogLevel.ERROR, _error.ErrorMessage);
					// On failure the handler returns before clearing ViewState, so the ID stays
					// pending.
					return;
				}
				ucMessageBox.Show(Account.MessageController.MessageType.Success,
					"Employee group type is deleted successfully");
				Account.AppLogClass.WriteLog("Report", Account.LogLevel.INFO,
					"Employee group type is deleted successfully");

				gvGroup.DataBind();
                // The pending ID is cleared only after a successful delete and rebind.
                ViewState["DeleteGroupID"] = null;
            }
        }

        /// <summary>
        /// Nothing happens here, so a stored DeleteGroupID stays in ViewState.
        /// </summary>
        protected void btnNo_Click(object sender, EventArgs e)
        { 
        }
    }
}
