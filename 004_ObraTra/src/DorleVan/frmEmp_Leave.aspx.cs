/*
 * Records leave for one employee over a date range, one row per calendar day, and shows existing
 * leave in a grid. Page_Load sets the thread culture and the calendars to yyyy-MM-dd and, on the
 * first request, fills the employee and leave-type lists. btnAdd_Click validates both dates and
 * asks LeaveClass for existing leave in the range, then either adds at once or opens a popup. In
 * the popup, Yes deletes the range and re-adds it, while No adds over it. AddLeave inserts day by
 * day and updates the absent report for each day that succeeds.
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
using System.Globalization;
using System.Threading;

using ObraTra;
using ObraTra.Account;
using ObraTra.DorleVan;

namespace ObraTra.DorleVan
{
    public partial class frmEmp_LeaveCls : System.Web.UI.Page
    {
        protected MessageController ucMessageBox; 

        /// <summary>
        /// The Selecting handler replaces this object and passes it to the data source as pError,
        /// so the Selected handler reads the error state of that same select.
        /// </summary>
        AccessError _error = new AccessError();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden on every request, so a message shows only on the postback that set it.
            ucMessageBox.Visible = false;
            //user has to specify the date format with the maximum limit of the timezone
            //so that the database timestamp interval is not corrupt
            CultureInfo provider = new CultureInfo("en-US");
            // Both cultures are set on the current thread for this request only, so DateTime.Parse
            // and the parameterless ToString calls further down follow this pattern.
            provider.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
            Thread.CurrentThread.CurrentCulture = provider;
            Thread.CurrentThread.CurrentUICulture = provider;

            //force the day of the week to start from monday
            CalendarExtenderToDate.FirstDayOfWeek = FirstDayOfWeek.Monday;
            CalendarExtenderFromDate.FirstDayOfWeek = FirstDayOfWeek.Monday;

            CalendarExtenderToDate.Format = "yyyy-MM-dd";
            CalendarExtenderFromDate.Format = "yyyy-MM-dd";
            // Defaults and list loading happen only on the first request; on postbacks the text
            // boxes and selections come back from view state and must not be reset.
            if (!IsPostBack)
            {
                CalendarExtenderToDate.SelectedDate = DateTime.Now;
                CalendarExtenderFromDate.SelectedDate = DateTime.Now;

                txtToDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                txtFromDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                LoadUserID();
                LoadLeaveType();
            }
        }

        protected void ddlLeaveType_DataBound(object sender, System.EventArgs e)
        {
            // The placeholder is inserted after binding so it stays first; its value is an empty
            // string, which is what SelectedValue returns until a real entry is chosen.
            ddlLeaveType.Items.Insert(0, new ListItem("<-- Please Select -->", ""));
        }

        protected void ddlUserID_DataBound(object sender, System.EventArgs e)
        {
            ddlUserID.Items.Insert(0, new ListItem("<-- Please Select -->", ""));
        }

        #region Load data
        private void LoadUserID()
        {
            AccessError errCode = new AccessError();
            // GetAllEmployees reports failure through errCode rather than by throwing, so the
            // status is checked before ds is touched.
            DataSet ds = UserEmpClass.GetAllEmployees(errCode);
            if (!errCode.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadUserID(frmEmp_LeaveCls), " + errCode.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR,
                                    "LoadUserID(frmEmp_LeaveCls), " + errCode.ErrorMessage);
                return;
            }
            ddlUserID.DataSource = ds.Tables[0].DefaultView;
            // User_ID is both text and value, so SelectedValue is the ID string handed to
            // LeaveClass.
            ddlUserID.DataTextField = "User_ID";
            ddlUserID.DataValueField = "User_ID";

            ddlUserID.DataBind();
        }

        private void LoadLeaveType()
        {
            AccessError errCode = new AccessError();
            DataSet ds = LeaveClass.GetAllLeaveType(errCode);
            if (!errCode.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadLeaveType(frmEmp_LeaveCls), " + errCode.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR,
                                    "LoadLeaveType(frmEmp_LeaveCls), " + errCode.ErrorMessage);
                return;
            }
            ddlLeaveType.DataSource = ds.Tables[0].DefaultView;
            // The list shows Leave_Type names, but its value is Leave_TypeID, which the button
            // handlers parse as an integer.
            ddlLeaveType.DataTextField = "Leave_Type";
            ddlLeaveType.DataValueField = "Leave_TypeID";

            ddlLeaveType.DataBind();
        }

        #endregion

        #region grid view
        protected void objDataSourceEmployeeLeave_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            _error = new AccessError();
            // The key pError must match a parameter name of the data source's select method; the
            // same object is then checked in the Selected handler.
            e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceEmployeeLeave_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR,
                                    _error.ErrorMessage);
            }
        }
        #endregion

        /// <summary>
        /// Returns false with the exception message when the text cannot be parsed, and assigns
        /// pDateTime only on success. Empty text is not an error: it yields DateTime.MinValue,
        /// which btnAdd_Click treats as a blank field. The round trip through pDateFormat drops the
        /// time part, so a value with a time of day becomes midnight of the same day.
        /// </summary>
        bool ValidateDateTimeString(string pDateTimeString, string pDateFormat, ref DateTime pDateTime, ref string pErrorMessage)
        {
            DateTime retVal = new DateTime();
            try
            {
                if (!pDateTimeString.Equals(""))
                {
                    retVal = DateTime.Parse(DateTime.Parse(pDateTimeString).ToString(pDateFormat));
                }
                else
                {
                    retVal = DateTime.MinValue;
                }
            }
            catch (Exception ex)
            {
                pErrorMessage = ex.Message;
                return false;
            }
            pDateTime = retVal;
            return true;
        }
        #region Check the existence of duplicate date in EmployeeLeave table
        protected void btnAdd_Click(object sender, System.EventArgs e)
        {
            DateTime fromDate = new DateTime();
            DateTime toDate = new DateTime();
            string errStr = "";
            if (!ValidateDateTimeString(txtFromDate.Text, "yyyy-MM-dd", ref fromDate, ref errStr))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "From Date Error: " + errStr);
                AppLogClass.WriteLog("Report", LogLevel.ERROR,
                                    "From Date Error: " + errStr);
                return;
            }
            if (!ValidateDateTimeString(txtToDate.Text, "yyyy-MM-dd", ref toDate, ref errStr))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "To Date Error: " + errStr);
                AppLogClass.WriteLog("Report", LogLevel.ERROR,
                                    "To Date Error: " + errStr);
                return;
            }
            // The order check runs only when both dates are set. One blank date falls to the next
            // branch. Two blanks pass both checks and reach the add path as a single day at
            // DateTime.MinValue.
            if (fromDate.CompareTo(toDate) > 0 && !fromDate.Equals(DateTime.MinValue) && !toDate.Equals(DateTime.MinValue))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "From date cannot be greater than To date");
                AppLogClass.WriteLog("Report", LogLevel.ERROR,
                                    "From date cannot be greater than To date");
                return;
            }
            else if (!(fromDate == DateTime.MinValue && toDate == DateTime.MinValue) &&
                (fromDate == DateTime.MinValue || toDate == DateTime.MinValue))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "From date or To date is empty");
                AppLogClass.WriteLog("Report", LogLevel.ERROR,
                                    "From date or To date is empty");
                return;
            }
            else
            {
                string userID = ddlUserID.SelectedValue;
                int leaveType = int.Parse(ddlLeaveType.SelectedValue);

                // Update the leaves
                // Check for duplicates first
                AccessError errCode = new AccessError();
                int duplicates = 0;
                // A true result opens the popup instead of adding; duplicates is compared with the
                // number of days in the range to decide which buttons to offer.
                if (LeaveClass.IsEmployeeLeaveDuplicate(userID, fromDate, toDate, ref duplicates, errCode))
                {
                    TimeSpan tsDateRange = toDate - fromDate;
                    // Days are counted inclusively: from the 1st to the 3rd of a month gives 2
                    // total days plus 1, so 3. When every day is already taken, No would add
                    // nothing, so only Yes and Cancel are shown.
                    int leaveDaySpan = (int)tsDateRange.TotalDays + 1;
                    if (leaveDaySpan == duplicates)
                    {
                        lblMessage.Text = "There are employee leave duplicates in the date range specified. <br />" +
                            "Do you wish to overwrite the existing data ? <br />" +
                            "<b><u> Button Explanation </u></b><br />" +
                            "<b> Yes </b>- Overwrite existing data. <br />" +
                            " <b> Cancel </b> - Abort.";
                        btnYes.Visible = true;
                        btnNo.Visible = false;
                        btnCancel.Visible = true;
                    }
                    else
                    {
                        lblMessage.Text = "There are employee leave duplicates in the date range specified. <br />" +
                            "Do you wish to overwrite the existing data ? <br />" +
                            "<b><u> Button Explanation </u></b><br />" +
                            "<b> Yes </b> - Overwrite existing data. <br />" +
                            " <b>No</b> - Do not overwrite duplicate data, adding non-duplicate data." + "<br />" +
                            "<b> Cancel </b> - Abort.";
                        btnYes.Visible = true;
                        btnNo.Visible = true;
                        btnCancel.Visible = true;
                    }
                    // The popup waits for a later postback to btnYes, btnNo or btnCancel. Those
                    // handlers re-read the text boxes and lists rather than reusing the values
                    // checked here.
                    mdlPopup.Show();
                    return;
                }
                // No duplicate date
                AddLeave(userID, fromDate, toDate, leaveType, false);
            }
        }

        /// <summary>
        /// Inserts one leave row per day from pFromDate to pToDate inclusive. It advances a day
        /// after either success or failure, so the loop always ends. Any failed insert sets
        /// duplicateFound, and only the first failure text is kept. Each successful day also marks
        /// the absent report with the selected leave type's text; a failure there is only logged.
        /// pSkipExisting changes only the final message. The grid is rebound at the end so new rows
        /// appear.
        /// </summary>
        private void AddLeave(string pUserID, DateTime pFromDate, DateTime pToDate, int pLeaveType, bool pSkipExisting)
        {
            bool duplicateFound = false;
            string lastDuplicateError = "";
            while (pFromDate.CompareTo(pToDate) <= 0)
            {
                AppLogClass.WriteLog("Report", LogLevel.INFO,
                    "Adding employee leave, userID:[" + pUserID + "], date:[" + pFromDate.ToString() + "], type:[" + pLeaveType + "]");
                AccessError errCode = new AccessError();
                LeaveClass.AddEmployeeLeave(pUserID, pFromDate, pLeaveType, errCode);
                if (!errCode.NoErrorStatus)
                {
                    duplicateFound = true;
                    if (lastDuplicateError == "")
                    {
                        lastDuplicateError = "Failed to AddEmployeeLeave, date:[" + pFromDate.ToString() + "], error: " + errCode.ErrorMessage;
                    }
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, 
                                        "Failed to AddEmployeeLeave," + errCode.ErrorMessage);
                    pFromDate = pFromDate.AddDays(1);
                }
                else
                {
                    // Update the AbsentReport data with the leave status
                    errCode = new AccessError();
                    // The label takes the leave type text from the list's current selection, not
                    // from pLeaveType, so it relies on the list still holding the chosen type on
                    // this postback.
                    LeaveClass.UpdateAbsentReportForLeave(pUserID, pFromDate, "Leave - " + ddlLeaveType.SelectedItem.Text, errCode);
                    if (!errCode.NoErrorStatus)
                    {
                        AppLogClass.WriteLog("Report", LogLevel.ERROR, errCode.ErrorMessage);
                    }
                    pFromDate = pFromDate.AddDays(1);
                }
            }
            if (!duplicateFound)
            {
                ucMessageBox.Show(MessageController.MessageType.Success, "Employee leave is added successfully");
                AppLogClass.WriteLog("Report", LogLevel.INFO,
                                    "Employee leave is added successfully");
            }
            else if (pSkipExisting)
            {
                // "No" was chosen: the days that already had leave fail and are skipped.
                ucMessageBox.Show(MessageController.MessageType.Success, "Employee leave is updated successfully");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, lastDuplicateError);
            }
            else
            {
                // Any other failed day is told to the user, and the first failure is logged.
                ucMessageBox.Show(MessageController.MessageType.Error, "Employee leave was not added for some days, " + lastDuplicateError);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, lastDuplicateError);
            }
            gvEmployee.DataBind();
        }

        /// <summary>
        /// Deletes all of the user's leave in the range, then adds every day anew; if the delete
        /// reports an error, nothing is added.
        /// </summary>
        protected void btnYes_Click(object sender, System.EventArgs e)
        {
            // retrieve the necessary data
            string strUserID = ddlUserID.SelectedValue;
            int leaveType = int.Parse(ddlLeaveType.SelectedValue);
            DateTime fromDate, toDate;
            // Parsed again straight from the text boxes, without ValidateDateTimeString, and cut
            // to the date the same way.
            fromDate = DateTime.Parse(DateTime.Parse(txtFromDate.Text).ToString("yyyy-MM-dd"));
            toDate = DateTime.Parse(DateTime.Parse(txtToDate.Text).ToString("yyyy-MM-dd"));

            AccessError errCode = new AccessError();
            LeaveClass.DeleteEmployeeLeaveByDateRange(strUserID, fromDate, toDate, errCode);
            if(!errCode.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, errCode.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR,
                                    errCode.ErrorMessage);
                return;
            }
            AddLeave(strUserID, fromDate, toDate, leaveType, false);
        }

        /// <summary>
        /// Adds over the range without deleting first. Days that already hold leave fail in
        /// AddLeave, and pSkipExisting reports that outcome as success.
        /// </summary>
        protected void btnNo_Click(object sender, System.EventArgs e)
        {
            // retrieve the necessary data
            string strUserID = ddlUserID.SelectedValue;
            int leaveType = int.Parse(ddlLeaveType.SelectedValue);
            DateTime fromDate, toDate;

            fromDate = DateTime.Parse(DateTime.Parse(txtFromDate.Text).ToString("yyyy-MM-dd"));
            toDate = DateTime.Parse(DateTime.Parse(txtToDate.Text).ToString("yyyy-MM-dd"));
            AddLeave(strUserID, fromDate, toDate, leaveType, true);
        }

        /// <summary>
        /// Does nothing, so nothing is added or deleted for the range.
        /// </summary>
        protected void btnCancel_Click(object sender, System.EventArgs e)
        {
        }

        protected void gvEmployee_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            try
            {
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    // Cell index 3 is expected to hold the lblLeaveDate label. Its text is
                    // reparsed and shown as yyyy-MM-dd, dropping any time part. A parse failure
                    // shows an error but leaves the other rows bound.
                    TableCell tc = e.Row.Cells[3];
                    Label lbl = (Label)tc.FindControl("lblLeaveDate");
                    DateTime dateTime = DateTime.Parse(lbl.Text);
                    string dateTimeStr = dateTime.ToString("yyyy-MM-dd");
                    lbl.Text = dateTimeStr;
                }
            }
            catch (Exception ex)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "gvEmployee_RowDataBound exception," + ex.Message);
                AppLogClass.WriteLog("Report", LogLevel.ERROR,
                                    "gvEmployee_RowDataBound exception," + ex.Message);
            }
        }
        #endregion
    }
}
