/*
 * Drives the application's pages for schedules, triggers, manual and filtered event logs, reports,
 * system settings, photos, user import, log export and control-panel accounts through a scripted
 * Browser taken from PagesFixture. Each test then checks both the rendered text and the rows the
 * pages wrote, read back with app.Query. The seeding helpers Terminal, Triggers and User either
 * insert with OR IGNORE or look for the row first, so repeated calls on the same fixture database
 * add nothing twice. ManualLog builds on Triggers and on the user's terminal membership, and most
 * log and report tests seed their data through it. Each test uses its own terminal and user IDs,
 * so rows left by other tests don't change its counts.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // The jobs of schedules, triggers, event logs, reports, settings, images, import and export.
    [Collection("Pages")]
    public class SchedulesLogsReportsPagesTests
    {
        /// <summary>
        /// Path prefix of the application's pages; every Get below joins a page name to it.
        /// </summary>
        const string Pages = "/BelsaNixAccessManager/";
        readonly PagesFixture app;

        /// <summary>
        /// xUnit passes in the fixture of the "Pages" collection, so every test of this class works
        /// on the same application and database.
        /// </summary>
        public SchedulesLogsReportsPagesTests(PagesFixture app) { this.app = app; }

        // A terminal the schedules and logs hang on, as the terminal service would have registered it.
        void Terminal(string id)
        {
            // INSERT OR IGNORE turns a second call with the same id into a no-op. The id serves as
            // both the terminal ID and the serial number, and the name is built from it.
            app.Query("INSERT OR IGNORE INTO access_terminal (TerminalID, TerminalSN, TerminalName, TerminalIP, RegStatus) VALUES (@p0, @p0, @p1, '127.0.0.1', 'REGISTERED')", id, "Door " + id);
        }

        [Fact]
        public void BellScheduleIsSavedAndListed()
        {
            Terminal("T10A");
            // The terminal is chosen by a postback of ddlTerminal before the setup click, the way
            // a user would change the list. The click then carries the page state for that
            // terminal.
            Browser page = app.Browser().Get(Pages + "frmBellSchedule.aspx").PostBack("ddlTerminal", "", "ddlTerminal", "T10A");
            page.Click("btnSetup", "ddlTimeSet", "2", "ddlTimeHour", "07", "ddlTimeMin", "30", "ddlDuration", "1", "chkDayMon", "on");
            Assert.Contains("07:30", page.Text);
            var row = app.Query("SELECT BellDay, BellTime, Duration, UseBell, UseBuzzer FROM access_bell_schedule WHERE TerminalID = @p0", "T10A").Rows[0];
            // 450 equals 7 × 60 + 30, so the stored time is checked as the minute count of the
            // chosen 07:30.
            Assert.Equal(450L, row["BellTime"]);
            Assert.Equal(10L, row["Duration"]);
            Assert.Equal(true, row["UseBell"]);
            Assert.Equal(true, row["UseBuzzer"]);
        }

        [Fact]
        public void DoorScheduleIsSavedAndListed()
        {
            Terminal("T10B");
            // Saving takes two clicks: btnModify takes the form's time range for Monday, and
            // btnSetup on the same page writes it. The rows are read only after the second click.
            Browser page = app.Browser().Get(Pages + "frmDoorSchedule.aspx").PostBack("ddlTerminal", "", "ddlTerminal", "T10B")
                .Click("btnModify", "ddlTimeSet", "1", "ddlTimeHourFrom", "08", "ddlTimeMinFrom", "00", "ddlTimeHourTo", "09", "ddlTimeMinTo", "29", "chkDayMon", "on");
            page.Click("btnSetup");
            Assert.Contains("[T10B]", page.Text);
            // A range from 08:00 to 09:29 spans three half-hour sessions (08:00, 08:30 and 09:00),
            // so three rows with status '66' are expected.
            var rows = app.Query("SELECT DoorSession, DoorStatus FROM access_door_schedule WHERE TerminalID = @p0 AND DoorStatus = '66' ORDER BY DoorSession", "T10B");
            Assert.Equal(3, rows.Rows.Count);
        }

        // Trigger rows as the terminal service keeps them for a registered terminal (IN and OUT).
        void Triggers(string terminal)
        {
            Terminal(terminal);
            // A plain INSERT would duplicate the two triggers, so they are added only when the
            // terminal has no trigger rows yet.
            if (app.Query("SELECT 1 FROM access_trigger_term WHERE TerminalID = @p0", terminal).Rows.Count == 0)
                foreach (var t in new[] { new object[] { 1, "In" }, new object[] { 2, "Out" } })
                    app.Query("INSERT INTO access_trigger_term (TerminalID, TriggerID, TriggerName, TriggerStatus, Event) VALUES (@p0, @p1, @p2, 1, @p1)", terminal, t[0], t[1]);
        }

        [Fact]
        public void TriggerIsRenamed()
        {
            Triggers("T10C");
            Browser page = app.Browser().Get(Pages + "frmEditTrigger.aspx").Click("btnSearch", "ddlTerminal", "T10C");
            // ctl02 names the first data row of the GridView. The final query shows that this row
            // is trigger 1.
            page.PostBack("gvTrigger$ctl02$lbtnEdit", "");
            page.PostBack("lbtnUpdate", "", "gvEditTriggerName", "Front in");
            Assert.Contains("Front in", page.Text);
            Assert.Equal("Front in", app.Query("SELECT TriggerName FROM access_trigger_term WHERE TerminalID = @p0 AND TriggerID = 1", "T10C").Rows[0][0]);
        }

        [Fact]
        public void TriggerScheduleIsSetUp()
        {
            Triggers("T10D");
            Browser page = app.Browser().Get(Pages + "frmTriggerScheduleSetup.aspx").PostBack("ddlTerminal", "", "ddlTerminal", "T10D")
                .Click("btnModify", "ddlTrigger", "1", "ddlTimeSet", "1", "ddlTimeHourFrom", "08", "ddlTimeMinFrom", "00", "ddlTimeHourTo", "08", "ddlTimeMinTo", "59", "chkDayTue", "on");
            page.Click("btnSetup");
            Assert.Contains("[T10D]", page.Text);
            var rows = app.Query("SELECT s.WeekDay, s.TimePattern FROM access_trigger_term_schedule s JOIN access_trigger_term t ON t.ID = s.TriggerTermID WHERE t.TerminalID = @p0 AND t.TriggerID = 1", "T10D");
            Assert.Equal("TUESDAY", rows.Rows[0][0]);
            // The pattern has 48 characters, one per half hour of the day. The range 08:00 to
            // 08:59 sets indexes 16 and 17, because 8 × 2 = 16.
            Assert.Equal(new string('0', 16) + "11" + new string('0', 30), rows.Rows[0][1]);
        }

        // A user of the department "I10 Staff" (the logs and reports need one).
        void User(int uid, string id, string first, string last)
        {
            // Every user goes into department 1010; the department row is inserted only once.
            app.Query("INSERT OR IGNORE INTO access_department (DepartmentID, DepartmentName, DepartmentDesc) VALUES (1010, 'I10 Staff', 'Tests')");
            // Returning early keeps a second call from adding a second department link for the
            // same user.
            if (app.Query("SELECT 1 FROM access_user WHERE User_ID = @p0", id).Rows.Count > 0) return;
            app.Query("INSERT INTO access_user (User_UID, User_ID, User_FirstName, User_LastName, User_AdminLevel, User_active) VALUES (@p0, @p1, @p2, @p3, 'USER', 1)", uid, id, first, last);
            app.Query("INSERT INTO access_user_dept (User_ID, Dept_ID) VALUES (@p0, 1010)", id);
        }

        // A log added on frmManualEventLog: trigger 1 (IN) of the terminal, at date and time.
        Browser ManualLog(string terminal, string user, string date, string hour, string minute, string remark)
        {
            Triggers(terminal);
            // The page refuses a user who is not on the terminal (see
            // RefusedInputsShowTheCodesOwnMessages). The membership row is therefore added once,
            // with the User_UID copied from access_user.
            if (app.Query("SELECT 1 FROM access_terminal_user WHERE TerminalID = @p0 AND User_ID = @p1", terminal, user).Rows.Count == 0)
                app.Query("INSERT INTO access_terminal_user (User_UID, TerminalID, User_ID) SELECT User_UID, @p0, User_ID FROM access_user WHERE User_ID = @p1", terminal, user);
            // ddlEvent "1" picks trigger 1, the IN trigger that Triggers creates.
            return app.Browser().Get(Pages + "frmManualEventLog.aspx").PostBack("ddlTerminal", "", "ddlTerminal", terminal)
                .Click("btnAddEventLog", "txtUserID", user, "ddlEvent", "1", "txtDate", date, "ddlHour", hour, "ddlMinute", minute, "txtRemarks", remark);
        }

        [Fact]
        public void ManualLogIsAddedAndEventLogsFiltered()
        {
            User(10001, "C1001", "Ann", "Abel");
            User(10002, "C1002", "Bob", "Baker");
            Browser page = ManualLog("T10E", "C1001", "2026-03-02", "08", "05", "i10 forgot card");
            Assert.Contains("Event log has been added successfully", page.Text);
            ManualLog("T10E", "C1002", "2026-03-02", "08", "10", "i10 second");
            // In SQLite's LIKE the brackets are literal, so this matches a REMARKS value that ends
            // with the remark in brackets.
            var row = app.Query("SELECT EVENTID, TERMINALSN, ACCESSMETHOD, LOCALTIMESTAMP FROM access_event_logs WHERE USERID = @p0 AND REMARKS LIKE @p1", "C1001", "%[i10 forgot card]").Rows[0];
            Assert.Equal("MNL", row["ACCESSMETHOD"]);

            page = app.Browser().Get(Pages + "frmEventLog.aspx").Click("btnSearch", "txtStartDate", "2026-03-02", "txtEndDate", "2026-03-02", "ddlTerminal", "T10E");
            Assert.Contains("i10 second", page.Text);
            // The second search reuses the same page, so the date and terminal filters stay and
            // the user ID narrows the result to C1001's log.
            page.Click("btnSearch", "txtUserID", "C1001");
            Assert.Contains("i10 forgot card", page.Text);
            Assert.DoesNotContain("i10 second", page.Text);
        }

        [Fact]
        public void ManualLogIsDeleted()
        {
            User(10003, "C1003", "Cid", "Cole");
            ManualLog("T10F", "C1003", "2026-03-03", "09", "00", "i10 to delete");
            ManualLog("T10F", "C1003", "2026-03-03", "17", "00", "i10 to keep");
            Browser page = app.Browser().Get(Pages + "frmViewDeleteManualLogs.aspx").Click("btnSearch", "txtStartDate", "2026-03-03", "txtEndDate", "2026-03-03", "txtUserID", "C1003");
            // Sorted by time ascending, the 09:00 log comes first.
            page.PostBack("gvLog", "Sort$LocalTimeStamps").Click("btnRemove", "gvLog$ctl02$chkGridview", "on");
            // Only row ctl02 was ticked, and after the sort that row is the 09:00 log.
            Assert.Contains("1 event logs are deleted successfully", page.Text);
            Assert.Contains("i10 to keep", page.Text);
            Assert.DoesNotContain("i10 to delete", page.Text);
            // One of the two logs for C1003 is left in the table, not just on the page.
            Assert.Equal(1, app.Query("SELECT ID FROM access_event_logs WHERE USERID = @p0", "C1003").Rows.Count);
        }

        Browser ReportPage(string report) { return app.Browser().Get(Pages + report + ".aspx"); }

        // The Auto In/Out report's SQL Server path calls a stored procedure that this code has no body for,
        // so the stand-in refuses it and the page shows the code's error message.
        [Theory]
        [InlineData("frmReportAutoInOut", "SP_GenerateAutoInOutReport")]
        public void ReportShowsTheStoredProcedureError(string report, string procedure)
        {
            User(10004, "C1004", "Dan", "Dale");
            ManualLog("T10G", "C1004", "2026-03-04", "08", "00", "i10 report in");
            Browser page = ReportPage(report);
            // The roll call form takes no dates, so only the user ID is sent to it; every other
            // report also gets the one-day period.
            var fields = report == "frmReportRollCall" ? new[] { "txtUserID", "C1004" } : new[] { "txtUserID", "C1004", "txtStartDate", "2026-03-04", "txtEndDate", "2026-03-04" };
            // The end hour is sent only when the page renders that list, so the same call works
            // for report forms with and without it.
            if (page.Html.Contains("ddlEndTimeHour")) fields = fields.Concat(new[] { "ddlEndTimeHour", "18" }).ToArray();
            page.Click("btnSearch", fields);
            Assert.Contains("Could not find stored procedure '" + procedure + "'", page.Text);
        }

        // Each report through the SQL Server stand-in, which runs the report procedures with 004's
        // StoredProcedures. Logs of two users of "I10 Staff" on Monday 6 and Tuesday 7 April 2026: C2501 comes
        // in at 08:55 and, late for 09:00, at 09:20, and leaves at 17:05 and 17:00; C2502 comes on Monday only,
        // 08:50 to 17:30. The roll call lists access_report_rollcall, which nothing in this code fills.
        [Theory]
        [InlineData("frmReportLate", "Tue 2026-04-07 9:20:00 AM 2026-04-07 5:00:00 PM 27600 0 1200 0 0 Kim Kerr", "Mon 2026-04-06 8:50:00 AM 2026-04-06 5:30:00 PM 31200 600 0 0 1800 Lee Lowe")]
        [InlineData("frmReportFirstInLastOut", "C2501 2026-04-06 12:00:00 AM Mon 2026-04-06 8:55:00 AM 2026-04-06 5:05:00 PM 29400", "C2502 2026-04-06 12:00:00 AM Mon 2026-04-06 8:50:00 AM 2026-04-06 5:30:00 PM 31200")]
        [InlineData("frmReportInOutDetail", "Tuesday 2026-04-07 9:20:00 AM 2026-04-07 5:00:00 PM 27600 T25 T25", "Monday 2026-04-06 8:50:00 AM 2026-04-06 5:30:00 PM 31200 T25 T25")]
        [InlineData("frmReportAbsentPresent", "C2501 2026-04-07 12:00:00 AM Tue Present", "C2502 2026-04-07 12:00:00 AM Tue Absent")]
        [InlineData("frmReportRollCall", "C2501 IN 4/7/2026 9:20:00 AM Kim Kerr", "C2502 OUT 4/6/2026 5:30:00 PM Lee Lowe")]
        public void ReportListsTheRowsOfTheLogs(string report, string first, string second)
        {
            User(10025, "C2501", "Kim", "Kerr");
            User(10026, "C2502", "Lee", "Lowe");
            // The theory runs once per report on the same database, so the six logs are inserted
            // only on the first run. The check uses the 'T25' serial that only these logs carry.
            if (app.Query("SELECT 1 FROM access_event_logs WHERE TERMINALSN = 'T25'").Rows.Count == 0)
            {
                foreach (string log in new[] { "C2501 IN 06 08:55", "C2501 OUT 06 17:05", "C2501 IN 07 09:20", "C2501 OUT 07 17:00", "C2502 IN 06 08:50", "C2502 OUT 06 17:30" })
                {
                    string[] f = log.Split(' ');
                    app.Query("INSERT INTO access_event_logs (USERID, EVENTID, TERMINALSN, TIMESTAMPS, LOCALTIMESTAMP) VALUES (@p0, @p1, 'T25', @p2, @p2)", f[0], f[1], "2026-04-" + f[2] + " " + f[3] + ":00");
                    // Roll call rows are copied for the Tuesday logs and for C2502's Monday OUT.
                    // Each user is then listed once, with the events expected below.
                    if (f[2] == "07" || f[0] == "C2502" && f[1] == "OUT")
                        app.Query("INSERT INTO access_report_rollcall (UserID, EventID, LocalTimestamp) VALUES (@p0, @p1, @p2)", f[0], f[1], "2026-04-" + f[2] + " " + f[3] + ":00");
                }
            }
            // "C250" is a prefix of both user IDs, and both users' rows are expected, so the
            // search matches the ID by part.
            var form = new[] { "txtUserID", "C250", "ddlDepartment", "1010", "txtStartDate", "2026-04-06", "txtEndDate", "2026-04-07", "ddlStartTimeHour", "09", "ddlEndTimeHour", "17" };
            Browser page = ReportPage(report);
            // The form is sent as leading pairs. Roll call gets 4 entries (user and department),
            // the late report gets all 12 (plus the start and end hours), and the other reports
            // get 8 (plus the dates).
            page.Click("btnSearch", form.Take(report == "frmReportRollCall" ? 4 : report == "frmReportLate" ? 12 : 8).ToArray());
            // Seconds of the late report, worked through: on Tuesday, 09:20 to 17:00 is 460
            // minutes = 27600, and 09:20 against 09:00 gives 1200 late. On Monday, 08:50 to 17:30
            // gives 31200, with 600 early in and 1800 late out. For first in/last out, 08:55 to
            // 17:05 gives 29400.
            Assert.Contains(first, page.Text);
            Assert.Contains(second, page.Text);
        }

        [Fact]
        public void SystemSettingsAreSavedAndReadBack()
        {
            // The SNTP checkbox is ticked so that the SNTP_Enable and SNTP_Server values are saved
            // as well.
            Browser page = app.Browser().Get(Pages + "frmSystemSetup.aspx")
                .Click("btnSetup", "txtTerminalGroup", "I10 Group", "txtServerIPAddress", "127.0.0.1", "txtServerPort", "8810", "txtEndPoint", "/i10", "chkSNTPServer", "on", "txtSNTPServer", "pool.i10");
            Assert.Contains("Terminal settings are updated successfully", page.Text);
            // The settings row is found by the group name the form sent.
            var row = app.Query("SELECT Agent_Server_IP, Agent_Port, SNTP_Enable, SNTP_Server FROM access_terminal_settings WHERE Terminal_Group = @p0", "I10 Group").Rows[0];
            Assert.Equal(8810L, row["Agent_Port"]);
            // A fresh Browser has no view state of its own, so the values in the inputs must come
            // from the stored row.
            page = app.Browser().Get(Pages + "frmSystemSetup.aspx");
            Assert.Contains("value=\"I10 Group\"", page.Html);
            Assert.Contains("value=\"pool.i10\"", page.Html);
        }

        // A 1x1 GIF without a colour table: every byte is ASCII, as Browser.Upload sends text.
        const string Gif = "GIF89a\u0001\0\u0001\0\0\0\0,\0\0\0\0\u0001\0\u0001\0\0\u0002\u0002D\u0001\0;";

        [Fact]
        public void PhotoIsUploadedAndShown()
        {
            // The preview upload has to render an image URL naming the uploaded file, and that URL
            // must then return the same bytes.
            Browser page = app.Browser().Get(Pages + "frmAddUser.aspx").Upload("btnPreviewImage", "ImageUpload", "i10photo.gif", Gif);
            Assert.Contains("Getimage.aspx?ImageFile=i10photo.gif", page.Html);
            Assert.Equal(Gif, app.Browser().Get(Pages + "Getimage.aspx?ImageFile=i10photo.gif").Html);
            // A user's stored photo, through both image pages.
            User(10005, "C1005", "Eve", "Egan");
            // The photo is stored as the ASCII bytes of the same text, so both image pages must
            // return it unchanged.
            app.Query("UPDATE access_user SET User_Photo = @p0 WHERE User_ID = @p1", System.Text.Encoding.ASCII.GetBytes(Gif), "C1005");
            Assert.Equal(Gif, app.Browser().Get(Pages + "Getimage.aspx?UserID=C1005").Html);
            Assert.Equal(Gif, app.Browser().Get(Pages + "ImageGrabber.aspx?UserID=C1005").Html);
        }

        [Fact]
        public void UsersAreImportedFromAFile()
        {
            User(10006, "C1006", "Fay", "Ford");
            Browser page = app.Browser().Get(Pages + "frmImport.aspx");
            // btnLoad only reads the file and shows its rows. Nothing is saved until btnImport.
            page.Upload("btnLoad", "FileUploadControl", "i10users.csv", "UserID,FirstName,LastName\r\nC1011,Gil,Gray\r\nC1012,Hal,Hunt\r\n");
            Assert.Contains("Hunt", page.Text);
            // Finds the name of the department checkbox in the row whose cell reads 1010. The
            // tempered dot keeps the match from running past another department's checkbox.
            string department = Regex.Match(page.Html, "(gvDepartment\\$ctl\\d+\\$chkDepartmentCheck)(?:(?!chkDepartmentCheck).)*?>1010<", RegexOptions.Singleline).Groups[1].Value;
            // Maps file columns 0, 1 and 2 to user ID, first name and last name, and ticks the
            // department, so both imported users get linked to 1010.
            page.Click("btnImport", "ddlUserID", "0", "ddlFirstName", "1", "ddlLastName", "2", department, "on");
            Assert.Contains("The import is complete.", page.Text);
            Assert.Equal("Hunt", app.Query("SELECT User_LastName FROM access_user WHERE User_ID = @p0", "C1012").Rows[0][0]);
            Assert.Equal(2, app.Query("SELECT User_ID FROM access_user_dept WHERE Dept_ID = 1010 AND User_ID IN ('C1011', 'C1012')").Rows.Count);
        }

        [Fact]
        public void EventLogsAreExported()
        {
            User(10007, "C1007", "Ida", "Irwin");
            ManualLog("T10H", "C1007", "2026-03-05", "07", "45", "i10 export");
            Browser page = app.Browser().Get(Pages + "frmEventLog.aspx").Click("btnExport", "txtUserID", "C1007", "txtStartDate", "2026-03-05", "txtEndDate", "2026-03-05");
            // One CSV line per log: a running number, the user, the department, the date, the
            // weekday, the time, the event, the terminal and the remark.
            Assert.Contains("1,C1007,Ida,Irwin,I10 Staff,2026-03-05,Thu,07:45:00,IN,T10H,", page.Html);
            // No '<' anywhere, so the response is only the CSV, not the CSV followed by the page's
            // markup.
            Assert.DoesNotContain("<", page.Html);
        }

        // The control panel's accounts: one registered, then edited and deleted in the grid.
        [Fact]
        public void AccountIsEditedAndDeletedInTheGrid()
        {
            // The accounts live in the AccessManager_Config SQLite file in the fixture folder, and
            // are read with PagesFixture.Sqlite, not app.Query.
            string config = Path.Combine(app.Folder, "AccessManager_Config"), sql = "SELECT AccountName, Admin, AccountPassword FROM access_account WHERE AccountLogin = 'op21'";
            Browser page = app.Browser().Get("/Account/Register.aspx").Click("btnSubmit", "txtLoginID", "op21", "txtName", "Op Before", "txtPassword", "pw21");
            // The row prefix is matched again on each call, because the grid is re-rendered after
            // every postback and the control number of op21's row can change.
            Func<string> row = () => "gvAccount$" + Regex.Match(page.Html, "gvAccount_(ctl\\d+)_lblGVLogin_\\d+\">op21<").Groups[1].Value + "$";
            // The edit row does not carry the stored password; left blank, it is kept.
            string viewState = Regex.Match(page.PostBack(row() + "lbtnEdit", "").Html, "id=\"__VIEWSTATE\" value=\"([^\"]*)\"").Groups[1].Value;
            // The view state is decoded from Base64 so that a stored password hidden in it would
            // also be caught.
            Assert.DoesNotContain("pw21", page.Html + System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(viewState)));
            page.PostBack(row() + "lbtnUpdate", "", "gvEditAccountName", "Op After", "gvEditAdmin", "on");
            Assert.Contains("Account is updated successfully.", page.Text);
            // "1" is the ticked admin flag. The password column is still pw21, although the update
            // sent none.
            Assert.Equal("Op After|1|pw21", string.Join("|", PagesFixture.Sqlite(config, sql).Rows[0].ItemArray));
            page.PostBack(row() + "lbtnDelete", "");
            Assert.Contains("Account is deleted successfully.", page.Text);
            Assert.Empty(PagesFixture.Sqlite(config, sql).Rows);
            // The signed-in admin can't deactivate its own login (the stored flag is the grid's old value).
            page.PostBack("gvAccount$ctl02$lbtnEdit", "").PostBack("gvAccount$ctl02$lbtnUpdate", "", "gvEditActivate", null);
            Assert.Contains("You cannot remove the administrator right or the activation of your own login.", page.Text);
        }

        [Fact]
        public void RefusedInputsShowTheCodesOwnMessages()
        {
            Triggers("T10I");
            // No day is ticked, so the setup must be refused and no bell row written.
            Browser page = app.Browser().Get(Pages + "frmBellSchedule.aspx").PostBack("ddlTerminal", "", "ddlTerminal", "T10I").Click("btnSetup");
            Assert.Contains("Please choose at least one day.", page.Text);
            Assert.Equal(0, app.Query("SELECT 1 FROM access_bell_schedule WHERE TerminalID = @p0", "T10I").Rows.Count);

            User(10008, "C1008", "Jo", "Jones");
            // C1008 was never added to terminal T10I, so the log must be refused.
            page = app.Browser().Get(Pages + "frmManualEventLog.aspx").PostBack("ddlTerminal", "", "ddlTerminal", "T10I")
                .Click("btnAddEventLog", "txtUserID", "C1008", "ddlEvent", "1", "txtDate", "2026-03-06");
            Assert.Contains("The user C1008 does not belong to the terminal T10I", page.Text);
            Assert.Equal(0, app.Query("SELECT 1 FROM access_event_logs WHERE USERID = @p0", "C1008").Rows.Count);

            // The start date is later than the end date.
            page = app.Browser().Get(Pages + "frmEventLog.aspx").Click("btnSearch", "txtStartDate", "2026-03-06", "txtEndDate", "2026-03-01");
            Assert.Contains("The start date must not be later than the end date.", page.Text);
            // The chosen period is longer than 90 days.
            page = ReportPage("frmReportInOutDetail").Click("btnSearch", "txtStartDate", "2026-01-01", "txtEndDate", "2026-06-01");
            Assert.Contains("The report period must not be longer than 90 days.", page.Text);
            // Import clicked with no file loaded and no column chosen.
            page = app.Browser().Get(Pages + "frmImport.aspx").Click("btnImport");
            Assert.Contains("Please choose the column of the user ID.", page.Text);
        }
    }
}
