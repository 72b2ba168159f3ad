using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using AccessManagerCore;
using AccessManagerWebAPI;
using AccessManagerWebAPI.controller;
using Xunit;

namespace Tests
{
    [CollectionDefinition("AccessManagerService", DisableParallelization = true)]
    public class AccessManagerServiceCollection { }

    /// <summary>
    /// 003's AccessManagerService called as its class, inside a request from 127.0.0.1 (the service
    /// reads the client's address), on the test database shared with the other tests: IDs and names
    /// here start with 3 or T003. The class runs on its own, as the admin it adds takes the next user ID.
    /// </summary>
    [Collection("AccessManagerService")]
    public class AccessManagerServiceTests
    {
        private const string AdminID = "C0031", AdminPassword = "1234";

        /// <summary>
        /// A new database has no SUPERADMIN, the only level login accepts: one is added through
        /// UserController, the code the service's own addUser goes through.
        /// </summary>
        private static T InRequest<T>(Func<AccessManagerService, long, T> call)
        {
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("/", Path.GetTempPath(), "AccessManagerService.asmx", "", TextWriter.Null));
            try
            {
                UserController users = new UserController(nHibernateSession.Instance);
                if (!users.IsUserExists(AdminID))
                    users.AddUser(new User { userID = AdminID, password = AdminPassword, firstName = "Api", lastName = "Admin", otherName = "",
                        adminLevel = AdminLevel.SUPERADMIN, status = new Status { active = true, password = true } });
                AccessManagerService service = new AccessManagerService();
                return call(service, service.login(AdminID, AdminPassword));
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        [Fact]
        public void LoginGivesASessionOnlyForTheRightPassword()
        {
            Assert.NotEqual(0, InRequest((s, session) => session));
            Assert.Equal(0, InRequest((s, session) => s.login(AdminID, "9999")));
        }

        [Fact]
        public void AddedUserIsReadBack()
        {
            User user = new User { userID = "C0032", password = "12", firstName = "Mei", lastName = "Tan", otherName = "", cardsn = "3203",
                adminLevel = AdminLevel.PERSONALUSER, status = new Status { active = true, password = true } };
            var answer = InRequest((s, session) => Tuple.Create(s.addUser(session, user), s.getUsers(session, new getUsersCriteria { userID = "C0032" })));
            Assert.Equal("OK", answer.Item1);
            User back = Assert.Single(answer.Item2);
            Assert.Equal("Tan", back.lastName);
            Assert.Equal(AdminLevel.PERSONALUSER, back.adminLevel);

            // An update that sends no card serial keeps the stored one.
            user.cardsn = null;
            user.lastName = "Lim";
            back = InRequest((s, session) => { s.updateUser(session, "C0032", user); return s.getUsers(session, new getUsersCriteria { userID = "C0032" }).Single(); });
            Assert.Equal("Lim", back.lastName);
            Assert.Equal("3203", back.cardsn);
        }

        [Fact]
        public void AddedDepartmentIsListed()
        {
            Department[] depts = InRequest((s, session) =>
            {
                Assert.Equal(InfoType.INFO, s.addDepartment(session, new Department { departmentID = 3101, departmentName = "T003DEPT", departmentDescription = "Tests" }).StatusType);
                return s.getDepartments(session, new getDepartmentCriteria());
            });
            Assert.Equal("T003DEPT", Assert.Single(depts, d => d.departmentID == 3101).departmentName);
        }

        [Fact]
        public void AddedGroupIsListed()
        {
            Group[] groups = InRequest((s, session) =>
            {
                // A group needs an existing department ("Invalid department" otherwise).
                s.addDepartment(session, new Department { departmentID = 3102, departmentName = "T003GRPD", departmentDescription = "Tests" });
                Assert.Equal(InfoType.INFO, s.addGroup(session, new Group { groupID = 3101, groupName = "T003GROUP", departmentID = 3102 }).StatusType);
                return s.getGroups(session, new getGroupsCriteria());
            });
            Assert.Equal("T003GROUP", Assert.Single(groups, g => g.groupID == 3101).groupName);

            // A negative ID asks for a generated one, and the group's access rights are stored under it.
            AccessRight right = new AccessRight { AccessRightName = "T003RIGHT", terminalSN = "T003TERM" };
            GroupUpdateStatus added = InRequest((s, session) => s.addGroup(session, new Group { groupID = -1, groupName = "T003NEW", departmentID = 3102, accessRight = new[] { right } }));
            Assert.Equal(InfoType.INFO, added.StatusType);
            groups = InRequest((s, session) => s.getGroups(session, new getGroupsCriteria()));
            Assert.Equal("T003TERM", Assert.Single(Assert.Single(groups, g => g.groupID == added.groupID).accessRight).terminalSN);
        }

        [Fact]
        public void AddedHolidayIsListed()
        {
            Holiday[] days = InRequest((s, session) =>
            {
                Assert.Equal("OK", s.addHolidaySchedule(session, new Holiday { year = 2031, month = 3, day = 3, description = "T003 day" }));
                return s.getHolidaySchedule(session, new getHolidayCriteria());
            });
            Assert.Equal("T003 day", Assert.Single(days, h => h.year == 2031 && h.month == 3 && h.day == 3).description);
        }

        [Fact]
        public void BadSessionIsRefused()
        {
            Assert.Equal("Invalid session, try login again....", InRequest((s, session) => s.addUser(session + 1, new User { userID = "C0033" })));
            Exception e = Assert.Throws<Exception>(() => InRequest((s, session) => s.getUsers(session + 1, new getUsersCriteria())));
            Assert.Equal("Invalid session, try login again....", e.Message);
        }
    }
}
