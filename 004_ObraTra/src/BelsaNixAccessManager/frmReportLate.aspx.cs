/*
 * Serves a late-arrival report page: the user picks a user ID, department, date range, daily time
 * window and overnight/blank-date flags, and the page shows the result in a report viewer inside a
 * modal popup. Every request first reloads the message strings and forces an en-US culture with a
 * yyyy-MM-dd short date pattern, on which the date parsing below depends. The first request fills
 * the dropdowns and then applies a saved setting. The search button validates the input, picks the
 * report file and sets its parameter. The data source's Selecting handler turns the controls into
 * query parameters and keeps an AccessError in the _error field, which the Selected handler then
 * checks. The ViewState "ShowAgain" flag keeps the popup open across the viewer's own postbacks.
 * The settings tab saves department, period dates, time window and blank-date flag for later
 * loads.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Globalization;
using System.IO;
using ObraTra.Account;
using System.Threading;
using AccessManagerCore;
using Microsoft.Reporting.WebForms;


namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmReportLate : System.Web.UI.Page
    {
        /// <summary>
        /// These message fields are not kept in ViewState, so LoadLangStrings must fill them on
        /// every request, postbacks included, before any handler shows one.
        /// </summary>
        private string msgDateCheck;
        private string msgRequireDate;
        private string msgDuration;
        private string msgTimeCheck;
        /// <summary>
        /// Shared between objDataSourceReportLate_Selecting, which replaces it with a fresh
        /// instance and passes it to the select method, and objDataSourceReportLate_Selected, which
        /// reads the outcome; the initializer keeps it non-null before Selecting has run.
        /// </summary>
        AccessError _error = new AccessError();

        protected void Page_Load(object sender, EventArgs e)
        {
            ucMessageBox.Visible = false;
            LoadLangStrings();

            // Set on every request because DateTime.Parse and Convert.ToDateTime in the handlers
            // read the thread culture; a CultureInfo built with the constructor is writable, so
            // the pattern can be changed.
            System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-US");
            cultureInfo.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";

            System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;
            System.Threading.Thread.CurrentThread.CurrentUICulture = cultureInfo;

            CalendarExtenderStartDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
            CalendarExtenderEndDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
            CalendarExtenderStartDate.Format = "yyyy-MM-dd";
            CalendarExtenderEndDate.Format = "yyyy-MM-dd";

            // Items added here persist in ViewState, so filling them again on a postback would
            // duplicate every entry.
            if (!IsPostBack)
            {
                // These must run before LoadReportSetting, because it selects values in
                // ddlDepartment and the time dropdowns and needs those items to exist.
                LoadPeriod();
                LoadDepartment();
                LoadTime();

                //Load saved settings
                bool result = LoadReportSetting();

                // No saved setting, or a saved one with no dates, leaves both date fields
                // defaulted to today.
                if (result == false)
                {
                    CalendarExtenderStartDate.SelectedDate = System.DateTime.Now;
                    CalendarExtenderEndDate.SelectedDate = System.DateTime.Now;
                    txtStartDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
                    txtEndDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
                }
            }
        }
        /// <summary>
        /// Reads the user's department from the first row of the first table of the
        /// "UserPermission" session DataSet; -1 is returned for a missing session entry, an empty
        /// table set, the value "-1" or any non-numeric value, and LoadDepartment treats it as
        /// access to every department.
        /// </summary>
        private int GetDepartmentID()
        {
            int departmentID = -1;
            if (Session["UserPermission"] != null)
            {
                DataSet _dataset = (DataSet)Session["UserPermission"];

                if (_dataset.Tables.Count > 0)
                {
                    DataRow _dr = _dataset.Tables[0].Rows[0];
                    string deptID = _dr["DepartmentID"].ToString();

                    if (deptID == "-1")
                        departmentID = -1;
                    else
                    {
                        if (!int.TryParse(deptID, out departmentID))
                            departmentID = -1;
                    }
                }
            }
            return departmentID;
        }
        private void LoadDepartment()
        {
            // An unrestricted user gets an "All" item with an empty value plus every department; a
            // restricted user gets only their own department, so no "All" is offered. The empty
            // value becomes a null pDepartmentID when searching and leaves departmentID unset when
            // saving.
            if (GetDepartmentID() == -1)
            {
                AccessError _error = new AccessError();

                List<DepartmentMap> _listDeptMap = DepartmentClass.GetAllDepartment("DepartmentID", "asc", _error);

                // On failure the method returns before adding anything, so both department lists
                // stay empty.
                if (!_error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmReportLate), " + _error.ErrorMessage);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadDepartment(frmReportLate), " + _error.ErrorMessage);
                    return;
                }
                var _listDeptMapEnumerator = _listDeptMap.GetEnumerator();
                ddlDepartment.Items.Add(new ListItem(GetLocalResourceObject("ListItemAll").ToString(), ""));
                ddlDeptSetting.Items.Add(new ListItem(GetLocalResourceObject("ListItemAll").ToString(), ""));
                while (_listDeptMapEnumerator.MoveNext())
                {
                    var _deptMap = _listDeptMapEnumerator.Current;
                    ddlDepartment.Items.Add(new ListItem(_deptMap.DepartmentName, _deptMap.DepartmentID.ToString()));
                    ddlDeptSetting.Items.Add(new ListItem(_deptMap.DepartmentName, _deptMap.DepartmentID.ToString()));
                }
            }
            else
            {
                AccessError _error = new AccessError();

                DepartmentMap _deptMap = DepartmentClass.GetDepartment(GetDepartmentID(), _error);

                if (!_error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmReportLate), " + _error.ErrorMessage);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadDepartment(frmReportLate), " + _error.ErrorMessage);
                    return;
                }

                ddlDepartment.Items.Add(new ListItem(_deptMap.DepartmentName, _deptMap.DepartmentID.ToString()));
                ddlDeptSetting.Items.Add(new ListItem(_deptMap.DepartmentName, _deptMap.DepartmentID.ToString()));
            }
        }
        /// <summary>
        /// An empty string counts as valid and yields DateTime.MinValue, which the caller treats as
        /// "no date". Otherwise the text is parsed, formatted with pDateFormat and parsed again, so
        /// a value carrying a time of day comes back as midnight of that day. On any exception,
        /// including a null input, the message goes to pErrorMessage, pDateTime is left unchanged
        /// and false is returned.
        /// </summary>
        public bool ValidateDateTimeString(string pDateTimeString, string pDateFormat, ref DateTime pDateTime, ref string pErrorMessage)
        {
            try
            {
                if (!pDateTimeString.Equals(""))
                {
                    pDateTime = DateTime.Parse(DateTime.Parse(pDateTimeString).ToString(pDateFormat));
                }
                else
                {
                    pDateTime = DateTime.MinValue;
                }
                return true;
            }
            catch (Exception e)
            {
                pErrorMessage = e.Message;
                return false;
            }
        }
        /// <summary>
        /// Item text and value are the same zero-padded string ("00"–"23", "00"–"59");
        /// LoadReportSetting depends on this two-digit form when it slices the saved "HHMM"
        /// strings.
        /// </summary>
        private void LoadTime()
        {
            for (int i = 0; i < 24; i++)
            {
                ddlStartTimeHour.Items.Add(string.Format("{0:00}", i));
                ddlEndTimeHour.Items.Add(string.Format("{0:00}", i));
                ddlStartTimeHourSetting.Items.Add(string.Format("{0:00}", i));
                ddlEndTimeHourSetting.Items.Add(string.Format("{0:00}", i));
            }
            for (int i = 0; i < 60; i++)
            {
                ddlStartTimeMin.Items.Add(string.Format("{0:00}", i));
                ddlEndTimeMin.Items.Add(string.Format("{0:00}", i));
                ddlStartTimeMinSetting.Items.Add(string.Format("{0:00}", i));
                ddlEndTimeMinSetting.Items.Add(string.Format("{0:00}", i));
            }
        }
        /// <summary>
        /// Runs the late-report query with every search option null and discards the AccessError,
        /// so a failure shows up only as whatever DataSet the call returns.
        /// </summary>
        public DataSet GetLateReport()
        {
            AccessError _error = new AccessError();

            DataSet _qrDs = new DataSet();

            _qrDs = ReportClass.GetReportLateBySearchOptions(null, null, null, null, null, null, null, null, _error);

            return _qrDs;
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            //For language swtiching
            string _lang = Request.Cookies["Language"] != null ? Request.Cookies["Language"].Value : "en-US";

            // The language cookie selects a localized file such as Report_Late-<lang>.rdlc.
            // "en-US", a missing cookie or a value containing characters invalid in a file name
            // falls back to the default file instead of being built into the path.
            if (_lang == "en-US"//default language
                || (_lang ?? "").IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                this.ReportViewerLate.LocalReport.ReportPath = @"BelsaNixAccessManager\Report_Late.rdlc";
            else
                this.ReportViewerLate.LocalReport.ReportPath = @"BelsaNixAccessManager\Report_Late-" + _lang + ".rdlc";

            DateTime _startDate = DateTime.MinValue;
            DateTime _endDate = DateTime.MinValue;
            string _errMsg = "";

            // The flag is cleared and the popup hidden first, so every early return below leaves
            // the popup closed.
            ViewState["ShowAgain"] = 0;
            mdlReportPopup.Hide();

            //Force-convert the 2 dates to the expected datetime
            if (!ValidateDateTimeString(txtStartDate.Text, "yyyy-MM-dd", ref _startDate, ref _errMsg))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Start Date Error: " + _errMsg);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "From Date Error: " + _errMsg);
                return;
            }

            if (!ValidateDateTimeString(txtEndDate.Text, "yyyy-MM-dd", ref _endDate, ref _errMsg))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "End Date Error: " + _errMsg);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "End Date Error: " + _errMsg);
                return;
            }

            // The order check applies only when both dates are present; an empty date is rejected
            // by the next branch instead.
            if (_startDate.CompareTo(_endDate) > 0 && !_startDate.Equals(DateTime.MinValue) && !_endDate.Equals(DateTime.MinValue))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgDateCheck);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgDateCheck);
                return;
            }
            else if ((_startDate.Equals(DateTime.MinValue) && _endDate.Equals(DateTime.MinValue)) || _startDate.Equals(DateTime.MinValue) || _endDate.Equals(DateTime.MinValue))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgRequireDate);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgRequireDate);
                return;
            }

            // Both dates are at midnight, so TotalDays is a whole day count: dates 90 days apart
            // pass, while 91 days apart are rejected.
            TimeSpan totalSpan = _endDate - _startDate;
            if (totalSpan.TotalDays > 90)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgDuration);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgDuration);
                return;
            }

            int _startTimeHour = int.Parse(ddlStartTimeHour.SelectedValue);
            int _startTimeMin = int.Parse(ddlStartTimeMin.SelectedValue);
            int _endTimeHour = int.Parse(ddlEndTimeHour.SelectedValue);
            int _endTimeMin = int.Parse(ddlEndTimeMin.SelectedValue);

            // A window whose start is later than its end is taken to cross midnight, e.g. 22:00 to
            // 06:00 (hour 22 > 6). The checkbox is overwritten with this result, so the user's own
            // tick is ignored.
            bool _overNightInclude = false;
            if (_startTimeHour > _endTimeHour)
                _overNightInclude = true;
            if ((_startTimeHour == _endTimeHour) && (_startTimeMin > _endTimeMin))
                _overNightInclude = true;

            chkOvernightInclude.Checked = _overNightInclude;

            // Identical start and end times give no window at all and are rejected; the overnight
            // checkbox has already been updated by then.
            if ((_startTimeHour == _endTimeHour) && (_startTimeMin == _endTimeMin))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgTimeCheck);
                return;
            }

            // Produces text like "Start(HH:MM) @ 08:30 and  Finish(HH:MM) @ 17:00" for display in
            // the report.
            string _startTime = "Start(HH:MM) @ "
                    + string.Format("{0:00}", _startTimeHour) + ":"
                    + string.Format("{0:00}", _startTimeMin)
                    + " and  " + "Finish(HH:MM) @ "
                    + string.Format("{0:00}", _endTimeHour) + ":"
                    + string.Format("{0:00}", _endTimeMin);

            // The report file at ReportPath must declare a "StartTime" parameter for SetParameters
            // to accept it; the false argument marks it as not visible in the viewer's parameter
            // area.
            ReportParameter[] _params = new ReportParameter[1];
            _params[0] = new ReportParameter("StartTime", _startTime, false);

            this.ReportViewerLate.LocalReport.SetParameters(_params);

            this.ReportViewerLate.DataBind();
            this.ReportViewerLate.LocalReport.Refresh();

            // Set only after a successful render, so ReportViewerLate_Load reopens the popup when
            // the viewer itself posts back.
            ViewState["ShowAgain"] = 1;
            mdlReportPopup.Show();
        }

        /// <summary>
        /// Each input becomes null when left blank, so the select method can skip that filter.
        /// Dates are parsed with the en-US/yyyy-MM-dd thread culture set in Page_Load. The times
        /// are built from today's date plus the chosen hour and minute, e.g. "08" and "30" give
        /// today at 08:30:00.
        /// </summary>
        protected void objDataSourceReportLate_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            // A new instance for each select, stored in the field so
            // objDataSourceReportLate_Selected, which runs after the select method, sees the error
            // that method recorded.
            _error = new AccessError();
            e.InputParameters["pError"] = _error;

            if (txtUserID.Text == "")
                e.InputParameters["pUserID"] = null;
            else
                e.InputParameters["pUserID"] = txtUserID.Text;

            if (ddlDepartment.SelectedValue == "")
                e.InputParameters["pDepartmentID"] = null;
            else
                e.InputParameters["pDepartmentID"] = Convert.ToInt32(ddlDepartment.SelectedValue);

            if (txtStartDate.Text == "")
                e.InputParameters["pFromDate"] = null;
            else
                e.InputParameters["pFromDate"] = DateTime.Parse(txtStartDate.Text.Trim());

            if (txtEndDate.Text == "")
                e.InputParameters["pToDate"] = null;
            else
                e.InputParameters["pToDate"] = DateTime.Parse(txtEndDate.Text.Trim());

            if (chkOvernightInclude.Checked)
                e.InputParameters["pIncludeOvernight"] = 1;
            else
                e.InputParameters["pIncludeOvernight"] = null;

            if (chkBlankDateInclude.Checked)
                e.InputParameters["pIncludeBlankDate"] = 1;
            else
                e.InputParameters["pIncludeBlankDate"] = null;

            DateTime _startTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-dd") + " " + ddlStartTimeHour.SelectedValue.ToString() + ":" + ddlStartTimeMin.SelectedValue.ToString() + ":00");
            DateTime _endTime = Convert.ToDateTime(DateTime.Today.ToString("yyyy-MM-dd") + " " + ddlEndTimeHour.SelectedValue.ToString() + ":" + ddlEndTimeMin.SelectedValue.ToString() + ":00");

            e.InputParameters["pStartTime"] = _startTime;
            e.InputParameters["pEndTime"] = _endTime;
        }

        protected void objDataSourceReportLate_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// A viewer refresh is a postback that would otherwise close the modal, so the popup is
        /// shown again.
        /// </summary>
        protected void ReportViewerLate_ReportRefresh(object sender, System.ComponentModel.CancelEventArgs e)
        {
            mdlReportPopup.Show();
        }

        /// <summary>
        /// On the first request ViewState holds no flag and nothing happens; "1" reopens the popup,
        /// and any other value is normalized to 0.
        /// </summary>
        protected void ReportViewerLate_Load(object sender, EventArgs e)
        {
            {
                if (ViewState["ShowAgain"] != null)
                {
                    if (ViewState["ShowAgain"].ToString() == "1")
                    {
                        mdlReportPopup.Show();
                    }
                    else
                        ViewState["ShowAgain"] = 0;
                }
            }
        }

        /// <summary>
        /// Clearing the flag stops ReportViewerLate_Load from reopening the popup on later
        /// postbacks.
        /// </summary>
        protected void btnReportPopupClose_Click(object sender, EventArgs e)
        {
            mdlReportPopup.Hide();
            ViewState["ShowAgain"] = 0;
        }

        #region Language Initialization
        /// <summary>
        /// Each key must exist in the page's local resources, because GetLocalResourceObject
        /// returns null for a missing key and ToString would then throw.
        /// </summary>
        private void LoadLangStrings()
        {
            TextBoxWatermarkExtender4.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender4").ToString();
            msgDateCheck = GetLocalResourceObject("msgDateCheck").ToString();
            msgRequireDate = GetLocalResourceObject("msgRequireDate").ToString();
            msgDuration = GetLocalResourceObject("msgDuration").ToString();
            msgTimeCheck = GetLocalResourceObject("msgTimeCheck").ToString();
        }
        #endregion

        #region Setting tab function
        protected void btnSet_Click(object sender, EventArgs e)
        {
            AddSetting();
        }
        /// <summary>
        /// Values are the exact strings matched by the switch in GetStartAndEndDateByPeriod; the
        /// empty value means "no period" and saves null dates.
        /// </summary>
        private void LoadPeriod()
        {
            ddlPeriodSetting.Items.Add(new ListItem("<-- Please select -->", ""));
            ddlPeriodSetting.Items.Add(new ListItem("Today", "Today"));
            ddlPeriodSetting.Items.Add(new ListItem("Yesterday", "Yesterday"));
            ddlPeriodSetting.Items.Add(new ListItem("This Week", "This Week"));
            ddlPeriodSetting.Items.Add(new ListItem("Last Week", "Last Week"));
            ddlPeriodSetting.Items.Add(new ListItem("Last 2 Weeks", "Last 2 Weeks"));
            ddlPeriodSetting.Items.Add(new ListItem("This Month", "This Month"));
            ddlPeriodSetting.Items.Add(new ListItem("Last Month", "Last Month"));
            ddlPeriodSetting.Items.Add(new ListItem("Last 2 Months", "Last 2 Months"));
        }
        /// <summary>
        /// Dates are midnight values, and the end is exclusive (the day after the last included
        /// day); LoadReportSetting subtracts that day again. Weeks run Sunday to Saturday. For
        /// example, on a Wednesday (_WeekDay 3), "This Week" is today-3 to today+4, "Last Week" is
        /// today-10 to today-3, and "Last 2 Weeks" is today-17 to today-3. An unmatched value
        /// leaves both dates unchanged. Exceptions are reported through pError rather than thrown.
        /// </summary>
        private void GetStartAndEndDateByPeriod(ref DateTime pStartDate, ref DateTime pEndDate, AccessError pError)
        {
            DateTime _today = System.DateTime.Now;
            int _WeekDay = (int)(_today.DayOfWeek);
            try
            {
                switch (ddlPeriodSetting.SelectedValue)
                {
                    case "Today":
                        // Formatting to yyyy-MM-dd and parsing back drops the time of day; "Today"
                        // then spans today up to tomorrow.
                        pStartDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));
                        pEndDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));

                        pEndDate = pEndDate.AddDays(1);
                        break;
                    case "Yesterday":
                        pStartDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));
                        pEndDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));

                        // "Yesterday" runs from yesterday up to today, which is exclusive.
                        pStartDate = pStartDate.AddDays(-1);
                        break;
                    case "This Week":
                        // Sunday = 0, Monday = 1 ... Saturday = 6

                        pStartDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));
                        pEndDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));

                        pStartDate = pStartDate.AddDays(-_WeekDay);
                        pEndDate = pEndDate.AddDays(6 - _WeekDay);

                        pEndDate = pEndDate.AddDays(1);
                        break;
                    case "Last Week":
                        // Sunday = 0, Monday = 1 ... Saturday = 6
                        pStartDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));
                        pEndDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));

                        pStartDate = pStartDate.AddDays(-_WeekDay - 7);
                        pEndDate = pEndDate.AddDays(6 - _WeekDay - 7);

                        pEndDate = pEndDate.AddDays(1);
                        break;
                    case "Last 2 Weeks":
                        pStartDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));
                        pEndDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));

                        pStartDate = pStartDate.AddDays(-_WeekDay - 14);
                        pEndDate = pEndDate.AddDays(6 - _WeekDay - 7);

                        pEndDate = pEndDate.AddDays(1);
                        break;
                    case "This Month":
                        pStartDate = new DateTime(_today.Year, _today.Month, 1);
                        pEndDate = pStartDate.AddMonths(1);
                        break;
                    case "Last Month":
                        // January rolls back to December of the previous year, because Month - 1
                        // would be 0, which the DateTime constructor rejects.
                        if (_today.Month == 1)
                            pStartDate = new DateTime(_today.Year - 1, 12, 1);
                        else
                            pStartDate = new DateTime(_today.Year, _today.Month - 1, 1);

                        pEndDate = pStartDate.AddMonths(1);
                        break;
                    case "Last 2 Months":
                        // January and February roll back into the previous year; for example,
                        // March gives January 1 up to March 1 after AddMonths(2).
                        if (_today.Month == 1)
                            pStartDate = new DateTime(_today.Year - 1, 11, 1);
                        else
                            if (_today.Month == 2)
                                pStartDate = new DateTime(_today.Year - 1, 12, 1);
                            else
                                pStartDate = new DateTime(_today.Year, _today.Month - 2, 1);
                        pEndDate = pStartDate.AddMonths(2);
                        break;
                }
            }
            catch (Exception _err)
            {
                pError.SetErrorMessage(_err.Message);
            }
        }
        private void AddSetting()
        {
            rptSetting _setting = new rptSetting();
            AccessError _err = new AccessError();

            // An empty value ("All") leaves departmentID unset on the setting.
            if (ddlDeptSetting.SelectedValue != "")
                _setting.departmentID = System.Convert.ToInt32(ddlDeptSetting.SelectedValue);

            if (ddlPeriodSetting.SelectedValue == "")
            {
                _setting.startDate = null;
                _setting.endDate = null;
            }
            else
            {
                DateTime _startDate = DateTime.MinValue;
                DateTime _endDate = DateTime.MinValue;
                _err = new AccessError();
                GetStartAndEndDateByPeriod(ref _startDate, ref _endDate, _err);

                if (!_err.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "Date period error: " + _err.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Date period error: " + _err.ErrorMessage);
                    return;
                }

                // MinValue here means the period matched no case, and it is stored as null.
                if (_startDate == DateTime.MinValue)
                    _setting.startDate = null;
                else
                    _setting.startDate = _startDate;

                if (_endDate == DateTime.MinValue)
                    _setting.endDate = null;
                else
                    _setting.endDate = _endDate;
            }

            // The same equal-time rule as the search tab, checked on the setting tab's own
            // dropdowns.
            if (ddlStartTimeHourSetting.SelectedValue == ddlEndTimeHourSetting.SelectedValue &&
                ddlStartTimeMinSetting.SelectedValue == ddlEndTimeMinSetting.SelectedValue)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgTimeCheck);
                return;
            }

            // Stored as four characters "HHMM", e.g. "08" + "30" = "0830", which LoadReportSetting
            // slices at positions 0 and 2.
            _setting.startTime = ddlStartTimeHourSetting.SelectedValue + ddlStartTimeMinSetting.SelectedValue;
            _setting.endTime = ddlEndTimeHourSetting.SelectedValue + ddlEndTimeMinSetting.SelectedValue;

            // absentDays is set only when the box is ticked; otherwise it keeps the value a new
            // rptSetting starts with.
            if (chkBlankDateIncludeSetting.Checked)
                _setting.absentDays = true;

            _err = new AccessError();
            // Only the computed dates are saved, not the period name, so a loaded setting
            // reproduces the range as it was at save time, not one recomputed for the current day.
            ControlClass.SaveRptSetting(RPTSETTING.LATE, _setting, _err);
            if (!_err.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Saving report setting error: " + _err.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Saving report setting error: " + _err.ErrorMessage);
                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, "Saving report setting success");
            AppLogClass.WriteLog("Report", LogLevel.INFO, "Saving report setting success");
        }
        /// <summary>
        /// Returns true only when saved dates were applied; false tells Page_Load to default the
        /// dates to today. Only the search tab's controls are filled; the setting tab's dropdowns
        /// keep their defaults.
        /// </summary>
        private bool LoadReportSetting()
        {
            AccessError _err = new AccessError();
            rptSetting _setting = new rptSetting();

            bool result = false;
            // A null result with no error means nothing has been saved under RPTSETTING.LATE.
            _setting = ControlClass.split(RPTSETTING.LATE, _err);

            if (!_err.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Split report setting error: " + _err.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Split report setting error: " + _err.ErrorMessage);
                return result;
            }

            if (_setting == null)
                result = false;
            else
            {
                // A saved department the list does not contain, such as a restricted user's
                // saved "All", is skipped and the ddl keeps its current selection.
                if (ddlDepartment.Items.FindByValue(_setting.departmentID.ToString()) != null)
                    ddlDepartment.SelectedValue = _setting.departmentID.ToString();

                // A null nullable DateTime formats to an empty string, so this tests whether both
                // dates are null, as saved for "Please select".
                if ((string.IsNullOrEmpty(_setting.startDate.ToString()) && (string.IsNullOrEmpty(_setting.endDate.ToString()))))
                    result = false;
                else
                {
                    txtStartDate.Text = ((DateTime)_setting.startDate).ToString("yyyy-MM-dd");
                    // The saved end is exclusive, so a day is removed to show the last included
                    // day; a saved "This Month" ends on the first of the next month and is shown
                    // as the month's last day.
                    txtEndDate.Text = ((DateTime)_setting.endDate).AddDays(-1).ToString("yyyy-MM-dd");
                    result = true;
                }

                // Setting the Text of a DropDownList selects the item with that value, which is
                // why LoadTime must already have added the two-digit items.
                ddlStartTimeHour.Text = _setting.startTime.Substring(0, 2);
                ddlStartTimeMin.Text = _setting.startTime.Substring(2, 2);
                ddlEndTimeHour.Text = _setting.endTime.Substring(0, 2);
                ddlEndTimeMin.Text = _setting.endTime.Substring(2, 2);

                // The box is ticked only for a saved true; null or false clears it.
                if ((_setting.absentDays.HasValue) && (_setting.absentDays.Value) && (_setting.absentDays == true))
                    chkBlankDateInclude.Checked = true;
                else
                    chkBlankDateInclude.Checked = false;
            }
            return result;
        }
        #endregion
    }
}
