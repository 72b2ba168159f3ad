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
    }
}
