/*
 * Serves a web page that runs an in/out detail report for a date range and shows it in a report
 * viewer inside a modal popup. The report can be filtered by user ID and department. On the first
 * request the page fills the department and period lists, then pre-fills the search from a saved
 * report setting, falling back to today's date. Searching validates the dates, picks a report
 * definition for the user's language and rebinds the viewer. The viewer's object data source reads
 * its filters from the form controls in its Selecting handler and reports failures in its Selected
 * handler through a shared AccessError field. A separate set button turns a chosen department and
 * named period into concrete dates and saves them as the report's setting.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ObraTra.Account;
using AccessManagerCore;

namespace ObraTra.BelsaNixAccessManager
{
public class frmReportInOutDetail : System.Web.UI.Page
{
    #region PageProperty
    /// <summary>
    /// Localized validation messages, reloaded from the page resources by LoadLangStrings on every
    /// request before any click handler reads them.
    /// </summary>
    private string msgDateCheck;
    private string msgDuration;
    private string msgRequireDate;
    /// <summary>
    /// Replaced by the data source Selecting handler and passed to the query as pError, then read
    /// by the Selected handler of the same request to show any query failure.
    /// </summary>
    private AccessError _error = new AccessError();
    #endregion

    #region Controls
    protected System.Web.UI.WebControls.Localize Localize1;
    protected MessageController ucMessageBox;
    protected System.Web.UI.WebControls.Localize Localize2;
    protected System.Web.UI.WebControls.Label lblUserID;
    protected System.Web.UI.WebControls.TextBox txtUserID;
    protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender4;
    protected System.Web.UI.WebControls.Label lblDepartment;
    protected System.Web.UI.WebControls.DropDownList ddlDepartment;
    protected System.Web.UI.WebControls.Label lblStartDate;
    protected System.Web.UI.WebControls.TextBox txtStartDate;
    protected AjaxControlToolkit.CalendarExtender CalendarExtenderStartDate;
    protected System.Web.UI.WebControls.Label lblEndDate;
    protected System.Web.UI.WebControls.TextBox txtEndDate;
    protected AjaxControlToolkit.CalendarExtender CalendarExtenderEndDate;
    protected System.Web.UI.WebControls.CheckBox cbsimplereport;
    protected System.Web.UI.WebControls.Button btnSearch;
    protected System.Web.UI.WebControls.Button btnReportShowPopup;
    protected AjaxControlToolkit.ModalPopupExtender mdlReportPopup;
    protected System.Web.UI.WebControls.Panel pnlReportPopup;
    protected System.Web.UI.WebControls.Label lblReportPopupHeader;
    protected Microsoft.Reporting.WebForms.ReportViewer ReportViewerInOutDetail;
    protected System.Web.UI.WebControls.ObjectDataSource objDataSourceReportInOutDetail;
    protected System.Web.UI.WebControls.Button btnReportPopupClose;
    protected System.Web.UI.WebControls.Localize Localize122;
    protected System.Web.UI.WebControls.Label lblDeptSetting;
    protected System.Web.UI.WebControls.DropDownList ddlDeptSetting;
    protected System.Web.UI.WebControls.Label lblPeriodSetting;
    protected System.Web.UI.WebControls.DropDownList ddlPeriodSetting;
    protected System.Web.UI.WebControls.Button btnSet;
    #endregion

    #region PageEvents

    protected void Page_Load(object sender, EventArgs e)
    {
        // Hidden on every request, so a message appears only when a handler in this request calls
        // Show.
        this.ucMessageBox.Visible = false;
        // Load language strings
        this.LoadLangStrings();

        #region Set Language
        // Fixing the thread culture to en-US with a yyyy-MM-dd short date lets DateTime.Parse in
        // the validation and data source code read the text boxes in the same format the calendar
        // extenders write.
        System.Globalization.CultureInfo cl = new System.Globalization.CultureInfo("en-US");
        cl.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
        System.Threading.Thread.CurrentThread.CurrentCulture = cl;
        System.Threading.Thread.CurrentThread.CurrentUICulture = cl;

        this.CalendarExtenderStartDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
        this.CalendarExtenderEndDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
        this.CalendarExtenderStartDate.Format = "yyyy-MM-dd";
        this.CalendarExtenderEndDate.Format = "yyyy-MM-dd";
        #endregion

        // The lists are filled only on the first request because Items.Add appends and would add
        // the entries again on each postback. LoadDepartment must run before LoadReportSetting,
        // which can only select a department already in the list.
        if (!IsPostBack)
        {
            this.LoadDepartment();
            LoadPeriod();
            bool isRecord =LoadReportSetting();
            // When no saved setting supplies dates, both date boxes default to today.
            if (!isRecord)
            {
                this.CalendarExtenderStartDate.SelectedDate = DateTime.Now;
                this.CalendarExtenderEndDate.SelectedDate = DateTime.Now;
                this.txtStartDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                this.txtEndDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
            }
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Returns the department from the first row of the session's permission data, with -1 meaning
    /// no single department. A value of "-1" short-circuits the test and keeps -1. "7" parses to 7.
    /// Non-numeric text makes TryParse yield 0, which is reset to -1. No session entry also gives
    /// -1.
    /// </summary>
    private int GetDepartmentID()
    {
        int departmentID = -1;

        if (Session["UserPermission"] != null)
        {
            DataSet ds = (DataSet)Session["UserPermission"];

            if (ds.Tables.Count > 0 && ds.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1" &&
                !int.TryParse(ds.Tables[0].Rows[0]["DepartmentID"].ToString(), out departmentID))
            {
                departmentID = -1;
            }
        }

        return departmentID;
    }

    /// <summary>
    /// Fills the search and setting department lists in lockstep. On a lookup error it shows and
    /// logs the message and returns before adding anything, which leaves both lists empty.
    /// </summary>
    private void LoadDepartment()
    {
        if (GetDepartmentID() == -1)
        {
            #region Admin User + Manager

            AccessError error = new AccessError();
            List<DepartmentMap> allDepartment = DepartmentClass.GetAllDepartment("DepartmentID", "asc", error);
            if (!error.NoErrorStatus)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmReportInOutDetail), " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadDepartment(frmReportInOutDetail), " + error.ErrorMessage);
                return;
            }

            List<DepartmentMap>.Enumerator enumerator = (List<DepartmentMap>.Enumerator)allDepartment.GetEnumerator();
            // The blank-valued first entry lets a search cover all departments, because the
            // Selecting handler turns an empty value into a null department filter.
            this.ddlDepartment.Items.Add(new ListItem(GetLocalResourceObject("ListItem0").ToString(), ""));
            this.ddlDeptSetting.Items.Add(new ListItem(GetLocalResourceObject("ListItem0").ToString(), ""));
            while (enumerator.MoveNext())
            {
                DepartmentMap department = enumerator.Current;
                this.ddlDepartment.Items.Add(new ListItem(department.DepartmentName, department.DepartmentID.ToString()));
                this.ddlDeptSetting.Items.Add(new ListItem(department.DepartmentName, department.DepartmentID.ToString()));
            }

            #endregion
        }
        else
        {
            #region User Group

            AccessError error = new AccessError();
            DepartmentMap department = DepartmentClass.GetDepartment(GetDepartmentID(), error);
            if (!error.NoErrorStatus)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmReportInOutDetail), " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadDepartment(frmReportInOutDetail), " + error.ErrorMessage);
                return;
            }

            // Only the user's own department is added, with no blank entry, so this user's
            // searches are always limited to it.
            this.ddlDepartment.Items.Add(new ListItem(department.DepartmentName, department.DepartmentID.ToString()));
            this.ddlDeptSetting.Items.Add(new ListItem(department.DepartmentName, department.DepartmentID.ToString()));

            #endregion
        }

    }
    /// <summary>
    /// Returns true with pDateTime set to DateTime.MinValue for empty text, true with the parsed
    /// value for readable text, and false with the exception message otherwise. A null string also
    /// ends up in the catch and returns false.
    /// </summary>
    public bool ValidateDateTimeString(string pDateTimeString, string pDateFormat, ref DateTime pDateTime, ref string pErrorMessage)
    {
        try
        {
            if (!pDateTimeString.Equals(""))
            {
                // Formatting with pDateFormat and parsing again drops whatever the format leaves
                // out. With yyyy-MM-dd, input that includes a time of day comes back at midnight.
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
    /// Queries the in/out detail data with every filter null. The AccessError passed to the query
    /// is not read afterwards.
    /// </summary>
    public DataSet GetDetailReport()
    {
        AccessError error = new AccessError();
        DataSet ds = ReportClass.GetReportInOutDetailBySearchOptions(null, null, null, null, error);
        return ds;

    }




    #endregion

    #region Form Events

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        #region Set the appropriate datasource
        //get language of user
        string lang = Request.Cookies["Language"] != null ? Request.Cookies["Language"].Value : "en-US";
        // Falls back to the default definition for en-US and for any cookie value holding
        // characters that are invalid in file names. Otherwise the language is added to the file
        // name, so "de-DE" selects Report_InOutDetail-de-DE.rdlc.
        if (lang == "en-US" || lang.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
        {
            ReportViewerInOutDetail.LocalReport.ReportPath = "BelsaNixAccessManager\\Report_InOutDetail.rdlc";
        }
        else
        {
            ReportViewerInOutDetail.LocalReport.ReportPath = "BelsaNixAccessManager\\Report_InOutDetail-" + lang + ".rdlc";
        }
        #endregion
        DateTime StartDate = DateTime.MinValue;
        DateTime EndDate = DateTime.MinValue;
        string message = "";

        // Reset first so that if validation fails below, later viewer postbacks leave the popup
        // closed.
        this.ViewState["ShowAgain"] = 0;

        // The checks run in order and the first failure shows its message, logs it and stops:
        // unreadable start, unreadable end, start after end, a missing date, then a span over 90
        // days.
        if (!ValidateDateTimeString(this.txtStartDate.Text, "yyyy-MM-dd", ref StartDate, ref message))
        {
            this.ucMessageBox.Show(MessageController.MessageType.Error, "Start Date Error: " + message);
            AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "From Date Error: " + message);

            return;
        }
        else if (!ValidateDateTimeString(this.txtEndDate.Text, "yyyy-MM-dd", ref EndDate, ref message))
        {
            this.ucMessageBox.Show(MessageController.MessageType.Error, "End Date Error: " + message);
            AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "End Date Error: " + message);

            return;
        }
        else if (StartDate.CompareTo(EndDate) > 0 && !StartDate.Equals(DateTime.MinValue) && !EndDate.Equals(DateTime.MinValue))
        {
            this.ucMessageBox.Show(MessageController.MessageType.Error, this.msgDateCheck);
            AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgDateCheck);

            return;
        }
        else if ((StartDate == DateTime.MinValue && EndDate == DateTime.MinValue) || (StartDate == DateTime.MinValue) || (EndDate == DateTime.MinValue))
        {
            this.ucMessageBox.Show(MessageController.MessageType.Error, this.msgRequireDate);
            AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgRequireDate);

            return;
        }
        else if ((EndDate - StartDate).TotalDays > 90)
        {
            this.ucMessageBox.Show(MessageController.MessageType.Error, this.msgDuration);
            AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgDuration);

            return;
        }

        #region ReportClass Setting
        // ReportClass keeps this flag in the user's session.
        if (!this.cbsimplereport.Checked)
            ReportClass.isDetailSummary = false;
        else
            ReportClass.isDetailSummary = true;
        #endregion

        // Refersh query with param...
        this.ReportViewerInOutDetail.DataBind();
        // Together with DataBind above, this reruns the object data source query, whose Selecting
        // handler reads the current form values, and redraws the report.
        this.ReportViewerInOutDetail.LocalReport.Refresh();

        // To prevent error when use export
        this.ViewState["ShowAgain"] = 1;
        // With ShowAgain set to 1, the viewer's Load handler reopens the popup on postbacks the
        // viewer itself raises, such as an export.
        mdlReportPopup.Show();
    }

    /// <summary>
    /// Maps the form controls to the query parameters, passing null for each empty control so that
    /// filter is not applied. A fresh AccessError goes in as pError and is kept in _error for the
    /// Selected handler.
    /// </summary>
    protected void objDataSourceReportInOutDetail_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
    {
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
    }

    /// <summary>
    /// Runs after the query. It reports any error the query recorded in the AccessError passed in
    /// by the Selecting handler.
    /// </summary>
    protected void objDataSourceReportInOutDetail_Selected(object sender, ObjectDataSourceStatusEventArgs e)
    {
        if (!_error.NoErrorStatus)
        {
            this.ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
            AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
        }
    }

    /// <summary>
    /// A refresh from the viewer posts back, so the popup is shown again to keep the report
    /// visible.
    /// </summary>
    protected void ReportViewerInOutDetail_ReportRefresh(object sender, System.ComponentModel.CancelEventArgs e)
    {
        mdlReportPopup.Show();
    }

    /// <summary>
    /// Reopens the popup on every viewer load while ShowAgain is 1. Any other stored value is
    /// normalized to 0.
    /// </summary>
    protected void ReportViewerInOutDetail_Load(object sender, EventArgs e)
    {
        if (this.ViewState["ShowAgain"] != null)
        {
            if (this.ViewState["ShowAgain"].ToString() == "1")
            {
                mdlReportPopup.Show();
                return;
            }

            this.ViewState["ShowAgain"] = 0;
        }
    }

    protected void btnReportPopupClose_Click(object sender, EventArgs e)
    {
        mdlReportPopup.Hide();
        // Clearing the flag stops the viewer's Load handler from reopening the popup on later
        // postbacks.
        this.ViewState["ShowAgain"] = 0;
    }

    #endregion

    #region Load Language Methods

    private void LoadLangStrings()
    {
        this.TextBoxWatermarkExtender4.WatermarkText = this.GetLocalResourceObject("TextBoxWatermarkExtender4").ToString();
        this.msgDateCheck = this.GetLocalResourceObject("msgDateCheck").ToString();
        this.msgDuration = this.GetLocalResourceObject("msgDuration").ToString();
        this.msgRequireDate = this.GetLocalResourceObject("msgRequireDate").ToString();
    }



    #endregion
    protected void btnSet_Click(object sender, EventArgs e)
    {
        AddSetting();
    }
    /// <summary>
    /// The item values are the exact strings GetStartAndEndDateByPeriod switches on, so renaming
    /// one requires changing the matching case. The blank first value means no period.
    /// </summary>
    private void LoadPeriod()
    {
        this.ddlPeriodSetting.Items.Add(new ListItem("<-- Please select -->", ""));
        this.ddlPeriodSetting.Items.Add(new ListItem("Today", "Today"));
        this.ddlPeriodSetting.Items.Add(new ListItem("Yesterday", "Yesterday"));
        this.ddlPeriodSetting.Items.Add(new ListItem("This Week", "This Week"));
        this.ddlPeriodSetting.Items.Add(new ListItem("Last Week", "Last Week"));
        this.ddlPeriodSetting.Items.Add(new ListItem("Last 2 Weeks", "Last 2 Weeks"));
        this.ddlPeriodSetting.Items.Add(new ListItem("This Month", "This Month"));
        this.ddlPeriodSetting.Items.Add(new ListItem("Last Month", "Last Month"));
        this.ddlPeriodSetting.Items.Add(new ListItem("Last 2 Months", "Last 2 Months"));
    }
    /// <summary>
    /// Turns the selected period into a start date and an exclusive end date, both at midnight.
    /// Weeks start on Sunday because DayOfWeek counts Sunday as 0. An unmatched value leaves both
    /// refs unchanged, and any exception is recorded in pError rather than thrown.
    /// </summary>
    private void GetStartAndEndDateByPeriod(ref DateTime pStartDate, ref DateTime pEndDate,
                                                   AccessError pError)
    {
        DateTime today = DateTime.Now;
        int DayOfWeek = (int)today.DayOfWeek;
        try
        {
            switch (this.ddlPeriodSetting.SelectedValue)
            {
                // The end is the next midnight, so the range covers exactly today.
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

                // On a Wednesday, where DayOfWeek is 3, the start is the Sunday 3 days back. The
                // end is the Saturday 3 days ahead plus one day, which is the next Sunday.
                case "This Week":
                    pStartDate = DateTime.Parse(today.Date.ToString("yyyy-MM-dd"));
                    pStartDate = pStartDate.AddDays(0 - DayOfWeek);
                    pEndDate = DateTime.Parse(today.Date.ToString("yyyy-MM-dd"));
                    pEndDate = pEndDate.AddDays(6 - DayOfWeek);
                    pEndDate = pEndDate.AddDays(1);
                    break;

                // On a Wednesday the start is 10 days back, the previous week's Sunday, and the
                // end is 3 days back, this week's Sunday.
                case "Last Week":
                    pStartDate = DateTime.Parse(today.Date.ToString("yyyy-MM-dd"));
                    pStartDate = pStartDate.AddDays(0 - (DayOfWeek + 7));
                    pEndDate = DateTime.Parse(today.Date.ToString("yyyy-MM-dd"));
                    pEndDate = pEndDate.AddDays(6 - DayOfWeek - 7);
                    pEndDate = pEndDate.AddDays(1);
                    break;

                // The start goes 14 days back past this week's Sunday, 17 days back on a
                // Wednesday. The end is the same as for Last Week.
                case "Last 2 Weeks":
                    pStartDate = DateTime.Parse(today.Date.ToString("yyyy-MM-dd"));
                    pStartDate = pStartDate.AddDays(0 - (DayOfWeek + 14));
                    pEndDate = DateTime.Parse(today.Date.ToString("yyyy-MM-dd"));
                    pEndDate = pEndDate.AddDays(6 - DayOfWeek - 7);
                    pEndDate = pEndDate.AddDays(1);
                    break;

                case "This Month":
                    pStartDate = new DateTime(today.Year, today.Month, 1);
                    pEndDate = pStartDate.AddMonths(1);
                    break;

                // January wraps to December of the previous year. The end is the first day of the
                // current month.
                case "Last Month":
                    if (today.Month == 1)
                        pStartDate = new DateTime(today.Year - 1, 12, 1);
                    else
                        pStartDate = new DateTime(today.Year, today.Month - 1, 1);

                    pEndDate = pStartDate.AddMonths(1);
                    break;

                // January and February wrap into the previous year. In March the start is the
                // first of January and the end is the first of March.
                case "Last 2 Months":
                    if (today.Month == 1)
                        pStartDate = new DateTime(today.Year - 1, 11, 1);
                    else if (today.Month == 2)
                        pStartDate = new DateTime(today.Year - 1, 12, 1);
                    else
                        pStartDate = new DateTime(today.Year, today.Month - 2, 1);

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
    /// Builds and saves the report setting from the setting lists. The department is set only when
    /// one is chosen. The dates are computed now from the chosen period, so the saved setting holds
    /// those fixed dates rather than the period name.
    /// </summary>
    private void AddSetting()
    {
        rptSetting oSetting = new rptSetting();
        AccessError oError = new AccessError();
        if (ddlDeptSetting.SelectedValue != "")
            oSetting.departmentID = Convert.ToInt32(ddlDeptSetting.SelectedValue);

        if(ddlPeriodSetting.SelectedValue =="")
        {
            oSetting.startDate = null;
            oSetting.endDate = null;
        }
        else
        {
            DateTime pStartDate = DateTime.MinValue;
            DateTime pEndDate = DateTime.MinValue;
            oError = new AccessError();
            GetStartAndEndDateByPeriod(ref pStartDate, ref pEndDate, oError);
            if (!oError.NoErrorStatus)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, "Date period error: " + oError.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Date period error: " + oError.ErrorMessage);
                return;

            }
            // A date the period switch never set is still MinValue and is stored as null.
            if(pStartDate == DateTime.MinValue)
                oSetting.startDate = null;
            else
                oSetting.startDate = pStartDate;
            if (pEndDate == DateTime.MinValue)
                oSetting.endDate = null;
            else
                oSetting.endDate = pEndDate;
        }
        oError = new AccessError();
        // The end date is saved exclusive, one day past the last day of the range.
        // LoadReportSetting subtracts that day again.
        ControlClass.SaveRptSetting(RPTSETTING.INOUTDETAIL, oSetting, oError);
        if (!oError.NoErrorStatus)
        {
            this.ucMessageBox.Show(MessageController.MessageType.Error, "Saving report setting error: " + oError.ErrorMessage);
            AppLogClass.WriteLog("Report", LogLevel.ERROR, "Saving report setting error: " + oError.ErrorMessage);
            return;
        }
        else
        {
            this.ucMessageBox.Show(MessageController.MessageType.Success, "Saving report setting success");
            AppLogClass.WriteLog("Report", LogLevel.INFO, "Saving report setting success");
        }
    }
    /// <summary>
    /// Applies the saved setting to the search controls and returns true only when dates were
    /// filled in. That result tells Page_Load whether to default the dates to today. The department
    /// is selected even when no dates were saved.
    /// </summary>
    private bool LoadReportSetting()
    {
        AccessError oError = new AccessError();
        rptSetting oSetting = new rptSetting();
        bool Record = false;
        oSetting = ControlClass.split(RPTSETTING.INOUTDETAIL, oError);

        if (!oError.NoErrorStatus)
        {
            this.ucMessageBox.Show(MessageController.MessageType.Error, "Split report setting error: " + oError.ErrorMessage);
            AppLogClass.WriteLog("Report", LogLevel.ERROR, "Split report setting error: " + oError.ErrorMessage);
            return Record;

        }
        else
        {
            if (oSetting == null)
            {
                Record = false;
            }
            else
            {
                // A saved ID that is not one of the items LoadDepartment added is skipped.
                if (this.ddlDepartment.Items.FindByValue(oSetting.departmentID.ToString()) != null)
                    this.ddlDepartment.SelectedValue = oSetting.departmentID.ToString();
                // ToString on an empty nullable date returns an empty string, so this is true when
                // neither date was saved.
                if (string.IsNullOrEmpty(oSetting.startDate.ToString()) && string.IsNullOrEmpty(oSetting.endDate.ToString()))
                {
                    Record = false;
                }
                else
                {
                    this.txtStartDate.Text = oSetting.startDate.Value.ToString("yyyy-MM-dd");
                    // Converts the stored exclusive end into the inclusive date the search
                    // expects. A saved Today range of today to tomorrow shows today in both boxes.
                    this.txtEndDate.Text = oSetting.endDate.Value.AddDays(-1).ToString("yyyy-MM-dd");
                    Record = true;
                }

            }
        }
        return Record;
    }
}
}
