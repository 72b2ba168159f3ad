/*
 * Runs a web page that filters an absent/present report by user, department, date range and
 * day-of-week or holiday checkboxes, then shows it in a report viewer inside a modal popup. The
 * search button checks the dates and refreshes the report; the object data source's Selecting
 * handler turns the same controls into query parameters. It also stores the shared _error field,
 * which the Selected handler reads later in the same request. A second panel saves a default
 * department, relative period and day mask under the ABSENTPRESENT setting key. On first load,
 * LoadReportSetting reads that saved setting back into the search controls.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Microsoft.Reporting.WebForms;

using ObraTra.Account;
using AccessManagerCore;

namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmReportAbsentPresent : System.Web.UI.Page
    {
        /// <summary>
        /// Shared between objDataSourceReportAbsent_Selecting, which replaces it and passes it as
        /// pError, and objDataSourceReportAbsent_Selected, which reads its status afterwards; other
        /// methods declare a local _error that hides this field.
        /// </summary>
        private AccessError _error = new AccessError();
        /// <summary>
        /// These three messages come from local resources and are filled by LoadLangStrings on
        /// every request, because plain fields are not kept between postbacks.
        /// </summary>
        private string msgDateCheck;
        private string msgDuration;
        private string msgRequireDate;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden at the start of every request, so a message only shows if some handler later
            // in this request calls Show.
            ucMessageBox.Visible = false;

            // Runs before any handler so the msg fields and the watermark text are set whenever
            // btnSearch_Click or another handler needs them.
            LoadLangStrings();

            // Forces en-US with a yyyy-MM-dd short date on this request's thread, so
            // DateTime.Parse on the text boxes and the ToString calls in this class read and write
            // one fixed format, whatever the browser sends.
            System.Globalization.CultureInfo info = new System.Globalization.CultureInfo("en-US");
            info.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
            System.Threading.Thread.CurrentThread.CurrentCulture = info;
            System.Threading.Thread.CurrentThread.CurrentUICulture = info;
            
            // Weeks in the calendar popups start on Monday here, while GetStartAndEndDateByPeriod
            // computes weeks from Sunday.
            CalendarExtenderStartDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
            CalendarExtenderEndDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;

            // Matches the format that ValidateDateTimeString and LoadReportSetting use, so dates
            // picked in the calendar parse back the same way.
            CalendarExtenderStartDate.Format = "yyyy-MM-dd";
            CalendarExtenderEndDate.Format = "yyyy-MM-dd";

            // Dropdowns are filled only on the first request; on postbacks the items and
            // selections come back from view state.
            if (IsPostBack == false)
            {
                // load Department
                LoadDepartment();
                // LoadDepartment must run before LoadReportSetting, because the saved department
                // is only selected if FindByValue finds it among the loaded items.
                LoadPeriod();

                // Returns true only when a saved period was written into the date boxes; otherwise
                // both boxes default to today.
                bool chkLoadSettings = LoadReportSetting();

                // set StartDate and EndDate at today's date
                if (!chkLoadSettings)
                {
                    CalendarExtenderStartDate.SelectedDate = DateTime.Now;
                    CalendarExtenderEndDate.SelectedDate = DateTime.Now;

                    txtStartDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                    txtEndDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                }
            }
        }

        /// <summary>
        /// Reads the first row's DepartmentID from the DataSet kept in Session["UserPermission"]
        /// and returns -1 when there is no session entry, no table, the stored value is "-1", or it
        /// does not parse as an integer; LoadDepartment treats -1 as "may see every department".
        /// </summary>
        private int GetDepartmentID()
        {
            int departmentID = -1;
            if (Session["UserPermission"] != null)
            {
                DataSet ds = (DataSet)Session["UserPermission"];
                // Only the first row is looked at, even if the table holds more rows.
                if ((ds.Tables.Count > 0) && (ds.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1"))
                {
                    if (!Int32.TryParse(ds.Tables[0].Rows[0]["DepartmentID"].ToString(), out departmentID))
                    {
                        departmentID = -1;
                    }
                }
            }
            return departmentID;
        }

        /// <summary>
        /// Fills ddlDepartment and ddlDeptSetting with the same items: every department plus a
        /// leading blank-value entry when GetDepartmentID gives -1, otherwise only the user's own
        /// department with no blank entry.
        /// </summary>
        private void LoadDepartment()
        {
            if (GetDepartmentID() == -1)
            {
                AccessError error = new AccessError();
                // Departments are listed in ascending DepartmentID order; on error no items are
                // added and the error is shown and logged.
                List<DepartmentMap> deptList = DepartmentClass.GetAllDepartment("DepartmentID", "asc", error);
                if (!error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmReportAbsentPresent), " + error.ErrorMessage);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadDepartment(frmReportAbsentPresent), " + error.ErrorMessage);
                }
                else
                {
                    List<DepartmentMap>.Enumerator denum = deptList.GetEnumerator();

                    // The empty value on this first item is what
                    // objDataSourceReportAbsent_Selecting and AddSetting read as "no department
                    // filter".
                    ddlDepartment.Items.Add(new ListItem(GetLocalResourceObject("ListItem0").ToString(), ""));
                    ddlDeptSetting.Items.Add(new ListItem(GetLocalResourceObject("ListItem0").ToString(), ""));
                    while (denum.MoveNext())
                    {
                        DepartmentMap map = denum.Current;

                        ddlDepartment.Items.Add(new ListItem(map.DepartmentName, map.DepartmentID.ToString()));
                        ddlDeptSetting.Items.Add(new ListItem(map.DepartmentName, map.DepartmentID.ToString()));
                    }
                }
            }
            else
            {
                AccessError error = new AccessError();
                // For a restricted user only this one department is offered, so the report and the
                // saved setting cannot pick another.
                DepartmentMap map = DepartmentClass.GetDepartment(GetDepartmentID(), error);
                if (!error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmReportAbsentPresent), " + error.ErrorMessage);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadDepartment(frmReportAbsentPresent), " + error.ErrorMessage);
                }
                else
                {
                    ddlDepartment.Items.Add(new ListItem(map.DepartmentName, map.DepartmentID.ToString()));
                    ddlDeptSetting.Items.Add(new ListItem(map.DepartmentName, map.DepartmentID.ToString()));
                }
            }
        }

        /// <summary>
        /// Parses pDateTimeString with the current culture, writes it back out in pDateFormat and
        /// parses that text again, so a date-only format drops any time of day. An empty string is
        /// not an error: it returns true with DateTime.MinValue, which callers treat as "no date".
        /// Any parse failure, including a null input making Equals throw, returns false with the
        /// exception message in pErrorMessage.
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
            catch (Exception ex)
            {
                pErrorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Fetches the report data with every search option passed as null.
        /// </summary>
        public DataSet GetAbsentReport()
        {
            AccessError _error = new AccessError();
            System.Data.DataSet ds;

            ds = ReportClass.GetReportAbsentPresentBySearchOptions(null, null, null, null, null, null, null, null, null, null, null, null, _error);
            return ds;
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Reference on date: http://msdn.microsoft.com/en-us/library/system.datetime.aspx
            // Reference for local report path: http://msdn.microsoft.com/en-us/library/ms251671(v=ws.10).aspx

            string culture = Request.Cookies["Language"] != null ? Request.Cookies["Language"].Value : "en-US";
            // Reads the Language cookie to pick a culture-specific .rdlc file named
            // Report_AbsentPresent-<culture>.rdlc; en-US, a missing cookie, or a value with
            // characters not allowed in file names all use the default report file.
            if (culture == "en-US" || culture.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
            {
                ReportViewerAbsent.LocalReport.ReportPath = @"BelsaNixAccessManager\Report_AbsentPresent.rdlc";
            }
            else
            {
                ReportViewerAbsent.LocalReport.ReportPath = @"BelsaNixAccessManager\Report_AbsentPresent-" + culture + ".rdlc";
            }

            // MinValue is the "no date" marker that ValidateDateTimeString returns for an empty
            // box, and the checks below rely on it.
            DateTime startDate = DateTime.MinValue;
            DateTime endDate = DateTime.MinValue;
            string dateErrorMessage = "";

            // A start-date failure returns before the end date is parsed, so only one date error
            // is shown at a time.
            if (!ValidateDateTimeString(txtStartDate.Text, "yyyy-MM-dd", ref startDate, ref dateErrorMessage))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Start Date Error: " + dateErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "From Date Error: " + dateErrorMessage);
                return;
            }
            if (!ValidateDateTimeString(txtEndDate.Text, "yyyy-MM-dd", ref endDate, ref dateErrorMessage))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "End Date Error: " + dateErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "End Date Error: " + dateErrorMessage);
                return;
            }

            // check date 
            if (startDate.CompareTo(endDate) > 0 && !(startDate.Equals(DateTime.MinValue)) && !(endDate.Equals(DateTime.MinValue)))
            {
                // Reached when the start is later than the end and neither box was empty.
                ucMessageBox.Show(MessageController.MessageType.Error, msgDateCheck);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgDateCheck);
                return;
            }

            // Check for required date
            if ((startDate == DateTime.MinValue && endDate == DateTime.MinValue) || startDate == DateTime.MinValue || endDate == DateTime.MinValue)
            {
                // Both dates are required; an empty box gives MinValue and the search stops here.
                ucMessageBox.Show(MessageController.MessageType.Error, msgRequireDate);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgRequireDate);
                return;
            }

            // Check for duration
            TimeSpan duration = endDate - startDate;
            // The range may span at most 90 days: a start and end 90 days apart passes, 91 days
            // apart is rejected.
            if (duration.TotalDays > 90)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgDuration);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgDuration);
                return;
            }

            // The report header shows the raw text of the two boxes, not the parsed dates.
            string strRange = txtStartDate.Text + " - " + txtEndDate.Text;
            ReportViewerAbsent.LocalReport.SetParameters(new ReportParameter[] { new ReportParameter("DateDisplay", strRange, false) });
            // Binding here makes the object data source run, which raises
            // objDataSourceReportAbsent_Selecting with the same control values that were just
            // checked.
            ReportViewerAbsent.DataBind();
            ReportViewerAbsent.LocalReport.Refresh();

            // Keeps the popup open across later postbacks raised inside the report viewer;
            // ReportViewerAbsent_Load reads this flag and btnReportPopupClose_Click clears it.
            ViewState["ShowAgain"] = 1;
            mdlReportPopup.Show();

        }

        /// <summary>
        /// Maps each search control to a data source parameter: an empty text or department becomes
        /// null, meaning no filter, and each day checkbox becomes 1 when checked or null when not.
        /// </summary>
        protected void objDataSourceReportAbsent_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            // A new error object is made for each select, so a failure from an earlier select is
            // never reported again by objDataSourceReportAbsent_Selected.
            _error = new AccessError();
            e.InputParameters["pError"] = _error;

            if (txtUserID.Text ==  "")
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
                // The value is a DepartmentID string placed by LoadDepartment, so it converts to
                // an integer.
                e.InputParameters["pDepartmentID"] = Convert.ToInt32(ddlDepartment.SelectedValue);
            }

            if (txtStartDate.Text == "")
            {
                e.InputParameters["pFromDate"] = null;
            }
            else
            {
                // This parses with the en-US culture set in Page_Load, without the checks in
                // ValidateDateTimeString.
                e.InputParameters["pFromDate"] = DateTime.Parse(txtStartDate.Text.Trim());
            }

            if (txtEndDate.Text == "")
            {
                e.InputParameters["pToDate"] = null;
            }
            else
            {
                e.InputParameters["pToDate"] = DateTime.Parse(txtEndDate.Text.Trim());
            }
            
            // Checked day boxes are sent as 1; what 1 means for the query is decided by the report
            // method that receives these parameters.
            if (chkDayHoliday.Checked == false)
            {
                e.InputParameters["pHolidaySelected"] = null;
            }
            else
            {
                e.InputParameters["pHolidaySelected"] = 1;
            }

            if (chkDayMon.Checked == false)
            {
                e.InputParameters["pMondaySelected"] = null;
            }
            else
            {
                e.InputParameters["pMondaySelected"] = 1;
            }

            if (chkDayTue.Checked == false)
            {
                e.InputParameters["pTuesdaySelected"] = null;
            }
            else
            {
                e.InputParameters["pTuesdaySelected"] = 1;
            }

            if (chkDayWed.Checked == false)
            {
                e.InputParameters["pWednesdaySelected"] = null;
            }
            else
            {
                e.InputParameters["pWednesdaySelected"] = 1;
            }

            if (chkDayThu.Checked == false)
            {
                e.InputParameters["pThursdaySelected"] = null;
            }
            else
            {
                e.InputParameters["pThursdaySelected"] = 1;
            }

            if (chkDayFri.Checked == false)
            {
                e.InputParameters["pFridaySelected"] = null;
            }
            else
            {
                e.InputParameters["pFridaySelected"] = 1;
            }

            if (chkDaySat.Checked == false)
            {
                e.InputParameters["pSaturdaySelected"] = null;
            }
            else
            {
                e.InputParameters["pSaturdaySelected"] = 1;
            }

            if (chkDaySun.Checked == false)
            {
                e.InputParameters["pSundaySelected"] = null;
            }
            else
            {
                e.InputParameters["pSundaySelected"] = 1;
            }

        }

        /// <summary>
        /// Runs after the select and reports any error that the data method wrote into the shared
        /// _error field.
        /// </summary>
        protected void objDataSourceReportAbsent_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// A refresh from the viewer's toolbar posts back, and the popup would close without this
        /// call.
        /// </summary>
        protected void ReportViewerAbsent_ReportRefresh(object sender, System.ComponentModel.CancelEventArgs e)
        {
            mdlReportPopup.Show();
        }

        /// <summary>
        /// Reopens the popup on each postback while ShowAgain is 1; any other stored value is set
        /// to 0.
        /// </summary>
        protected void ReportViewerAbsent_Load(object sender, EventArgs e)
        {
            if (ViewState["ShowAgain"] != null)
            {
                if (ViewState["ShowAgain"].ToString() == "1")
                {
                    mdlReportPopup.Show();
                }
                else
                {
                    ViewState["ShowAgain"] = 0;
                }
            }
        }

        /// <summary>
        /// Setting ShowAgain to 0 stops ReportViewerAbsent_Load from reopening the popup on later
        /// postbacks.
        /// </summary>
        protected void btnReportPopupClose_Click(object sender, EventArgs e)
        {
            mdlReportPopup.Hide();
            ViewState["ShowAgain"] = 0;
        }

        /// <summary>
        /// Throws if a resource key is missing, because ToString is called on the returned object.
        /// </summary>
        private void LoadLangStrings()
        {
            TextBoxWatermarkExtender4.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender4").ToString();
            msgDateCheck = GetLocalResourceObject("msgDateCheck").ToString();
            msgDuration = GetLocalResourceObject("msgDuration").ToString();
            msgRequireDate = GetLocalResourceObject("msgRequireDate").ToString();
        }

        protected void btnSet_Click(object sender, EventArgs e)
        {
            AddSetting();
        }

        /// <summary>
        /// The item values are the exact strings that GetStartAndEndDateByPeriod switches on, so a
        /// label change here needs a matching case there.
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
        /// Turns the selected period into a half-open range: pStartDate is the first day and
        /// pEndDate is the day after the last one. Weeks run Sunday to Saturday, since DayOfWeek
        /// gives Sunday as 0. An empty or unknown selection leaves both refs as the caller passed
        /// them, and any exception goes into pError.
        /// </summary>
        private void GetStartAndEndDateByPeriod(ref DateTime pStartDate, ref DateTime pEndDate, AccessError pError)
        {
            DateTime today = DateTime.Now;
            // Sunday is 0 and Saturday is 6; for a Wednesday this is 3.
            int todayIntDoW = Convert.ToInt32(today.DayOfWeek);

            try
            {
                switch (ddlPeriodSetting.SelectedValue)
                {
                    // Today gives start today and end tomorrow; LoadReportSetting later subtracts
                    // a day, so the end box shows today.
                    case "Today":
                        pStartDate = DateTime.Parse(today.Date.ToString("yyyy-MM-dd"));
                        pEndDate = DateTime.Parse(today.Date.ToString("yyyy-MM-dd"));
                        pEndDate = pEndDate.AddDays(1);
                        break;
                    case "Yesterday":
                        pStartDate = DateTime.Parse(today.Date.ToString("yyyy-MM-dd"));
                        pStartDate = pStartDate.AddDays(-1);
                        pEndDate = DateTime.Parse(today.Date.ToString("yyyy-MM-dd"));
                        break;
                    // For a Wednesday (3) the start is 3 days back, the Sunday, and the end is 6 -
                    // 3 + 1 = 4 days ahead, the next Sunday, which is excluded.
                    case "This Week":
                        pStartDate = DateTime.Parse(today.Date.ToString("yyyy-MM-dd"));
                        pStartDate = pStartDate.AddDays(-todayIntDoW);
                        pEndDate = DateTime.Parse(today.Date.ToString("yyyy-MM-dd"));
                        pEndDate = pEndDate.AddDays(6 - todayIntDoW);
                        pEndDate = pEndDate.AddDays(1);
                        break;
                    // For a Wednesday the start is -(3 + 7) = 10 days back, the Sunday before
                    // last, and the end is 6 - 3 - 7 + 1 = -3, this week's Sunday.
                    case "Last Week":
                        pStartDate = DateTime.Parse(today.Date.ToString("yyyy-MM-dd"));
                        pStartDate = pStartDate.AddDays(-(todayIntDoW + 7));
                        pEndDate = DateTime.Parse(today.Date.ToString("yyyy-MM-dd"));
                        pEndDate = pEndDate.AddDays(6 - todayIntDoW - 7);
                        pEndDate = pEndDate.AddDays(1);
                        break;
                    // Starts one week earlier than Last Week, at -(3 + 14) = 17 days for a
                    // Wednesday, and ends on the same Sunday as Last Week, so it covers two full
                    // weeks.
                    case "Last 2 Weeks":
                        pStartDate = DateTime.Parse(today.Date.ToString("yyyy-MM-dd"));
                        pStartDate = pStartDate.AddDays(-(todayIntDoW + 14));
                        pEndDate = DateTime.Parse(today.Date.ToString("yyyy-MM-dd"));
                        pEndDate = pEndDate.AddDays(6 - todayIntDoW - 7);
                        pEndDate = pEndDate.AddDays(1);
                        break;
                    // Runs from the 1st of this month to the 1st of next month; AddMonths handles
                    // the year change from December.
                    case "This Month":
                        pStartDate = new DateTime(today.Year, today.Month, 1);
                        pEndDate = pStartDate.AddMonths(1);
                        break;
                    case "Last Month":
                        // In January the previous month is December of the previous year, since
                        // month 0 would throw.
                        if (today.Month != 1)
                        {
                            pStartDate = new DateTime(today.Year, today.Month - 1, 1);
                        }
                        else
                        {
                            pStartDate = new DateTime(today.Year - 1, 12, 1);
                        }
                        pEndDate = pStartDate.AddMonths(1);
                        break;
                    case "Last 2 Months":
                        // In January the start is November of last year, in February it is
                        // December of last year, and otherwise two months back; the end is two
                        // months after the start, which is the 1st of the current month.
                        if (today.Month == 1)
                        {
                            pStartDate = new DateTime(today.Year - 1, 11, 1);
                        }
                        else if (today.Month == 2)
                        {
                            pStartDate = new DateTime(today.Year - 1, 12, 1);
                        }
                        else
                        {
                            pStartDate = new DateTime(today.Year, today.Month - 2, 1);
                        }
                        pEndDate = pStartDate.AddMonths(2);
                        break;
                }
            }
            catch (Exception ex)
            {
                // The refs may still hold their incoming values here; AddSetting checks pError
                // before it uses them.
                pError.SetErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Builds a rptSetting from the setting panel and saves it under RPTSETTING.ABSENTPRESENT,
        /// the key that LoadReportSetting reads on the next first load. The period is stored as
        /// concrete dates worked out at save time, not as the period name.
        /// </summary>
        private void AddSetting()
        {
            rptSetting s = new rptSetting();

            AccessError _error = new AccessError();

            // departmentID
            if (ddlDeptSetting.SelectedValue != "")
            {
                // With the blank item selected, departmentID keeps its default from new
                // rptSetting().
                s.departmentID = Convert.ToInt32(ddlDeptSetting.SelectedValue);
            }

            // period
            if (ddlPeriodSetting.SelectedValue == "")
            {
                // With no period chosen both dates are stored as null, and LoadReportSetting then
                // falls back to today's dates.
                s.startDate = null;
                s.endDate = null;
            }
            else
            {
                DateTime dtStartDate = DateTime.MinValue;
                DateTime dtEndDate = DateTime.MinValue;
                _error = new AccessError();
                // Uses ddlPeriodSetting.SelectedValue, which is known to be non-empty in this
                // branch.
                GetStartAndEndDateByPeriod(ref dtStartDate, ref dtEndDate, _error);

                if (!_error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "Date period error: " + _error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Date period error: " + _error.ErrorMessage);
                    return;
                }
                else
                {
                    // MinValue would mean the period switch set nothing, so null is stored instead
                    // of that marker.
                    if (dtStartDate == DateTime.MinValue)
                    {
                        s.startDate = null;
                    }
                    else
                    {
                        s.startDate = dtStartDate;
                    }
                    if (dtEndDate == DateTime.MinValue)
                    {
                        s.endDate = null;
                    }
                    else
                    {
                        s.endDate = dtEndDate;
                    }
                }
            }

            // exclude days
            s.excludeDays = GetExcludeDays();

            _error = new AccessError();
            ControlClass.SaveRptSetting(RPTSETTING.ABSENTPRESENT, s, _error);
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Saving report setting error: " + _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Saving report setting error: " + _error.ErrorMessage);
            }
            else
            {
				ucMessageBox.Show(MessageController.MessageType.Success, "Saving report setting success");
                AppLogClass.WriteLog("Report", LogLevel.INFO, "Saving report setting success");
            }
        }

        /// <summary>
        /// Reads the saved setting and applies it to the search controls, not the setting panel:
        /// department, date boxes and day checkboxes. It returns true only when saved dates were
        /// written into the boxes, and false on a read error, a null setting, no saved dates, or a
        /// bad day mask.
        /// </summary>
        private bool LoadReportSetting()
        {
            AccessError _error = new AccessError();
            rptSetting s = new rptSetting();

            bool res = false;
            // Both a null result and an error leave the controls untouched, apart from the error
            // message.
            s = ControlClass.split(RPTSETTING.ABSENTPRESENT, _error);
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Split report setting error: " + _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Split report setting error: " + _error.ErrorMessage);
                return res;
            }
            else
            {
                // No saved setting is not an error; Page_Load then falls back to today's dates.
                if (s == null)
                {
                    res = false;
                }
                else
                {
                    // departmentID
                    if (ddlDepartment.Items.FindByValue(s.departmentID.ToString()) != null)
                    {
                        ddlDepartment.SelectedValue = s.departmentID.ToString();
                    }

                    // period
                    if (String.IsNullOrEmpty(s.startDate.ToString()) && String.IsNullOrEmpty(s.endDate.ToString()))
                    {
                        // A nullable with no value gives an empty string from ToString, so this
                        // branch means both saved dates are null.
                        res = false;
                    }
                    else
                    {
                        txtStartDate.Text = s.startDate.Value.ToString("yyyy-MM-dd");
                        // The saved end date is exclusive (see GetStartAndEndDateByPeriod), so one
                        // day is taken off to show the last day in the range.
                        txtEndDate.Text = s.endDate.Value.AddDays(-1).ToString("yyyy-MM-dd");
                        res = true;
                    }

                    // exclude days
                    string excludeDays = s.excludeDays;
                    // The day mask is applied only when one was saved; an empty mask leaves every
                    // day checkbox as it is.
                    if (!String.IsNullOrEmpty(excludeDays))
                    {
                        string strError = "";
                        if (!ExcludeDaysSetting(excludeDays, ref strError))
                        {
                            ucMessageBox.Show(MessageController.MessageType.Error, "ExcludeDaysSetting Error: " + strError);
                            AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "ExcludeDaysSetting Error: " + strError);
                            return false;
                        }
                    }
                }
                return res;
            }
        }

        /// <summary>
        /// Builds an eight-character mask from the setting checkboxes in the order Sun, Mon, Tue,
        /// Wed, Thu, Fri, Sat, Holiday, with "1" for checked and "0" for not; only Sunday and
        /// Holiday checked gives "10000001".
        /// </summary>
        private string GetExcludeDays()
        {
            // Starts as null, which string concatenation treats as empty, so the first += gives a
            // one-character string.
            string excludeDays = null;
            
            if (!chkDaySunSetting.Checked)
            {
                excludeDays += "0";
            }
            else
            {
                excludeDays += "1";
            }
            if (!chkDayMonSetting.Checked)
            {
                excludeDays += "0";
            }
            else
            {
                excludeDays += "1";
            }
            if (!chkDayTueSetting.Checked)
            {
                excludeDays += "0";
            }
            else
            {
                excludeDays += "1";
            }
            if (!chkDayWedSetting.Checked)
            {
                excludeDays += "0";
            }
            else
            {
                excludeDays += "1";
            }
            if (!chkDayThuSetting.Checked)
            {
                excludeDays += "0";
            }
            else
            {
                excludeDays += "1";
            }
            if (!chkDayFriSetting.Checked)
            {
                excludeDays += "0";
            }
            else
            {
                excludeDays += "1";
            }
            if (!chkDaySatSetting.Checked)
            {
                excludeDays += "0";
            }
            else
            {
                excludeDays += "1";
            }
            if (!chkDayHolidaySetting.Checked)
            {
                excludeDays += "0";
            }
            else
            {
                excludeDays += "1";
            }

            // Always exactly eight characters, the length that ExcludeDaysSetting reads back.
            return excludeDays;
        }

        /// <summary>
        /// Reads the mask written by GetExcludeDays, using the same character order, and checks the
        /// matching search checkbox for each "1". A "0" leaves that box as it was rather than
        /// clearing it.
        /// </summary>
        private bool ExcludeDaysSetting(string pExcludeDays, ref string pErrorMessage)
        {
            try
            {
                string excludeDaysSingle = string.Empty;
                // A mask shorter than eight characters makes Substring throw; the catch then
                // returns false with the message, and LoadReportSetting reports it.
                for (int i = 0; i < 8; i++)
                {
                    excludeDaysSingle = pExcludeDays.Substring(i, 1);
                    if (i == 0)
                    {
                        if (excludeDaysSingle == "1")
                        {
                            chkDaySun.Checked = true;
                        }
                    }
                    else if (i == 1)
                    {
                        if (excludeDaysSingle == "1")
                        {
                            chkDayMon.Checked = true;
                        }
                    }
                    else if (i == 2)
                    {
                        if (excludeDaysSingle == "1")
                        {
                            chkDayTue.Checked = true;
                        }
                    }
                    else if (i == 3)
                    {
                        if (excludeDaysSingle == "1")
                        {
                            chkDayWed.Checked = true;
                        }
                    }
                    else if (i == 4)
                    {
                        if (excludeDaysSingle == "1")
                        {
                            chkDayThu.Checked = true;
                        }
                    }
                    else if (i == 5)
                    {
                        if (excludeDaysSingle == "1")
                        {
                            chkDayFri.Checked = true;
                        }
                    }
                    else if (i == 6)
                    {
                        if (excludeDaysSingle == "1")
                        {
                            chkDaySat.Checked = true;
                        }
                    }
                    else if (i == 7)
                    {
                        if (excludeDaysSingle == "1")
                        {
                            chkDayHoliday.Checked = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Checkboxes set before the failing position stay checked.
                pErrorMessage = ex.Message;
                return false;
            }
            return true;
        }
        
    }
}
