using System;
using System.Data;
using Xunit;

namespace Tests
{
    // Issue 9's access group, access right and terminal jobs, each from its page (BelsaNixAccessManager).
    [Collection("Pages")]
    public class TerminalPagesTests
    {
        const string Folder = "/BelsaNixAccessManager/";
        readonly PagesFixture app;

        public TerminalPagesTests(PagesFixture app) { this.app = app; }

        // A department and a terminal as the terminal service registers it (TerminalID = its serial number).
        long Department(string name)
        {
            app.Query("INSERT INTO access_department (DepartmentName, DepartmentDesc) SELECT @p0, @p0 WHERE NOT EXISTS (SELECT 1 FROM access_department WHERE DepartmentName = @p0)", name);
            return (long)app.Query("SELECT DepartmentID FROM access_department WHERE DepartmentName = @p0", name).Rows[0][0];
        }

        void Terminal(string id, string name)
        {
            app.Query("INSERT OR IGNORE INTO access_terminal (TerminalID, TerminalSN, TerminalName, TerminalIP, TerminalGroup, TerminalGroupID, TerminalType, TerminalModel, RegisteredUser, MaxUser, MaxAutomatchUser, Description, DMode, CurrentStatus) " +
                "VALUES (@p0, @p0, @p1, '127.0.0.1', 'default', 1, 'access', 'T5-100', 0, 1000, 100, @p1, 'master', 'online')", id, name);
        }

        // A user of the department, as the add-user page saves one.
        void User(string id, string lastName, long dept)
        {
            app.Query("INSERT OR IGNORE INTO access_user (User_UID, User_ID, User_FirstName, User_LastName, User_FP_Lvl, User_FpGroupID, User_active, User_autoMatch, User_useFP, User_usePass, User_useCard) " +
                "SELECT COALESCE(MAX(User_UID), 0) + 1, @p0, '9b', @p1, 0, 0, 1, 0, 0, 0, 1 FROM access_user", id, lastName);
            app.Query("INSERT INTO access_user_dept (User_ID, Dept_ID) SELECT @p0, @p1 WHERE NOT EXISTS (SELECT 1 FROM access_user_dept WHERE User_ID = @p0)", id, dept);
        }

        // The grid row (ctlNN) whose label lblName shows text.
        static string Row(Browser page, string grid, string label, string text)
        {
            return System.Text.RegularExpressions.Regex.Match(page.Html, grid + "_(ctl\\d+)_" + label + "(_\\d+)?\">" + text + "<").Groups[1].Value;
        }

        string Pattern(string right, string day)
        {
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

            page = app.Browser().Get(Folder + "frmAddAccessRight.aspx")
                .Click("btnModify", "chkDayMon", "on", "ddlTimeHourFrom", "08", "ddlTimeMinFrom", "00", "ddlTimeHourTo", "09", "ddlTimeMinTo", "59", "ddlTimeSet", "1")
                .Click("btnAdd", "txtAcessRightName", "9b Day", "ddlGroupName", group.ToString(), "ddlTerminal", "T9B01", "optQuickAccess", "True");
            Assert.Contains("Access right [9b Day] has been added.", page.Text);
            Assert.Equal(new string('0', 16) + "1111" + new string('0', 28), Pattern("9b Day", "MONDAY"));
            Assert.Equal(new string('0', 48), Pattern("9b Day", "TUESDAY"));

            // The list finds it by group; its Edit link opens the details page, where Tuesday 10:00-10:59 is added.
            page = app.Browser().Get(Folder + "frmEditAccessRight.aspx").Click("btnSearch", "ddlGroupName", group.ToString());
            Assert.Contains("9b Day 9b Doors 9b Guards T9B01 Enabled", page.Text);
            string edit = System.Text.RegularExpressions.Regex.Match(page.Html, "href=\"(frmEditAccessRightDetails[^\"]*)\"").Groups[1].Value;
            page = app.Browser().Get(Folder + System.Net.WebUtility.HtmlDecode(edit))
                .Click("btnModify", "chkDayTue", "on", "ddlTimeHourFrom", "10", "ddlTimeHourTo", "10", "ddlTimeMinTo", "59", "ddlTimeSet", "1")
                .Click("btnUpdate", "txtRightName", "9b Day2", "optQuickAccess", "False");
            Assert.Contains("Access right [9b Day2] has been updated.", page.Text);
            Assert.Equal(new string('0', 20) + "11" + new string('0', 26), Pattern("9b Day2", "TUESDAY"));
            Assert.Equal(new string('1', 4), Pattern("9b Day2", "MONDAY").Substring(16, 4));
            Assert.Equal(0, app.Query("SELECT * FROM access_group_rights WHERE AccessRightName = @p0", "9b Day").Rows.Count);
            Assert.Equal(0L, app.Query("SELECT MAX(QuickAccess) FROM access_group_rights WHERE AccessRightName = @p0", "9b Day2").Rows[0][0]);
        }
    
