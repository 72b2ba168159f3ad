/*
 * Runs a web page that filters an automatic in/out detail report, shows it in a modal popup and
 * stores a default filter set. On the first request, Page_Load fills the department, period and
 * hour/minute lists and then applies any saved setting, using today's date when the setting has no
 * dates; the lists must exist before LoadReportSetting selects values in them. A search click
 * checks the dates and times, picks a report file from the Language cookie, sets the ResetTime
 * parameter and refreshes the viewer. objDataSourceReportAutoInOutDetail_Selecting turns the same
 * controls into query parameters and shares an error object with the Selected handler through the
 * _error field, while ViewState["ShowAgain"] records across postbacks whether the popup must
 * reopen. The setting panel turns a named period into a start date and an exclusive end date and
 * saves them with HHMM time strings that LoadReportSetting splits back.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ObraTra.Account;
using Microsoft.Reporting.WebForms;
using AccessManagerCore;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmReportAutoInOut : System.Web.UI.Page
    {
        /// <summary>
        /// Error holder passed to the data source query in the Selecting handler and read back in
        /// the Selected handler; Selecting replaces it on each select, so the Selected check sees
        /// only errors from the current query.
        /// </summary>
        private AccessError _error = new AccessError();

        #region strings

        /// <summary>
        /// Localized validation messages; they are plain fields, not view state, so LoadLangStrings
        /// must refill them on every request before btnSearch_Click uses them.
        /// </summary>
        string msgDateCheck;
        string msgRequireDate;
        string msgDuration;
        string msgTimeCheck;

        #endregion 

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden at the start of each request so a message from an earlier postback does not
            // linger; any handler that runs later in the request can show it again.
            ucMessageBox.Visible = false;            
            LoadLangStrings();

            // Pins the thread culture to en-US with a yyyy-MM-dd short date, so DateTime.Parse and
            // Convert.ToDateTime below read the date boxes the same way for every request.
            CultureInfo theCultureInfo = new CultureInfo("en-US");
            theCultureInfo.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
            Thread.CurrentThread.CurrentCulture = theCultureInfo;
            Thread.CurrentThread.CurrentUICulture = theCultureInfo;
            CalendarExtenderStartDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
            CalendarExtenderEndDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
            CalendarExtenderStartDate.Format = "yyyy-MM-dd";
            CalendarExtenderEndDate.Format = "yyyy-MM-dd";
         
            // Lists are filled on the first request only; LoadReportSetting comes last because it
            // selects values that must already be in the lists.
            if (!this.IsPostBack)
            {
                LoadPeriod();
                LoadDepartment();
                LoadTime();
                bool _statusLoadSetting = LoadReportSetting();
                // False means there is no saved setting or the setting has no dates, so both date
                // boxes and both calendars default to today.
                if(!_statusLoadSetting)
                {
                    CalendarExtenderStartDate.SelectedDate = DateTime.Now;
                    CalendarExtenderEndDate.SelectedDate = DateTime.Now;
                    txtStartDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                    txtEndDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                }
            }
        }

        /// <summary>
        /// Reads the user's department from the UserPermission DataSet in session, using the first
        /// row of the first table. It returns -1 when there is no session entry or no table, when
        /// the stored value is "-1", or when the value does not parse. TryParse writes into
        /// _iRetDepartmentID, so a value of "7" returns 7 without entering the if, while a
        /// non-number makes TryParse set 0, which the if then resets to -1.
        /// </summary>
        private int GetDepartmentID()
        {
            int _iRetDepartmentID = -1;

            if (Session["UserPermission"] != null)
            {
                DataSet _dsUserPermission = (DataSet)Session["UserPermission"];

                if (_dsUserPermission.Tables.Count > 0 &&
                    (_dsUserPermission.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1") &&
                    !int.TryParse(_dsUserPermission.Tables[0].Rows[0]["DepartmentID"].ToString(), out _iRetDepartmentID))
                {
                    _iRetDepartmentID = -1;
                }
            }

            return _iRetDepartmentID;
        }

        //Load selection filter
        private void LoadDepartment()
        {
            // -1 means the user is not tied to a department, so both filter lists get an All item
            // with an empty value, followed by every department sorted by ID. The empty value
            // becomes a null department in the query and no department in the saved setting.
            if (GetDepartmentID() == -1)
            {
                AccessError _error = new AccessError();

                List<DepartmentMap> _listGroup = DepartmentClass.GetAllDepartment("DepartmentID", "asc", _error);

                // On a failed lookup the error is shown and logged, and the lists get no
                // department items.
                if (!_error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmReportAutoInOutDetail), " + _error.ErrorMessage);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadDepartment(frmReportAutoInOutDetail), " + _error.ErrorMessage);
                    return;
                }

                List<DepartmentMap>.Enumerator _enumGroup = _listGroup.GetEnumerator();

                ddlDepartment.Items.Add(new ListItem(GetLocalResourceObject("listItemAll").ToString(), ""));
                ddlDeptSetting.Items.Add(new ListItem(GetLocalResourceObject("listItemAll").ToString(), ""));

                while (_enumGroup.MoveNext())
                {
                    DepartmentMap _group = _enumGroup.Current;
                    ddlDepartment.Items.Add(new ListItem(_group.DepartmentName, _group.DepartmentID.ToString()));
                    ddlDeptSetting.Items.Add(new ListItem(_group.DepartmentName, _group.DepartmentID.ToString()));
                }
            }
            else
            {
                // A user bound to one department sees only that department and no All item, so
                // searches are filtered by it.
                AccessError _error = new AccessError();

                DepartmentMap _group = DepartmentClass.GetDepartment(GetDepartmentID(), _error);

                if (!_error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmReportAutoInOutDetail), " + _error.ErrorMessage);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadDepartment(frmReportAutoInOutDetail), " + _error.ErrorMessage);
                    return;
                }

                ddlDepartment.Items.Add(new ListItem(_group.DepartmentName, _group.DepartmentID.ToString()));
                ddlDeptSetting.Items.Add(new ListItem(_group.DepartmentName, _group.DepartmentID.ToString()));

            }
        }

        /// <summary>
        /// Returns true with DateTime.MinValue for an empty string, true with the parsed date
        /// otherwise, and false with the exception text when parsing fails, leaving pDateTime
        /// unchanged. The text is parsed, formatted with pDateFormat and parsed again, which drops
        /// any part the format lacks: with yyyy-MM-dd, a text that carries 14:30 comes back at
        /// midnight of the same day. Whitespace-only text is not treated as empty and fails to
        /// parse.
        /// </summary>
        public bool ValidateDateTimeString(string pDateTimeString, string pDateFormat, ref DateTime pDateTime, ref string pErrorMessage)
        {
            try
            {
                DateTime _dtTmp = pDateTimeString.Equals("") ? DateTime.MinValue : DateTime.Parse(DateTime.Parse(pDateTimeString).ToString(pDateFormat));

                pDateTime = _dtTmp;

                return true;
            }
            catch (Exception _ex)
            {
                pErrorMessage = _ex.Message;

                return false;
            }
        }

        /// <summary>
        /// Fills every hour list with 00-23 and every minute list with 00-59 as two-digit text,
        /// used as both text and value. The fixed width matters: btnSearch_Click parses these
        /// values, AddSetting joins hour and minute into a four-character HHMM string, and
        /// LoadReportSetting splits it back at position 2.
        /// </summary>
        private void LoadTime()
        {
            for (int i = 0; i < 24; i++)
            {
                string _sValue = string.Format("{0:00}", i);
                ddlStartTimeHour.Items.Add(_sValue);
                ddlEndTimeHour.Items.Add(_sValue);
                ddlResetTimeHour.Items.Add(_sValue);

                ddlStartTimeHourSetting.Items.Add(_sValue);
                ddlEndTimeHourSetting.Items.Add(_sValue);
                ddlResetTimeHourSetting.Items.Add(_sValue);
            }

            for (int i = 0; i < 60; i++)
            {
                string _sValue = string.Format("{0:00}", i);
                ddlStartTimeMin.Items.Add(_sValue);
                ddlEndTimeMin.Items.Add(_sValue);
                ddlResetTimeMin.Items.Add(_sValue);

                ddlStartTimeMinSetting.Items.Add(_sValue);
                ddlEndTimeMinSetting.Items.Add(_sValue);
                ddlResetTimeMinSetting.Items.Add(_sValue);
            }
        }

        //Return Data
        public DataSet GetAutoDetailReport()
        {
            // Queries the report data with every search option null; the error object is not
            // examined afterwards, so the caller sees only the returned DataSet.
            AccessError _error = new AccessError();

            DataSet _ds = ReportClass.GetReportAutoInOutDetailBySearchOptions(null, null, null, null, null, null, null, _error);

            return _ds;
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // The Language cookie picks a localized .rdlc file next to the default one, and a
            // missing cookie or en-US uses the default. A value that contains a character invalid
            // in file names also falls back to the default, which keeps path separators out of
            // ReportPath. For example, fr-FR selects Report_AutoInOutDetail-fr-FR.rdlc.
            string culture = HttpContext.Current.Request.Cookies["Language"] != null ? HttpContext.Current.Request.Cookies["Language"].Value : "en-US";
            if (culture == "en-US"
                || culture.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                ReportViewerAutoInOutDetail.LocalReport.ReportPath = "BelsaNixAccessManager\\Report_AutoInOutDetail.rdlc";
            }
            else
            {
                ReportViewerAutoInOutDetail.LocalReport.ReportPath = "BelsaNixAccessManager\\Report_AutoInOutDetail-" + culture + ".rdlc";
            }
            
            //Search Option Check
            #region Search Option Check
            DateTime _fromDate = DateTime.MinValue;
            DateTime _toDate = DateTime.MinValue;
            string _sErrorMessage = "";
            // Set to 0 first so a search that fails validation does not reopen the popup on later
            // postbacks; it becomes 1 only after the report is refreshed.
            ViewState["ShowAgain"] = 0;
            //From Date Check
            if (!ValidateDateTimeString(txtStartDate.Text, "yyyy-MM-dd", ref _fromDate, ref _sErrorMessage))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Start Date Error: " + _sErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "From Date Error: " + _sErrorMessage);
                return;
            }

            //To Date Check
            if (!ValidateDateTimeString(txtEndDate.Text, "yyyy-MM-dd", ref _toDate, ref _sErrorMessage))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "End Date Error: " + _sErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "End Date Error: " + _sErrorMessage);
                return;
            }

            //Start Date > End Date
            if (_fromDate.CompareTo(_toDate) > 0 && !_fromDate.Equals(DateTime.MinValue) && !_toDate.Equals(DateTime.MinValue))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgDateCheck);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgDateCheck);
                return;
            }

            //Start and End Date is MinValue
            else if ((_fromDate == DateTime.MinValue) && (_toDate == DateTime.MinValue) || (_fromDate == DateTime.MinValue) || (_toDate == DateTime.MinValue))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgRequireDate);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgRequireDate);
                return;
            }

            //Display date range cannot be more than 90 days
            TimeSpan _ts = _toDate - _fromDate;
            if (_ts.TotalDays > 90)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgDuration);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgDuration);
                return;
            }

            //Start Time > End Time
            int _iStartHour = int.Parse(ddlStartTimeHour.SelectedValue);
            int _iStartMin = int.Parse(ddlStartTimeMin.SelectedValue);
            int _iEndHour = int.Parse(ddlEndTimeHour.SelectedValue);
            int _iEndMin = int.Parse(ddlEndTimeMin.SelectedValue);

            // Only hours are compared, and only when both date texts match after trimming, so
            // 10:30 to 10:15 on one day passes here.
            if (txtStartDate.Text.Trim() == txtEndDate.Text.Trim()
                && _iStartHour > _iEndHour)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "start time cannot be greater than end time");
                return;
            }

            int _iResetTimeHour = int.Parse(ddlResetTimeHour.SelectedValue);
            int _iResetTimeMin = int.Parse(ddlResetTimeMin.SelectedValue);

            // An identical start and end time is rejected even when the dates differ, for example
            // 08:00 on one day to 08:00 a week later.
            if (_iStartHour == _iEndHour && _iStartMin == _iEndMin)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgTimeCheck);
                return;
            }
            #endregion

            string _sResetTime = "";

            // The reset time reaches the report only as display text in the ResetTime parameter;
            // the query gets it separately as a DateTime in the Selecting handler.
            if (chkReset.Checked)
            {
                _sResetTime = "Reset Time (HH:MM) @ " + string.Format("{0:00}", _iResetTimeHour) + ":" + string.Format("{0:00}", _iResetTimeMin); 
            }
            else
            {
                _sResetTime = "Reset Time (HH:MM) @ --:--"; 
            }

            ReportParameter[] rp = new ReportParameter[1];
            rp[0] = new ReportParameter("ResetTime", _sResetTime, false);
            // Parameters are set before DataBind and Refresh so the re-rendered report shows the
            // current reset text; ShowAgain is then set to 1 so that postbacks from inside the
            // viewer reopen the popup through ReportViewerAutoInOutDetail_Load.
            ReportViewerAutoInOutDetail.LocalReport.SetParameters(rp);

            ReportViewerAutoInOutDetail.DataBind();
            ReportViewerAutoInOutDetail.LocalReport.Refresh();
            ViewState["ShowAgain"] = 1;
            mdlReportPopup.Show();
        }

        /// <summary>
        /// Builds the query parameters from the search controls each time the data source selects.
        /// A new AccessError is stored in _error and also passed as pError, so the query writes
        /// into the same object that the Selected handler checks afterwards. Empty text and the All
        /// item's empty department value become null.
        /// </summary>
        protected void objDataSourceReportAutoInOutDetail_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            _error = new AccessError();
            e.InputParameters["pError"] = _error;

            if (txtUserID.Text == "")
            {
                e.InputParameters["pUserID"] = null;
            }
            else
            {
                e.InputParameters["pUserID"] = txtUserID.Text;
            }

            if (ddlDepartment.SelectedValue == "")
            {
                e.InputParameters["pDepartmentID"] = null;
            }
            else
            {
                e.InputParameters["pDepartmentID"] = Convert.ToInt32(ddlDepartment.SelectedValue);
            }

            if (txtStartDate.Text == "")
            {
                e.InputParameters["pFromDate"] = null;
            }
            else
            {
                // Parsed with the thread culture fixed in Page_Load, so the yyyy-MM-dd text set by
                // the calendar and by LoadReportSetting reads as intended.
                e.InputParameters["pFromDate"] = Convert.ToDateTime(txtStartDate.Text.Trim());
            }

            if (txtEndDate.Text == "")
            {
                e.InputParameters["pToDate"] = null;
            }
            else
            {
                e.InputParameters["pToDate"] = Convert.ToDateTime(txtEndDate.Text.Trim());
            }

            //Time
            DateTime _startTime = DateTime.Now;
            DateTime _endTime = DateTime.Now;
            DateTime? _resetTime = DateTime.Now;    
            // Each time combines its own date box with its own hour and minute: a start date with
            // 08 and 30 gives that day at 08:30:00. The DateTime.Now values set above are replaced
            // by these lines.
            _startTime = Convert.ToDateTime(txtStartDate.Text.Trim() + " " + ddlStartTimeHour.SelectedValue.ToString() + ":" + ddlStartTimeMin.SelectedValue.ToString() + ":00");
            _endTime = Convert.ToDateTime(txtEndDate.Text.Trim() + " " + ddlEndTimeHour.SelectedValue.ToString() + ":" + ddlEndTimeMin.SelectedValue.ToString() + ":00");

            e.InputParameters["pStartTime"] = _startTime;
            e.InputParameters["pEndTime"] = _endTime;

            if (chkReset.Checked)
            { 
                // The reset moment is placed on the start date; when the box is unchecked, null is
                // passed instead.
                _resetTime = Convert.ToDateTime(txtStartDate.Text.Trim() + " " + ddlResetTimeHour.SelectedValue.ToString() + ":" + ddlResetTimeMin.SelectedValue.ToString() + ":00");
            }
            else
            {
                _resetTime = null;
            }

            e.InputParameters["pResetTime"] = _resetTime;

          
        }

        /// <summary>
        /// Runs after the select and reads the _error that Selecting set in the same request, then
        /// shows and logs any error the query recorded.
        /// </summary>
        protected void objDataSourceReportAutoInOutDetail_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Reopens the popup after a refresh postback from the viewer, which would otherwise render
        /// with the popup closed.
        /// </summary>
        protected void ReportViewerAutoInOutDetail_ReportRefresh(object sender, System.ComponentModel.CancelEventArgs e)
        {
            mdlReportPopup.Show();          
        }

        /// <summary>
        /// Control Load runs before postback event handlers, so this reopens the popup on any
        /// postback while ShowAgain is 1, including the one that clicks Close;
        /// btnReportPopupClose_Click runs later in the same request and hides it. On the first
        /// request ViewState has no entry and nothing happens.
        /// </summary>
        protected void ReportViewerAutoInOutDetail_Load(object sender, EventArgs e)
        {
            if (ViewState["ShowAgain"] != null)
            {              
                if (ViewState["ShowAgain"].ToString() == "1")
                {
                    mdlReportPopup.Show();
                    return;
                }
                else
                {
                    ViewState["ShowAgain"] = 0;
                    return;
                }
            }
        }

        /// <summary>
        /// Setting ShowAgain to 0 stops later postbacks from reopening the popup through
        /// ReportViewerAutoInOutDetail_Load.
        /// </summary>
        protected void btnReportPopupClose_Click(object sender, EventArgs e)
        {
            mdlReportPopup.Hide();

            ViewState["ShowAgain"] = 0;
        }

        /// <summary>
        /// Reads the watermark and the four validation messages from the page's local resources on
        /// every request.
        /// </summary>
        private void LoadLangStrings()
        {
            TextBoxWatermarkExtender4.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender4").ToString();
            msgDateCheck = GetLocalResourceObject("msgDateCheck").ToString();
            msgRequireDate = GetLocalResourceObject("msgRequireDate").ToString();
            msgDuration = GetLocalResourceObject("msgDuration").ToString();
            msgTimeCheck = GetLocalResourceObject("msgTimeCheck").ToString();
        }

        /// <summary>
        /// The reset hour and minute lists can be used only while the box is checked;
        /// LoadReportSetting enables them directly because setting Checked in code does not run
        /// this handler at that point.
        /// </summary>
        protected void chkReset_CheckedChanged(object sender, EventArgs e)
        {
            if (chkReset.Checked)
            {
                ddlResetTimeHour.Enabled = true;
                ddlResetTimeMin.Enabled = true;
            }
            else
            {
                ddlResetTimeHour.Enabled = false;
                ddlResetTimeMin.Enabled = false;
            }
        }

        /// <summary>
        /// Same enabling rule for the reset lists on the setting panel; AddSetting still saves
        /// their values when the box is unchecked.
        /// </summary>
        protected void chkResetSetting_CheckedChanged(object sender, EventArgs e)
        {
            if (chkResetSetting.Checked)
            {
                ddlResetTimeHourSetting.Enabled = true;
                ddlResetTimeMinSetting.Enabled = true;
            }
            else
            {
                ddlResetTimeHourSetting.Enabled = false;
                ddlResetTimeMinSetting.Enabled = false;
            }
        }

        protected void btnSet_Click(object sender, EventArgs e)
        {
            AddSetting();
        }

        /// <summary>
        /// Each value must match a case label in GetStartAndEndDateByPeriod; the empty placeholder
        /// makes AddSetting save no dates.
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
        /// Turns the selected period into a start date and an exclusive end date, both at midnight,
        /// where the end is the day after the last included day. Weeks run Sunday to Saturday
        /// because _today is DayOfWeek as an int, from Sunday 0 to Saturday 6. An unknown or empty
        /// selection leaves both refs as passed in, and an exception is reported through pError.
        /// </summary>
        private void GetStartAndEndDateByPeriod(ref DateTime pStartDate, ref DateTime pEndDate, AccessError pError)
        {
            DateTime _now = DateTime.Now;
            int _today = (int)_now.DayOfWeek;

            try
            {
                switch (ddlPeriodSetting.SelectedValue)
                {
                    case "Today":
                        pStartDate = DateTime.Parse(_now.Date.ToString("yyyy-MM-dd"));
                        pEndDate = DateTime.Parse(_now.Date.ToString("yyyy-MM-dd"));
                        pEndDate = pEndDate.AddDays(1);
                        break;

                    case "Yesterday":
                        pStartDate = DateTime.Parse(_now.Date.ToString("yyyy-MM-dd"));
                        pStartDate = pStartDate.AddDays(-1);
                        pEndDate = DateTime.Parse(_now.Date.ToString("yyyy-MM-dd"));
                        break;

                    // On a Wednesday (_today 3), the start moves back 3 days to Sunday and the end
                    // moves forward 3 days to Saturday, then 1 more, giving the next Sunday.
                    case "This Week":
                        pStartDate = DateTime.Parse(_now.Date.ToString("yyyy-MM-dd"));
                        pStartDate = pStartDate.AddDays(-_today);
                        pEndDate = DateTime.Parse(_now.Date.ToString("yyyy-MM-dd"));
                        pEndDate = pEndDate.AddDays(6 - _today);
                        pEndDate = pEndDate.AddDays(1);
                        break;

                    // For a Wednesday, the start is 10 days back, the previous Sunday; the end is
                    // 6 - 3 - 7 = -4 days, the previous Saturday, plus 1, which is this week's
                    // Sunday.
                    case "Last Week":
                        pStartDate = DateTime.Parse(_now.Date.ToString("yyyy-MM-dd"));
                        pStartDate = pStartDate.AddDays(-(_today + 7));
                        pEndDate = DateTime.Parse(_now.Date.ToString("yyyy-MM-dd"));
                        pEndDate = pEndDate.AddDays(6 - _today - 7);
                        pEndDate = pEndDate.AddDays(1);
                        break;

                    // For a Wednesday the start goes 17 days back, the Sunday two weeks earlier,
                    // while the end matches Last Week, so the range spans 14 days.
                    case "Last 2 Weeks":
                        pStartDate = DateTime.Parse(_now.Date.ToString("yyyy-MM-dd"));
                        pStartDate = pStartDate.AddDays(-(_today + 14));
                        pEndDate = DateTime.Parse(_now.Date.ToString("yyyy-MM-dd"));
                        pEndDate = pEndDate.AddDays(6 - _today - 7);
                        pEndDate = pEndDate.AddDays(1);
                        break;

                    case "This Month":
                        pStartDate = new DateTime(_now.Year, _now.Month, 1);
                        pEndDate = pStartDate.AddMonths(1);
                        break;

                    // Month ranges end on the first day of the following month; for January, the
                    // month before is December of the previous year.
                    case "Last Month":
                        if (_now.Month == 1)
                            pStartDate = new DateTime(_now.Year - 1, 12, 1);
                        else
                            pStartDate = new DateTime(_now.Year, _now.Month - 1, 1);
                        pEndDate = pStartDate.AddMonths(1);
                        break;

                    // The start is the first day two months back, wrapping January to November and
                    // February to December of the previous year. Adding two months gives the first
                    // day of the current month, so month 3 covers months 1 and 2.
                    case "Last 2 Months":
                        if (_now.Month == 1)
                        {
                            pStartDate = new DateTime(_now.Year - 1, 11, 1);
                        }
                        else if (_now.Month == 2)
                        {
                            pStartDate = new DateTime(_now.Year - 1, 12, 1);
                        }
                        else
                        {
                            pStartDate = new DateTime(_now.Year, _now.Month - 2, 1);
                        }
                        pEndDate = pStartDate.AddMonths(2);
                        break;

                    default:
                        break;

                }
            }
            catch (Exception ex)
            {
                pError.SetErrorMessage(ex.Message);
                return;
            }
        }

        /// <summary>
        /// Builds an rptSetting from the setting panel and saves it under RPTSETTING.AUTOINOUT. The
        /// department is set only when a specific one is selected, and the period is stored as the
        /// dates computed at save time. Times are stored as four-character HHMM, so 08 and 30 give
        /// 0830. reset is set only when the box is checked, while resetTime is saved in every case.
        /// </summary>
        private void AddSetting()
        {
            rptSetting setting = new rptSetting();
            AccessError error = new AccessError();


            if (ddlDeptSetting.SelectedValue != "")
            {
                setting.departmentID = Convert.ToInt32(ddlDeptSetting.SelectedValue);
            }

            if (ddlPeriodSetting.SelectedValue == "")
            {
                setting.startDate = null;
                setting.endDate = null;
            }
            else
            {
                DateTime pStartDate = DateTime.MinValue;
                DateTime pEndDate = DateTime.MinValue;
                error = new AccessError();
                GetStartAndEndDateByPeriod(ref pStartDate, ref pEndDate, error);
                if (!error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "Date period error: " + error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Date period error: " + error.ErrorMessage);
                    return;
                }
                //From Date
                if (pStartDate == DateTime.MinValue)
                {
                    setting.startDate = null;
                }
                else
                {
                    setting.startDate = pStartDate;
                }

                //To Date
                if (pEndDate == DateTime.MinValue)
                {
                    setting.endDate = null;
                }
                else
                {
                    setting.endDate = pEndDate;
                }
            }

            setting.startTime = ddlStartTimeHourSetting.SelectedValue + ddlStartTimeMinSetting.SelectedValue;
            setting.endTime = ddlEndTimeHourSetting.SelectedValue + ddlEndTimeMinSetting.SelectedValue;

            if (chkResetSetting.Checked)
            {
                setting.reset = true;
            }

            setting.resetTime = ddlResetTimeHourSetting.SelectedValue + ddlResetTimeMinSetting.SelectedValue;


            error = new AccessError();
            ControlClass.SaveRptSetting(RPTSETTING.AUTOINOUT, setting, error);
            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Saving report setting error: " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Saving report setting error: " + error.ErrorMessage);
                return;
            }
            ucMessageBox.Show(MessageController.MessageType.Success, "Saving report setting success");
            AppLogClass.WriteLog("Report", LogLevel.INFO, "Saving report setting success");
        }

        /// <summary>
        /// Reads the saved AUTOINOUT setting and applies it to the search controls. It returns true
        /// only when the setting holds dates, and Page_Load treats false as a signal to default
        /// both dates to today. Department, times and reset are applied whenever a non-null setting
        /// is read without error, whatever the return value.
        /// </summary>
        private bool LoadReportSetting()
        {
            AccessError error = new AccessError();
            rptSetting setting = new rptSetting();
            bool _status = false;
            setting = ControlClass.split(RPTSETTING.AUTOINOUT, error);
            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Split report setting error: " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Split report setting error: " + error.ErrorMessage);
                return _status;
            }

            if (setting == null) { _status = false; return _status; } 

            // The saved department is selected only if it is in the list, so a saved ID outside a
            // restricted user's single department is ignored.
            if (ddlDepartment.Items.FindByValue(setting.departmentID.ToString()) != null)
                ddlDepartment.SelectedValue = setting.departmentID.ToString();

            // For a null DateTime? value ToString returns an empty string, so this tests whether
            // both dates are missing.
            if (String.IsNullOrEmpty(setting.startDate.ToString()) && String.IsNullOrEmpty(setting.endDate.ToString()))
            {
                _status = false;
            }
            else
            {
                txtStartDate.Text = ((DateTime)setting.startDate).ToString("yyyy-MM-dd");
                // One day is subtracted because AddSetting stores the exclusive end from
                // GetStartAndEndDateByPeriod: a saved This Month end on the first of next month
                // shows as the last day of this month.
                txtEndDate.Text = ((DateTime)setting.endDate).AddDays(-1).ToString("yyyy-MM-dd");
                _status = true;
                
            }

            // Splits the HHMM strings at position 2; setting Text selects the list item with that
            // value, so the two-digit items from LoadTime must already exist.
            ddlStartTimeHour.Text = setting.startTime.Substring(0, 2);
            ddlStartTimeMin.Text = setting.startTime.Substring(2, 2);
            ddlEndTimeHour.Text = setting.endTime.Substring(0, 2);
            ddlEndTimeMin.Text = setting.endTime.Substring(2, 2);
            if (!String.IsNullOrEmpty(setting.reset.ToString()))
            {
                chkReset.Checked = true;
                string resetHour = setting.resetTime.Substring(0, 2);
                string resetMin = setting.resetTime.Substring(2, 2);
                // The lists are enabled here directly, because setting Checked in code does not
                // run chkReset_CheckedChanged.
                ddlResetTimeHour.Enabled = true;
                ddlResetTimeMin.Enabled = true;
                ddlResetTimeHour.Text = resetHour;
                ddlResetTimeMin.Text = resetMin;
            }
            else
            {
                chkReset.Checked = false;
            }
            return _status;
        }

    }
}
