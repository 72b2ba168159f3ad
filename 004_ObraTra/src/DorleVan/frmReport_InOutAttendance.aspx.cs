/*
 * Drives an in/out attendance report page. Every request forces an en-US culture with a yyyy-MM-dd
 * short date, so the calendar extenders, the text boxes and DateTime.Parse share one format. First
 * load fills the filter lists, each headed by an "<-- All -->" item with an empty value. Search
 * validates the date range, rebinds the ReportViewer and opens it in a modal popup. When the
 * ObjectDataSource selects, Selecting turns each filter into a parameter, empty becoming null, and
 * hands over a fresh AccessError that Selected inspects afterwards. A ViewState flag makes later
 * postbacks reopen the popup.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Threading;
using System.Globalization;
using System.Data;
using AccessManagerCore;
using ObraTra.Account;
using ObraTra.BelsaNixAccessManager;
using Microsoft.Reporting.WebForms;
using System.Drawing.Imaging;

namespace ObraTra.DorleVan
{
    public class frmReport_InOutAttendance : System.Web.UI.Page
    {
        protected MessageController ucMessageBox;
        protected System.Web.UI.WebControls.Label lblUserID;
        protected System.Web.UI.WebControls.DropDownList ddlUserID;
        protected System.Web.UI.WebControls.Label lblEmployeeNo;
        protected System.Web.UI.WebControls.TextBox txtEmployeeNo;
        protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected System.Web.UI.WebControls.Label lblFirstName;
        protected System.Web.UI.WebControls.TextBox txtFirstName;
        protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender3;
        protected System.Web.UI.WebControls.Label lblDepartment;
        protected System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected System.Web.UI.WebControls.Label lblEmployeeType;
        protected System.Web.UI.WebControls.DropDownList ddlEmpoyeeType;
        protected System.Web.UI.WebControls.Label lblGroupType;
        protected System.Web.UI.WebControls.DropDownList ddlGroupType;
        protected System.Web.UI.WebControls.Label lblFromDate;
        protected System.Web.UI.WebControls.TextBox txtFromDate;
        protected AjaxControlToolkit.CalendarExtender CalendarExtenderFromDate;
        protected System.Web.UI.WebControls.Label lblToDate;
        protected System.Web.UI.WebControls.TextBox txtToDate;
        protected AjaxControlToolkit.CalendarExtender CalendarExtenderToDate;
        protected System.Web.UI.WebControls.Button btnSearch;
        protected System.Web.UI.WebControls.Button btnReportShowPopup;
        protected AjaxControlToolkit.ModalPopupExtender mdlReportPopup;
        protected System.Web.UI.WebControls.Panel pnlReportPopup;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected System.Web.UI.WebControls.Label lblReportPopupHeader;
        protected Microsoft.Reporting.WebForms.ReportViewer ReportViewerInOutAttendance;
        protected System.Web.UI.WebControls.ObjectDataSource objDataSourceReportInOutAttendance;
        protected System.Web.UI.WebControls.Button btnReportPopupClose;

        /// <summary>
        /// Replaced on every select by the Selecting handler and read by the Selected handler, so
        /// it only carries the error of the latest query.
        /// </summary>
        private AccessError _error = new AccessError();
        protected void Page_Load(object sender, EventArgs e)
        {
            ucMessageBox.Visible = false;
            // Thread culture is set per request, so this runs every time. A ShortDatePattern of
            // yyyy-MM-dd keeps DateTime.Parse and ToString in the same form as the calendar
            // extenders.
            CultureInfo usCulture = new CultureInfo("en-US");
            usCulture.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
            Thread.CurrentThread.CurrentCulture = usCulture;
            Thread.CurrentThread.CurrentUICulture = usCulture;

            CalendarExtenderFromDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
            CalendarExtenderFromDate.Format = "yyyy-MM-dd";
            CalendarExtenderToDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
            CalendarExtenderToDate.Format = "yyyy-MM-dd";

            // Lists and default dates are filled only on first load. On postbacks the controls
            // keep their items and values through view state, and refilling would duplicate the
            // manually added entries.
            if (!IsPostBack)
            {
                LoadUserID();
                LoadDepartment();
                LoadGroupType();
                LoadEmployeeType();
                
                CalendarExtenderFromDate.SelectedDate = DateTime.Now;
                CalendarExtenderToDate.SelectedDate = DateTime.Now;
                // Both dates start as today, so an untouched search covers a single day.
                txtFromDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                txtToDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// Load User ID to drop down list
        /// </summary>
        private void LoadUserID()
        {
            AccessError error = new AccessError();
            List<UserMap> userList = UserClass.GetAllUser(error);
            // On error the list stays empty, without even the All entry, and the method returns
            // after showing and logging the message.
            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadUserID(frmReport_InOutAttendance), " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadUserID(frmReport_InOutAttendance), " + error.ErrorMessage);
                return;
            }
            else
            {
                List<UserMap>.Enumerator enUser = userList.GetEnumerator();
                // The empty value marks no filter; the Selecting handler maps it to null.
                ddlUserID.Items.Add(new ListItem("<-- All -->", ""));
                while (enUser.MoveNext())
                {
                    UserMap user = enUser.Current;
                    // The text shows the ID, a dash and the first name, while the value is the ID
                    // alone, which the Selecting handler passes as pUserID.
                    ddlUserID.Items.Add(new ListItem(user.UserID.ToString() + " - " + user.FirstName, user.UserID.ToString()));
                }
            }
        }

        /// <summary>
        /// Load Department to drop down list
        /// </summary>
        private void LoadDepartment()
        {
            AccessError error = new AccessError();
            // Departments are listed by DepartmentID in ascending order, and each item's value is
            // the ID that later becomes pDepartmentID.
            List<DepartmentMap> depList = DepartmentClass.GetAllDepartment("DepartmentID", "asc", error);
            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmReport_InOutAttendance), " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadDepartment(frmReport_InOutAttendance), " + error.ErrorMessage);
                return;
            }
            else
            {
                List<DepartmentMap>.Enumerator enDep = depList.GetEnumerator();
                ddlDepartment.Items.Add(new ListItem("<-- All -->", ""));
                while (enDep.MoveNext())
                {
                    DepartmentMap department = enDep.Current;
                    ddlDepartment.Items.Add(new ListItem(department.DepartmentName, department.DepartmentID.ToString()));
                }
            }
        }

        /// <summary>
        /// Load Group Type to drop down list
        /// </summary>
        private void LoadGroupType()
        {
            AccessError error = new AccessError();
            DataSet ds = EmpGroupClass.GetAllEmpGroup(error);
            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadGroupType(frmReport_InOutAttendance), " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadGroupType(frmReport_InOutAttendance), " + error.ErrorMessage);
                return;
            }
            else
            {
                // Binding fills the list from Emp_Group and EmpGroup_ID; the All entry is added by
                // ddlGroupType_DataBound after binding, so it ends up first.
                ddlGroupType.DataSource = ds.Tables[0].DefaultView;
                ddlGroupType.DataTextField = "Emp_Group";
                ddlGroupType.DataValueField = "EmpGroup_ID";
                ddlGroupType.DataBind();
            }
        }

        /// <summary>
        /// Load Employee Type to drop down list
        /// </summary>
        private void LoadEmployeeType()
        {
            AccessError error = new AccessError();
            DataSet ds = EmpTypeClass.GetAllEmpType(error);
            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadEmployeeType(frmReport_InOutAttendance), " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadEmployeeType(frmReport_InOutAttendance), " + error.ErrorMessage);
                return;
            }
            else
            {
                // Same pattern as the group list: text from EmpTypeName, value from EmpTypeID,
                // with ddlEmpoyeeType_DataBound inserting the All entry after binding.
                ddlEmpoyeeType.DataSource = ds.Tables[0].DefaultView;
                ddlEmpoyeeType.DataTextField = "EmpTypeName";
                ddlEmpoyeeType.DataValueField = "EmpTypeID";
                ddlEmpoyeeType.DataBind();
            }
        }

        /// <summary>
        /// Insert "<-- All -->" at the first position of the drop down list
        /// </summary>
        protected void ddlEmpoyeeType_DataBound(object sender, EventArgs e)
        {
            // Create "<--All-->" item at the first index of the list
            ddlEmpoyeeType.Items.Insert(0, new ListItem("<-- All -->", ""));
        }

        /// <summary>
        /// Insert "<-- All -->" at the first position of the drop down list
        /// </summary>
        protected void ddlGroupType_DataBound(object sender, EventArgs e)
        {
            // Create "<--All-->" item at the first index of the list
            ddlGroupType.Items.Insert(0, new ListItem("<-- All -->", ""));
        }

        /// <summary>
        ///  It validates the datetime
        /// </summary>
        /// <param name="pDateTimeString"> datetime string to validate</param>
        /// <param name="pDateTime"> (out) value to to store the datetime </param>
        /// <param name="pErrorMessage"> (out) Error message to return if validation fails</param>
        /// <returns>true if validation succeeds, false if not</returns>
        public bool ValidateDateTimeString(string pDateTimeString, string pDateFormat, ref DateTime pDateTime, ref string pErrorMessage)
        {
            try
            {
                // An empty string counts as no date and yields DateTime.MinValue, which
                // btnSearch_Click treats as missing. Other text is parsed, formatted with
                // pDateFormat and parsed again. With yyyy-MM-dd any time of day is dropped, so a
                // value at 14:30 comes back at 00:00.
                if (!pDateTimeString.Equals(""))
                    pDateTime = DateTime.Parse(DateTime.Parse(pDateTimeString).ToString(pDateFormat));
                else
                    pDateTime = DateTime.MinValue;
                return true;
            }
            catch (Exception ex)
            {
                // Any parse failure, or a null input, ends here with the exception text; pDateTime
                // keeps its previous value.
                pErrorMessage = ex.Message;
            }

            return false;
        }

        public DataSet GetInOutAttendanceReport()
        {
            AccessError error = new AccessError();
            // Queries with all eight filters passed as null.
            return ReportClass.GetReportInOutAttendanceBySearchOptions(null, null, null, null, null, null, null, null, error);
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            DateTime FromDate = DateTime.MinValue;
            DateTime ToDate = DateTime.MinValue;
            string errorMsg = "";

            // Each failure shows and logs its message and returns at once, so errorMsg holds at
            // most one message.
            if(!ValidateDateTimeString(txtFromDate.Text, "yyyy-MM-dd", ref FromDate, ref errorMsg))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "From Date Error: " + errorMsg);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "From Date Error: " + errorMsg);
                return;
            }

            if(!ValidateDateTimeString(txtToDate.Text, "yyyy-MM-dd", ref ToDate, ref errorMsg))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "To Date Error: " + errorMsg);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "To Date Error: " + errorMsg);
                return;
            }
            // From after To is rejected only when both dates are present; a missing date is caught
            // by the next check.
            if (FromDate.CompareTo(ToDate) > 0 && !FromDate.Equals(DateTime.MinValue) && !ToDate.Equals(DateTime.MinValue))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "From date cannot be greater than To date");
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "From date cannot be greater than To date");
                return;
            }

            // Either date left empty is rejected, so both bounds are required.
            if ((FromDate == DateTime.MinValue && ToDate == DateTime.MinValue) || (FromDate == DateTime.MinValue || ToDate == DateTime.MinValue))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Both 'From date' and 'To date' must be filled in");
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Both 'From date' and 'To date' must be filled in");
                return;
            }

            // Both dates sit at midnight, so TotalDays is a whole number: From plus 90 days
            // passes, From plus 91 days is refused.
            if((ToDate - FromDate).TotalDays > 90)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Date duration should not be more than 3 months");
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Date duration should not be more than 3 months");
                return;
            }

            // Rebinds and refreshes the local report with the current filters. ShowAgain = 1 makes
            // ReportViewerInOutAttendance_Load reopen the popup on later postbacks.
            ReportViewerInOutAttendance.DataBind();
            ReportViewerInOutAttendance.LocalReport.Refresh();
            ViewState["ShowAgain"] = 1;
            mdlReportPopup.Show();
        }

        protected void objDataSourceReportInOutAttendance_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            // A new AccessError per select keeps Selected from seeing an error left over from an
            // earlier query; it is passed in as pError.
            _error = new AccessError();
            e.InputParameters["pError"] = _error;

            // Every filter follows one rule: an empty list value or text box becomes null,
            // otherwise the value is passed on. Department, type and group IDs are converted to
            // int. Text boxes are tested before trimming, so whitespace-only input is passed as an
            // empty string rather than null.
            if (ddlUserID.SelectedValue == "")
                e.InputParameters["pUserID"] = null;
            else
                e.InputParameters["pUserID"] = ddlUserID.SelectedValue;

            if (txtEmployeeNo.Text == "")
                e.InputParameters["pEmployeeNo"] = null;
            else
                e.InputParameters["pEmployeeNo"] = txtEmployeeNo.Text.Trim();

            if (txtFirstName.Text == "")
                e.InputParameters["pFirstName"] = null;
            else
                e.InputParameters["pFirstName"] = txtFirstName.Text.Trim();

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


            // The From date is passed as parsed from the yyyy-MM-dd text, which is midnight at the
            // start of that day.
            if (txtFromDate.Text == "")
            {
                e.InputParameters["pFromDate"] = null;
            }
            else
            {
                e.InputParameters["pFromDate"] = DateTime.Parse(txtFromDate.Text.Trim());
            }

            if (txtToDate.Text == "")
            {
                e.InputParameters["pToDate"] = null;
            }
            else
            {
                // The To date is cut to its day and moved one day ahead, so the bound becomes
                // midnight at the start of the following day. Records later on the chosen day
                // therefore fall before the bound instead of after a same-day midnight.
                DateTime time = DateTime.MinValue;
                time = DateTime.Parse(DateTime.Parse(txtToDate.Text.Trim()).ToString("yyyy-MM-dd"));
                time = time.AddDays(1);
                e.InputParameters["pToDate"] = time;
            }

        }

        protected void objDataSourceReportInOutAttendance_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // Reads the error object handed over in Selecting after the query has run, then shows
            // and logs its message.
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Reopens the modal popup on the postback that a report refresh causes, so the report
        /// stays visible.
        /// </summary>
        protected void ReportViewerInOutAttendance_ReportRefresh(object sender, System.ComponentModel.CancelEventArgs e)
        {
            mdlReportPopup.Show();
        }

        protected void ReportViewerInOutAttendance_Load(object sender, EventArgs e)
        {
            // Once btnSearch_Click has set ShowAgain to 1, every later postback that loads the
            // viewer reopens the popup. The flag lives in view state, so it survives postbacks but
            // not a fresh GET.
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
    }
}
