/*
 * Shows an absent/present report in a ReportViewer inside a modal popup, filtered by user,
 * employee number, first name, department, employee type, group type, a date range and
 * weekday/holiday checkboxes. Every request fixes the thread culture to en-US with yyyy-MM-dd
 * short dates, and the first request also fills the dropdowns from service calls, each with an
 * "All" entry whose empty value means no filter. The search button validates the dates, sets the
 * FromDate/ToDate report parameters, refreshes the report and opens the popup. When the object
 * data source selects, its Selecting handler maps the controls to query parameters and stores a
 * fresh AccessError in _error, which the Selected handler then checks. A ViewState flag reopens
 * the popup on later postbacks raised by the viewer.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Globalization;
using System.Threading;
using Microsoft.Reporting.WebForms;
using ObraTra.Account;
using ObraTra.DailyTimeRecord.DorleVanServices;
using ObraTra.UserAccessAdministration;
using ObraTra.BelsaNixAccessManager;
using AccessManagerCore;

namespace ObraTra.DorleVan
{
    public partial class frmReport_AbsentPresent : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by the two data source handlers: Selecting replaces it with a new instance passed
        /// as pError, and Selected reads its NoErrorStatus afterwards.
        /// </summary>
        private AccessError _error = new AccessError();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden on every request so a message from an earlier postback does not linger; the
            // load methods and handlers below show it again when needed.
            ucMessageBox.Visible = false;
            
            //Language Setting for Calendar Extender
            CultureInfo ci = new CultureInfo("en-US");
            // Set on every request, postbacks included, before the handlers run, so DateTime.Parse
            // and ToString of the text boxes use the same yyyy-MM-dd rules.
            ci.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
            
            //Calendar First Day of Week
            CalendarExtenderFromDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
            CalendarExtenderFromDate.Format = "yyyy-MM-dd";
            CalendarExtenderToDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
            CalendarExtenderToDate.Format = "yyyy-MM-dd";

            // Defaults and list items are loaded only once; on postbacks the controls keep their
            // items and selections through view state, and LoadUserID and LoadDepartment append
            // with Items.Add, so calling them again would duplicate entries.
            if (!Page.IsPostBack)
            {
                CalendarExtenderFromDate.SelectedDate = DateTime.Now;
                CalendarExtenderToDate.SelectedDate = DateTime.Now;
                txtFromDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                txtToDate.Text = DateTime.Now.ToString("yyyy-MM-dd");

                LoadUserID();
                LoadDepartment();
                LoadGroupType();
                LoadEmployeeType();
            }
        }

        /// <summary>
        /// Fills ddlUserID with an "All" item (empty value) followed by one item per user, shown as
        /// "ID - FirstName" with the ID as value; on a service error the message is shown and
        /// logged and the list stays empty.
        /// </summary>
        private void LoadUserID()
        {
            AccessError error = new AccessError();
            List<UserMap> userList = UserClass.GetAllUser(error);

            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadUserID(frmReport_AbsentPresent), " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadUserID(frmReport_AbsentPresent), " + error.ErrorMessage);
            }
            else
            {
                // Explicit enumerator loop; it visits the users in the order the service returned
                // them.
                List<UserMap>.Enumerator enumList = userList.GetEnumerator();
                ddlUserID.Items.Add(new ListItem("<-- All -->", ""));

                while (enumList.MoveNext())
                {
                    UserMap recUser = enumList.Current;
                    ddlUserID.Items.Add(new ListItem(recUser.UserID.ToString() + " - " + recUser.FirstName, recUser.UserID.ToString()));
                }
            }
        }

        /// <summary>
        /// Same pattern as LoadUserID, with departments requested sorted by DepartmentID ascending
        /// and shown by name with the ID as value.
        /// </summary>
        private void LoadDepartment()
        {
            AccessError error = new AccessError();
            List<DepartmentMap> deptList = DepartmentClass.GetAllDepartment("DepartmentID", "asc", error);

            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmReport_AbsentPresent), " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadDepartment(frmReport_AbsentPresent), " + error.ErrorMessage);
            }
            else
            {
                List<DepartmentMap>.Enumerator enumList = deptList.GetEnumerator();
                ddlDepartment.Items.Add(new ListItem("<-- All -->", ""));

                while (enumList.MoveNext())
                {
                    DepartmentMap recDept = enumList.Current;
                    ddlDepartment.Items.Add(new ListItem(recDept.DepartmentName, recDept.DepartmentID.ToString()));
                }
            }
        }

        /// <summary>
        /// Binds the first table's default view; the column names Emp_Group and EmpGroup_ID must
        /// exist in it, and the "All" entry is added afterwards by ddlGroupType_DataBound rather
        /// than here.
        /// </summary>
        private void LoadGroupType()
        {
            AccessError error = new AccessError();
            DataSet dsGroupType = EmpGroupClass.GetAllEmpGroup(error);

            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadGroupType(frmReport_AbsentPresent), " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadGroupType(frmReport_AbsentPresent), " + error.ErrorMessage);
            }
            else
            {
                ddlGroupType.DataSource = dsGroupType.Tables[0].DefaultView;
                ddlGroupType.DataTextField = "Emp_Group";
                ddlGroupType.DataValueField = "EmpGroup_ID";
                ddlGroupType.DataBind();
            }
        }

        /// <summary>
        /// Same as LoadGroupType, using the EmpTypeName and EmpTypeID columns; the "All" entry is
        /// added by ddlEmpoyeeType_DataBound.
        /// </summary>
        private void LoadEmployeeType()
        {
            AccessError error = new AccessError();
            DataSet dsEmpType = EmpTypeClass.GetAllEmpType(error);

            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadEmployeeType(frmReport_AbsentPresent), " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadEmployeeType(frmReport_AbsentPresent), " + error.ErrorMessage);
            }
            else
            {
                ddlEmpoyeeType.DataSource = dsEmpType.Tables[0].DefaultView;
                ddlEmpoyeeType.DataTextField = "EmpTypeName";
                ddlEmpoyeeType.DataValueField = "EmpTypeID";
                ddlEmpoyeeType.DataBind();
            }
        }

        /// <summary>
        /// Runs after DataBind has filled the list, so inserting at index 0 puts "All" ahead of the
        /// bound rows; its empty value is what Selecting reads as no filter.
        /// </summary>
        protected void ddlEmpoyeeType_DataBound(object sender, EventArgs e)
        {
            ddlEmpoyeeType.Items.Insert(0, new ListItem("<-- All -->", ""));
        }

        protected void ddlGroupType_DataBound(object sender, EventArgs e)
        {
            ddlGroupType.Items.Insert(0, new ListItem("<-- All -->", ""));
        }

        #region Validate Date Time String
        /// <summary>
        /// Validate the the DateTime string with the specified format.
        /// </summary>
        /// <param name="pDateTimeString">The Date string to be validate.</param>
        /// <param name="pDateFormat">The date format to be used for validation.</param>
        /// <param name="pDateTime">The ouput DateTime string.</param>
        /// <param name="pErrorMessage">The error message if the DateTime string is invalid.</param>
        /// <returns>True or false.</returns>
        public bool ValidateDateTimeString(string pDateTimeString, string pDateFormat, ref DateTime pDateTime, ref string pErrorMessage)
        {
            // pDateTime is assigned only on success; on failure the exception message goes to
            // pErrorMessage and false is returned, and a null input also ends here because Equals
            // throws inside the try.
            DateTime vTempDateTime;

            try
            {
                if (!pDateTimeString.Equals(""))
                {
                    // Parsed with the current culture, formatted with pDateFormat and parsed
                    // again, so with "yyyy-MM-dd" any time part is dropped and the result is
                    // midnight of that day.
                    vTempDateTime = DateTime.Parse(DateTime.Parse(pDateTimeString).ToString(pDateFormat));
                }
                else
                {
                    // An empty string is accepted as valid and yields DateTime.MinValue, which
                    // btnSearch_Click treats as "not filled in".
                    vTempDateTime = DateTime.MinValue;
                }
            }
            catch (Exception ex)
            {
                pErrorMessage = ex.Message;
                return false;
            }

            pDateTime = vTempDateTime;
            return true;
        }
        #endregion

        /// <summary>
        /// Calls the report service with all sixteen filter arguments null and returns its DataSet;
        /// the error object passed in is not examined here.
        /// </summary>
        public DataSet GetAbsentPresentReport()
        {
            AccessError error = new AccessError();
            DataSet resultDS = ReportClass.GetReportAbsentPresentBySearchOptions(null, null, null,
                                                null, null, null, null, null, null, null, null, null, null, null, null, null, error);
            return resultDS;
        }

        /// <summary>
        /// Checks run in order and each failure shows and logs a message and returns before the
        /// report is touched: parse From, parse To, ordering, both filled, span.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            DateTime vFromDate = DateTime.MinValue;
            DateTime vToDate = DateTime.MinValue;
            string vErrMsg = "";

            if (!ValidateDateTimeString(txtFromDate.Text, "yyyy-MM-dd", ref vFromDate, ref vErrMsg))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "From Date Error: " + vErrMsg);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "From Date Error: " + vErrMsg);
                return;
            }
            if (!ValidateDateTimeString(txtToDate.Text, "yyyy-MM-dd", ref vToDate, ref vErrMsg))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "To Date Error: " + vErrMsg);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "To Date Error: " + vErrMsg);
                return;
            }

            // The MinValue conditions keep a blank field from being reported as an ordering error;
            // for example, From filled and To blank gives CompareTo > 0, but the blank is left for
            // the next check.
            if (vFromDate.CompareTo(vToDate) > 0 && !vFromDate.Equals(DateTime.MinValue) && !vToDate.Equals(DateTime.MinValue))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "From date cannot be greater than To date");
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "From date cannot be greater than To date");
                return;
            }

            // The second group alone already rejects whenever either date is MinValue, so any
            // blank field stops the search here.
            if ((vFromDate == DateTime.MinValue && vToDate == DateTime.MinValue) || (vFromDate == DateTime.MinValue || vToDate == DateTime.MinValue))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Both 'From date' and 'To date' must be filled in");
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Both 'From date' and 'To date' must be filled in");
                return;
            }

            // Both dates are midnight after validation, so TotalDays counts whole days: To exactly
            // 90 days after From passes, 91 days is rejected.
            if ((vToDate - vFromDate).TotalDays > 90)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Date duration should not be more than 3 months");
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Date duration should not be more than 3 months");
                return;
            }

            try
            {
                // The raw text box strings are passed, not the parsed dates; the third argument
                // false makes the parameters hidden in the viewer.
                ReportParameter[] param = new ReportParameter[2];

                param[0] = new ReportParameter("FromDate", txtFromDate.Text, false);
                param[1] = new ReportParameter("ToDate", txtToDate.Text, false);
                ReportViewerAbsentPresent.LocalReport.SetParameters(param);
                ReportViewerAbsentPresent.DataBind();
                ReportViewerAbsentPresent.LocalReport.Refresh();
                // Lets ReportViewerAbsentPresent_Load reopen the popup on later postbacks raised
                // by the viewer.
                ViewState["ShowAgain"] = 1;
            }
            catch (Exception ex)
            {
                // The message is kept only in a local, so an exception here shows nothing to the
                // user and the popup below still opens.
                String strErrMsg = ex.Message;
            }

            mdlReportPopup.Show();
        }

        /// <summary>
        /// A fresh error object is stored before the select so Selected reports this query's
        /// result; each empty control becomes a null parameter, meaning no filter for that field.
        /// </summary>
        protected void objDataSourceReportAbsentPresent_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
            
            if (ddlUserID.SelectedValue == "")
                e.InputParameters["pUserID"] = null;
            else
                e.InputParameters["pUserID"] = ddlUserID.SelectedValue;

            // The emptiness test is on the untrimmed text, so a value of only spaces is not null
            // but becomes an empty string after Trim.
            if (txtEmployeeNo.Text == "")
                e.InputParameters["pEmployeeNo"] = null;
            else
                e.InputParameters["pEmployeeNo"] = txtEmployeeNo.Text.Trim();

            if (txtFirstName.Text == "")
                e.InputParameters["pFirstName"] = null;
            else
                e.InputParameters["pFirstName"] = txtFirstName.Text.Trim();

            // The list values come from the service IDs or the empty "All" value, so
            // Convert.ToInt32 is reached only for non-empty values.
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

            // Parsed with the thread culture set in Page_Load; unlike the To date, any time part
            // is kept.
            if (txtFromDate.Text == "")
                e.InputParameters["pFromDate"] = null;
            else
                e.InputParameters["pFromDate"] = DateTime.Parse(txtFromDate.Text.Trim());

            if (txtToDate.Text == "")
            {
                e.InputParameters["pToDate"] = null;
            }
            else
            {
                DateTime vToDate = DateTime.MinValue;
                // The To date is cut to midnight and moved one day later, so the upper bound is
                // the start of the following day and covers the whole To day: a To date of day D
                // becomes D+1 at 00:00.
                vToDate = DateTime.Parse(DateTime.Parse(txtToDate.Text.Trim()).ToString("yyyy-MM-dd"));
                vToDate = vToDate.AddDays(1);
                e.InputParameters["pToDate"] = vToDate;
            }

            // Each checkbox maps unchecked to null and checked to 1; the same pattern repeats for
            // all seven weekdays.
            if (chkDayHoliday.Checked == false)
                e.InputParameters["pHolidaySelected"] = null;
            else
                e.InputParameters["pHolidaySelected"] = 1;

            if (chkDayMon.Checked == false)
                e.InputParameters["pMondaySelected"] = null;
            else
                e.InputParameters["pMondaySelected"] = 1;

            if (chkDayTue.Checked == false)
                e.InputParameters["pTuesdaySelected"] = null;
            else
                e.InputParameters["pTuesdaySelected"] = 1;

            if (chkDayWed.Checked == false)
                e.InputParameters["pWednesdaySelected"] = null;
            else
                e.InputParameters["pWednesdaySelected"] = 1;

            if (chkDayThu.Checked == false)
                e.InputParameters["pThursdaySelected"] = null;
            else
                e.InputParameters["pThursdaySelected"] = 1;

            if (chkDayFri.Checked == false)
                e.InputParameters["pFridaySelected"] = null;
            else
                e.InputParameters["pFridaySelected"] = 1;

            if (chkDaySat.Checked == false)
                e.InputParameters["pSaturdaySelected"] = null;
            else
                e.InputParameters["pSaturdaySelected"] = 1;

            if (chkDaySun.Checked == false)
                e.InputParameters["pSundaySelected"] = null;
            else
                e.InputParameters["pSundaySelected"] = 1;
        }

        /// <summary>
        /// Reads the _error instance that Selecting passed as pError, so it reflects the select
        /// that just ran.
        /// </summary>
        protected void objDataSourceReportAbsentPresent_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Calls Show again so the popup is open after the viewer's own refresh postback.
        /// </summary>
        protected void ReportViewerAbsentPresent_ReportRefresh(object sender, System.ComponentModel.CancelEventArgs e)
        {
            mdlReportPopup.Show();
        }

        /// <summary>
        /// Same as the refresh handler, so paging through the report keeps the popup open.
        /// </summary>
        protected void ReportViewerAbsentPresent_PageNavigation(object sender, PageNavigationEventArgs e)
        {
            mdlReportPopup.Show();
        }

        /// <summary>
        /// btnSearch_Click sets the flag to 1 and this page's code never clears it afterwards, so
        /// every later load of the viewer reopens the popup; any other stored value is reset to 0.
        /// </summary>
        protected void ReportViewerAbsentPresent_Load(object sender, EventArgs e)
        {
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
