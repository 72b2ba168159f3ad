/*
 * Lets a user add, list, edit and delete leave types: adding goes through a button, and the rest
 * goes through a GridView bound to objDataSourceLeave. Adding and editing run the same checks in
 * the same order: type length, description length, a lookup that can fail, then a duplicate-name
 * check. Each failure is shown, logged and stops the action. The _error field carries results
 * between data-source events: each -ing handler puts a fresh AccessError into pError, and the
 * matching -ed handler reads it after the data method runs.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObraTra;
using ObraTra.Account;

namespace ObraTra.DorleVan
{
    public partial class frmLeaveTyCls : System.Web.UI.Page
    {
        /// <summary>
        /// Replaced with a new instance before each data-source call, so a message from an earlier
        /// action is not reported again.
        /// </summary>
        private AccessError _error = new AccessError();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden at the start of every request, so a message appears only when a handler later
            // in the same request calls Show.
            ucMessageBox.Visible = false;
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            string strLeaveType = txtLeaveType.Text.Trim();
            string strDescription = txtDescription.Text.Trim();

            // Lengths are checked after trimming, so "Annual " counts as 6 characters and passes
            // the 15-character limit.
            if (strLeaveType.Length > 15)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Leave type [" + strLeaveType + "] cannot be more than 15 characters");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Leave type [" + strLeaveType + "] cannot be more than 15 characters");
                return;
            }

            if (strDescription.Length > 50)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Description [" + strDescription + "] cannot be more than 50 characters");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Description [" + strDescription + "] cannot be more than 50 characters");
                return;
            }

            AccessError error = new AccessError();
            // A separate AccessError is used for the lookup, so a lookup failure is reported apart
            // from the add result. This path passes -1 where the update path passes the row's own
            // parsed ID.
            bool bIsLeaveTypeExist = LeaveClass.IsLeaveTypeExist(-1, strLeaveType, error);

            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, error.ErrorMessage);
                return;
            }

            if (bIsLeaveTypeExist)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Leave type [" + strLeaveType + "] is already exist in database");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Leave type [" + strLeaveType + "] is already exist in database");
                return;
            }

            AppLogClass.WriteLog("Report", LogLevel.INFO, "Adding leave type - name:[" + strLeaveType + "], description:[" + strDescription + "]");

            _error = new AccessError();
            LeaveClass.AddLeaveType(strLeaveType, strDescription, _error);
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, "Leave type [" + strLeaveType + "] has been added successfully");
            AppLogClass.WriteLog("Report", LogLevel.INFO, "Leave type [" + strLeaveType + "] has been added successfully");

            // Rebinding reruns the select so the newly added type appears in the grid.
            gvLeave.DataBind();
        }

        /// <summary>
        /// Gives the select method a fresh AccessError through its pError parameter; Selected then
        /// reads this same object.
        /// </summary>
        protected void objDataSourceLeave_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceLeave_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }

        }

        protected void objDataSourceLeave_Updating(object sender, ObjectDataSourceMethodEventArgs e)
        {
            // Values arrive under the grid's field names. Convert.ToString turns a missing value
            // into an empty string instead of throwing.
            string strLeaveTypeID = Convert.ToString(e.InputParameters["Leave_TypeID"]).Trim();
            string strLeaveType = Convert.ToString(e.InputParameters["Leave_Type"]).Trim();
            string strDescription = Convert.ToString(e.InputParameters["Description"]).Trim();

            if (strLeaveType.Length > 15)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Leave type [" + strLeaveType + "] cannot be more than 15 characters");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Leave type [" + strLeaveType + "] cannot be more than 15 characters");
                // Setting Cancel stops the ObjectDataSource from calling its update method with
                // these values.
                e.Cancel = true;
                return;
            }

            if (strDescription.Length > 50)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Description [" + strDescription + "] cannot be more than 50 characters");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Description [" + strDescription + "] cannot be more than 50 characters");
                e.Cancel = true;
                return;
            }

            AccessError error = new AccessError();
            // int.Parse needs the hidden ID to be numeric.
            bool bIsLeaveTypeExist = LeaveClass.IsLeaveTypeExist(int.Parse(strLeaveTypeID), strLeaveType, error);

            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, error.ErrorMessage);
                e.Cancel = true;
                return;
            }

            if (bIsLeaveTypeExist)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Leave type [" + strLeaveType + "] is already exist in database");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Leave type [" + strLeaveType + "] is already exist in database");
                e.Cancel = true;
                return;
            }

            AppLogClass.WriteLog("Report", LogLevel.INFO, "Updating leave type - name:[" + strLeaveType + "], Description:[" + strDescription + "]");

            _error = new AccessError();

            // The values are re-added under the update method's parameter names and the grid's
            // names are removed, because ObjectDataSource chooses the method to call by matching
            // parameter names.
            e.InputParameters["pError"] = _error;
            e.InputParameters["pTypeID"] = strLeaveTypeID;
            e.InputParameters["pTypeName"] = strLeaveType;
            e.InputParameters["pDescription"] = strDescription;

            e.InputParameters.Remove("Leave_TypeID");
            e.InputParameters.Remove("Leave_Type");
            e.InputParameters.Remove("Description");

        }

        /// <summary>
        /// Reads the _error instance that Updating placed into pError, which the update method
        /// filled in.
        /// </summary>
        protected void objDataSourceLeave_Updated(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, "Leave type is updated successfully");
            AppLogClass.WriteLog("Report", LogLevel.INFO, "Leave type is updated successfully");
        }

        protected void gvLeave_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The ID comes from the row's lblLeaveID label, which is still rendered because
            // RowCreated hides its column with CSS instead of removing it.
            Label lblLeaveID = (Label)gvLeave.Rows[e.RowIndex].FindControl("lblLeaveID");

            // Setting the default of the pTypeID delete parameter is how the ID reaches the delete
            // method; Deleting then adds pError.
            objDataSourceLeave.DeleteParameters["pTypeID"].DefaultValue = lblLeaveID.Text;
            AppLogClass.WriteLog("Report", LogLevel.INFO, "Deleting leave type - typeID:[" + lblLeaveID.Text + "]");
        }

        protected void objDataSourceLeave_Deleting(object sender, ObjectDataSourceMethodEventArgs e)
        {
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceLeave_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, "Leave type is deleted successfully");
            AppLogClass.WriteLog("Report", LogLevel.INFO, "Leave type is deleted successfully");
        }

        protected void gvLeave_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Pager rows are skipped because their cell holds the page links. In every other row
            // the first column is hidden with display:none, so it still renders.
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                e.Row.Cells[0].Style.Add("display", "none");
            }
        }

    }
}
