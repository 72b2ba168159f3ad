/*
 * Adds an employee record for one selected user ID, with an employee number and optional group and
 * employee type, once UserEmpClass.IsUserIDExist reports that ID as absent. On first load the user
 * list comes from UserClass.GetAllUser and the group and type lists from their data sets, each
 * headed by a blank-valued Please Select item. Submitting checks the inputs, calls
 * UserEmpClass.AddEmployee and rebinds the grid. The grid's data source and the page share an
 * error object through _error, set in Selecting and read in Selected.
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

using ObraTra.Account;
using ObraTra.BelsaNixAccessManager;
using AccessManagerCore;

namespace ObraTra.DorleVan
{
    public class frmEmpUserClass : System.Web.UI.Page
    {
        protected MessageController ucMessageBox;
        protected Label lblUserID;
        protected DropDownList ddlUserID;
        protected RequiredFieldValidator UserIDRequired;
        protected Label lblEmployeeNo;
        protected TextBox txtEmployeeNo;
        protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected Label lblGroupType;
        protected DropDownList ddlGroupType;
        protected Label lblEmployeeType;
        protected DropDownList ddlEmpoyeeType;
        protected Button btnSubmit;
        protected GridView gvEmployee;
        protected ObjectDataSource objDataSourceEmployee;

        /// <summary>
        /// Replaced in Selecting and read in Selected, so both events of one select see the same
        /// error object.
        /// </summary>
        private AccessError _error = new AccessError();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden on every request; handlers later in the same request show it again when they
            // report something.
            ucMessageBox.Visible = false;

            if (!IsPostBack)
            {
                LoadUserID();
                LoadGroupType();
                LoadEmployeeType();
            }
        }

        /// <summary>
        /// Items are added by hand, not data bound, so no DataBound handler runs and the
        /// placeholder is added before the loop. Each item shows the ID, a dash and the first name,
        /// and uses the ID alone as value: user 12 gives value "12". On failure the list stays
        /// empty.
        /// </summary>
        private void LoadUserID()
        {
            AccessError objAccessError = new AccessError();
            List<UserMap> objUserList = UserClass.GetAllUser(objAccessError);

            if (!objAccessError.NoErrorStatus)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadUserID(frmEmpUserClass), " + objAccessError.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadUserID(frmEmpUserClass), " + objAccessError.ErrorMessage);
                return;
            }

            this.ddlUserID.Items.Add(new ListItem("<-- Please Select -->", ""));
            foreach (UserMap tmpUser in objUserList)
            {
                this.ddlUserID.Items.Add(new ListItem(tmpUser.UserID.ToString() + " - " + tmpUser.FirstName, tmpUser.UserID.ToString()));
            }
        }

        private void LoadGroupType()
        {
            AccessError error = new AccessError();
            DataSet objDataSet = EmpGroupClass.GetAllEmpGroup(error);
            if (!error.NoErrorStatus)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadGroupType(frmEmpUserClass), " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadGroupType(frmEmpUserClass), " + error.ErrorMessage);
                return;
            }

            ddlGroupType.DataSource = objDataSet.Tables[0].DefaultView;
            ddlGroupType.DataTextField = "Emp_Group";
            ddlGroupType.DataValueField = "EmpGroup_ID";
            ddlGroupType.DataBind();
        }

        private void LoadEmployeeType()
        {
            AccessError error = new AccessError();
            DataSet objDataSet = EmpTypeClass.GetAllEmpType(error);
            if (!error.NoErrorStatus)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadEmployeeType(frmEmpUserClass), " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadEmployeeType(frmEmpUserClass), " + error.ErrorMessage);
                return;
            }

            ddlEmpoyeeType.DataSource = objDataSet.Tables[0].DefaultView;
            ddlEmpoyeeType.DataTextField = "EmpTypeName";
            ddlEmpoyeeType.DataValueField = "EmpTypeID";
            ddlEmpoyeeType.DataBind();
        }

        /// <summary>
        /// Runs after DataBind so the placeholder is not cleared; its empty value becomes a null
        /// group ID in btnSubmit_Click.
        /// </summary>
        protected void ddlGroupType_DataBound(object sender, EventArgs e)
        {
            ddlGroupType.Items.Insert(0, new ListItem("<-- Please Select -->", ""));
        }

        protected void ddlEmpoyeeType_DataBound(object sender, EventArgs e)
        {
            ddlEmpoyeeType.Items.Insert(0, new ListItem("<-- Please Select -->", ""));
        }

        /// <summary>
        /// Leave entitlement and balance are always sent as null, and the set and modify times are
        /// both read from DateTime.Now at submission.
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string userID = ddlUserID.SelectedValue;
            string empNumber = txtEmployeeNo.Text.Trim();
            int? leaveEntitle = null;
            double? leaveBalance = null;
            int? empGroupID = null;
            int? empTypeID = null;
            DateTime setTime = DateTime.Now;
            DateTime modifyTime = DateTime.Now;

            if (ddlGroupType.SelectedValue == "")
            {
                empGroupID = null;
            }
            else
            {
                empGroupID = int.Parse(ddlGroupType.SelectedValue);
            }

            if (ddlEmpoyeeType.SelectedValue == "")
            {
                empTypeID = null;
            }
            else
            {
                empTypeID = int.Parse(ddlEmpoyeeType.SelectedValue);
            }

            AccessError objAccessError = new AccessError();

            // A failed lookup ends the submit, so nothing is added when the exists check could not
            // run.
            bool indicator = UserEmpClass.IsUserIDExist(userID, objAccessError);
            if (!objAccessError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, objAccessError.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, objAccessError.ErrorMessage);
                return;
            }

            // True means the selected ID is already present, so adding it again is refused.
            if (indicator)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "User ID [" + userID + "] already exist in database");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "User ID [" + userID + "] already exist in database");
                return;
            }

            // Length is checked after Trim, so 15 characters with surrounding spaces still pass;
            // an empty number is not rejected here.
            if (empNumber.Length > 15)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Employee number [" + empNumber + "] cannot be more than 15 characters");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Employee number [" + empNumber + "] cannot be more than 15 characters");
                return;
            }

            AppLogClass.WriteLog("Report", LogLevel.INFO, "Adding employee detail - UserID:[" + userID + "], EmpNo:[" + empNumber + "], LeaveEnt:[" + leaveEntitle + "], LeaveBal:[" + leaveBalance + "]");
            // A new error object, so the earlier lookup's status cannot be read as the add's
            // result.
            objAccessError = new AccessError();

            UserEmpClass.AddEmployee(userID, empNumber, leaveEntitle, leaveBalance, empGroupID, empTypeID, setTime, modifyTime, objAccessError);
            if (!objAccessError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, objAccessError.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, objAccessError.ErrorMessage);
                return;
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Success, "Employee details of User ID [" + userID + "] has been added successfully");
                AppLogClass.WriteLog("Report", LogLevel.INFO, "Employee details of User ID [" + userID + "] has been added successfully");
                // Rebinds the grid so the new employee record is listed.
                gvEmployee.DataBind();
            }
        }

        /// <summary>
        /// Only pError is set here, with a new object on each select so an older error is not shown
        /// again.
        /// </summary>
        protected void objDataSourceEmployee_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceEmployee_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }
        }
    }
}
