/*
 * Lets a user view and edit, for one terminal, a weekly schedule of which trigger is active in
 * each half-hour slot, and then send that schedule to the trigger service. The working schedule is
 * kept in Session as two jagged arrays of eight days by 48 slots, created empty by
 * SetupTimeScheduleArray: TriggerSchedule holds each slot's triggerType name and TriggerToolTip
 * holds its trigger display name. Choosing a terminal refills both arrays from that terminal's
 * stored time patterns. Modify writes or clears a time range on the chosen days, and Setup passes
 * the name array to TriggerClass.SetupTriggerSchedule. GetScheduleAM and GetSchedulePM turn the
 * arrays into tables covering slots 0–23 and 24–47, and RefreshScheduleGridview rebinds both grids
 * after each change.
 */
using System;
using System.Data;
using AccessManagerCore;
using ObraTra.Account;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using AjaxControlToolkit;

using ObraTra.BelsaNixAccessWSDL;
using ObraTra.Shared;



namespace ObraTra.BelsaNixAccessManager
{
    /// <summary>
    /// State that must survive postbacks lives in Session under TriggerSchedule and TriggerToolTip,
    /// not in fields; the private message and day-name fields are refilled by LoadLangStrings on
    /// every request.
    /// </summary>
    public class frmTriggerScheduleSetup : System.Web.UI.Page
    {
        protected Localize Localize1;
        protected MessageController ucMessageBox;
        protected Localize Localize2;
        protected Label lblTerminal;
        protected DropDownList ddlTerminal;
        protected RequiredFieldValidator TerminalRequired;
        protected Localize Localize3;
        protected TabContainer tbContainerUserInfo;
        protected TabPanel tbPanel1;
        protected GridView gvTriggerScheduleAM;
        protected ObjectDataSource objDataSourceTriggerScheduleAM;
        protected TabPanel TabPanel2;
        protected GridView gvTriggerSchedulePM;
        protected ObjectDataSource objDataSourceTriggerSchedulePM;
        protected Localize Localize4;
        protected Label Label1;
        protected DropDownList ddlTrigger;
        protected RequiredFieldValidator TriggerRequired;
        protected Label lblTimeSet;
        protected DropDownList ddlTimeSet;
        protected RequiredFieldValidator TimeSetRequired;
        protected Label lblTimeFrom;
        protected DropDownList ddlTimeHourFrom;
        protected DropDownList ddlTimeMinFrom;
        protected Label lblTimeTo;
        protected Panel FromPanel;
        protected DropDownList ddlTimeHourTo;
        protected DropDownList ddlTimeMinTo;
        protected Label lblDaysSun;
        protected CheckBox chkDaySun;
        protected Label lblDayMon;
        protected CheckBox chkDayMon;
        protected Label lblDayTue;
        protected CheckBox chkDayTue;
        protected Label lblDayWed;
        protected CheckBox chkDayWed;
        protected Label lblDayThu;
        protected CheckBox chkDayThu;
        protected Label lblDayFri;
        protected CheckBox chkDayFri;
        protected Label lblDaySat;
        protected CheckBox chkDaySat;
        protected Label lblDayHoliday;
        protected CheckBox chkDayHoliday;
        protected Label lblDayDaily;
        protected CheckBox chkDayDaily;
        protected Button btnModify;
        protected Button btnSetup;

        private string msgTimeCheck, msgTrigger, msgUpdateSuccess;
        private string msgSetupSessionNull;
        private string msgTriggerSessionNull, msgToolTipSessionNull;
        /// <summary>
        /// Being static, these day names are shared by every instance of the page, and each
        /// Page_Load overwrites them with the resource values of the current request.
        /// </summary>
        private static string Mon, Tue, Wed, Thu, Fri, Sat, Sun, Hol;

        /// <summary>
        /// Order matters on first load: the session arrays exist before any grid binding, and the
        /// terminal list is filled before LoadTriggers reads its selected value.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on postbacks too, because the instance message fields start null on each
            // request and the event handlers below need them.
            LoadLangStrings();

