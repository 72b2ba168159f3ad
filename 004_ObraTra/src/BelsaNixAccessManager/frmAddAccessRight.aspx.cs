/*
 * Lets a user build an access right for one group and one terminal by painting a weekly schedule
 * of half-hour slots and then saving it. The schedule lives in session as an array of eight
 * strings, one per WEEKDAY value, where each character is one half-hour slot and '1' marks access
 * granted. SetupTimeScheduleArray creates or resets that array, btnModify_Click and
 * ddlExistingRightName_SelectedIndexChanged rewrite it, GetAccessRight turns it into a table of 24
 * two-character hour pairs per day for the grid, and btnAdd_Click hands the whole array to
 * GroupClass.AddAccessRight. Page_Load fills the dropdowns and resets the array only on the first
 * request, so edits persist across postbacks until saved or replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Account = ObraTra.Account;
using Shared = ObraTra.Shared;
using AccessManagerCore;

namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmAddAccessRight : System.Web.UI.Page
    {
        #region Language dependency data

        /// <summary>
        /// Localized message texts, reloaded from page resources on every request by
        /// LoadLangStrings, because page instance fields are not kept between requests.
        /// </summary>
        string msgAccessRightSessionNull;
        string msgTimeSessionNull;
        string msgTimeCheck;
        string msgAddSessionNull;
        string msgAccessRight;
        string msgAddSuccess;

        /// <summary>
        /// Localized day labels used by GetGridviewDayDisplay. They are static, so one copy is
        /// shared by every instance of this page in the application, and each request's
        /// LoadLangStrings overwrites it with the texts resolved for that request.
        /// </summary>
        static string Mon;
        static string Tue;
        static string Wed;
        static string Thu;
        static string Fri;
        static string Sat;
        static string Sun;
        static string Hol;

        #endregion

        #region Web Form Events

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden at the start of every request so that a message shown on an earlier postback
            // does not stay on screen.
            ucMessageBox.Visible = false;

            // Runs before the IsPostBack check because the message fields must also be set on
            // postbacks, when the click and selection handlers need them.
            LoadLangStrings();

            if (!IsPostBack)
            {
                // Quick access defaults to the enable option on the first load.
                liEnable.Selected = true;

                LoadTerminal();
                LoadGroup();
                LoadTimeSetOption();
                LoadTime();
                // Resetting the session schedule only on the first request means a fresh visit
                // starts with every slot off, while postbacks keep the user's edits.
                SetupTimeScheduleArray();
                LoadExistingAccessRight();
            }
        }

        #endregion

        #region Load Data Functions

        /// <summary>
        /// Gets the department Id.
        /// </summary>
        /// <returns>The department Id</returns>
        private Int32 GetDepartmentID()
        {
            // -1 is the result for a user not tied to one department, and also when there is no
            // session data or the stored value does not parse; callers then load all terminals and
            // groups.
            int deptID = -1;

            if (Session["UserPermission"] != null)
            {
                System.Data.DataSet ds = (System.Data.DataSet)Session["UserPermission"];

                // Only the first row of the first table is read. A stored "-1" skips parsing and
                // keeps the default.
                if ((ds.Tables.Count > 0) && (ds.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1"))
                {
                    // TryParse writes 0 on failure, so the value is set back to -1 to keep the
                    // unrestricted meaning instead of department 0.
                    if (int.TryParse(ds.Tables[0].Rows[0]["DepartmentID"].ToString(), out deptID) == false)
                    {
                        deptID = -1;
                    }
                } // end of user is dept admin
            } // end of no session

            return deptID;
        }

        /// <summary>
        /// Setup time schedule array
        /// </summary>
        private void SetupTimeScheduleArray()
        {
            // One entry per WEEKDAY value; GetAccessRight casts each array index back to WEEKDAY,
            // so entry i belongs to day (WEEKDAY)i.
            string[] arrayTimePattern = new string[8];

            // Set all to '0'
            string allZero = "000000000000000000000000000000000000000000000000";
            for (int i = 0; i < arrayTimePattern.Length; i++)
            {
                // Every day starts with all slots off. Each day string must hold at least 48
                // characters, because GetAccessRight reads 24 pairs and UpdateTimePattern indexes
                // up to 23 * 2 + 1 = 47.
                arrayTimePattern[i] = allZero;
            }

            // Add the array to session
            Session["ArrayTimePattern"] = arrayTimePattern;
        }

        /// <summary>
        /// Load existing access right's name from group rights table
        /// </summary>
        private void LoadExistingAccessRight()
        {
            Account.AccessError err = new Account.AccessError();

            // Load existing right's name from DB
            IList<GroupRightsMap> result = GroupClass.GetAllGroupRight(err);

            // On a lookup error the method returns before adding anything, leaving the dropdown
            // without even its placeholder item.
            if (!err.NoErrorStatus)
            {
                ucMessageBox.Show(Account.MessageController.MessageType.Error, "LoadExistingAccessRight, " + err.ErrorMessage);
                Account.AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, "LoadExistingAccessRight, " + err.ErrorMessage);
                return;
            }

            // Sort -> remove duplicated names -> Display names
            IEnumerable<string> query = from t in result
                                        orderby t.AccessRightName
                                        select t.AccessRightName into distinctResult
                                        select distinctResult;

            // The placeholder has an empty value, which ddlExistingRightName_SelectedIndexChanged
            // treats as no selection.
            ddlExistingRightName.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));

            // Distinct removes repeated names, so each access right name is listed once.
            foreach (string rightName in query.Distinct())
            {
                ddlExistingRightName.Items.Add(new ListItem(rightName, rightName));
            }
        }

        /// <summary>
        /// Load Terminals from DB and populate dropdown list
        /// </summary>
        private void LoadTerminal()
        {
            // A department ID of -1 lists every terminal; otherwise only terminals of the user's
            // department are listed. GetDepartmentID re-reads the session on each call.
            if (GetDepartmentID() == -1)
            {
                Account.AccessError errAll = new Account.AccessError();

                List<TerminalMap> listAllTerminals = TerminalClass.GetAllTerminals("TerminalName", "asc", errAll);

                if (!errAll.NoErrorStatus)
                {
                    ucMessageBox.Show(Account.MessageController.MessageType.Error, "LoadTerminal(frmAddAccessRight), " + errAll.ErrorMessage);
                    Account.AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, "LoadTerminal(frmAddAccessRight), " + errAll.ErrorMessage);
                }

                // Placeholder with an empty value. Each real item shows "name / serial" and
                // carries the serial number as its value, which btnAdd_Click and
                // ddlTerminal_SelectedIndexChanged use as the terminal key.
                ddlTerminal.Items.Add(new ListItem("-----", ""));

                foreach (TerminalMap terminal in listAllTerminals)
                {
                    ddlTerminal.Items.Add(new ListItem(terminal.TerminalName.ToString() + " / " + terminal.TerminalSN.ToString(), terminal.TerminalSN.ToString()));
                }
                return;
            }

            Account.AccessError err = new Account.AccessError();

            // Department-limited branch; it builds the same list layout as the unrestricted
            // branch.
            List<TerminalMap> listTerminals = TerminalClass.GetTerminalsByDeptID(GetDepartmentID(), "TerminalName", "asc", err);

            if (!err.NoErrorStatus)
            {
                ucMessageBox.Show(Account.MessageController.MessageType.Error, "LoadTerminal(frmAddAccessRight), " + err.ErrorMessage);
                Account.AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, "LoadTerminal(frmAddAccessRight), " + err.ErrorMessage);
            }

            ddlTerminal.Items.Add(new ListItem("-----", ""));

            foreach (TerminalMap terminal in listTerminals)
            {
                ddlTerminal.Items.Add(new ListItem(terminal.TerminalName.ToString() + " / " + terminal.TerminalSN.ToString(), terminal.TerminalSN.ToString()));
            }
        }
        
        /// <summary>
        /// Load groups from DB and populate dropdown list
        /// </summary>
        private void LoadGroup()
        {
            // Same split as LoadTerminal: all groups for -1, otherwise the user's department only.
            if (GetDepartmentID() == -1)
            {
                Account.AccessError errAll = new Account.AccessError();

                List<GroupMap> listAllGroups = GroupClass.GetAllGroups("GroupID", "asc", errAll);

                if (!errAll.NoErrorStatus)
                {
                    ucMessageBox.Show(Account.MessageController.MessageType.Error, "LoadGroup(frmAddAccessRight), " + errAll.ErrorMessage);
                    Account.AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, "LoadGroup(frmAddAccessRight), " + errAll.ErrorMessage);
                }

                ddlGroupName.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));

                foreach (GroupMap group in listAllGroups)
                {
                    // Text shows "department/group"; the value is the numeric GroupID, which
                    // btnAdd_Click converts back with Convert.ToInt32.
                    ddlGroupName.Items.Add(new ListItem(group.DepartmentMap.DepartmentName + "/" + group.GroupName.ToString(), group.GroupID.ToString()));
                }
                return;
            }

            Account.AccessError err = new Account.AccessError();

            List<GroupMap> listGroupDetails = GroupClass.GetAllGroupsByDeptID(GetDepartmentID(), "GroupID", "asc", err);

            if (!err.NoErrorStatus)
            {
                ucMessageBox.Show(Account.MessageController.MessageType.Error, "LoadGroup(frmAddAccessRight), " + err.ErrorMessage);
                Account.AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, "LoadGroup(frmAddAccessRight), " + err.ErrorMessage);
            }

            ddlGroupName.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));

            foreach (GroupMap group in listGroupDetails)
            {
                ddlGroupName.Items.Add(new ListItem(group.DepartmentMap.DepartmentName + "/" + group.GroupName.ToString(), group.GroupID.ToString()));
            }
        }

        /// <summary>
        /// Load Time set options
        /// </summary>
        private void LoadTimeSetOption()
        {
            // Values "0" and "1" are what btnModify_Click reads: only "1" turns slots on, and any
            // other value, including the empty placeholder, turns them off.
            ddlTimeSet.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
            ddlTimeSet.Items.Add(new ListItem(GetLocalResourceObject("ListItemDisable").ToString(), "0"));
            ddlTimeSet.Items.Add(new ListItem(GetLocalResourceObject("ListItemEnable").ToString(), "1"));
        }

        /// <summary>
        /// Load Time options
        /// </summary>
        private void LoadTime()
        {
            // Add one hour option
            for (int i = 0; i < 24; i++)
            {
                // Items are added 00 to 23 in order, so an hour list's SelectedIndex equals the
                // hour, which UpdateTimePattern relies on.
                string hour = string.Format("{0:00}", i);
                ddlTimeHourFrom.Items.Add(hour);
                ddlTimeHourTo.Items.Add(hour);
            }

            // Add minute option - two options
            ddlTimeMinFrom.Items.Add("00");
            // Each minute list has two items, so its SelectedIndex is 0 or 1 and picks the first
            // or second half-hour slot of the hour. From 00/30 marks a slot's start and To 29/59
            // marks its end, which makes the range inclusive.
            ddlTimeMinFrom.Items.Add("30");
            ddlTimeMinTo.Items.Add("29");
            ddlTimeMinTo.Items.Add("59");
        }

        /// <summary>
        /// Get the gridview's day
        /// </summary>
        /// <param name="pDay">WEEKDAY</param>
        /// <returns>Day</returns>
        private string GetGridviewDayDisplay(Shared.WEEKDAY pDay)
        {
            // Any value outside the eight named days yields an empty label.
            string dayDisplay = "";

            switch (pDay)
            {
                case Shared.WEEKDAY.MONDAY:
                    dayDisplay = Mon;
                    break;

                case Shared.WEEKDAY.TUESDAY:
                    dayDisplay = Tue;
                    break;

                case Shared.WEEKDAY.WEDNESDAY:
                    dayDisplay = Wed;
                    break;

                case Shared.WEEKDAY.THURSDAY:
                    dayDisplay = Thu;
                    break;

                case Shared.WEEKDAY.FRIDAY:
                    dayDisplay = Fri;
                    break;

                case Shared.WEEKDAY.SATURDAY:
                    dayDisplay = Sat;
                    break;

                case Shared.WEEKDAY.SUNDAY:
                    dayDisplay = Sun;
                    break;

                case Shared.WEEKDAY.HOLIDAY:
                    dayDisplay = Hol;
                    break;
                default:
                    break;
            }

            return dayDisplay;
        }

        #endregion

        /// <summary>
        /// Get time schedule array and convert to dataset
        /// 1. Week days: Monday - Sunday, holiday
        /// 2. Time: 00 : 00 :30, 00 : 30 - 01 : 00, ...
        /// 3. Time schedule string of each day: 000100100011010
        /// 4. [[000100010],[100001],..]
        /// 5. To grid view: [Monday, 1(00:00-00:30), 0(00:30-01:00), 0, 1, 0, ...]
        ///                  [Tue...]
        /// </summary>
        /// <returns></returns>
        public System.Data.DataSet GetAccessRight()
        {
            System.Data.DataSet ds = new System.Data.DataSet();

            System.Data.DataTable dt = new System.Data.DataTable();

            //Modify the gridview display - retrieve time schedule array for display
            System.Data.DataColumn dcDay = new System.Data.DataColumn("Day", System.Type.GetType("System.String"));
            dt.Columns.Add(dcDay);

            // After the Day column come Time00 to Time23; each TimeNN cell holds that hour's two
            // slot characters.
            for (int i = 0; i < 24; i++)
            {
                string strTimeColumn = "Time" + string.Format("{0:00}", i);
                dcDay = new System.Data.DataColumn(strTimeColumn);
                dt.Columns.Add(dcDay);
            }

            //Direct read from session - no DB access
            string[] arrayTimeSchedule = null;

            // If the session entry is gone, the user is told, and the array is rebuilt with every
            // slot off so the grid can still render.
            if (Session["ArrayTimePattern"] != null)
            {
                arrayTimeSchedule = (string[])Session["ArrayTimePattern"];
            }
            else
            {
                ucMessageBox.Show(Account.MessageController.MessageType.Error, msgAccessRightSessionNull);
                Account.AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, msgAccessRightSessionNull);

                // re-setup
                SetupTimeScheduleArray();
                arrayTimeSchedule = (string[])Session["ArrayTimePattern"];
            }

            string detailTime = "";

            // One row per array entry, which is eight after SetupTimeScheduleArray.
            for (int i = 0; i < arrayTimeSchedule.Length; i++)
            {
                int index = 0;
                detailTime = arrayTimeSchedule[i].ToString();

                System.Data.DataRow newDR = dt.NewRow();
                newDR["Day"] = GetGridviewDayDisplay((Shared.WEEKDAY)i);

                for (int j = 0; j < 24; j++)
                {
                    // Hour j takes characters 2j and 2j+1: for a day string starting "0110",
                    // Time00 gets "01" and Time01 gets "10".
                    string time = detailTime.Substring(index, 2);

                    // Column 0 is Day, so hour j goes in column j + 1.
                    newDR[j + 1] = time;

                    index = index + 2;
                }

                dt.Rows.Add(newDR);
            }

            ds.Tables.Add(dt);

            return ds;
        }

        /// <summary>
        /// Bind data in Gridview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvAccessRight_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows carry the slot labels; header and footer rows are left alone.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Display day in first cell
                TableCell cellDayCombined = e.Row.Cells[24];
                // Cell 24 is the visible day cell; cells 0 to 23 hold the raw pairs and are hidden
                // by gvAccessRight_RowCreated.
                cellDayCombined.CssClass = "TimeScheduleDayCell";

                // Bind data to row
                for (int i = 0; i < 24; i++)
                {
                    // Raw two-character text for hour i; for example, "10" means the first
                    // half-hour is on and the second is off.
                    string timeSetString = e.Row.Cells[i].Text.ToString();

                    // The visible cell for hour i comes after the 24 hidden cells and the day
                    // cell. It holds labels named lblNN_first and lblNN_second, where NN is the
                    // two-digit hour.
                    TableCell cell = e.Row.Cells[i + 25];

                    string currentTimeLabel = "lbl" + string.Format("{0:00}", i);

                    Label firstLabel = (Label)cell.FindControl(currentTimeLabel + "_first");
                    Label secondLabel = (Label)cell.FindControl(currentTimeLabel + "_second");

                    ShowTimeSetOnGridview(firstLabel, secondLabel, timeSetString);
                } // end of for (int i = 0; i < 24; i++)
            }
        }

        /// <summary>
        /// Show time schedule on Gridview - access-granted slots display in green, removed slots display in grey
        /// </summary>
        /// <param name="pFirstLabel">First half-hourly label</param>
        /// <param name="pSecondLabel">Second half-hourly label</param>
        /// <param name="pTimeSetString">Time set string</param>
        private void ShowTimeSetOnGridview(Label pFirstLabel, Label pSecondLabel, string pTimeSetString)
        {
            // Reads only the first two characters; any character other than '1' counts as off.
            char firstHalfHourly = pTimeSetString[0];

            if (firstHalfHourly.ToString() == "1")
            {
                pFirstLabel.CssClass = "TimeScheduleEnabled";
            }
            else
            {
                pFirstLabel.CssClass = "TimeScheduleDisabled";
            }

            if (pTimeSetString[1].ToString() == "1")
            {
                pSecondLabel.CssClass = "TimeScheduleEnabled";
            }
            else
            {
                pSecondLabel.CssClass = "TimeScheduleDisabled";
            }
        }

        /// <summary>
        /// Hide hour cells which are only used for the inner loop purpose so that the table nicely fits into the page.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvAccessRight_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides cells 0 to 23 on every non-pager row, header included, so the raw pair columns
            // stay in the data but not on screen.
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                for (int i = 0; i < 24; i++)
                {
                    e.Row.Cells[i].Style.Add("display", "none");
                }
            }
        }

        /// <summary>
        /// Update the time pattern: Change access-granted slots into removed slot and add it to array each day
        /// </summary>
        /// <param name="pDay">Weekday</param>
        /// <param name="pEnabled">Enable is true, Disable is false</param>
        private void UpdateTimePattern(Shared.WEEKDAY pDay, Boolean pEnabled)
        {
            string[] arrayTimeSchedule = null;
            string timeString = "";

            if (Session["ArrayTimePattern"] != null)
            {
                arrayTimeSchedule = (string[])Session["ArrayTimePattern"];
                timeString = arrayTimeSchedule[(int)pDay].ToString();
            }
            else
            {
                // Without the session array nothing is changed; the user gets a message and the
                // method returns.
                ucMessageBox.Show(Account.MessageController.MessageType.Error, msgTimeSessionNull);
                Account.AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, msgTimeSessionNull);
                return;
            }

            char[] charTime = timeString.ToCharArray();

            for (int i = 0; i < charTime.Length; i++)
            {
                // Slot index is hour index times two plus minute index. Example: From 08:30 gives
                // 8*2+1 = 17 and To 10:29 gives 10*2+0 = 20, so slots 17 to 20 (08:30 to 10:29)
                // are set, and slots outside that range keep their value.
                if (i >= (ddlTimeHourFrom.SelectedIndex * 2 + ddlTimeMinFrom.SelectedIndex) &&
                    i <= (ddlTimeHourTo.SelectedIndex * 2 + ddlTimeMinTo.SelectedIndex))
                {
                    if (pEnabled)
                    {
                        charTime[i] = '1';
                    }
                    else
                    {
                        charTime[i] = '0';
                    }
                }
            }

            string returnTimeString = new string(charTime);

            // The array taken from session is changed in place and stored back under the same key.
            arrayTimeSchedule[(int)pDay] = returnTimeString;

            Session["ArrayTimePattern"] = arrayTimeSchedule;
        }

        #region Button Events

        /// <summary>
        /// Modify Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnModify_Click(object sender, EventArgs e)
        {
            // The values are the dropdown texts, so hours parse to 0-23 and minutes to 0, 30, 29
            // or 59.
            int hourStart = Convert.ToInt32(ddlTimeHourFrom.SelectedValue);
            int timeMinFrom = Convert.ToInt32(ddlTimeMinFrom.SelectedValue);
            int hourEnd = Convert.ToInt32(ddlTimeHourTo.SelectedValue);
            int timeMinTo = Convert.ToInt32(ddlTimeMinTo.SelectedValue);

            // Rejects an end hour before the start hour; 09:00 to 08:59 fails here.
            if (hourStart > hourEnd)
            {
                ucMessageBox.Show(Account.MessageController.MessageType.Error, msgTimeCheck);
                return;
            }

            if (hourStart == hourEnd)
            {
                // Within one hour only the minute order matters: 09:30 to 09:29 gives 30 > 29 and
                // fails, while 09:00 to 09:29 passes as the single slot 18.
                if (timeMinFrom > timeMinTo)
                {
                    ucMessageBox.Show(Account.MessageController.MessageType.Error, msgTimeCheck);
                    return;
                }
            }

            Boolean timeFlag = false;

            // Only "1" enables; "0" and the empty placeholder both clear slots.
            if (ddlTimeSet.SelectedValue == "1")
            {
                timeFlag = true;
            }

            // When Daily is ticked, the single-day boxes are ignored and all eight entries,
            // Holiday included, are updated.
            if (!chkDayDaily.Checked)
            {
                // Check Sunday day
                if (chkDaySun.Checked)
                {
                    UpdateTimePattern(Shared.WEEKDAY.SUNDAY, timeFlag);
                }

                if (chkDayMon.Checked)
                {
                    UpdateTimePattern(Shared.WEEKDAY.MONDAY, timeFlag);
                }

                if (chkDayTue.Checked)
                {
                    UpdateTimePattern(Shared.WEEKDAY.TUESDAY, timeFlag);
                }

                if (chkDayWed.Checked)
                {
                    UpdateTimePattern(Shared.WEEKDAY.WEDNESDAY, timeFlag);
                }

                if (chkDayThu.Checked)
                {
                    UpdateTimePattern(Shared.WEEKDAY.THURSDAY, timeFlag);
                }

                if (chkDayFri.Checked)
                {
                    UpdateTimePattern(Shared.WEEKDAY.FRIDAY, timeFlag);
                }

                if (chkDaySat.Checked)
                {
                    UpdateTimePattern(Shared.WEEKDAY.SATURDAY, timeFlag);
                }

                if (chkDayHoliday.Checked)
                {
                    UpdateTimePattern(Shared.WEEKDAY.HOLIDAY, timeFlag);
                }
            }
            else
            {
                // Check daily

                UpdateTimePattern(Shared.WEEKDAY.SUNDAY, timeFlag);
                UpdateTimePattern(Shared.WEEKDAY.MONDAY, timeFlag);
                UpdateTimePattern(Shared.WEEKDAY.TUESDAY, timeFlag);
                UpdateTimePattern(Shared.WEEKDAY.WEDNESDAY, timeFlag);
                UpdateTimePattern(Shared.WEEKDAY.THURSDAY, timeFlag);
                UpdateTimePattern(Shared.WEEKDAY.FRIDAY, timeFlag);
                UpdateTimePattern(Shared.WEEKDAY.SATURDAY, timeFlag);
                UpdateTimePattern(Shared.WEEKDAY.HOLIDAY, timeFlag);
            }

            // Rebinding redraws the grid from its data source so the changed slots show.
            gvAccessRight.DataBind();
        }

        /// <summary>
        /// Add Button
        /// 1. Add to groupRights table: AccessRightsName, Day, TerminalID, TimeData (000110010110101010100),DepartmentID, CreatedBy
        /// 2. Add to group table: GroupID, GroupName
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // Group and terminal come from dropdown values set in LoadGroup and LoadTerminal. The
            // group value must be numeric, and the quick access value must be text that
            // Convert.ToBoolean accepts, such as "True" or "False".
            int groupID = Convert.ToInt32(ddlGroupName.SelectedValue);
            string terminalSN = ddlTerminal.SelectedValue;
            string accessRightName = txtAcessRightName.Text;
            Boolean quickAccess = true;
            quickAccess = Convert.ToBoolean(optQuickAccess.SelectedValue);

            Account.AppLogClass.WriteLog("AccessManager", Account.LogLevel.INFO, "Adding access right - " + "rightName:[" + accessRightName + "], " +
                                                     "groupID:[" + groupID + "], " +
                                                     "groupName:[" + ddlGroupName.SelectedItem.Text + "], " +
                                                     "terminalSN:[" + terminalSN + "], " +
                                                     "quickAccess:[" + quickAccess + "]");

            // The saved schedule is whatever the session array holds at this moment, including
            // edits from btnModify_Click and any pattern loaded from an existing right.
            if (Session["ArrayTimePattern"] == null)
            {
                ucMessageBox.Show(Account.MessageController.MessageType.Error, msgAddSessionNull);
                Account.AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, msgAddSessionNull);
                return;
            }

            Account.AccessError err = new Account.AccessError();

            GroupClass.AddAccessRight(accessRightName, groupID, terminalSN, quickAccess, (string[])Session["ArrayTimePattern"], err);

            if (!err.NoErrorStatus)
            {
                ucMessageBox.Show(Account.MessageController.MessageType.Error, err.ErrorMessage);
                Account.AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, err.ErrorMessage);
                return;
            }

            // The success text is built as prefix, bracketed name, suffix; for a right named Night
            // shift it reads msgAccessRight, then [Night shift], then msgAddSuccess.
            ucMessageBox.Show(Account.MessageController.MessageType.Success, msgAccessRight + " [" + accessRightName + "] " + msgAddSuccess);
            Account.AppLogClass.WriteLog("AccessManager", Account.LogLevel.INFO, msgAccessRight + " [" + accessRightName + "] " + msgAddSuccess);
        }

        #endregion

        /// <summary>
        /// Selection index of the existing right name 
        /// 1. Pass parameter to SP
        /// 2. Get result array for displaying the gridview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddlExistingRightName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An empty value is the placeholder item added by LoadExistingAccessRight.
            if (ddlExistingRightName.SelectedValue == "")
            {
                return;
            }

            Account.AccessError err = new Account.AccessError();

            IList<GroupRightsMap> result = GroupClass.GetGroupRightsByName(ddlExistingRightName.SelectedValue, err);

            if (!err.NoErrorStatus)
            {
                ucMessageBox.Show(Account.MessageController.MessageType.Error, "ddlExistingRightName_SelectedIndexChanged - " + err.ErrorMessage);
                Account.AppLogClass.WriteLog("AccessManager", Account.LogLevel.ERROR, "ddlExistingRightName_SelectedIndexChanged - " + err.ErrorMessage);
                return;
            }

            if (result.Count > 0)
            {
                // Starting from an all-off array means days absent from the result stay off
                // instead of keeping earlier edits.
                SetupTimeScheduleArray();
                string[] arrayTimeSchedule = (string[])Session["ArrayTimePattern"];

                foreach (GroupRightsMap group_right in result)
                {
                    // WeekDay text is matched to the enum name ignoring case, so "monday" and
                    // "MONDAY" map to the same entry; the enum's integer value picks the array
                    // slot.
                    Shared.WEEKDAY id = (Shared.WEEKDAY)Enum.Parse(typeof(Shared.WEEKDAY), group_right.WeekDay, true);
                    arrayTimeSchedule[(int)id] = group_right.TimePattern;
                }
                Session["ArrayTimePattern"] = arrayTimeSchedule;
                gvAccessRight.DataBind();
            }
            else
            {
                // When no rows are found, the array is cleared but the grid is not rebound in this
                // branch.
                SetupTimeScheduleArray();
            }
        }

        /// <summary>
        /// Quick access. Disable this feature if hardware version 3.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddlTerminal_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The value is the terminal serial set in LoadTerminal, or the empty value of the
            // placeholder.
            string terminalSN = ddlTerminal.SelectedValue;
            Account.AccessError err = new Account.AccessError();
            TerminalMap terminal = TerminalClass.GetTerminalByTerminalID(terminalSN, err);

            // The object cast makes this a plain reference check that ignores any == overload on
            // TerminalMap. When no terminal is found, the quick access controls are left as they
            // are.
            if ((object)terminal == null)
            {
                return;
            }

            // For this hardware version the radio list is locked with the enable option chosen;
            // any other terminal unlocks the list. Both branches reset the choice to enable.
            if (terminal.TerminalProperties.HardwareVersion == TERMINAL_VERSION.VERSION_MODEL_WD)
            {
                // Disable radiolist
                optQuickAccess.Enabled = false;

                // Set to enable with quick access
                liDisable.Selected = false;
                liEnable.Selected = true;
            }
            else
            {
                optQuickAccess.Enabled = true;

                liDisable.Selected = false;
                liEnable.Selected = true;
            }
        }

        #region Language Manager

        /// <summary>
        /// Load language dependent strings for error message
        /// </summary>
        private void LoadLangStrings()
        {
            // GetLocalResourceObject reads this page's local resources for the current UI culture,
            // so each key used here must exist there.
            TextBoxWatermarkExtender2.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender2").ToString();
            msgAccessRightSessionNull = GetLocalResourceObject("msgAccessRightSessionNull").ToString();
            msgTimeSessionNull = GetLocalResourceObject("msgTimeSessionNull").ToString();
            msgTimeCheck = GetLocalResourceObject("msgTimeCheck").ToString();
            msgAddSessionNull = GetLocalResourceObject("msgAddSessionNull").ToString();
            msgAccessRight = GetLocalResourceObject("msgAccessRight").ToString();
            msgAddSuccess = GetLocalResourceObject("msgAddSuccess").ToString();

            Mon = GetLocalResourceObject("Mon").ToString();
            Tue = GetLocalResourceObject("Tue").ToString();
            Wed = GetLocalResourceObject("Wed").ToString();
            Thu = GetLocalResourceObject("Thu").ToString();
            Fri = GetLocalResourceObject("Fri").ToString();
            Sat = GetLocalResourceObject("Sat").ToString();
            Sun = GetLocalResourceObject("Sun").ToString();
            Hol = GetLocalResourceObject("Hol").ToString();
        }

        #endregion
    }
}
