/*
 * Edits the weekly access schedule of one group on one terminal. The working schedule is an
 * eight-slot string array in Session["ArrayTimePattern"], one slot per WEEKDAY value, where each
 * character marks a half hour as on ('1') or off. Page_Load reads the query parameters on the
 * first visit, keeps the IDs in ViewState and fills the array from the stored right.
 * GetAccessRight and the row events turn the array into the grid, btnModify and the copy drop-down
 * rewrite slots, and btnUpdate sends the array with the IDs and quick-access flag to
 * GroupClass.UpdateAccessRight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObraTra.Shared;
using ObraTra.Account;
using AccessManagerCore;
using System.Data;

namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmEditAccessRightDetails : System.Web.UI.Page
    {
        /// <summary>
        /// Message texts are instance fields that LoadLangStrings fills from the page resources at
        /// the start of every request, before any handler can show them.
        /// </summary>
        string msgAccessRightSessionNull, msgTimeSessionNull;
        string msgTimeCheck, msgUpdateViewStateNull;
        string msgUpdateSessionNull;
        string msgAccessRight, msgUpdateSuccess;
        /// <summary>
        /// These day labels are static, so every request of this page shares them; each Page_Load
        /// reloads them before the grid can bind, so GetGridviewDayDisplay reads the current
        /// request's resource values.
        /// </summary>
        static string Mon, Tue, Wed, Thu, Fri, Sat, Sun, Hol;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden at the start of each request so that a message appears only on the request
            // that raised it.
            ucMessageBox.Visible = false;
            LoadLangStrings();
            // The page sets up only when all four keys are present; otherwise the form is left
            // empty.
            if (Page.Request["GroupID"] != null &&
                Page.Request["GroupName"] != null &&
                Page.Request["TerminalSN"] != null &&
                Page.Request["AccessID"] != null)
            {
                if (!IsPostBack)
                {
                    // The drop-downs are filled only on the first visit, because their items and
                    // selections survive postbacks in ViewState.
                    LoadTime();
                    LoadTimeSetOption();
                    LoadExistingAccessRight();
                    // AccessID and GroupID must be integer text, since int.Parse is used.
                    int accessID = int.Parse(Page.Request["AccessID"].ToString());
                    int groupID = int.Parse(Page.Request["GroupID"].ToString());
                    string groupName = Page.Request["GroupName"].ToString();
                    string terminalSN = Page.Request["TerminalSN"].ToString();
                    string deptName = Page.Request["DeptName"].ToString();
                    string accessRightName = Page.Request["RightName"].ToString();
                    this.txtRightName.Text = accessRightName;
                    this.txtGroupName.Text = deptName + "/" + groupName;
                    this.txtTerminal.Text = terminalSN;
                    // Kept in ViewState because btnUpdate runs on a postback, where it needs these
                    // IDs.
                    this.ViewState["GroupID"] = groupID;
                    this.ViewState["AccessID"] = accessID;

                    // Get existing group right by name.
                    AccessError error = new AccessError();
                    // Every stored row of this right name is returned, one per weekday, and these
                    // rows fill the schedule below.
                    IList<GroupRightsMap> groupList = GroupClass.GetGroupRightsByName(accessRightName, error);
                    if (!error.NoErrorStatus)
                    {
                        this.ucMessageBox.Show(MessageController.MessageType.Error, "frmEditAccessRightDetails - " + error.ErrorMessage);
                        AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "frmEditAccessRightDetails - " + error.ErrorMessage);
                        // Returning here skips SetupTimeScheduleArray, so an array already in
                        // Session is left unchanged.
                        return;
                    }
                    // Resets all eight slots to all-off before the stored rows are copied in;
                    // without this a pattern left in Session by an earlier edit would show
                    // through.
                    SetupTimeScheduleArray();
                    if (groupList.Count > 0)
                    {
                        GroupRightsMap gr = groupList[0];
                        // The quick-access choice is taken from the first row only.
                        if (gr.QuickAccess)
                        {
                            this.liEnable.Selected = true;
                            this.liDisable.Selected = false;
                        }
                        else
                        {
                            this.liEnable.Selected = false;
                            this.liDisable.Selected = true;
                        }

                        TerminalMap term = TerminalClass.GetTerminalByTerminalID(terminalSN, error);
                        // If the terminal cannot be found, or is a 4500 model, quick access cannot
                        // be changed and is forced to Enable.
                        if (term == null)
                        {
                            this.optQuickAccess.Enabled = false;
                            this.liEnable.Selected = true;
                            this.liDisable.Selected = false;
                        }
                        else
                        {
                            if (term.TerminalProperties.HardwareVersion == TERMINAL_VERSION.VERSION_4500)
                            {
                                this.optQuickAccess.Enabled = false;
                                this.liDisable.Selected = false;
                                this.liEnable.Selected = true;
                            }
                        }

                        // Eight slots are used, one per WEEKDAY value including HOLIDAY, indexed
                        // by the enum's integer value. A weekday with no stored row keeps its
                        // all-off pattern.
                        string[] myPatterns = (string[])Session["ArrayTimePattern"];
                        foreach (GroupRightsMap pattern in groupList)
                        {
                            // Matches the stored weekday name to the enum ignoring case; a name
                            // that is not in WEEKDAY throws. If two rows name the same day, the
                            // later one wins.
                            WEEKDAY weekday = (WEEKDAY)Enum.Parse(typeof(WEEKDAY), pattern.WeekDay, true);
                            myPatterns[(int)weekday] = pattern.TimePattern;
                        }
                        Session["ArrayTimePattern"] = myPatterns;
                        // Bound only when rows were found; with an empty list the array stays
                        // all-off and this block does not bind the grid.
                        this.gvAccessRight.DataBind();
                    }
                }
            }
        }

        /// <summary>
        /// Fills the copy-from drop-down with every distinct right name, sorted by name. A leading
        /// item with an empty value stands for no choice, and
        /// ddlExistingRightName_SelectedIndexChanged ignores it.
        /// </summary>
        private void LoadExistingAccessRight()
        {
            AccessError error = new AccessError();
            IList<GroupRightsMap> ruleList = GroupClass.GetAllGroupRight(error);
            if (!error.NoErrorStatus)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadExistingAccessRight, " + error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadExistingAccessRight, " + error.ErrorMessage);
                return;
            }
            // Many rows share one right name, one row per weekday, so Distinct leaves each name
            // once.
            var data = (from t in ruleList orderby t.AccessRightName select t.AccessRightName).Distinct();

            this.ddlExistingRightName.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
            foreach (string item in data)
            {
                this.ddlExistingRightName.Items.Add(new ListItem(item, item));
            }
        }

        /// <summary>
        /// Hour items run from "00" to "23", so an hour list's SelectedIndex equals the hour, and
        /// UpdateTimePattern relies on this. From-minutes are 00/30 and to-minutes 29/59, so index
        /// 0 marks the first half hour and index 1 the second in both lists.
        /// </summary>
        private void LoadTime()
        {
            for (int i = 0; i < 24; i++)
            {
                string time = String.Format("{0:00}", i);
                this.ddlTimeHourFrom.Items.Add(time);
                this.ddlTimeHourTo.Items.Add(time);
            }
            this.ddlTimeMinFrom.Items.Add("00");
            this.ddlTimeMinFrom.Items.Add("30");
            this.ddlTimeMinTo.Items.Add("29");
            this.ddlTimeMinTo.Items.Add("59");
        }

        /// <summary>
        /// Values are "" (no choice), "0" (switch off) and "1" (switch on); btnModify treats any
        /// value but "1" as off.
        /// </summary>
        private void LoadTimeSetOption()
        {
            this.ddlTimeSet.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
            this.ddlTimeSet.Items.Add(new ListItem(GetLocalResourceObject("ListItemDisable").ToString(), "0"));
            this.ddlTimeSet.Items.Add(new ListItem(GetLocalResourceObject("ListItemEnable").ToString(), "1"));
        }

        /// <summary>
        /// Builds a fresh array of eight all-off patterns and puts it in Session, replacing
        /// whatever was there. Eight slots cover the seven days plus HOLIDAY, indexed by the enum's
        /// integer value.
        /// </summary>
        private void SetupTimeScheduleArray()
        {
            string[] arrTime = new string[8];
            // Each character is one half hour; GetAccessRight reads the string as 24 two-character
            // pairs, so a pattern needs at least 48 characters.
            string timeScheduleInfo = "000000000000000000000000000000000000000000000000";
            for (int i = 0; i < arrTime.Length; i++)
                arrTime[i] = timeScheduleInfo;
            Session["ArrayTimePattern"] = arrTime;
        }

        #region "Gridview Behavior"

        /// <summary>
        /// Maps a WEEKDAY to its localized label from the static fields; a value with no case gives
        /// an empty string.
        /// </summary>
        private string GetGridviewDayDisplay(WEEKDAY pDay)
        {
            string dayString = "";
            switch (pDay)
            {
                case WEEKDAY.MONDAY:
                    dayString = Mon;
                    break;
                case WEEKDAY.TUESDAY:
                    dayString = Tue;
                    break;
                case WEEKDAY.WEDNESDAY:
                    dayString = Wed;
                    break;
                case WEEKDAY.THURSDAY:
                    dayString = Thu;
                    break;
                case WEEKDAY.FRIDAY:
                    dayString = Fri;
                    break;
                case WEEKDAY.SATURDAY:
                    dayString = Sat;
                    break;
                case WEEKDAY.SUNDAY:
                    dayString = Sun;
                    break;
                case WEEKDAY.HOLIDAY:
                    dayString = Hol;
                    break;
            }
            return dayString;
        }

        #region "GridView Binding"

        #region "GridView Table Builder"

        /// <summary>
        /// Turns the Session array into a table for the grid: column 0 is "Day" and columns 1 to 24
        /// are Time00 to Time23, each holding the two half-hour characters of that hour. Row i is
        /// labelled as (WEEKDAY)i, so array order must follow the enum's values.
        /// </summary>
        public DataSet GetAccessRight()
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            DataColumn dc;
            dc = new DataColumn("Day", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            for (int i = 0; i < 24; i++)
            {
                string fieldName = "Time" + String.Format("{0:00}", i);
                dc = new DataColumn(fieldName);
                dt.Columns.Add(dc);
            }

            string[] timeString = null;

            // With no array in Session, an error is shown and logged and an all-off schedule is
            // created, so the grid still has eight rows to show.
            if (Session["ArrayTimePattern"] != null)
            {
                timeString = (string[])Session["ArrayTimePattern"];
            }
            else
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, msgAccessRightSessionNull);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgAccessRightSessionNull);
                SetupTimeScheduleArray();
                timeString = (string[])Session["ArrayTimePattern"];
            }

            string pString = "";

            for (int i = 0; i < timeString.Length; i++)
            {
                int index = 0;
                // Create separate rows (one row per weekday)
                pString = timeString[i].ToString();
                DataRow dr = dt.NewRow();

                // Fill database rows with its associated values
                dr["Day"] = GetGridviewDayDisplay((WEEKDAY)i);
                // Example: a pattern starting "0110…" gives Time00 = "01" (00:30–00:59 on) and
                // Time01 = "10" (01:00–01:29 on).
                for (int j = 0; j < 24; j++)
                {
                    // Putting into a set of time schedule
                    // E.g. Setting time schedule by scroll-down
                    // 11000000000000000000000000000000000000000000000000
                    // 2 of 1's represent 00:00 and 00:30
                    string chopString = pString.Substring(index, 2);
                    dr[j + 1] = chopString;
                    index = index + 2;
                }
                dt.Rows.Add(dr);
            }

            ds.Tables.Add(dt);
            return ds;
        }

        #endregion

        #region "GridView Behavior"

        /// <summary>
        /// Colours the two half-hour labels of each hour on every data row. The code reads the row
        /// as: cells 0–23 hold the raw two-character values, cell 24 the day label, and cells 25–48
        /// the hour cells that contain the labels.
        /// </summary>
        protected void gvAccessRight_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if ((e.Row.RowType == DataControlRowType.DataRow))
            {
                TableCell dayCell = e.Row.Cells[24];
                dayCell.CssClass = "TimeScheduleDayCell";

                for (int i = 0; i < 24; i++)
                {

                    // The text is read from the hidden raw cell for this hour, which RowCreated
                    // keeps in the markup but out of view.
                    string timeString = e.Row.Cells[i].Text.ToString();

                    TableCell tc = e.Row.Cells[i+25];
                    
                    string fieldName = "lbl" + String.Format("{0:00}", i);

                    // The label IDs follow the pattern lblHH_first and lblHH_second, so the hour 7
                    // cell holds lbl07_first and lbl07_second.
                    Label tFirstLabel = (Label)tc.FindControl(fieldName + "_first");
                    Label tSecondLabel = (Label)tc.FindControl(fieldName + "_second");

                    ShowTimeSetOnGridview(tFirstLabel, tSecondLabel, timeString);
                }
            }
        }

        /// <summary>
        /// Sets the first label from character 0 and the second from character 1 of the pair; only
        /// '1' gives the enabled style, and any other character gives the disabled one.
        /// </summary>
        private void ShowTimeSetOnGridview(Label pFirstLabel, Label pSecondLabel, string pTimeSetString)
        {
            char firstChar = pTimeSetString[0];

            if (firstChar.ToString() == "1")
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
        /// Hides raw cells 0–23 on every row but the pager, header and footer included, with an
        /// inline style; they stay in the output so their text can still be read.
        /// </summary>
        protected void gvAccessRight_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                for (int i = 0; i < 24; i++)
                {
                    e.Row.Cells[i].Style.Add("display", "none");
                }
            }
        }
        #endregion

        #endregion

        #endregion

        #region "Button Event Handlers"

        /// <summary>
        /// Sets or clears an inclusive range of half-hour characters in one day's pattern. The
        /// bounds are hour index × 2 plus minute index, taken from the selected items: 08:30 to
        /// 17:29 gives 8×2+1 = 17 to 17×2+0 = 34, so characters 17 to 34 change and all others keep
        /// their value.
        /// </summary>
        private void UpdateTimePattern(WEEKDAY pDay, bool pEnabled)
        {
            string[] arrTime = null;
            string tScheduleString = "";

            if (Session["ArrayTimePattern"] != null)
            {
                arrTime = (string[])Session["ArrayTimePattern"];
                tScheduleString = arrTime[(int)pDay].ToString();
            }
            else
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, msgTimeSessionNull);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgTimeSessionNull);
                // Without the Session array nothing can change, so an error is shown and logged
                // and the day is left as it was.
                return;
            }

            char[] charArray = tScheduleString.ToCharArray();
            for (int i = 0; i < charArray.Length; i++)
            {
                //selectedHourFrom * 2 + selectedMinFrom = startIndex
                //selectedHourTo * 2 + selectedMinTo = endIndex

                // This if statement selects affected time range for updating it
                // into the string time schedule
                if (i >= ((this.ddlTimeHourFrom.SelectedIndex * 2) + this.ddlTimeMinFrom.SelectedIndex) &&
                    i <= ((this.ddlTimeHourTo.SelectedIndex * 2) + this.ddlTimeMinTo.SelectedIndex))
                {
                    if (pEnabled)
                        charArray[i] = '1';
                    else
                        charArray[i] = '0';
                }
            }

            // Overwrite the old string time schedule with the new one
            string tempString = new string(charArray);
            // Only this day's slot is replaced; the other seven are untouched.
            arrTime[(int)pDay] = tempString;

            // Put this back to the session
            Session["ArrayTimePattern"] = arrTime;
        }

        /// <summary>
        /// Checks that the chosen range runs forward, then applies it to the ticked days and
        /// rebinds the grid to show the new Session array. The array is only changed in Session
        /// here; nothing is saved until btnUpdate.
        /// </summary>
        protected void btnModify_Click(object sender, EventArgs e)
        {
            //////////// Checking ////////////
            int fromHour = int.Parse(this.ddlTimeHourFrom.SelectedValue);
            int fromMin = int.Parse(this.ddlTimeMinFrom.SelectedValue);
            int toHour = int.Parse(this.ddlTimeHourTo.SelectedValue);
            int toMin = int.Parse(this.ddlTimeMinTo.SelectedValue);

            // Within one hour, a from-minute of 30 with a to-minute of 29 is the only pair refused
            // here; 10:00–10:29 passes and covers just character 20.
            if (fromHour > toHour)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, msgTimeCheck);
                return;
            }
            if ((fromHour == toHour) && (fromMin > toMin))
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, msgTimeCheck);
                return;
            }

            bool isEnable = false; //isEnable == false means isDisable
            if (ddlTimeSet.SelectedValue == "1") isEnable = true;

            // Daily overrides the single-day boxes and applies to all eight slots, HOLIDAY
            // included.
            if (this.chkDayDaily.Checked == false)
            {
                if (this.chkDaySun.Checked == true)
                    UpdateTimePattern(WEEKDAY.SUNDAY, isEnable);
                if (this.chkDayMon.Checked == true)
                    UpdateTimePattern(WEEKDAY.MONDAY, isEnable);
                if (this.chkDayTue.Checked == true)
                    UpdateTimePattern(WEEKDAY.TUESDAY, isEnable);
                if (this.chkDayWed.Checked == true)
                    UpdateTimePattern(WEEKDAY.WEDNESDAY, isEnable);
                if (this.chkDayThu.Checked == true)
                    UpdateTimePattern(WEEKDAY.THURSDAY, isEnable);
                if (this.chkDayFri.Checked == true)
                    UpdateTimePattern(WEEKDAY.FRIDAY, isEnable);
                if (this.chkDaySat.Checked == true)
                    UpdateTimePattern(WEEKDAY.SATURDAY, isEnable);
                if (this.chkDayHoliday.Checked == true)
                    UpdateTimePattern(WEEKDAY.HOLIDAY, isEnable);
            }
            else
            {
                UpdateTimePattern(WEEKDAY.SUNDAY, isEnable);
                UpdateTimePattern(WEEKDAY.MONDAY, isEnable);
                UpdateTimePattern(WEEKDAY.TUESDAY, isEnable);
                UpdateTimePattern(WEEKDAY.WEDNESDAY, isEnable);
                UpdateTimePattern(WEEKDAY.THURSDAY, isEnable);
                UpdateTimePattern(WEEKDAY.FRIDAY, isEnable);
                UpdateTimePattern(WEEKDAY.SATURDAY, isEnable);
                UpdateTimePattern(WEEKDAY.HOLIDAY, isEnable);
            }

            gvAccessRight.DataBind();
        }

        /// <summary>
        /// Saves the current schedule. The IDs come from ViewState and the name and terminal from
        /// the text boxes; the group text box (department/group) appears only in the log line.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            //////////// Initialize Variables ////////////
            int groupID = -1;
            int accessID = -1;
            if (this.ViewState["GroupID"] != null &&
                this.ViewState["AccessID"] != null)
            {
                groupID = int.Parse(this.ViewState["GroupID"].ToString());
                accessID = int.Parse(this.ViewState["AccessID"].ToString());
            }
            else
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, msgUpdateViewStateNull);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgUpdateViewStateNull);
                return;
            }

            string pAccessRightName = this.txtRightName.Text;
            string pGroupName = this.txtGroupName.Text;
            string pTerminalSN = this.txtTerminal.Text;
            // Convert.ToBoolean accepts only "True" or "False" in any case, so the radio items'
            // values must be one of these.
            bool pQuickAccess = Convert.ToBoolean(this.optQuickAccess.SelectedValue);

            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, "Updating access right - groupID:[" + groupID
                + "], groupName:[" + pGroupName
                + "], terminalSN:[" + pTerminalSN
                + "], quickAccess:[" + pQuickAccess.ToString() + "]");

            // Checked before saving so that a lost session does not send a null schedule.
            if (Session["ArrayTimePattern"] == null)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, msgUpdateSessionNull);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgUpdateSessionNull);
                return;
            }

            //////////// Update ////////////
            AccessError error = new AccessError();
            // The whole eight-slot array is sent in one call, and the call returns the access ID
            // to use from now on.
            int updatedAccessID = GroupClass.UpdateAccessRight(pAccessRightName, accessID, groupID,
                pTerminalSN, pQuickAccess, (string[])Session["ArrayTimePattern"], error);

            if (!error.NoErrorStatus)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, error.ErrorMessage);
                return;
            }

            this.ucMessageBox.Show(MessageController.MessageType.Success,
                msgAccessRight + " [" + pAccessRightName + "] " + msgUpdateSuccess);
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO,
                msgAccessRight + " [" + pAccessRightName + "] " + msgUpdateSuccess);

            // The returned ID replaces the stored one, so a second save from this page uses it.
            this.ViewState["AccessID"] = updatedAccessID;
        }

        /// <summary>
        /// Copies the schedule of another stored right into the working array. The empty
        /// placeholder item does nothing.
        /// </summary>
        protected void ddlExistingRightName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlExistingRightName.SelectedValue == "")
            {
                return;
            }
            AccessError error = new AccessError();
            IList<GroupRightsMap> ruleList = GroupClass.GetGroupRightsByName(ddlExistingRightName.SelectedValue, error);
            if (!error.NoErrorStatus)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, "ddlExistingRightName_SelectedIndexChanged - " + error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "ddlExistingRightName_SelectedIndexChanged - " + error.ErrorMessage);
                return;
            }
            if (ruleList.Count > 0)
            {

                // The copied right replaces all eight days of the working pattern. The name,
                // group, terminal and quick access fields keep their values; a weekday with no
                // copied row keeps its all-off pattern.
                SetupTimeScheduleArray();
                string[] myPatterns = (string[])Session["ArrayTimePattern"];
                foreach (GroupRightsMap pattern in ruleList)
                {
                    WEEKDAY weekday = (WEEKDAY)Enum.Parse(typeof(WEEKDAY), pattern.WeekDay, true);
                    myPatterns[(int)weekday] = pattern.TimePattern;
                }
                Session["ArrayTimePattern"] = myPatterns;
                this.gvAccessRight.DataBind();
            }
            else
            {
                // A name with no rows leaves an all-off schedule in Session; this branch does not
                // rebind the grid, so the grid keeps its old view until the next bind.
                SetupTimeScheduleArray();
            }
        }

        #endregion

        /// <summary>
        /// Must run before any handler shows a message or the grid binds, since those read these
        /// fields; each resource key must exist or ToString throws.
        /// </summary>
        private void LoadLangStrings()
        {
            msgAccessRightSessionNull = GetLocalResourceObject("msgAccessRightSessionNull").ToString();
            msgTimeSessionNull = GetLocalResourceObject("msgTimeSessionNull").ToString();
            msgTimeCheck = GetLocalResourceObject("msgTimeCheck").ToString();
            msgUpdateViewStateNull = GetLocalResourceObject("msgUpdateViewStateNull").ToString();
            msgUpdateSessionNull = GetLocalResourceObject("msgUpdateSessionNull").ToString();
            msgAccessRight = GetLocalResourceObject("msgAccessRight").ToString();
            msgUpdateSuccess = GetLocalResourceObject("msgUpdateSuccess").ToString();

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
