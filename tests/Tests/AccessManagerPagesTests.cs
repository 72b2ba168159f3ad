/*
 * Drives the BelsaNixAccessManager pages through the shared PagesFixture and checks each job
 * twice: in the page's text or HTML, and in the rows that app.Query reads straight from the
 * database with @p0, @p1… parameters. Browser.Get loads a page, Click posts a button with
 * name/value pairs for the form fields, and PostBack sends a target and argument the way a grid's
 * link buttons do. The helpers set up state in two ways: User writes rows directly, and Department
 * goes through the department page. Row finds a grid row's control-name prefix so a test can post
 * to that row's links and checkboxes. The tests share one database, so each test uses its own
 * A90xx user IDs, D9 department names and T9 terminal.
 */
using System;
using Xunit;

namespace Tests
{
    // The user and department jobs, each from its page (BelsaNixAccessManager) through PageHost.
    [Collection("Pages")]
    public class AccessManagerPagesTests
    {
        const string Root = "/BelsaNixAccessManager/";
        readonly PagesFixture app;

        public AccessManagerPagesTests(PagesFixture app) { this.app = app; }

        // A user as a terminal registration leaves it (without a licence the add page refuses
        // every new user), in a department when one is given.
        void User(string id, string lastName, object department = null)
        {
            // User_UID is the largest UID plus one, or 1 on an empty table; for example, with a
            // largest UID of 7 the new user gets 8. @p0 is bound twice, so the ID is also stored
            // as the card serial.
            app.Query("INSERT INTO access_user (User_UID, User_ID, User_FirstName, User_LastName, User_OtherName, User_Password, User_CardSN, " +
                "User_AdminLevel, User_FP_Lvl, User_FpGroupID, User_active, User_autoMatch, User_useFP, User_usePass, User_useCard) " +
                "VALUES ((SELECT IFNULL(MAX(User_UID), 0) + 1 FROM access_user), @p0, 'Ann', @p1, '', '', @p0, 'PERSONALUSER', 1, 0, 1, 0, 0, 0, 0)", id, lastName);
            // The department is passed as given, which is the long that Department returns.
            if (department != null) app.Query("INSERT INTO access_user_dept (User_ID, Dept_ID) VALUES (@p0, @p1)", id, department);
        }

        // A department from its page; answers its ID.
        long Department(string name)
        {
            app.Browser().Get(Root + "frmDepartment.aspx").Click("btnAdd", "txtDepartmentName", name, "txtDescription", name + " desc");
            // Rows[0] throws if the page stored nothing. The (long) cast needs the ID to come back
            // as Int64, the type SQLite uses for an integer column.
            return (long)app.Query("SELECT DepartmentID FROM access_department WHERE DepartmentName = @p0", name).Rows[0][0];
        }

        [Fact]
        public void DepartmentIsCreatedAndListed()
        {
            Browser page = app.Browser().Get("/BelsaNixAccessManager/frmDepartment.aspx")
                .Click("btnAdd", "txtDepartmentName", "Sales", "txtDescription", "Sales team");
            Assert.Contains("Sales team", page.Text);
            // The page text alone could show the description without storing it, so the stored row
            // is checked as well.
            Assert.Equal("Sales team", app.Query("SELECT DepartmentDesc FROM access_department WHERE DepartmentName = @p0", "Sales").Rows[0][0]);
        }

        // The grid row (its control name prefix, e.g. "gvUser$ctl03$") whose label lbl shows text.
        static string Row(Browser page, string grid, string lbl, string text)
        {
            // The grid name must follow an underscore in the client ID. For example,
            // id="x_gvUser_ctl03_lblUserID">A9011< gives the prefix gvUser$ctl03$. The optional _N
            // suffix lets the label's ID carry an extra index.
            var m = System.Text.RegularExpressions.Regex.Match(page.Html, "_" + grid + "_(ctl\\d+)_" + lbl + "(_\\d+)?\"[^>]*>" + text + "<");
            Assert.True(m.Success, "no row " + text + " in " + grid);
            return grid + "$" + m.Groups[1].Value + "$";
        }

