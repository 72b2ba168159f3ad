/*
 * Lets a user pick an employee group from ddlGroupType, shows which shift schedules belong to it
 * as ticked rows in gvShift, and saves the ticked set back as the group's schedule. Page_Load
 * fills the group list once, and ddlGroupType_DataBound adds an empty-valued placeholder that
 * later handlers treat as "no group chosen". The grid's hidden column 1 carries each shift ID,
 * read when ticking rows for a selected group and when saving. objDataSourceShift_Selecting and
 * objDataSourceShift_Selected share the _error field to report failures of the grid's data load.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Web.SessionState;
using ObraTra.Account;

namespace ObraTra.DorleVan
{
    public partial class frmEmpGrpSchCls : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by the two objDataSourceShift handlers. Selecting hands a fresh instance to the
        /// data source as its pError argument, and Selected reads the error state that select call
        /// left on it.
        /// </summary>
        private AccessError _error = new AccessError(); 

        #region Page Events

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden at the start of every request so a message from an earlier postback does not
            // linger. Handlers that need to report something call Show on it.
            ucMessageBox.Visible = false;
            if (!IsPostBack)
            {
                // Bound only on the first request, so a postback does not rebind the list and lose
                // the user's current group selection.
                LoadGroupType();
            }
        }

        #endregion

        private void LoadGroupType()
        {
            AccessError pError = new AccessError();

            // Failures come back through pError rather than as exceptions. When an error is
            // reported, ds is not touched and the list is left unbound.
            DataSet ds = EmpGroupClass.GetAllEmpGroup(pError);

            if (!pError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadGroupType(frmEmpGrpSchCls), " + pError.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadGroupType(frmEmpGrpSchCls), " + pError.ErrorMessage);
                return;
            }


            ddlGroupType.DataSource = ds.Tables[0].DefaultView;
            // Emp_Group is the visible text. EmpGroup_ID becomes the item value that AssignShift
            // and ddlGroupType_SelectedIndexChanged parse with int.Parse.
            ddlGroupType.DataTextField = "Emp_Group";
            ddlGroupType.DataValueField = "EmpGroup_ID";
            ddlGroupType.DataBind();
        }

        protected void ddlGroupType_DataBound(object sender, EventArgs e)
        {
            // Runs after each DataBind, so the placeholder always sits at index 0. Its empty value
            // is the "no group chosen" test used elsewhere.
            ddlGroupType.Items.Insert(0, new ListItem("<-- Please Select -->", ""));
        }

        protected void objDataSourceShift_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            // A new instance for each select, so an error from an earlier load cannot be reported
            // again.
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceShift_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);

            }
        }

        protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox mCheckBox;
            CheckBox chkHeader = (CheckBox)gvShift.HeaderRow.FindControl("chkSelectAll");

            // Sets the chkGridview box in every grid row to match the header box: all ticked when
            // it is checked, all cleared when it is not.
            if (chkHeader.Checked == true)
            {
                foreach (GridViewRow dr in gvShift.Rows)
                {
                    mCheckBox = ((CheckBox)dr.Cells[0].FindControl("chkGridview"));
                    
                    mCheckBox.Checked = ((CheckBox)sender).Checked;
                }
            }
            else
            {
                foreach (GridViewRow dr in gvShift.Rows)
                {
                    mCheckBox = ((CheckBox)dr.Cells[0].FindControl("chkGridview"));
                    
                    mCheckBox.Checked = false;
                }            
            
            }
            
        }

        protected void gvShift_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                // Column 1 holds the shift ID. It is hidden with CSS rather than removed, so its
                // Text still exists server-side for AssignShift and
                // ddlGroupType_SelectedIndexChanged. Pager rows are skipped because they do not
                // share the data rows' cell layout.
                e.Row.Cells[1].Style.Add("display", "none");
            }

       }

        protected void btnAssign_Click(object sender, EventArgs e)
        {
            //Check Whether At least One Shift Is Selected
            bool isSelected = false;

            // isSelected becomes true as soon as one ticked row is found; saving is refused when none is
            // ticked.
            for (int i = 0; i < gvShift.Rows.Count; i++)
            {
                GridViewRow Row = gvShift.Rows[i];
                bool CheckedFlag = ((CheckBox)Row.FindControl("chkGridview")).Checked;

                if (CheckedFlag == true)
                {
                    isSelected = true;
                    break;
                }
            }

            if (isSelected == false)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Please select at least a shift schedule before assigning to group type");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Please select at least a shift schedule before assigning to group type");
                return;
            
            }

            //Delete First Then Add
            AssignShift();


        }

        /// <summary>
        /// Replaces the group's schedule by deleting every existing assignment and then adding one
        /// per ticked row. If an add fails, the loop stops and no success message is shown. The
        /// delete and any adds already done are not undone.
        /// </summary>
        private void AssignShift()
        {
            // The placeholder with its empty value means no group type was chosen.
            if (ddlGroupType.SelectedValue == "")
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Please select a group type before assigning shift schedule");
                return;
            }
            // Safe to parse here because the only non-empty values are EmpGroup_ID values bound in
            // LoadGroupType.
            int iGroupID = int.Parse(ddlGroupType.SelectedValue);

            AccessError pError = new AccessError();
            // Clearing first means shifts that were unticked since the last save are dropped, and
            // ticked ones are not added twice.
            EmpGroupClass.DeleteShiftScheduleByGroupID(iGroupID, pError);
            if (!pError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, pError.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, pError.ErrorMessage);
                return;
            }
            
            // then add
            bool err= false;

            for (int i = 0; i < gvShift.Rows.Count; i++)
            {
                GridViewRow Row = gvShift.Rows[i];
                
                bool CheckedFlag = ((CheckBox)Row.FindControl("chkGridview")).Checked;

                // Text of the hidden ID column. It is parsed with int.Parse only for ticked rows.
                string sShiftID = gvShift.Rows[i].Cells[1].Text; 
                if (CheckedFlag == true)
                {
                    AppLogClass.WriteLog("Report", LogLevel.INFO, "Adding shift to group, groupID:["+ iGroupID + "], shiftID:["+ sShiftID+"]");

                    // A fresh error object per add, so an earlier call's status cannot trigger or
                    // mask a failure here.
                    pError = new AccessError();
                    EmpGroupClass.AddShiftSchedule(iGroupID, int.Parse(sShiftID), pError);
                    
                    if (!pError.NoErrorStatus)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, pError.ErrorMessage);
                        AppLogClass.WriteLog("Report", LogLevel.ERROR, pError.ErrorMessage);
                        err = true;
                        break;
                    }

                }
            }
            if (!err)
            {
                ucMessageBox.Show(MessageController.MessageType.Success, "Group [" + ddlGroupType.SelectedItem.Text + "]'s schedule is updated successfully");
                AppLogClass.WriteLog("Report", LogLevel.INFO, "Group [" + ddlGroupType.SelectedItem.Text + "]'s schedule is updated successfully");
            }

        }

        protected void ddlGroupType_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Choosing the placeholder clears every tick and skips the database query.
            if (ddlGroupType.SelectedValue == "")
            {
                //Reset the checkbox for selection

                for (int i = 0; i < gvShift.Rows.Count; i++)
                {
                    GridViewRow Row = gvShift.Rows[i];

                    CheckBox ck = ((CheckBox)Row.FindControl("chkGridview"));
                    ck.Checked = false;

                }

                return;
            
            }


            AccessError pError = new AccessError();
            int iGroupID = int.Parse(ddlGroupType.SelectedValue);
            AppLogClass.WriteLog("Report", LogLevel.INFO, "Get schedule, groupID:["+ iGroupID + "]");
            
            // Returns the group's assigned shifts, each with a Shift_ID column matched against the
            // grid's hidden IDs below.
            DataSet ds = EmpGroupClass.GetShiftScheduleByGroupID(iGroupID, pError);

            if (!pError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, pError.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, pError.ErrorMessage);
                return;
            }

            for (int i = 0; i < gvShift.Rows.Count; i++)
            {
                GridViewRow Row = gvShift.Rows[i];
                CheckBox ck = ((CheckBox)Row.FindControl("chkGridview"));

                string sShiftID = gvShift.Rows[i].Cells[1].Text; 
                // Cleared first so ticks from the previously selected group do not survive. The
                // box is then ticked only if some returned Shift_ID matches. For example, with
                // grid IDs 3, 5 and 7 and returned IDs 5 and 7, rows 5 and 7 end ticked and row 3
                // cleared.
                ck.Checked = false;

                foreach (DataRow dr in ds.Tables[0].Rows)
                {

                    // Compared as trimmed strings, not numbers, so padding differences are ignored
                    // but "05" would not match "5".
                    if (sShiftID.Trim() == dr["Shift_ID"].ToString().Trim())
                    {
                        ck.Checked = true;
                    }   
                   
                }

            
            }

        }
    }

}
