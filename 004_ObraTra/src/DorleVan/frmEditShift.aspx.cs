using System;
using System.Collections;
using System.Data;
using ObraTra.Account;
using AjaxControlToolkit;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ObraTra.DorleVan
{
    public class frmEditShift : System.Web.UI.Page
    {
        protected MessageController ucMessageBox;
        protected GridView gvShift;
        protected ObjectDataSource objDataSourceShift;
        protected Button btnRemove;
        protected Button btnShowPopup;
        protected ModalPopupExtender mdlPopup;
        protected Panel pnlPopup;
        protected Label Label1;
        protected MessageController PopupMessageController;
        protected Label lblShiftName;
        protected TextBox txtShiftName;
        protected RequiredFieldValidator ShiftNameRequired;
        protected Label lblDaysSun;
        protected CheckBox chkDaySun;
        protected Label lblDayMon;
        protected CheckBox chkDayMon;
        protected Label lblDayTue;
        protected CheckBox chkDayTue;
        protected Label lblDayWed;
        protected CheckBox chkDayWed;
        protected Label lblDayThu;
        protected CheckBox chkDayThu;
        protected Label lblDayFri;
        protected CheckBox chkDayFri;
        protected Label lblDaySat;
        protected CheckBox chkDaySat;
        protected Label lblDayHoliday;
        protected CheckBox chkDayHoliday;
        protected Label lblStartTime;
        protected DropDownList ddlStartTimeHour;
        protected DropDownList ddlStartTimeMin;
        protected Label lblStartGracePeriod;
        protected TextBox txtStartGrace;
        protected MaskedEditExtender MaskedEditExtender2;
        protected MaskedEditValidator MaskedEditValidator8;
        protected Label Label2;
        protected DropDownList ddlEndHour;
        protected DropDownList ddlEndMin;
        protected Label lblEndGracePeriod;
        protected TextBox txtEndGrace;
        protected MaskedEditExtender MaskedEditExtender1;
        protected MaskedEditValidator MaskedEditValidator7;
        protected CheckBox chkBreakSchedule;
        protected Label lblBreakStart;
        protected Label lblBreakEndTime;
        protected Label lblBreakLength;
        protected DropDownList ddlBreakStartHour;
        protected DropDownList ddlBreakStartMin;
        protected DropDownList ddlBreakEndHour;
        protected DropDownList ddlBreakEndMin;
        protected TextBox txtBreakLength;
        protected MaskedEditExtender maskBreakLength;
        protected MaskedEditValidator MaskedEditValidator6;
        protected Label lblFrom1;
        protected TextBox txtFrom1;
        protected MaskedEditExtender MaskedEditExtender3;
        protected MaskedEditValidator MaskedEditValidator5;
        protected Label lblTo1;
        protected TextBox txtTo1;
        protected MaskedEditExtender MaskedEditExtender4;
        protected MaskedEditValidator MaskedEditValidator4;
        protected Label lblAmount1;
        protected DropDownList ddlAmount1;
        protected Label lblBreak1;
        protected TextBox txtBreak1;
        protected MaskedEditExtender MaskedEditExtender5;
        protected MaskedEditValidator MaskedEditValidator2;
        protected RadioButtonList rblTimeRoundType1;
        protected Label lblFrom2;
        protected TextBox txtFrom2;
        protected MaskedEditExtender MaskedEditExtender6;
        protected MaskedEditValidator MaskedEditValidator3;
        protected Label lblTo2;
        protected TextBox txtTo2;
        protected MaskedEditExtender MaskedEditExtender7;
        protected MaskedEditValidator MaskedEditExtenderValidator8;
        protected Label lblAmount2;
        protected DropDownList ddlAmount2;
        protected Label lblBreak2;
        protected TextBox txtBreak2;
        protected MaskedEditExtender MaskedEditExtender8;
        protected MaskedEditValidator MaskedEditValidator1;
        protected RadioButtonList rblTimeRoundType2;
        protected Button btnUpdate;
        protected Button btnCancel;

        AccessError _error = new AccessError();

        protected void Page_Load(object sender, EventArgs e)
        {
            // always hide the popup message
            PopupMessageController.Visible = false;

            // always hide the message box
            ucMessageBox.Visible = false;
        }

        protected void objDataSourceShift_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            // Give every select its own error holder. The same instance is passed in as "pError"
            // and read back in objDataSourceShift_Selected, so a result left from an earlier bind
            // cannot leak into this one.
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceShift_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // Errors from the select are only shown and logged here. The grid still binds with
            // whatever the select returned.
            if (_error.NoErrorStatus == false)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
                return;
            }
        }

        protected void gvShift_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                // Column 1 is hidden with CSS rather than removed, so it is still rendered and
                // Cells[1].Text keeps the shift ID that btnRemove_Click and RemoveShifts read.
                // Pager rows are skipped because their cell layout differs from data rows.
                e.Row.Cells[1].Style.Add("display", "none");
            }
        }

        /// <summary>
        /// load the drop down controls for shift starting and ending times
        /// </summary>
        private void LoadShiftScheduleControls()
        {
            // clear out the drop down control contents
            ddlStartTimeHour.Items.Clear();
            ddlStartTimeMin.Items.Clear();
            ddlEndHour.Items.Clear();
            ddlEndMin.Items.Clear();

            // add items into drop down controls
            for (int hours = 0; hours < 24; hours++)
            {
                string hrs = string.Format("{0:00}", hours);
                ddlStartTimeHour.Items.Add(hrs);
                ddlEndHour.Items.Add(hrs);
            }

            // add items into drop down controls
            for (int min = 0; min < 60; min += 5)
            {
                string mins = string.Format("{0:00}", min);
                ddlStartTimeMin.Items.Add(mins);
                ddlEndMin.Items.Add(mins);
            }

            // put default grace value
            txtStartGrace.Text = "00";
            txtEndGrace.Text = "00";
        }

        /// <summary>
        /// load the drop down controls for shift break starting and ending times
        /// by default the break schedule is checked
        /// </summary>
        private void LoadBreakScheduleControls()
        {
            // clear out the drop down control contents
            ddlBreakStartHour.Items.Clear();
            ddlBreakEndHour.Items.Clear();
            ddlBreakStartMin.Items.Clear();
            ddlBreakEndMin.Items.Clear();

            // add items into drop down controls
            for (int hours = 0; hours < 24; hours++)
            {
                string hrs = string.Format("{0:00}", hours);
                ddlBreakStartHour.Items.Add(hrs);
                ddlBreakEndHour.Items.Add(hrs);
            }

            // add items into drop down controls
            for (int min = 0; min < 60; min += 5)
            {
                string mins = string.Format("{0:00}", min);
                ddlBreakStartMin.Items.Add(mins);
                ddlBreakEndMin.Items.Add(mins);
            }

            // put default values
            txtBreakLength.Text = "00:00";
            // The break starts out checked. gvShift_SelectedIndexChanged then sets it from the
            // database, depending on whether a break row exists.
            chkBreakSchedule.Checked = true;
        }

        /// <summary>
        /// load the drop down controls for shift time rounding
        /// </summary>
        private void LoadTimeRoundingControls()
        {
            // clear out the drop down control contents
            ddlAmount1.Items.Clear();
            ddlAmount2.Items.Clear();

            // add items into drop down controls
            ddlAmount1.Items.Add("00");
            ddlAmount1.Items.Add("15");
            ddlAmount1.Items.Add("30");

            ddlAmount2.Items.Add("00");
            ddlAmount2.Items.Add("15");
            ddlAmount2.Items.Add("30");

            // put in initial data
            txtFrom1.Text = "00:00";
            txtFrom2.Text = "00:00";

            txtTo1.Text = "00:00";
            txtTo2.Text = "00:00";

            // put in initial data
            txtBreak1.Text = "00";
            txtBreak2.Text = "00";
        }

        /// <summary>
        /// when users select from the view shift report grid view this event
        /// will be covered
        /// </summary>
        protected void gvShift_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any parse failure or unmatched SelectedValue below ends up in the catch block. In
            // that case the error goes to the main message box and the popup stays closed.
            try
            {
                // always hide the popup message
                PopupMessageController.Visible = false;

                // get the shift id
                int shiftID = int.Parse(Convert.ToString(gvShift.DataKeys[gvShift.SelectedIndex].Values[0]));

                // load the drop down controls for shift starting and ending times
                LoadShiftScheduleControls();

                // load the drop down controls for break starting and ending times
                LoadBreakScheduleControls();

                // load the drop down controls for time rounding
                LoadTimeRoundingControls();

                // close out all the check boxes for week day
                chkDayMon.Checked = false;
                chkDayTue.Checked = false;
                chkDayWed.Checked = false;
                chkDayThu.Checked = false;
                chkDayFri.Checked = false;
                chkDaySat.Checked = false;
                chkDaySun.Checked = false;
                chkDayHoliday.Checked = false;

                // get the shift record
                AccessError error = new AccessError();
                DataSet ds = ShiftClass.GetShiftByShiftID(shiftID, error);
                if (error.NoErrorStatus == false)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "GetShiftByShiftID error - " + error.ErrorMessage);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "GetShiftByShiftID error - " + error.ErrorMessage);
                    return;
                }

                // ensure there is at least 1 rec...
                if (ds.Tables[0].Rows.Count <= 0)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "No shift records for shiftID: [" + shiftID + "]");
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "No shift records for shiftID: [" + shiftID + "]");
                    return;
                }

                txtShiftName.Text = ds.Tables[0].Rows[0]["Shift_Name"].ToString();
                chkDayMon.Checked = bool.Parse(ds.Tables[0].Rows[0]["Shift_Mon"].ToString());
                chkDayTue.Checked = bool.Parse(ds.Tables[0].Rows[0]["Shift_Tue"].ToString());
                chkDayWed.Checked = bool.Parse(ds.Tables[0].Rows[0]["Shift_Wed"].ToString());
                chkDayThu.Checked = bool.Parse(ds.Tables[0].Rows[0]["Shift_Thur"].ToString());
                chkDayFri.Checked = bool.Parse(ds.Tables[0].Rows[0]["Shift_Fri"].ToString());
                chkDaySat.Checked = bool.Parse(ds.Tables[0].Rows[0]["Shift_Sat"].ToString());
                chkDaySun.Checked = bool.Parse(ds.Tables[0].Rows[0]["Shift_Sun"].ToString());
                chkDayHoliday.Checked = bool.Parse(ds.Tables[0].Rows[0]["Shift_Hol"].ToString());

                // populate the starting and ending time controls
                string time = string.Format("{0:00}", DateTime.Parse(ds.Tables[0].Rows[0]["Shift_Start"].ToString()).Hour);
                // SelectedValue must match an existing item exactly. Hours are "00" to "23" and
                // minutes are only multiples of 5. A stored minute such as 07 throws
                // ArgumentOutOfRangeException, the catch block handles it, and the popup is not
                // shown.
                ddlStartTimeHour.SelectedValue = time;

                time = string.Format("{0:00}", DateTime.Parse(ds.Tables[0].Rows[0]["Shift_Start"].ToString()).Minute);
                ddlStartTimeMin.SelectedValue = time;

                time = string.Format("{0:00}", DateTime.Parse(ds.Tables[0].Rows[0]["Shift_End"].ToString()).Hour);
                ddlEndHour.SelectedValue = time;

                time = string.Format("{0:00}", DateTime.Parse(ds.Tables[0].Rows[0]["Shift_End"].ToString()).Minute);
                ddlEndMin.SelectedValue = time;

                // populate the grace controls
                txtStartGrace.Text = ds.Tables[0].Rows[0]["Start_Grace"].ToString();
                txtEndGrace.Text = ds.Tables[0].Rows[0]["End_Grace"].ToString();

                // display the break shift portion
                error = new AccessError();
                ds = ShiftClass.GetBreakShiftByShiftID(shiftID, error);
                if (error.NoErrorStatus == false)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "GetBreakShiftByShiftID error - " + error.ErrorMessage);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "GetBreakShiftByShiftID error - " + error.ErrorMessage);
                    return;
                }

                // a shift can have 0 or 1 break shifts 
                // in case shift break information is not found in database
                // the controls for shift break starting and ending times will be disabled
                // in case shift break information is found in database
                // the controls for shift break starting and ending times will be enabled
                if (ds.Tables[0].Rows.Count <= 0)
                {
                    // no shift break information is found in database
                    chkBreakSchedule.Checked = false;

                    // disable all of their controls
                    ddlBreakStartHour.Enabled = false;
                    ddlBreakStartMin.Enabled = false;
                    ddlBreakEndHour.Enabled = false;
                    ddlBreakEndMin.Enabled = false;
                    txtBreakLength.Enabled = false;
                }
                else
                {
                    // shift breaks information is found in database
                    chkBreakSchedule.Checked = true;

                    // enable all of their controls
                    ddlBreakStartHour.Enabled = true;
                    ddlBreakStartMin.Enabled = true;
                    ddlBreakEndHour.Enabled = true;
                    ddlBreakEndMin.Enabled = true;
                    txtBreakLength.Enabled = true;

                    // populate the break starting and ending time controls
                    time = string.Format("{0:00}", DateTime.Parse(ds.Tables[0].Rows[0]["Break_StartDT"].ToString()).Hour);
                    ddlBreakStartHour.SelectedValue = time;

                    time = string.Format("{0:00}", DateTime.Parse(ds.Tables[0].Rows[0]["Break_StartDT"].ToString()).Minute);
                    ddlBreakStartMin.SelectedValue = time;

                    time = string.Format("{0:00}", DateTime.Parse(ds.Tables[0].Rows[0]["Break_EndDT"].ToString()).Hour);
                    ddlBreakEndHour.SelectedValue = time;

                    time = string.Format("{0:00}", DateTime.Parse(ds.Tables[0].Rows[0]["Break_EndDT"].ToString()).Minute);
                    ddlBreakEndMin.SelectedValue = time;

                    // the break length is stored in minute in the database
                    int tmpBreakLength = int.Parse(ds.Tables[0].Rows[0]["Break_Length"].ToString());
                    // Break_Length is in minutes and is split into "hh:mm" for the masked box. For
                    // example, 95 becomes 1 hour and 35 minutes, shown as "01:35". btnUpdate_Click
                    // turns it back with hrs * 60 + mins.
                    int hrs = tmpBreakLength / 60;
                    int mins = tmpBreakLength - (hrs * 60);

                    txtBreakLength.Text = string.Format("{0:00}", hrs) + ":" + string.Format("{0:00}", mins);
                }

                // display the time round shift portion
                error = new AccessError();
                ds = ShiftClass.GetTimeRoundShiftByShiftID(shiftID, error);
                if (error.NoErrorStatus == false)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "GetTimeRoundShiftByShiftID error - " + error.ErrorMessage);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "GetTimeRoundShiftByShiftID error - " + error.ErrorMessage);
                    return;
                }

                // a shift can have 0 - 2 time round shifts
                // in case shift time round information is not found in database
                // the time rounding selections will be set to disabled
                if (ds.Tables[0].Rows.Count <= 0)
                {
                    // set all the to disabled
                    rblTimeRoundType1.SelectedIndex = 3;
                    rblTimeRoundType2.SelectedIndex = 3;
                }
                else
                {
                    // start both rules as disabled before placing the rows
                    rblTimeRoundType1.SelectedIndex = 3;
                    rblTimeRoundType2.SelectedIndex = 3;

                    // each row is placed by its roundID
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        int roundID = int.Parse(row["Round_ID"].ToString());
                        int midPoint = int.Parse(row["Mid_Point"].ToString());
                        string roundType = row["Round_Type"].ToString();
                        int roundAmount = int.Parse(row["Round_Amount"].ToString());
                        string fromHour = string.Format("{0:00}", DateTime.Parse(row["Round_FromDT"].ToString()).Hour);
                        string fromMin = string.Format("{0:00}", DateTime.Parse(row["Round_FromDT"].ToString()).Minute);
                        string toHour = string.Format("{0:00}", DateTime.Parse(row["Round_ToDT"].ToString()).Hour);
                        string toMin = string.Format("{0:00}", DateTime.Parse(row["Round_ToDT"].ToString()).Minute);

                        // Only Round_ID 1 and 2 are placed. Other IDs are ignored. If a shift has
                        // just one row, the other rule's controls keep the defaults from
                        // LoadTimeRoundingControls, and its radio list stays on disabled.
                        switch (roundID)
                        {
                            case 1:
                                // populate the time rounding controls
                                ddlAmount1.SelectedValue = string.Format("{0:00}", roundAmount);
                                // Mid_Point is shown with two digits, so 7 becomes "07". This
                                // replaces the "00" default put in by LoadTimeRoundingControls.
                                txtBreak1.Text = string.Format("{0:00}", midPoint);
                                txtFrom1.Text = fromHour + ":" + fromMin;
                                txtTo1.Text = toHour + ":" + toMin;
                                rblTimeRoundType1.SelectedValue = roundType;
                                break;
                            case 2:
                                ddlAmount2.SelectedValue = string.Format("{0:00}", roundAmount);
                                txtBreak2.Text = string.Format("{0:00}", midPoint);
                                txtFrom2.Text = fromHour + ":" + fromMin;
                                txtTo2.Text = toHour + ":" + toMin;
                                rblTimeRoundType2.SelectedValue = roundType;
                                break;
                        }
                    }
                }

                // enable the popup wce
                mdlPopup.Show();
            }
            catch (Exception ex)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "gvShift_SelectedIndexChanged exception: " + ex.Message);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "gvShift_SelectedIndexChanged exception: " + ex.Message);
            }
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            int hrs;
            int mins;
            int toHrs;
            int toMins;

            // get shift starting and ending hour
            hrs = int.Parse(ddlStartTimeHour.SelectedValue);
            mins = int.Parse(ddlStartTimeMin.SelectedValue);

            toHrs = int.Parse(ddlEndHour.SelectedValue);
            toMins = int.Parse(ddlEndMin.SelectedValue);

            // get the break starting and ending hour
            hrs = int.Parse(ddlBreakStartHour.SelectedValue);
            mins = int.Parse(ddlBreakStartMin.SelectedValue);

            toHrs = int.Parse(ddlBreakEndHour.SelectedValue);
            toMins = int.Parse(ddlBreakEndMin.SelectedValue);

            // get time 1 round selection
            string tmpTime;
            tmpTime = txtFrom1.Text;
            string tmpTimeHour1 = tmpTime;

            tmpTime = txtTo1.Text;
            string tmpTimeHour2 = tmpTime;

            // get hours
            hrs = int.Parse(tmpTimeHour1.Substring(0, 2));
            mins = int.Parse(tmpTimeHour1.Substring(3, 2));

            toHrs = int.Parse(tmpTimeHour2.Substring(0, 2));
            toMins = int.Parse(tmpTimeHour2.Substring(3, 2));

            // get the selected time round for reporting hours 2
            tmpTime = txtFrom2.Text;
            tmpTimeHour1 = tmpTime;

            tmpTime = txtTo2.Text;
            tmpTimeHour2 = tmpTime;

            // get hours
            hrs = int.Parse(tmpTimeHour1.Substring(0, 2));
            mins = int.Parse(tmpTimeHour1.Substring(3, 2));

            toHrs = int.Parse(tmpTimeHour2.Substring(0, 2));
            toMins = int.Parse(tmpTimeHour2.Substring(3, 2));

            AccessError pError = new AccessError();

            // get the shift ID
            int shiftID = int.Parse(Convert.ToString(gvShift.DataKeys[gvShift.SelectedIndex].Values[0]));

            // ensure the shift name does not exceed 15 characters
            if (txtShiftName.Text.Trim().Length > 15)
            {
                PopupMessageController.Show(MessageController.MessageType.Error, "Shift name [" + txtShiftName.Text.Trim() + "] cannot be more than 15 characters");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Shift name [" + txtShiftName.Text.Trim() + "] cannot be more than 15 characters");
                // Validation errors go to the popup's own message box, and the popup is reopened
                // so the user's edits stay on screen.
                mdlPopup.Show();
                return;
            }

            // ensure there is no duplicate shift 
            bool retValue = ShiftClass.IsShiftNameDuplicate(shiftID, txtShiftName.Text.Trim(), pError);
            if (pError.NoErrorStatus == false)
            {
                PopupMessageController.Show(MessageController.MessageType.Error, pError.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, pError.ErrorMessage);
                mdlPopup.Show();
                return;
            }
            if (retValue == true)
            {
                PopupMessageController.Show(MessageController.MessageType.Error, "Shift name [" + txtShiftName.Text.Trim() + "] is already exist in database");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Shift name [" + txtShiftName.Text.Trim() + "] is already exist in database");
                mdlPopup.Show();
                return;
            }

            // populate shift record
            ShiftObject objShift = new ShiftObject();
            objShift.ShiftID = shiftID;
            objShift.ShiftName = txtShiftName.Text.Trim();
            objShift.Monday = chkDayMon.Checked;
            objShift.Tuesday = chkDayTue.Checked;
            objShift.Wednesday = chkDayWed.Checked;
            objShift.Thursday = chkDayThu.Checked;
            objShift.Friday = chkDayFri.Checked;
            objShift.Saturday = chkDaySat.Checked;
            objShift.Sunday = chkDaySun.Checked;
            objShift.Holiday = chkDayHoliday.Checked;
            // Only the time of day matters here. The date part is always today's date, and the
            // string is built as "yyyy-MM-dd HH:mm:00" from the two lists.
            objShift.StartDateTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-dd") + " " + ddlStartTimeHour.SelectedValue.ToString() + ":" + ddlStartTimeMin.SelectedValue.ToString() + ":00");
            objShift.EndDateTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-dd") + " " + ddlEndHour.SelectedValue.ToString() + ":" + ddlEndMin.SelectedValue.ToString() + ":00");
            objShift.StartGrace = int.Parse(txtStartGrace.Text.Trim());
            objShift.EndGrace = int.Parse(txtEndGrace.Text.Trim());

            // populate the break shift record
            ShiftBreakObject objSB = null;
            if (chkBreakSchedule.Checked == true)
            {
                objSB = new ShiftBreakObject();
                objSB.StartDateTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-dd") + " " + ddlBreakStartHour.SelectedValue.ToString() + ":" + ddlBreakStartMin.SelectedValue.ToString() + ":00");
                objSB.EndDateTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-dd") + " " + ddlBreakEndHour.SelectedValue.ToString() + ":" + ddlBreakEndMin.SelectedValue.ToString() + ":00");
                tmpTime = txtBreakLength.Text.Trim();
                hrs = int.Parse(tmpTime.Substring(0, 2));
                mins = int.Parse(tmpTime.Substring(3, 2));
                // Converts "hh:mm" back into total minutes. For example, "01:35" becomes 1 * 60 +
                // 35 = 95. Substring(3, 2) assumes the colon sits at index 2, which the masked box
                // keeps.
                objSB.BreakLength = (hrs * 60) + mins;
            }

            // always allocate 2 space even if the time round1 or time round2 may not have been selected
            ShiftTimeRoundObject[] aryTimeRound = new ShiftTimeRoundObject[2];
            int index = 0;

            // populate the time round shift record
            ShiftTimeRoundObject objTimeRound = new ShiftTimeRoundObject();
            objTimeRound.RoundID = 1;
            // "-1" is the value of the disabled choice. When it is picked, only RoundID and
            // Disabled are set, and the other fields keep their defaults.
            if (rblTimeRoundType1.SelectedValue != "-1")
            {
                objTimeRound.Disabled = false;
                objTimeRound.Amount = int.Parse(ddlAmount1.SelectedValue);
                objTimeRound.MidPoint = int.Parse(txtBreak1.Text.Trim());
                objTimeRound.RoundType = int.Parse(rblTimeRoundType1.SelectedValue);

                tmpTime = txtFrom1.Text;
                tmpTimeHour1 = tmpTime;

                tmpTime = txtTo1.Text;
                tmpTimeHour2 = tmpTime;

                // get hours
                hrs = int.Parse(tmpTimeHour1.Substring(0, 2));
                mins = int.Parse(tmpTimeHour1.Substring(3, 2));

                toHrs = int.Parse(tmpTimeHour2.Substring(0, 2));
                toMins = int.Parse(tmpTimeHour2.Substring(3, 2));

                // hrs and mins are not zero-padded here. For example, 7 and 5 give "7:5:00", which
                // Convert.ToDateTime still reads as 07:05.
                objTimeRound.FromDateTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-dd") + " " + hrs.ToString() + ":" + mins.ToString() + ":00");
                objTimeRound.ToDateTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-dd") + " " + toHrs.ToString() + ":" + toMins.ToString() + ":00");
            }
            else
            {
                objTimeRound.Disabled = true;
            }
            aryTimeRound[index] = objTimeRound;
            index++;

            // populate the time round shift record
            objTimeRound = new ShiftTimeRoundObject();
            objTimeRound.RoundID = 2;
            if (rblTimeRoundType2.SelectedValue != "-1")
            {
                objTimeRound.Disabled = false;
                objTimeRound.Amount = int.Parse(ddlAmount2.SelectedValue);
                objTimeRound.MidPoint = int.Parse(txtBreak2.Text.Trim());
                objTimeRound.RoundType = int.Parse(rblTimeRoundType2.SelectedValue);

                tmpTime = txtFrom2.Text;
                tmpTimeHour1 = tmpTime;

                tmpTime = txtTo2.Text;
                tmpTimeHour2 = tmpTime;

                // get hours
                hrs = int.Parse(tmpTimeHour1.Substring(0, 2));
                mins = int.Parse(tmpTimeHour1.Substring(3, 2));

                toHrs = int.Parse(tmpTimeHour2.Substring(0, 2));
                toMins = int.Parse(tmpTimeHour2.Substring(3, 2));

                objTimeRound.FromDateTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-dd") + " " + hrs.ToString() + ":" + mins.ToString() + ":00");
                objTimeRound.ToDateTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-dd") + " " + toHrs.ToString() + ":" + toMins.ToString() + ":00");
            }
            else
            {
                objTimeRound.Disabled = true;
            }
            aryTimeRound[index] = objTimeRound;

            // update shift, shift break and shift time round
            pError = new AccessError();
            // The shift, its optional break and both rounding entries go to UpdateShift in one
            // call. Any failure is shown in the main message box, not in the popup.
            ShiftClass.UpdateShift(objShift, objSB, aryTimeRound, pError);
            if (pError.NoErrorStatus == false)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, pError.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, pError.ErrorMessage);
                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, "Shift [" + txtShiftName.Text.Trim() + "] has been updated successfully");
            AppLogClass.WriteLog("Report", LogLevel.INFO, "Shift [" + txtShiftName.Text.Trim() + "] has been updated successfully");

            // refresh the shift gridview
            gvShift.DataBind();
        }

        protected void chkSelectAll_CheckedChanged(Object sender, System.EventArgs e)
        {
            // in order to get to all the checkboxes in the grid view
            // we'll need to refer to the header column and cast that into a chekcbox
            // after that we have the ability to loop through the entire records
            // and able to find each individual checkboxes
            CheckBox cbSelectAll = (CheckBox)gvShift.HeaderRow.FindControl("chkSelectAll");
            if (cbSelectAll.Checked == true)
            {
                foreach (GridViewRow Row in gvShift.Rows)
                {
                    CheckBox cb = (CheckBox)Row.Cells[0].FindControl("chkGridview");
                    // The sender here is the header checkbox, so every row gets its checked state,
                    // which is true on this branch.
                    cb.Checked = ((CheckBox)sender).Checked;
                }
            }
            else
            {
                foreach (GridViewRow Row in gvShift.Rows)
                {
                    CheckBox cb = (CheckBox)Row.Cells[0].FindControl("chkGridview");
                    cb.Checked = false;
                }
            }
        }

        protected void chkBreakSchedule_CheckedChanged(object sender, EventArgs e)
        {
            if (chkBreakSchedule.Checked == true)
            {
                ddlBreakStartHour.Enabled = true;
                ddlBreakStartMin.Enabled = true;
                ddlBreakEndHour.Enabled = true;
                ddlBreakEndMin.Enabled = true;
                txtBreakLength.Enabled = true;
            }
            else
            {
                ddlBreakStartHour.Enabled = false;
                ddlBreakStartMin.Enabled = false;
                ddlBreakEndHour.Enabled = false;
                ddlBreakEndMin.Enabled = false;
                txtBreakLength.Enabled = false;
            }

            // enable the popup wce
            mdlPopup.Show();
        }

        protected void btnRemove_Click(System.Object sender, System.EventArgs e)
        {
            // count the selected shifts
            int cntSelection = 0;
            bool selected = false;
            // cntSelection is only used to choose between the single-shift and multi-shift wording
            // of the "attached" error.
            for (int i = 0; i < gvShift.Rows.Count; i++)
            {
                GridViewRow gr = gvShift.Rows[i];
                bool isSelected = ((CheckBox)gr.FindControl("chkGridview")).Checked;
                if (isSelected)
                {
                    selected = true;
                    cntSelection++;
                }
            }

            // by default the check box is not selected
            // in case the user doesn't select the check box then post the error message
            if (!selected)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Please select at least a shift to remove");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Please select at least a shift to remove");
                return;
            }

            // validate the shift if its attached to a group
            for (int i = 0; i < gvShift.Rows.Count; i++)
            {
                // Find the Checkbox on the Gridview row
                GridViewRow gr = gvShift.Rows[i];
                bool isSelected = ((CheckBox)gr.FindControl("chkGridview")).Checked;
                // The ID comes from the hidden column 1 text, which gvShift_RowCreated keeps
                // rendered. int.Parse throws if that cell does not hold a number.
                string shiftID = gvShift.Rows[i].Cells[1].Text;
                if (isSelected)
                {
                    // is the shift attached to a group
                    AccessError pError = new AccessError();
                    bool retVal = ShiftClass.IsShiftAttached(int.Parse(shiftID), pError);
                    if (pError.NoErrorStatus == false)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, pError.ErrorMessage);
                        AppLogClass.WriteLog("Report", LogLevel.ERROR, pError.ErrorMessage);
                        return;
                    }

                    if (retVal == true)
                    {
                        // the multiple selection of removal
                        if (cntSelection > 1)
                        {
                            ucMessageBox.Show(MessageController.MessageType.Error, "One of the selected shifts is attached to a group, please unattached it before removing it.");
                            AppLogClass.WriteLog("Report", LogLevel.ERROR, "One of the selected shifts is attached to a group, please unattached it before removing it.");
                            return;
                        }

                        ucMessageBox.Show(MessageController.MessageType.Error, "Selected shift is attached to a group, please unattached it before removing it.");
                        AppLogClass.WriteLog("Report", LogLevel.ERROR, "Selected shift is attached to a group, please unattached it before removing it.");
                        return;
                    }
                }
            }

            // everything is okay, then remove everything
            RemoveShifts();
        }

        private void RemoveShifts()
        {
            // arraylist to save all the selected items
            ArrayList arrSelectedItems = new ArrayList();
            for (int i = 0; i < gvShift.Rows.Count; i++)
            {
                // Find the Checkbox on the Gridview row
                // If the checkbox is checked then retrieve it's row and add it to the Arraylist
                GridViewRow gr = gvShift.Rows[i];
                bool isSelected = ((CheckBox)gr.FindControl("chkGridview")).Checked;
                // IDs are collected as the strings taken from the hidden column and go to
                // DeleteShiftByShiftIDBatch in one batch.
                string id = gvShift.Rows[i].Cells[1].Text;
                if (isSelected)
                {
                    AppLogClass.WriteLog("Report", LogLevel.INFO, "Deleting shift, ID:[" + id + "]");
                    arrSelectedItems.Add(id);
                }
            }

            // remove shifts
            AccessError pError = new AccessError();
            // The delete is a single call for all selected IDs, and the grid is rebound only when
            // it reports no error.
            ShiftClass.DeleteShiftByShiftIDBatch(arrSelectedItems, pError);
            if (pError.NoErrorStatus == false)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, pError.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, pError.ErrorMessage);
                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, "Shifts are deleted successfully");
            AppLogClass.WriteLog("Report", LogLevel.INFO, "Shifts are deleted successfully");

            // refresh the shift gridview
            gvShift.DataBind();
        }
    }
}
