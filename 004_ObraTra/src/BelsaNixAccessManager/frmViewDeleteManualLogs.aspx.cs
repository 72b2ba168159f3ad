/*
 * Serves a page that searches event logs recorded with the "MNL" access method and deletes the
 * rows the user ticks. Page_Load fixes the request culture and, on first load only, fills the
 * period, department, terminal and event lists. A search validates any typed dates and then
 * rebinds gvLog; objDataSourceLog_Selecting turns the filter controls and a sort string kept in
 * Session into select parameters. gvLog_Sorting writes that same Session value before rebinding.
 * Render runs the finished HTML through Localize, which swaps each Localize(...) token for the
 * delete confirmation text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Globalization;
using System.Reflection;

using AccessManagerCore;
using ObraTra.Account;
using ObraTra.BelsaNixAccessWSDL;



namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmViewDeleteManualLogs : System.Web.UI.Page
    {
        /// <summary>
        /// Replaced with a fresh instance each time the Selecting handler runs, and that instance
        /// is passed to the select method as pError.
        /// </summary>
        private AccessError _error = new AccessError();
        /// <summary>
        /// Text that Localize puts in place of every Localize(...) token in the rendered page.
        /// </summary>
        string msg = "Are you sure you want to delete ?";
        private string msgDateCheck;
        private string msgEmptyDate;
        private string msgNoLog;
        private string msgWriteLogSuccess;


        /// <summary>
        /// Runs on every request, postbacks included, so the culture and calendar settings below
        /// are applied each time. The lists are filled only on the first load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden at the start of every request, so a message shows only if a handler calls
            // Show during this request.
            ucMessageBox.Visible = false;

            // ****
            //  Format Date time
            // ****

            CultureInfo culture = new CultureInfo("en-US");
            // Gives this request the yyyy-MM-dd short date pattern. The DateTime.Parse and
            // ToString calls in this page then read and write dates in the same format as the
            // calendar pop-ups.
            culture.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;

            CalendarExtenderStartDate.FirstDayOfWeek = FirstDayOfWeek.Monday;
            CalendarExtenderEndDate.FirstDayOfWeek = FirstDayOfWeek.Monday;

            CalendarExtenderStartDate.Format = "yyyy-MM-dd";
            CalendarExtenderEndDate.Format = "yyyy-MM-dd";

            // View state restores the list items on postback, so adding them again here would
            // duplicate every entry.
            if (!IsPostBack)
            {
                CalendarExtenderStartDate.SelectedDate = DateTime.Now;
                CalendarExtenderEndDate.SelectedDate = DateTime.Now;

                txtStartDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                txtEndDate.Text = DateTime.Now.ToString("yyyy-MM-dd");

                LoadPeriod();
                LoadDepartment();
                LoadTerminal();
                LoadTriggers();

                // The grid and the remove button stay hidden until the first search.
                gvLog.Visible = false;
                btnRemove.Visible = false;
            }
        }

        /// <summary>
        /// Typed dates are checked only when no period is chosen, because a chosen period ignores
        /// the text boxes. The grid is rebound even when no dates are typed.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // display gridview log
            gvLog.Visible = true;

            // check date
            if (ddlPeriod.SelectedValue == "")
            {
                // DateTime.MinValue stands for an empty box, because ValidateDateTimeString
                // returns it for empty text.
                DateTime _dateTemp1 = DateTime.MinValue;
                DateTime _dateTemp2 = DateTime.MinValue;
                string _errorMessage = "";

                // On a parse failure the method returns before the grid is rebound, so the
                // previous results stay on screen.
                if (!ValidateDateTimeString(txtStartDate.Text, "yyyy-MM-dd", ref _dateTemp1, ref _errorMessage))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, String.Format("Start Date Error: {0}", _errorMessage));
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, String.Format("Start Date Error: {0}", _errorMessage));
                    return;
                }
                if (!ValidateDateTimeString(txtEndDate.Text, "yyyy-MM-dd", ref _dateTemp2, ref _errorMessage))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, String.Format("End Date Error: {0}", _errorMessage));
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, String.Format("End Date Error: {0}", _errorMessage));
                    return;
                }
               
                // A reversed range is rejected only when both dates are filled in. The MinValue
                // checks stop an empty box from being compared as a real date.
                if ((_dateTemp1.CompareTo(_dateTemp2) > 0) && (!_dateTemp1.Equals(DateTime.MinValue)) && (!_dateTemp2.Equals(DateTime.MinValue)))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgDateCheck);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgDateCheck);
                    return;
                }
                // Rejects a half-filled range: exactly one box empty and the other set. Both empty
                // is allowed and means no date filter.
                if ((!_dateTemp1.Equals(DateTime.MinValue)) || (!_dateTemp2.Equals(DateTime.MinValue)))
                {
                    if ((_dateTemp1.Equals(DateTime.MinValue)) || (_dateTemp2.Equals(DateTime.MinValue)))
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, msgEmptyDate);
                        AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgEmptyDate);
                        return;
                    }
                }
            }

            // rebind gridivew
            gvLog.DataBind();

            // The remove button is shown only when the new binding produced rows.
            if (gvLog.Rows.Count > 0)
            {
                btnRemove.Visible = true;
            }

            // check gridview count
            if (gvLog.Rows.Count < 1)
            {
                ucMessageBox.Show(MessageController.MessageType.Warning, "No event log.");
                AppLogClass.WriteLog("AccessManager", LogLevel.INFO, "No event log.");
            }


        }

        /// <summary>
        /// Reads a property by name through reflection and returns it as text. A null object gives
        /// "", and a property the type lacks gives "no such field". A property whose value is null
        /// makes ToString throw, so the caller gets "Error " plus the exception message rather than
        /// an empty string.
        /// </summary>
        protected string CheckNullObject<T>(T objGrid, string pProperty)
        {
            try
            {
                if (objGrid == null)
                {
                    return "";
                }

                Type _myType = objGrid.GetType();
                PropertyInfo _propertyInfo = _myType.GetProperty(pProperty);

                if (_propertyInfo != null)
                {
                    return _propertyInfo.GetValue(objGrid, null).ToString();
                }

                return "no such field";
            }
            catch (Exception ex)
            {
                return "Error " + ex.Message;
            }

        }

        /// <summary>
        /// An empty value means a custom range, so the start and end boxes are enabled only then.
        /// </summary>
        protected void ddlPeriod_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlPeriod.SelectedValue == "")
            {
                EnabledStartAndEndDate(true);
            }
            else
            {
                EnabledStartAndEndDate(false);
            }
        }


        #region Private methods

        // load Period
        private void LoadPeriod()
        {
            // The empty value marks a custom date range. Every other value must match a case label
            // in GetStartAndEndDateByPeriod exactly, or no dates are set for it.
            ddlPeriod.Items.Add(new ListItem("<-- Please select -->", ""));
            ddlPeriod.Items.Add(new ListItem("Today", "Today"));
            ddlPeriod.Items.Add(new ListItem("Yesterday", "Yesterday"));
            ddlPeriod.Items.Add(new ListItem("This Week", "This Week"));
            ddlPeriod.Items.Add(new ListItem("Last Week", "Last Week"));
            ddlPeriod.Items.Add(new ListItem("Last 2 Weeks", "Last 2 Weeks"));
            ddlPeriod.Items.Add(new ListItem("This Month", "This Month"));
            ddlPeriod.Items.Add(new ListItem("Last Month", "Last Month"));


        }


        // Enabled/Disabled start and end date
        private void EnabledStartAndEndDate(bool pEnabled)
        {
            // Both boxes always share the same enabled state.
            if (pEnabled)
            {
                txtStartDate.Enabled = true;
                txtEndDate.Enabled = true;
            }
            else
            {
                txtStartDate.Enabled = false;
                txtEndDate.Enabled = false;
            }
        }

        /// <summary>
        /// Returns the department ID stored with the session's permission data. It returns -1 when
        /// there is no permission data, no table, a stored "-1" or a value that does not parse.
        /// Callers treat -1 as no department restriction.
        /// </summary>
        private int GetDepartmentID()
        {
            int _departmentID = -1;


            if (Session["UserPermission"] != null)
            {
                DataSet _dsPermission = (DataSet)Session["UserPermission"];
                if (_dsPermission.Tables.Count > 0)
                {
                    // Only the first row of the first table is read.
                    if (_dsPermission.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1")
                    {
                        //  try to convert department id to int
                        if (Int32.TryParse(_dsPermission.Tables[0].Rows[0]["DepartmentID"].ToString(), out _departmentID))
                        {
                        }
                        else
                        {
                            // set default value
                            _departmentID = -1;
                        }
                    }
                }
            }

            return _departmentID;
        }

        // Load Department
        private void LoadDepartment()
        {
            // With no department restriction, lists every department after an "<--All-->" item
            // with an empty value. Otherwise it lists only the user's own department and no All
            // item, so the department filter can't be cleared.
            List<DepartmentMap> _department;

            if (GetDepartmentID() == -1)
            {
                AccessError _error = new AccessError();

                // get all department
                _department = DepartmentClass.GetAllDepartment("DepartmentName", "asc", _error);
                if (!_error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, String.Format("LoadDepartment(event log), {0}", _error.ErrorMessage));
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, String.Format("LoadDepartment(event log), {0}", _error.ErrorMessage));
                }

                //  bind list
                using (List<DepartmentMap>.Enumerator e = _department.GetEnumerator())
                {
                    // The empty value makes the Selecting handler pass a null department.
                    ddlDepartment.Items.Add(new ListItem("<--All-->", ""));
                    while (e.MoveNext())
                    {
                        DepartmentMap _dept = e.Current;
                        ddlDepartment.Items.Add(new ListItem(_dept.DepartmentName.ToString(), _dept.DepartmentID.ToString()));

                    }
                }
            }
            else
            {
                // get user department
                AccessError _error = new AccessError();
                // GetDepartmentID is called again here and reads the session a second time.
                DepartmentMap _department2 = DepartmentClass.GetDepartment(GetDepartmentID(), _error);
                if (!_error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, String.Format("LoadDepartment(event log), {0}", _error.ErrorMessage));
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, String.Format("LoadDepartment(event log), {0}", _error.ErrorMessage));
                }

                //  bind list
                ddlDepartment.Items.Add(new ListItem(_department2.DepartmentName.ToString(), _department2.DepartmentID.ToString()));
            }

        }

        // load terminal
        private void LoadTerminal()
        {
            // Uses the same department rule as LoadDepartment. A restricted user gets only the
            // terminals of their own department and no All item.
            List<TerminalMap> _terminals;

            if (GetDepartmentID() == -1)
            {
                AccessError _error = new AccessError();

                _terminals = TerminalClass.GetAllTerminals("TerminalName", "asc", _error);
                if (!_error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, String.Format("LoadTerminal(event log), {0}", _error.ErrorMessage));
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, String.Format("LoadTerminal(event log), {0}", _error.ErrorMessage));
                }

                // bidn data
                using (List<TerminalMap>.Enumerator e = _terminals.GetEnumerator())
                {
                    ddlTerminal.Items.Add(new ListItem("<--All-->", ""));
                    while (e.MoveNext())
                    {
                        TerminalMap _terminal = e.Current;
                        // Shown as "name / serial number". The value is the serial number alone,
                        // which is what the Selecting handler sends as pTerminalSN.
                        ddlTerminal.Items.Add(new ListItem((_terminal.TerminalName.ToString() + " / " + _terminal.TerminalSN.ToString()), _terminal.TerminalSN.ToString()));
                    }
                }
            }
            else
            {
                AccessError _error = new AccessError();

                _terminals = TerminalClass.GetTerminalsByDeptID(GetDepartmentID(), "TerminalName", "asc", _error);
                if (!_error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, String.Format("LoadTerminal(event log), {0}", _error.ErrorMessage));
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, String.Format("LoadTerminal(event log), {0}", _error.ErrorMessage));
                }

                // bidn data
                using (List<TerminalMap>.Enumerator e = _terminals.GetEnumerator())
                {
                    while (e.MoveNext())
                    {
                        TerminalMap _terminal = e.Current;
                        ddlTerminal.Items.Add(new ListItem((_terminal.TerminalName.ToString() + " / " + _terminal.TerminalSN.ToString()), _terminal.TerminalSN.ToString()));
                    }
                }
            }

        }

        // load triggers
        private void LoadTriggers()
        {
            // Cleared first so a repeated call does not add the entries twice.
            ddlEvent.Items.Clear();

            ddlEvent.Items.Add(new ListItem("<--ALL-->", ""));
            // Adds one item per triggerType member in enum order. Text and value are both the
            // hyphenated label, so pEvent receives that label and not the enum name.
            foreach (triggerType _enumType in Enum.GetValues(typeof(triggerType)))
            {
                // Enum.GetName turns the value back into its member name, which getEventString
                // parses again.
                string _ID = Enum.GetName(typeof(triggerType), _enumType);
                ddlEvent.Items.Add(new ListItem(getEventString(_ID), getEventString(_ID)));
            }

        }


        /// <summary>
        /// Maps a triggerType member name to its hyphenated display label. Any member not listed
        /// falls to the default and keeps its name unchanged. A name that is not a member makes
        /// Enum.Parse throw ArgumentException.
        /// </summary>
        private string getEventString(string event_ID)
        {
            string _text = "";

            triggerType _triggerEnum = (triggerType)Enum.Parse(typeof(triggerType), event_ID);

            switch (_triggerEnum)
            {
                case triggerType.IDUNKNOWN:
                    _text = "ID_UNKNOWN";
                    break;
                case triggerType.IDRESERVED:
                    _text = "ID-RESERVED";
                    break;
                case triggerType.RESETALL:
                    _text = "RESET-ALL";
                    break;
                case triggerType.RESETACC:
                    _text = "RESET-ACC";
                    break;
                case triggerType.RESETDEVICE:
                    _text = "RESET-DEVICE";
                    break;
                case triggerType.RESETPASSWORD:
                    _text = "RESET-PASSWORD";
                    break;
                case triggerType.RESETDEFAULT:
                    _text = "RESET-DEFAULT";
                    break;
                case triggerType.SYSTEMLOGIN:
                    _text = "SYSTEM-LOGIN";
                    break;
                case triggerType.ADMINLOGIN:
                    _text = "ADMIN-LOGIN";
                    break;
                case triggerType.USERLOGIN:
                    _text = "USER-LOGIN";
                    break;
                case triggerType.NETWORKCHANGE:
                    _text = "NETWORK-CHANGE";
                    break;
                case triggerType.BACKUPDB:
                    _text = "BACKUP-DB";
                    break;
                case triggerType.RESTOREDB:
                    _text = "RESTORE-DB";
                    break;
                case triggerType.SYSTEMRSVD:
                    _text = "SYSTEM-RSVD";
                    break;
                case triggerType.ENROLLUSER:
                    _text = "ENROLL-USER";
                    break;
                case triggerType.REMOTEDOOROPEN:
                    _text = "REMOTE-DOOR-OPEN";
                    break;
                case triggerType.REMOVEUSER:
                    _text = "REMOVE-USER";
                    break;
                case triggerType.SUSPENDUSER:
                    _text = "SUSPEND-USER";
                    break;
                case triggerType.EDITEVENT:
                    _text = "EDIT-EVENT";
                    break;
                case triggerType.RESETADMINPW:
                    _text = "RESET-ADMIN-PW";
                    break;
                case triggerType.ADMINRSVDIT:
                    _text = "ADMIN-RSVDIT";
                    break;
                case triggerType.SCHEDULEDOOROPEN:
                    _text = "SCHEDULE-DOOR-OPEN";
                    break;
                case triggerType.SCHEDULEDOORCLOSE:
                    _text = "SCHEDULE-DOOR-CLOSE";
                    break;
                case triggerType.SCHEDULEBELLON:
                    _text = "SCHEDULE-BELL-ON";
                    break;
                case triggerType.DOORISOPENED:
                    _text = "DOOR-IS-OPENED";
                    break;
                case triggerType.DOORISCLOSED:
                    _text = "DOOR-IS-CLOSED";
                    break;
                case triggerType.CASEISOPENED:
                    _text = "CASE-IS-OPENED";
                    break;
                case triggerType.CASEISCLOSED:
                    _text = "CASE-IS-CLOSED";
                    break;
                // Covers enum members that have no case above.
                default:
                    _text = event_ID;
                    break;
            }

            return _text;
        }



        /// <summary>
        /// Renders the whole page into a string first, so Localize can rewrite the complete HTML
        /// before anything is sent to the client.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            StringBuilder builder = new StringBuilder();
            StringWriter sw = new StringWriter(builder);
            HtmlTextWriter t = new HtmlTextWriter(sw);
            base.Render(t);

            writer.Write(Localize(builder.ToString()));
        }


        private string Localize(string html)
        {
            // Matches "Localize(" followed by any characters except ")" and then ")". For example,
            // a token of the form Localize(someKey) is replaced in full by msg, whatever key it
            // contains.
            MatchCollection matches = new Regex("Localize\\(([^\\))]*)\\)", RegexOptions.Compiled | RegexOptions.Singleline).Matches(html);
            foreach (Match match in matches)
            {
                // String.Replace swaps every copy of the matched text, so a later duplicate match
                // finds nothing left to replace.
                html = html.Replace(match.Value, msg);
            }
            return html;
        }

        /// <summary>
        /// Fills the range from the text boxes. The start becomes midnight of its day. The end
        /// becomes midnight of the day after, so the whole end day falls below it: start and end on
        /// the same day give a range of that one day. An empty box leaves the caller's value,
        /// MinValue, unchanged. A parse error goes to pError, and any date parsed before the
        /// failure stays set.
        /// </summary>
        private void GetStartAndEndDate(ref DateTime pStartDate, ref DateTime pEndDate, AccessError pError)
        {
            string _startDate = txtStartDate.Text;
            string _endDate = txtEndDate.Text;

            try
            {
                if (!_startDate.Equals(""))
                {
                    // Parsing, formatting as yyyy-MM-dd and parsing again drops the time of day.
                    pStartDate = DateTime.Parse(DateTime.Parse(_startDate).ToString("yyyy-MM-dd"));
                }
                if (!_endDate.Equals(""))
                {
                    pEndDate = DateTime.Parse(DateTime.Parse(_endDate).ToString("yyyy-MM-dd"));
                    pEndDate = pEndDate.AddDays(1);
                }
            }
            catch (Exception ex)
            {
                pError.SetErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Turns a period name into a start date and an exclusive end date, both at midnight. Weeks
        /// run Sunday to Saturday because DayOfWeek counts Sunday as 0, even though the calendars
        /// show Monday first. An unknown period leaves both values at MinValue.
        /// </summary>
        private void GetStartAndEndDateByPeriod(string pPeriod, ref DateTime pStartDate, ref DateTime pEndDate, AccessError pError)
        {
            DateTime _today = DateTime.Now;
            // Sunday is 0 and Saturday is 6, so on a Wednesday this is 3.
            int _date = (int)_today.DayOfWeek;

            try
            {
                switch (pPeriod)
                {
                    case "Today":
                        pStartDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));
                        pEndDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));
                        pEndDate = pEndDate.AddDays(1);
                        break;
                    // Start is midnight of yesterday. End is midnight of today, which already
                    // marks the end of yesterday, so no extra day is added.
                    case "Yesterday":
                        pStartDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));
                        pStartDate = pStartDate.AddDays(-1);
                        pEndDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));
                        break;
                    case "This Week":
                        pStartDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));
                        // On a Wednesday (3), this goes back 3 days to Sunday. The end moves 3
                        // days ahead to Saturday, then one more day to the following Sunday at
                        // midnight.
                        pStartDate = pStartDate.AddDays(-_date);

                        pEndDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));
                        pEndDate = pEndDate.AddDays(6 - _date);
                        pEndDate = pEndDate.AddDays(1);
                        break;
                    case "Last Week":
                        pStartDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));
                        // On a Wednesday, the start goes back 10 days to the previous Sunday. The
                        // end goes to 6 - 3 - 7 = -4 days, the previous Saturday, plus one day,
                        // which is this week's Sunday.
                        pStartDate = pStartDate.AddDays(-(_date + 7));
                        pEndDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));
                        pEndDate = pEndDate.AddDays(6 - _date - 7);
                        pEndDate = pEndDate.AddDays(1);
                        break;
                    case "Last 2 Weeks":
                        pStartDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));
                        // Starts 14 days before this week's Sunday. The end is worked out exactly
                        // as for Last Week, so the range covers the two full weeks before the
                        // current one.
                        pStartDate = pStartDate.AddDays(-(_date + 14));
                        pEndDate = DateTime.Parse(_today.Date.ToString("yyyy-MM-dd"));
                        pEndDate = pEndDate.AddDays(6 - _date - 7);
                        pEndDate = pEndDate.AddDays(1);
                        break;
                    case "This Month":
                        // Runs from the 1st of this month to the 1st of the next. AddMonths rolls
                        // a December start over into January of the next year.
                        pStartDate = new DateTime(_today.Year, _today.Month, 1);
                        pEndDate = pStartDate.AddMonths(1);
                        break;
                    case "Last Month":
                        // AddMonths(-1) on the 1st of January gives the 1st of December of the
                        // previous year. The end is then the 1st of the current month.
                        pStartDate = new DateTime(_today.Year, _today.Month, 1).AddMonths(-1);
                        pEndDate = pStartDate.AddMonths(1);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                pError.SetErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Returns true and MinValue for empty text. Returns true and the date at midnight for
        /// parsable text. Returns false with the exception message when parsing fails, and in that
        /// case pDateTime is left unchanged. pErrorMessage is written only on failure.
        /// </summary>
        private bool ValidateDateTimeString(string pDateTimeString, string pDateFormat, ref DateTime pDateTime, ref string pErrorMessage)
        {
            DateTime _dateTime;

            try
            {
                if (pDateTimeString.Equals(""))
                {
                     
                    _dateTime = DateTime.MinValue;
                }
                else
                {
                    // Formatting with pDateFormat and parsing again cuts the value down to what
                    // that format holds; with yyyy-MM-dd, the time of day is dropped.
                    _dateTime = DateTime.Parse(DateTime.Parse(pDateTimeString).ToString(pDateFormat)); 
                }
            }
            catch (Exception ex)
            {
                pErrorMessage = ex.Message;
                
                return false;
            }
            pDateTime = _dateTime;

            return true;

        }

        /// <summary>
        /// Deletes each ticked row in the grid's current rows, one call per row, using the ID held
        /// in the row's lblID label. A failure does not stop the loop. Only the last error message
        /// is kept and shown, and the grid is not rebound in that case.
        /// </summary>
        private void RemoveEventLogs()
        {
            bool _hasError = false;
            string _errorMessage = "";
            int count = 0;

            for (int _rowIdx = 0; _rowIdx < gvLog.Rows.Count; _rowIdx++)
            {
                GridViewRow _row = gvLog.Rows[_rowIdx];
                bool _isChecked = ((CheckBox)_row.FindControl("chkGridview")).Checked;
                Label _lblID = (Label)_row.FindControl("lblID");

                if (_isChecked)
                {
                    AppLogClass.WriteLog("AccessManager", LogLevel.INFO, String.Format("Deleting log, ID:[{0}]", _lblID.Text));


                    // remove log from database
                    AccessError _error = new AccessError();
                    // Convert.ToInt32 throws if the label text is not a number. That exception is
                    // not caught here.
                    EventLogClass.DeleteLogsByID(Convert.ToInt32(_lblID.Text), _error);

                    // Counts rows for which a delete was attempted, whether or not it succeeded.
                    // The count is shown only when every delete succeeded.
                    count += 1;
                    
                    if (!_error.NoErrorStatus)
                    {
                        AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);

                        _hasError = true;
                        _errorMessage = String.Format("Deleting logID:[{0}], error: {1}",_lblID.Text, _error.ErrorMessage);
                    }

           
                }


            }

            if (_hasError)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _errorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _errorMessage);
            }
            else
            {

                ucMessageBox.Show(MessageController.MessageType.Success, String.Format("{0} event logs are deleted successfully",count));
                AppLogClass.WriteLog("AccessManager", LogLevel.INFO, String.Format("{0} event log are deleted successfully",count));

                // Rebinding drops the deleted rows from view. The remove button is hidden once
                // nothing is left.
                gvLog.DataBind();

                if (gvLog.Rows.Count < 1)
                {
                    btnRemove.Visible = false;
                }

                return;

            }

        }
        #endregion

        /// <summary>
        /// Keeps the sort in Session as "expression direction". Clicking the current column flips
        /// its direction; any other column starts ascending. For example, "TimeStamps desc" becomes
        /// "TimeStamps asc" on a TimeStamps click, or "UserName asc" on a UserName click.
        /// </summary>
        protected void gvLog_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (Session["SortExpressionAndDirectionManualLog"] == null)
            {
                Session["SortExpressionAndDirectionManualLog"] = "TimeStamps desc";
            }

            // Split on a single space, so a sort expression that contains a space would break the
            // expression/direction pairing.
            string[] _temp = Session["SortExpressionAndDirectionManualLog"].ToString().Trim().Split(' ');

            if (e.SortExpression == _temp[0])
            {
                //// revert sorting [ within the same sorting type ]
                if (_temp[1] == "asc")
                {
                    Session["SortExpressionAndDirectionManualLog"] = e.SortExpression + " desc";
                }
                else
                {

                    Session["SortExpressionAndDirectionManualLog"] = e.SortExpression + " asc";
                }

            }
            else
            {
                // different sorting type
                Session["SortExpressionAndDirectionManualLog"] = e.SortExpression + " asc";
            }

            // The rebind lets the Selecting handler read the new Session value. Cancel then stops
            // the GridView from applying its own sort on top.
            gvLog.DataBind();

            e.Cancel = true;
        }

        /// <summary>
        /// Builds the select parameters for each data fetch. Every blank text box or All entry is
        /// sent as null rather than an empty string, and the access method is always "MNL".
        /// </summary>
        protected void objDataSourceLog_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {

            // The first fetch of a session defaults to newest first and saves that as the sort
            // state for gvLog_Sorting to toggle.
            if (Session["SortExpressionAndDirectionManualLog"] == null)
            {
                e.InputParameters["pSortExpression"] = "TimeStamps";
                e.InputParameters["pSortDirection"] ="desc";
                Session["SortExpressionAndDirectionManualLog"] = "TimeStamps desc";

            }
            else
            {
                string[] _temp = Session["SortExpressionAndDirectionManualLog"].ToString().Trim().Split(' ');
                e.InputParameters["pSortExpression"] = _temp[0];
                e.InputParameters["pSortDirection"] = _temp[1];

            }

            e.InputParameters["pAccessMethod"] = "MNL";

            if (txtUserID.Text == "")
            {
                e.InputParameters["pUserID"] = null;
            }
            else
            {
                e.InputParameters["pUserID"] = txtUserID.Text;
            }

            if (txtUserName.Text == "")
            {
                e.InputParameters["pUserName"] = null;
            }
            else
            {
                e.InputParameters["pUserName"] = txtUserName.Text;
            }


            if (txtFirstName.Text == "")
            {
                e.InputParameters["pFirstName"] = null;
            }
            else
            {
                e.InputParameters["pFirstName"] = txtFirstName.Text;
            }

            if (ddlDepartment.SelectedValue == "")
            {
                e.InputParameters["pDepartment"] = null;
            }
            else
            {
                e.InputParameters["pDepartment"] = ddlDepartment.SelectedValue;

            }
            
            
            if (ddlTerminal.SelectedValue == "")
            {
                e.InputParameters["pTerminalSN"] = null;
            }
            else
            {
                e.InputParameters["pTerminalSN"] = ddlTerminal.SelectedValue;
            }

            if (ddlEvent.SelectedValue == "")
            {
                e.InputParameters["pEvent"] = null;
            }
            else
            {
                e.InputParameters["pEvent"] = ddlEvent.SelectedValue;
            }

            // With no period chosen, the dates come from the text boxes. Otherwise the chosen
            // period decides them and the boxes are ignored.
            if (ddlPeriod.SelectedValue == "")
            {
                // get start and end date
                DateTime _startDate = DateTime.MinValue;
                DateTime _endDate = DateTime.MinValue;

                AccessError _error = new AccessError();
                GetStartAndEndDate(ref _startDate, ref _endDate, _error);
                if (!_error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, String.Format("Date error: {0}", _error.ErrorMessage));
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, String.Format("Date error: {0}", _error.ErrorMessage));
                    // On a date error, returning here leaves the date parameters and pError unset
                    // for this fetch.
                    return;
                }
                // MinValue means the box was empty, so no start bound is sent.
                if (_startDate == DateTime.MinValue)
                {
                    e.InputParameters["pStartDate"] = null;
                }
                else
                {
                    e.InputParameters["pStartDate"] = _startDate;
                }
                if (_endDate == DateTime.MinValue)
                {
                    e.InputParameters["pEndDate"] = null;
                }
                else
                {
                    e.InputParameters["pEndDate"] = _endDate;
                }

            }
            else
            {
                // get start and end date
                DateTime _startDate = DateTime.MinValue;
                DateTime _endDate = DateTime.MinValue;

                AccessError _error = new AccessError();
                GetStartAndEndDateByPeriod(ddlPeriod.SelectedValue, ref _startDate, ref _endDate, _error);
                if (!_error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, String.Format("Date period error: {0}", _error.ErrorMessage));
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, String.Format("Date period error: {0}", _error.ErrorMessage));
                    return;
                }
                // An unknown period leaves both dates at MinValue, so both are sent as null.
                if (_startDate == DateTime.MinValue)
                {
                    e.InputParameters["pStartDate"] = null;
                }
                else
                {
                    e.InputParameters["pStartDate"] = _startDate;
                }
                if (_endDate == DateTime.MinValue)
                {
                    e.InputParameters["pEndDate"] = null;
                }
                else
                {
                    e.InputParameters["pEndDate"] = _endDate;
                }
            }

            // Stores a fresh error object in the page field and hands it to the select method as
            // pError.
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        /// <summary>
        /// Copies the header checkbox's state onto the checkbox in every row of the grid as it
        /// stands now.
        /// </summary>
        protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox _chkSelectAll = ((CheckBox)gvLog.HeaderRow.FindControl("chkSelectAll"));

            if (_chkSelectAll.Checked)
            {
                foreach (GridViewRow gvRow in gvLog.Rows)
                {
                    CheckBox _chkSelected = ((CheckBox)gvRow.Cells[0].FindControl("chkGridview"));

                    // This branch runs only when the header box is checked, so every row ends up
                    // ticked.
                    _chkSelected.Checked = ((CheckBox)sender).Checked;
                }
            }
            else
            {
                foreach (GridViewRow gvRow in gvLog.Rows)
                {
                    CheckBox _chkSelected = ((CheckBox)gvRow.Cells[0].FindControl("chkGridview"));

                    _chkSelected.Checked = false;
                }
            }
        }
        /// <summary>
        /// Refuses to delete until at least one row is ticked. The scan stops at the first ticked
        /// row it finds.
        /// </summary>
        protected void btnRemove_Click(object sender, EventArgs e)
        {
            // check that at least one log is checked
            bool _hasCheck = false;
            for (int _rowIdx = 0; _rowIdx < gvLog.Rows.Count; _rowIdx++)
            {
                GridViewRow _row = gvLog.Rows[_rowIdx];
                bool _isChecked = ((CheckBox)_row.FindControl("chkGridview")).Checked;
                if (_isChecked)
                {
                    _hasCheck = true;
                    break;
                }
            }
            if (!_hasCheck)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Please select at least a log to remove");
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Please select at least a log to remove");
                return;
            }


            RemoveEventLogs();

        }

        /// <summary>
        /// Hides the second cell of every row except the pager row, using CSS. The cell and its
        /// controls stay in the HTML; only their display is turned off.
        /// </summary>
        protected void gvLog_RowCreated(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                e.Row.Cells[1].Style.Add("display", "none");
            }
        }

        /// <summary>
        /// Sets the delete parameter pID from the hidden ID label of the row being deleted. This
        /// runs before the data source carries out its delete.
        /// </summary>
        protected void gvLog_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            Label _lblID = (Label)gvLog.Rows[e.RowIndex].FindControl("lblID");


            objDataSourceLog.DeleteParameters["pID"].DefaultValue = _lblID.Text;

            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, String.Format("Deleting user - ID:[{0}]", _lblID.Text));
        }
    }
}