        [Fact]
        public void AddedUsersAreRefusedByTheUserLimitWithoutALicence()
        {
            User("A9001", "Alpha");
            Browser page = app.Browser().Get(Root + "frmAddUser.aspx");
            // The empty ID is included because the add page gives the limit message even then.
            foreach (string id in new[] { "A9002", "A9003", "" })
            {
                page.Click("btnAccessMgrSetup", "txtUserID", id, "txtFirstName", "Bo", "txtLastName", "Beta");
                Assert.Contains("The number of users per server has been exceeded.", page.Text);
            }
            // The message alone would not show that nothing was stored, so the database is checked
            // for all three IDs.
            Assert.Empty(app.Query("SELECT * FROM access_user WHERE User_ID IN ('A9002', 'A9003', '')").Rows);
        }

        [Fact]
        public void UserIsEditedIntoADepartmentAndListed()
        {
            long dept = Department("D9 Edit");
            User("A9011", "Before");
            Browser page = app.Browser().Get(Root + "frmEditUser.aspx").Click("btnSearch", "txtUserID", "A9011");
            // A row's link button is posted with an empty argument. Selecting the row loads the
            // user into the edit popup, which the next line checks.
            page.PostBack(Row(page, "gvUser", "lblUserID", "A9011") + "lbtnSelect", "");
            Assert.Contains("value=\"Before\"", page.Html);
            // A ticked checkbox posts the browser's default value, "on". The checkbox name is
            // built from the prefix of the department's row.
            page.Click("btnConfirm", "txtPopupLastName", "After", Row(page, "gvDepartment", "lblDepartmentID", dept.ToString()) + "chkDepartmentCheck", "on");
            // The "User" before it is frmAddUser's static text, empty until that page has run.
            Assert.Contains("[A9011] has been updated.", page.Text);
            Assert.Contains("After", page.Text);
            Assert.Equal("After", app.Query("SELECT User_LastName FROM access_user WHERE User_ID = 'A9011'").Rows[0][0]);
            // The ID read back is a boxed Int64, which equals the long dept.
            Assert.Equal(dept, app.Query("SELECT Dept_ID FROM access_user_dept WHERE User_ID = 'A9011'").Rows[0][0]);
            // The search sends an empty user ID, so the department drop-down alone must find the
            // user.
            Assert.Contains("A9011 A9011 After", page.Click("btnSearch", "txtUserID", "", "ddlDepartment", dept.ToString()).Text);
        }

        [Fact]
        public void UsersAreDeletedFromTheList()
        {
            User("A9031", "Gone"); User("A9032", "Gone too");
            Browser page = app.Browser().Get(Root + "frmEditUser.aspx").Click("btnSearch", "txtLastName", "Gone");
            // Remove is pressed with no row ticked, which gives this message and deletes nothing.
            Assert.Contains("Select the users to remove first.", page.Click("btnRemove").Text);
            // The two users are deleted by the two routes: A9031 by its row's delete link, and
            // A9032 by its ticked checkbox and the Remove button.
            page.PostBack(Row(page, "gvUser", "lblUserID", "A9031") + "lbtnDelete", "");
            Assert.Contains("The user has been deleted.", page.Text);
            Assert.DoesNotContain("A9031", page.Text);
            page.Click("btnRemove", Row(page, "gvUser", "lblUserID", "A9032") + "chkGridview", "on");
            Assert.Contains("The user has been deleted.", page.Text);
            Assert.DoesNotContain("A9032", page.Text);
            Assert.Empty(app.Query("SELECT * FROM access_user WHERE User_ID IN ('A9031', 'A9032')").Rows);
        }

        [Fact]
        public void ViewUserPageShowsAnEmptyUserForm()
        {
            Browser page = app.Browser().Get(Root + "frmViewUser.aspx");
            Assert.Contains("Employee Profile", page.Text);
            // No user is chosen, so the form shows -1 as the user ID.
            Assert.Contains("User ID : -1", page.Text);
        }

        [Fact]
        public void UsersAreMovedToADepartmentInBulk()
        {
            long from = Department("D9 Bulk From"), to = Department("D9 Bulk To");
            User("A9021", "Bulk", from); User("A9022", "Bulk", from);
            // The list is filtered to the source department, so only its users are listed.
            Browser page = app.Browser().Get(Root + "frmBulkEditUser.aspx").Click("btnRefresh", "ddlDeptSearch", from.ToString());
            page.Click("btnDepartment", "ddlDepartment", to.ToString(), "chkReplaceDept", "on",
                Row(page, "gvUser", "lblUserID", "A9021") + "chkGridview", "on", Row(page, "gvUser", "lblUserID", "A9022") + "chkGridview", "on");
            // The change only reaches the database when Commit is pressed.
            page.Click("btnCommit");
            Assert.Contains("The changes have been committed.", page.Text);
            // SQLite's COUNT comes back as Int64, hence 2L.
            Assert.Equal(2L, app.Query("SELECT COUNT(*) FROM access_user_dept WHERE User_ID IN ('A9021', 'A9022') AND Dept_ID = @p0", to).Rows[0][0]);
            Assert.Empty(app.Query("SELECT * FROM access_user_dept WHERE Dept_ID = @p0", from).Rows);
        }

