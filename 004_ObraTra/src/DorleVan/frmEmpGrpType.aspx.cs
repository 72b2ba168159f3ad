/*
 * Lets a user filter employees by employee number, first name and group, tick rows in a grid, and
 * give every ticked user a chosen group type, employee type or both in one batch update. On first
 * load it fills the filter and assignment drop-downs from the group and type data sets, and each
 * drop-down's DataBound handler adds a blank-valued first item. Searching rebinds the grid, which
 * makes objDataSourceEmployee raise Selecting, where the filters become query parameters and a new
 * error object goes into _error, and then Selected, which reports that object's error. Assigning
 * first checks for a ticked row and at least one chosen value, then calls UpdateUser.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using ObraTra.Account;

namespace ObraTra.DorleVan
{
    public class frmEmpGrpTypeClass : System.Web.UI.Page
    {
        protected Label lblHeader;
        protected MessageController ucMessageBox;
        protected Label lblFirstName;
        protected TextBox txtFirstName;
        protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender2;
        protected Label lblEmployeeNo;
        protected TextBox txtEmployeeNo;
        protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected Label lblGroupType;
        protected DropDownList ddlGroupType;
        protected Button btnSearch;
        protected HtmlGenericControl GridViewDIVUser;
        protected GridView gvEmployee;
        protected Label lblAssignGroupType;
        protected DropDownList ddlAssignGroupType;
        protected Label lblEmployeeType;
        protected DropDownList ddlAssignEmpoyeeType;
        protected Button btnAssign;
        protected ObjectDataSource objDataSourceEmployee;

        /// <summary>
        /// Error holder shared by the data source's Selecting and Selected events; Selecting
        /// replaces it on each select, so Selected reads the result of that same query.
        /// </summary>
        private AccessError _error = new AccessError();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden on every request so a message from an earlier postback does not stay on
            // screen; later handlers in the same request show it again when needed.
            ucMessageBox.Visible = false;

            // The indicator value only picks the header text: 1 or any unknown value gives the
            // combined title, 2 and 3 the single ones. With no indicator the header text is left
            // unchanged.
            if (Request.QueryString["indicator"] != null)
            {
                if (Request.QueryString["indicator"].ToString() == "1")
                {
                    lblHeader.Text = "Assign Employee / Group Type";
                }
                else if (Request.QueryString["indicator"].ToString() == "2")
                {
                    lblHeader.Text = "Assign Group Type";
                }
                else if (Request.QueryString["indicator"].ToString() == "3")
                {
                    lblHeader.Text = "Assign Employee Type";
                }
                else
                {
                    lblHeader.Text = "Assign Employee / Group Type";
                }
            }

            // Lists are loaded only on the first request; on postbacks view state keeps their
            // items and the user's selections.
            if (!IsPostBack)
            {
                LoadGroupType();
                LoadEmployeeType();
            }
        }

        /// <summary>
        /// Runs after DataBind, so the inserted item is not cleared by binding; its empty value is
        /// what Selecting turns into a null group filter.
        /// </summary>
        protected void ddlGroupType_DataBound(object sender, EventArgs e)
        {
            ddlGroupType.Items.Insert(0, new ListItem("<-- All -->", ""));
        }

        /// <summary>
        /// This item's empty value is how btnAssign_Click and UpdateUser tell that no group type is
        /// to be assigned.
        /// </summary>
        protected void ddlAssignGroupType_DataBound(object sender, EventArgs e)
        {
            ddlAssignGroupType.Items.Insert(0, new ListItem("<-- Not Selected -->", ""));
        }

        protected void ddlAssignEmpoyeeType_DataBound(object sender, EventArgs e)
        {
            ddlAssignEmpoyeeType.Items.Insert(0, new ListItem("<-- Not Selected -->", ""));
        }

        /// <summary>
        /// One data set feeds both the search filter and the assignment list, so both show the same
        /// groups, with the group ID as value. On a failed fetch neither list is bound and the
        /// error is shown and logged.
        /// </summary>
        private void LoadGroupType()
        {
            AccessError error = new AccessError();
            DataSet objDataSet = EmpGroupClass.GetAllEmpGroup(error);
            if (!error.NoErrorStatus)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadGroupType(frmEmpGrpTypeClass), " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadGroupType(frmEmpGrpTypeClass), " + error.ErrorMessage);
                return;
            }

            ddlGroupType.DataSource = objDataSet.Tables[0].DefaultView;
            ddlGroupType.DataTextField = "Emp_Group";
            ddlGroupType.DataValueField = "EmpGroup_ID";
            ddlGroupType.DataBind();

            ddlAssignGroupType.DataSource = objDataSet.Tables[0].DefaultView;
            ddlAssignGroupType.DataTextField = "Emp_Group";
            ddlAssignGroupType.DataValueField = "EmpGroup_ID";
            ddlAssignGroupType.DataBind();
        }

        /// <summary>
        /// Fills only the assignment list for employee types; the search has no employee type
        /// filter, and Selecting always passes pEmpType as null.
        /// </summary>
        private void LoadEmployeeType()
        {
            AccessError error = new AccessError();
            DataSet objDataSet = EmpTypeClass.GetAllEmpType(error);
            if (!error.NoErrorStatus)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadEmployeeType(frmEmpGrpTypeClass), " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadEmployeeType(frmEmpGrpTypeClass), " + error.ErrorMessage);
                return;
            }

            ddlAssignEmpoyeeType.DataSource = objDataSet.Tables[0].DefaultView;
            ddlAssignEmpoyeeType.DataTextField = "EmpTypeName";
            ddlAssignEmpoyeeType.DataValueField = "EmpTypeID";
            ddlAssignEmpoyeeType.DataBind();
        }

        /// <summary>
        /// Rebinding makes the grid ask objDataSourceEmployee for rows, which runs the Selecting
        /// and Selected handlers below.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            gvEmployee.DataBind();
        }

        /// <summary>
        /// A field left empty becomes a null parameter, otherwise its trimmed text is passed. The
        /// test uses the untrimmed text, so input of only spaces is passed as an empty string, not
        /// null. pUserID and pEmpType are always null here.
        /// </summary>
        protected void objDataSourceEmployee_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            // A new instance for each select, so an error from an earlier query is not reported
            // again.
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
            e.InputParameters["pUserID"] = null;
            e.InputParameters["pEmpType"] = null;
            if (txtEmployeeNo.Text == "")
            {
                e.InputParameters["pEmployeeNo"] = null;
            }
            else
            {
                e.InputParameters["pEmployeeNo"] = txtEmployeeNo.Text.Trim();
            }
            if (ddlGroupType.SelectedValue == "")
            {
                e.InputParameters["pGroupType"] = null;
            }
            else
            {
                // Values are the EmpGroup_ID values bound in LoadGroupType; the All item's empty
                // value is caught above before parsing.
                e.InputParameters["pGroupType"] = int.Parse(ddlGroupType.SelectedValue);
            }
            if (txtFirstName.Text == "")
            {
                e.InputParameters["pFirstName"] = null;
            }
            else
            {
                e.InputParameters["pFirstName"] = txtFirstName.Text.Trim();
            }
        }

        /// <summary>
        /// _error is the same object passed as pError in Selecting, so its status reflects this
        /// select call.
        /// </summary>
        protected void objDataSourceEmployee_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Copies the header box to each row's chkGridview box: when ticked, rows take the sender's
        /// Checked value, otherwise all row boxes are cleared.
        /// </summary>
        protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbheader = (CheckBox)gvEmployee.HeaderRow.FindControl("chkSelectAll");

            if (cbheader.Checked == true)
            {
                foreach (GridViewRow row in gvEmployee.Rows)
                {
                    CheckBox cbrow = (CheckBox)row.Cells[0].FindControl("chkGridview");
                    cbrow.Checked = ((CheckBox)sender).Checked;
                }
            }
            else
            {
                foreach (GridViewRow row in gvEmployee.Rows)
                {
                    CheckBox cbrow = (CheckBox)row.Cells[0].FindControl("chkGridview");
                    cbrow.Checked = false;
                }
            }
        }

        /// <summary>
        /// Stops at the first ticked row, since one is enough to proceed; UpdateUser scans all rows
        /// again to collect the IDs.
        /// </summary>
        protected void btnAssign_Click(object sender, EventArgs e)
        {
            bool isSelected = false;
            for (int i = 0; i < gvEmployee.Rows.Count; i++)
            {
                GridViewRow gdRow = gvEmployee.Rows[i];
                bool stateChecked = ((CheckBox)gdRow.FindControl("chkGridview")).Checked;
                if (stateChecked)
                {
                    isSelected = true;
                    break;
                }
            }

            if (!isSelected)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, "Please select at least a user before assigning group type or employee type");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Please select at least a user before assigning group type or employee type");
                return;
            }

            // One of the two lists may be left blank, but not both; the blank one is then passed
            // as null.
            if (ddlAssignEmpoyeeType.SelectedValue == "" && ddlAssignGroupType.SelectedValue == "")
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, "No group type or employee type is selected");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "No group type or employee type is selected");
                return;
            }

            UpdateUser();
        }

        /// <summary>
        /// Collects the lblUserID text of every ticked row, so rows with IDs 7 and 9 ticked give
        /// the list "7","9", and sends it with the nullable group and type IDs in one batch call.
        /// </summary>
        private void UpdateUser()
        {
            ArrayList arrayList = new ArrayList();

            for (int i = 0; i < gvEmployee.Rows.Count; i++)
            {
                GridViewRow gdRow = gvEmployee.Rows[i];
                bool stateChecked = ((CheckBox)gdRow.FindControl("chkGridview")).Checked;
                Label lblUserID = (Label)gdRow.FindControl("lblUserID");
                if (stateChecked)
                {
                    arrayList.Add(lblUserID.Text);
                }
            }

            // Null means not chosen: with only a group type picked, employeeType stays null when
            // passed on.
            int? groupType = null;
            int? employeeType = null;

            if (ddlAssignGroupType.SelectedValue != "")
            {
                groupType = int.Parse(ddlAssignGroupType.SelectedValue);
            }

            if (ddlAssignEmpoyeeType.SelectedValue != "")
            {
                employeeType = int.Parse(ddlAssignEmpoyeeType.SelectedValue);
            }

            AccessError error = new AccessError();
            UserEmpClass.UpdateEmployeeByGroupEmployeeBatch(arrayList, groupType, employeeType, error);
            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, error.ErrorMessage);
                return;
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Success, "Group type or employee type are assigned successfully");
                AppLogClass.WriteLog("Report", LogLevel.INFO, "Group type or employee type are assigned successfully");
                // On success the grid is rebound with the current filters so it shows the new
                // assignments.
                gvEmployee.DataBind();
            }
        }
    }
}
