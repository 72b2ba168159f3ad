/*
 * Serves a web page for searching, inspecting and exporting access-control event logs. Page_Load
 * runs on every request and forces an en-US culture with a yyyy-MM-dd short date pattern. On the
 * first request only, it also fills the period, department, terminal, event and page-size lists
 * and shows the unfiltered log count. Searching and sorting rebind gvLog through
 * objDataSourceEventLog, whose Selecting handler turns the filter controls into query parameters,
 * takes the sort from Session["SortExpressionAndDirection1"] and flags the count query in
 * ViewState so the Selected handler can tell the row count from the rows. Picking a row binds
 * dvSelectedLogView through objDataSourceSelectedLog, whose Selected handler adds department names
 * and a time-zone display name to the record, while btnExport_Click rebuilds the same filters on
 * its own and streams every match as a CSV download.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using AccessManagerCore;
using ObraTra.Account;
using ObraTra.Constant;

namespace ObraTra.BelsaNixAccessManager
{
    /// <summary>
    /// The protected control fields are filled by ASP.NET from the markup controls with the same
    /// IDs, so renaming a field means renaming its control as well.
    /// </summary>
    public class frmEventLog : System.Web.UI.Page
    {
        protected Localize Localize1;
        protected MessageController ucMessageBox;
        protected Localize Localize5;
        protected Label Label7;
        protected Label lblLogCount;
        protected Button btnRealTime;
        protected Localize Localize2;
        protected Label lblUserID;
        protected TextBox txtUserID;
        protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender4;
        protected Label lblUserName;
        protected TextBox txtUserName;
        protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected Label lblFirstName;
        protected TextBox txtFirstName;
        protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender2;
        protected System.Web.UI.HtmlControls.HtmlTable SecondRow;
        protected Label lblPeriod;
        protected DropDownList ddlPeriod;
        protected Label Label2;
        protected Label lblStartDate;
        protected TextBox txtStartDate;
        protected AjaxControlToolkit.CalendarExtender CalendarExtenderStartDate;
        protected Label lblEndDate;
        protected TextBox txtEndDate;
        protected AjaxControlToolkit.CalendarExtender CalendarExtenderEndDate;
        protected System.Web.UI.HtmlControls.HtmlTable ThirdRow;
        protected Label lblTerminal;
        protected DropDownList ddlTerminal;
        protected Label lblDepartment;
        protected DropDownList ddlDepartment;
        protected Label lblEvebt;
        protected DropDownList ddlEvent;
        protected Button btnExport;
        protected Button btnSearch;
        protected Localize Localize3;
        protected Label Label3;
        protected DropDownList ddlPageSize;
        protected Button btnEventLogShowPopup;
        protected AjaxControlToolkit.ModalPopupExtender mdlEventLogPopup;
        protected Panel pnlEventLogPopup;
        protected UpdatePanel UpdatePanel1;
        protected Label lblEventLogPopupHeader;
        protected Localize Localize4;
        protected Label lblEventPhoto;
        protected Label lblLogID;
        protected Image imgLog;
        protected DetailsView dvSelectedLogView;
        protected ObjectDataSource objDataSourceSelectedLog;
        protected Label lblUserPhoto;
        protected Image imgUserPhoto;
        protected Label Label4;
        protected Label lblLogCountBySearchOption;
        protected System.Web.UI.HtmlControls.HtmlGenericControl GridViewDIVUser;
        protected GridView gvLog;
        protected ObjectDataSource objDataSourceEventLog;
        protected Button btnEventLogPopupClose;
        protected Button btnShowPopup;
        protected AjaxControlToolkit.ModalPopupExtender mdlPopup;
        protected Panel pnlPopup;
        protected Label Label1;
        protected Button btnClose;

        /// <summary>
        /// Shared by each ObjectDataSource pair of handlers: a Selecting handler puts a fresh
        /// instance into the pError parameter and the matching Selected handler reads it after the
        /// data method has run, so both handlers must refer to the same field.
        /// </summary>
        private AccessError _error = new AccessError();
        /// <summary>
        /// Localized message texts, filled by LoadLangStrings on every request before any control
        /// event reads them.
        /// </summary>
        private string msgDateCheck;
        private string msgEmptyDate;
        private string msgNoLog;
        private string msgWriteLogSuccess;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden at the start of every request so that a message shown on an earlier postback
            // does not stay on screen; the handlers below call Show again whenever they have
            // something to report.
            ucMessageBox.Visible = false;
            
            // Page_Load runs before postback event handlers, so the msg fields are loaded by the
            // time btnSearch_Click or btnExport_Click uses them.
            LoadLangStrings();            

            // Every DateTime.Parse and parameterless ToString in this request follows this
            // culture, so the yyyy-MM-dd round trips in the date helpers and the English day names
            // ("ddd") in the CSV export do not depend on the server or browser culture.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
            ci.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
            // The calendar pop-ups write dates as yyyy-MM-dd, the same pattern the date helpers
            // format to and parse back, so picked dates parse the same way on every request.
            CalendarExtenderStartDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
            CalendarExtenderEndDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
            CalendarExtenderStartDate.Format= "yyyy-MM-dd";
            CalendarExtenderEndDate.Format = "yyyy-MM-dd";

            // The lists are filled only on the first request because Items.Add appends; on
            // postbacks the lists keep their items through view state, and filling them again
            // would duplicate every entry.
            if (!IsPostBack)
            {
                LoadPeriod();
                LoadDepartment();
                LoadTerminal();
                LoadTrigger();
                LoadPageSize();

                // EventLogCount takes no filter arguments, so lblLogCount shows the overall total,
                // while lblLogCountBySearchOption shows the count that matches the current search.
                nHibernateSession nh = nHibernateSession.Instance;
                EventLogsDAO eventLogsDAO = new EventLogsDAO(nh.SessionFactory);              
                lblLogCount.Text = eventLogsDAO.EventLogCount().ToString();
                // Dispose is called directly here, so if EventLogCount throws, the DAO is not
                // disposed.
                eventLogsDAO.Dispose();
            }
        }

        #region Custom subroutines
        /// <summary>
        /// btnSearch_Click and gvUser_Sorting parse the selected text with int.Parse, so every
        /// entry must be a plain integer. With no explicit selection the first entry, 10, applies.
        /// </summary>
        private void LoadPageSize()
        {
            ddlPageSize.Items.Add("10");
            ddlPageSize.Items.Add("50");
            ddlPageSize.Items.Add("100");
        }

        /// <summary>
        /// The values are the exact English keys that GetStartAndEndDateByPeriod switches on, while
        /// the texts are localized. The first entry's empty value means "use the custom start and
        /// end dates". Changing a value without changing its matching case leaves that period with
        /// no dates.
        /// </summary>
        private void LoadPeriod()
        {
            ddlPeriod.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemSelect").ToString(), ""));        
            ddlPeriod.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemToday").ToString(), "Today"));                   
            ddlPeriod.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemYesterday").ToString(), "Yesterday"));                     
            ddlPeriod.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemThisWeek").ToString(), "This Week"));                
            ddlPeriod.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemLastWeek").ToString(), "Last Week"));           
            ddlPeriod.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemLast2Weeks").ToString(), "Last 2 Weeks"));            
            ddlPeriod.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemThisMonth").ToString(), "This Month"));            
            ddlPeriod.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemLastMonth").ToString(), "Last Month"));                  
        }
        
        /// <summary>
        /// Turning the boxes off only disables input; any text already in them stays, but it is
        /// ignored whenever a named period is selected.
        /// </summary>
        private void EnabledStartAndEndDate(bool pEnabled)
        {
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
        /// The custom date boxes are usable only while the empty "select" entry is chosen, because
        /// any named period takes its dates from GetStartAndEndDateByPeriod instead.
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

        /// <summary>
        /// Reads the department restriction from the first row of the first table in the DataSet
        /// stored under Session["UserPermission"]. With no session entry or no tables, the result
        /// stays -1. The value "7" gives 7, and "-1" is kept as -1.
        /// </summary>
        private int GetDepartmentID()
        {
            int departmentID = -1; // -1 means unlimited
            if (Session["UserPermission"] != null)
            {
                System.Data.DataSet ds = (System.Data.DataSet)Session["UserPermission"];
                if (ds.Tables.Count > 0)
                {                   
                    if (ds.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1")
                    {                     
                        // When parsing fails, TryParse sets departmentID to 0, so the explicit
                        // reset is what makes a non-numeric value such as "abc" count as
                        // unrestricted rather than as department 0.
                        if (!int.TryParse(ds.Tables[0].Rows[0]["DepartmentID"].ToString(), out departmentID))
                        {
                            departmentID = -1;
                        }
                    }
                }
            }

            return departmentID;
        }        
        
        /// <summary>
        /// An unrestricted user gets an "All" entry with an empty value plus every department
        /// sorted by name. A restricted user gets only their own department and no "All" entry, so
        /// the department filter is always that department. Item values are DepartmentID strings,
        /// which the search and export pass on as the department filter.
        /// </summary>
        private void LoadDepartment()
        {                  
            if (GetDepartmentID() == -1)
            {                
                AccessError accessError = new AccessError();
                List<DepartmentMap> deptList = DepartmentClass.GetAllDepartment("DepartmentName", "asc", accessError);
                // On an error the message is shown and logged, and the code continues to the list
                // loop below without returning.
                if (!accessError.NoErrorStatus)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(event log), " + accessError.ErrorMessage);
                    AppLogClass.WriteLog(Global.AccessManager, LogLevel.ERROR, "LoadDepartment(event log), " + accessError.ErrorMessage);
                }

                // Items are appended in list order, which is ascending DepartmentName as requested
                // in the call above.
                IEnumerator<DepartmentMap> deptListEnum = deptList.GetEnumerator();                
                ddlDepartment.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemAll").ToString(), ""));
                while (deptListEnum.MoveNext())
                {
                    DepartmentMap deptMap = deptListEnum.Current;
                    ddlDepartment.Items.Add(new ListItem(deptMap.DepartmentName.ToString(), deptMap.DepartmentID.ToString()));
                }                 
            }
            else
            { 
                AccessError accessError = new AccessError();
                // GetDepartmentID is read from the session a second time here; the value is the
                // same one that chose this branch unless the session changed in between.
                DepartmentMap deptMap = DepartmentClass.GetDepartment(GetDepartmentID(), accessError);
                if (!accessError.NoErrorStatus)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(event log), " + accessError.ErrorMessage);
                    AppLogClass.WriteLog(Global.AccessManager, LogLevel.ERROR, "LoadDepartment(event log), " + accessError.ErrorMessage);
                }
                
                ddlDepartment.Items.Add(new ListItem(deptMap.DepartmentName.ToString(), deptMap.DepartmentID.ToString()));
            }                 
        }

        /// <summary>
        /// Each entry shows "name / serial number" and carries the serial number as its value,
        /// which becomes the terminal filter. Only the unrestricted branch adds an "All" entry, so
        /// for a restricted user the first terminal of their department is selected by default and
        /// filters every search. If that department has no terminals, SelectedValue is empty and no
        /// terminal filter is applied.
        /// </summary>
        private void LoadTerminal()
        {
            if (GetDepartmentID() == -1)
            {                
                AccessError accessError = new AccessError();
                List<TerminalMap> terminalList = TerminalClass.GetAllTerminals("TerminalName", "asc", accessError);
                if (!accessError.NoErrorStatus)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadTerminal(event log), " + accessError.ErrorMessage);
                    AppLogClass.WriteLog(Global.AccessManager, LogLevel.ERROR, "LoadTerminal(event log), " + accessError.ErrorMessage);
                }

                IEnumerator<TerminalMap> terminalListEnum = terminalList.GetEnumerator();                
                ddlTerminal.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemAll").ToString(), ""));
                while (terminalListEnum.MoveNext())
                {
                    TerminalMap terminalMap = terminalListEnum.Current;
                    ddlTerminal.Items.Add(new ListItem(terminalMap.TerminalName.ToString() + " / " + terminalMap.TerminalSN.ToString(), terminalMap.TerminalSN.ToString()));
                }                 
            }
            else
            {
                AccessError accessError = new AccessError();
                // Only terminals linked to the user's department are listed, sorted by
                // TerminalName.
                List<TerminalMap> terminalList = TerminalClass.GetTerminalsByDeptID(GetDepartmentID(), "TerminalName", "asc", accessError);
                if (!accessError.NoErrorStatus)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadTerminal(event log), " + accessError.ErrorMessage);
                    AppLogClass.WriteLog(Global.AccessManager, LogLevel.ERROR, "LoadTerminal(event log), " + accessError.ErrorMessage);
                }

                IEnumerator<TerminalMap> terminalListEnum = terminalList.GetEnumerator();                            
                while (terminalListEnum.MoveNext())
                {
                    TerminalMap terminalMap = terminalListEnum.Current;
                    ddlTerminal.Items.Add(new ListItem(terminalMap.TerminalName.ToString() + " / " + terminalMap.TerminalSN.ToString(), terminalMap.TerminalSN.ToString()));
                }
            }
        }

        /// <summary>
        /// Lists "All" plus one entry per triggerType member in enum order. Both the text and the
        /// value are the localized label from getEventString, so the event filter sent to the
        /// queries is that label, not the enum name. A label that changes in the resources changes
        /// what the filter sends.
        /// </summary>
        private void LoadTrigger()
        {
            ddlEvent.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemAll").ToString(), ""));             
            foreach (ObraTra.BelsaNixAccessWSDL.triggerType item
                in Enum.GetValues(typeof(ObraTra.BelsaNixAccessWSDL.triggerType)))
            {
                string eventID = Enum.GetName(typeof(ObraTra.BelsaNixAccessWSDL.triggerType), item);
                ddlEvent.Items.Add(new ListItem(getEventString(eventID), getEventString(eventID)));
            }
        }

        /// <summary>
        /// Maps a triggerType member name to its page-resource text, whose keys are the hyphenated
        /// forms of the names. Callers pass names from Enum.GetName, so Enum.Parse always finds a
        /// member. Members without a case here fall to default and are shown by their bare enum
        /// name.
        /// </summary>
        private string getEventString(string event_ID)
        {
            string str = "";

            ObraTra.BelsaNixAccessWSDL.triggerType enumItem = (ObraTra.BelsaNixAccessWSDL.triggerType)Enum.Parse(typeof(ObraTra.BelsaNixAccessWSDL.triggerType), event_ID);
            switch (enumItem)
            {
                case ObraTra.BelsaNixAccessWSDL.triggerType.IDUNKNOWN:
                    str = this.GetLocalResourceObject("ID-UNKNOWN").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.IDRESERVED:
                    str = this.GetLocalResourceObject("ID-RESERVED").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.RESETALL:
                    str = this.GetLocalResourceObject("RESET-ALL").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.RESETACC:
                    str = this.GetLocalResourceObject("RESET-ACC").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.RESETDEVICE:
                    str = this.GetLocalResourceObject("RESET-DEVICE").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.RESETPASSWORD:
                    str = this.GetLocalResourceObject("RESET-PASSWORD").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.RESETDEFAULT:
                    str = this.GetLocalResourceObject("RESET-DEFAULT").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.SYSTEMLOGIN:
                    str = this.GetLocalResourceObject("SYSTEM-LOGIN").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.ADMINLOGIN:
                    str = this.GetLocalResourceObject("ADMIN-LOGIN").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.USERLOGIN:
                    str = this.GetLocalResourceObject("USER-LOGIN").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.NETWORKCHANGE:
                    str = this.GetLocalResourceObject("NETWORK-CHANGE").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.BACKUPDB:
                    str = this.GetLocalResourceObject("BACKUP-DB").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.RESTOREDB:
                    str = this.GetLocalResourceObject("RESTORE-DB").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.SYSTEMRSVD:
                    str = this.GetLocalResourceObject("SYSTEM-RSVD").ToString();
                    break;

                case ObraTra.BelsaNixAccessWSDL.triggerType.ENROLLUSER:
                    str = this.GetLocalResourceObject("ENROLL-USER").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.REMOTEDOOROPEN:
                    str = this.GetLocalResourceObject("REMOTE-DOOR-OPEN").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.REMOVEUSER:
                    str = this.GetLocalResourceObject("REMOVE-USER").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.SUSPENDUSER:
                    str = this.GetLocalResourceObject("SUSPEND-USER").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.EDITEVENT:
                    str = this.GetLocalResourceObject("EDIT-EVENT").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.RESETADMINPW:
                    str = this.GetLocalResourceObject("RESET-ADMIN-PW").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.ADMINRSVDIT:
                    str = this.GetLocalResourceObject("ADMIN-RSVDIT").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.SCHEDULEDOOROPEN:
                    str = this.GetLocalResourceObject("SCHEDULE-DOOR-OPEN").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.SCHEDULEDOORCLOSE:
                    str = this.GetLocalResourceObject("SCHEDULE-DOOR-CLOSE").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.SCHEDULEBELLON:
                    str = this.GetLocalResourceObject("SCHEDULE-BELL-ON").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.DOORISOPENED:
                    str = this.GetLocalResourceObject("DOOR-IS-OPENED").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.DOORISCLOSED:
                    str = this.GetLocalResourceObject("DOOR-IS-CLOSED").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.CASEISOPENED:
                    str = this.GetLocalResourceObject("CASE-IS-OPENED").ToString();
                    break;
                case ObraTra.BelsaNixAccessWSDL.triggerType.CASEISCLOSED:
                    str = this.GetLocalResourceObject("CASE-IS-CLOSED").ToString();
                    break;

                default:
                    str = event_ID;
                    break;
            }

            return str;
        }

        /// <summary>
        /// Reads the custom date boxes. An empty box leaves its ref argument untouched, so the
        /// caller's DateTime.MinValue survives and later becomes a null filter. Each date is
        /// parsed, formatted as yyyy-MM-dd and parsed again, which drops any time of day and leaves
        /// midnight. A parse failure is caught and stored in pError, and the start date may already
        /// have been set by then.
        /// </summary>
        private void GetStartAndEndDate(ref DateTime pStartDate, ref DateTime pEndDate, AccessError pError)
        {
            string startDate = txtStartDate.Text;
            string endDate = txtEndDate.Text;

            // get 'yyyy-MM-dd' date only to avoid the error caused by converting culture info.            
            try
            {
                if (!startDate.Equals(""))
                {
                    pStartDate = DateTime.Parse(DateTime.Parse(startDate).ToString("yyyy-MM-dd"));
                }

                if (!endDate.Equals(""))
                {                    
                    pEndDate = DateTime.Parse(DateTime.Parse(endDate).ToString("yyyy-MM-dd"));
                    // The end becomes midnight of the following day, so the range reaches through
                    // the whole entered end day. For example, entering the same day in both boxes
                    // yields a 24-hour span from that day's midnight to the next.
                    pEndDate = pEndDate.AddDays(1);
                }
            }
            catch (Exception ex)
            {
                pError.SetErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Turns the selected period into a start and an end bound based on the server's local
        /// clock. Each start is a midnight, and each end is the midnight just after the period's
        /// last day. DayOfWeek counts Sunday as 0 through Saturday as 6, so the week periods run
        /// Sunday to Saturday even though the calendars show Monday first. An empty selection hits
        /// default and leaves both arguments unchanged.
        /// </summary>
        private void GetStartAndEndDateByPeriod(ref DateTime pStartDate, ref DateTime pEndDate, AccessError pError)
        {
            DateTime currentTime = DateTime.Now;
            int currentDayOfWeek = (int)currentTime.DayOfWeek;
            try
            {
                switch (ddlPeriod.SelectedValue)
                {      
                    case "Today":
                        // The format-and-parse round trip gives today's midnight. Today spans from
                        // that midnight to the next one, and Yesterday spans from the previous
                        // midnight to today's.
                        pStartDate = DateTime.Parse(currentTime.Date.ToString("yyyy-MM-dd"));
                        pEndDate = DateTime.Parse(currentTime.Date.ToString("yyyy-MM-dd")); 
                        pEndDate = pEndDate.AddDays(1);
                        break;
                    case "Yesterday":
                        pStartDate = DateTime.Parse(currentTime.Date.ToString("yyyy-MM-dd"));
                        pStartDate = pStartDate.AddDays(-1);
                        pEndDate = DateTime.Parse(currentTime.Date.ToString("yyyy-MM-dd"));                        
                        break;
                    case "This Week":
                        pStartDate = DateTime.Parse(currentTime.Date.ToString("yyyy-MM-dd"));
                        // On a Wednesday (3) the start moves back 3 days to Sunday, and the end
                        // moves forward 6 - 3 = 3 days to Saturday and then 1 more day to the next
                        // Sunday's midnight, giving a 7-day span.
                        pStartDate = pStartDate.AddDays(-currentDayOfWeek);
                        pEndDate = DateTime.Parse(currentTime.Date.ToString("yyyy-MM-dd"));
                        pEndDate = pEndDate.AddDays(6 - currentDayOfWeek);
                        pEndDate = pEndDate.AddDays(1);                      
                        break;
                    case "Last Week":
                        pStartDate = DateTime.Parse(currentTime.Date.ToString("yyyy-MM-dd"));
                        // On a Wednesday (3) the start is 10 days back, on the previous week's
                        // Sunday, and the end is 6 - 3 - 7 + 1 = -3 days, on this week's Sunday
                        // midnight. The current week is therefore excluded.
                        pStartDate = pStartDate.AddDays(-(currentDayOfWeek + 7));                        
                        pEndDate = DateTime.Parse(currentTime.Date.ToString("yyyy-MM-dd"));
                        pEndDate = pEndDate.AddDays(6 - currentDayOfWeek - 7 );
                        pEndDate = pEndDate.AddDays(1);      
                        break;
                    case "Last 2 Weeks":                                                
                        pStartDate = DateTime.Parse(currentTime.Date.ToString("yyyy-MM-dd"));
                        // This uses the same end as Last Week, but the start goes back dow + 14
                        // days; on a Wednesday that is 17 days back, giving the two full weeks
                        // before the current one.
                        pStartDate = pStartDate.AddDays(-(currentDayOfWeek+ 14));
                        pEndDate = DateTime.Parse(currentTime.Date.ToString("yyyy-MM-dd"));   
                        pEndDate = pEndDate.AddDays(6 - currentDayOfWeek - 7);
                        pEndDate = pEndDate.AddDays(1);      
                        break;
                    case "This Month":
                        // The month periods run from the 1st to the 1st of the next month.
                        // AddMonths rolls over the year, so in December This Month ends on 1
                        // January of the next year, and in January Last Month starts on 1 December
                        // of the previous year.
                        pStartDate = new DateTime(currentTime.Year, currentTime.Month, 1);
                        pEndDate = pStartDate.AddMonths(1);
                        break;
                    case "Last Month":
                        pStartDate = new DateTime(currentTime.Year, currentTime.Month, 1).AddMonths(-1);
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
        /// Returns true with DateTime.MinValue for an empty string. Otherwise the string is parsed,
        /// formatted with pDateFormat and parsed again, so that with "yyyy-MM-dd" only the day
        /// remains. On any exception it returns false with the exception message and leaves
        /// pDateTime unchanged. A null string fails inside the try, so it also returns false.
        /// </summary>
        public bool ValidateDateTimeString(string pDateTimeString, string pDateFormat, ref DateTime pDateTime, ref string pErrorMessage)
        {
            DateTime tmpDateTime;
            try
            {
                if (!pDateTimeString.Equals(""))
                {
                    tmpDateTime = DateTime.Parse(DateTime.Parse(pDateTimeString).ToString(pDateFormat));
                }
                else
                {
                    tmpDateTime = DateTime.MinValue;
                }
            }
            catch (Exception ex)
            {
                pErrorMessage = ex.Message;
                return false;
            }

            pDateTime = tmpDateTime;
            return true;
        }		
        #endregion
        
         #region Control Event
        /// <summary>
        /// The date checks run only when no named period is selected, because period dates are
        /// computed and cannot be malformed. The handler itself only validates; the filter values
        /// are gathered again in objDataSourceEventLog_Selecting when the grid binds.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            if (ddlPeriod.SelectedValue == "")
            {
                // checking for 'Start Date' and 'End Date'
                DateTime startDate = DateTime.MinValue;
                DateTime endDate = DateTime.MinValue;
                string errorMessage = "";
               
                // The start date is checked before the end date, so when both are malformed only
                // the start date error is shown.
                if (!ValidateDateTimeString(txtStartDate.Text, "yyyy-MM-dd", ref startDate, ref errorMessage)) 
                {
                    this.ucMessageBox.Show(ObraTra.Account.MessageController.MessageType.Error, "Start Date Error: " + errorMessage);
                    ObraTra.Account.AppLogClass.WriteLog(ObraTra.Constant.Global.AccessManager,
                                                                        ObraTra.Account.LogLevel.ERROR, "Start Date Error: " + errorMessage);
                    return;
                }

                if (!ValidateDateTimeString(txtEndDate.Text, "yyyy-MM-dd", ref endDate, ref errorMessage)) 
                {
                    this.ucMessageBox.Show(ObraTra.Account.MessageController.MessageType.Error, "End Date Error: " + errorMessage);
                    ObraTra.Account.AppLogClass.WriteLog(ObraTra.Constant.Global.AccessManager,
                                                                        ObraTra.Account.LogLevel.ERROR, "End Date Error: " + errorMessage);
                    return;
                }

                // Rejects a start later than the end. The same day in both boxes passes because
                // the comparison uses the entered days, before the end is moved forward by one
                // day. The MinValue checks stop an empty end from counting as earlier than the
                // start, so that case reaches the empty-date message instead.
                if (startDate.CompareTo(endDate) > 0 &&
                    !startDate.Equals(DateTime.MinValue) && !endDate.Equals(DateTime.MinValue))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgDateCheck);
                    AppLogClass.WriteLog(ObraTra.Constant.Global.AccessManager,
                                                       LogLevel.ERROR, msgDateCheck);   
                    return;
                }

                // '->'Start Date' and 'End Date' cannot be empty at anyone.
                if (!(startDate == DateTime.MinValue && endDate == DateTime.MinValue))
                {
                    // Both boxes empty means no date filter and is allowed; exactly one empty box
                    // is rejected.
                    if (startDate == DateTime.MinValue || endDate == DateTime.MinValue)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, msgEmptyDate);
                        AppLogClass.WriteLog(ObraTra.Constant.Global.AccessManager,
                                                           LogLevel.ERROR, msgEmptyDate);
                        return;
                    }
                }
            }
                
            // rebind GridView after it's been refreshed.
            gvLog.PageSize = int.Parse(ddlPageSize.Text);
            
            // The detail area still belongs to the previously selected row, so it is hidden until
            // a row from the new results is picked.
            imgLog.Visible = false;
            imgUserPhoto.Visible = false;
            lblEventPhoto.Visible = false;
            lblUserPhoto.Visible = false;
            lblLogID.Visible = false;
            dvSelectedLogView.Visible = false;

            // Binding runs objDataSourceEventLog's select, whose Selecting handler reads the
            // current filter controls and sort state.
            gvLog.DataBind();

            // The results grid sits in the mdlEventLogPopup modal, so every handler that rebinds
            // the grid or its details reopens the popup to keep it on screen after the postback.
            ShowPopup();           
        }
               
        private void ShowPopup()
        {
            mdlEventLogPopup.Show();
        }

        /// <summary>
        /// Looks up a public property by name through reflection and returns its value as text. It
        /// returns an empty string for a null object and "no such field" when the property is
        /// missing. Any exception, including a property whose value is null (ToString on null
        /// throws), comes back as "Error " plus the exception message rather than being thrown.
        /// </summary>
        protected string CheckNullObject<T>(T objGrid, string pProperty)
        {
            try
            {
                if (objGrid == null)
                {
                    return "";
                }

                Type t = objGrid.GetType();
                System.Reflection.PropertyInfo pi = t.GetProperty(pProperty);
                if (pi != null)
                {
                    return pi.GetValue(objGrid, null).ToString();
                }
                else
                {
                    return "no such field";
                }
            }
            catch (Exception ex)
            {
                return "Error " + ex.Message;
            }
        }


        /// <summary>
        /// Keeps the sort as "expression direction" in the session. Clicking the current column
        /// flips the direction, and clicking any other column starts ascending. For example,
        /// "TimeStamps desc" becomes "TimeStamps asc" after a TimeStamps click, and becomes "UserID
        /// asc" after a UserID click. The value is split on a single space, so sort expressions
        /// must not contain spaces.
        /// </summary>
        protected void gvUser_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (Session["SortExpressionAndDirection1"] == null)
            {
                Session["SortExpressionAndDirection1"] = "TimeStamps desc";
            }

            string[] sortExpressionAndDirection = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');

            if (e.SortExpression == sortExpressionAndDirection[0])
            {
                if (sortExpressionAndDirection[1] == "asc")
                {
                    Session["SortExpressionAndDirection1"] = e.SortExpression + " desc";
                }
                else
                {
                    Session["SortExpressionAndDirection1"] = e.SortExpression + " asc";
                }
            }
            else
            {
                Session["SortExpressionAndDirection1"] = e.SortExpression + " asc";
            }

            // rebind GridView after it's been refreshed.
            gvLog.PageSize = int.Parse(ddlPageSize.Text);
         
            // The new order reaches the query through objDataSourceEventLog_Selecting, which reads
            // the session value updated above.
            gvLog.DataBind();

            ShowPopup();

            // The sort has already been applied by the rebind above, so the grid's own sorting is
            // cancelled.
            e.Cancel = true;
        }
        
         protected void gvLog_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Positions 2 and 3 of the selected row's data keys are read as the user ID and the
            // event ID, so these positions must match the order of the grid's key names.
            // objDataSourceSelectedLog_Selecting reads position 3 again for the same row.
            string userID = Convert.ToString(gvLog.DataKeys[gvLog.SelectedIndex].Values[2]);
            string eventID = Convert.ToString(gvLog.DataKeys[gvLog.SelectedIndex].Values[3]);

            int iRow;
            int TotalRows = gvLog.Rows.Count;
            // Every row is reset to grey and normal weight before the selected row is styled, so
            // only one row stays highlighted as the selection moves.
            for (iRow = 0; iRow < TotalRows; iRow++)
            {
                gvLog.Rows[iRow].ForeColor = System.Drawing.ColorTranslator.FromHtml("#696969");
                gvLog.Rows[iRow].Font.Bold = false;
            }
            gvLog.SelectedRow.ForeColor = System.Drawing.Color.Green;
            gvLog.SelectedRow.Font.Bold = true;

            lblEventPhoto.Visible = true;
            imgLog.Visible = true;
            // Both images are fetched by ImageGrabber.aspx: the event photo by the event ID and
            // the user photo by the user ID.
            imgLog.ImageUrl = "~/BelsaNixAccessManager/ImageGrabber.aspx?ID=" + eventID;
         
            lblUserPhoto.Visible = true;
            imgUserPhoto.Visible = true;
            imgUserPhoto.ImageUrl = "~/BelsaNixAccessManager/ImageGrabber.aspx?UserID=" + userID;

            lblLogID.Text = eventID;
            dvSelectedLogView.Visible = true;
            // Binding the details view runs objDataSourceSelectedLog_Selecting and then
            // objDataSourceSelectedLog_Selected, which adds department and time-zone text to the
            // record.
            dvSelectedLogView.DataBind();

            ShowPopup();
        }

         protected void btnEventLogPopupClose_Click(object sender, EventArgs e)
         {
             mdlEventLogPopup.Hide();
         }

        #endregion
        #region ObjectDataSource Event

        /// <summary>
        /// Builds the query parameters from the filter controls at bind time. An empty text box or
        /// empty dropdown value is sent as null. The department value is the DepartmentID, the
        /// terminal value is the serial number, and the event value is the localized label. When
        /// the session has no sort yet, it defaults to TimeStamps descending and saves that default
        /// for gvUser_Sorting to toggle.
        /// </summary>
        protected void objDataSourceEventLog_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            if (Session["SortExpressionAndDirection1"] == null)
            {
                e.InputParameters["pSortExpression"] = "TimeStamps";
                e.InputParameters["pSortDirection"] = "desc";
                Session["SortExpressionAndDirection1"] = "TimeStamps desc";
            }
            else
            {
                // The sort string is split on its single space: index 0 is the expression and
                // index 1 is the direction.
                string[] sortExpressionAndDirection = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');
                e.InputParameters["pSortExpression"] = sortExpressionAndDirection[0];
                e.InputParameters["pSortDirection"] = sortExpressionAndDirection[1];
            }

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

            if (ddlPeriod.SelectedValue == "")
            {
                DateTime startDate = DateTime.MinValue;
                DateTime endDate = DateTime.MinValue;
                AccessError accessError1 = new AccessError();

                // The start and end dates are set only from non-empty boxes. Any that stay at
                // DateTime.MinValue are sent as null, meaning no bound on that side.
                GetStartAndEndDate(ref startDate, ref endDate, accessError1);

                if (!accessError1.NoErrorStatus)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "Date error: " + accessError1.ErrorMessage);
                    AppLogClass.WriteLog(ObraTra.Constant.Global.AccessManager,
                                                        LogLevel.ERROR, "Date error: " + accessError1.ErrorMessage);
                    // On a date error the handler returns before the date and pError parameters
                    // are assigned.
                    return;
                }
                else
                {
                    if (startDate == DateTime.MinValue)
                    {
                        e.InputParameters["pStartDate"] = null;
                    }
                    else
                    {
                        e.InputParameters["pStartDate"] = startDate;
                    }

                    if (endDate == DateTime.MinValue)
                    {
                        e.InputParameters["pEndDate"] = null;
                    }
                    else
                    {
                        e.InputParameters["pEndDate"] = endDate;
                    }
                }
            }
            else
            {
                DateTime startDate = DateTime.MinValue;
                DateTime endDate = DateTime.MinValue;
                AccessError accessError1 = new AccessError();
                                
                // For named periods, each case except default sets both dates, so both bounds are
                // sent.
                GetStartAndEndDateByPeriod(ref startDate, ref endDate, accessError1);

                if (!accessError1.NoErrorStatus)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "Date period error: " + accessError1.ErrorMessage);
                    AppLogClass.WriteLog(ObraTra.Constant.Global.AccessManager,
                                                        LogLevel.ERROR, "Date period error: " + accessError1.ErrorMessage);
                    return;
                }
                else
                {
                    if (startDate == DateTime.MinValue)
                    {
                        e.InputParameters["pStartDate"] = null;
                    }
                    else
                    {
                        e.InputParameters["pStartDate"] = startDate;
                    }

                    if (endDate == DateTime.MinValue)
                    {
                        e.InputParameters["pEndDate"] = null;
                    }
                    else
                    {
                        e.InputParameters["pEndDate"] = endDate;
                    }
                }
            }

            // A new AccessError is created for every select, so an error from an earlier call is
            // not reported again. objDataSourceEventLog_Selected reads this same instance.
            _error = new AccessError();
            e.InputParameters["pError"] = this._error;

            // When the data source runs its row-count query it raises Selecting and Selected
            // again. The flag stored here tells the next Selected call that its ReturnValue is the
            // total count, not the rows.
            if (e.ExecutingSelectCount)
            {
                this.ViewState["SelectCount"] = 1;
            }
        }


        protected void objDataSourceEventLog_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // Handles the count call: the flag is cleared so that the next row query is not
            // mistaken for a count, and the number is shown as the filtered total.
            if (this.ViewState["SelectCount"] != null) // After the execution of the query to get the item count
            {
                this.ViewState["SelectCount"] = null; // Clear the selectcount flag
                lblLogCountBySearchOption.Text = e.ReturnValue.ToString();
                return;
            }

            // For the row query, an error recorded by the data method in the shared _error
            // instance is shown and logged.
            if (!_error.NoErrorStatus)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog(ObraTra.Constant.Global.AccessManager,
                                                    LogLevel.ERROR, _error.ErrorMessage);   
            }
        }


        /// <summary>
        /// Needs gvLog to have a selected row, because the event ID is read from the selected row's
        /// data keys. Convert.ToInt32 throws if that key is not numeric.
        /// </summary>
        protected void objDataSourceSelectedLog_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            string eventID = Convert.ToString(gvLog.DataKeys[gvLog.SelectedIndex].Values[3]);

            e.InputParameters["pID"] = Convert.ToInt32(eventID);
            _error = new AccessError();
            e.InputParameters["pError"] = this._error;
        }
        
        /// <summary>
        /// Enriches the fetched EventLogsMap before the details view displays it. Department names
        /// are joined with " , ", and CustomField1 receives the display name of the time zone set
        /// for the terminal's group. A select error is logged and the popup is reopened, but
        /// processing continues. If the terminal settings cannot be loaded, the handler returns
        /// before any enrichment.
        /// </summary>
        protected void objDataSourceSelectedLog_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {       
                AppLogClass.WriteLog(ObraTra.Constant.Global.AccessManager,
                                                    LogLevel.ERROR, _error.ErrorMessage);
                ShowPopup();
            }

            AccessError accessError1 = new AccessError();
            List<TerminalSettingsMap> settingMapList = TerminalClass.GetAllTerminalSettings("Terminal_Group", "asc", accessError1 );
            if (!accessError1.NoErrorStatus)
            {   
                this.ucMessageBox.Show(MessageController.MessageType.Error, "objDataSourceSelectedLog_Selected - " + accessError1.ErrorMessage);
                AppLogClass.WriteLog(ObraTra.Constant.Global.AccessManager,
                                                    LogLevel.ERROR, "objDataSourceSelectedLog_Selected - " + accessError1.ErrorMessage);
                return;
            }

            EventLogsMap eventLogMap = (EventLogsMap)e.ReturnValue;
            UserMap userMap = eventLogMap.UserMap;

            string deptList = "";
            int recordCount = 0;

            if (userMap != null)
            {                
                // Each department link is looked up on its own. A link whose department is missing
                // or fails to load is left out of the text but still counts toward recordCount.
                foreach(UserDeptMap userDeptMap in userMap.UserDeptMap) // IList<UserDeptMap>
                {
                    recordCount = recordCount + 1;
                                        
                    accessError1 = new AccessError();
                    DepartmentMap deptMap = DepartmentClass.GetDepartment(userDeptMap.DeptID, accessError1);
                    if (deptMap != null && accessError1.NoErrorStatus)
                    {
                        if (recordCount == 1)
                        {
                            deptList = deptMap.DepartmentName;
                        }
                        else
                        {
                            deptList = deptList + " , " + deptMap.DepartmentName;
                        }                        
                    }
                }
            }
            
            eventLogMap.Department = deptList.ToString();

            // The time zone is found by following three links: the terminal's group, then the
            // settings row with the same group, then its timezone ID. A missing link at any step
            // is logged, and CustomField1 keeps the empty string set next.
            TimeZoneInfo tziEventLog = null;

            eventLogMap.CustomField1 = "";
            if (eventLogMap.TerminalMap == null)
            {
                AppLogClass.WriteLog(Global.AccessManager, LogLevel.ERROR, "Terminal group is null, eventLogID:[" + eventLogMap.ID + "]");
            }
            else
            {
                string terminalGroup = eventLogMap.TerminalMap.TerminalGroup;
                TerminalSettingsMap setting =
                          settingMapList.Find(settingMap => settingMap.Terminal_Group == terminalGroup);

                if(setting == null)
                {
                    AppLogClass.WriteLog(Global.AccessManager, LogLevel.ERROR,
                                         "No terminal settings is found, eventLogID:[" + eventLogMap.ID + "], group:[" + terminalGroup + "]");
                }
                else
                {
                    string zoneName = setting.timezone;
                    if(zoneName == "")
                    {
                        AppLogClass.WriteLog(Global.AccessManager, LogLevel.ERROR,
                                             "Zone name is empty, eventLogID:[" + eventLogMap.ID + "]");
                    }

                    else
                    {
                        try
                        {
                            // FindSystemTimeZoneById throws for an ID unknown to the server. The
                            // exception is logged and the handler returns, leaving CustomField1
                            // empty.
                            tziEventLog = TimeZoneInfo.FindSystemTimeZoneById(zoneName);
                        }
                        catch (Exception ex)
                        {
                            AppLogClass.WriteLog(Global.AccessManager, LogLevel.EXCEPTION,
                                                 "Timezone:[" + zoneName + "], exception: " + ex.Message);
                            return ;
                        }

                        eventLogMap.CustomField1 = tziEventLog.DisplayName;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the same filters as objDataSourceEventLog_Selecting with its own copy of that
        /// logic, so a change to one must be repeated in the other. It skips btnSearch_Click's date
        /// validation and reports only parse errors. It fetches every match, from offset 0 up to
        /// int.MaxValue rows, ordered by LocalTimeStamps descending, regardless of the grid's sort
        /// and page size.
        /// </summary>
        protected void btnExport_Click(object sender, EventArgs e)
        {
            nHibernateSession nh = nHibernateSession.Instance;
            EventLogsDAO eventLogsDAO = new EventLogsDAO(nh.SessionFactory);

            string userID = "";
            string userName = "";
            string firstName = "";
            string deptID = "";
            string terminalSN = "";
            string eventType = "";
            DateTime? starDate = null;
            DateTime? endDate = null;            
            
            try
            {
                if (txtUserID.Text == "")
                {
                    userID = null;
                }
                else
                {
                    userID = txtUserID.Text;
                }

                if (txtUserName.Text == "")
                {
                    userName = null;
                }
                else
                {
                    userName = txtUserName.Text;
                }

                if (txtFirstName.Text == "")
                {
                    firstName = null;
                }
                else
                {
                    firstName = txtFirstName.Text;
                }

                if (ddlDepartment.SelectedValue == "")
                {
                    deptID = null;
                }
                else
                {
                    deptID = ddlDepartment.SelectedValue;
                }

                if (ddlTerminal.SelectedValue == "")
                {
                    terminalSN = null;
                }
                else
                {
                    terminalSN = ddlTerminal.SelectedValue;
                }

                if (ddlEvent.SelectedValue == "")
                {
                    eventType = null;
                }
                else
                {
                    eventType = ddlEvent.SelectedValue;
                }

                if (ddlPeriod.SelectedValue == "")
                {
                    DateTime tempStartDate = DateTime.MinValue;
                    DateTime tempEndDate = DateTime.MinValue;

                    AccessError accessError1 = new AccessError();
                    GetStartAndEndDate(ref tempStartDate, ref tempEndDate, accessError1);
                    if (!accessError1.NoErrorStatus)
                    {
                        this.ucMessageBox.Show(MessageController.MessageType.Error, "Date error: " + accessError1.ErrorMessage);
                        AppLogClass.WriteLog(ObraTra.Constant.Global.AccessManager, LogLevel.ERROR, 
                                                                                                      "Date error: " + accessError1.ErrorMessage);
                        // Returning inside the try block still runs the finally block, so the DAO
                        // is disposed on this path too.
                        return;
                    }
                    else
                    {                        
                        if (tempStartDate == DateTime.MinValue)
                        {
                            starDate = null;
                        }
                        else
                        {
                            starDate = tempStartDate;
                        }

                        if (tempEndDate == DateTime.MinValue)
                        {
                            endDate = null;
                        }
                        else
                        {
                            endDate = tempEndDate;
                        }
                    }
                }
                else
                {
                    DateTime tempStartDate = DateTime.MinValue;
                    DateTime tempEndDate = DateTime.MinValue;

                    AccessError accessError1 = new AccessError();
                    GetStartAndEndDateByPeriod(ref tempStartDate, ref tempEndDate, accessError1);

                    if (!accessError1.NoErrorStatus)
                    {
                        this.ucMessageBox.Show(MessageController.MessageType.Error, "Date period error: " + accessError1.ErrorMessage);
                        AppLogClass.WriteLog(ObraTra.Constant.Global.AccessManager,
                                                           LogLevel.ERROR, "Date period error: " + accessError1.ErrorMessage);
                        return;
                    }
                    else
                    {
                        if (tempStartDate == DateTime.MinValue)
                        {
                            starDate = null;
                        }
                        else
                        {
                            starDate = tempStartDate;
                        }

                        if (tempEndDate == DateTime.MinValue)
                        {
                            endDate = null;
                        }
                        else
                        {
                            endDate = tempEndDate;
                        }
                    }
                }

                // always refer local timestamps as based.
                List<EventLogsMap> arrayListEventLogs;
                arrayListEventLogs = eventLogsDAO.getLogBySearchOption(userID, userName, firstName, starDate, endDate,
                                                                                    terminalSN, deptID, eventType, 0, int.MaxValue, "LocalTimeStamps", "desc");

                // When nothing matches, a warning is shown, the log entry is written at ERROR
                // level, and no file is sent.
                if (arrayListEventLogs.Count <= 0)
                {
                   this.ucMessageBox.Show(MessageController.MessageType.Warning, msgNoLog);
                   AppLogClass.WriteLog(ObraTra.Constant.Global.ControlPanel, 
                                                      LogLevel.ERROR, msgNoLog);   
                }
                else
                {
                    //export csv file                    
                    DepartmentDAO dao = null;
                    IList<DepartmentMap> deptMapList = null;

                    // All departments are loaded once, so that getUserDeptList can resolve names
                    // from memory for every row instead of querying per row.
                    dao = new DepartmentDAO(nh);
                    deptMapList = dao.getDepartments();

                    // Anything already buffered is cleared so the download holds only CSV text,
                    // and content-disposition makes the browser save it as EventLog.csv.
                    Response.ClearContent();
                    Response.Clear();
                    Response.ContentType = "text/plain";
                    Response.AddHeader("content-disposition", "attachment;filename=EventLog.csv");
                    string readItem = "[No],[UserID],[First Name],[Last Name],[Department(s)],[Date],[Day],[Time],[Event],[TerminalSN],[Remark],[UTC] \n";   
                    Response.Write(readItem);
                    for (int i = 0; i < arrayListEventLogs.Count; i++)
                    {
                        EventLogsMap eventLog = arrayListEventLogs[i];
                        UserMap userMap = arrayListEventLogs[i].UserMap;

                        string firstName1, lastName;
                        string deptList;

                        // Date, day and time come from LocalTimeStamps. The day name is English
                        // because Page_Load set an en-US culture, and the quoted hyphens in the
                        // date pattern are literal characters.
                        string day = eventLog.LocalTimeStamps.ToString("ddd");
                        string date = eventLog.LocalTimeStamps.ToString("yyyy'-'MM'-'dd");
                        string localTime = eventLog.LocalTimeStamps.ToString("HH:mm:ss");
                        if (eventLog.UserMap != null)
                        {
                            firstName1 = eventLog.UserMap.FirstName;
                            lastName = eventLog.UserMap.LastName;
                            // The department names are joined with " | " instead of a comma, since
                            // a comma would split them across CSV columns.
                            deptList = getUserDeptList(ref deptMapList, ref userMap);
                        }
                        else
                        {
                            firstName1 = "";
                            lastName = "";
                            deptList = "";
                        }

                        // The row number is i + 1, so rows are numbered from 1. Values are written
                        // without quotes, one line per log, in the same column order as the
                        // header.
                        readItem = String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11} \n", (i + 1), eventLog.UserID, firstName1, lastName, deptList, date, day, localTime, eventLog.EventID, eventLog.TerminalSN, eventLog.Remarks, eventLog.TimeStamps);
                        Response.Write(readItem);
                    }
                    Response.Flush();
                    // The download is the CSV alone: nothing the page renders after it is sent.
                    Response.SuppressContent = true;
                    // CompleteRequest skips the remaining pipeline events but does not stop this
                    // method, so the lines after it still run while SuppressContent keeps the page
                    // markup out of the response.
                    Context.ApplicationInstance.CompleteRequest();


                    this.ucMessageBox.Show(MessageController.MessageType.Success, msgWriteLogSuccess);
                    AppLogClass.WriteLog(ObraTra.Constant.Global.ControlPanel,
                                                        LogLevel.ERROR, msgWriteLogSuccess); 
                }
            }
            catch (Exception ex)
            {
                // Any exception while gathering filters, querying or writing the file is shown and
                // logged here instead of propagating.
                this.ucMessageBox.Show(MessageController.MessageType.Error, "Write Log exception: " + ex.Message);
                AppLogClass.WriteLog(ObraTra.Constant.Global.ControlPanel,
                                                    LogLevel.ERROR, "Write Log exception: " + ex.Message); 
            }
            finally
            {
                if (eventLogsDAO != null)
                {
                    // Runs on every exit path, including the early returns for date errors and the
                    // no-result case.
                    eventLogsDAO.Dispose();
                }
            }            
        }

        /// <summary>
        /// Builds a " | "-joined list of department names for a user from the preloaded department
        /// list, taking the first department whose ID matches each of the user's links. A link with
        /// no matching department still adds a slot with an empty name: links to A and to a missing
        /// ID give "A | ". A null user or a null list gives an empty string.
        /// </summary>
        private string getUserDeptList(ref IList<DepartmentMap> deptMapList , ref UserMap usr)
        {
            string deptList = "";
            int count = 0;
            if (usr != null && deptMapList != null)
            {
                foreach (UserDeptMap usr_dept in usr.UserDeptMap)
                {
                    string deptName = "";
                    count++;
                    IEnumerable<DepartmentMap> deptItems = deptMapList.Where(d => d.DepartmentID == usr_dept.DeptID);
                    deptName = "";
                    foreach(DepartmentMap dept in deptItems)
                    {
                        deptName = dept.DepartmentName.ToString();
                        break;
                    }

                    if (count == 1)
                    {
                        deptList = deptName;
                    }
                    else
                    {
                        deptList = deptList + " | " + deptName;
                    }                       
                }
            }

            return deptList;
        }

        #endregion

        /// <summary>
        /// Loads the watermark texts and the message texts from the page's local resources on every
        /// request, since the msg fields are instance fields that do not survive between requests.
        /// </summary>
        private void LoadLangStrings()
        {
            TextBoxWatermarkExtender1.WatermarkText = this.GetLocalResourceObject("TextBoxWatermarkExtender1").ToString();
            TextBoxWatermarkExtender2.WatermarkText = this.GetLocalResourceObject("TextBoxWatermarkExtender2").ToString();
            TextBoxWatermarkExtender4.WatermarkText = this.GetLocalResourceObject("TextBoxWatermarkExtender4").ToString();

            msgDateCheck = this.GetLocalResourceObject("msgDateCheck").ToString();
            msgEmptyDate = this.GetLocalResourceObject("msgEmptyDate").ToString();
            msgNoLog = this.GetLocalResourceObject("msgNoLog").ToString();
            msgWriteLogSuccess = this.GetLocalResourceObject("msgWriteLogSuccess").ToString();
        }
        
    }
}
