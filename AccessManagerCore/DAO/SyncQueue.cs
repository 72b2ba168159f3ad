using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;

namespace AccessManagerCore
{
    /// <summary>
    /// The terminal sync queue shared by the DAO classes. A change meant for a terminal is one
    /// detail row (UserSyncMap, DepartmentSyncMap, HolidaySyncMap, TriggerSyncMap) with a status of
    /// NEW, UPDATE or DELETE, plus one TerminalSyncMap row per terminal and sync type that tells the
    /// terminal what to ask for next. Terminals are keyed by TerminalMap.TerminalID.
    /// </summary>
    internal static class SyncQueue
    {
        public const string NEW = "NEW";
        public const string UPDATE = "UPDATE";
        public const string DELETE = "DELETE";

        /// <summary>The detail status a sync type works on: NEW for the adds, UPDATE, DELETE.</summary>
        public static string StatusOf(syncType pType)
        {
            string name = pType.ToString();
            if (name.EndsWith("ADD")) return NEW;
            if (name.EndsWith("DELETE")) return DELETE;
            return UPDATE;
        }

        /// <summary>The sync type a terminal asks with for detail rows of pKind ("USER", "DEPARTMENT", ...) and pStatus.</summary>
        public static syncType TypeOf(string pKind, string pStatus)
        {
            string suffix = pStatus == NEW ? "ADD" : pStatus;
            return (syncType)Enum.Parse(typeof(syncType), pKind + suffix);
        }

        /// <summary>IDs of every registered terminal except pExcept.</summary>
        public static IList<string> Terminals(ISession s, string pExcept)
        {
            return s.CreateCriteria(typeof(TerminalMap))
                .SetProjection(Projections.Property("TerminalID"))
                .List<string>()
                .Where(t => !string.IsNullOrEmpty(t) && t != pExcept)
                .ToList();
        }

        /// <summary>Adds the terminal flag for pType unless the terminal already has it.</summary>
        public static void Flag(ISession s, string pTerminalID, syncType pType)
        {
            int count = s.CreateCriteria(typeof(TerminalSyncMap))
                .Add(Restrictions.Eq("TerminalID", pTerminalID))
                .Add(Restrictions.Eq("syncType", (int)pType))
                .SetProjection(Projections.RowCount()).UniqueResult<int>();
            if (count == 0)
            {
                TerminalSyncMap flag = new TerminalSyncMap();
                flag.TerminalID = pTerminalID;
                flag.syncType = (int)pType;
                flag.SyncTime = DateTime.UtcNow;
                s.Save(flag);
            }
        }

        /// <summary>Removes the terminal's flags of pType set at or before pUpTo.</summary>
        public static void Unflag(ISession s, string pTerminalID, syncType pType, DateTime pUpTo)
        {
            foreach (TerminalSyncMap flag in s.CreateCriteria(typeof(TerminalSyncMap))
                .Add(Restrictions.Eq("TerminalID", pTerminalID))
                .Add(Restrictions.Eq("syncType", (int)pType))
                .Add(Restrictions.Le("SyncTime", pUpTo)).List<TerminalSyncMap>())
                s.Delete(flag);
        }

        public static void Unflag(ISession s, string pTerminalID, syncType pType)
        {
            Unflag(s, pTerminalID, pType, DateTime.MaxValue);
        }

        /// <summary>Detail rows of entity T for a terminal and status, oldest first.</summary>
        public static IList<T> Pending<T>(ISession s, string pStatus, string pTerminalID)
        {
            return s.CreateCriteria(typeof(T))
                .Add(Restrictions.Eq("TerminalID", pTerminalID))
                .Add(Restrictions.Eq("Status", pStatus))
                .AddOrder(Order.Asc("ID")).List<T>();
        }

        /// <summary>
        /// After detail rows of pKind were handed out: clears the terminal flag for pType when no
        /// detail row for it is left.
        /// </summary>
        public static void CleanIfEmpty<T>(ISession s, syncType pType, string pTerminalID, DateTime pUpTo)
        {
            if (Pending<T>(s, StatusOf(pType), pTerminalID).Count == 0)
                Unflag(s, pTerminalID, pType, pUpTo);
        }

        /// <summary>Deletes the detail row of entity T with this ID, if there is one.</summary>
        public static void Remove<T>(ISession s, int pSyncID)
        {
            object row = s.Get(typeof(T), pSyncID);
            if (row != null) s.Delete(row);
        }

        /// <summary>Queues one user change for the given terminals.</summary>
        public static void User(ISession s, string pUserID, string pStatus, IEnumerable<string> pTerminals)
        {
            foreach (string term in pTerminals)
            {
                UserSyncMap row = new UserSyncMap();
                row.UserID = pUserID;
                row.TerminalID = term;
                row.Status = pStatus;
                s.Save(row);
                Flag(s, term, TypeOf("USER", pStatus));
            }
        }

        public static void Department(ISession s, int pDeptID, string pStatus, IEnumerable<string> pTerminals)
        {
            foreach (string term in pTerminals)
            {
                DepartmentSyncMap row = new DepartmentSyncMap();
                row.DepartmentID = pDeptID;
                row.TerminalID = term;
                row.Status = pStatus;
                s.Save(row);
                Flag(s, term, TypeOf("DEPARTMENT", pStatus));
            }
        }

        public static void Holiday(ISession s, int pHolidayID, string pStatus, IEnumerable<string> pTerminals)
        {
            foreach (string term in pTerminals)
            {
                HolidaySyncMap row = new HolidaySyncMap();
                row.holidayID = pHolidayID;
                row.TerminalID = term;
                row.Status = pStatus;
                s.Save(row);
                Flag(s, term, TypeOf("HOLIDAYS", pStatus));
            }
        }

        public static void Trigger(ISession s, int pTriggerID, string pStatus, string pTerminalID)
        {
            TriggerSyncMap row = new TriggerSyncMap();
            row.TriggerID = pTriggerID;
            row.TerminalID = pTerminalID;
            row.Status = pStatus;
            s.Save(row);
            Flag(s, pTerminalID, TypeOf("TRIGGERS", pStatus));
        }
    }
}