        [Fact]
        public void DepartmentIsEditedAndDeletedUnlessItHasUsers()
        {
            long kept = Department("D9 Kept"), gone = Department("D9 Renamed");
            User("A9041", "Member", kept);
            Browser page = app.Browser().Get(Root + "frmDepartment.aspx");
            // The row prefix is taken once and used for both Edit and Update, since the edit boxes
            // sit in the same row. After each change the page is new, so the rows are looked up
            // again before each delete.
            string row = Row(page, "gvDepartment", "lblDepartmentID", gone.ToString());
            page.PostBack(row + "lbtnEdit", "");
            page.PostBack(row + "lbtnUpdate", "", row + "gvEditDepartmentName", "D9 Gone", row + "gvEditDescription", "Renamed");
            Assert.Contains("The department has been updated.", page.Text);
            Assert.Equal("Renamed", app.Query("SELECT DepartmentDesc FROM access_department WHERE DepartmentName = 'D9 Gone'").Rows[0][0]);
            page.PostBack(Row(page, "gvDepartment", "lblDepartmentID", kept.ToString()) + "lbtnDelete", "");
            Assert.Contains("Department [D9 Kept] still has users and cannot be deleted.", page.Text);
            page.PostBack(Row(page, "gvDepartment", "lblDepartmentID", gone.ToString()) + "lbtnDelete", "");
            Assert.Contains("The department has been deleted.", page.Text);
            Assert.DoesNotContain("D9 Gone", page.Text);
            // The rows for both IDs are read back, and the first must be kept's, since only the
            // department without users can go.
            Assert.Equal(kept, app.Query("SELECT DepartmentID FROM access_department WHERE DepartmentID IN (@p0, @p1)", kept, gone).Rows[0][0]);
        }

        [Fact]
        public void TerminalIsAssociatedWithADepartment()
        {
            long dept = Department("D9 Terminals");
            // The terminal is written directly, since no page here adds one.
            app.Query("INSERT INTO access_terminal (TerminalID, TerminalSN, TerminalName) VALUES ('T9A01', 'SN9A01', 'Door 9')");
            Browser page = app.Browser().Get(Root + "frmTerminalDept.aspx")
                .Click("btnAssociateTerminalWithDept", "ddlTerminal", "T9A01", "ddlDepartment", dept.ToString());
            Assert.Contains("Terminal and department association is added successfully!", page.Text);
            // The association grid shows the terminal ID next to the department name.
            Assert.Contains("T9A01 D9 Terminals", page.Text);
            Assert.Equal(dept, app.Query("SELECT DepartmentID FROM access_terminal_dept WHERE TerminalID = 'T9A01'").Rows[0][0]);
        }

        [Fact]
        public void BulkChangesNeedASelectedUserAndAChange()
        {
            User("A9051", "Idle");
            Browser page = app.Browser().Get(Root + "frmBulkEditUser.aspx").Click("btnRefresh", "txtUserID", "A9051");
            // The user is listed but not ticked, so the action is refused.
            Assert.Contains("Select at least one user first.", page.Click("btnUserActive").Text);
            // Nothing was changed before Commit, so there is nothing to commit.
            Assert.Contains("There are no changes to commit.", page.Click("btnCommit").Text);
        }

        [Fact]
        public void DuplicateDepartmentIsRefused()
        {
            Department("D9 Twice");
            Browser page = app.Browser().Get(Root + "frmDepartment.aspx").Click("btnAdd", "txtDepartmentName", "D9 Twice", "txtDescription", "again");
            Assert.Contains("Department name [D9 Twice] already exist in the database", page.Text);
            Assert.Single(app.Query("SELECT * FROM access_department WHERE DepartmentName = 'D9 Twice'").Rows);
        }

        [Fact]
        public void StartPageListsTheUserFunctions()
        {
            // Only the page's link text is checked.
            Browser page = app.Browser().Get(Root + "frmDefault.aspx");
            Assert.Contains("User Administration", page.Text);
            Assert.Contains("Bulk Changes On Users", page.Text);
        }
    }
}
