/*
 * Exercises the terminals' AccessService and the data layer behind it on the shared test database,
 * using the wire types of the assembly aliased as terminals. The module initializer builds the
 * session factories as the assembly loads, before any test makes an HttpContext. The collection
 * fixture clears users and terminals, makes sure a settings row exists for this machine's address,
 * and registers one terminal, keeping the service's answers from just before and just after
 * registration. The other tests use that terminal's serial to send and fetch users, sync packages,
 * event logs, door and bell schedules and groups, and check the stored rows through the DAOs.
 */
extern alias terminals;

using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Hosting;
using AccessManagerCore;
using BlowfishNET;
using Xunit;
using terminals::AMWebService;
using Wire = terminals::AccessManagerWebAPI;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The attribute is matched by its full name, so this internal copy lets Open run as a module
    /// initializer on a framework that lacks the type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace Tests
{
    internal static class TestDatabaseSessions
    {
        /// <summary>The test database's file, read with the factories (later the setting may not be found).</summary>
        internal static string DatabasePath;

        /// <summary>
        /// Builds the data layer's session factories (the shared one and the one with the 90 s
        /// timeout that registerDevice opens) as the test assembly loads: once a test has made an
        /// HttpContext, System.Web reads the configuration and the test config's database key is
        /// no longer found, so a factory built later fails.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Open()
        {
            DatabasePath = nHibernateSession.DatabasePath;
            nHibernateSession.getNewInstance(0);
            nHibernateSession.getNewInstance(90);
        }
    }

    /// <summary>
    /// The terminals' service (005's AccessService) on the test database. The tests share that
    /// database with the other test classes, so this collection runs on its own after them.
    /// </summary>
    [CollectionDefinition("TerminalService", DisableParallelization = true)]
    public class TerminalServiceCollection : ICollectionFixture<RegisteredTerminal> { }

    /// <summary>
    /// A new server (the fixture removes the users and terminals other tests left) with its
    /// settings row, on which one terminal registers through AccessService.registerDevice.
    /// </summary>
    public class RegisteredTerminal
    {
        public const string SN = "TSMASTER01";
        /// <summary>
        /// The magic_str of whichever settings row is found, so not necessarily ts-magic; the
        /// upload test keys its cipher with it.
        /// </summary>
        public readonly string Magic;
        public readonly syncType SyncBefore;
        public readonly string KnownBefore, Registration, KnownAfter;
        public readonly Wire.DoorSchedule[] DoorAfterRegistration;

        public RegisteredTerminal()
        {
            // With every user and terminal gone, the registration below is the server's first,
            // which the first test expects to answer master.
            using (UserDAO users = new UserDAO(nHibernateSession.Instance))
                foreach (UserMap user in users.RetrieveAll()) users.DeleteByUserID(user.UserID);
            using (TerminalDAO terms = new TerminalDAO(nHibernateSession.Instance))
                foreach (TerminalMap term in terms.getTerminals()) terms.DeleteTerminal(term);

            // registerDevice and the event upload find the server's settings by this machine's address.
            string ip = Utility.GetAllIPAddress()[0].ToString();
            using (EventLogsDAO logs = new EventLogsDAO(nHibernateSession.Instance))
            using (TerminalSettingsDAO dao = new TerminalSettingsDAO(nHibernateSession.Instance))
            {
                TerminalSettingsMap settings = logs.getAgentServerSettings(ip);
                // A row is saved only when none exists for this address; otherwise the existing
                // row and its magic string are used.
                if (settings == null)
                {
                    settings = new TerminalSettingsMap();
                    settings.Terminal_Group = "TS";
                    settings.timezone = "No Timezone";
                    settings.magic_str = "ts-magic";
                    settings.access_server_ip = ip;
                    dao.Save(settings);
                }
                Magic = settings.magic_str;
            }

            // The order matters: synchronize and isRegistered run before registerDevice so that
            // they see an unknown terminal, and the door schedule is read right after
            // registration.
            AccessService service = new AccessService();
            SyncBefore = service.synchronize(SN);
            KnownBefore = service.isRegistered(SN);
            Registration = service.registerDevice(NewTerminal(SN));
            KnownAfter = service.isRegistered(SN);
            DoorAfterRegistration = service.getDoorOpenSchedule(SN, syncType.NONE);
        }

        public static Terminal NewTerminal(string pSN)
        {
            Terminal term = new Terminal { terminalID = pSN, terminalSN = pSN, terminalName = pSN, terminalIP = "127.0.0.1" };
            term.terminalStatus = new TerminalStatus { maximumUsers = 1000, modelNumber = "T1" };
            return term;
        }
    }

    [Collection("TerminalService")]
    public class TerminalServiceTests
    {
        private const string SN = RegisteredTerminal.SN;
        private readonly RegisteredTerminal m_terminal;
        private readonly AccessService m_service = new AccessService();

        public TerminalServiceTests(RegisteredTerminal pTerminal)
        {
            m_terminal = pTerminal;
        }

        private static UserMap SaveUser(string pUserID, bool pAutoSync)
        {
            using (UserDAO dao = new UserDAO(nHibernateSession.Instance))
            {
                // The ID from GenerateID also becomes the card serial, the same rule the
                // terminal-sent user test expects the service to follow.
                UserMap user = new UserMap { ID = dao.GenerateID(), UserID = pUserID, FirstName = "Ada", LastName = "Test", Password = "" };
                user.CardSN = user.ID.ToString();
                user.AdminLevel = "PERSONALUSER";
                // pAutoSync goes straight to Save: true where the user-sync test expects the user
                // queued, false where the user reaches the terminal only through the controller.
                dao.Save(user, pAutoSync);
                return user;
            }
        }

        [Fact]
        public void FirstTerminalOfANewServerRegistersAsMasterAndIsKnownAfterwards()
        {
            Assert.Equal(syncType.NONE, m_terminal.SyncBefore);
            Assert.Equal("no", m_terminal.KnownBefore);
            Assert.Equal("master", m_terminal.Registration);
            Assert.Equal("yes", m_terminal.KnownAfter);
            // Registration gave the terminal a closed door schedule.
            Assert.Equal(new string('0', 48), Assert.Single(m_terminal.DoorAfterRegistration).HolTimePattern);
        }

        [Fact]
        public void SecondTerminalIsRefusedWithoutALicencedTerminalCount()
        {
            m_service.confirmRegistration(SN);
            Assert.Equal("Number of terminals per server has been exceeded", m_service.registerDevice(RegisteredTerminal.NewTerminal("TSSLAVE02")));
            // The refused serial must not be recorded as registered.
            Assert.Equal("no", m_service.isRegistered("TSSLAVE02"));
        }

        [Fact]
        public void UserSavedThroughUserDAOIsHandedOutOnceByTheUserSync()
        {
            // User IDs 1201 to 1204 differ from test to test, as the fixture clears users only
            // once for the whole collection.
            SaveUser("1201", true);

            Wire.User[] users = m_service.getUsers(SN, syncType.USERADD);
            // Other users queued by earlier tests may be in the same batch; only the one with ID
            // 1201 is checked, and it must appear once.
            Wire.User sent = Assert.Single(users, u => u.userID == "1201");
            Assert.Equal("Ada", sent.firstName);

            // Everything queued was handed out: the next call finds nothing and clears the flag.
            Assert.Null(m_service.getUsers(SN, syncType.USERADD));
            using (TerminalDAO dao = new TerminalDAO(nHibernateSession.Instance))
                Assert.DoesNotContain(dao.getTerminalSyncData(SN), f => f.syncType == (int)syncType.USERADD);
        }

        [Fact]
        public void UserAddedOnTheTerminalIsStoredAndRecordedOnIt()
        {
            Wire.User user = new Wire.User { userID = "1202", firstName = "Bo", lastName = "Term", groupID = new int[0], departmentID = new int[0] };
            Assert.Equal("OK", m_service.sendUsers(SN, syncType.USERADD, new[] { user }));

            using (UserDAO users = new UserDAO(nHibernateSession.Instance))
            using (TerminalUserDAO termUsers = new TerminalUserDAO(nHibernateSession.Instance))
            {
                UserMap stored = users.getUser("1202");
                Assert.Equal("Bo", stored.FirstName);
                // The card serial is the user's internal ID here too.
                Assert.Equal(stored.ID.ToString(), stored.CardSN);
                Assert.True(termUsers.IsTerminalUserExist("1202", SN));
            }
        }

        [Fact]
        public void UsersAssignedByTheAdminServiceReachTheTerminalsSyncDatabase()
        {
            // 003's controller behind AddUserstoTerminal builds the package with UserImportClass.
            SaveUser("1203", false);
            // global:: selects the admin-side AccessManagerWebAPI, kept apart from the terminals'
            // one, Wire.
            global::AccessManagerWebAPI.UsersToTermStatus status = new global::AccessManagerWebAPI.UsersToTermStatus();
            new global::AccessManagerWebAPI.UserstoTerminalController(nHibernateSession.Instance)
                .AddUserstoTerminal(SN, new ArrayList { "1203" }, ref status);
            Assert.Null(status.StatusMSG);

            // Decoded as UTF-8, the package is SQL text that empties DB_EMPLOYEE_T inside a
            // transaction and then inserts the assigned users, with SaveUser's first and last
            // names.
            string package = Encoding.UTF8.GetString(m_service.getSyncDB(SN));
            Assert.StartsWith("BEGIN TRANSACTION;\nDELETE FROM DB_EMPLOYEE_T;", package);
            Assert.Contains("INSERT INTO DB_EMPLOYEE_T", package);
            Assert.Contains("'1203', 'Ada', 'Test'", package);
        }

        [Fact]
        public void EventLogUploadedByTheTerminalIsStored()
        {
            // No service method of AccessService uploads logs; EventLogsController is called as the
            // upload's host code would, inside a request (it records the sender's address).
            string line = "1700000000\t1204\t1\t" + SN + "\t127.0.0.1\tts-upload\tFP";
            // A tab-separated line; the asserts below find its user ID and remark in the stored
            // log.
            byte[] plain = Encoding.UTF8.GetBytes(line), encrypted = new byte[plain.Length];
            byte[] key = Encoding.UTF8.GetBytes(m_terminal.Magic);
            // Blowfish CFB with the fixture's Magic as key; the cipher text has the same length as
            // the plain text.
            new BlowfishCFB(key, 0, key.Length).Encrypt(plain, 0, encrypted, 0, plain.Length);

            // A minimal request for the page upload, writing its output to a StringWriter that
            // nothing reads.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("/", Path.GetTempPath(), "upload", "", new StringWriter()));
            try
            {
                using (EventLogsController controller = new EventLogsController(nHibernateSession.Instance))
                    controller.AddEventSingleLog(encrypted, null);
            }
            finally
            {
                // Cleared in finally so that no later test runs with this request as the current
                // context.
                HttpContext.Current = null;
            }

            using (EventLogsDAO dao = new EventLogsDAO(nHibernateSession.Instance))
            {
                // The same timestamp value goes through Utility.ConvertTime for the lookup, and
                // exactly one log must match it and the serial.
                EventLogsMap log = Assert.Single(dao.getLogByTimestampAndTerminalSN(Utility.ConvertTime(1700000000), SN));
                Assert.Equal("1204", log.UserID);
                Assert.Equal("ts-upload", log.Remarks);
            }
        }

        [Fact]
        public void DoorScheduleSentByTheTerminalComesBackToIt()
        {
            string monday = new string('1', 16) + new string('0', 32);
            m_service.sendDoorOpenSchedule(SN, syncType.NONE, new[] { new Wire.DoorSchedule { TerminalID = SN, MonTimePattern = monday } });

            Wire.DoorSchedule ds = Assert.Single(m_service.getDoorOpenSchedule(SN, syncType.NONE));
            Assert.Equal(monday, ds.MonTimePattern);
            // Days that were not sent come back as 48 closed slots.
            Assert.Equal(new string('0', 48), ds.SunTimePattern);
        }

        [Fact]
        public void BellSentByTheTerminalComesBackToIt()
        {
            Wire.BellSchedule bell = new Wire.BellSchedule { DayOfWeek = Wire.Weekday.MONDAY, TimeSession = 480, useBell = true, Duration = Wire.BellDuration.TEN_SECONDS };
            Assert.Equal("OK", m_service.sendBellSchedule(SN, syncType.NONE, new[] { bell }));

            // Sent with NONE and read with GETSYNCDB; the TimeSession filter picks this bell out
            // from any others stored.
            Wire.BellSchedule back = Assert.Single(m_service.getBellSchedule(SN, syncType.GETSYNCDB), b => b.TimeSession == 480);
            Assert.Equal(Wire.Weekday.MONDAY, back.DayOfWeek);
            Assert.Equal(Wire.BellDuration.TEN_SECONDS, back.Duration);
            Assert.True(back.useBell);
        }

        [Fact]
        public void GroupSentByTheTerminalComesBackWithItsAccessRight()
        {
            int deptID;
            using (DepartmentDAO depts = new DepartmentDAO(nHibernateSession.Instance))
            {
                deptID = depts.GenerateID();
                // The name carries the new ID, so each run gets a department name of its own.
                depts.Save(new DepartmentMap { DepartmentID = deptID, DepartmentName = "TS Dept " + deptID }, "");
            }
            string night = new string('0', 40) + new string('1', 8);
            // groupID -1 is sent with GROUPSADD, and the group is found again by name, not by ID.
            Wire.Group grp = new Wire.Group { groupID = -1, groupName = "TS Night", departmentID = deptID };
            grp.accessRight = new[] { new Wire.AccessRight { AccessRightName = "night", terminalSN = SN, MonTimePattern = night } };
            Assert.Equal("OK", m_service.sendGroups(SN, syncType.GROUPSADD, new[] { grp }));

            Wire.Group back = Assert.Single(m_service.getGroups(SN, syncType.GROUPSSYNC), g => g.groupName == "TS Night");
            Assert.Equal(deptID, back.departmentID);
            Assert.Equal(night, Assert.Single(back.accessRight).MonTimePattern);
        }
    }
}
