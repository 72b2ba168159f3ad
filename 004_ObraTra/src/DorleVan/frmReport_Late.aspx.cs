/*
 * Runs a Web Forms page that gathers filter values for a late-arrival report and shows the
 * rendered report in a modal popup. On first load it fills the user, department, group, employee
 * type and shift lists and sets both date boxes to today. Every request forces en-US culture with
 * a yyyy-MM-dd short date pattern, which the date parsing further down relies on. The search
 * button checks the date range, rebinds the ReportViewer and opens the popup. The
 * ObjectDataSource's Selecting handler then turns the current control values into query parameters
 * and shares an AccessError with the Selected handler, and a ViewState flag reopens the popup on
 * later postbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using AccessManagerCore;
using ObraTra.Account;
using ObraTra.BelsaNixAccessManager;

namespace ObraTra.DorleVan
{
    public class frmReport_Late : System.Web.UI.Page
    {
        protected MessageController ucMessageBox;
        protected Label lblUserID;
        protected DropDownList ddlUserID;
        protected Label lblEmployeeNo;
        protected TextBox txtEmployeeNo;
        protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected Label lblFirstName;
        protected TextBox txtFirstName;
        protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender3;
        protected Label lblDepartment;
        protected DropDownList ddlDepartment;
        protected Label lblEmployeeType;
        protected DropDownList ddlEmpoyeeType;
        protected Label lblGroupType;
        protected DropDownList ddlGroupType;
        protected Label lblShift;
        protected DropDownList ddlShift;
        protected Label lblFromDate;
        protected TextBox txtFromDate;
        protected AjaxControlToolkit.CalendarExtender CalendarExtenderFromDate;
        protected Label lblToDate;
        protected TextBox txtToDate;
        protected AjaxControlToolkit.CalendarExtender CalendarExtenderToDate;
        protected Button btnSearch;
        protected Button btnReportShowPopup;
        protected AjaxControlToolkit.ModalPopupExtender mdlReportPopup;
        protected Panel pnlReportPopup;
        protected UpdatePanel UpdatePanel1;
        protected Label lblReportPopupHeader;
        protected Microsoft.Reporting.WebForms.ReportViewer ReportViewerLate;
        protected ObjectDataSource objDataSourceReportLate;
        protected Button btnReportPopupClose;

        /// <summary>
        /// Replaced in Selecting and handed to the data source as pError, then read back in
        /// Selected; this field is the only link between the two handlers for reporting query
        /// failures.
        /// </summary>
        AccessError _error = new AccessError();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden at the start of each request so a message from an earlier postback does not
            // linger; any Show call later in this request decides whether it appears.
            ucMessageBox.Visible = false;

            // Set on every request before any parsing, because DateTime.Parse in btnSearch_Click,
            // ValidateDateTimeString and the Selecting handler all use the thread culture to read
            // the yyyy-MM-dd text in the date boxes.
            System.Globalization.CultureInfo cInfo = new System.Globalization.CultureInfo("en-US");
            cInfo.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd"; 
            System.Threading.Thread.CurrentThread.CurrentCulture = cInfo;
            System.Threading.Thread.CurrentThread.CurrentUICulture = cInfo;

            // The calendar output format matches the yyyy-MM-dd text that the parsing code
            // expects.
            CalendarExtenderFromDate.FirstDayOfWeek = FirstDayOfWeek.Monday;
            CalendarExtenderFromDate.Format = "yyyy-MM-dd";
            CalendarExtenderToDate.FirstDayOfWeek = FirstDayOfWeek.Monday;
            CalendarExtenderToDate.Format = "yyyy-MM-dd";
            // Only on the first request: LoadUserID and LoadDepartment append items, so running
            // them again on a postback would add a second copy of each entry.
            if (!IsPostBack)
            {
                LoadUserID();
                LoadDepartment();                
                LoadGroupType();
                LoadEmployeeType();
                LoadShift();
              
                // Calendar and text box are both set, so a search without edits covers today
                // alone.
                CalendarExtenderFromDate.SelectedDate = DateTime.Now;
                CalendarExtenderToDate.SelectedDate = DateTime.Now;
                txtFromDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                txtToDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
            }            
        }

        private void LoadUserID()
        {
            AccessError err = new AccessError();

            List<UserMap> userList = UserClass.GetAllUser(err);

            // On failure the message is shown and logged, and the list is left with no entries at
            // all, not even the All entry.
            if (!(err.NoErrorStatus))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadUserID(frmReport_Late), " + err.ErrorMessage);
                AppLogClass.WriteLog("Report", Account.LogLevel.ERROR, "LoadUserID(frmReport_Late), " + err.ErrorMessage);
                return;
            }
            else
            {
                IEnumerator<UserMap> empEnumerator = userList.GetEnumerator();
                // The empty value marks All; the Selecting handler turns an empty selection into a
                // null parameter.
                ddlUserID.Items.Add(new ListItem("<-- All -->", ""));
                while (empEnumerator.MoveNext())
                {
                    UserMap user = empEnumerator.Current;
                    // The text shows the ID and first name, and the value carries only the ID.
                    ddlUserID.Items.Add(new ListItem(user.UserID.ToString() + " - " + user.FirstName, user.UserID.ToString()));
                }                
            }
        }

        private void LoadDepartment()
        {
            AccessError err = new AccessError();

            // Sorted by DepartmentID ascending, so the list order follows IDs, not names.
            List<DepartmentMap> deptList = DepartmentClass.GetAllDepartment("DepartmentID", "asc", err);
            if (!(err.NoErrorStatus))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmReport_Late), " + err.ErrorMessage);
                AppLogClass.WriteLog("Report", Account.LogLevel.ERROR, "LoadDepartment(frmReport_Late), " + err.ErrorMessage);
                return;
            }
            else
            {
                IEnumerator<DepartmentMap> deptEnumerator = deptList.GetEnumerator();
                ddlDepartment.Items.Add(new ListItem("<-- All -->", ""));
                while (deptEnumerator.MoveNext())
                {
                    DepartmentMap dept = deptEnumerator.Current;
                    ddlDepartment.Items.Add(new ListItem(dept.DepartmentName, dept.DepartmentID.ToString()));
                }                
            }
        }

        private void LoadGroupType()
        {
            AccessError err = new AccessError();
            DataSet dsEmpGroup = EmpGroupClass.GetAllEmpGroup(err);

            if (!(err.NoErrorStatus))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadGroupType(frmReport_Late), " + err.ErrorMessage);
                AppLogClass.WriteLog("Report", Account.LogLevel.ERROR, "LoadGroupType(frmReport_Late), " + err.ErrorMessage);
                return;
            }
            else
            {
                // No All entry is added here, because ddlGroupType_DataBound inserts it after
                // DataBind replaces the items.
                ddlGroupType.DataSource = dsEmpGroup.Tables[0].DefaultView;
                ddlGroupType.DataTextField = "Emp_Group";
                ddlGroupType.DataValueField = "EmpGroup_ID";
                ddlGroupType.DataBind();
            }
        }

        private void LoadShift()
        {
            AccessError err = new AccessError();
            DataSet dsShift = ShiftClass.GetAllShifts(err);

            if (!(err.NoErrorStatus))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadShift(frmReport_Late), " + err.ErrorMessage);
                AppLogClass.WriteLog("Report", Account.LogLevel.ERROR, "LoadShift(frmReport_Late), " + err.ErrorMessage);
                return;
            }
            else
            {
                ddlShift.DataSource = dsShift.Tables[0].DefaultView;
                ddlShift.DataTextField = "Shift_Name";
                ddlShift.DataValueField = "Shift_ID";
                ddlShift.DataBind();
            }
        }

        private void LoadEmployeeType()
        {
            AccessError err = new AccessError();
            DataSet dsEmpType = EmpTypeClass.GetAllEmpType(err);

            if (!(err.NoErrorStatus))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadEmployeeType(frmReport_Late), " + err.ErrorMessage);
                AppLogClass.WriteLog("Report", Account.LogLevel.ERROR, "LoadEmployeeType(frmReport_Late), " + err.ErrorMessage);
                return;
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
        /// Runs after DataBind has rebuilt the items. Inserting at index 0 makes All the first
        /// entry, with an empty value that the Selecting handler sends as null.
        /// </summary>
        protected void ddlShift_DataBound(object sender, EventArgs e)
        {
            ddlShift.Items.Insert(0, new ListItem("<-- All -->", ""));
        }

        protected void ddlEmpoyeeType_DataBound(object sender, EventArgs e)
        {
            ddlEmpoyeeType.Items.Insert(0, new ListItem("<-- All -->", ""));
        }

        protected void ddlGroupType_DataBound(object sender, EventArgs e)
        {
            ddlGroupType.Items.Insert(0, new ListItem("<-- All -->", ""));
        }

        /// <summary>
        /// Returns true with DateTime.MinValue for an empty string, which btnSearch_Click treats as
        /// not filled in. On any exception, including a null input throwing inside the try, it
        /// returns false with the exception message and leaves pDateTime unchanged.
        /// </summary>
        public bool ValidateDateTimeString(string pDateTimeString, string pDateFormat, ref DateTime pDateTime, ref string pErrorMessage)
        {
            DateTime dtFormattedDateTime;

            try
            {
                if (!pDateTimeString.Equals(""))
                {
                    // Parses the text, formats it with pDateFormat and parses again. With
                    // yyyy-MM-dd this drops the time of day, so a value with a time part comes
                    // back at midnight of that day.
                    dtFormattedDateTime = DateTime.Parse(DateTime.Parse(pDateTimeString).ToString(pDateFormat));
                }
                else
                {
                    dtFormattedDateTime = DateTime.MinValue;
                }
            }
            catch (Exception ex)
            {
                pErrorMessage = ex.Message;
                return false;
            }
            pDateTime = dtFormattedDateTime;
            return true;
        }

        #region ObjectDatasource

        /// <summary>
        /// Parses both dates first, then checks order, presence and span in that sequence. Only if
        /// every check passes does it rebind the viewer and open the popup; each failure shows a
        /// message, logs it and returns.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            DateTime FromDate = DateTime.MinValue;
            DateTime ToDate = DateTime.MinValue;

            DateTime dtFromDate = DateTime.MinValue;
            string errorMsg="";
            if (ValidateDateTimeString(txtFromDate.Text, "yyyy-MM-dd", ref dtFromDate, ref errorMsg))
            {
                FromDate = dtFromDate;
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "From Date Error: " + errorMsg);
                AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, "From Date Error: " + errorMsg);
                return;
            }

            DateTime dtToDate = DateTime.MinValue;
            if (ValidateDateTimeString(txtToDate.Text, "yyyy-MM-dd", ref dtToDate, ref errorMsg))
            {
                ToDate = dtToDate;
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "To Date Error: " + errorMsg);
                AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, "To Date Error: " + errorMsg);
                return;
            }

            // The order check applies only when both dates are set, since an empty date is
            // MinValue and would always compare lower.
            if (FromDate.CompareTo(ToDate) > 0 && !FromDate.Equals(DateTime.MinValue) && !ToDate.Equals(DateTime.MinValue))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "From date cannot be greater than To date");
                AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, "From date cannot be greater than To date");
                return;
            }
            else if ((FromDate == DateTime.MinValue && ToDate == DateTime.MinValue) ||
                (FromDate == DateTime.MinValue || ToDate == DateTime.MinValue))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Both 'From date' and 'To date' must be filled in");
                AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, "Both 'From date' and 'To date' must be filled in");
                return;
            }
            else if (((ToDate - FromDate).TotalDays) > 90) 
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Date duration should not be more than 3 months");
                AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, "Date duration should not be more than 3 months");
                return;
            }
            
            // DataBind and Refresh make the viewer query again, so the Selecting handler reads the
            // filter values that are in the controls now.
            ReportViewerLate.DataBind();
            ReportViewerLate.LocalReport.Refresh();

            // Read by ReportViewerLate_Load so the popup opens again on later postbacks, which
            // would otherwise close it.
            ViewState["ShowAgain"] = 1;
            mdlReportPopup.Show();
        }

        /// <summary>
        /// Passes null for every filter and does not read the page's controls or check err before
        /// returning the DataSet.
        /// </summary>
        public DataSet GetLateReport()
        {
            AccessError err = new AccessError();

            DataSet ds = ReportClass.GetReportLateBySearchOptions(
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    err);

            return ds;
        }

        /// <summary>
        /// Builds the query parameters from the controls. Empty selections and empty text become
        /// null, and the list values are converted to int because the lists hold numeric IDs,
        /// except the user ID, which is passed as a string.
        /// </summary>
        protected void objDataSourceReportLate_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            _error = new AccessError();
            e.InputParameters["pError"] = _error;

            e.InputParameters["pUserID"] = ddlUserID.SelectedValue == "" ? null : ddlUserID.SelectedValue;
            // The test runs before Trim, so a box holding only spaces is sent as an empty string,
            // not null.
            e.InputParameters["pEmployeeNo"] = txtEmployeeNo.Text == "" ? null : txtEmployeeNo.Text.Trim();
            e.InputParameters["pFirstName"] = txtFirstName.Text == "" ? null : txtFirstName.Text.Trim();
            e.InputParameters["pDepartmentID"] = ddlDepartment.SelectedValue == "" ? null : (int?)Convert.ToInt32(ddlDepartment.SelectedValue);
            e.InputParameters["pEmpTypeID"] = ddlEmpoyeeType.SelectedValue == "" ? null : (int?)Convert.ToInt32(ddlEmpoyeeType.SelectedValue);
            e.InputParameters["pGroupTypeID"] = ddlGroupType.SelectedValue == "" ? null : (int?)Convert.ToInt32(ddlGroupType.SelectedValue);
            e.InputParameters["pShiftID"] = ddlShift.SelectedValue == "" ? null : (int?)Convert.ToInt32(ddlShift.SelectedValue);
            // Parsed with the culture set in Page_Load; unlike pToDate, any time part in the text
            // is kept.
            e.InputParameters["pFromDate"] = txtFromDate.Text == "" ? null : (DateTime?)DateTime.Parse(txtFromDate.Text.Trim());

            // pToDate is set last, so the early return skips no other parameter.
            if (txtToDate.Text == "")
            {
                e.InputParameters["pToDate"] = null;
                return;
            }

            // Include the whole of the last day in the range
            DateTime toDate = DateTime.Parse(DateTime.Parse(txtToDate.Text.Trim()).ToString("yyyy-MM-dd"));
            // The value is midnight of the chosen day, so adding one day puts the bound at
            // midnight of the next day and every time on the chosen day falls before it.
            toDate = toDate.AddDays(1);
            e.InputParameters["pToDate"] = toDate;
        }

        /// <summary>
        /// Runs after the query and reads the AccessError handed over as pError in Selecting, so a
        /// failure inside the query is shown and logged here.
        /// </summary>
        protected void objDataSourceReportLate_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!(_error.NoErrorStatus))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", Account.LogLevel.ERROR, _error.ErrorMessage);
                return;
            }
        }

        /// <summary>
        /// A refresh from the viewer causes a postback, and showing the popup again keeps it open
        /// afterwards.
        /// </summary>
        protected void ReportViewerLate_ReportRefresh(object sender, System.ComponentModel.CancelEventArgs e)
        {
            mdlReportPopup.Show();
        }

        /// <summary>
        /// Only the value 1 reopens the popup, and any other stored value is reset to 0. Once
        /// btnSearch_Click stores 1, the popup reopens on every later postback that loads the
        /// viewer.
        /// </summary>
        protected void ReportViewerLate_Load(object sender, EventArgs e)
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
        #endregion
    }
}
