using System;
using System.Collections.Generic;
using System.Linq;
using AccessManagerCore.ScheduleManagement;
using NHibernate;
using NHibernate.Linq;

namespace AccessManagerCore
{
    /// <summary>Work shifts, the users on them, and the shift report built by StoredProcDAO.</summary>
    public class ShiftDAO : BaseDAO
    {
        public ShiftDAO() : base() { }
        public ShiftDAO(nHibernateSession pSession) : base(pSession) { }
        public ShiftDAO(ISessionFactory pFactory) : base(pFactory) { }

        public IList<EmployeeShiftMap> getShifts()
        {
            return Session.Query<EmployeeShiftMap>().OrderBy(s => s.ShiftName).ToList();
        }

        public EmployeeShiftMap getShifts(int pShiftID)
        {
            return Session.Get<EmployeeShiftMap>(pShiftID);
        }

        /// <summary>Saves a new shift (its new ShiftID is set on pShift) or writes a changed one, with its time roundings.</summary>
        public void UpdateOrSaveShifts(EmployeeShiftMap pShift)
        {
            InTransaction(s => { Attach(s, pShift); });
        }

        /// <summary>Deletes the shift with its time roundings and the links of users to it.</summary>
        public void DeleteShifts(int pShiftID)
        {
            InTransaction(s =>
            {
                foreach (EmployeeShiftUsersMap link in s.Query<EmployeeShiftUsersMap>().Where(l => l.ShiftID == pShiftID).ToList())
                    s.Delete(link);
                EmployeeShiftMap shift = s.Get<EmployeeShiftMap>(pShiftID);
                if (shift != null) s.Delete(shift);
            });
        }

        /// <summary>The user links of a shift (of all shifts for a ShiftID of 0 or less).</summary>
        public IList<EmployeeShiftUsersMap> getEmployeeShiftUser(ShiftUserCriteria pCriteria)
        {
            IQueryable<EmployeeShiftUsersMap> q = Session.Query<EmployeeShiftUsersMap>();
            if (pCriteria != null && pCriteria.ShiftID > 0) q = q.Where(l => l.ShiftID == pCriteria.ShiftID);
            return q.OrderBy(l => l.User_ID).ToList();
        }

        /// <summary>Puts the user on the shift unless the link exists.</summary>
        public void SaveUserShifts(EmployeeShiftUsersMap pLink)
        {
            InTransaction(s =>
            {
                if (!s.Query<EmployeeShiftUsersMap>().Any(l => l.ShiftID == pLink.ShiftID && l.User_ID == pLink.User_ID))
                    s.Save(pLink);
            });
        }

        /// <summary>Takes the user (pLink.User_ID) off the shift (pLink.ShiftID).</summary>
        public void DeleteUserShifts(EmployeeShiftUsersMap pLink)
        {
            InTransaction(s =>
            {
                foreach (EmployeeShiftUsersMap link in s.Query<EmployeeShiftUsersMap>()
                    .Where(l => l.ShiftID == pLink.ShiftID && l.User_ID == pLink.User_ID).ToList())
                    s.Delete(link);
            });
        }

        private IQueryable<EmpShiftReportMain> MainRows(ShiftRepCriteria pCriteria)
        {
            ShiftReportBuilder.EnsureTables(Session);
            DateTime from = pCriteria.FromDate.Date, to = pCriteria.ToDate.Date;
            IQueryable<EmpShiftReportMain> q = Session.Query<EmpShiftReportMain>().Where(r => r.ReportDate >= from && r.ReportDate <= to);
            return string.IsNullOrWhiteSpace(pCriteria.UserID) ? q : q.Where(r => r.UserID == pCriteria.UserID);
        }

        /// <summary>The report rows of the user (all users when empty) for the dates of the criteria.</summary>
        public IList<EmpShiftReportMain> getMainShiftReport(ShiftRepCriteria pCriteria)
        {
            return MainRows(pCriteria).OrderBy(r => r.UserID).ThenBy(r => r.ShiftStart).ToList();
        }

        public int getMainShiftReportCount(ShiftRepCriteria pCriteria)
        {
            return MainRows(pCriteria).Count();
        }

        /// <summary>The IN logs counted for the report rows of the criteria.</summary>
        public IList<EmpShiftReportLogsIN> getShiftLogsIN(ShiftRepCriteria pCriteria)
        {
            ShiftReportBuilder.EnsureTables(Session);
            DateTime from = pCriteria.FromDate.Date, to = pCriteria.ToDate.Date;
            IQueryable<EmpShiftReportLogsIN> q = Session.Query<EmpShiftReportLogsIN>().Where(r => r.ReportDate >= from && r.ReportDate <= to);
            if (!string.IsNullOrWhiteSpace(pCriteria.UserID)) q = q.Where(r => r.UserID == pCriteria.UserID);
            return q.OrderBy(r => r.UserID).ThenBy(r => r.LogTime).ToList();
        }

        /// <summary>The OUT logs counted for the report rows of the criteria.</summary>
        public IList<EmpShiftReportLogsOUT> getShiftLogsOUT(ShiftRepCriteria pCriteria)
        {
            ShiftReportBuilder.EnsureTables(Session);
            DateTime from = pCriteria.FromDate.Date, to = pCriteria.ToDate.Date;
            IQueryable<EmpShiftReportLogsOUT> q = Session.Query<EmpShiftReportLogsOUT>().Where(r => r.ReportDate >= from && r.ReportDate <= to);
            if (!string.IsNullOrWhiteSpace(pCriteria.UserID)) q = q.Where(r => r.UserID == pCriteria.UserID);
            return q.OrderBy(r => r.UserID).ThenBy(r => r.LogTime).ToList();
        }
    }
}
