/*
 * Builds a FILO report page: the user picks filters and a date range, and the results open in a
 * report viewer inside a modal popup. On the first request, Page_Load fills the filter dropdowns
 * and sets both dates to today. btnSearch_Click checks the dates: both must be filled in, From
 * must not be after To, and the span must be 90 days or less. It then rebinds the viewer and
 * records in ViewState that the popup is open. When the data source selects,
 * objDataSourceReportFILO_Selecting turns the controls into query parameters and stores a fresh
 * AccessError in a field, which objDataSourceReportFILO_Selected then checks.
 */
using System;
using System.Web.UI;
using System.Data;
using System.Collections.Generic;
using ObraTra.Account;
using ObraTra.BelsaNixAccessManager;
using AccessManagerCore;
using System.Globalization;
using System.Threading;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace ObraTra.DorleVan
{
    /// <summary>
    /// frmReport_FILO.aspx
    /// </summary>
    public partial class frmReport_FILO : System.Web.UI.Page
    {
        #region "SECTION: Attribects"

        /// <summary>
        /// Shared within one request between the Selecting handler, which replaces it with a new
        /// instance and hands it to the query, and the Selected handler, which reads the error the
        /// query left in it.
        /// </summary>
        private AccessError _error = new AccessError();

        #endregion

        #region "SECTION: Page Load"

        protected void Page_Load(object sender, EventArgs e)
        {
            ucMessageBox.Visible = false;

            // Runs on every request, before any postback handler, so DateTime.Parse and ToString
            // in the later handlers use en-US rules with a yyyy-MM-dd short date.
            CultureInfo _culture = new CultureInfo("en-US");
            _culture.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
            Thread.CurrentThread.CurrentCulture = _culture;
            Thread.CurrentThread.CurrentUICulture = _culture;

            CalendarExtenderFromDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
            CalendarExtenderFromDate.Format = "yyyy-MM-dd";

            CalendarExtenderToDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
            CalendarExtenderToDate.Format = "yyyy-MM-dd";


            // Runs only on the first request, because dropdown items come back from view state on
            // postbacks. LoadUserID and LoadDepartment append with Items.Add, so calling them
            // again would duplicate every entry.
            if (!IsPostBack)
            {
                LoadUserID();
                LoadDepartment();
                LoadGroupType();
                LoadEmployeeType();
                LoadShift();

                // Both dates start at today, so searching without changes covers a single day.
                CalendarExtenderFromDate.SelectedDate = DateTime.Now;
                CalendarExtenderToDate.SelectedDate = DateTime.Now;
               
                txtFromDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                txtToDate.Text = DateTime.Now.ToString("yyyy-MM-dd");

                
            }
        }

        #endregion

        #region "SECTION: Loading"

        /// <summary>
        /// If the lookup fails, the error is shown and logged and the list stays empty, without
        /// even the All entry. Otherwise each user becomes "ID - FirstName", with the ID as the
        /// value.
        /// </summary>
        private void LoadUserID()
        {
            AccessError _error = new AccessError();

            List<UserMap> _userList = UserClass.GetAllUser(_error);

            if (_error.NoErrorStatus == false)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadUserID(frmReport_FILO), " + _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadUserID(frmReport_FILO), " + _error.ErrorMessage);
            }
            else
            {
                System.Collections.Generic.List<UserMap>.Enumerator _myEnum = _userList.GetEnumerator();
                // Added first so it is the default choice. Its empty value is what the Selecting
                // handler turns into a null pUserID.
                ddlUserID.Items.Add(new ListItem("<-- All -->", ""));
                while (_myEnum.MoveNext())
                {
                    UserMap _user = _myEnum.Current;
                    ddlUserID.Items.Add(new ListItem(_user.UserID.ToString() + " - " + _user.FirstName, _user.UserID.ToString()));
                }
            }
        }

        /// <summary>
        /// Departments are requested sorted by DepartmentID ascending. As in LoadUserID, an error
        /// leaves the list empty, and the All entry is added only on success.
        /// </summary>
        private void LoadDepartment()
        {
            AccessError _error = new AccessError();

            List<DepartmentMap> _deptList = DepartmentClass.GetAllDepartment("DepartmentID", "asc", _error);

            if (_error.NoErrorStatus == false)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmReport_FILO), " + _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadDepartment(frmReport_FILO), " + _error.ErrorMessage);
            }
            else
            {
                System.Collections.Generic.List<DepartmentMap>.Enumerator _myEnum = _deptList.GetEnumerator();
                ddlDepartment.Items.Add(new ListItem("<-- All -->", ""));
                while (_myEnum.MoveNext())
                {
                    DepartmentMap _dept = _myEnum.Current;
                    ddlDepartment.Items.Add(new ListItem(_dept.DepartmentName, _dept.DepartmentID.ToString()));
                }
            }
        }

        /// <summary>
        /// Binds the first table of the returned DataSet. The All entry is not added here;
        /// ddlShift_DataBound inserts it after the bind.
        /// </summary>
        private void LoadShift()
        {
            AccessError _error = new AccessError();
            DataSet _temp = ShiftClass.GetAllShifts(_error);

            if (_error.NoErrorStatus == false)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadShift(frmReport_FILO), " + _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadShift(frmReport_FILO), " + _error.ErrorMessage);
            }
            else
            {
                ddlShift.DataSource = _temp.Tables[0].DefaultView;
                ddlShift.DataTextField = "Shift_Name";
                ddlShift.DataValueField = "Shift_ID";
                ddlShift.DataBind();

            }
        }

        /// <summary>
        /// Same pattern as LoadShift, using the Emp_Group text column and the EmpGroup_ID value
        /// column.
        /// </summary>
        private void LoadGroupType()
        {
            AccessError _error = new AccessError();
            DataSet _group = EmpGroupClass.GetAllEmpGroup(_error);

            if (_error.NoErrorStatus == false)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadGroupType(frmReport_FILO), " + _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadGroupType(frmReport_FILO), " + _error.ErrorMessage);
            }
            else
            {
                ddlGroupType.DataSource = _group.Tables[0].DefaultView;
                ddlGroupType.DataTextField = "Emp_Group";
                ddlGroupType.DataValueField = "EmpGroup_ID";
                ddlGroupType.DataBind();
            }
        } //end LoadGroupType()


        /// <summary>
        /// Same pattern as LoadShift, using the EmpTypeName text column and the EmpTypeID value
        /// column.
        /// </summary>
        private void LoadEmployeeType()
        {
            AccessError _error = new AccessError();
            DataSet _emptype = EmpTypeClass.GetAllEmpType(_error);

            if (_error.NoErrorStatus == false)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadEmployeeType(frmReport_FILO), " + _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadEmployeeType(frmReport_FILO), " + _error.ErrorMessage);
            }
            else
            {
                ddlEmpoyeeType.DataSource = _emptype.Tables[0].DefaultView;
                ddlEmpoyeeType.DataTextField = "EmpTypeName";
                ddlEmpoyeeType.DataValueField = "EmpTypeID";
                ddlEmpoyeeType.DataBind();
            }
        } //end LoadEmployeeType()

        #endregion

        #region "Shift"

        /// <summary>
        /// Inserted at index 0 after binding so that All sits above the bound shifts. Its empty
        /// value maps to a null pShiftID.
        /// </summary>
        protected void ddlShift_DataBound(object sender, EventArgs e)
        {
            ddlShift.Items.Insert(0, new ListItem("<-- All -->", ""));
        }

        #endregion

        #region "EmpType"


        protected void ddlEmpoyeeType_DataBound(object sender, EventArgs e)
        {
            ddlEmpoyeeType.Items.Insert(0, new ListItem("<-- All -->", ""));
        }

        #endregion

        #region "EmpGroup"

        protected void ddlGroupType_DataBound(object sender, EventArgs e)
        {
            ddlGroupType.Items.Insert(0, new ListItem("<-- All -->", ""));
        }

        #endregion

        #region "Date Validate"

        /// <summary>
        /// // example
        /// DateTime _fromDate = DateTime.MinValue;
        /// string _errorMsg = "";
        /// if (ValidateDateTimeString(txtFromDate.Text, "yyyy-MM-dd", ref _fromDate, ref _errorMsg)) {...}
        /// </summary>
        public bool ValidateDateTimeString(string pDateTimeString, string pDateFormat, ref DateTime pDateTime, ref string pErrorMessage)
        {
            try
            {
                // The input is parsed with the current culture, formatted with pDateFormat, and
                // parsed again. With "yyyy-MM-dd" this drops the time, so an input at 14:30 comes
                // back at midnight of the same day. An empty string gives MinValue and still
                // returns true; callers treat MinValue as "not filled in".
                if(!pDateTimeString.Equals(""))
                    pDateTime = DateTime.Parse(DateTime.Parse(pDateTimeString).ToString(pDateFormat));
                else
                    pDateTime = DateTime.MinValue;

                return true;
            }
            catch (Exception e)
            {
                // Set only on failure. A null input throws inside the try and also ends here,
                // returning false. pDateTime keeps whatever value it had before the call.
                pErrorMessage = e.Message;
                return false;
            }
        } //end ValidateDateTimeString()

        #endregion

        #region "SECTION: SearchButton"

        /// <summary>
        /// GetFILOReport()
        /// </summary>
        public DataSet GetFILOReport()
        {
            AccessError _error = new AccessError();
            // Calls the report query with all nine filter arguments null.
            return ReportClass.GetReportFILOBySearchOptions(null, null, null, null, null, null, null, null, null, _error);
        } //end GetFILOReport()


        /// <summary>
        /// btnSearch_Click()
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // A blank text box leaves its date at MinValue, which the checks below read as empty.
            DateTime _tempFromDate = DateTime.MinValue;
            DateTime _tempToDate = DateTime.MinValue;
            String _errormsg = "";

            // The From date is checked first; the first invalid date stops the search before any
            // report work.
            if (!ValidateDateTimeString(txtFromDate.Text, "yyyy-MM-dd", ref _tempFromDate, ref _errormsg))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "From Date Error: " + _errormsg);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "From Date Error: " + _errormsg);
                return;
            }
            if (!ValidateDateTimeString(txtToDate.Text, "yyyy-MM-dd", ref _tempToDate, ref _errormsg))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "To Date Error: " + _errormsg);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "To Date Error: " + _errormsg);
                return;
            }

            // Skipped when either date is MinValue; the next check reports those cases instead.
            if ((_tempFromDate.CompareTo(_tempToDate) > 0) && !_tempFromDate.Equals(DateTime.MinValue) && !_tempToDate.Equals(DateTime.MinValue))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "From date cannot be greater than To date");
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "From date cannot be greater than To date");
                return;
            }
            // Together the three clauses mean "at least one date is MinValue", so both dates are
            // required.
            if (((_tempFromDate == DateTime.MinValue && _tempToDate == DateTime.MinValue)) ||
                ((_tempFromDate == DateTime.MinValue && _tempToDate != DateTime.MinValue)) ||
                ((_tempFromDate != DateTime.MinValue && _tempToDate == DateTime.MinValue)))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Both 'From date' and 'To date' must be filled in");
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Both 'From date' and 'To date' must be filled in");
                return;
            }

            // Both dates are at midnight after validation, so the difference is a whole number of
            // days.
            TimeSpan _diff = _tempToDate - _tempFromDate;

            // Exactly 90 days passes and 91 fails. Because the query's end bound is moved one day
            // later, an accepted range reaches the end of the To day.
            if (_diff.TotalDays > 90) //--- Max 3 Months. ---
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Date duration should not be more than 3 months");
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Date duration should not be more than 3 months");
                return;
            } //end if


            // Rebinds the viewer and refreshes its local report so it reflects the current filters
            // before the popup opens.
            ReportViewerFILO.DataBind();
            ReportViewerFILO.LocalReport.Refresh();

            // Tells ReportViewerFILO_Load to reopen the popup when the viewer loads on later
            // postbacks.
            ViewState["ShowAgain"] = 1;
            mdlReportPopup.Show();

            return;
        }

        #endregion

        #region "SECTION: Report"

        /// <summary>
        /// When ShowAgain is "1", the popup is shown again. Any other stored value is reset to 0.
        /// With no value, nothing happens, so the popup does not appear before the first search.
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
                ViewState["ShowAgain"] = 0;
            }
        }

        /// <summary>
        /// Each empty dropdown value (the All entries) and each empty text box becomes null, and
        /// dropdown IDs other than the user ID are converted to int. The text checks compare
        /// untrimmed text but pass trimmed values, so a box holding only spaces sends an empty
        /// string, not null.
        /// </summary>
        protected void objDataSourceReportFILO_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
            if (ddlUserID.SelectedValue == "") e.InputParameters["pUserID"] = null;
            else e.InputParameters["pUserID"] = ddlUserID.SelectedValue;

            if (txtEmployeeNo.Text == "") e.InputParameters["pEmployeeNo"] = null;
            else e.InputParameters["pEmployeeNo"] = txtEmployeeNo.Text.Trim();

            if (txtFirstName.Text == "") e.InputParameters["pFirstName"] = null;
            else e.InputParameters["pFirstName"] = txtFirstName.Text.Trim();

            if (ddlDepartment.SelectedValue == "") e.InputParameters["pDepartmentID"] = null;
            else e.InputParameters["pDepartmentID"] = Convert.ToInt32(ddlDepartment.SelectedValue);

            if (ddlEmpoyeeType.SelectedValue == "") e.InputParameters["pEmpTypeID"] = null;
            else e.InputParameters["pEmpTypeID"] = Convert.ToInt32(ddlEmpoyeeType.SelectedValue);

            if (ddlGroupType.SelectedValue == "") e.InputParameters["pGroupTypeID"] = null;
            else e.InputParameters["pGroupTypeID"] = Convert.ToInt32(ddlGroupType.SelectedValue);

            if (ddlShift.SelectedValue == "") e.InputParameters["pShiftID"] = null;
            else e.InputParameters["pShiftID"] = Convert.ToInt32(ddlShift.SelectedValue);

            // Parsed with the yyyy-MM-dd culture set in Page_Load; any time part is kept.
            if (txtFromDate.Text == "") e.InputParameters["pFromDate"] = null;
            else e.InputParameters["pFromDate"] = DateTime.Parse(txtFromDate.Text.Trim());

            // The To date is cut to midnight and then moved one day later. For example, a To of
            // day 10 is sent as day 11 at 00:00, so records from anywhere in day 10 fall before
            // the bound.
            if (txtToDate.Text == "") e.InputParameters["pToDate"] = null; 
            else {
                DateTime _todate = DateTime.MinValue;
                _todate = DateTime.Parse(DateTime.Parse(txtToDate.Text.Trim()).ToString("yyyy-MM-dd"));
                _todate = _todate.AddDays(1);
                e.InputParameters["pToDate"] = _todate;
            }
        }


        /// <summary>
        /// Reads the AccessError that the Selecting handler passed to the query and reports any
        /// failure through the message box and the log.
        /// </summary>
        protected void objDataSourceReportFILO_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (_error.NoErrorStatus == false)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }
        }


        /// <summary>
        /// Reopens the popup when the viewer's own refresh posts back.
        /// </summary>
        protected void ReportViewerFILO_ReportRefresh(object sender, CancelEventArgs e)
        {
            mdlReportPopup.Show();
        }

        #endregion
    } //end Class
}