            if (!IsPostBack)
            {
                // Starting a visit this way discards any schedule left in Session by an earlier
                // visit.
                SetupTimeScheduleArray();
                LoadTerminal();
                LoadTime();
                LoadTimeSetOption();
                // On first load the selected value is the empty placeholder item, so LoadTriggers
                // adds only its own placeholder and returns.
                LoadTriggers(ddlTerminal.SelectedValue);
            }          
        }

        /// <summary>
        /// Returns the first row's DepartmentID from the cached permission DataSet, or -1 when
        /// Session has no permissions, the stored value is "-1", or it does not parse as an
        /// integer; LoadTerminal treats -1 as "show all terminals".
        /// </summary>
        private int GetDepartmentID()
        {
            int departmentID = -1;

            if (Session["UserPermission"] != null)
            {
                DataSet dsPermission = (DataSet)Session["UserPermission"];
                // Reads Rows[0] directly, so it expects the first table to contain at least one
                // row.
                if ((dsPermission.Tables.Count > 0) && (dsPermission.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1"))
                {
                    if (!Int32.TryParse(dsPermission.Tables[0].Rows[0]["DepartmentID"].ToString(), out departmentID))
                        departmentID = -1;
                }
            }

            return departmentID;
        }

        private void LoadTerminal()
        {
            // -1 selects GetAllTerminals; any other department ID restricts the list to that
            // department's terminals through GetTerminalsByDeptID.
            if (GetDepartmentID() == -1)
            {
                AccessError errorObject = new AccessError();
                List<TerminalMap> termMapList = TerminalClass.GetAllTerminals("TerminalName", "asc", errorObject);            
                if (!errorObject.NoErrorStatus)
                {
                    // The error is shown and logged, but execution still falls through to the list
                    // loop below.
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadTerminal(frmTriggerScheduleSetup), " + errorObject.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadTerminal(frmTriggerScheduleSetup), " + errorObject.ErrorMessage);
                }

                List<TerminalMap>.Enumerator e = termMapList.GetEnumerator();
                // The empty-value placeholder is what LoadTriggers and
                // ddlTerminal_SelectedIndexChanged recognise as "no terminal selected".
                ddlTerminal.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
                while (e.MoveNext())
                {
                    TerminalMap t = e.Current;             
                    // Each item shows "name / serial" and carries the serial number as its value,
                    // which is then passed on as the terminal ID.
                    ddlTerminal.Items.Add(new ListItem(t.TerminalName.ToString() + " / " + t.TerminalSN.ToString(), t.TerminalSN.ToString()));
                }            
            }
            else
            {
                AccessError errorObject = new AccessError();
                List<TerminalMap> termMapList = TerminalClass.GetTerminalsByDeptID(GetDepartmentID(), "TerminalName", "asc", errorObject);              
                if (!errorObject.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadTerminal(frmTriggerScheduleSetup), " + errorObject.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadTerminal(frmTriggerScheduleSetup), " + errorObject.ErrorMessage);
                }

                List<TerminalMap>.Enumerator e = termMapList.GetEnumerator();
                ddlTerminal.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
                while (e.MoveNext())
                {
                    TerminalMap t = e.Current;
                    ddlTerminal.Items.Add(new ListItem(t.TerminalName.ToString() + " / " + t.TerminalSN.ToString(), t.TerminalSN.ToString()));
                }
            }            
        }

        /// <summary>
        /// Hour lists hold "00" to "23", so an item's index equals its hour; UpdateTimePattern
        /// depends on this to compute slot numbers from SelectedIndex.
        /// </summary>
        private void LoadTime()
        {
            for (int i = 0; i < 24; i++)
            {
                string str = string.Format("{0:00}", i);
                ddlTimeHourFrom.Items.Add(str);
                ddlTimeHourTo.Items.Add(str);
            }

            // From-minutes mark the start of a half hour (index 0 = :00, index 1 = :30).
            ddlTimeMinFrom.Items.Add("00");
            ddlTimeMinFrom.Items.Add("30");

            // To-minutes mark the end of a half hour (index 0 = :29, index 1 = :59), so a range
            // such as 10:00–10:29 covers exactly one slot.
            ddlTimeMinTo.Items.Add("29");
            ddlTimeMinTo.Items.Add("59");
        }

