using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    // Issue 10's jobs: schedules, triggers, event logs, reports, settings, images, import and export.
    [Collection("Pages")]
    public class SchedulesLogsReportsPagesTests
    {
        const string Pages = "/BelsaNixAccessManager/";
        readonly PagesFixture app;

        public SchedulesLogsReportsPagesTests(PagesFixture app) { this.app = app; }

        // A terminal the schedules and logs hang on, as the terminal service would have registered it.
        void Terminal(string id)
        {
            app.Query("INSERT OR IGNORE INTO access_terminal (TerminalID, TerminalSN, TerminalName, TerminalIP, RegStatus) VALUES (@p0, @p0, @p1, '127.0.0.1', 'REGISTERED')", id, "Door " + id);
        }

        [Fact]
        public void BellScheduleIsSavedAndListed()
        {
            Terminal("T10A");
            Browser page = app.Browser().Get(Pages + "frmBellSchedule.aspx").PostBack("ddlTerminal", "", "ddlTerminal", "T10A");
            File.WriteAllText("/tmp/i10/b1.html", page.Html);
            page.Click("btnSetup", "ddlTimeSet", "2", "ddlTimeHour", "07", "ddlTimeMin", "30", "ddlDuration", "1", "chkDayMon", "on");
            File.WriteAllText("/tmp/i10/b2.html", page.Html);
            Assert.Contains("07:30", page.Text);
            var row = app.Query("SELECT BellDay, BellTime, Duration, UseBell, UseBuzzer FROM access_bell_schedule WHERE TerminalID = @p0", "T10A").Rows[0];
            Assert.Equal(450L, row["BellTime"]);
        }
    
        [Fact]
        public void DoorScheduleIsSavedAndListed()
        {
            Terminal("T10B");
            Browser page = app.Browser().Get(Pages + "frmDoorSchedule.aspx").PostBack("ddlTerminal", "", "ddlTerminal", "T10B")
                .Click("btnModify", "ddlTimeSet", "1", "ddlTimeHourFrom", "08", "ddlTimeMinFrom", "00", "ddlTimeHourTo", "09", "ddlTimeMinTo", "29", "chkDayMon", "on");
            File.WriteAllText("/tmp/i10/d1.html", page.Html);
            page.Click("btnSetup");
            File.WriteAllText("/tmp/i10/d2.html", page.Html);
            Assert.Contains("[T10B]", page.Text);
            var rows = app.Query("SELECT DoorSession, DoorStatus FROM access_door_schedule WHERE TerminalID = @p0 AND DoorStatus = '66' ORDER BY DoorSession", "T10B");
            Assert.Equal(3, rows.Rows.Count);
        }
    
        // Trigger rows as the terminal service keeps them for a registered terminal (IN and OUT).
        void Triggers(string terminal)
        {
            Terminal(terminal);
            if (app.Query("SELECT 1 FROM access_trigger_term WHERE TerminalID = @p0", terminal).Rows.Count == 0)
                foreach (var t in new[] { new object[] { 1, "In" }, new object[] { 2, "Out" } })
                    app.Query("INSERT INTO access_trigger_term (TerminalID, TriggerID, TriggerName, TriggerStatus, Event) VALUES (@p0, @p1, @p2, 1, @p1)", terminal, t[0], t[1]);
        }

        [Fact]
        public void TriggerIsRenamed()
        {
            Triggers("T10C");
            Browser page = app.Browser().Get(Pages + "frmEditTrigger.aspx").Click("btnSearch", "ddlTerminal", "T10C");
            File.WriteAllText("/tmp/i10/e1.html", page.Html);
            page.PostBack("gvTrigger$ctl02$lbtnEdit", "");
            File.WriteAllText("/tmp/i10/e2.html", page.Html);
            page.PostBack("lbtnUpdate", "", "gvEditTriggerName", "Front in");
            File.WriteAllText("/tmp/i10/e3.html", page.Html);
            Assert.Contains("Front in", page.Text);
            Assert.Equal("Front in", app.Query("SELECT TriggerName FROM access_trigger_term WHERE TerminalID = @p0 AND TriggerID = 1", "T10C").Rows[0][0]);
        }

        [Fact]
        public void TriggerScheduleIsSetUp()
        {
            Triggers("T10D");
            Browser page = app.Browser().Get(Pages + "frmTriggerScheduleSetup.aspx").PostBack("ddlTerminal", "", "ddlTerminal", "T10D")
                .Click("btnModify", "ddlTrigger", "1", "ddlTimeSet", "1", "ddlTimeHourFrom", "08", "ddlTimeMinFrom", "00", "ddlTimeHourTo", "08", "ddlTimeMinTo", "59", "chkDayTue", "on");
            File.WriteAllText("/tmp/i10/t1.html", page.Html);
            page.Click("btnSetup");
            File.WriteAllText("/tmp/i10/t2.html", page.Html);
            Assert.Contains("[T10D]", page.Text);
            var rows = app.Query("SELECT s.WeekDay, s.TimePattern FROM access_trigger_term_schedule s JOIN access_trigger_term t ON t.ID = s.TriggerTermID WHERE t.TerminalID = @p0 AND t.TriggerID = 1", "T10D");
            Assert.Equal("TUESDAY", rows.Rows[0][0]);
        }
    
        // A user of the department "I10 Staff" (the logs and reports need one).
        void User(int uid, string id, string first, string last)
        {
            app.Query("INSERT OR IGNORE INTO access_department (DepartmentID, DepartmentName, DepartmentDesc) VALUES (1010, 'I10 Staff', 'Issue 10')");
            if (app.Query("SELECT 1 FROM access_user WHERE User_ID = @p0", id).Rows.Count > 0) return;
            app.Query("INSERT INTO access_user (User_UID, User_ID, User_FirstName, User_LastName, User_AdminLevel, User_active) VALUES (@p0, @p1, @p2, @p3, 'USER', 1)", uid, id, first, last);
            app.Query("INSERT INTO access_user_dept (User_ID, Dept_ID) VALUES (@p0, 1010)", id);
        }

        // A log added on frmManualEventLog: trigger 1 (IN) of the terminal, at date and time.
        Browser ManualLog(string terminal, string user, string date, string hour, string minute, string remark)
        {
            Triggers(terminal);
            if (app.Query("SELECT 1 FROM access_terminal_user WHERE TerminalID = @p0 AND User_ID = @p1", terminal, user).Rows.Count == 0)
                app.Query("INSERT INTO access_terminal_user (User_UID, TerminalID, User_ID) SELECT User_UID, @p0, User_ID FROM access_user WHERE User_ID = @p1", terminal, user);
            return app.Browser().Get(Pages + "frmManualEventLog.aspx").PostBack("ddlTerminal", "", "ddlTerminal", terminal)
                .Click("btnAddEventLog", "txtUserID", user, "ddlEvent", "1", "txtDate", date, "ddlHour", hour, "ddlMinute", minute, "txtRemarks", remark);
        }

        [Fact]
        public void ManualLogIsAddedAndEventLogsFiltered()
        {
            User(10001, "C1001", "Ann", "Abel");
            User(10002, "C1002", "Bob", "Baker");
            Browser page = ManualLog("T10E", "C1001", "2026-03-02", "08", "05", "i10 forgot card");
            File.WriteAllText("/tmp/i10/m1.html", page.Html);
            Assert.Contains("Event log has been added successfully", page.Text);
            ManualLog("T10E", "C1002", "2026-03-02", "08", "10", "i10 second");
            var row = app.Query("SELECT EVENTID, TERMINALSN, ACCESSMETHOD, LOCALTIMESTAMP FROM access_event_logs WHERE USERID = @p0 AND REMARKS LIKE @p1", "C1001", "%[i10 forgot card]").Rows[0];
            Assert.Equal("MNL", row["ACCESSMETHOD"]);

            page = app.Browser().Get(Pages + "frmEventLog.aspx").Click("btnSearch", "txtStartDate", "2026-03-02", "txtEndDate", "2026-03-02", "ddlTerminal", "T10E");
            File.WriteAllText("/tmp/i10/l1.html", page.Html);
            Assert.Contains("i10 second", page.Text);
            page.Click("btnSearch", "txtUserID", "C1001");
            File.WriteAllText("/tmp/i10/l2.html", page.Html);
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
            File.WriteAllText("/tmp/i10/v1.html", page.Html);
            // Sorted by time ascending, the 09:00 log comes first.
            page.PostBack("gvLog", "Sort$LocalTimeStamps").Click("btnRemove", "gvLog$ctl02$chkGridview", "on");
            Assert.Contains("1 event logs are deleted successfully", page.Text);
            Assert.Contains("i10 to keep", page.Text);
            Assert.DoesNotContain("i10 to delete", page.Text);
            Assert.Equal(1, app.Query("SELECT ID FROM access_event_logs WHERE USERID = @p0", "C1003").Rows.Count);
        }
    
        // Each report page on the logs of C1004: its SQL Server path calls a stored procedure that only
        // SQL Server has, so the stand-in refuses it and the page shows the code's error message.
        [Theory]
        [InlineData("frmReportInOutDetail", "SP_GenerateInOutDetailReport")]
        [InlineData("frmReportAbsentPresent", "SP_GenerateAbsentPresentReport")]
        [InlineData("frmReportAutoInOut", "SP_GenerateAutoInOutReport")]
        [InlineData("frmReportFirstInLastOut", "SP_GenerateFILOReport")]
        [InlineData("frmReportLate", "SP_GenerateLateReport")]
        [InlineData("frmReportRollCall", "SP_GenerateRolLCallReport")]
        public void ReportShowsTheStoredProcedureError(string report, string procedure)
        {
            User(10004, "C1004", "Dan", "Dale");
            ManualLog("T10G", "C1004", "2026-03-04", "08", "00", "i10 report in");
            // The report pages read the language cookie that the login sets; the operator sets it here.
            app.Browser().Get("/Account/SystemUpdate.aspx").Click("btnSetLanguage", "ddlLanguages", "en-US");
            Browser page = app.Browser().Get(Pages + report + ".aspx");
            var fields = report == "frmReportRollCall" ? new[] { "txtUserID", "C1004" } : new[] { "txtUserID", "C1004", "txtStartDate", "2026-03-04", "txtEndDate", "2026-03-04" };
            if (page.Html.Contains("ddlEndTimeHour")) fields = fields.Concat(new[] { "ddlEndTimeHour", "18" }).ToArray();
            try { page.Click("btnSearch", fields); } finally {
            File.WriteAllText("/tmp/i10/r-" + report + ".html", page.Html); }
            Assert.Contains("Could not find stored procedure '" + procedure + "'", page.Text);
        }
    }
}
