// Plays the RIA host of the SL apps' domain services (no RIA hosting here): creates each service,
// initializes it with the caller's context and calls its operations on the SQLite file that
// App.config names. Each run adds its own department, users, access group and terminal.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel.DomainServices.Server;
using System.Threading;
using System.Web;
using System.Web.Security;
using AccessManager_SL_Apps.Web;
using AccessManager_SL_Apps.Web.Models;
using AccessManager_SL_Apps.Web.Services;
using AccessManagerCore;

class Program
{
    static void Main()
    {
        DomainServiceContext admin = new DomainServiceContext(new GenericPrincipal(new GenericIdentity("admin"), null));
        AMSDomainService service = new AMSDomainService();
        service.Initialize(admin);

        // A department with an access group, two users in it (the first an operator) and a terminal:
        // the service has no insert for them, the data layer adds them.
        DepartmentDAO deptDAO = new DepartmentDAO();
        DepartmentMap dept = new DepartmentMap { DepartmentID = deptDAO.GenerateID(), DepartmentDesc = "added by the example" };
        dept.DepartmentName = "Department " + dept.DepartmentID;
        deptDAO.Save(dept, "");
        GroupDAO groupDAO = new GroupDAO();
        groupDAO.Save(new GroupMap { GroupID = groupDAO.GenerateGroupID(), GroupName = "Staff", DepartmentMap = dept }, "");
        string[] users = { "D" + dept.DepartmentID + "-1", "D" + dept.DepartmentID + "-2" };
        UserDAO userDAO = new UserDAO();
        foreach (string id in users)
        {
            UserMap user = new UserMap { ID = userDAO.GenerateID(), UserID = id, FirstName = "First" + id, LastName = "Last" + id, Active = true };
            if (id == users[0]) { user.AdminLevel = SysControlDAO.OPERATOR_LEVEL; user.Password = "op-secret"; }
            user.AddDept(new UserDeptMap(dept.DepartmentID));
            userDAO.Save(user, false);
        }
        string terminal = "T" + dept.DepartmentID;
        new TerminalDAO().AddTerminal(new TerminalMap { TerminalID = terminal, TerminalSN = terminal, TerminalName = "Door " + dept.DepartmentID, timezone = "UTC" });

        Console.WriteLine("Departments: " + string.Join(", ", service.getDepartments().Select(d => d.DepartmentID + " " + d.DepartmentName)));
        Console.WriteLine("Access groups: " + string.Join(", ", service.getAccessGroups().Select(g => g.GroupID + " " + g.FullAccessGroupName)));
        Console.WriteLine("Users of department {0}: {1}", dept.DepartmentID, service.getUserMapCount(0, 0, dept.DepartmentID));
        for (int page = 0; page < 3; page++)
            Console.WriteLine("  page {0} of size 1: [{1}]", page, string.Join(", ",
                service.getUserMap(0, 0, dept.DepartmentID, 1, page).Select(u => u.UserID + " " + u.FirstName + " " + u.LastName)));
        Console.WriteLine("Terminals: " + string.Join(", ", service.getTerminals().Select(t => t.TerminalID + " " + t.TerminalName)));

        // Auto sync (on in a new database) refuses terminal user updates: switched off through the data layer.
        Console.WriteLine("Auto sync: " + service.AutoSyncStatus());
        using (AppSettings settings = new AppSettings(nHibernateSession.Instance)) settings.SetAutoSync(false, "AutoSync");
        Console.WriteLine("Auto sync: " + service.AutoSyncStatus());

        // Both users onto the terminal (queued for it), then the second off it in maintenance mode (a users' package instead).
        Console.WriteLine(service.TerminalUserUpdate(terminal, users, new string[0], false));
        Console.WriteLine("Users of {0}: {1}", terminal, string.Join(", ", service.getTerminalUsers(terminal).Select(t => t.UserID)));
        Console.WriteLine(service.TerminalUserUpdate(terminal, new string[0], new[] { users[1] }, true));
        Console.WriteLine("Users of {0}: {1}", terminal, string.Join(", ", service.getTerminalUsers(terminal).Select(t => t.UserID)));
        SyncDBMap package = null;
        for (int i = 0; i < 50 && package == null; i++)
        {
            Thread.Sleep(200);
            using (SyncDBDAO syncDAO = new SyncDBDAO()) package = syncDAO.GetSync(terminal, syncType.GETSYNCDB);
        }
        if (package != null)
            Console.WriteLine("Users' package of {0}:\n{1}", terminal, System.Text.Encoding.UTF8.GetString(package.SyncPackage));

        // An access event of the first user at the terminal, read back as the real-time log reads it.
        int lastID = service.getlastlogID();
        new EventLogsDAO().Save(new EventLogsMap { UserID = users[0], EventID = "IN", TerminalSN = terminal, TimeStamps = DateTime.UtcNow,
            LocalTimeStamps = DateTime.Now, RecLogDatetime = DateTime.Now });
        foreach (EventLog log in service.getEventLog(lastID))
            Console.WriteLine("Event {0}: {1} {2} at {3} ({4})", log.ID, log.FullName, log.Event, log.TerminalName, log.Timezone);

        // The operator's login with a wrong password, and the anonymous caller.
        AuthenticationService auth = new AuthenticationService();
        auth.Initialize(new DomainServiceContext(new GenericPrincipal(new GenericIdentity(""), null)));
        Console.WriteLine("Login of {0} with a wrong password: {1}", users[0], auth.Login(users[0], "wrong", false, null) == null ? "refused" : "accepted");
        Console.WriteLine("Anonymous caller: name '{0}'", auth.GetUser().Name);

        // The operator's login, then its logout, each inside a web request as RIA hosting calls them: they set and clear the
        // forms-authentication cookie. ASP.NET's hosting names the application's virtual path in its domain's data (forms
        // authentication reads it there); this host does too.
        AppDomain.CurrentDomain.SetData(".appVPath", "/SLApps");
        HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/SLApps/", ""), new HttpResponse(TextWriter.Null));
        User op = auth.Login(users[0], "op-secret", false, null);
        Console.WriteLine("Login of {0}: {1}, {2}", users[0], op == null ? "refused" : "accepted as " + op.Name, FormsCookie());
        HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/SLApps/", ""), new HttpResponse(TextWriter.Null));
        Console.WriteLine("Logout: name '{0}', {1}", auth.Logout().Name, FormsCookie());
        HttpContext.Current = null;

        // A registration with an empty user name: the host validates the entity, as RIA does before an invoke operation.
        UserRegistrationService registration = new UserRegistrationService();
        registration.Initialize(admin);
        RegistrationData data = new RegistrationData { UserName = "", Email = "someone@example.com", Question = "Pet?", Answer = "Rex" };
        List<ValidationResult> errors = new List<ValidationResult>();
        if (Validator.TryValidateObject(data, new ValidationContext(data, null, null), errors, true))
            Console.WriteLine("Registration: " + registration.CreateUser(data, "secret-1"));
        foreach (ValidationResult error in errors)
            Console.WriteLine("Registration refused: " + error.ErrorMessage);

        // Two registrations through ASP.NET's membership (App.config names its stand-in), then the first user name again.
        foreach (string name in new[] { "alice", "bob", "alice" })
            Console.WriteLine("Registration of {0}: {1}", name, registration.CreateUser(new RegistrationData { UserName = name,
                FriendlyName = "Friendly " + name, Email = name + "@example.com", Question = "Pet?", Answer = "Rex" }, "secret-1"));
    }

    /// <summary>What the current response does with the forms-authentication cookie.</summary>
    static string FormsCookie()
    {
        string name = FormsAuthentication.FormsCookieName;
        if (!HttpContext.Current.Response.Cookies.AllKeys.Contains(name)) return "no forms cookie";
        return "forms cookie " + name + (HttpContext.Current.Response.Cookies[name].Value == "" ? " cleared" : " set");
    }
}
