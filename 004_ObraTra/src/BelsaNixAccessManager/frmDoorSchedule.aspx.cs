/*
 * Lets a user edit a weekly door-open schedule for an access terminal and send it to that
 * terminal. The working schedule lives in Session["ArrayTimePattern"] as eight strings of 48
 * '0'/'1' characters, one character per half-hour slot and one string per WEEKDAY value. First
 * load fills it with all '0', and choosing a terminal in ddlTerminal or ddlExistingDoorSchedule
 * replaces it with that terminal's stored schedule. btnModify_Click changes a slot range on the
 * chosen days in the session array only, and btnSetup_Click writes the whole array to the terminal
 * selected in ddlTerminal. GetDoorSchedule turns the array into one row per day with 24
 * two-character hour cells, which the RowCreated and RowDataBound handlers hide and turn into
 * styled half-hour labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using AccessManagerCore;
using ObraTra.Shared;
using ObraTra.Account;

namespace ObraTra.BelsaNixAccessManager
{

    public partial class frmDoorSchedule : System.Web.UI.Page
    {
        /// <summary>
        /// Fixed text shown when btnModify_Click ends up with no day selected; unlike the other
        /// messages it is not read from the page resources.
        /// </summary>
        private string msgEmptyDaysSelection = "Empty Day selection";
        /// <summary>
        /// Localized messages, filled by LoadLangStrings on every request because each request gets
        /// a new page object whose instance fields start empty.
        /// </summary>
        private string msgTimeCheck;        
        private string msgTerminal;
        private string msgUpdateSuccess;
        private string msgDSSessionNull;
        private string msgTimeSessionNull;
        
        /// <summary>
        /// Localized day names for the grid's Day column; being static, they are shared by every
        /// page instance and rewritten by LoadLangStrings on each request.
        /// </summary>
        private static string Mon;
        private static string Tue;
        private static string Wed;
        private static string Thu;
        private static string Fri;
        private static string Sat;
        private static string Sun;
        private static string Hol;


        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden at the start of every request so a message from an earlier postback does not
            // linger.
            ucMessageBox.Visible = false;
            // Runs before the IsPostBack check because the postback handlers need the message
            // fields too.
            LoadLangStrings();
            if (!IsPostBack)
            {
                // LoadTerminal fills both lists first; LoadExistingDoorScheduleByTerminal then
                // clears and refills ddlExistingDoorSchedule so it leaves out whatever terminal
                // ddlTerminal starts on.
                LoadTerminal();
                LoadExistingDoorScheduleByTerminal();                
                LoadTime();
                LoadTimeSetOption();
                // The session array is only created on first load; later postbacks read and change
                // the one stored here.
                SetupTimeScheduleArray();
            }
        }

        private void SetupTimeScheduleArray()
        {
            // Create the Array. An array row each for each day in a week. Data default = "00" which mean both first part (00-29) and second part (30-59)
            // of each hour are turn off, so door is always locked.  
            string[] arrTimePattern = new string[8];
            // 48 characters = 24 hours × 2 half-hour slots; character 2h covers h:00–h:29 and
            // character 2h+1 covers h:30–h:59, matching the minute lists in LoadTime.
            string sTimePatternData = "000000000000000000000000000000000000000000000000";
            for (int i = 0; i < arrTimePattern.Length; i++)
            {
                arrTimePattern[i] = sTimePatternData;
            }
            
            // Overwrites any pattern already in session, so this also serves as the reset when a
            // terminal has no stored schedule.
            Session["ArrayTimePattern"] = arrTimePattern;
        }

        private void LoadTime()
        {
            // The hour lists hold no placeholder, so an hour's SelectedIndex equals its value;
            // UpdateTimePattern depends on this when it turns SelectedIndex into a slot.
            for (int i = 0; i < 24; i++)
            {
                string sTimeDisplay = string.Format("{0:00}", i);
                ddlTimeHourFrom.Items.Add(sTimeDisplay);
                ddlTimeHourTo.Items.Add(sTimeDisplay);
            }

            // "From" minutes start a half hour and "To" minutes end one, so index 0 means the
            // first half and index 1 the second half on both sides.
            ddlTimeMinFrom.Items.Add("00");
            ddlTimeMinFrom.Items.Add("30");
            ddlTimeMinTo.Items.Add("29");
            ddlTimeMinTo.Items.Add("59");            
        }

        private void LoadTimeSetOption()
        {
            // Only the value "1" turns slots on in btnModify_Click; the placeholder "" and "0"
            // both clear them.
            ddlTimeSet.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect1").ToString(), ""));
            ddlTimeSet.Items.Add(new ListItem(GetLocalResourceObject("ListItemDisable").ToString(), "0"));
            ddlTimeSet.Items.Add(new ListItem(GetLocalResourceObject("ListItemEnable").ToString(), "1"));
        }

        /// <summary>
        /// Returns the user's department from the first row of the UserPermission DataSet, or -1
        /// when the session entry is missing, there are no tables, the stored value is "-1" or it
        /// is not an integer; -1 is taken by the callers as "all terminals".
        /// </summary>
        private int GetDepartmentID()
        {
            int iDeptID = -1;

            if (Session["UserPermission"] != null)
            {
                DataSet dsDept = (DataSet)Session["UserPermission"];
                // Leaves iDeptID at -1 when the DataSet has no tables or the stored department is
                // "-1".
                if ((dsDept.Tables.Count > 0) && (dsDept.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1"))
                {
                    if (!int.TryParse(dsDept.Tables[0].Rows[0]["DepartmentID"].ToString(), out iDeptID))
                    {
                        iDeptID = -1;
                    }
                }
            }
            return iDeptID;
        }

        private void LoadTerminal()
        {
            // Without a department the user sees every terminal; otherwise only that department's
            // terminals are listed.
            if (GetDepartmentID() == -1)
            {
                AccessError pError = new AccessError();
                List<TerminalMap> resTerminal = TerminalClass.GetAllTerminals("TerminalName", "asc", pError);
                if (!pError.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadTerminal(frmDoorSchedule), " + pError.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadTerminal(frmDoorSchedule), " + pError.ErrorMessage);
                }
                var results = resTerminal.GetEnumerator();
                // Both lists get a blank-valued placeholder here; the department branch adds none,
                // so its lists start on the first terminal.
                ddlTerminal.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
                ddlExistingDoorSchedule.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
                while (results.MoveNext())
                {
                    TerminalMap terminalMap = results.Current;
                    // The item text is "name / serial" and the value is the serial, which the
                    // other handlers pass on as the terminal ID.
                    ddlTerminal.Items.Add(new ListItem(terminalMap.TerminalName.ToString() + " / " + terminalMap.TerminalSN.ToString(), terminalMap.TerminalSN.ToString()));
                    ddlExistingDoorSchedule.Items.Add(new ListItem(terminalMap.TerminalName.ToString() + " / " + terminalMap.TerminalSN.ToString(), terminalMap.TerminalSN.ToString()));
                }
            }
            else
            {
                AccessError eError = new AccessError();
                List<TerminalMap> eResTerminal = TerminalClass.GetTerminalsByDeptID(GetDepartmentID(), "TerminalName", "asc", eError);
                if (!eError.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadTerminal(frmDoorSchedule), " + eError.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadTerminal(frmDoorSchedule), " + eError.ErrorMessage);
                }
                var eResults = eResTerminal.GetEnumerator();

                while (eResults.MoveNext())
                {
                    TerminalMap terminalMap = eResults.Current;
                    ddlTerminal.Items.Add(new ListItem(terminalMap.TerminalName.ToString() + " / " + terminalMap.TerminalSN.ToString(), terminalMap.TerminalSN.ToString()));
                    ddlExistingDoorSchedule.Items.Add(new ListItem(terminalMap.TerminalName.ToString() + " / " + terminalMap.TerminalSN.ToString(), terminalMap.TerminalSN.ToString()));
                }
            }
        }

        /// <summary>
        /// Rebuilds ddlExistingDoorSchedule with the same terminal query as LoadTerminal, but
        /// without the terminal now selected in ddlTerminal, so a schedule can only be copied from
        /// another terminal. Clearing the list also resets its selection to the placeholder.
        /// </summary>
        private void LoadExistingDoorScheduleByTerminal()
        {
            AccessError pError = new AccessError();
            int iDeptID = GetDepartmentID();
            // Same department rule as LoadTerminal: -1 lists all terminals.
            List<TerminalMap> resTerminal = (iDeptID == -1)
                ? TerminalClass.GetAllTerminals("TerminalName", "asc", pError)
                : TerminalClass.GetTerminalsByDeptID(iDeptID, "TerminalName", "asc", pError);
            if (!pError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadExistingDoorScheduleByTerminal, " + pError.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadExistingDoorScheduleByTerminal, " + pError.ErrorMessage);
            }
            else
            {
                var results = resTerminal.GetEnumerator();

                ddlExistingDoorSchedule.Items.Clear();
                ddlExistingDoorSchedule.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
                while (results.MoveNext())
                {
                    TerminalMap terminalMap = results.Current;
                    // With the placeholder selected, the value is "", so no terminal is left out.
                    if (terminalMap.TerminalSN != ddlTerminal.SelectedValue)
                    {
                        ddlExistingDoorSchedule.Items.Add(new ListItem(terminalMap.TerminalName.ToString() + " / " + terminalMap.TerminalSN.ToString(), terminalMap.TerminalSN.ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// Loads another terminal's stored schedule into the session array; btnSetup_Click can then
        /// write it to the terminal in ddlTerminal, which copies the schedule across.
        /// </summary>
        protected void ddlExistingDoorSchedule_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The placeholder leaves the session array as it is.
            if(ddlExistingDoorSchedule.SelectedValue == "")
            {
                return;
            }

            AccessError pError = new AccessError();
            List<DoorScheduleMap> resDoorScheduleMap = DoorScheduleClass.GetDoorScheduleByTerminalID(ddlExistingDoorSchedule.SelectedValue, pError);
            if (!pError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "ddlExistingDoorSchedule_SelectedIndexChanged - " + pError.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "ddlExistingDoorSchedule_SelectedIndexChanged - " + pError.ErrorMessage);
                return;
            }

            // An empty result resets the pattern to all '0' rather than keeping the previous
            // pattern.
            if (resDoorScheduleMap.Count > 0)
            {
                // Create the Array. An array row each for each day in a week.
                string[] arrTimePattern = new string[8];
                int iArrayIndex = 0;

                // Get back time pattern. First convert door status back to 0 or 1.
                string sTimePatternData = "";
                foreach (var doorScheduleMap in resDoorScheduleMap)
                {
                    // Only status "66" counts as an enabled slot; any other status becomes '0'.
                    if (doorScheduleMap.DoorStatus == "66")
                    {
                        sTimePatternData = sTimePatternData + '1';
                    }
                    else
                    {
                        sTimePatternData = sTimePatternData + '0';
                    }

                    // Records are taken in list order, and every 48 of them complete the next day
                    // row; a final run of fewer than 48 is not stored.
                    if (sTimePatternData.Length == 48)
                    {
                        arrTimePattern[iArrayIndex] = sTimePatternData;
                        sTimePatternData = "";
                        iArrayIndex = iArrayIndex + 1;
                    }
                }

                // Replaces the session array wholesale, discarding unsaved edits made with Modify.
                Session["ArrayTimePattern"] = arrTimePattern;
            }
            else
            {
                SetupTimeScheduleArray();
            }

            // Display to Gridview
            gvDoorSchedule.DataBind();
        }

        /// <summary>
        /// Switching the target terminal shows that terminal's stored schedule, so later edits
        /// apply on top of what it already has.
        /// </summary>
        protected void ddlTerminal_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs before the placeholder check so the copy list always matches the current
            // ddlTerminal choice.
            LoadExistingDoorScheduleByTerminal();
            if (ddlTerminal.SelectedValue == "")
            {
                // Choosing the placeholder keeps the current session pattern.
                return;
            }

            AccessError pError = new AccessError();
            List<DoorScheduleMap> resDoorScheduleMap = DoorScheduleClass.GetDoorScheduleByTerminalID(ddlTerminal.SelectedValue, pError);
            if (!pError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "ddlTerminal_SelectedIndexChanged - " + pError.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "ddlTerminal_SelectedIndexChanged - " + pError.ErrorMessage);
                return;
            }

            // Same record-to-pattern conversion as ddlExistingDoorSchedule_SelectedIndexChanged:
            // "66" gives '1', each run of 48 gives one day row, and no records resets everything
            // to '0'.
            if (resDoorScheduleMap.Count > 0)
            {
                // Create the Array. An array row each for each day in a week.
                string[] arrTimePattern = new string[8];
                int iArrayIndex = 0;

                // Get back time pattern. First convert door status back to 0 or 1.
                string sTimePatternData = "";
                foreach (var doorScheduleMap in resDoorScheduleMap)
                {
                    if (doorScheduleMap.DoorStatus == "66")
                    {
                        sTimePatternData = sTimePatternData + '1';
                    }
                    else
                    {
                        sTimePatternData = sTimePatternData + '0';
                    }

                    if (sTimePatternData.Length == 48)
                    {
                        arrTimePattern[iArrayIndex] = sTimePatternData;
                        sTimePatternData = "";
                        iArrayIndex = iArrayIndex + 1;
                    }
                }

                Session["ArrayTimePattern"] = arrTimePattern;
            }
            else
            {
                SetupTimeScheduleArray();
            }

            // Display to Gridview
            gvDoorSchedule.DataBind();
        }

        /// <summary>
        /// Applies the chosen time set to a half-hour range on the chosen days, changing only the
        /// session array; nothing reaches the terminal until btnSetup_Click.
        /// </summary>
        protected void btnModify_Click(object sender, EventArgs e)
        {
            int iHrFrom   = int.Parse(ddlTimeHourFrom.SelectedValue);
            int iMinFrom = int.Parse(ddlTimeMinFrom.SelectedValue);            
            int iHrTo     = int.Parse(ddlTimeHourTo.SelectedValue);
            int iMinTo = int.Parse(ddlTimeMinTo.SelectedValue);

            // The range must not run backwards. Example: 08:30 to 08:29 has equal hours and 30 >
            // 29, so it is rejected, while 08:00 to 08:29 and 08:30 to 08:59 pass.
            if (iHrFrom > iHrTo)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgTimeCheck);
                return;
            }

            if ((iHrFrom == iHrTo) && (iMinFrom > iMinTo))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgTimeCheck);
                return;
            }

            bool bTimeSetValue = false;
            // Any value other than "1" clears the range.
            if (ddlTimeSet.SelectedValue == "1")
            {
                bTimeSetValue = true;
            }

            // Apply selected tiem set to data array
            IList<WEEKDAY> pWeekdayCollection = new List<WEEKDAY>() { };
            // Daily takes precedence: when it is checked, the single-day boxes are ignored and all
            // eight rows, holiday included, get the same change.
            if (!chkDayDaily.Checked)
            {
                if (chkDaySun.Checked)
                {
                    UpdateTimePattern(WEEKDAY.SUNDAY, bTimeSetValue);
                    pWeekdayCollection.Add(WEEKDAY.SUNDAY);
                }
                if (chkDayMon.Checked)
                {
                    UpdateTimePattern(WEEKDAY.MONDAY, bTimeSetValue);
                    pWeekdayCollection.Add(WEEKDAY.MONDAY);
                }
                if (chkDayTue.Checked)
                {
                    UpdateTimePattern(WEEKDAY.TUESDAY, bTimeSetValue);
                    pWeekdayCollection.Add(WEEKDAY.TUESDAY);
                }
                if (chkDayWed.Checked)
                {
                    UpdateTimePattern(WEEKDAY.WEDNESDAY, bTimeSetValue);
                    pWeekdayCollection.Add(WEEKDAY.WEDNESDAY);
                }
                if (chkDayThu.Checked)
                {
                    UpdateTimePattern(WEEKDAY.THURSDAY, bTimeSetValue);
                    pWeekdayCollection.Add(WEEKDAY.THURSDAY);
                }
                if (chkDayFri.Checked)
                {
                    UpdateTimePattern(WEEKDAY.FRIDAY, bTimeSetValue);
                    pWeekdayCollection.Add(WEEKDAY.FRIDAY);
                }
                if (chkDaySat.Checked)
                {
                    UpdateTimePattern(WEEKDAY.SATURDAY, bTimeSetValue);
                    pWeekdayCollection.Add(WEEKDAY.SATURDAY);
                }
                if (chkDayHoliday.Checked)
                {
                    UpdateTimePattern(WEEKDAY.HOLIDAY, bTimeSetValue);
                    pWeekdayCollection.Add(WEEKDAY.MONDAY);
                }
            }
            else
            {    // If user checks Daily, update to all day with new the same time set. Assign all days to pWeekdayCollection.
                UpdateTimePattern(WEEKDAY.SUNDAY, bTimeSetValue);
                UpdateTimePattern(WEEKDAY.MONDAY, bTimeSetValue);
                UpdateTimePattern(WEEKDAY.TUESDAY, bTimeSetValue);
                UpdateTimePattern(WEEKDAY.WEDNESDAY, bTimeSetValue);
                UpdateTimePattern(WEEKDAY.THURSDAY, bTimeSetValue);
                UpdateTimePattern(WEEKDAY.FRIDAY, bTimeSetValue);
                UpdateTimePattern(WEEKDAY.SATURDAY, bTimeSetValue);
                UpdateTimePattern(WEEKDAY.HOLIDAY, bTimeSetValue);
                pWeekdayCollection.Add(WEEKDAY.SUNDAY);
                pWeekdayCollection.Add(WEEKDAY.MONDAY);
                pWeekdayCollection.Add(WEEKDAY.TUESDAY);
                pWeekdayCollection.Add(WEEKDAY.WEDNESDAY);
                pWeekdayCollection.Add(WEEKDAY.THURSDAY);
                pWeekdayCollection.Add(WEEKDAY.FRIDAY);
                pWeekdayCollection.Add(WEEKDAY.SATURDAY);
                pWeekdayCollection.Add(WEEKDAY.HOLIDAY);
            }

            // pWeekdayCollection only feeds this check; it is empty only when neither a day box
            // nor Daily was checked, in which case no row was changed.
            if (pWeekdayCollection.Count == 0)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgEmptyDaysSelection);
                return;
            }
            else
            {
                // Display to Gridview
                gvDoorSchedule.DataBind();
            }
        }

        /// <summary>
        /// Sends the whole session pattern, not only the changed rows, to the terminal whose serial
        /// is selected in ddlTerminal.
        /// </summary>
        protected void btnSetup_Click(object sender, EventArgs e)
        {
            string sCondition = ddlTerminal.SelectedValue;
            // A missing pattern, for example after the session has ended, stops the update before
            // anything is sent.
            if (Session["ArrayTimePattern"] == null)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "btnSetup_Click session is null");
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "btnSetup_Click session is null");
                return;
            }

            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, "Updating door open schedule - terminalID:[" + sCondition + "]");
            AccessError pError = new AccessError();
            DoorScheduleClass.SetupDoorOpenSchedule(sCondition, (string[])Session["ArrayTimePattern"], pError);
            if (!pError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, pError.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, pError.ErrorMessage);
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Success, msgTerminal + " [" + sCondition + "] " + msgUpdateSuccess);
                AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgTerminal + " [" + sCondition + "] " + msgUpdateSuccess);
            }
        }

        /// <summary>
        /// Maps a WEEKDAY to its localized name from LoadLangStrings; an unlisted value gives an
        /// empty string.
        /// </summary>
        private string GetGridviewDayDisplay(WEEKDAY pDay)
        {
            string sGridviewDayDisplay = "";
            switch (pDay)
            {
                case WEEKDAY.MONDAY:
                    sGridviewDayDisplay = Mon;
                    break;
                case WEEKDAY.TUESDAY:
                    sGridviewDayDisplay = Tue;
                    break;
                case WEEKDAY.WEDNESDAY:
                    sGridviewDayDisplay = Wed;
                    break;
                case WEEKDAY.THURSDAY:
                    sGridviewDayDisplay = Thu;
                    break;
                case WEEKDAY.FRIDAY:
                    sGridviewDayDisplay = Fri;                  
                    break;
                case WEEKDAY.SATURDAY:
                    sGridviewDayDisplay = Sat;
                    break;
                case WEEKDAY.SUNDAY:
                    sGridviewDayDisplay = Sun;
                    break;
                case WEEKDAY.HOLIDAY:
                    sGridviewDayDisplay = Hol;
                    break;
                default:
                    break;
            }
            return sGridviewDayDisplay;
        }

        /// <summary>
        /// Builds one table with a Day column followed by Time00 to Time23, and one row per session
        /// array entry; each hour cell holds that hour's two slot characters.
        /// </summary>
        public DataSet GetDoorSchedule()
        {
            // Create new DataTable and DataSource objects.
            DataSet dsDoorSchedule = new DataSet();
            DataTable dtDoorSchedule = new DataTable();
            DataColumn colDay = new DataColumn("Day", System.Type.GetType("System.String"));
            dtDoorSchedule.Columns.Add(colDay);

            // Add 25 DataColumns to the DataTable. One for WEEKDAY, and then the 24 hour column
            int iColCount = 0;
            DataColumn colHour;
            string sColHourColData;
            for (iColCount = 0; iColCount < 24; iColCount++)
            {
                sColHourColData = "Time" + string.Format("{0:00}", iColCount);
                colHour = new DataColumn(sColHourColData);
                dtDoorSchedule.Columns.Add(colHour);
            }
           
            // Add data to the GridView. One row for each day, Column 1 for Day, Column others for Hour.
            string[] arrTimePattern = null;
            // A missing session array is reported and replaced by the all-'0' default so the grid
            // still renders.
            if(Session["ArrayTimePattern"] != null)
            {
                arrTimePattern = (string[])Session["ArrayTimePattern"];
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgDSSessionNull);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgDSSessionNull);
                SetupTimeScheduleArray();
                arrTimePattern = (string[])Session["ArrayTimePattern"];
            }

            String sTimePatternData = "";
            for (int iRowCount = 0; iRowCount < arrTimePattern.Length; iRowCount++)
            {
                int iRowPositionToSplit = 0;
                sTimePatternData = arrTimePattern[iRowCount].ToString();

                DataRow rowDoorSchedule = dtDoorSchedule.NewRow();
                // The row index is cast directly to WEEKDAY, the same index that UpdateTimePattern
                // uses when it writes a day.
                rowDoorSchedule["Day"] = GetGridviewDayDisplay((WEEKDAY)iRowCount);

                for (int iHourCount = 0; iHourCount < 24; iHourCount++)
                {
                    // Takes characters 2h and 2h+1 for hour h. Example: if slots 16 and 17 are '1'
                    // and '0', Time08 gets "10", meaning the door is enabled from 08:00 to 08:29
                    // only.
                    string sHourString = sTimePatternData.Substring(iRowPositionToSplit, 2);
                    rowDoorSchedule[iHourCount + 1] = sHourString;  // Hour column start from 1. 0 is for Day column.
                    iRowPositionToSplit = iRowPositionToSplit + 2;
                }
                dtDoorSchedule.Rows.Add(rowDoorSchedule);
            }

            dsDoorSchedule.Tables.Add(dtDoorSchedule);
            return dsDoorSchedule;
        }

        /// <summary>
        /// Sets or clears the slots from the "From" selection to the "To" selection, both
        /// inclusive, in one day row of the session array, then stores the array back.
        /// </summary>
        private void UpdateTimePattern(WEEKDAY pDay, bool pEnabled)
        {
            string[] arrTimePattern = null;            
            string sTimePatternData = "";
            
            // With no session array, the message is shown and this day is left unchanged;
            // btnModify_Click still goes on with the other days.
            if (Session["ArrayTimePattern"] != null)
            {
                arrTimePattern = (string[])Session["ArrayTimePattern"];
                sTimePatternData = arrTimePattern[(int)pDay].ToString();
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgTimeSessionNull);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgTimeSessionNull);
                return;
            }

            char[] arryTimePattern = sTimePatternData.ToCharArray();
            int iCharIndex;
            for (iCharIndex = 0; iCharIndex < arryTimePattern.Length; iCharIndex++)
            {
                // The slot index is the hour index × 2 plus the minute index. Example: From 08:30
                // gives 8×2+1 = 17 and To 17:29 gives 17×2+0 = 34, so slots 17 to 34 change,
                // covering 08:30 through 17:29.
                if ((iCharIndex >= ((ddlTimeHourFrom.SelectedIndex * 2) + ddlTimeMinFrom.SelectedIndex)) &&
                    (iCharIndex <= ((ddlTimeHourTo.SelectedIndex * 2) + ddlTimeMinTo.SelectedIndex)))
                {
                    if (pEnabled == true)
                    {
                        arryTimePattern[iCharIndex] = '1';
                    }
                    else
                    {
                        arryTimePattern[iCharIndex] = '0';
                    }
                }
            }
            
            // Strings are immutable, so the edited characters are rebuilt into a new string and
            // put back into the array at the day's index.
            string sTimePattern = new string(arryTimePattern);
            arrTimePattern[(int)pDay] = sTimePattern;
            Session["ArrayTimePattern"] = arrTimePattern;
        }

        /// <summary>
        /// Turns each data row's raw hour strings into styled half-hour labels; header and footer
        /// rows are not touched.
        /// </summary>
        protected void gvDoorSchedule_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The code treats cell 24 as the day-name cell, cells 0–23 as the hidden raw hour
                // values and cells 25–48 as the template cells that hold the labels.
                TableCell tDayDisplay = e.Row.Cells[24];
                tDayDisplay.CssClass = "TimeScheduleDayCell";

                for (int i = 0; i < 24; i++)
                {
                    string sHourString = e.Row.Cells[i].Text.ToString();

                    TableCell tHourDisplay = e.Row.Cells[i + 25];
                    // Labels are looked up by name as lblHH_first and lblHH_second, with HH as two
                    // digits; for example, lbl08_first covers 08:00–08:29.
                    string LabelName = "lbl" + string.Format("{0:00}", i);
                    Label lblFirstPart = (Label)tHourDisplay.FindControl(LabelName + "_first");
                    Label lblSecondPart = (Label)tHourDisplay.FindControl(LabelName + "_second");

                    ShowTimeSetOnGridview(lblFirstPart, lblSecondPart, sHourString);
                }
            }
            
        }

        /// <summary>
        /// Character 0 of the hour string styles the first-half label and character 1 styles the
        /// second-half label; only '1' gives the enabled class.
        /// </summary>
        private void ShowTimeSetOnGridview(Label pFirstLabel, Label pSecondLabel, string pTimeSetString)
        {
            char cFirstPart = pTimeSetString[0];
            if (cFirstPart.ToString() == "1")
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
        /// Hides the first 24 cells of header, data and footer rows with inline CSS; the cells stay
        /// in the row so RowDataBound can still read their text.
        /// </summary>
        protected void gvDoorSchedule_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                for (int i = 0; i < 24; i++)
                {
                    e.Row.Cells[i].Style.Add("display", "none");
                }
            }
        }

        /// <summary>
        /// Reads every localized string for the page; it is called on each request, before any
        /// handler uses the strings.
        /// </summary>
        private void LoadLangStrings()
        {
            msgTimeCheck = GetLocalResourceObject("msgTimeCheck").ToString();
            msgTerminal = GetLocalResourceObject("msgTerminal").ToString();
            msgUpdateSuccess = GetLocalResourceObject("msgUpdateSuccess").ToString();
            msgDSSessionNull = GetLocalResourceObject("msgDSSessionNull").ToString();
            msgTimeSessionNull = GetLocalResourceObject("msgTimeSessionNull").ToString();

            Mon = GetLocalResourceObject("Mon").ToString();
            Tue = GetLocalResourceObject("Tue").ToString();
            Wed = GetLocalResourceObject("Wed").ToString();
            Thu = GetLocalResourceObject("Thu").ToString();
            Fri = GetLocalResourceObject("Fri").ToString();
            Sat = GetLocalResourceObject("Sat").ToString();
            Sun = GetLocalResourceObject("Sun").ToString();
            Hol = GetLocalResourceObject("Hol").ToString();
        }
    }
}
