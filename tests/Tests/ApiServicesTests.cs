/*
 * Calls the two API services as plain classes against the test database. Each test first makes
 * sure the operator user exists and logs in. The session number it gets back, parsed from the
 * response Message, is then passed to every later call. A number that is not a session (-5) is
 * refused in two ways: write calls answer with a status, while read calls throw FaultException.
 * ServiceDE's login needs a fake HttpContext around it. The host test instead sends a raw SOAP
 * request through the shared PageHost fixture and then inspects the thread that served it.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Web;
using AccessManagerCore;
using AMS.API;
using ObraTra.API;
using Xunit;

namespace Tests
{
    // 004's API services called through their classes, on the test database: AMSWebAPI (API/AMSWebAPI.asmx)
    // and ServiceDE (API/ServiceDE.svc).
    public class ApiServicesTests
    {
        /// <summary>
        /// Both EnsureOperator and Login use these credentials; the wrong-password check depends on
        /// any other string being refused.
        /// </summary>
        private const string Operator = "APIOPERATOR";
        private const string Password = "op-secret";

        /// <summary>The operator the API logs in with: a SUPERADMIN user, added once.</summary>
        private static void EnsureOperator()
        {
            using (UserDAO dao = new UserDAO(nHibernateSession.Instance))
            {
                // An existing operator is left exactly as stored, so the user is created only on
                // the first call across all tests and runs.
                if (dao.getUser(Operator) != null) return;
                UserMap user = new UserMap();
                // The user's numeric key comes from the DAO; UserID holds the login name that
                // Login sends.
                user.ID = dao.GenerateID();
                user.UserID = Operator;
                user.Password = Password;
                user.AdminLevel = SysControlDAO.OPERATOR_LEVEL;
                user.CardSN = "";
                dao.Save(user, false);
            }
        }

        /// <summary>
        /// Asserts SUCCESS before parsing, so a failed login fails the test at the assert rather
        /// than in long.Parse on a non-numeric Message.
        /// </summary>
        private static long Login(AMSWebAPI api)
        {
            EnsureOperator();
            SvcRepsonse login = api.Login(Operator, Password, "127.0.0.1");
            Assert.Equal(SVC_RESPONSE_STATUS.SUCCESS, login.ResponseStatus);
            return long.Parse(login.Message);
        }

        /// <summary>
        /// Only UserID is set in the criteria; callers use Assert.Single or Assert.Empty on the
        /// returned array.
        /// </summary>
        private static Employee[] ByID(AMSWebAPI api, long session, string userID)
        {
            return api.getEmployees(session, new getEmployeeCriteria { UserID = userID });
        }

        [Fact]
        public void LoginGivesASessionOnlyForTheOperatorsPassword()
        {
            AMSWebAPI api = new AMSWebAPI();
            long session = Login(api);
            // Checks the number against SysControlDAO, so the session must be recorded outside the
            // API object itself.
            Assert.True(new SysControlDAO().isValidSession(session));

            // A wrong password is reported as ERROR, not as a session status.
            SvcRepsonse wrong = api.Login(Operator, "not-it", "127.0.0.1");
            Assert.Equal(SVC_RESPONSE_STATUS.ERROR, wrong.ResponseStatus);
        }

        [Fact]
        public void EmployeesAreAddedReadUpdatedAndDeleted()
        {
            AMSWebAPI api = new AMSWebAPI();
            long session = Login(api);

            // The first ID is given in lower case but looked up as "APIEMP1", so the test expects
            // IDs to match regardless of case.
            SvcRepsonse added = api.AddEmployees(session, new[] {
                new Employee { UserID = "apiemp1", FirstName = "Ana", LastName = "Ruiz", Active = true },
                new Employee { UserID = "APIEMP2", FirstName = "Ben", LastName = "Soto", CardSN = "77002", Active = true } });
            Assert.Equal(SVC_RESPONSE_STATUS.SUCCESS, added.ResponseStatus);

            Employee first = Assert.Single(ByID(api, session, "APIEMP1"));
            Assert.Equal("Ana", first.FirstName);
            // The search gives only "Sot" and "Be", and the test expects them to find Ben Soto.
            Employee second = Assert.Single(api.getEmployees(session, new getEmployeeCriteria { LastName = "Sot", FirstName = "Be" }));
            Assert.Equal("77002", second.CardSN);

            Employee change = new Employee { UserID = "APIEMP1", FirstName = "Anna", LastName = "Ruiz", CardSN = "55001", Active = false };
            // Only the flags set here are applied: the name and Active change, while CardSN is
            // ignored.
            change.UpdateCriteria = new UpdateCriteria { Name = true, Active = true };
            Assert.Equal(SVC_RESPONSE_STATUS.SUCCESS, api.UpdateEmployees(session, new[] { change }).ResponseStatus);
            first = Assert.Single(ByID(api, session, "APIEMP1"));
            Assert.Equal("Anna", first.FirstName);
            Assert.False(first.Active);
            Assert.NotEqual("55001", first.CardSN); // the card was not selected for the update

            Assert.Equal(SVC_RESPONSE_STATUS.SUCCESS, api.DeleteEmployees(session, new[] { "APIEMP2" }).ResponseStatus);
            Assert.Empty(ByID(api, session, "APIEMP2"));
            // Deleting one ID must leave the other employee in place.
            Assert.Single(ByID(api, session, "APIEMP1"));
        }

        [Fact]
        public void ABadSessionIsRefused()
        {
            AMSWebAPI api = new AMSWebAPI();
            // Write calls report a refused session through SESSION_INVALID. Reads such as
            // getEmployees and getAccessGroups throw a FaultException instead.
            SvcRepsonse refused = api.DeleteEmployees(-5, new[] { "APIEMP1" });
            Assert.Equal(SVC_RESPONSE_STATUS.SESSION_INVALID, refused.ResponseStatus);
            Assert.Throws<FaultException>(() => api.getEmployees(-5, new getEmployeeCriteria()));
            Assert.Throws<FaultException>(() => api.getAccessGroups(-5));
        }

        [Fact]
        public void DepartmentsAreAddedRenamedAndDeleted()
        {
            AMSWebAPI api = new AMSWebAPI();
            long session = Login(api);

            Assert.Equal(SVC_RESPONSE_STATUS.SUCCESS, api.AddDepartments(session,
                new[] { new Department { DepartmentName = "API dept", DepartmentDesc = "added" } }).ResponseStatus);
            // Single requires exactly one department with this name; the ID it carries is reused
            // by the update and delete below.
            Department dept = api.getDepartments(session).Single(d => d.DepartmentName == "API dept");

            // The fetched object is changed and sent back whole, so the update is matched by its
            // DepartmentID.
            dept.DepartmentName = "API dept renamed";
            Assert.Equal(SVC_RESPONSE_STATUS.SUCCESS, api.UpdateDepartments(session, new[] { dept }).ResponseStatus);
            Assert.Contains(api.getDepartments(session), d => d.DepartmentID == dept.DepartmentID && d.DepartmentName == "API dept renamed");

            Assert.Equal(SVC_RESPONSE_STATUS.SUCCESS, api.DeleteDepartments(session, new[] { dept.DepartmentID }).ResponseStatus);
            Assert.DoesNotContain(api.getDepartments(session), d => d.DepartmentID == dept.DepartmentID);
        }

        [Fact]
        public void EventLogsAfterTheLastIDAreReturned()
        {
            AMSWebAPI api = new AMSWebAPI();
            long session = Login(api);
            using (EventLogsDAO dao = new EventLogsDAO(nHibernateSession.Instance))
            {
                // Saves two events in order IN then OUT for one user, straight through the DAO and
                // not the API.
                foreach (string evt in new[] { "IN", "OUT" })
                    dao.Save(new EventLogsMap { UserID = "APILOGUSER", EventID = evt, TerminalSN = "T-API", TimeStamps = DateTime.Now,
                        LocalTimeStamps = DateTime.Now, RecLogDatetime = DateTime.Now });
            }

            Event_Log[] logs = api.getEventLogs(session, new getEvent_LogCritera { UserID = "APILOGUSER" });
            // The test expects the events back in the order they were saved.
            Assert.Equal(new[] { "IN", "OUT" }, logs.Select(l => l.EventID));
            // LastLogID set to the first log's ID must return only later logs, here just OUT.
            Event_Log after = Assert.Single(api.getEventLogs(session, new getEvent_LogCritera { UserID = "APILOGUSER", LastLogID = logs[0].LogID }));
            Assert.Equal("OUT", after.EventID);
        }

        [Fact]
        public void ServiceDEAuthenticatesReadsAndUpdatesEmployees()
        {
            // The Login helper is not used here, so the operator has to be ensured directly.
            EnsureOperator();
            ServiceDE service = new ServiceDE();
            // AuthenticateDE reads the caller's address from the request, as under the web host.
            HttpContext.Current = new HttpContext(new System.Web.Hosting.SimpleWorkerRequest("/", Path.GetTempPath(), "API/ServiceDE.svc", "", TextWriter.Null));
            SvcRepsonse login;
            // The fake context is cleared in finally so it does not stay on the test thread, even
            // if AuthenticateDE throws.
            try { login = service.AuthenticateDE(Operator, Password); }
            finally { HttpContext.Current = null; }
            Assert.Equal(SVC_RESPONSE_STATUS.SUCCESS, login.ResponseStatus);
            long session = long.Parse(login.Message);

            // The employee is added through AMSWebAPI using the ServiceDE session, which the test
            // expects both services to accept.
            new AMSWebAPI().AddEmployees(session, new[] { new Employee { UserID = "DEEMP1", FirstName = "Cleo", LastName = "Vidal", Active = true } });
            getEmployeeCriteria byID = new getEmployeeCriteria { UserID = "DEEMP1" };
            Assert.Equal(1, service.getEmployeeCount(byID, session));

            Employee emp = Assert.Single(service.getEmployees(byID, session));
            emp.FirstName = "Cleopatra";
            // Only Name is selected, so no other field of the read-back employee is written.
            emp.UpdateCriteria = new UpdateCriteria { Name = true };
            SvcRepsonse updated = service.updateEmployees(new[] { emp }, session);
            Assert.Equal(SVC_RESPONSE_STATUS.SUCCESS, updated.ResponseStatus);
            Assert.Equal("Cleopatra", Assert.Single(service.getEmployees(byID, session)).FirstName);
            Assert.NotNull(service.getDepartments(session));

            // ServiceDE reports a refused session as INVALID_SESSION, a different member from
            // AMSWebAPI's SESSION_INVALID.
            Assert.Equal(SVC_RESPONSE_STATUS.INVALID_SESSION, service.updateEmployees(new[] { emp }, -5).ResponseStatus);
            Assert.Throws<FaultException>(() => service.getEmployees(byID, -5));
        }
    }

    // ServiceDE as the web host serves it (API/ServiceDE.svc, opened as 004's web.config configures it).
    [Collection("Pages")]
    public class ServiceDEHostTests
    {
        /// <summary>
        /// The fixture comes from the "Pages" collection, so every test in that collection shares
        /// one host.
        /// </summary>
        readonly PagesFixture app;

        public ServiceDEHostTests(PagesFixture app) { this.app = app; }

        [Fact]
        public void ServiceDELeavesNoTransactionOnTheThreadThatServedIt()
        {
            // Send answers with status, Location, body and content type. Only the body (index 2)
            // is checked, and the SOAPAction value keeps its quotes.
            string[] answer = app.Host.Send("POST", "/API/ServiceDE.svc", "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>" +
                "<testService xmlns=\"http://tempuri.org/\" /></s:Body></s:Envelope>", "text/xml; charset=utf-8", "\"http://tempuri.org/IServiceDE/testService\"");
            Assert.Contains("<testServiceResult>ok</testServiceResult>", answer[2]);
            // A transaction left current here would take in the data layer's next connection on this thread and hold its lock.
            Assert.Null(app.Host.Run(_ => new[] { System.Transactions.Transaction.Current?.TransactionInformation.Status.ToString() }, null)[0]);
        }
    }
}
