/*
 * Calls the RIA domain services of 001 and 002 as their host does, checks entity validation, and
 * runs membership, roles and forms login inside a served web copy. AddDepartment writes a fresh
 * department, access group and users through the core DAOs, so each test reads back only rows it
 * made. Service builds a service and initializes it with the caller's principal before any
 * operation is called. Tests that need System.Web run their whole body through InWebHost, which
 * starts the host once and returns the body's strings so they can be asserted outside it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel.DomainServices.Server;
using System.Text;
using System.Web;
using System.Web.Security;
using AccessApp_ShiftManager.Web.Services;
using AccessManager_SL_Apps.Web.Services;
using AccessManagerCore;
using Xunit;
using ShiftManager = AccessApp_ShiftManager.Web;
using SLApps = AccessManager_SL_Apps.Web;

namespace Tests
{
    /// <summary>
    /// DisableParallelization keeps these tests from running alongside any other collection,
    /// because they change shared state such as the AutoSync setting.
    /// </summary>
    [CollectionDefinition("RiaServices", DisableParallelization = true)]
    public class RiaServicesCollection { }

    // 001's and 002's RIA domain services called as their host calls them (Initialize with the
    // caller, then the operations), on the test database. Each test adds its own department.
    [Collection("RiaServices")]
    public class RiaServicesTests
    {
        private static T Service<T>(string pCaller = "admin") where T : DomainService, new()
        {
            T service = new T();
            // Initialize must come before any operation. The principal carries only the caller's
            // name and no roles; an empty name gives an identity that reports itself as not
            // authenticated, like a client before login.
            service.Initialize(new DomainServiceContext(new GenericPrincipal(new GenericIdentity(pCaller), null)));
            return service;
        }

        /// <summary>A new department with an access group "Staff" and pUsers users D{id}-1, D{id}-2, ... in it; returns its ID.</summary>
        private static int AddDepartment(int pUsers)
        {
            DepartmentDAO deptDAO = new DepartmentDAO();
            // The ID comes from GenerateID before the save, and the name is built from it, so
            // department 7 becomes "Department 7".
            DepartmentMap dept = new DepartmentMap { DepartmentID = deptDAO.GenerateID() };
            dept.DepartmentName = "Department " + dept.DepartmentID;
            deptDAO.Save(dept, "");
            GroupDAO groupDAO = new GroupDAO();
            groupDAO.Save(new GroupMap { GroupID = groupDAO.GenerateGroupID(), GroupName = "Staff", DepartmentMap = dept }, "");
            UserDAO userDAO = new UserDAO();
            for (int i = 1; i <= pUsers; i++)
            {
                // User IDs and first names follow the department: the second user of department 7
                // is D7-2 with first name FirstD7-2, which the search test filters on.
                string id = "D" + dept.DepartmentID + "-" + i;
                UserMap user = new UserMap { ID = userDAO.GenerateID(), UserID = id, FirstName = "First" + id, LastName = "Last", Active = true };
                user.AddDept(new UserDeptMap(dept.DepartmentID));
                userDAO.Save(user, false);
            }
            return dept.DepartmentID;
        }

        [Fact]
        public void ShiftManagerFindsUsersByCriteriaPageByPage()
        {
            int dept = AddDepartment(3);
            ShiftManagerService service = Service<ShiftManagerService>();

            // With 2, 0 as the last two arguments, the first two of three users come back in ID
            // order, and with 2, 1 only the third comes back, so in these calls the arguments act
            // as page size and page number.
            Assert.Equal(new[] { "D" + dept + "-1", "D" + dept + "-2" }, service.getUserMap(0, 0, dept, "", "", "", 2, 0).Select(u => u.UserID));
            Assert.Equal(new[] { "D" + dept + "-3" }, service.getUserMap(0, 0, dept, "", "", "", 2, 1).Select(u => u.UserID));
            // A first-name filter with 0, 0 returns the one match unpaged.
            Assert.Equal(new[] { "D" + dept + "-2" }, service.getUserMap(0, 0, dept, "", "FirstD" + dept + "-2", "", 0, 0).Select(u => u.UserID));
        }

        [Fact]
        public void ShiftManagerComputesTheShiftReportFromTheLogs()
        {
            string user = "D" + AddDepartment(1) + "-1";
            ShiftManagerService service = Service<ShiftManagerService>();
            EmployeeShiftMap shift = new EmployeeShiftMap { ShiftName = "Shift of " + user, ShiftStart = DateTime.Today.AddHours(9),
                ShiftEnd = DateTime.Today.AddHours(17), Enable_MON = true, BreakEnable = true, BreakAmount = 30 };
            service.AddEmployeeShiftMap(shift);
            // A second shift with the same times exists so that the lookup by ShiftID must pick
            // the right one.
            service.AddEmployeeShiftMap(new EmployeeShiftMap { ShiftName = "Other shift of " + user, ShiftStart = shift.ShiftStart, ShiftEnd = shift.ShiftEnd });
            Assert.Equal(shift.ShiftName, service.GetSingleEmployeeShiftMap(shift.ShiftID).Single().ShiftName);
            // Updated with roundings 1 and 2, then with 2 alone: only 2 stays.
            foreach (int[] roundings in new[] { new[] { 1, 2 }, new[] { 2 } })
                service.UpdateEmployeeShiftMap(new EmployeeShiftMap { ShiftID = shift.ShiftID, ShiftName = shift.ShiftName, ShiftStart = shift.ShiftStart,
                    ShiftEnd = shift.ShiftEnd, Enable_MON = true, BreakEnable = true, BreakAmount = 30,
                    TimeRoundings = new HashSet<EmployeeShiftTimeRounding>(roundings.Select(r => new EmployeeShiftTimeRounding { TimeRounding_ID = r })) });
            Assert.Equal(new[] { 2 }, service.GetSingleEmployeeShiftMap(shift.ShiftID).Single().TimeRoundings.Select(r => r.TimeRounding_ID));
            service.AddEmployeeShift(new EmployeeShift { ShiftID = shift.ShiftID, UserID = user });
            // The fixed day is a Monday, which matches Enable_MON. The shift's own dates are
            // today's, so only its times of day line up with these logs.
            DateTime monday = new DateTime(2024, 3, 4);
            EventLogsDAO logs = new EventLogsDAO();
            foreach (var log in new[] { Tuple.Create("IN", monday.AddHours(9).AddMinutes(20)), Tuple.Create("OUT", monday.AddHours(16).AddMinutes(50)) })
                logs.Save(new EventLogsMap { UserID = user, EventID = log.Item1, TerminalSN = "RIA", LocalTimeStamps = log.Item2, TimeStamps = log.Item2, RecLogDatetime = DateTime.Now });

            Assert.Equal(1, service.ProcessShiftReportData(user, monday, monday.AddDays(1)));
            EmpShiftReportMain row = service.GetEmpShiftReportMain(user, monday, monday.AddDays(1)).Single();
            Assert.Equal("PRESENT", row.Status);
            // Clocking in at 9:20 and out at 16:50 against a 9:00 to 17:00 shift gives late 20 =
            // 9:20 − 9:00 and early 10 = 17:00 − 16:50. Work is the 450 minutes from 9:20 to 16:50
            // less the 30-minute break, which is 420.
            Assert.Equal(20, row.LateMinutes);
            Assert.Equal(10, row.EarlyMinutes);
            Assert.Equal(450 - 30, row.WorkMinutes);
            // The IN log list for a range of that Monday alone holds the 9:20 entry and not the
            // OUT one.
            Assert.Equal(new[] { monday.AddHours(9).AddMinutes(20) }, service.GetEmpShiftReportLogsIN(user, monday, monday).Select(l => l.LogTime));
        }

        private static IEnumerable<string> Errors(object pEntity)
        {
            List<ValidationResult> results = new List<ValidationResult>();
            // The last argument validates all properties, so every failing attribute adds its
            // message, not only the Required ones.
            Validator.TryValidateObject(pEntity, new ValidationContext(pEntity, null, null), results, true);
            return results.Select(r => r.ErrorMessage);
        }

        [Fact]
        public void RegistrationWithAnEmptyUserNameIsRefusedByItsValidation()
        {
            // 001's data has a valid address and yields only the user-name error; 002's, given
            // "someone", also refuses the e-mail, and the messages come in that order.
            Assert.Equal(new[] { "User name is required." }, Errors(new AccessApp_ShiftManager.Web.RegistrationData
                { UserName = "", Email = "someone@example.com", Question = "Pet?", Answer = "Rex" }));
            Assert.Equal(new[] { "User name is required.", "E-mail is not a valid e-mail address." }, Errors(new AccessManager_SL_Apps.Web.RegistrationData
                { UserName = "", Email = "someone", Question = "Pet?", Answer = "Rex" }));
        }

        private static PageHost s_webHost;

        /// <summary>
        /// Runs pCall(pArg) in an ASP.NET host of a copy of 002's src on the test database: membership, roles, profile and
        /// forms authentication read the web host's config (under Mono, System.Web does not read the tests' App.config).
        /// 001 has no web.config of its own; its host's config names the same providers. pCall crosses domains: no captures.
        /// </summary>
        private static string[] InWebHost(Func<string, string[]> pCall, string pArg)
        {
            // The host is started on first use and kept in the static field for the rest of the
            // run; the copy's relative run database path is replaced by the test database's path.
            if (s_webHost == null)
                s_webHost = PageHost.Serve(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../002_AccessManagerSLAppsWeb/src"),
                    Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "slapps-host"), "../../run/AccessManager.db", TestDatabaseSessions.DatabasePath);
            return s_webHost.Run(pCall, pArg);
        }

        [Fact]
        public void RegistrationCreatesEachUserNameOnce()
        {
            // Only the name crosses into the host's domain. Each service creates its own name
            // once, and a second CreateUser with the same name is refused as DuplicateUserName
            // even with another password.
            Assert.Equal(new[] { "Success", "DuplicateUserName", "Success", "DuplicateUserName" }, InWebHost(name =>
            {
                ShiftManager.UserRegistrationService shiftManager = Service<ShiftManager.UserRegistrationService>();
                ShiftManager.RegistrationData first = new ShiftManager.RegistrationData { UserName = name + "-001", Email = "reg@example.com", Question = "Pet?", Answer = "Rex" };
                SLApps.UserRegistrationService slApps = Service<SLApps.UserRegistrationService>();
                SLApps.RegistrationData second = new SLApps.RegistrationData { UserName = name + "-002", Email = "reg@example.com", Question = "Pet?", Answer = "Rex" };
                return new[] { shiftManager.CreateUser(first, "secret-1").ToString(), shiftManager.CreateUser(first, "secret-2").ToString(),
                    slApps.CreateUser(second, "secret-1").ToString(), slApps.CreateUser(second, "secret-2").ToString() };
            }, "reg"));
        }

        [Fact]
        public void ShiftManagerLoginChecksThePasswordAndTheUserHasItsFriendlyNameAndRole()
        {
            Assert.Equal(new[] { "refused", "login-001", "Login One", ShiftManager.UserRegistrationService.DefaultRole }, InWebHost(name =>
            {
                Service<ShiftManager.UserRegistrationService>().CreateUser(new ShiftManager.RegistrationData { UserName = name,
                    FriendlyName = "Login One", Email = "login@example.com", Question = "Pet?", Answer = "Rex" }, "secret-1");
                // The empty caller stands for the client that has not logged in yet.
                ShiftManager.AuthenticationService auth = Service<ShiftManager.AuthenticationService>("");
                // Login answers null for a wrong password and the user for the right one.
                string wrong = auth.Login(name, "secret-2", false, null) == null ? "refused" : "accepted";
                string login = auth.Login(name, "secret-1", false, null).Name;
                // The caller's next call, as the user logged in.
                ShiftManager.User user = Service<ShiftManager.AuthenticationService>(name).GetUser();
                // The expected array holds exactly one role after its three fixed entries, so
                // CreateUser put the user in DefaultRole alone.
                return new[] { wrong, login, user.FriendlyName }.Concat(user.Roles).ToArray();
            }, "login-001"));
        }

        [Fact]
        public void SLAppsOperatorLogsInAndOutWithTheFormsCookie()
        {
            UserDAO userDAO = new UserDAO();
            // The operator is a department user whose admin level and password are set through
            // UserDAO, not registered through membership, yet the login below accepts that
            // password.
            UserMap user = userDAO.getUser("D" + AddDepartment(1) + "-1");
            user.AdminLevel = SysControlDAO.OPERATOR_LEVEL;
            user.Password = "op-secret";
            userDAO.Update(user, false);
            Assert.Equal(new[] { user.UserID, "set", "", "cleared" }, InWebHost(op =>
            {
                // Each call inside a request of its own, as RIA hosting makes them.
                SLApps.AuthenticationService auth = Service<SLApps.AuthenticationService>("");
                // A fresh HttpContext before each call gives that call an empty response, so
                // FormsCookie sees only what Login or Logout did.
                HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(TextWriter.Null));
                string name = auth.Login(op, "op-secret", false, null).Name, login = FormsCookie();
                HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(TextWriter.Null));
                // Logout answers a user with an empty name, and its response clears the forms
                // cookie by giving it an empty value.
                return new[] { name, login, auth.Logout().Name, FormsCookie() };
            }, user.UserID));
        }

        /// <summary>What the current response does with the forms-authentication cookie: none, set or cleared.</summary>
        private static string FormsCookie()
        {
            HttpCookieCollection cookies = HttpContext.Current.Response.Cookies;
            // AllKeys is checked first because reading Response.Cookies by a missing name adds a
            // new cookie, which would turn "none" into a cookie of its own.
            if (!cookies.AllKeys.Contains(FormsAuthentication.FormsCookieName)) return "none";
            return cookies[FormsAuthentication.FormsCookieName].Value == "" ? "cleared" : "set";
        }

        [Fact]
        public void AMSDomainServiceListsDepartmentsAccessGroupsAndUsers()
        {
            int dept = AddDepartment(2);
            AMSDomainService service = Service<AMSDomainService>();

            Assert.Contains(service.getDepartments(), d => d.DepartmentID == dept);
            // Group full names join the department and group names with a slash, as in "Department
            // 7/Staff".
            Assert.Contains(service.getAccessGroups(), g => g.FullAccessGroupName == "Department " + dept + "/Staff");
            Assert.Equal(2, service.getUserMapCount(0, 0, dept));
            // With 1, 1 the service returns the second of the two users alone.
            Assert.Equal(new[] { "D" + dept + "-2" }, service.getUserMap(0, 0, dept, 1, 1).Select(u => u.UserID));
        }

        [Fact]
        public void TerminalUserUpdatePutsUsersOnTheTerminalAndItsPackageHoldsThem()
        {
            int dept = AddDepartment(2);
            string terminal = "RIA" + dept, first = "D" + dept + "-1", second = "D" + dept + "-2";
            new TerminalDAO().AddTerminal(new TerminalMap { TerminalID = terminal, TerminalSN = terminal, TerminalName = "Door " + dept });
            AMSDomainService service = Service<AMSDomainService>();
            // The current AutoSync value is saved so the finally block can restore it whatever the
            // asserts do, leaving later tests the setting they found.
            bool autoSync = service.AutoSyncStatus();
            try
            {
                using (AppSettings settings = new AppSettings(nHibernateSession.Instance)) settings.SetAutoSync(false, "AutoSync");
                // The first update adds both users and the second removes the second one; both
                // answer with the same message, and only the first user stays on the terminal.
                Assert.Equal("Terminal: " + terminal + " Updated", service.TerminalUserUpdate(terminal, new[] { first, second }, new string[0], false));
                Assert.Equal("Terminal: " + terminal + " Updated", service.TerminalUserUpdate(terminal, new string[0], new[] { second }, false));
            }
            finally
            {
                using (AppSettings settings = new AppSettings(nHibernateSession.Instance)) settings.SetAutoSync(autoSync, "AutoSync");
            }
            Assert.Equal(new[] { first }, service.getTerminalUsers(terminal).Select(t => t.UserID));

            // The maintenance-mode package (TerminalUserUpdate builds it on a thread of its own).
            new SQLPackageBatchGenerator().createUserSQL_Package(terminal, false, true);
            // GetSync returns the package stored for the terminal under GETSYNCDB, and its bytes
            // decode as UTF-8 SQL text.
            string package = Encoding.UTF8.GetString(new SyncDBDAO().GetSync(terminal, syncType.GETSYNCDB).SyncPackage);
            // Inside a transaction the package empties the terminal's employee table and fills it
            // again, so only users still on the terminal appear, by quoted ID.
            Assert.StartsWith("BEGIN TRANSACTION;\nDELETE FROM DB_EMPLOYEE_T;", package);
            Assert.Contains("'" + first + "'", package);
            Assert.DoesNotContain("'" + second + "'", package);
        }
    }
}
