using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

namespace AccessManagerCore
{
    /// <summary>
    /// Departments. Save, Update and Delete with a terminal ID queue the change for every terminal
    /// except that one (the terminal the change came from; "" queues it for all).
    /// </summary>
    public class DepartmentDAO : BaseDAO
    {
        public DepartmentDAO() : base() { }
        public DepartmentDAO(nHibernateSession pSession) : base(pSession) { }
        public DepartmentDAO(ISessionFactory pFactory) : base(pFactory) { }

        public IList<DepartmentMap> getDepartments()
        {
            return Session.Query<DepartmentMap>().OrderBy(d => d.DepartmentName).ToList();
        }

        public IList<DepartmentMap> RetrieveAll()
        {
            return RetrieveAll<DepartmentMap>(SessionAction.GetSessionFactory);
        }

        public DepartmentMap getDepartment(int pDepartmentID)
        {
            return Session.Get<DepartmentMap>(pDepartmentID);
        }

        public DepartmentMap getDepartment(string pDepartmentName)
        {
            return Session.Query<DepartmentMap>().FirstOrDefault(d => d.DepartmentName == pDepartmentName);
        }

        public bool IsDeptIDExist(int pDepartmentID)
        {
            return getDepartment(pDepartmentID) != null;
        }

        public bool IsDeptNameExist(string pDepartmentName)
        {
            return getDepartment(pDepartmentName) != null;
        }

        public int getDepartmentLastID()
        {
            int? max = Session.CreateCriteria(typeof(DepartmentMap))
                .SetProjection(Projections.Max("DepartmentID")).UniqueResult<int?>();
            return max ?? 0;
        }

        /// <summary>The next free department ID, above the stored ones and the last one merged from a terminal.</summary>
        public int GenerateID()
        {
            return Math.Max(getDepartmentLastID(), Counters.Get(Session, Counters.DEPARTMENT)) + 1;
        }

        public void Save(DepartmentMap pDept, string pTerminalID)
        {
            InTransaction(s =>
            {
                s.Save(pDept);
                SyncQueue.Department(s, pDept.DepartmentID, SyncQueue.NEW, SyncQueue.Terminals(s, pTerminalID));
            });
        }

        public void Update(DepartmentMap pDept, string pTerminalID)
        {
            InTransaction(s =>
            {
                Attach(s, pDept);
                SyncQueue.Department(s, pDept.DepartmentID, SyncQueue.UPDATE, SyncQueue.Terminals(s, pTerminalID));
            });
        }

        public void Delete(DepartmentMap pDept, string pTerminalID)
        {
            InTransaction(s =>
            {
                int id = pDept.DepartmentID;
                s.Delete(Attach(s, pDept));
                SyncQueue.Department(s, id, SyncQueue.DELETE, SyncQueue.Terminals(s, pTerminalID));
            });
        }

        /// <summary>Queued department rows for a terminal with status NEW, UPDATE or DELETE.</summary>
        public IList<DepartmentSyncMap> getDepartmentSync(string pStatus, string pTerminalID)
        {
            return SyncQueue.Pending<DepartmentSyncMap>(Session, pStatus, pTerminalID);
        }

        public void RemoveDepartmentSync(int pSyncID)
        {
            InTransaction(s => SyncQueue.Remove<DepartmentSyncMap>(s, pSyncID));
        }

        /// <summary>Clears the terminal's flag for this sync type once no department row of it is queued.</summary>
        public void CleanDeptSync(syncType pType, string pTerminalID)
        {
            InTransaction(s => SyncQueue.CleanIfEmpty<DepartmentSyncMap>(s, pType, pTerminalID, DateTime.MaxValue));
        }

        public void CleanDeptSync(SyncType pType, string pTerminalID)
        {
            CleanDeptSync((syncType)pType, pTerminalID);
        }

        /// <summary>Sets the department ID counter so that new IDs continue after pLastID.</summary>
        public void UpdateUID(int pLastID)
        {
            InTransaction(s => Counters.Set(s, Counters.DEPARTMENT, pLastID));
        }
    }
}
