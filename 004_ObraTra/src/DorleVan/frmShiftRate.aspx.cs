/*
 * Lets a user maintain the pay rates of a shift: a basic rate per weekday or holiday, and up to
 * three early and three late overtime rates per rate type. On the first request, Page_Load fills
 * the shift and rate-type lists, and each list's DataBound handler puts an empty-valued
 * placeholder at the top. Three grids read through ObjectDataSources. Their Selecting handlers
 * turn a placeholder selection into -1 and hand over the shared _error, which the matching
 * Selected handler then reports. Saving a basic rate replaces any existing rate for the same
 * shift, type and day. Overtime rows take the next free slot number from ShiftClass.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObraTra.Account;
using System.Data;
using ObraTra.Shared;

namespace ObraTra.DorleVan
{
    public partial class frmShiftRate : System.Web.UI.Page
    {
        #region Member Variables

        /// <summary>
        /// Members after ModeAdd take the following values, so ModeEdit is 2 and ModeAddNewRecord
        /// is 3.
        /// </summary>
        public enum Button_Mode
        {
            ModeAdd = 1,
            ModeEdit,
            ModeAddNewRecord,
        }

        /// <summary>
        /// Shared by the data source event pairs: each Selecting handler replaces it with a fresh
        /// AccessError and passes it as pError, and the Selected handler reads whichever one the
        /// latest Selecting stored.
        /// </summary>
        AccessError _error = new AccessError();

        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs on every request, including postbacks raised by buttons and list changes.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden on every request, so a message appears only on the request whose handler
            // calls Show.
            ucMessageBox.Visible = false;

            // Lists are filled only on the first request; on postbacks their items and selections
            // come back from view state, and rebinding here would reset the selected shift and
            // rate types.
            if (!IsPostBack)
            {
                LoadRateType();
                LoadShiftID();

                // set daily overtime type to Late by default 
                rblOvertimeType.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// Reads the rate types once and binds the same table to both the basic and overtime lists.
        /// On error it shows and logs the message and returns before DataBind, so both lists stay
        /// empty and get no placeholder.
        /// </summary>
        private void LoadRateType()
        {
            AccessError error = new AccessError();

            DataSet dataSet = ShiftClass.GetShiftRateType(error);

            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadRateType, " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadRateType, " + error.ErrorMessage);

                return;
            }

            // populate for basic rate
            ddlBasicRateType.DataSource = dataSet.Tables[0].DefaultView;
            ddlBasicRateType.DataTextField = "Misc_Type";
            ddlBasicRateType.DataValueField = "Misc_TypeID";
            ddlBasicRateType.DataBind();

            // populate for overtime rate
            ddlOvertimeRateType.DataSource = dataSet.Tables[0].DefaultView;
            ddlOvertimeRateType.DataTextField = "Misc_Type";
            ddlOvertimeRateType.DataValueField = "Misc_TypeID";
            ddlOvertimeRateType.DataBind();
        }

        /// <summary>
        /// Runs after DataBind, so the placeholder sits above the bound items; its empty value is
        /// what the Selecting handlers test for, and int.Parse fails on it when a rate is saved.
        /// </summary>
        protected void ddlBasicRateType_DataBound(object sender, EventArgs e)
        {
            ddlBasicRateType.Items.Insert(0, new ListItem("<-- Please Select -->", ""));
        }

        protected void ddlOvertimeRateType_DataBound(object sender, EventArgs e)
        {
            ddlOvertimeRateType.Items.Insert(0, new ListItem("<-- Please Select -->", ""));
        }

        /// <summary>
        /// Fills the shift list with display text FormattedShiftName and value Shift_ID; on error
        /// the list is left unbound and empty.
        /// </summary>
        private void LoadShiftID()
        {
            AccessError error = new AccessError();

            DataSet dataSet = ShiftClass.GetAllShiftsForDropDownList(error);

            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadShiftID, " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadShiftID, " + error.ErrorMessage);
                
                return;
            }

            ddlShiftID.DataSource = dataSet.Tables[0].DefaultView;
            ddlShiftID.DataTextField = "FormattedShiftName";
            ddlShiftID.DataValueField = "Shift_ID";
            ddlShiftID.DataBind();
        }

        protected void ddlShiftID_DataBound(object sender, EventArgs e)
        {
            ddlShiftID.Items.Insert(0, new ListItem("<-- Please Select -->", ""));
        }

        #endregion

        #region Basic Rate

        /// <summary>
        /// Saves the entered basic rate for every ticked day, in the order Sunday (0) to Saturday
        /// (6) and then Holiday (7). AddBasicRate returns true on failure, so the first failing day
        /// stops the loop: days already handled stay saved, later days are skipped, and neither the
        /// success message nor the grid refresh happens. For example, with Monday and Wednesday
        /// ticked, AddBasicRate(1) runs and then AddBasicRate(3).
        /// </summary>
        protected void btnUpdateBasicRate_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is written when no day is ticked.
                if (!chkDayMon.Checked && !chkDayTue.Checked && !chkDayWed.Checked &&
                    !chkDayThu.Checked && !chkDayFri.Checked && !chkDaySat.Checked &&
                    !chkDaySun.Checked && !chkDayHoliday.Checked)
                {
                    // must select a shift day
                    ucMessageBox.Show(MessageController.MessageType.Error, "Please select at least a day for the new basic rate setup");
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "Please select at least a day for the new basic rate setup");

                    return;
                }

                // add basic rate for the days
                if (chkDaySun.Checked)
                {
                    if (AddBasicRate(0))
                    {
                        return;
                    }
                }

                if (chkDayMon.Checked)
                {
                    if (AddBasicRate(1))
                    {
                        return;
                    }
                }

                if (chkDayTue.Checked)
                {
                    if (AddBasicRate(2))
                    {
                        return;
                    }
                }

                if (chkDayWed.Checked)
                {
                    if (AddBasicRate(3))
                    {
                        return;
                    }
                }

                if (chkDayThu.Checked)
                {
                    if (AddBasicRate(4))
                    {
                        return;
                    }
                }

                if (chkDayFri.Checked)
                {
                    if (AddBasicRate(5))
                    {
                        return;
                    }
                }

                if (chkDaySat.Checked)
                {
                    if (AddBasicRate(6))
                    {
                        return;
                    }
                }

                if (chkDayHoliday.Checked)
                {
                    if (AddBasicRate(7))
                    {
                        return;
                    }
                }

                // Reached only when every ticked day was saved without error.
                ucMessageBox.Show(MessageController.MessageType.Success, "Basic rate is updated successfully");
                AppLogClass.WriteLog("Report", LogLevel.INFO, "Basic rate is updated successfully");

                gvBasicRate.DataBind();
            }
            catch (Exception exception)
            {

                ucMessageBox.Show(MessageController.MessageType.Error, "btnUpdateBasicRate_Click exception," + exception.Message);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "btnUpdateBasicRate_Click exception," + exception.Message);
            }
        }

        /// <summary>
        /// Returns true on failure, the reverse of a success flag. It parses the shift, rate type
        /// and rate from the form, looks for an existing basic rate with the same shift, type and
        /// day, deletes it if found, and then adds the new one. An empty placeholder value or
        /// non-numeric rate text makes a Parse call throw, which the catch turns into a true
        /// result.
        /// </summary>
        private bool AddBasicRate(int pDay)
        {
            bool blnError = false;

            try
            {
                int shiftID = int.Parse(ddlShiftID.SelectedValue);
                int rateTypeID = int.Parse(ddlBasicRateType.SelectedValue);
                // The visible rate-type text is stored along with its id.
                string rateTypeString = ddlBasicRateType.SelectedItem.Text;
                RateCategory rateCategory = RateCategory.Basic;
                double rate = double.Parse(txtBasicRate.Text);

                AppLogClass.WriteLog("Report", LogLevel.INFO, "Check shift rate, ShiftID:[" + shiftID + "], rateTypeID:[" + rateTypeID +
                                                                                  "], day:[" + pDay + "], category:[" + rateCategory + "]");

                AccessError error = new AccessError();
                // The day number goes to ShiftClass as a string, e.g. "7" for Holiday.
                bool blnRateExist = ShiftClass.IsShiftRateExist(shiftID, rateTypeID, rateCategory, pDay.ToString(), error);

                if (!error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, error.ErrorMessage);

                    return true;
                }

                if (blnRateExist)
                {
                    // current rate exist, remove it first ...
                    AppLogClass.WriteLog("Report", LogLevel.INFO, "Duplicate, delete shift rate, ShiftID:[" +
                                shiftID + "], rateTypeID:[" + rateTypeID + "], day:[" + pDay + "], category:[" + rateCategory + "]");
                    
                    // A fresh AccessError for each call keeps an earlier status from being read as
                    // this call's result.
                    error = new AccessError();
                    ShiftClass.DeleteShiftRate(shiftID, rateTypeID, rateCategory, pDay.ToString(), error);

                    if (!error.NoErrorStatus)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                        AppLogClass.WriteLog("Report", LogLevel.ERROR, error.ErrorMessage);

                        return true;
                    }
                }

                // add new rate ...
                AppLogClass.WriteLog("Report", LogLevel.INFO, "Adding shift rate, ShiftID:[" + shiftID + "], rateTypeID:[" + rateTypeID +
                                "], day:[" + pDay + "], category:[" + rateCategory + "]");

                error = new AccessError();
                // The 0 is the hour argument; basic rates carry no hours, while overtime rows pass
                // the value from txtOvertimeHour.
                ShiftClass.AddShiftRate(shiftID, rateTypeID, rateTypeString, pDay.ToString(), rateCategory, rate, 0, error);

                if (!error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, error.ErrorMessage);

                    return true;
                }
            }
            catch (Exception exception)
            {
                blnError = true;
                ucMessageBox.Show(MessageController.MessageType.Error, "AddBasicRate exception, day:[" + pDay + "] - " + exception.Message);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "AddBasicRate exception, day:[" + pDay + "] - " + exception.Message);
            }

            return blnError;
        }

        /// <summary>
        /// Builds the arguments for the basic-rate select method. A placeholder selection becomes
        /// -1 for shift or rate type; otherwise the selected value is passed as its string. The
        /// category is always Basic.
        /// </summary>
        protected void objDataSourceBasicRate_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            _error = new AccessError();

            e.InputParameters["pError"] = _error;

            // Basic Rate
            if (ddlShiftID.SelectedValue == "")
            {
                e.InputParameters["pShiftID"] = -1;
            }
            else
            {
                e.InputParameters["pShiftID"] = ddlShiftID.SelectedValue;
            }

            if (ddlBasicRateType.SelectedValue == "")
            {
                e.InputParameters["pRateTypeID"] = -1;
            }
            else
            {
                e.InputParameters["pRateTypeID"] = ddlBasicRateType.SelectedValue;
            }

            // The category is passed as its integer value, not as the enum.
            e.InputParameters["pRateCategory"] = (int)RateCategory.Basic;
        }

        /// <summary>
        /// Reports an error that the select method recorded in the AccessError handed over in
        /// Selecting.
        /// </summary>
        protected void objDataSourceBasicRate_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// All three grids filter by shift, so each is rebound when it changes.
        /// </summary>
        protected void ddlShiftID_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvBasicRate.DataBind();
            gvOvertimeEarly.DataBind();
            gvOvertimeLate.DataBind();
        }

        /// <summary>
        /// Only the basic grid filters by the basic rate type.
        /// </summary>
        protected void ddlBasicRateType_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvBasicRate.DataBind();
        }

        /// <summary>
        /// Handler of the header checkbox. When it is ticked, its own state is copied to the
        /// checkbox in cell 0 of every row on the grid; when it is cleared, every row checkbox is
        /// cleared.
        /// </summary>
        protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chkGridView;
            CheckBox chkHeader = (CheckBox)gvBasicRate.HeaderRow.FindControl("chkSelectAll");

            // check if it's checked            
            if (chkHeader.Checked)
            {
                // process all row cells
                foreach (GridViewRow gridRow in gvBasicRate.Rows)
                {
                    chkGridView = (CheckBox)gridRow.Cells[0].FindControl("chkGridview");
                    chkGridView.Checked = ((CheckBox)sender).Checked;
                }
            }
            else
            {
                // deselect all rows
                foreach (GridViewRow gridRow in gvBasicRate.Rows)
                {
                    chkGridView = (CheckBox)gridRow.Cells[0].FindControl("chkGridview");
                    chkGridView.Checked = false;
                }
            }
        }

        /// <summary>
        /// Column 1 is hidden with CSS rather than removed, so it is still rendered and RemoveRates
        /// can read the SID text from Cells[1]; pager rows are left alone.
        /// </summary>
        protected void gvBasicRate_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // hide the 'Select' hyperlink button
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                e.Row.Cells[1].Style.Add("display", "none");
            }
        }

        /// <summary>
        /// Checks that at least one row is ticked, stopping at the first ticked row, before
        /// RemoveRates gathers them all.
        /// </summary>
        protected void btnRemoveBasicRate_Click(object sender, EventArgs e)
        {
            // check whether any items are selected for removal
            bool blnSelectedItem = false;

            for (int i = 0; i < gvBasicRate.Rows.Count; i++)
            {
                GridViewRow row = gvBasicRate.Rows[i];

                bool isChecked = ((CheckBox)row.FindControl("chkGridview")).Checked;

                if (isChecked)
                {
                    blnSelectedItem = true;

                    break;
                }
            }

            if (!blnSelectedItem)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Please select at least a rate to remove");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Please select at least a rate to remove");
                return;
            }

            // begin process remove list of rate
            RemoveRates();
        }

        /// <summary>
        /// Collects the SID text from column 1 of every ticked row and deletes them in one batch
        /// call. Only rows in gvBasicRate.Rows are looked at, which are the rows of the page
        /// currently shown. The grid is rebound only when the batch reports no error.
        /// </summary>
        private void RemoveRates()
        {
            ArrayList list = new ArrayList();

            // loop every row cell and check if it's checked
            for (int i = 0; i < gvBasicRate.Rows.Count; i++)
            {
                GridViewRow row = gvBasicRate.Rows[i];

                bool isChecked = ((CheckBox)row.FindControl("chkGridview")).Checked;

                string SID = gvBasicRate.Rows[i].Cells[1].Text;

                if (isChecked)
                {
                    AppLogClass.WriteLog("Report", LogLevel.INFO, "Deleting rate, SID:[" + SID + "]");
                    list.Add(SID);
                }
            }
            
            AccessError error = new AccessError();
            ShiftClass.DeleteRateBySIDBatch(list, error);

            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, error.ErrorMessage);
                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, "Rates are deleted successfully");
            AppLogClass.WriteLog("Report", LogLevel.INFO, "Rates are deleted successfully");

            gvBasicRate.DataBind();
        }
        #endregion

        #region Overtime Rate
        
        /// <summary>
        /// Both overtime grids filter by the overtime rate type.
        /// </summary>
        protected void ddlOvertimeRateType_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvOvertimeEarly.DataBind();
            gvOvertimeLate.DataBind();
        }
       
        /// <summary>
        /// Parses the shift, overtime rate type, rate and hour, then sends them to the early or
        /// late path according to the radio list.
        /// </summary>
        protected void btnAddOvertimeRate_Click(object sender, EventArgs e)
        {
            int shiftID = int.Parse(ddlShiftID.SelectedValue);
            int rateTypeID = int.Parse(ddlOvertimeRateType.SelectedValue);
            string rateTypeString = ddlOvertimeRateType.SelectedItem.Text;
            RateCategory rateCategory = RateCategory.Overtime;
            double rate = double.Parse(txtOvertimeRate.Text);
            int hour = int.Parse(txtOvertimeHour.Text);

            // 0 - Early
            // 1 - Late
            if (rblOvertimeType.SelectedIndex == 0)
            {
                AddEarlyOvertime(shiftID, rateTypeID, rateTypeString, rateCategory, rate, hour);
            }
            else
            {
                AddLateOvertime(shiftID, rateTypeID, rateTypeString, rateCategory, rate, hour);
            }
        }

        /// <summary>
        /// Early overtime rows use negative slot numbers. GetNextShiftDayID with true returns the
        /// next free slot for this shift, type and category. Any value below -3 is refused, so at
        /// most three early rows exist: if -1, -2 and -3 are taken and -4 comes back, nothing is
        /// added. Otherwise the row is added under that slot with the entered hour, and only the
        /// early grid is rebound.
        /// </summary>
        private void AddEarlyOvertime(int pShiftID, int pRateTypeID, string pRateString, RateCategory pRateCategory, double pRate, int pHour)
        {
            AccessError error = new AccessError();

            // get next available shift day id
            int nextAvailableDay = ShiftClass.GetNextShiftDayID(true, pShiftID, pRateTypeID, pRateCategory, error);

            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, error.ErrorMessage);

                return;
            }

            // -3  is the max id for early overtime,  -3, -2, -1
            if (nextAvailableDay < -3)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Max records reached - [" + pRateString + "] rate type for the current shift");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Max records reached - [" + pRateString + "] rate type for the current shift");

                return;
            }

            // add early overtime
            error = new AccessError();
            ShiftClass.AddShiftRate(pShiftID, pRateTypeID, pRateString, nextAvailableDay.ToString(), pRateCategory, pRate, pHour, error);

            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, error.ErrorMessage);

                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, "Early Overtime Rate is added successfully");
            AppLogClass.WriteLog("Report", LogLevel.INFO, "Early Overtime Rate is added successfully");

            gvOvertimeEarly.DataBind();
         }

        /// <summary>
        /// Late overtime uses positive slot numbers, found with GetNextShiftDayID(false, ...). A
        /// result above 3 is refused, so once slots 1, 2 and 3 exist, a returned 4 adds nothing. On
        /// success only the late grid is rebound.
        /// </summary>
        private void AddLateOvertime(int pShiftID, int pRateTypeID, string pRateString, RateCategory pRateCategory, double pRate, int pHour)
        {
            AccessError error = new AccessError();

            // get next available shift day id
            int nextAvailableDay = ShiftClass.GetNextShiftDayID(false, pShiftID, pRateTypeID, pRateCategory, error);

            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, error.ErrorMessage);

                return;
            }

            // 3  is the max id for late overtime,  1, 2, 3
            if (nextAvailableDay > 3)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Max records reached - [" + pRateString + "] rate type for the current shift");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Max records reached - [" + pRateString + "] rate type for the current shift");

                return;
            }

            // add late overtime
            error = new AccessError();
            ShiftClass.AddShiftRate(pShiftID, pRateTypeID, pRateString, nextAvailableDay.ToString(), pRateCategory, pRate, pHour, error);

            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, error.ErrorMessage);

                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, "Late Overtime Rate is added successfully");
            AppLogClass.WriteLog("Report", LogLevel.INFO, "Late Overtime Rate is added successfully");

            gvOvertimeLate.DataBind();
        }

        /// <summary>
        /// Same arguments as the basic-rate select, but taken from the overtime rate type and with
        /// the Overtime category. pIsEarlyOvertime true limits the grid to early rows.
        /// </summary>
        protected void objDataSourceOvertimeEarly_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            _error = new AccessError();

            e.InputParameters["pError"] = _error;

            // Overtime Rate
            if (ddlShiftID.SelectedValue == "")
            {
                e.InputParameters["pShiftID"] = -1;
            }
            else
            {
                e.InputParameters["pShiftID"] = ddlShiftID.SelectedValue;
            }

            if (ddlOvertimeRateType.SelectedValue == "")
            {
                e.InputParameters["pRateTypeID"] = -1;
            }
            else
            {
                e.InputParameters["pRateTypeID"] = ddlOvertimeRateType.SelectedValue;
            }

            e.InputParameters["pRateCategory"] = (int)RateCategory.Overtime;
            e.InputParameters["pIsEarlyOvertime"] = true;
        }

        /// <summary>
        /// Reads the _error stored by the early Selecting handler.
        /// </summary>
        protected void objDataSourceOvertimeEarly_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Mirrors the early handler, but with pIsEarlyOvertime false, so the grid shows late rows.
        /// </summary>
        protected void objDataSourceOvertimeLate_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            _error = new AccessError();

            e.InputParameters["pError"] = _error;

            // Overtime Rate
            if (ddlShiftID.SelectedValue == "")
            {
                e.InputParameters["pShiftID"] = -1;
            }
            else
            {
                e.InputParameters["pShiftID"] = ddlShiftID.SelectedValue;
            }

            if (ddlOvertimeRateType.SelectedValue == "")
            {
                e.InputParameters["pRateTypeID"] = -1;
            }
            else
            {
                e.InputParameters["pRateTypeID"] = ddlOvertimeRateType.SelectedValue;
            }

            e.InputParameters["pRateCategory"] = (int)RateCategory.Overtime;
            e.InputParameters["pIsEarlyOvertime"] = false;
        }

        /// <summary>
        /// Reads the _error stored by the late Selecting handler.
        /// </summary>
        protected void objDataSourceOvertimeLate_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Refuses when the early grid shows no rows. Otherwise it asks ShiftClass to delete an
        /// early overtime rate for the selected shift and rate type, using the true flag; no grid
        /// row selection is involved. The grid is rebound only on success.
        /// </summary>
        protected void btnRemoveEarlyOvertime_Click(object sender, EventArgs e)
        {
            if (gvOvertimeEarly.Rows.Count <= 0)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "No rate to delete");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "No rate to delete");

                return;
            }

            int shiftID = int.Parse(ddlShiftID.SelectedValue);
            int rateTypeID = int.Parse(ddlOvertimeRateType.SelectedValue);
            RateCategory rateCategory = RateCategory.Overtime;

            AccessError error = new AccessError();
            ShiftClass.DeleteOvertimeShiftRate(shiftID, rateTypeID, rateCategory, true, error);

            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, error.ErrorMessage);
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Success, "Last Overtime Rate is deleted successfully");
                AppLogClass.WriteLog("Report", LogLevel.INFO, "Last Overtime Rate is deleted successfully");

                gvOvertimeEarly.DataBind();
            }
        }

        /// <summary>
        /// Late counterpart of the early remove handler: it passes false as the early flag, checks
        /// and rebinds gvOvertimeLate, and reports any error without rebinding.
        /// </summary>
        protected void btnRemoveLateOvertime_Click(object sender, EventArgs e)
        {
            if (gvOvertimeLate.Rows.Count <= 0)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "No rate to delete");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "No rate to delete");
                
                return;
            }

            int shiftID = int.Parse(ddlShiftID.SelectedValue);
            int rateTypeID = int.Parse(ddlOvertimeRateType.SelectedValue);
            RateCategory rateCategory = RateCategory.Overtime;

            AccessError error = new AccessError();
            ShiftClass.DeleteOvertimeShiftRate(shiftID, rateTypeID, rateCategory, false, error);

            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, error.ErrorMessage);
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Success, "Last Overtime Rate is deleted successfully");
                AppLogClass.WriteLog("Report", LogLevel.INFO, "Last Overtime Rate is deleted successfully");

                gvOvertimeLate.DataBind();
            }

        }

        #endregion
    }
}
