// Plays the RIA host of the shift manager's domain services (no RIA hosting here): creates each
// service, initializes it with the caller's context and calls its operations on the SQLite file
// that App.config names. Each run adds its own department, users and shift.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel.DomainServices.Server;
using AccessApp_ShiftManager.Web;
using AccessApp_ShiftManager.Web.Services;
using AccessManagerCore;

class Program
{
    static void Main()
    {
        DomainServiceContext admin = new DomainServiceContext(new GenericPrincipal(new GenericIdentity("admin"), null));
        ShiftManagerService service = new ShiftManagerService();
        service.Initialize(admin);

        // A department and two users in it: the service has no insert for them, the data layer adds them.
        DepartmentDAO deptDAO = new DepartmentDAO();
        DepartmentMap dept = new DepartmentMap { DepartmentID = deptDAO.GenerateID(), DepartmentDesc = "added by the example" };
        dept.DepartmentName = "Department " + dept.DepartmentID;
        deptDAO.Save(dept, "");
        string[] users = { "D" + dept.DepartmentID + "-1", "D" + dept.DepartmentID + "-2" };
        UserDAO userDAO = new UserDAO();
        foreach (string id in users)
        {
            UserMap user = new UserMap { ID = userDAO.GenerateID(), UserID = id, FirstName = "First" + id, LastName = "Last" + id, Active = true };
            user.AddDept(new UserDeptMap(dept.DepartmentID));
            userDAO.Save(user, false);
        }

        DepartmentMap found = service.getDeptartmentMap().First(d => d.DepartmentID == dept.DepartmentID);
        Console.WriteLine("Department {0}: {1}", found.DepartmentID, found.DepartmentName);
        for (int page = 0; page < 3; page++)
            Console.WriteLine("Users of the department, page {0} of size 1: [{1}]", page, string.Join(", ",
                service.getUserMap(0, 0, dept.DepartmentID, "", "", "", 1, page).Select(u => u.UserID + " " + u.FirstName + " " + u.LastName)));

        // A shift from 09:00 to 17:00 on weekdays with a 60-minute break (insert), a 5-minute grace (update), both users on it.
        EmployeeShiftMap shift = new EmployeeShiftMap { ShiftName = "Day shift " + dept.DepartmentID, ShiftStart = DateTime.Today.AddHours(9),
            ShiftEnd = DateTime.Today.AddHours(17), Enable_MON = true, Enable_TUE = true, Enable_WED = true, Enable_THU = true, Enable_FRI = true,
            BreakEnable = true, BreakAmount = 60 };
        service.AddEmployeeShiftMap(shift);
        shift.Grace_Start = 5;
        service.UpdateEmployeeShiftMap(shift);
        foreach (string id in users) service.AddEmployeeShift(new EmployeeShift { ShiftID = shift.ShiftID, UserID = id });
        Console.WriteLine("Shift {0} '{1}' (grace {2} min), users on it: {3}", shift.ShiftID, shift.ShiftName,
            service.GetEmployeeShiftMap().First(s => s.ShiftID == shift.ShiftID).Grace_Start,
            string.Join(", ", service.GetEmployeeShift(shift.ShiftID).Select(e => e.UserID)));

        // The first user came in at 09:12 and left at 17:30 on a Monday; the second did not come.
        DateTime day = new DateTime(2024, 3, 4);
        EventLogsDAO logDAO = new EventLogsDAO();
        logDAO.Save(new EventLogsMap { UserID = users[0], EventID = "IN", TerminalSN = "EXAMPLE", LocalTimeStamps = day.AddHours(9).AddMinutes(12),
            TimeStamps = day.AddHours(9).AddMinutes(12), RecLogDatetime = DateTime.Now });
        logDAO.Save(new EventLogsMap { UserID = users[0], EventID = "OUT", TerminalSN = "EXAMPLE", LocalTimeStamps = day.AddHours(17).AddMinutes(30),
            TimeStamps = day.AddHours(17).AddMinutes(30), RecLogDatetime = DateTime.Now });
        foreach (string id in users)
        {
            int rows = service.ProcessShiftReportData(id, day, day);
            foreach (EmpShiftReportMain r in service.GetEmpShiftReportMain(id, day, day))
                Console.WriteLine("Shift report of {0} ({1} row): {2:yyyy-MM-dd} {3} in {4:HH:mm} out {5:HH:mm}, late {6} min, early {7} min, worked {8} min",
                    id, rows, r.ReportDate, r.Status, r.FirstIN, r.LastOUT, r.LateMinutes, r.EarlyMinutes, r.WorkMinutes);
        }
        Console.WriteLine("Logs counted for {0}: IN {1}; OUT {2}", users[0],
            string.Join(" ", service.GetEmpShiftReportLogsIN(users[0], day, day).Select(l => l.LogTime.ToString("HH:mm"))),
            string.Join(" ", service.GetEmpShiftReportLogsOUT(users[0], day, day).Select(l => l.LogTime.ToString("HH:mm"))));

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

        // The anonymous caller as the authentication service sees it, its login as alice, and alice on her next call.
        AuthenticationService auth = new AuthenticationService();
        auth.Initialize(new DomainServiceContext(new GenericPrincipal(new GenericIdentity(""), null)));
        User anonymous = auth.GetUser();
        Console.WriteLine("Anonymous caller: name '{0}', authenticated {1}", anonymous.Name, anonymous.IsAuthenticated);
        Console.WriteLine("Login of alice with a wrong password: {0}", auth.Login("alice", "wrong-1", false, null) == null ? "refused" : "accepted");
        Console.WriteLine("Login of alice: {0}", auth.Login("alice", "secret-1", false, null) == null ? "refused" : "accepted");
        auth = new AuthenticationService();
        auth.Initialize(new DomainServiceContext(new GenericPrincipal(new GenericIdentity("alice", "Forms"), null)));
        User alice = auth.GetUser();
        Console.WriteLine("Caller {0}: friendly name '{1}', roles {2}", alice.Name, alice.FriendlyName, string.Join(", ", alice.Roles));
    }
}
