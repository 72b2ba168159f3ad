using System;
using System.Collections.Generic;
using System.Linq;
using AccessManagerCore.ScheduleManagement;
using NHibernate;
using NHibernate.Linq;

namespace AccessManagerCore
{
    /// <summary>
    /// The jobs that were stored procedures, computed here from the tables: building the shift
    /// report and copying the logs into it (see ScheduleManagement.ShiftReportBuilder).
    /// </summary>
    public class StoredProcDAO : BaseDAO
    {
        public StoredProcDAO() : base() { }
        public StoredProcDAO(nHibernateSession pSession) : base(pSession) { }
        public StoredProcDAO(ISessionFactory pFactory) : base(pFactory) { }

        public IList<DepartmentMap> getDepartments()
        {
            return Session.Query<DepartmentMap>().OrderBy(d => d.DepartmentName).ToList();
        }

        /// <summary>Rebuilds the shift report rows of one user for the dates pFrom to pTo.</summary>
        public void run_SP_CreateMainShiftReport(string pUserID, DateTime pFrom, DateTime pTo)
        {
            new ShiftReportBuilder(Session).CreateMainReport(new[] { pUserID }, pFrom, pTo);
        }

        /// <summary>Rebuilds the shift report rows of every user on a shift for the dates pFrom to pTo.</summary>
        public void run_SP_CreateMainShiftReportAllUsers(DateTime pFrom, DateTime pTo)
        {
            List<string> users = Session.Query<EmployeeShiftUsersMap>().Select(l => l.User_ID).ToList();
            new ShiftReportBuilder(Session).CreateMainReport(users, pFrom, pTo);
        }

        /// <summary>Refills the report's IN and OUT log tables from the event logs.</summary>
        public void run_SP_CopyLogsToShiftReportTable()
        {
            new ShiftReportBuilder(Session).CopyLogs();
        }
    }
}
