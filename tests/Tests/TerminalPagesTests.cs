/*
 * Drives the access group, access right, terminal list and terminal copy pages through a browser
 * from the shared PagesFixture, then checks the tables with app.Query. Helpers seed rows straight
 * into the database: Department and Terminal insert only when absent, User adds an access_user row
 * and a department link, and Right writes eight weekday rows under one new AccessID. The database
 * is shared with the other classes in the Pages collection, so every name starts with 9b and each
 * test uses its own terminal IDs, T9B01 to T9B10. Tests that add users to a terminal run inside
 * WithoutAutoSync.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace Tests
{
    // The access group, access right and terminal jobs, each from its page (BelsaNixAccessManager).
    [Collection("Pages")]
    public class TerminalPagesTests
    {
        const string Folder = "/BelsaNixAccessManager/";
        readonly PagesFixture app;

        public TerminalPagesTests(PagesFixture app) { this.app = app; }

        // A department and a terminal as the terminal service registers it (TerminalID = its serial number).
        long Department(string name)
        {
            // WHERE NOT EXISTS makes this idempotent, so several tests asking for 9b Doors share
            // one row.
            app.Query("INSERT INTO access_department (DepartmentName, DepartmentDesc) SELECT @p0, @p0 WHERE NOT EXISTS (SELECT 1 FROM access_department WHERE DepartmentName = @p0)", name);
            // IDs come back from app.Query as Int64, hence the cast to long; the pages' dropdowns
            // then take them as strings.
            return (long)app.Query("SELECT DepartmentID FROM access_department WHERE DepartmentName = @p0", name).Rows[0][0];
        }

        void Terminal(string id, string name)
        {
            // INSERT OR IGNORE leaves an existing row when the insert conflicts. @p0 fills both
            // TerminalID and TerminalSN, and @p1 both name and description, which the details page
            // shows side by side.
            app.Query("INSERT OR IGNORE INTO access_terminal (TerminalID, TerminalSN, TerminalName, TerminalIP, TerminalGroup, TerminalGroupID, TerminalType, TerminalModel, RegisteredUser, MaxUser, MaxAutomatchUser, Description, DMode, CurrentStatus) " +
                "VALUES (@p0, @p0, @p1, '127.0.0.1', 'default', 1, 'access', 'T5-100', 0, 1000, 100, @p1, 'master', 'online')", id, name);
        }

        // A user of the department, as the add-user page saves one.
        void User(string id, string lastName, long dept)
        {
            // User_UID is one past the highest in the table, or 1 when the table is empty.
            app.Query("INSERT OR IGNORE INTO access_user (User_UID, User_ID, User_FirstName, User_LastName, User_FP_Lvl, User_FpGroupID, User_active, User_autoMatch, User_useFP, User_usePass, User_useCard) " +
                "SELECT COALESCE(MAX(User_UID), 0) + 1, @p0, '9b', @p1, 0, 0, 1, 0, 0, 0, 1 FROM access_user", id, lastName);
            // The department link is added only when the user has none, so a repeated call does
            // not give the user a second department.
            app.Query("INSERT INTO access_user_dept (User_ID, Dept_ID) SELECT @p0, @p1 WHERE NOT EXISTS (SELECT 1 FROM access_user_dept WHERE User_ID = @p0)", id, dept);
        }

        // Users are added to a terminal by hand only with auto sync off (the control panel's System
        // Update page); the new database has it on, and it is put back on after.
        void WithoutAutoSync(Action job)
        {
            app.Browser().Get("/Account/SystemUpdate.aspx").Click("btnUpdateConfig", "ddlSelectAutoSync", "0");
            // The finally restores auto sync even when an assertion inside job fails, so later
            // tests on the shared database do not run with it off.
            try { job(); }
            finally { app.Browser().Get("/Account/SystemUpdate.aspx").Click("btnUpdateConfig", "ddlSelectAutoSync", "1"); }
        }

        // The grid row (ctlNN) whose label lblName shows text.
        static string Row(Browser page, string grid, string label, string text)
        {
            // From an id such as gvUser_ctl03_lblUserID">B9001< this returns ctl03, which callers
            // turn into names like gvUser$ctl03$chkGridview. text goes into the pattern unescaped,
            // and a row that is not found gives an empty string.
            return System.Text.RegularExpressions.Regex.Match(page.Html, grid + "_(ctl\\d+)_" + label + "(_\\d+)?\">" + text + "<").Groups[1].Value;
        }

        // A group's access right on a terminal as GroupClass.AddAccessRight saves it: one row a weekday under one AccessID.
        void Right(string name, string group, long dept, string terminal, string pattern)
        {
            app.Query("INSERT INTO access_group (GroupName, DepartmentID) SELECT @p0, @p1 WHERE NOT EXISTS (SELECT 1 FROM access_group WHERE GroupName = @p0)", group, dept);
            // The next AccessID is read once, before the loop, so all eight rows share it; with no
            // rights yet it is 1.
            long access = (long)app.Query("SELECT COALESCE(MAX(AccessID), 0) + 1 FROM access_group_rights").Rows[0][0];
            // Seven weekdays plus HOLIDAY, which is why the tests count 8 rows for one right.
            foreach (string day in new[] { "SUNDAY", "MONDAY", "TUESDAY", "WEDNESDAY", "THURSDAY", "FRIDAY", "SATURDAY", "HOLIDAY" })
                app.Query("INSERT INTO access_group_rights (AccessID, AccessRightName, GroupID, TerminalSN, WeekDay, TimePattern, QuickAccess) " +
                    "SELECT @p0, @p1, GroupID, @p2, @p3, @p4, 0 FROM access_group WHERE GroupName = @p5", access, name, terminal, day, pattern, group);
        }

        string Pattern(string right, string day)
        {
            // If no row matches, Rows[0] throws and the test fails here.
            return (string)app.Query("SELECT TimePattern FROM access_group_rights WHERE AccessRightName = @p0 AND WeekDay = @p1", right, day).Rows[0][0];
        }

        [Fact]
        public void AccessGroupIsCreatedWithARightAndEdited()
        {
            long dept = Department("9b Doors");
            Terminal("T9B01", "9b Gate");
            Browser page = app.Browser().Get(Folder + "frmAccessGroup.aspx")
                .Click("btnAdd", "ddlDepartment", dept.ToString(), "txtGroupName", "9b Guards");
            Assert.Contains("Group [9b Guards] has been added.", page.Text);
            long group = (long)app.Query("SELECT GroupID FROM access_group WHERE GroupName = @p0 AND DepartmentID = @p1", "9b Guards", dept).Rows[0][0];

            // btnModify first marks Monday 08:00-09:59 in the page's pattern; btnAdd then saves
            // that pattern with the name, group and terminal.
            page = app.Browser().Get(Folder + "frmAddAccessRight.aspx")
                .Click("btnModify", "chkDayMon", "on", "ddlTimeHourFrom", "08", "ddlTimeMinFrom", "00", "ddlTimeHourTo", "09", "ddlTimeMinTo", "59", "ddlTimeSet", "1")
                .Click("btnAdd", "txtAcessRightName", "9b Day", "ddlGroupName", group.ToString(), "ddlTerminal", "T9B01", "optQuickAccess", "True");
            Assert.Contains("Access right [9b Day] has been added.", page.Text);
            // The patterns match one character per half hour: 08:00 is slot 16, so 08:00-09:59
            // covers slots 16 to 19, giving 16 zeros, four ones, then 28 zeros.
            Assert.Equal(new string('0', 16) + "1111" + new string('0', 28), Pattern("9b Day", "MONDAY"));
            // Only Monday was ticked, so Tuesday is stored fully closed.
            Assert.Equal(new string('0', 48), Pattern("9b Day", "TUESDAY"));

            // The list finds it by group; its Edit link opens the details page, where Tuesday 10:00-10:59 is added.
            page = app.Browser().Get(Folder + "frmEditAccessRight.aspx").Click("btnSearch", "ddlGroupName", group.ToString());
            Assert.Contains("9b Day 9b Doors 9b Guards T9B01 Enabled", page.Text);
            // The href is cut from the raw HTML, where & appears as &amp;, so it is decoded before
            // it is requested.
            string edit = System.Text.RegularExpressions.Regex.Match(page.Html, "href=\"(frmEditAccessRightDetails[^\"]*)\"").Groups[1].Value;
            page = app.Browser().Get(Folder + System.Net.WebUtility.HtmlDecode(edit))
                .Click("btnModify", "chkDayTue", "on", "ddlTimeHourFrom", "10", "ddlTimeHourTo", "10", "ddlTimeMinTo", "59", "ddlTimeSet", "1")
                .Click("btnUpdate", "txtRightName", "9b Day2", "optQuickAccess", "False");
            Assert.Contains("Access right [9b Day2] has been updated.", page.Text);
            // Tuesday 10:00-10:59 covers only slots 20 and 21.
            Assert.Equal(new string('0', 20) + "11" + new string('0', 26), Pattern("9b Day2", "TUESDAY"));
            // Monday's slots 16 to 19 survive the edit.
            Assert.Equal(new string('1', 4), Pattern("9b Day2", "MONDAY").Substring(16, 4));
            // The rename reaches every row of the right: none keeps the old name.
            Assert.Equal(0, app.Query("SELECT * FROM access_group_rights WHERE AccessRightName = @p0", "9b Day").Rows.Count);
            // With optQuickAccess False, the highest QuickAccess over the right's rows is 0, so no
            // row still holds 1.
            Assert.Equal(0L, app.Query("SELECT MAX(QuickAccess) FROM access_group_rights WHERE AccessRightName = @p0", "9b Day2").Rows[0][0]);
            // Renamed to another right's name: refused, and the right is kept.
            Right("9b Taken", "9b Guards", dept, "T9B01", new string('0', 48));
            Assert.Contains("[9b Taken] already exists", page.Click("btnUpdate", "txtRightName", "9b Taken").Text);
            // The refusal leaves all eight rows named 9b Day2.
            Assert.Equal(8, app.Query("SELECT * FROM access_group_rights WHERE AccessRightName = @p0", "9b Day2").Rows.Count);
        }

        [Fact]
        public void TerminalsAreListedWithTheirDetails()
        {
            Terminal("T9B02", "9b Lobby");
            Browser page = app.Browser().Get(Folder + "frmTerminalList.aspx");
            Assert.Contains("T9B02 9b Lobby 127.0.0.1 T5-100", page.Text);
            // Row finds the grid row that shows T9B02, and posting back its lbtnDetails link opens
            // the details.
            page.PostBack("gvTerminalList$" + Row(page, "gvTerminalList", "lblTerminalSN", "T9B02") + "$lbtnDetails", "");
            Assert.Contains("Terminal ID T9B02 Serial No. T9B02 Name 9b Lobby Description 9b Lobby", page.Text);
            // Exactly one row with that ID and name remains after the details are opened.
            Assert.Equal(1L, app.Query("SELECT COUNT(*) FROM access_terminal WHERE TerminalID = @p0 AND TerminalName = @p1", "T9B02", "9b Lobby").Rows[0][0]);
        }

        [Fact]
        public void UsersAreAddedToATerminalAndCopiedToAnother()
        {
            WithoutAutoSync(() =>
            {
                long dept = Department("9b Doors");
                User("B9001", "9b Ames", dept);
                User("B9002", "9b Bell", dept);
                Terminal("T9B03", "9b Store");
                Terminal("T9B04", "9b Yard");
                // The terminal is chosen by a ddlTerminalList postback before the department
                // search fills the grid.
                Browser page = app.Browser().Get(Folder + "frmAddUserToTerminal.aspx")
                    .PostBack("ddlTerminalList", "", "ddlTerminalList", "T9B03")
                    .Click("btnSearch", "ddlDepartment", dept.ToString());
                Assert.Contains("B9001 9b Ames 9b B9002 B9002 9b Bell 9b", page.Text);
                // Both users' checkboxes are ticked in one click, each named through its own grid
                // row.
                page.Click("btnAddUser", "gvUser$" + Row(page, "gvUser", "lblUserID", "B9001") + "$chkGridview", "on",
                    "gvUser$" + Row(page, "gvUser", "lblUserID", "B9002") + "$chkGridview", "on");
                page.Click("btnCommit");
                Assert.Contains("Terminal [T9B03] has been updated.", page.Text);
                Assert.Equal(2, app.Query("SELECT * FROM access_terminal_user WHERE TerminalID = @p0 AND User_ID IN ('B9001', 'B9002')", "T9B03").Rows.Count);
                // SyncPackage is cast to TEXT so that LIKE can search it for the user ID.
                Assert.Equal(1L, app.Query("SELECT COUNT(*) FROM access_sync_db WHERE TerminalID = @p0 AND CAST(SyncPackage AS TEXT) LIKE '%B9002%'", "T9B03").Rows[0][0]);

                page = app.Browser().Get(Folder + "frmTerminalCopyUser.aspx")
                    .PostBack("ddlSourceTerminal", "", "ddlSourceTerminal", "T9B03")
                    .PostBack("ddlDestinationTerminal", "", "ddlDestinationTerminal", "T9B04")
                    .Click("btnSubmit");
                Assert.Contains("The users have been copied.", page.Text);
                Assert.Contains("B9001 T9B04", page.Text);
                Assert.Equal(2, app.Query("SELECT * FROM access_terminal_user WHERE TerminalID = @p0 AND User_ID IN ('B9001', 'B9002')", "T9B04").Rows.Count);
            });
        }

        [Fact]
        public void AccessRightsAreCopiedToAnotherTerminal()
        {
            long dept = Department("9b Doors");
            Terminal("T9B05", "9b North");
            Terminal("T9B06", "9b South");
            // Open from 20:00 to midnight: slots 40 to 47.
            string nights = new string('0', 40) + new string('1', 8);
            Right("9b Night", "9b Cleaners", dept, "T9B05", nights);
            // A different right already on the destination, to see what the copy does with it.
            Right("9b Old", "9b Cleaners", dept, "T9B06", new string('1', 48));
            Browser page = app.Browser().Get(Folder + "frmTerminalCopyAccessRight.aspx")
                .PostBack("ddlSourceTerminal", "", "ddlSourceTerminal", "T9B05")
                .PostBack("ddlDestinationTerminal", "", "ddlDestinationTerminal", "T9B06");
            Assert.Contains("9b Night 9b Doors 9b Cleaners", page.Text);
            Assert.Contains("9b Old 9b Doors 9b Cleaners", page.Text);
            page.Click("btnSubmit");
            Assert.Contains("The access rights have been copied.", page.Text);
            Assert.Contains("T9B06 9b Night 9b Doors 9b Cleaners", page.Text);
            Assert.DoesNotContain("9b Old", page.Text);
            DataTable copied = app.Query("SELECT TimePattern, AccessRightName FROM access_group_rights WHERE TerminalSN = @p0", "T9B06");
            // Only the eight copied rows remain on T9B06, so the copy replaced 9b Old rather than
            // adding rows beside it.
            Assert.Equal(8, copied.Rows.Count);
            Assert.All(copied.Rows.Cast<DataRow>(), r => Assert.Equal(nights, r["TimePattern"]));
            Assert.All(copied.Rows.Cast<DataRow>(), r => Assert.Equal("9b Night", r["AccessRightName"]));
        }

        [Fact]
        public void TriggersAreCopiedToAnotherTerminal()
        {
            Terminal("T9B07", "9b East");
            Terminal("T9B08", "9b West");
            // Open 07:00-07:59: slots 14 and 15.
            string mornings = new string('0', 14) + "11" + new string('0', 32);
            // A trigger with its Monday schedule, as the trigger schedule setup saves it.
            app.Query("INSERT INTO access_trigger_term (TerminalID, TriggerID, TriggerName, TriggerStatus, Event) VALUES (@p0, 2, @p1, 1, 3)", "T9B07", "9b Bell");
            // The schedule takes the ID of the trigger just inserted; T9B07 has only that trigger,
            // so the SELECT gives one row.
            app.Query("INSERT INTO access_trigger_term_schedule (TriggerTermID, WeekDay, TimePattern) SELECT ID, @p1, @p2 FROM access_trigger_term WHERE TerminalID = @p0", "T9B07", "MONDAY", mornings);
            Browser page = app.Browser().Get(Folder + "frmTerminalCopyTrigger.aspx")
                .PostBack("ddlSourceTerminal", "", "ddlSourceTerminal", "T9B07")
                .PostBack("ddlDestinationTerminal", "", "ddlDestinationTerminal", "T9B08");
            Assert.Contains("T9B07 2 9b Bell 1", page.Text);
            page.Click("btnSubmit");
            Assert.Contains("The triggers have been copied.", page.Text);
            Assert.Contains("T9B08 2 9b Bell 1", page.Text);
            DataTable copied = app.Query("SELECT t.TriggerID, t.Event, s.WeekDay, s.TimePattern FROM access_trigger_term t JOIN access_trigger_term_schedule s ON s.TriggerTermID = t.ID WHERE t.TerminalID = @p0", "T9B08");
            Assert.Equal(1, copied.Rows.Count);
            // The query returns integers as Int64, so TriggerID and Event are compared as 2L and
            // 3L.
            Assert.Equal(new object[] { 2L, 3L, "MONDAY", mornings }, copied.Rows[0].ItemArray);
        }

        [Fact]
        public void CopiesRefuseTheSameTerminal()
        {
            Terminal("T9B09", "9b Annex");
            foreach (string copy in new[] { "frmTerminalCopyUser.aspx", "frmTerminalCopyAccessRight.aspx", "frmTerminalCopyTrigger.aspx" })
            {
                // Here both dropdowns are posted with the btnSubmit click itself, set to the same
                // terminal.
                Browser page = app.Browser().Get(Folder + copy)
                    .Click("btnSubmit", "ddlSourceTerminal", "T9B09", "ddlDestinationTerminal", "T9B09");
                Assert.Contains("The source and destination terminals must be different.", page.Text);
            }
            // The sum of the two counts is 0: no user row and no sync row was written for T9B09.
            Assert.Equal(0L, app.Query("SELECT (SELECT COUNT(*) FROM access_terminal_user WHERE TerminalID = @p0) + (SELECT COUNT(*) FROM access_sync_db WHERE TerminalID = @p0)", "T9B09").Rows[0][0]);
        }

        [Fact]
        public void RefusedInputsShowTheCodesMessages()
        {
            WithoutAutoSync(() =>
            {
                long dept = Department("9b Doors");
                User("B9003", "9b Cole", dept);
                User("B9004", "9b Dunn", dept);
                Terminal("T9B10", "9b Small");
                // With MaxUser 1, the two users added below exceed the terminal's limit.
                app.Query("UPDATE access_terminal SET MaxUser = 1 WHERE TerminalID = @p0", "T9B10");

                // A start of 10:00 after an end of 09:00 is refused at btnModify, before any right
                // is saved.
                Browser page = app.Browser().Get(Folder + "frmAddAccessRight.aspx")
                    .Click("btnModify", "chkDayMon", "on", "ddlTimeHourFrom", "10", "ddlTimeHourTo", "09", "ddlTimeSet", "1");
                Assert.Contains("The start time must not be later than the end time.", page.Text);

                // The same flow as the add test, but btnAddUser is first clicked with no box
                // ticked.
                page = app.Browser().Get(Folder + "frmAddUserToTerminal.aspx")
                    .PostBack("ddlTerminalList", "", "ddlTerminalList", "T9B10")
                    .Click("btnSearch", "ddlDepartment", dept.ToString())
                    .Click("btnAddUser");
                Assert.Contains("Select the users to add first.", page.Text);
                // Two users for a terminal allowed one are refused at btnCommit, and no terminal
                // user is stored.
                page.Click("btnAddUser", "gvUser$" + Row(page, "gvUser", "lblUserID", "B9003") + "$chkGridview", "on",
                    "gvUser$" + Row(page, "gvUser", "lblUserID", "B9004") + "$chkGridview", "on").Click("btnCommit");
                Assert.Contains("The number of users for the terminal exceed.", page.Text);
                Assert.Equal(0, app.Query("SELECT * FROM access_terminal_user WHERE TerminalID = @p0", "T9B10").Rows.Count);
            });
        }
    }
}
