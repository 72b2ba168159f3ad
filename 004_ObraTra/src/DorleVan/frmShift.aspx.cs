/*
 * Fills the shift-entry form and saves a new shift together with an optional break and two
 * time-rounding rules. On the first load the hour and minute drop-downs get two-digit strings,
 * hours 00 to 23 and minutes 00 to 55 in steps of 5, and the text boxes get 00 or 00:00 defaults.
 * btnAdd_Click checks the day boxes and the HH:mm texts, then the name's length and uniqueness
 * through ShiftClass. It then builds a ShiftObject, a ShiftBreakObject or null, and a two-slot
 * ShiftTimeRoundObject array, calls AddShift and rebinds gvShift. The grid's data source passes
 * _error from its Selecting handler to its Selected handler to report load failures.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using ObraTra.DorleVan;
using ObraTra.Account;

namespace ObraTra.DorleVan
{
    public partial class frmShift : System.Web.UI.Page
    {
        /// <summary>
        /// Replaced in objDataSourceShift_Selecting and read in objDataSourceShift_Selected, so one
        /// bind's error status travels between the two handlers.
        /// </summary>
        AccessError _error = new AccessError();

        protected void Page_Load(object sender, EventArgs e)
        {
            ucMessageBox.Visible = false;
            // Filling only on the first request keeps later postbacks from adding the items again
            // or resetting the defaults over what the user entered.
            if (!IsPostBack)
            {
                LoadShiftScheduleControls();
                LoadBreakScheduleControls();
                LoadTimeRoundingControls();
            }
        }

        private void LoadShiftScheduleControls()
        {
            for (int i = 0; i < 24; i++)
            {
                string value = String.Format("{0:00}", i);
                ddlStartTimeHour.Items.Add(value);
                ddlEndHour.Items.Add(value);
            }
            // Minutes step by 5, which gives 12 values from 00 to 55; btnAdd_Click parses
            // whichever one is selected with int.Parse.
            for (int i = 0; i < 60; i += 5)
            {
                string value = String.Format("{0:00}", i);
                ddlStartTimeMin.Items.Add(value);
                ddlEndMin.Items.Add(value);
            }

            // Grace values must be whole numbers, because btnAdd_Click reads them with int.Parse
            // and any other text ends in its catch block.
            txtStartGrace.Text = "00";
            txtEndGrace.Text = "00";
        }

        private void LoadBreakScheduleControls()
        {
            for (int i = 0; i < 24; i++)
            {
                string value = String.Format("{0:00}", i);
                ddlBreakStartHour.Items.Add(value);
                ddlBreakEndHour.Items.Add(value);
            }
            for (int i = 0; i < 60; i += 5)
            {
                string value = String.Format("{0:00}", i);
                ddlBreakStartMin.Items.Add(value);
                ddlBreakEndMin.Items.Add(value);
            }

            // Break length uses HH:mm, and btnAdd_Click converts it to total minutes; for example
            // 01:30 gives 1 * 60 + 30 = 90.
            txtBreakLength.Text = "00:00";
            // Starts checked, so a new shift includes a break unless the user clears the box.
            chkBreakSchedule.Checked = true;
        }

        private void LoadTimeRoundingControls()
        {
            // The rounding amounts on offer are 00, 15 and 30; the selected one is parsed into
            // Amount only when that rule is enabled.
            ddlAmount1.Items.Add("00");
            ddlAmount1.Items.Add("15");
            ddlAmount1.Items.Add("30");
            ddlAmount2.Items.Add("00");
            ddlAmount2.Items.Add("15");
            ddlAmount2.Items.Add("30");

            // These boxes must keep the HH:mm shape, because btnAdd_Click reads characters 0-1 and
            // 3-4 by position even when the matching rule is off.
            txtFrom1.Text = "00:00";
            txtFrom2.Text = "00:00";
            txtTo1.Text = "00:00";
            txtTo2.Text = "00:00";
            txtBreak1.Text = "00";
            txtBreak2.Text = "00";
        }

        /// <summary>
        /// Only switches the break inputs on or off; whether a break is saved is decided in
        /// btnAdd_Click from the check box itself.
        /// </summary>
        protected void chkBreakSchedule_CheckedChanged(object sender, EventArgs e)
        {
            if (chkBreakSchedule.Checked)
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
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // The holiday box counts as a day here, so a shift that covers holidays only is
                // accepted.
                if (!(chkDayMon.Checked || chkDayTue.Checked || chkDayWed.Checked || chkDayThu.Checked || chkDayFri.Checked || chkDaySat.Checked || chkDaySun.Checked || chkDayHoliday.Checked))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "Please select at least a day for the new shift");
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "Please select at least a day for the new shift");
                    return;
                }

                // A drop-down with no selection, or a From/To text shorter than five characters or
                // not numeric at those positions, throws in the parses below. The catch block
                // reports it, so the add stops before the name checks.
                int iStartTimeHour, iStartTimeMin, iEndHour, iEndMin;
                iStartTimeHour = int.Parse(ddlStartTimeHour.SelectedValue);
                iStartTimeMin = int.Parse(ddlStartTimeMin.SelectedValue);
                iEndHour = int.Parse(ddlEndHour.SelectedValue);
                iEndMin = int.Parse(ddlEndMin.SelectedValue);

                iStartTimeHour = int.Parse(ddlBreakStartHour.SelectedValue);
                iStartTimeMin = int.Parse(ddlBreakStartMin.SelectedValue);
                iEndHour = int.Parse(ddlBreakEndHour.SelectedValue);
                iEndMin = int.Parse(ddlBreakEndMin.SelectedValue);

                string tempStr = txtFrom1.Text;
                string tempStr1 = txtTo1.Text;
                iStartTimeHour = int.Parse(tempStr.Substring(0, 2));
                iStartTimeMin = int.Parse(tempStr.Substring(3, 2));
                iEndHour = int.Parse(tempStr1.Substring(0, 2));
                iEndMin = int.Parse(tempStr1.Substring(3, 2));

                tempStr = txtFrom2.Text;
                tempStr1 = txtTo2.Text;
                iStartTimeHour = int.Parse(tempStr.Substring(0, 2));
                iStartTimeMin = int.Parse(tempStr.Substring(3, 2));
                iEndHour = int.Parse(tempStr1.Substring(0, 2));
                iEndMin = int.Parse(tempStr1.Substring(3, 2));

                // The length is checked on the trimmed name, which is also the value checked for
                // duplicates and saved; 15 characters pass and 16 fail.
                if (txtShiftName.Text.Trim().Length > 15)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "Shift name [" + txtShiftName.Text.Trim() + "] cannot be more than 15 characters");
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "Shift name [" + txtShiftName.Text.Trim() + "] cannot be more than 15 characters");
                    return;
                }

                AccessError oAError = new AccessError();
                // oAError is checked before bDuplicate, so a failed lookup stops the add without
                // relying on its return value.
                bool bDuplicate = ShiftClass.IsShiftNameDuplicate(-1, txtShiftName.Text.Trim(), oAError);
                if (!oAError.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, oAError.ErrorMessage);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, oAError.ErrorMessage);
                    return;
                }
                if (bDuplicate)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "Shift name [" + txtShiftName.Text.Trim() + "] is already exist in database");
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "Shift name [" + txtShiftName.Text.Trim() + "] is already exist in database");
                    return;
                }


                ShiftObject aShiftObject = new ShiftObject();
                aShiftObject.ShiftName = txtShiftName.Text.Trim();
                aShiftObject.Monday = chkDayMon.Checked;
                aShiftObject.Tuesday = chkDayTue.Checked;
                aShiftObject.Wednesday = chkDayWed.Checked;
                aShiftObject.Thursday = chkDayThu.Checked;
                aShiftObject.Friday = chkDayFri.Checked;
                aShiftObject.Saturday = chkDaySat.Checked;
                aShiftObject.Sunday = chkDaySun.Checked;
                aShiftObject.Holiday = chkDayHoliday.Checked;

                // Each time is today's date in yyyy-MM-dd plus the selected hour and minute, so
                // only the time of day carries information; Convert.ToDateTime parses it with the
                // current thread's culture.
                aShiftObject.StartDateTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-dd") + " " + ddlStartTimeHour.SelectedValue.ToString() + ":" + ddlStartTimeMin.SelectedValue.ToString() + ":00");
                aShiftObject.EndDateTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-dd") + " " + ddlEndHour.SelectedValue.ToString() + ":" + ddlEndMin.SelectedValue.ToString() + ":00");
                aShiftObject.StartGrace = int.Parse(txtStartGrace.Text.Trim());
                aShiftObject.EndGrace = int.Parse(txtEndGrace.Text.Trim());

                // Stays null when the break box is unchecked, and AddShift then receives null for
                // the break.
                ShiftBreakObject aShiftBreakObject = null;
                if (chkBreakSchedule.Checked)
                {
                    aShiftBreakObject = new ShiftBreakObject();
                    aShiftBreakObject.StartDateTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-dd") + " " + ddlBreakStartHour.SelectedValue.ToString() + ":" + ddlBreakStartMin.SelectedValue.ToString() + ":00");
                    aShiftBreakObject.EndDateTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-dd") + " " + ddlBreakEndHour.SelectedValue.ToString() + ":" + ddlBreakEndMin.SelectedValue.ToString() + ":00");

                    // txtBreakLength must be HH:mm; for example 00:45 gives 0 * 60 + 45 = 45
                    // minutes, and shorter text throws and is reported by the catch block.
                    string sTemp = txtBreakLength.Text.Trim();
                    int iHour = int.Parse(sTemp.Substring(0, 2));
                    int iMin = int.Parse(sTemp.Substring(3, 2));
                    aShiftBreakObject.BreakLength = (iHour * 60) + iMin;
                }

                int iCount = 0;
                // Both slots are always filled, with RoundID 1 at index 0 and RoundID 2 at index
                // 1, even when a rule is disabled.
                ShiftTimeRoundObject[] oShiftTimeRoundObj = new ShiftTimeRoundObject[2];
                ShiftTimeRoundObject oTimeRoundObject = new ShiftTimeRoundObject();
                oTimeRoundObject.RoundID = 1;
                // A selected value of -1 turns the rule off, and then only RoundID and Disabled
                // are set. With nothing selected the value is empty, which takes the enabled
                // branch and throws at the RoundType parse.
                if (rblTimeRoundType1.SelectedValue != "-1")
                {
                    oTimeRoundObject.Disabled = false;
                    oTimeRoundObject.Amount = int.Parse(ddlAmount1.SelectedValue);
                    // The midpoint box is initialised to "00".
                    oTimeRoundObject.MidPoint = int.Parse(txtBreak1.Text.Trim());
                    oTimeRoundObject.RoundType = int.Parse(rblTimeRoundType1.SelectedValue);

                    tempStr = txtFrom1.Text;
                    tempStr1 = txtTo1.Text;
                    iStartTimeHour = int.Parse(tempStr.Substring(0, 2));
                    iStartTimeMin = int.Parse(tempStr.Substring(3, 2));
                    iEndHour = int.Parse(tempStr1.Substring(0, 2));
                    iEndMin = int.Parse(tempStr1.Substring(3, 2));
                    // The times are rebuilt from the parsed integers, which are not zero-padded,
                    // and joined to today's date.
                    oTimeRoundObject.FromDateTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-dd") + " " + iStartTimeHour.ToString() + ":" + iStartTimeMin.ToString() + ":00");
                    oTimeRoundObject.ToDateTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-dd") + " " + iEndHour.ToString() + ":" + iEndMin.ToString() + ":00");
                }
                else
                {
                    oTimeRoundObject.Disabled = true;
                }
                oShiftTimeRoundObj[iCount] = oTimeRoundObject;
                iCount += 1;

                // A fresh object for the second rule, so nothing set on rule 1 carries into slot
                // 1.
                oTimeRoundObject = new ShiftTimeRoundObject();
                oTimeRoundObject.RoundID = 2;
                if (rblTimeRoundType2.SelectedValue != "-1")
                {
                    oTimeRoundObject.Disabled = false;
                    oTimeRoundObject.Amount = int.Parse(ddlAmount2.SelectedValue);
                    oTimeRoundObject.MidPoint = int.Parse(txtBreak2.Text.Trim());
                    oTimeRoundObject.RoundType = int.Parse(rblTimeRoundType2.SelectedValue);

                    tempStr = txtFrom2.Text;
                    tempStr1 = txtTo2.Text;
                    iStartTimeHour = int.Parse(tempStr.Substring(0, 2));
                    iStartTimeMin = int.Parse(tempStr.Substring(3, 2));
                    iEndHour = int.Parse(tempStr1.Substring(0, 2));
                    iEndMin = int.Parse(tempStr1.Substring(3, 2));
                    oTimeRoundObject.FromDateTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-dd") + " " + iStartTimeHour.ToString() + ":" + iStartTimeMin.ToString() + ":00");
                    oTimeRoundObject.ToDateTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-dd") + " " + iEndHour.ToString() + ":" + iEndMin.ToString() + ":00");
                }
                else
                {
                    oTimeRoundObject.Disabled = true;
                }
                oShiftTimeRoundObj[iCount] = oTimeRoundObject;

                // A new AccessError for the save, so the status from the duplicate check cannot
                // affect this result.
                oAError = new AccessError();
                ShiftClass.AddShift(aShiftObject, aShiftBreakObject, oShiftTimeRoundObj, oAError);
                if (!oAError.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, oAError.ErrorMessage);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, oAError.ErrorMessage);
                    return;
                }

                // gvShift is rebound only after a successful save, so the new shift shows in the
                // list; failures return before this point.
                ucMessageBox.Show(MessageController.MessageType.Success, "Shift [" + txtShiftName.Text.Trim() + "] has been added successfully");
                AppLogClass.WriteLog("Report", LogLevel.INFO, "Shift [" + txtShiftName.Text.Trim() + "] has been added successfully");
                gvShift.DataBind();
            }
            catch (Exception ex)
            {
                // Exceptions from the parsing and object building above land here and are shown
                // and logged with their message; when the exception comes before AddShift, nothing
                // has been saved.
                ucMessageBox.Show(MessageController.MessageType.Error, "btnAdd_Click exception: " + ex.Message);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "btnAdd_Click exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Passes a fresh AccessError to the data method as pError and keeps it in _error for the
        /// Selected handler.
        /// </summary>
        protected void objDataSourceShift_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        /// <summary>
        /// Reads the status the data method left on _error once the select has run.
        /// </summary>
        protected void objDataSourceShift_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }
        }
    }
}
