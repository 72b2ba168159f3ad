/*
 * Records a manual access event for a user at a terminal, with a chosen date, hour and minute. On
 * the first load the page fills the terminal list, the event list for the selected terminal and
 * the hour and minute lists. The terminal list holds all terminals, or only the department's
 * terminals when the session names a department. Changing the terminal rebuilds the event list. On
 * submit the inputs are checked and the date, hour and minute are combined into one timestamp. The
 * trigger number is turned into its enum name and passed to EventLogClass.AddEventLog, and the
 * outcome goes to the message box and the application log.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ObraTra.Account;
using ObraTra.BelsaNixAccessWSDL;
using AccessManagerCore;
using Iesi.Collections;

namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmManualEventLog : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden on every request, so a message shows only for the postback that raised it.
            ucMessageBox.Visible = false;

            // set calendar to use date format: yyyy-MM-dd
            System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-US");
            cultureInfo.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";

            // Runs on every request, not only the first, because DateTime.Parse and ToString in
            // btnAddEventLog_Click read the current thread culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;
            System.Threading.Thread.CurrentThread.CurrentUICulture = cultureInfo;
            CalendarExtenderStartDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
            CalendarExtenderStartDate.Format = "yyyy-MM-dd";

            // The lists are filled only on the first request and are kept across postbacks by view
            // state; refilling them would add duplicates.
            if (!IsPostBack)
            {
                CalendarExtenderStartDate.SelectedDate = DateTime.Now;
                txtDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                ddlHour.Text = "23";
                ddlMinute.Text = "59";
                LoadTerminal();
                // With no department, index 0 is the empty placeholder, so this returns with only
                // the event placeholder. With a department there is no placeholder, so the first
                // terminal's triggers are loaded.
                LoadTriggers(ddlTerminal.SelectedValue);
                LoadHour();
                LoadMinute();  
            }
        }

        protected void btnAddEventLog_Click(object sender, EventArgs e)
        {
            string userID = txtUserID.Text.Trim();
            int eventID;
            // If the value does not parse, eventID stays 0. The placeholder case is rejected by
            // the SelectedIndex check below.
            int.TryParse(ddlEvent.SelectedValue, out eventID);
            BelsaNixAccessWSDL.triggerType eventTrigger = (BelsaNixAccessWSDL.triggerType)eventID;
            // The enum name (for example REMOTEDOOROPEN) is what AddEventLog receives, not the
            // number. Enum.GetName returns null for a number with no matching member.
            String eventtrigger = Enum.GetName(typeof(BelsaNixAccessWSDL.triggerType), eventTrigger);
            string terminalSN = ddlTerminal.SelectedValue;
            string remark = txtRemarks.Text.Trim();
            Int32 departmentid = GetDepartmentID();
            DateTime now = DateTime.MinValue;

            if (String.IsNullOrEmpty(txtDate.Text))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Date cannot be empty.");
                return;
            }

            // Only the all-terminals list has a placeholder at index 0. In a department list,
            // index 0 is a real terminal, so that check is skipped there.
            if (ddlTerminal.SelectedIndex == 0 && departmentid == -1)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Please select terminal.");
                return;
            }
            if (ddlEvent.SelectedIndex == 0)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Please select event trigger.");
                return;
            }

            try
            {
                DateTime timestamps = DateTime.Parse(txtDate.Text);

                // Formatting to yyyy-MM-dd and parsing again drops any time part, so now is
                // midnight of the chosen day before the hour and minute are added.
                now = DateTime.Parse(timestamps.ToString("yyyy-MM-dd"));
            }
            catch (Exception)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Not a valid date, format should be:yyyy-MM-dd");
                return;
            }

            // Hour "23" and minute "59" give 23:59 on the chosen day. Double.Parse reads the
            // padded "07" as 7.
            now = now.AddHours(Double.Parse(ddlHour.SelectedValue));
            now = now.AddMinutes(Double.Parse(ddlMinute.SelectedValue));

            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, "Adding manual event log - userID:[" + userID + "], event:[" + eventtrigger + "], terminal:[" + terminalSN + "], timestamps:[" + now + "], remark:[" + remark + "]");
            // AccessError is filled in by the call it is passed to. NoErrorStatus must be checked
            // afterwards, because failures are reported there rather than thrown.
            AccessError error = new AccessError();
            EventLogClass.AddEventLog(userID, eventtrigger, terminalSN, now, remark, error);
            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, error.ErrorMessage);
                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, "Event log has been added successfully");
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, "Event log has been added successfully");
        }

        /// <summary>
        /// Each item shows "name / serial" and carries the serial number as its value, which
        /// LoadTriggers and AddEventLog use as the terminal id.
        /// </summary>
        private void LoadTerminal()
        {
            if (GetDepartmentID() == -1)
            {
                AccessError error = new AccessError();
                List<TerminalMap> terminals = TerminalClass.GetAllTerminals("TerminalName", "asc", error);
                if (!error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadTerminal(event log), " + error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadTerminal(event log), " + error.ErrorMessage);
                }

                List<TerminalMap>.Enumerator enumerator = terminals.GetEnumerator();

                // Only this branch adds the placeholder. btnAddEventLog_Click relies on that when
                // it checks SelectedIndex == 0 only for the no-department case.
                ddlTerminal.Items.Add(new ListItem("<-- Please Select -->", ""));
                while (enumerator.MoveNext())
                {
                    TerminalMap terminal = enumerator.Current;
                    ddlTerminal.Items.Add(new ListItem(terminal.TerminalName.ToString() + " / " + terminal.TerminalSN.ToString(), terminal.TerminalSN.ToString()));
                }
            }
            else
            {
                AccessError error = new AccessError();
                List<TerminalMap> terminals = TerminalClass.GetTerminalsByDeptID(GetDepartmentID(), "TerminalName", "asc", error);
                if (!error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadTerminal(event log), " + error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadTerminal(event log), " + error.ErrorMessage);
                }

                List<TerminalMap>.Enumerator enumerator = terminals.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    TerminalMap terminal = enumerator.Current;
                    ddlTerminal.Items.Add(new ListItem(terminal.TerminalName.ToString() + " / " + terminal.TerminalSN.ToString(), terminal.TerminalSN.ToString()));
                }
            }
        }

        private void LoadTriggers(string pTerminalID)
        {
            // Clears the list first, because this runs again on every terminal change. The
            // placeholder stays at index 0 for the SelectedIndex check on submit.
            ddlEvent.Items.Clear();
            ddlEvent.Items.Add(new ListItem("<--Please Select-->", ""));

            // An empty id means the terminal placeholder is selected, so only the event
            // placeholder is offered.
            if (pTerminalID == "") return;

            AccessError error = new AccessError();
            List<TriggerTermMap> triggerTerms = TriggerClass.GetTriggerTermByTerminalID("TriggerID", "asc", pTerminalID, error);
            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadTriggers(frmTriggerScheduleSetup), " + error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadTriggers(frmTriggerScheduleSetup), " + error.ErrorMessage);
                return;
            }

            foreach (TriggerTermMap triggerTerm in triggerTerms)
            {
                // Only triggers with status 1 are listed. The item value is the numeric TriggerID,
                // which btnAddEventLog_Click parses and casts back to triggerType.
                if (triggerTerm.TriggerStatus == 1)
                {
                    int intTrigger = triggerTerm.TriggerID;
                    triggerType eventTrigger = (triggerType)intTrigger;
                    String eventtrigger = Enum.GetName(typeof(BelsaNixAccessWSDL.triggerType), eventTrigger);
                    ddlEvent.Items.Add(new ListItem(eventtrigger + " / " + triggerTerm.TriggerName, intTrigger.ToString()));
                }
            }
        }

        private void LoadHour()
        {
            for (int i = 0; i < 24; i++)
            {
                // The {0:00} format pads to two digits, so 5 becomes "05". The list holds "00" to
                // "23".
                string str = string.Format("{0:00}", i);
                ddlHour.Items.Add(str);
            }
        }

        private void LoadMinute()
        {
            for (int i = 0; i < 60; i++)
            {
                // Gives "00" to "59", read back with Double.Parse when the timestamp is built.
                string str = string.Format("{0:00}", i);
                ddlMinute.Items.Add(str);
            }
        }

        /// <summary>
        /// Reads DepartmentID from the first row of the first table in the session's UserPermission
        /// DataSet. It returns -1 when there is no session entry, no table, a stored "-1" or a
        /// value that is not a number.
        /// </summary>
        private int GetDepartmentID()
        {
            // get department id
            int intDeptID = -1;
            if (Session["UserPermission"] != null)
            {
                DataSet ds = (DataSet)Session["UserPermission"];
                // TryParse runs only when the value is not "-1". For "12" it sets intDeptID to 12.
                // For "abc" it sets 0, which the next line turns back into -1.
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1" && !int.TryParse(ds.Tables[0].Rows[0]["DepartmentID"].ToString(), out intDeptID))
                {
                    intDeptID = -1;
                }
            }
            return intDeptID;
        }

        private String getEventString(String event_ID)
        {
            String trigger = "";
            // Enum.Parse accepts a member name or a numeric string, and throws ArgumentException
            // on a name that is not a member.
            triggerType eventTrigger = (triggerType)Enum.Parse(typeof(triggerType), event_ID);
            switch (eventTrigger)
            {
                // Each case maps the run-together enum name to a hyphenated label, for example
                // RESETALL to "RESET-ALL".
                case triggerType.IDUNKNOWN: trigger = "ID_UNKNOWN";
                    break;
                case triggerType.IDRESERVED: trigger = "ID-RESERVED";
                    break;
                case triggerType.RESETALL: trigger = "RESET-ALL";
                    break;
                case triggerType.RESETACC: trigger = "RESET-ACC";
                    break;
                case triggerType.RESETDEVICE: trigger = "RESET-DEVICE";
                    break;
                case triggerType.RESETPASSWORD: trigger = "RESET-PASSWORD";
                    break;
                case triggerType.RESETDEFAULT: trigger = "RESET-DEFAULT";
                    break;
                case triggerType.SYSTEMLOGIN: trigger = "SYSTEM-LOGIN";
                    break;
                case triggerType.ADMINLOGIN: trigger = "ADMIN-LOGIN";
                    break;
                case triggerType.USERLOGIN: trigger = "USER-LOGIN";
                    break;
                case triggerType.NETWORKCHANGE: trigger = "NETWORK-CHANGE";
                    break;
                case triggerType.BACKUPDB: trigger = "BACKUP-DB";
                    break;
                case triggerType.RESTOREDB: trigger = "RESTORE-DB";
                    break;
                case triggerType.SYSTEMRSVD: trigger = "SYSTEM-RSVD";
                    break;
                case triggerType.ENROLLUSER: trigger = "ENROLL-USER";
                    break;
                case triggerType.REMOTEDOOROPEN: trigger = "REMOTE-DOOR-OPEN";
                    break;
                case triggerType.REMOVEUSER: trigger = "REMOVE-USER";
                    break;
                case triggerType.SUSPENDUSER: trigger = "SUSPEND-USER";
                    break;
                case triggerType.EDITEVENT: trigger = "EDIT-EVENT";
                    break;
                case triggerType.RESETADMINPW: trigger = "RESET-ADMIN-PW";
                    break;
                case triggerType.ADMINRSVDIT: trigger = "ADMIN-RSVDIT";
                    break;
                case triggerType.SCHEDULEDOOROPEN: trigger = "SCHEDULE-DOOR-OPEN";
                    break;
                case triggerType.SCHEDULEDOORCLOSE: trigger = "SCHEDULE-DOOR-CLOSE";
                    break;
                case triggerType.SCHEDULEBELLON: trigger = "SCHEDULE-BELL-ON";
                    break;
                case triggerType.DOORISOPENED: trigger = "DOOR-IS-OPENED";
                    break;
                case triggerType.DOORISCLOSED: trigger = "DOOR-IS-CLOSED";
                    break;
                case triggerType.CASEISOPENED: trigger = "CASE-IS-OPENED";
                    break;
                case triggerType.CASEISCLOSED: trigger = "CASE-IS-CLOSED";
                    break;
                default:
                    // A numeric string that matches no member parses without error and lands here,
                    // so the input is returned unchanged.
                    trigger = event_ID;
                    break;
            }
            return trigger;
        }

        protected void ddlTerminal_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting the placeholder (value "") leaves only the event placeholder, because
            // LoadTriggers returns early for an empty id.
            LoadTriggers(ddlTerminal.SelectedValue);
        }
    }
}