        [Fact]
        public void TerminalsAreListedWithTheirDetails()
        {
            Terminal("T9B02", "9b Lobby");
            Browser page = app.Browser().Get(Folder + "frmTerminalList.aspx");
            Assert.Contains("T9B02 9b Lobby 127.0.0.1 T5-100", page.Text);
            page.PostBack("gvTerminalList$" + Row(page, "gvTerminalList", "lblTerminalSN", "T9B02") + "$lbtnDetails", "");
            Assert.Contains("Terminal ID T9B02 Serial No. T9B02 Name 9b Lobby Description 9b Lobby", page.Text);
            Assert.Equal(1L, app.Query("SELECT COUNT(*) FROM access_terminal WHERE TerminalID = @p0 AND TerminalName = @p1", "T9B02", "9b Lobby").Rows[0][0]);
        }

        [Fact]
        public void UsersAreAddedToATerminalAndCopiedToAnother()
        {
            long dept = Department("9b Doors");
            User("B9001", "9b Ames", dept);
            User("B9002", "9b Bell", dept);
            Terminal("T9B03", "9b Store");
            Terminal("T9B04", "9b Yard");
            Browser page = app.Browser().Get(Folder + "frmAddUserToTerminal.aspx")
                .PostBack("ddlTerminalList", "", "ddlTerminalList", "T9B03")
                .Click("btnSearch", "ddlDepartment", dept.ToString());
            Assert.Contains("B9001 9b Ames 9b B9002 B9002 9b Bell 9b", page.Text);
            page.Click("btnAddUser", "gvUser$" + Row(page, "gvUser", "lblUserID", "B9001") + "$chkGridview", "on",
                "gvUser$" + Row(page, "gvUser", "lblUserID", "B9002") + "$chkGridview", "on");
            page.Click("btnCommit");
            Assert.Contains("Terminal [T9B03] has been updated.", page.Text);
            Assert.Equal(2, app.Query("SELECT * FROM access_terminal_user WHERE TerminalID = @p0 AND User_ID IN ('B9001', 'B9002')", "T9B03").Rows.Count);
            Assert.Equal(1L, app.Query("SELECT COUNT(*) FROM access_sync_db WHERE TerminalID = @p0 AND CAST(SyncPackage AS TEXT) LIKE '%B9002%'", "T9B03").Rows[0][0]);

            page = app.Browser().Get(Folder + "frmTerminalCopyUser.aspx")
                .PostBack("ddlSourceTerminal", "", "ddlSourceTerminal", "T9B03")
                .PostBack("ddlDestinationTerminal", "", "ddlDestinationTerminal", "T9B04")
                .Click("btnSubmit");
            Assert.Contains("The users have been copied.", page.Text);
            Assert.Contains("B9001 T9B04", page.Text);
            Assert.Equal(2, app.Query("SELECT * FROM access_terminal_user WHERE TerminalID = @p0 AND User_ID IN ('B9001', 'B9002')", "T9B04").Rows.Count);
        }
    }
}