        private void LoadTimeSetOption()
        {
            // "" means nothing was chosen, "0" clears the range, and "1" sets it; btnModify_Click
            // enables only on "1".
            ddlTimeSet.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect1").ToString(), ""));
            ddlTimeSet.Items.Add(new ListItem(GetLocalResourceObject("ListItemDisable").ToString(), "0"));
            ddlTimeSet.Items.Add(new ListItem(GetLocalResourceObject("ListItemEnable").ToString(), "1"));
        }

        private void LoadTriggers(string pTerminalID)
        {
            // Clearing first is needed because this method runs again on every terminal change,
            // and the items would otherwise pile up.
            ddlTrigger.Items.Clear();
            ddlTrigger.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect1").ToString(), ""));            
            if (pTerminalID == "")
                return;
           
            AccessError errorObject = new AccessError();
            List<TriggerTermMap> termList = TriggerClass.GetTriggerTermByTerminalID("TriggerID", "asc", pTerminalID, errorObject);
            if (!errorObject.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadTriggers(frmTriggerScheduleSetup), " + errorObject.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadTriggers(frmTriggerScheduleSetup), " + errorObject.ErrorMessage);
                return;
            }

            foreach (TriggerTermMap t in termList)
            {
                // Only triggers whose status is 1 can be picked for editing, although the grids
                // still show every trigger found in the stored patterns.
                if (t.TriggerStatus == 1)
                {
                    int triggerID = t.TriggerID;
                    triggerType tType = (triggerType)(triggerID);
                    string tName = Enum.GetName(typeof(triggerType), tType);

                    // The text is "enum name / TriggerName"; UpdateTimePattern splits it on the
                    // first '/' to recover the TriggerName used for tooltips.
                    ddlTrigger.Items.Add(new ListItem(tName + " / " + t.TriggerName, triggerID.ToString()));
                }
            }
        }

        /// <summary>
        /// Builds eight fresh 48-slot arrays (24 hours × 2 half hours) with every slot null, which
        /// the grids show as "-", and stores them in Session, replacing any earlier schedule.
        /// </summary>
        private void SetupTimeScheduleArray()
        {
            Hashtable hashTable = new Hashtable();

            string[][] timeArray = new string[8][];
            string[][] toolTipArray = new string[8][];            
       
            // Each day is stored at its numeric enum value, so WEEKDAY values must fall in 0–7 to
            // fit the eight-element arrays.
            foreach (WEEKDAY data in Enum.GetValues(typeof(WEEKDAY)))
            {
                int index = (int)data;
                string[] timeArr = new string[48];
                string[] toolTipArr = new string[48];

                timeArray[index] = timeArr;
                toolTipArray[index] = toolTipArr;                
            }

            Session["TriggerSchedule"] = timeArray;
            Session["TriggerToolTip"] = toolTipArray;
        }

        //Not using FromGlobalResource method to overcome the fields sequence because the ordinal has been MON, TUE, WED, THU....
        private string GetGridviewDayDisplay(WEEKDAY pDay)
        {
            // A day not matched by any case returns an empty label.
            string day = "";

            switch (pDay)
            {
                case
                    WEEKDAY.MONDAY: day = Mon;
                    break;
                case
                    WEEKDAY.TUESDAY: day = Tue;
                    break;
                case
                    WEEKDAY.WEDNESDAY: day = Wed;
                    break;
                case
                    WEEKDAY.THURSDAY: day = Thu;
                    break;
                case
                    WEEKDAY.FRIDAY: day = Fri;
                    break;
                case
                    WEEKDAY.SATURDAY: day = Sat;
                    break;
                case
                    WEEKDAY.SUNDAY: day = Sun;
                    break;
                case
                    WEEKDAY.HOLIDAY: day = Hol;
                    break;
            }

            return day;
        }

        /// <summary>
        /// Produces one row per stored day for slots 0–23, meaning 00:00 to 11:59.
        /// </summary>
        public DataSet GetScheduleAM()
        {
            DataSet ds = new DataSet();
            DataTable dtTime = new DataTable();

            // Column layout: 0 is Day, 1–24 are Time00_1 through Time11_2 (two half hours per
            // hour), and 25–48 are the matching ToolTip columns.
            DataColumn dtColumnTime = new DataColumn("Day", Type.GetType("System.String"));
            dtTime.Columns.Add(dtColumnTime);

            for (int x = 0; x < 12; x++)
            {
                string strIndex = string.Format("{0:00}", x);
                string column = "Time" + strIndex;

                dtColumnTime = new DataColumn(column + "_1", Type.GetType("System.String"));
                dtTime.Columns.Add(dtColumnTime);

                dtColumnTime = new DataColumn(column + "_2", Type.GetType("System.String"));
                dtTime.Columns.Add(dtColumnTime);
            }

            for (int x = 0; x < 12; x++)
            {
                string strIndex = string.Format("{0:00}", x);
                string column = "ToolTip" + strIndex;

                dtColumnTime = new DataColumn(column + "_1", Type.GetType("System.String"));
                dtTime.Columns.Add(dtColumnTime);

                dtColumnTime = new DataColumn(column + "_2", Type.GetType("System.String"));
                dtTime.Columns.Add(dtColumnTime);
            }

            string[][] time = new string[8][];
            string[][] tooltip = new string[8][];

            // If the session arrays are gone (for example after the session expires), the grid
            // shows an empty schedule instead of failing on a null cast.
            if ((Session["TriggerSchedule"] == null) || (Session["TriggerToolTip"] == null))
            {
                SetupTimeScheduleArray();
            }            

            time = (string[][])Session["TriggerSchedule"];
            tooltip = (string[][])Session["TriggerToolTip"];

            // Row x is labelled with the day whose enum value is x, so rows follow the numeric
            // WEEKDAY order, not the calendar order.
            for (int x = 0; x < time.Length; x++)
            {
                string[] strArrTime = time[x];
                string[] strArrTooltip = tooltip[x];
                
                DataRow dr = dtTime.NewRow();

                dr["Day"] = GetGridviewDayDisplay((WEEKDAY)x);

                int cell = 0;
                for (int y = 0; y < 24; y++)
                {
                    // Null or empty slots show as "-", while an empty tooltip stays blank.
                    if ((strArrTime[y] == null) || (strArrTime[y] == ""))
                    {
                        dr[cell + 1] = "-";
                    }
                    else
                    {
                        dr[cell + 1] = strArrTime[y];
                    }
                    // After the first loop cell is 24, so the tooltip loop writes to columns
                    // 25–48.
                    cell++;
                  
                }
                for (int y = 0; y < 24; y++)
                {
                    if ((strArrTooltip[y] == null) || (strArrTooltip[y] == ""))
                    {
                        dr[cell + 1] = "";
                    }
                    else
                    {
                        dr[cell + 1] = strArrTooltip[y];
                    }
                    cell++;
                }
                dtTime.Rows.Add(dr);
            }

            ds.Tables.Add(dtTime);
            return ds;
        }

        /// <summary>
        /// Same layout as GetScheduleAM, but for slots 24–47 (12:00 to 23:59), named Time12_1
        /// through Time23_2.
        /// </summary>
        public DataSet GetSchedulePM()
        {
            DataSet ds = new DataSet();
            DataTable dtTime = new DataTable();

            DataColumn dtColumnTime = new DataColumn("Day", Type.GetType("System.String"));
            dtTime.Columns.Add(dtColumnTime);

            for (int x = 12; x < 24; x++)
            {
                string strIndex = string.Format("{0:00}", x);
                string column = "Time" + strIndex;

                dtColumnTime = new DataColumn(column + "_1", Type.GetType("System.String"));
                dtTime.Columns.Add(dtColumnTime);

                dtColumnTime = new DataColumn(column + "_2", Type.GetType("System.String"));
                dtTime.Columns.Add(dtColumnTime);
            }

            for (int x = 12; x < 24; x++)
            {
                string strIndex = string.Format("{0:00}", x);
                string column = "ToolTip" + strIndex;

                dtColumnTime = new DataColumn(column + "_1", Type.GetType("System.String"));
                dtTime.Columns.Add(dtColumnTime);

                dtColumnTime = new DataColumn(column + "_2", Type.GetType("System.String"));
                dtTime.Columns.Add(dtColumnTime);
            }

            string[][] time = new string[8][];
            string[][] tooltip = new string[8][];

            if ((Session["TriggerSchedule"] == null) || (Session["TriggerToolTip"] == null))
            {
                SetupTimeScheduleArray();
            }
            
            time = (string[][])Session["TriggerSchedule"];
            tooltip = (string[][])Session["TriggerToolTip"];
            
            for (int x = 0; x < time.Length; x++)
            {
                string[] strArrTime = time[x];
                string[] strArrTooltip = tooltip[x];
                
                DataRow dr = dtTime.NewRow();

                dr["Day"] = GetGridviewDayDisplay((WEEKDAY)x);
                
                int cell = 0;
                // Slot 24 (12:00–12:29) lands in column 1 because cell restarts at 0 for each row.
                for (int y = 24; y < 48; y++)
                {
                    if ((strArrTime[y] == null) || (strArrTime[y] == ""))
                    {
                        dr[cell + 1] = "-";
                    }
                    else
                    {
                        dr[cell + 1] = strArrTime[y];
                    }
                    cell++;
                }
                for (int y = 24; y < 48; y++)
                {
                    if ((strArrTooltip[y] == null) || (strArrTooltip[y] == ""))
                    {
                        dr[cell + 1] = "";
                    }
                    else
                    {
                        dr[cell + 1] = strArrTooltip[y];
                    }
                    cell++;
                }
                dtTime.Rows.Add(dr);
            }

            ds.Tables.Add(dtTime);
            return ds;
        }

        /// <summary>
        /// Styles only the first (Day) cell of data rows; header and footer rows are left
        /// unchanged.
        /// </summary>
        protected void gvTriggerScheduleAM_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                TableCell tableCel1 = e.Row.Cells[0];
                tableCel1.CssClass = "TimeScheduleDayCell";
            }

        }

        protected void gvTriggerSchedulePM_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                TableCell tableCel1 = e.Row.Cells[0];
                tableCel1.CssClass = "TimeScheduleDayCell";
            }

        }

        /// <summary>
        /// Reloads the trigger picker, then rebuilds the session schedule from the new terminal's
        /// stored patterns and rebinds both grids.
        /// </summary>
        protected void ddlTerminal_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadTriggers(ddlTerminal.SelectedValue);
            
            // Choosing the placeholder clears the grids instead of calling the service with an
            // empty ID.
            if (ddlTerminal.SelectedValue == "")
            {
                SetupTimeScheduleArray();
                RefreshScheduleGridview();
                return;
            }

            AccessError errorObject = new AccessError();
            List<TriggerTermMap> termList = TriggerClass.GetTriggerTermByTerminalID("TriggerID", "asc", ddlTerminal.SelectedValue, errorObject);
            if (!errorObject.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "ddlTerminal_SelectedIndexChanged - " + errorObject.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "ddlTerminal_SelectedIndexChanged - " + errorObject.ErrorMessage);
                // On failure the arrays are reset so the grids do not keep showing the previous
                // terminal's schedule.
                SetupTimeScheduleArray();
                RefreshScheduleGridview();
                return;
            }
            
            // Resetting before filling is required because only '1' slots are written below;
            // without it, slots from the previously shown terminal would remain.
            SetupTimeScheduleArray();
            string[][] time = (string[][])Session["TriggerSchedule"];
            string[][] tooltip = (string[][])Session["TriggerToolTip"];

            // Every returned trigger is drawn, whatever its TriggerStatus. Maps come sorted by
            // TriggerID ascending, so when two triggers share a slot the one with the higher ID is
            // drawn last and wins.
            foreach (TriggerTermMap termMap in termList)
            {
                int triggerID = termMap.TriggerID;
                triggerType tType = (triggerType)(triggerID);
                string tName = Enum.GetName(typeof(triggerType), tType);

                foreach (TriggerTermScheduleMap scheduleMap in termMap.TriggerTermScheduleMap)
                {
                    // WeekDay must be the exact name of a WEEKDAY member; Enum.Parse throws for
                    // any other string.
                    WEEKDAY weekDay = (WEEKDAY)System.Enum.Parse(typeof(WEEKDAY), scheduleMap.WeekDay);
                    int dayIndex = (int)(weekDay);
                    string[] timeArr = time[dayIndex];
                    string[] toolTipArr = tooltip[dayIndex];

                    string status = scheduleMap.TimePattern;
                    char[] statusArray = status.ToCharArray();
                    // Character i of TimePattern stands for slot i; for example, "0011" marks
                    // slots 2 and 3, which is 01:00–01:59.
                    for (int timeIndex = 0; timeIndex < statusArray.Length; timeIndex++)
                    {
                        if (statusArray[timeIndex] == '1')
                        {
                            timeArr[timeIndex] = tName;
                            toolTipArr[timeIndex] = termMap.TriggerName;
                        }
                    }
                }
            }

            // The arrays were changed in place; storing them again keeps them under the same keys
            // that the grid methods read.
            Session["TriggerSchedule"] = time;
            Session["TriggerToolTip"] = tooltip;
            RefreshScheduleGridview();
        }

        private void RefreshScheduleGridview()
        {
            gvTriggerScheduleAM.DataBind();
            gvTriggerSchedulePM.DataBind();
        }

        /// <summary>
        /// Sets or clears, for one day, every slot between the From and To selections, writing into
        /// the session arrays that btnSetup_Click later sends.
        /// </summary>
        private void UpdateTimePattern(WEEKDAY pDay, bool pEnabled)
        {
            if (Session["TriggerSchedule"] == null)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgTriggerSessionNull);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgTriggerSessionNull);
                return;
            }
            if (Session["TriggerToolTip"] == null)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgToolTipSessionNull);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgToolTipSessionNull);
                return;
            }
            
            string[][] schedule = (string[][])Session["TriggerSchedule"];
            string[] time = schedule[(int)pDay];

            string[][] toolTip = (string[][])Session["TriggerToolTip"];
            string[] info = toolTip[(int)pDay];            
            
            // Throws if the trigger picker still holds its empty placeholder value.
            int tID = Int32.Parse(ddlTrigger.SelectedValue);
            triggerType triggerID = (triggerType)(tID);
            string triggerName = Enum.GetName(typeof(triggerType), triggerID);

            for (int i = 0; i < time.Length; i++)
            {
                // Slot = hour index × 2 + minute index. For example, From 08:30 gives 8×2+1 = 17
                // and To 10:29 gives 10×2+0 = 20, so slots 17–20 (08:30–10:29) are changed.
                if ((i >= ((ddlTimeHourFrom.SelectedIndex * 2) + ddlTimeMinFrom.SelectedIndex)) &&
                    (i <= ((ddlTimeHourTo.SelectedIndex * 2) + ddlTimeMinTo.SelectedIndex)))
                {
                    if (pEnabled)
                    {
                        time[i] = triggerName;
                        // Splitting into at most two parts keeps any '/' inside the trigger name;
                        // Trim removes the spaces around the separator.
                        string[] tmp = ddlTrigger.SelectedItem.Text.Split(new char[] { '/' }, 2);
                        info[i] = tmp[1].Trim();                       
                    }
                    else
                    {
                        // Clearing a slot affects it whatever trigger currently holds it, not only
                        // the selected one.
                        time[i] = "";
                        info[i] = "";                        
                    }
                }                
            }

            // Stored back under the same keys after the in-place edit.
            Session["TriggerSchedule"] = schedule;
            Session["TriggerToolTip"] = toolTip;            
        }

        /// <summary>
        /// Checks that the From time is not after the To time, then applies the range to each
        /// chosen day and rebinds the grids; nothing is sent to the service until Setup.
        /// </summary>
        protected void btnModify_Click(object sender, EventArgs e)
        {
            int f_hh = int.Parse(ddlTimeHourFrom.SelectedValue);
            int f_mm = int.Parse(ddlTimeMinFrom.SelectedValue);
            
            int t_hh = int.Parse(ddlTimeHourTo.SelectedValue);
            int t_mm = int.Parse(ddlTimeMinTo.SelectedValue);

            // Compared by hour first, then by minute: From 10:30 with To 10:29 fails the second
            // check because 30 > 29.
            if (f_hh > t_hh)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgTimeCheck);
                return;
            }
            if ((f_hh == t_hh) && (f_mm > t_mm))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgTimeCheck);
                return;
            }

            // Any value other than "1", including "0", clears the range.
            bool enabled = false;
            if (ddlTimeSet.SelectedValue == "1")
                enabled = true;
           
            // Daily overrides the individual day boxes and includes the holiday row as well.
            if (!chkDayDaily.Checked)
            {
                if (chkDaySun.Checked)
                    UpdateTimePattern(WEEKDAY.SUNDAY, enabled);
                if (chkDayMon.Checked)
                    UpdateTimePattern(WEEKDAY.MONDAY, enabled);
                if (chkDayTue.Checked)
                    UpdateTimePattern(WEEKDAY.TUESDAY, enabled);
                if (chkDayWed.Checked)
                    UpdateTimePattern(WEEKDAY.WEDNESDAY, enabled);
                if (chkDayThu.Checked)
                    UpdateTimePattern(WEEKDAY.THURSDAY, enabled);
                if (chkDayFri.Checked)
                    UpdateTimePattern(WEEKDAY.FRIDAY, enabled);
                if (chkDaySat.Checked)
                    UpdateTimePattern(WEEKDAY.SATURDAY, enabled);
                if (chkDayHoliday.Checked)
                    UpdateTimePattern(WEEKDAY.HOLIDAY, enabled);
            }
            else
            {
                UpdateTimePattern(WEEKDAY.SUNDAY, enabled);
                UpdateTimePattern(WEEKDAY.MONDAY, enabled);
                UpdateTimePattern(WEEKDAY.TUESDAY, enabled);
                UpdateTimePattern(WEEKDAY.WEDNESDAY, enabled);
                UpdateTimePattern(WEEKDAY.THURSDAY, enabled);
                UpdateTimePattern(WEEKDAY.FRIDAY, enabled);
                UpdateTimePattern(WEEKDAY.SATURDAY, enabled);
                UpdateTimePattern(WEEKDAY.HOLIDAY, enabled);
            }

            // Rebinding makes the grids read the updated session arrays.
            RefreshScheduleGridview();
        }

        /// <summary>
        /// Sends the session schedule for the selected terminal serial and reports the result.
        /// </summary>
        protected void btnSetup_Click(object sender, EventArgs e)
        {
            string terminalSN = (ddlTerminal.SelectedValue);

            if (Session["TriggerSchedule"] == null)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgSetupSessionNull);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgSetupSessionNull);
                return;
            }

            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, "Updating trigger schedule - terminalID:[" + terminalSN + "]");
  
            AccessError errorObject = new AccessError();
            // Only the trigger-name array is sent; the tooltip array exists only for display.
            TriggerClass.SetupTriggerSchedule(terminalSN, (string[][])Session["TriggerSchedule"], errorObject);            
            if (!errorObject.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, errorObject.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, errorObject.ErrorMessage);
                return;
            }
            ucMessageBox.Show(MessageController.MessageType.Success, msgTrigger + " [" + terminalSN + "] " + msgUpdateSuccess);
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgTrigger + " [" + terminalSN + "] " + msgUpdateSuccess);
        }

        /// <summary>
        /// Refills the tab headers, messages and day labels from the page's local resources; it
        /// must run before any handler that shows a message or builds grid rows.
        /// </summary>
        private void LoadLangStrings()
        {
            //Grid Text
            tbPanel1.HeaderText = GetLocalResourceObject("tbPanel1.HeaderText").ToString();
            TabPanel2.HeaderText = GetLocalResourceObject("TabPanel2.HeaderText").ToString();                        

            //Shared Strings
            msgTimeCheck = GetLocalResourceObject("msgTimeCheck").ToString();
            msgTrigger = GetLocalResourceObject("msgTrigger").ToString();
            msgUpdateSuccess = GetLocalResourceObject("msgUpdateSuccess").ToString();
            msgSetupSessionNull = GetLocalResourceObject("msgSetupSessionNull").ToString();                        
            msgTriggerSessionNull = GetLocalResourceObject("msgTriggerSessionNull").ToString();
            msgToolTipSessionNull = GetLocalResourceObject("msgToolTipSessionNull").ToString();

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
