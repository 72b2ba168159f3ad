/*
 * Reads and writes the TerminalDept links between terminals and departments through the session
 * that BaseDAO provides. Reads go straight to the session. The two writes catch any exception, log
 * it under their own method name and return false instead of throwing, so callers must check the
 * returned flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;

namespace AccessManagerCore
{
    /// <summary>Which terminals serve which departments (TerminalDept rows).</summary>
    public class TerminalDeptDAO : BaseDAO
    {
        public TerminalDeptDAO() : base() { }
        public TerminalDeptDAO(nHibernateSession pSession) : base(pSession) { }
        public TerminalDeptDAO(ISessionFactory pFactory) : base(pFactory) { }

        public List<TerminalDept> GetAllTerminalDept()
        {
            // Sorted by terminal ID, so the rows of one terminal come out together.
            return Session.Query<TerminalDept>().OrderBy(t => t.TerminalID).ToList();
        }

        public List<TerminalDept> GetTerminalDeptsByDeptID(int pDeptID)
        {
            // Filters through the DepartmentMap association by its DepartmentID and applies no
            // ordering.
            return Session.Query<TerminalDept>().Where(t => t.DepartmentMap.DepartmentID == pDeptID).ToList();
        }

        public TerminalDept GetTerminalDeptByID(int pTerminalDeptID)
        {
            // Looks up by primary key; Session.Get returns null when no row has that ID.
            return Session.Get<TerminalDept>(pTerminalDeptID);
        }

        /// <summary>Adds the link; false when it could not be saved.</summary>
        public bool InsertTerminalDept(TerminalDept pTerminalDept)
        {
            try
            {
                // An exception raised while the save runs lands in the catch below, so the caller
                // gets false.
                InTransaction(s => { s.Save(pTerminalDept); });
                return true;
            }
            catch (Exception ex)
            {
                LogMe.DaoLog.Error("InsertTerminalDept", ex);
                return false;
            }
        }

        /// <summary>Removes the link; false when it could not be deleted.</summary>
        public bool DeleteTerminalDept(TerminalDept pTerminalDept)
        {
            try
            {
                // Uses BaseDAO's Delete; any exception it raises is logged and turned into false.
                Delete(pTerminalDept);
                return true;
            }
            catch (Exception ex)
            {
                LogMe.DaoLog.Error("DeleteTerminalDept", ex);
                return false;
            }
        }
    }
}
