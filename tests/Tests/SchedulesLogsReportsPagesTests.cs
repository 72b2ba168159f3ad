using System;
using System.IO;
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
    }
}
