/*
 * Runs a search page for an in/out detail report. On first load it fills the user, department,
 * group and employee type lists and sets both dates to today. The search button checks the typed
 * dates, then rebinds the report viewer and opens its modal popup. When the ObjectDataSource
 * selects, the page's filters become method parameters: each empty field or "All" choice is mapped
 * to null, and a fresh AccessError is handed over for the Selected handler to read afterwards. A
 * ViewState flag reopens the popup on the viewer's later postbacks.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Globalization;
using System.Threading;

using AccessManagerCore;
using ObraTra.Account;
using ObraTra.BelsaNixAccessManager;

namespace ObraTra.DorleVan
{
    public partial class frmReport_InOutDetail : System.Web.UI.Page
    {
        #region "Variables"
        /// <summary>
        /// Replaced in every Selecting event and read in the Selected event that follows, which is
        /// how a failure in the data method reaches the page.
        /// </summary>
        AccessError _error = new AccessError();
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden on every request, so a message appears only when a handler in this same
            // request calls Show again.
            ucMessageBox.Visible = false;

            //Format DateFormat to yyyy-MM-dd
            CultureInfo ci = new CultureInfo("en-US");
            ci.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
            // Setting the thread culture here, before any handler runs, makes DateTime.Parse in
            // btnSearch_Click and in the Selecting handler use en-US rules with the yyyy-MM-dd
            // short date pattern.
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;

            CalendarExtenderFromDate.FirstDayOfWeek = FirstDayOfWeek.Monday;
            CalendarExtenderFromDate.Format = "yyyy-MM-dd";
            CalendarExtenderToDate.FirstDayOfWeek = FirstDayOfWeek.Monday;
            CalendarExtenderToDate.Format = "yyyy-MM-dd";

            // The lists and default dates are set only on the first request, so postbacks keep the
            // user's choices and typed dates instead of resetting them.
            if (!IsPostBack)
            {
                LoadUserID();
                LoadDepartment();
                LoadGroupType();
                LoadEmployeeType();

                this.CalendarExtenderFromDate.SelectedDate = DateTime.Now;
                this.CalendarExtenderToDate.SelectedDate = DateTime.Now;

                //Format DateFormat to yyyy-MM-dd
                this.txtFromDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                this.txtToDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
            }
        }

        private void LoadUserID()
        {
            AccessError pError = new AccessError();
            // On failure the list is left empty, without even the All entry, while the rest of the
            // page still loads.
            List<UserMap> lstUserMap = BelsaNixAccessManager.UserClass.GetAllUser(pError);

            if (!pError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadUserID(frmReport_InOutDetail), " + pError.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadUserID(frmReport_InOutDetail), " + pError.ErrorMessage);
                return;
            }

            List<UserMap>.Enumerator iEnum = lstUserMap.GetEnumerator();

            // The All entry has the value "", which the Selecting handler turns into a null user
            // filter. Each user item shows the ID and first name, and carries the ID as its value.
            ddlUserID.Items.Add(new ListItem("<-- All -->", ""));
            while (iEnum.MoveNext())
            {
                UserMap objMap = iEnum.Current;
                ddlUserID.Items.Add(new ListItem((objMap.UserID.ToString() + " - " + objMap.FirstName), objMap.UserID.ToString()));
            }
        }

        private void LoadDepartment()
        {
            AccessError pError = new AccessError();
            List<DepartmentMap> lstDepartmentMap = BelsaNixAccessManager.DepartmentClass.GetAllDepartment("DepartmentID", "asc", pError);

            if (!pError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmReport_InOutDetail), " + pError.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadDepartment(frmReport_InOutDetail), " + pError.ErrorMessage);
                return;
            }

            List<DepartmentMap>.Enumerator iEnum = lstDepartmentMap.GetEnumerator();

            ddlDepartment.Items.Add(new ListItem("<-- All -->", ""));
            while (iEnum.MoveNext())
            {
                DepartmentMap objMap = iEnum.Current;
                ddlDepartment.Items.Add(new ListItem((objMap.DepartmentName), objMap.DepartmentID.ToString()));
            }
        }

        private void LoadGroupType()
        {
            AccessError pError = new AccessError();
            DataSet dsResults = EmpGroupClass.GetAllEmpGroup(pError);

            if (!pError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadGroupType(frmReport_InOutDetail), " + pError.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadGroupType(frmReport_InOutDetail), " + pError.ErrorMessage);
                return;
            }

            // DataBind replaces the list's items, so the All entry cannot be added before binding;
            // ddlGroupType_DataBound inserts it once binding is done.
            ddlGroupType.DataSource = dsResults.Tables[0].DefaultView;
            ddlGroupType.DataTextField = "Emp_Group";
            ddlGroupType.DataValueField = "EmpGroup_ID";
            ddlGroupType.DataBind();
        }

        private void LoadEmployeeType()
        {
            AccessError pError = new AccessError();
            DataSet dsResults = EmpTypeClass.GetAllEmpType(pError);

            if (!pError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadEmployeeType(frmReport_InOutDetail), " + pError.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadEmployeeType(frmReport_InOutDetail), " + pError.ErrorMessage);
                return;
            }

            ddlEmpoyeeType.DataSource = dsResults.Tables[0].DefaultView;
            ddlEmpoyeeType.DataTextField = "EmpTypeName";
            ddlEmpoyeeType.DataValueField = "EmpTypeID";
            ddlEmpoyeeType.DataBind();
        }

        protected void ddlEmpoyeeType_DataBound(Object sender, EventArgs e)
        {
            // Index 0 puts All first, and a drop-down list selects its first item by default, so
            // the report starts with no employee type filter.
            ddlEmpoyeeType.Items.Insert(0, new ListItem("<-- All -->", ""));
        }

        protected void ddlGroupType_DataBound(Object sender, EventArgs e)
        {
            ddlGroupType.Items.Insert(0, new ListItem("<-- All -->", ""));
        }

        /// <summary>
        /// Parses the text, formats the result with pDateFormat and parses that string again. With
        /// a date-only format this drops the time, so input with 14:30 comes back at 00:00 of the
        /// same day. Empty text succeeds with DateTime.MinValue, meaning not entered. A parse error
        /// returns false with its message and leaves pDateTime as it was.
        /// </summary>
        public bool ValidateDateTimeString
            (string pDateTimeString, string pDateFormat, ref DateTime pDateTime, ref string pErrorMessage)
        {
            try
            {
                DateTime objDateTime;
                if (!pDateTimeString.Equals(""))
                    objDateTime = DateTime.Parse(DateTime.Parse(pDateTimeString).ToString(pDateFormat));
                else
                    objDateTime = DateTime.MinValue;

                pDateTime = objDateTime;
                return true;
            }
            catch (Exception ex)
            {
                pErrorMessage = ex.Message;
                return false;
            }
        }

        public DataSet GetInOutDetailReport()
        {
            AccessError error = new AccessError();

            // Every filter argument is null here, unlike the Selecting handler, which fills the
            // filters from the page.
            DataSet dsResults = ReportClass.GetReportInOutDetailBySearchOptions
                    (null, null, null, null, null, null, null, null, error);

            return dsResults;
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            DateTime objFromDate = DateTime.MinValue;
            DateTime objToDate = DateTime.MinValue;
            string errorMessage = "";

            if (!ValidateDateTimeString(txtFromDate.Text, "yyyy-MM-dd", ref objFromDate, ref errorMessage))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "From Date Error: " + errorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "From Date Error: " + errorMessage);
                return;
            }

            if (!ValidateDateTimeString(txtToDate.Text, "yyyy-MM-dd", ref objToDate, ref errorMessage))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "To Date Error: " + errorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "To Date Error: " + errorMessage);
                return;
            }

            // Order is checked only when both dates were entered; a missing date is caught by the
            // next check.
            if ((objFromDate.CompareTo(objToDate) > 0) &&
                !objFromDate.Equals(DateTime.MinValue) &&
                !objToDate.Equals(DateTime.MinValue))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "From date cannot be greater than To date");
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "From date cannot be greater than To date");
                return;
            }

            // The whole condition reduces to either date being DateTime.MinValue, which is what an
            // empty box yields after validation.
            if (objFromDate.Equals(DateTime.MinValue) && objToDate.Equals(DateTime.MinValue) ||
                objFromDate.Equals(DateTime.MinValue) || objToDate.Equals(DateTime.MinValue))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Both 'From date' and 'To date' must be filled in");
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Both 'From date' and 'To date' must be filled in");
                return;
            }

            // Both dates are at midnight after validation, so an end date exactly 90 days after
            // the start passes, while 91 days fails.
            TimeSpan objTimeDifference = objToDate.Subtract(objFromDate);

            if (objTimeDifference.TotalDays > 90)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Date duration should not be more than 3 months");
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Date duration should not be more than 3 months");
                return;
            }

            ReportViewerInOutDetail.DataBind();
            ReportViewerInOutDetail.LocalReport.Refresh();

            // Records that a search passed every check, so ReportViewerInOutDetail_Load reopens
            // the popup on the viewer's later postbacks.
            ViewState["ShowAgain"] = 1;
            mdlReportPopup.Show();
        }

        protected void objDataSourceReportInOutDetail_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            _error = new AccessError();
            // A new AccessError goes to the data method and is also kept in _error, so the
            // Selected handler reports only this query's outcome.
            e.InputParameters["pError"] = _error;

            // Each "All" entry has the value "", so choosing it sends null for that filter.
            if (ddlUserID.SelectedValue == "")
                e.InputParameters["pUserID"] = null;
            else
                e.InputParameters["pUserID"] = ddlUserID.SelectedValue;

            // The empty test uses the untrimmed text, so a box holding only spaces passes it and
            // sends an empty string after Trim.
            if (txtEmployeeNo.Text == "")
                e.InputParameters["pEmployeeNo"] = null;
            else
                e.InputParameters["pEmployeeNo"] = txtEmployeeNo.Text.Trim();

            if (txtFirstName.Text == "")
                e.InputParameters["pFirstName"] = null;
            else
                e.InputParameters["pFirstName"] = txtFirstName.Text.Trim();

            // The department value is DepartmentID.ToString() from LoadDepartment, so
            // Convert.ToInt32 reads it back as the ID.
            if (ddlDepartment.SelectedValue == "")
                e.InputParameters["pDepartmentID"] = null;
            else
                e.InputParameters["pDepartmentID"] = Convert.ToInt32(ddlDepartment.SelectedValue);

            if (ddlEmpoyeeType.SelectedValue == "")
                e.InputParameters["pEmpTypeID"] = null;
            else
                e.InputParameters["pEmpTypeID"] = Convert.ToInt32(ddlEmpoyeeType.SelectedValue);

            if (ddlGroupType.SelectedValue == "")
                e.InputParameters["pGroupTypeID"] = null;
            else
                e.InputParameters["pGroupTypeID"] = Convert.ToInt32(ddlGroupType.SelectedValue);

            // The from date is parsed as typed, under the culture set in Page_Load, and any time
            // in it is kept.
            if (txtFromDate.Text == "")
                e.InputParameters["pFromDate"] = null;
            else
                e.InputParameters["pFromDate"] = DateTime.Parse(txtFromDate.Text.Trim());

            // The end date is moved to the next midnight, so records on the chosen last day are
            // included; 2024-03-31 becomes the start of 2024-04-01.
            if (txtToDate.Text == "")
                e.InputParameters["pToDate"] = null;
            else
            {
                DateTime ToDate=DateTime.MinValue;
                // Formatting and parsing again drops any typed time, so AddDays(1) lands exactly
                // on the next midnight.
                ToDate = DateTime.Parse(DateTime.Parse(txtToDate.Text.Trim()).ToString("yyyy-MM-dd"));
                ToDate=ToDate.AddDays(1);

                e.InputParameters["pToDate"] = ToDate;
            }
        }

        protected void objDataSourceReportInOutDetail_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // Runs after the data method returns; _error still holds the object passed in
            // Selecting, so its status reflects that call.
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        protected void ReportViewerInOutDetail_ReportRefresh(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Reopens the modal popup when the viewer refreshes, so the report stays on screen
            // after the refresh postback.
            mdlReportPopup.Show();
        }

        protected void ReportViewerInOutDetail_Load(object sender, EventArgs e)
        {
            // Once btnSearch_Click has stored 1, each load of the viewer shows the popup again.
            // Any other stored value is reset to 0, and if no value is stored nothing happens.
            if (ViewState["ShowAgain"] != null)
            {
                if (ViewState["ShowAgain"].ToString() == "1")
                    mdlReportPopup.Show();
                else
                    ViewState["ShowAgain"] = 0;
            }
        }
    }
}
