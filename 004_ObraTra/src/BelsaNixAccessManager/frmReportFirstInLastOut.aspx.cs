/*
 * Drives the FILO report page. It checks the search form, opens a report viewer in a modal popup
 * and builds the data source's query parameters from the form. It also saves or restores a
 * per-report default of department, date period and two include options. Page_Load sets an en-US
 * culture with a yyyy-MM-dd short date on every request, and on first load it fills the department
 * lists before applying the saved setting, which selects from them. The ShowAgain ViewState flag
 * carries across postbacks whether the popup must be reopened, and the _error field passes the
 * data source's error from its Selecting event to its Selected event.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ObraTra.Account;
using Microsoft.Reporting.WebForms;
using System.Threading;
using System.Globalization;
using AccessManagerCore;

namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmReportFirstInLastOut : System.Web.UI.Page
    {
        /// <summary>
        /// Replaced on each select in objDataSourceReportFILO_Selecting and read in
        /// objDataSourceReportFILO_Selected during the same request.
        /// </summary>
        private AccessError _error = new AccessError();
        //language
        private string msgDateCheck;
        /// <summary>
        /// These three messages are filled from local resources by LoadLangStrings on every
        /// request, before any handler shows them.
        /// </summary>
        private string msgDuration;
        private string msgRequireDate;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden first on every request, so only messages shown during this request appear.
            ucMessageBox.Visible = false;
            LoadLangStrings();
            
            // The thread culture is set on each request because DateTime.Parse and ToString below
            // depend on it. The yyyy-MM-dd pattern matches the calendar format and the text
            // written into the date boxes.
            System.Globalization.CultureInfo yourCulture = new System.Globalization.CultureInfo("en-US");
            yourCulture.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";

            System.Threading.Thread.CurrentThread.CurrentCulture = yourCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = yourCulture;
            
            CalendarExtenderStartDate.FirstDayOfWeek = FirstDayOfWeek.Monday;
            CalendarExtenderEndDate.FirstDayOfWeek = FirstDayOfWeek.Monday;
            CalendarExtenderStartDate.Format = "yyyy-MM-dd";
            CalendarExtenderEndDate.Format = "yyyy-MM-dd";

            // Departments, periods and the saved setting are loaded only on the first request, and
            // the lists are not rebuilt on postback.
            if (!IsPostBack)
            {
                LoadDepartment();

                LoadPeriod();
                //if no db, initial
                bool loadSetting = LoadReportSetting();
                // LoadReportSetting has to follow LoadDepartment, since it selects a department
                // among the items just added. It returns false when there is no saved setting,
                // both saved dates are empty or loading fails, and both boxes then fall back to
                // today.
                if (!loadSetting)
                {
                    CalendarExtenderStartDate.SelectedDate = System.DateTime.Now;
                    CalendarExtenderEndDate.SelectedDate = System.DateTime.Now;
                    txtStartDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
                    txtEndDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
                }
            }
        }

        /// <summary>
        /// Reads DepartmentID from the first permission row, where -1 stands for all departments.
        /// No session, the text -1 or text that does not parse all give -1, while 7 gives 7. When
        /// tables exist, the first must hold a row.
        /// </summary>
        private int GetDepartmentID()
        {
            int DeptID = -1;
            if (Session["UserPermission"] != null)
            {
                DataSet ds = (DataSet)Session["UserPermission"];
                if ((ds.Tables.Count > 0) && (ds.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1"))
                {
                    if (!int.TryParse(ds.Tables[0].Rows[0]["DepartmentID"].ToString(), out DeptID))
                    {
                        DeptID = -1;
                    }
                }
            }
            return DeptID;
        }
        private void LoadDepartment()
        {
            AccessError Error;

            // An unrestricted user gets an All item with an empty value at the top of both lists,
            // then every department in ascending ID order. A restricted user gets only their own
            // department and no All item, so that department is the only choice. On a load error
            // both lists stay empty.
            if (GetDepartmentID() == -1)
            {
                Error = new AccessError();
                List<DepartmentMap> departments = DepartmentClass.GetAllDepartment("DepartmentID", "asc", Error);
                if (!Error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmReportFirstInLastOut), " + Error.ErrorMessage);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadDepartment(frmReportFirstInLastOut), " + Error.ErrorMessage);
                    return;
                }

                List<DepartmentMap>.Enumerator i = departments.GetEnumerator();
                ddlDepartment.Items.Add(new ListItem(base.GetLocalResourceObject("ListItemAll").ToString(), ""));
                ddlDeptSetting.Items.Add(new ListItem(base.GetLocalResourceObject("ListItemAll").ToString(),""));

                while (i.MoveNext())
                {
                    DepartmentMap dep = i.Current;
                    ddlDepartment.Items.Add(new ListItem(dep.DepartmentName, dep.DepartmentID.ToString()));
                    ddlDeptSetting.Items.Add(new ListItem(dep.DepartmentName, dep.DepartmentID.ToString()));

                }
            }
            else
            {
                Error = new AccessError();
                DepartmentMap dep = DepartmentClass.GetDepartment(GetDepartmentID(), Error);
                if (!Error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmReportFirstInLastOut), " + Error.ErrorMessage);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadDepartment(frmReportFirstInLastOut), " + Error.ErrorMessage);
                    return;
                }

                ddlDepartment.Items.Add(new ListItem(dep.DepartmentName, dep.DepartmentID.ToString()));
                ddlDeptSetting.Items.Add(new ListItem(dep.DepartmentName, dep.DepartmentID.ToString()));

            }
        }

        /// <summary>
        /// Empty text gives MinValue and true. Otherwise the text is parsed, formatted with
        /// pDateFormat and parsed again, which drops the time of day when the format holds only a
        /// date: a text with 14:30 returns midnight of that day. Text that does not parse returns
        /// false, puts the exception's message in pErrorMessage and leaves pDateTime unchanged.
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
        public DataSet GetFILOReport()
        {

            AccessError Error = new AccessError();

            
            // Every search option is passed as null, and the error object is not read after the
            // call.
            DataSet report = ReportClass.GetReportFILOBySearchOptions(null, null, null, null,
            null, null, null,
            null, Error);

            return report;
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // An absent Language cookie falls back to the default report. A value holding characters not allowed in
            // file names falls back to the default report, so the cookie cannot change the path of
            // the .rdlc file.
            HttpCookie languageCookie = Request.Cookies["Language"];
            string language = languageCookie != null ? languageCookie.Value : null;

            // For example, a cookie of fr-FR selects Report_FILO-fr-FR.rdlc, while en-US or no
            // cookie selects Report_FILO.rdlc.
            if (language == null || language == "en-US"
                || language.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
                ReportViewerFILO.LocalReport.ReportPath = "BelsaNixAccessManager\\Report_FILO.rdlc";
            else
                ReportViewerFILO.LocalReport.ReportPath = "BelsaNixAccessManager\\Report_FILO-" + language + ".rdlc";

            // Both dates start at MinValue, which ValidateDateTimeString also returns for an empty
            // box, so MinValue means no date in the checks below.
            DateTime startDate = DateTime.MinValue;
            DateTime endDate = DateTime.MinValue;
            String ErrorMessage = "";

            //cause re-binding problem, re-open the report
            ViewState["ShowAgain"] = 0;

            // ShowAgain is cleared just above, before validation, so any rejection leaves the
            // popup closed on later postbacks. The checks run in this order: start text, end text,
            // order of the dates, both dates required, then span.
            if (!ValidateDateTimeString(txtStartDate.Text, "yyyy-MM-dd", ref startDate, ref ErrorMessage))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Start Date Error: " + ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "From Date Error: " + ErrorMessage);
                return;
            }
            if (!ValidateDateTimeString(txtEndDate.Text, "yyyy-MM-dd", ref endDate, ref ErrorMessage))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "End Date Error: " + ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "End Date Error: " + ErrorMessage);
                return;
            }
            // Start after end is rejected only when both dates are given; an empty box is left to
            // the next check.
            if (startDate.CompareTo(endDate) > 0 && !startDate.Equals(DateTime.MinValue) && !endDate.Equals(DateTime.MinValue))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgDateCheck);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgDateCheck);
                return;
            }
            if ((startDate == DateTime.MinValue && endDate == DateTime.MinValue)
                || startDate == DateTime.MinValue || endDate == DateTime.MinValue)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgRequireDate);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgRequireDate);
                return;
            }

            // Both dates are midnights after validation, so the span is a whole number of days: 90
            // passes and 91 fails.
            if ((endDate - startDate).TotalDays > 90)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgDuration);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgDuration);
                return;
            }
                        

            // Binding and refreshing make the viewer load its data again with the current form
            // values. ShowAgain of 1 lets ReportViewerFILO_Load reopen the popup on the postbacks
            // that follow.
            ReportViewerFILO.DataBind();
            ReportViewerFILO.LocalReport.Refresh();
            ViewState["ShowAgain"] = 1;
            mdlReportPopup.Show();
        }


        /// <summary>
        /// Builds the query parameters from the form: an empty box or the All department becomes
        /// null, a checked box becomes 1 and an unchecked one becomes null rather than 0, and both
        /// time parameters are null in every case. A fresh AccessError is stored in _error and
        /// passed as pError, so the Selected event can read what the query set.
        /// </summary>
        protected void objDataSourceReportFILO_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            _error = new AccessError();

            ////other parameter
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
                // Dates are parsed again from the trimmed text, not taken from the values checked in
                // btnSearch_Click.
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

            if (chkOvernightInclude.Checked)
            {
                e.InputParameters["pIncludeOvernight"] = 1;
            }
            else
            {
                e.InputParameters["pIncludeOvernight"] = null;
            }

            if (chkBlankDateInclude.Checked)
            {
                e.InputParameters["pIncludeBlankDate"] = 1;
            }
            else
            {
                e.InputParameters["pIncludeBlankDate"] = null;
            }

            e.InputParameters["pStartTime"] = null;
            e.InputParameters["pEndTime"] = null;
        }

        /// <summary>
        /// Runs after the query and relies on Selecting having replaced _error earlier in the same
        /// request.
        /// </summary>
        protected void objDataSourceReportFILO_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }
        }
        /// <summary>
        /// Keeps the modal open across the postback caused by the viewer's own refresh.
        /// </summary>
        protected void ReportViewerFILO_ReportRefresh(object sender, System.ComponentModel.CancelEventArgs e)
        {
            mdlReportPopup.Show();
        }

        /// <summary>
        /// With no ShowAgain value, as on the first visit, the popup is left alone. The text 1, set
        /// after a successful search, reopens it on each later postback.
        /// </summary>
        protected void ReportViewerFILO_Load(object sender, EventArgs e)
        {
            if (ViewState["ShowAgain"] != null)
            {
                if (ViewState["ShowAgain"].ToString() == "1")
                {
                    mdlReportPopup.Show();
                }
                else
                {
                    //it's supposed to hide but cannot find any method can do it.
                    //the workaround is not to bind the popup if "ShowAgain" is equal to 0.
                    ViewState["ShowAgain"] = 0;
                }
            }
        }

        /// <summary>
        /// Hiding the popup and clearing ShowAgain together stop ReportViewerFILO_Load from
        /// reopening it on the next postback.
        /// </summary>
        protected void btnReportPopupClose_Click(object sender, EventArgs e)
        {
            mdlReportPopup.Hide();
            ViewState["ShowAgain"] = 0;
        }

        /// <summary>
        /// Each key must exist in the page's local resources, because ToString is called on the
        /// lookup result.
        /// </summary>
        private void LoadLangStrings()
        {
            TextBoxWatermarkExtender4.WatermarkText = base.GetLocalResourceObject("TextBoxWatermarkExtender4").ToString();
            msgDateCheck = base.GetLocalResourceObject("msgDateCheck").ToString();
            msgDuration = base.GetLocalResourceObject("msgDuration").ToString();
            msgRequireDate = base.GetLocalResourceObject("msgRequireDate").ToString();
        }

        protected void btnSet_Click(object sender, EventArgs e)
        {
            AddSetting();
        }

        /// <summary>
        /// Item values must match the case labels in GetStartAndEndDateByPeriod. The first item's
        /// empty value means no period, which AddSetting saves as no dates.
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
        /// Gives a start at midnight and an end at the midnight after the last day covered, so the
        /// end is exclusive, and LoadReportSetting takes one day off it for display. Weeks run
        /// Sunday to Saturday because DayOfWeek numbers Sunday as 0, unlike the Monday start of the
        /// calendars. A value that matches no case leaves both dates as passed in, and an exception
        /// is recorded in pError.
        /// </summary>
        private void GetStartAndEndDateByPeriod(ref DateTime pStartDate, ref DateTime pEndDate, AccessError pError)
        {
            DateTime now = DateTime.Now;
            int weekDay = (int)now.DayOfWeek;
            try
            {
                switch (ddlPeriodSetting.SelectedValue)
                {
                    case "Today":
                        pStartDate = DateTime.Parse(now.Date.ToString("yyyy-MM-dd"));
                        pEndDate = DateTime.Parse(now.Date.ToString("yyyy-MM-dd"));
                        pEndDate = pEndDate.AddDays(1);
                        break;

                    case "Yesterday":
                        pStartDate = DateTime.Parse(now.Date.ToString("yyyy-MM-dd"));
                        pStartDate = pStartDate.AddDays(-1);
                        pEndDate = DateTime.Parse(now.Date.ToString("yyyy-MM-dd"));
                        break;

                    // On a Wednesday, weekDay is 3: the start is three days back on Sunday, and
                    // the end is 6 - 3 = 3 days ahead on Saturday plus one, which is the following
                    // Sunday.
                    case "This Week":
                        pStartDate = DateTime.Parse(now.Date.ToString("yyyy-MM-dd"));
                        pStartDate = pStartDate.AddDays(-weekDay);
                        pEndDate = DateTime.Parse(now.Date.ToString("yyyy-MM-dd"));
                        pEndDate = pEndDate.AddDays(6 - weekDay);
                        pEndDate = pEndDate.AddDays(1);
                        break;

                    // On a Wednesday the start is 10 days back, the previous Sunday. The end is (3
                    // - 7) + 1 = 3 days back, this week's Sunday, so seven days are covered.
                    case "Last Week":
                        pStartDate = DateTime.Parse(now.Date.ToString("yyyy-MM-dd"));
                        pStartDate = pStartDate.AddDays(-(weekDay + 7));
                        pEndDate = DateTime.Parse(now.Date.ToString("yyyy-MM-dd"));
                        pEndDate = pEndDate.AddDays((6 - weekDay) - 7);
                        pEndDate = pEndDate.AddDays(1);
                        break;

                    // The end is the same as for Last Week, and the start is a further seven days
                    // back, so fourteen days are covered.
                    case "Last 2 Weeks":
                        pStartDate = DateTime.Parse(now.Date.ToString("yyyy-MM-dd"));
                        pStartDate = pStartDate.AddDays(-(weekDay + 14));
                        pEndDate = DateTime.Parse(now.Date.ToString("yyyy-MM-dd"));
                        pEndDate = pEndDate.AddDays((6 - weekDay) - 7);
                        pEndDate = pEndDate.AddDays(1);
                        break;

                    case "This Month":
                        pStartDate = new DateTime(now.Year, now.Month, 1);
                        pEndDate = pStartDate.AddMonths(1);
                        break;

                    // In January the start steps back to December of the previous year. The end is
                    // the first of the current month.
                    case "Last Month":
                        if (now.Month == 1)
                        {
                            pStartDate = new DateTime(now.Year - 1, 12, 1);
                        }
                        else
                        {
                            pStartDate = new DateTime(now.Year, now.Month - 1, 1);
                        }
                        pEndDate = pStartDate.AddMonths(1);
                        break;

                    // January and February step back into the previous year, to November and
                    // December; other months go two months back. The end, two months after the
                    // start, is the first of the current month.
                    case "Last 2 Months":
                        if (now.Month == 1)
                        {
                            pStartDate = new DateTime(now.Year - 1, 11, 1);
                        }
                        else if (now.Month == 2)
                        {
                            pStartDate = new DateTime(now.Year - 1, 12, 1);
                        }
                        else
                        {
                            pStartDate = new DateTime(now.Year, now.Month - 2, 1);
                        }
                        pEndDate = pStartDate.AddMonths(2);
                        break;

                }
            }
            catch (Exception ex)
            {
                pError.SetErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Saves the setting controls, not the search form, under the FILO key. The period is
        /// turned into fixed dates when the setting is saved, so a saved This Week stays that week
        /// rather than following later weeks. An empty department or an unchecked box leaves that
        /// field at the setting object's own value.
        /// </summary>
        private void AddSetting()
        {
            rptSetting RptSetting = new rptSetting();
            AccessError Error = new AccessError();

            if(ddlDeptSetting.SelectedValue != "")
            {
                    RptSetting.departmentID = Convert.ToInt32(ddlDeptSetting.SelectedValue);
            }

            if((ddlPeriodSetting.SelectedValue != ""))
            {
                DateTime dateStart = DateTime.MinValue, dateEnd = DateTime.MinValue;
                Error = new AccessError();
                GetStartAndEndDateByPeriod(ref dateStart, ref dateEnd, Error);
                if (!Error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "Date period error: " + Error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Date period error: " + Error.ErrorMessage);
                    return;
                }
                // MinValue here means no period case matched, and it is saved as no date.
                if (dateStart == DateTime.MinValue)
                {
                    RptSetting.startDate = null;
                }
                else
                {
                    RptSetting.startDate = dateStart;
                }
                if (dateEnd == DateTime.MinValue)
                {
                    RptSetting.endDate = null;
                }
                else
                {
                    RptSetting.endDate = dateEnd;
                }
            }
            else
            {
                RptSetting.startDate = null;
                RptSetting.endDate = null;
            }
            if (chkOvernightIncludeSetting.Checked) { RptSetting.overnight = true; }

            if (chkBlankDateIncludeSetting.Checked) { RptSetting.absentDays = true; }           

            Error = new AccessError();
            ControlClass.SaveRptSetting(RPTSETTING.FILO, RptSetting, Error);
            if (!Error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Saving report setting error: " + Error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Saving report setting error: " + Error.ErrorMessage);
                return;
            }
            ucMessageBox.Show(MessageController.MessageType.Success, "Saving report setting success");
            AppLogClass.WriteLog("Report", LogLevel.INFO, "Saving report setting success");
        }

        /// <summary>
        /// Applies a saved setting to the search controls, not to the setting controls. Returns
        /// true only when dates were written; on a load error, no saved setting or both dates empty
        /// it returns false, and Page_Load then shows today.
        /// </summary>
        private bool LoadReportSetting()
        {
            AccessError Error = new AccessError();
     
            rptSetting result = new rptSetting();
            bool loadSetting = false;
            result = ControlClass.split(RPTSETTING.FILO, Error);
            if (!Error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Split report setting error: " + Error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Split report setting error: " + Error.ErrorMessage);
                return loadSetting;
            }
            //set search options
            if (result == null)
            {
                loadSetting = false;
            }
            else
            {
                // A saved department that is not among the items, for example one the current
                // restricted user does not have in the list, is skipped.
                if (ddlDepartment.Items.FindByValue(result.departmentID.ToString()) != null)
                    ddlDepartment.SelectedValue = result.departmentID.ToString();
                // A null nullable date formats as an empty string, so this tests that both dates
                // are absent; the other branch reads both values.
                if (string.IsNullOrEmpty(result.startDate.ToString()) && string.IsNullOrEmpty(result.endDate.ToString()))
                {
                    loadSetting = false;
                }
                else
                {
                    txtStartDate.Text = result.startDate.Value.ToString("yyyy-MM-dd");
                    // The saved end is exclusive, so one day is taken off: an end stored as the
                    // midnight after a Saturday shows as that Saturday.
                    txtEndDate.Text = result.endDate.Value.AddDays(-1).ToString("yyyy-MM-dd");
                    loadSetting = true;
                }

                // Only a stored true checks the box; null and false both clear it.
                if (result.overnight != null && result.overnight == true)
                {
                    chkOvernightInclude.Checked = true;
                }
                else
                {
                    chkOvernightInclude.Checked = false;
                }

                if (result.absentDays != null && result.absentDays == true)
                {
                    chkBlankDateInclude.Checked = true;
                }
                else
                {
                    chkBlankDateInclude.Checked = false;
                }
            }
            return loadSetting;
        }
    }
}
