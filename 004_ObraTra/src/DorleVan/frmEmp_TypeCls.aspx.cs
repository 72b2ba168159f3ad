/*
 * Serves the employee type maintenance page: a form adds a type, and a GridView bound to an
 * ObjectDataSource lists, updates and deletes types. Each grid data operation is paired with a
 * fresh AccessError in the _error field. The -ing handler creates it and passes it as the pError
 * argument, and the matching -ed handler reads the same object to show an error or a success
 * message. Names are limited to 15 characters and descriptions to 50, and duplicate names are
 * rejected through EmpTypeClass before any write. A type still linked to employees is not deleted
 * by the grid; instead its ID is kept in ViewState, a confirmation popup is shown, and the Yes
 * button performs the delete.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using ObraTra.Account;
using ObraTra.BelsaNixAccessManager;

using System.Data.Odbc;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;


#endregion // Using Directives

namespace ObraTra.DorleVan
{
    /// <summary>
    /// Function: Report 
    /// Description: Maintain employee types (add, update and delete)
    /// </summary>
    public partial class frmEmp_TypeCls : Page
    {
        /// <summary>
        /// Shared between each -ing handler and its -ed handler within one postback; ASP.NET
        /// creates a new page object per request, so errors never carry across requests.
        /// </summary>
        private AccessError _error = new AccessError();
        #region Page Events

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden on every load, so a message appears only when a handler in this request calls
            // Show.
            ucMessageBox.Visible = false;
        }

        /// <summary>
        /// Event handle for Add button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            //Validate Employee Type
            string empTypeName = txtEmployeeType.Text.Trim();
            string empTypeDesc = txtDescription.Text.Trim();

            // Limits are checked on the trimmed text; for example, "  Manager  " counts as 7
            // characters.
            if (empTypeName.Length > 15)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Employee type [" + empTypeName + "] cannot be more than 15 characters");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Employee type [" + empTypeName + "] cannot be more than 15 characters");

                return;
            }
            if(empTypeDesc.Length >50)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Description [" + empTypeDesc + "] cannot be more than 50 characters");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Description [" + empTypeDesc + "] cannot be more than 50 characters");

                return;
            }

            _error = new AccessError();
            // Passes -1 as the ID when adding, while the update path passes the edited row's own
            // ID; the lookup's error is checked before its result is trusted.
            bool ExistStatus = EmpTypeClass.IsEmployeeTypeExist(-1, empTypeName, _error);
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);

                return;
            }

            if (ExistStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Employee type [" + empTypeName + "] is already exist in database");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Employee type [" + empTypeName + "] is already exist in database");

                return;
            }

            AppLogClass.WriteLog("Report", LogLevel.INFO, "Adding employee type - name:[" + empTypeName + "], description:[" + empTypeDesc + "]");

            // A fresh AccessError, so state from the existence check does not carry into the add
            // result.
            _error = new AccessError();
            EmpTypeClass.AddEmployeeType(empTypeName, empTypeDesc, _error);

            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);

                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, "Employee type [" + empTypeName + "] has been added successfully");
            AppLogClass.WriteLog("Report", LogLevel.INFO, "Employee type [" + empTypeName + "] has been added successfully");

            // Rebinding reloads the grid so the new type appears.
            gvType.DataBind();
        }

        #endregion // Event Handlers

        #region GridView Event Handlers

        /// <summary>
        /// Event handle for ObjectDataSource "Selecting" event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void objDataSourceType_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            // This object is handed to the select method as its pError argument and read back in
            // objDataSourceType_Selected after the select runs.
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        /// <summary>
        /// Event handle for ObjectDataSource "Selected" event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void objDataSourceType_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // Relies on Selecting having run first in the same request and replaced _error.
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Event handle for ObjectDataSource "Updating" event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void objDataSourceType_Updating(object sender, ObjectDataSourceMethodEventArgs e)
        {
            // The grid supplies values under its own field names; they are trimmed here and
            // validated against the same limits as the add form.
            string empTypeID = Convert.ToString(e.InputParameters["EmpTypeID"]).Trim();
            string empTypeName = Convert.ToString(e.InputParameters["EmpTypeName"]).Trim();
            string description = Convert.ToString(e.InputParameters["EmpTypeDesc"]).Trim();

            if(empTypeName.Length>15)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Employee type [" + empTypeName + "] cannot be more than 15 characters");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Employee type [" + empTypeName + "] cannot be more than 15 characters");

                // Cancelling stops the ObjectDataSource from calling the update method.
                e.Cancel = true;
                return;
            }

            if(description.Length>50)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Description [" + description + "] cannot be more than 50 characters");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Description [" + description + "] cannot be more than 50 characters");

                e.Cancel = true;
                return;
            }

            _error = new AccessError();
            // int.Parse throws if the grid's ID value is not an integer string; the existence
            // check receives the row's ID along with the name.
            bool ExistStatus = EmpTypeClass.IsEmployeeTypeExist(int.Parse(empTypeID),empTypeName, _error);
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);

                e.Cancel = true;
                return;
            }

            if (ExistStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Employee type [" + empTypeName + "] is already exist in database");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Employee type [" + empTypeName + "] is already exist in database");

                e.Cancel = true;
                return;
            }

            AppLogClass.WriteLog("Report", LogLevel.INFO, "Updating employee type - name:[" + empTypeName + "], Description:[" + description + "]");

            //pass to method parameter
            _error = new AccessError();
            // The values are re-added under the update method's parameter names and the grid's
            // names are removed, because ObjectDataSource picks the method by matching parameter
            // names; the ID is passed on as the trimmed string.
            e.InputParameters["pError"] = _error;
            e.InputParameters["pTypeID"] = empTypeID;
            e.InputParameters["pTypeName"] = empTypeName;
            e.InputParameters["pDescription"] = description;
            e.InputParameters.Remove("EmpTypeID");
            e.InputParameters.Remove("EmpTypeName");
            e.InputParameters.Remove("EmpTypeDesc");
        }

        /// <summary>
        /// Event handle for ObjectDataSource "Updated" event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void objDataSourceType_Updated(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // Reads the AccessError that objDataSourceType_Updating placed in pError.
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);

                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, "Employee type is updated successfully");
            AppLogClass.WriteLog("Report", LogLevel.INFO, "Employee type is updated successfully");
        }

        /// <summary>
        /// Event handle for GridView "OnRowDeleting" event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvType_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The ID comes from the lblTypeID label in the deleted row, which stays in the markup
            // even though gvType_RowCreated hides its column.
            Label lbl = (Label)gvType.Rows[e.RowIndex].FindControl("lblTypeID");
            // Setting this delete parameter feeds the ObjectDataSource delete, which runs only if
            // this handler does not cancel.
            objDataSourceType.DeleteParameters["pTypeID"].DefaultValue = lbl.Text;

            //Check if any employee linked to this employee type
            AccessError error = new AccessError();
            bool linkedStatus = EmpTypeClass.IsTypeLinkedToEmployee(int.Parse(lbl.Text), error);
            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, error.ErrorMessage);

                e.Cancel = true;
                return;
            }
            // A linked type is not deleted by the grid: its ID goes into ViewState for
            // btnYes_Click, the confirmation popup opens, and the grid delete is cancelled.
            if (linkedStatus)
            {
                this.ViewState["DeleteGroupID"] = lbl.Text;

                mdlPopup.Show();

                e.Cancel = true;
                return;
            }

            AppLogClass.WriteLog("Report", LogLevel.INFO, "Deleting employee type - typeID:[" + lbl.Text + "]");
        }

        /// <summary>
        /// Event handle for ObjectDataSource "Deleting" event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void objDataSourceType_Deleting(object sender, ObjectDataSourceMethodEventArgs e)
        {
            // Same pairing as for select: this object becomes pError for the delete method and is
            // read in objDataSourceType_Deleted.
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        /// <summary>
        /// Event handle for ObjectDataSource "Deleted" event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void objDataSourceType_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {

            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);

                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, "Employee type is deleted successfully");
            AppLogClass.WriteLog("Report", LogLevel.INFO, "Employee type is deleted successfully");
        }

        /// <summary>
        /// Event handle for GridView "OnRowCreated" event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvType_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first cell of every non-pager row with CSS rather than removing it, so
            // controls in that column are still rendered and can be found on postback.
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                e.Row.Cells[0].Style.Add("display", "none");
            }
        }

        #endregion //GridView Event Handlers

        #region Modal Popup Event Handlers

        /// <summary>
        /// Click event for message box popup YES button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnYes_Click(object sender, EventArgs e)
        {
            // Acts only when gvType_RowDeleting has stored an ID; the delete goes straight to
            // EmpTypeClass instead of through the ObjectDataSource.
            if (this.ViewState["DeleteGroupID"] != null)
            {
                AppLogClass.WriteLog("Report", LogLevel.INFO, "Deleting employee type - typeID:[" + this.ViewState["DeleteGroupID"].ToString() + "]");

                int empTypeID = int.Parse(this.ViewState["DeleteGroupID"].ToString());

                _error = new AccessError();
                EmpTypeClass.DeleteEmployeeType(empTypeID,_error);

                if (!_error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);

                    // On failure the ID stays in ViewState, so pressing Yes again retries the same
                    // type.
                    return;
                }
                else
                {
                    ucMessageBox.Show(MessageController.MessageType.Success, "Employee type is deleted successfully");
                    AppLogClass.WriteLog("Report", LogLevel.INFO, "Employee type is deleted successfully");

                    gvType.DataBind();

                    // Cleared only after a successful delete.
                    this.ViewState["DeleteGroupID"] = null;
                }
            }
        }

        /// <summary>
        /// Click event for the message box popup NO button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnNo_Click(object sender, EventArgs e)
        {
        }
        #endregion // Modal Popup Event Handlers
}
}
