/*
 * Builds NHibernate queries over the access event logs and runs them, plus a few lookups of user
 * departments and terminal settings. Most searches go through Search, which turns the optional
 * filters into one criteria object aliased "l". The count, paged, manual and incremental readers
 * then add ordering, paging or an ID bound to that same object. Because the count and the page
 * query share Search, a caller can use getLogCountBySearchOption for the total and
 * getLogBySearchOption for each page, and both see the same filter. The remaining methods are
 * direct single-purpose queries on the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
using NHibernate.SqlCommand;

namespace AccessManagerCore
{
    /// <summary>
    /// The access event logs. The search options are all optional (null or empty does not filter):
    /// user ID (prefix), last name (prefix), first name (prefix), a local-time range, terminal,
    /// department ID (of the user) and event.
    /// </summary>
    public class EventLogsDAO : BaseDAO
    {
        public EventLogsDAO() : base() { }
        public EventLogsDAO(nHibernateSession pSession) : base(pSession) { }
        public EventLogsDAO(ISessionFactory pFactory) : base(pFactory) { }

        /// <summary>
        /// Every filter is added only when its argument is set, so all nulls and empties give every
        /// log. The same criteria object is returned, so callers can keep adding restrictions,
        /// orders or projections to it before listing.
        /// </summary>
        private ICriteria Search(string pUserID, string pLastName, string pFirstName, DateTime? pStart, DateTime? pEnd,
            string pTerminalSN, string pDepartment, string pEvent)
        {
            ICriteria crit = Session.CreateCriteria(typeof(EventLogsMap), "l");
            if (!string.IsNullOrEmpty(pUserID)) crit.Add(Restrictions.Like("l.UserID", pUserID, MatchMode.Start));
            // The inner join to the user is created only for a name filter, so without one, logs
            // whose user row is missing still match. "u" is created once, even when both names are
            // given.
            if (!string.IsNullOrEmpty(pLastName) || !string.IsNullOrEmpty(pFirstName))
            {
                crit.CreateAlias("l.UserMap", "u", JoinType.InnerJoin);
                if (!string.IsNullOrEmpty(pLastName)) crit.Add(Restrictions.Like("u.LastName", pLastName, MatchMode.Start));
                if (!string.IsNullOrEmpty(pFirstName)) crit.Add(Restrictions.Like("u.FirstName", pFirstName, MatchMode.Start));
            }
            // Both bounds compare LocalTimeStamps and are inclusive, so a log stamped exactly at
            // pStart or pEnd is kept.
            if (pStart.HasValue) crit.Add(Restrictions.Ge("l.LocalTimeStamps", pStart.Value));
            if (pEnd.HasValue) crit.Add(Restrictions.Le("l.LocalTimeStamps", pEnd.Value));
            if (!string.IsNullOrEmpty(pTerminalSN)) crit.Add(Restrictions.Eq("l.TerminalSN", pTerminalSN));
            if (!string.IsNullOrEmpty(pEvent)) crit.Add(Restrictions.Eq("l.EventID", pEvent));
            int dept;
            // A department that is not a whole number is ignored rather than matching nothing. For
            // "12", the subquery selects the UserIDs linked to DeptID 12 and keeps logs whose
            // UserID is among them.
            if (!string.IsNullOrEmpty(pDepartment) && int.TryParse(pDepartment, out dept))
            {
                DetachedCriteria inDept = DetachedCriteria.For<UserDeptMap>("d")
                    .CreateAlias("d.UserMap", "du")
                    .Add(Restrictions.Eq("d.DeptID", dept))
                    .SetProjection(Projections.Property("du.UserID"));
                crit.Add(Subqueries.PropertyIn("l.UserID", inDept));
            }
            return crit;
        }

        /// <summary>Orders by the log property pSortExpression ("desc" or ascending), newest local time first otherwise.</summary>
        private void Sort(ICriteria pCrit, string pSortExpression, string pSortDirection)
        {
            // Only real mapped property names of EventLogsMap are accepted as the sort key, so an
            // unknown expression falls back to the default order instead of reaching the query.
            string[] props = m_factory.GetClassMetadata(typeof(EventLogsMap)).PropertyNames;
            bool desc = pSortDirection != null && pSortDirection.ToLower() == "desc";
            // Direction is case-insensitive: "DESC" and "desc" sort descending, and any other
            // value or null sorts ascending. For example, ("UserID", "desc") orders by l.UserID
            // descending, then by l.ID descending.
            if (!string.IsNullOrEmpty(pSortExpression) && props.Contains(pSortExpression))
                pCrit.AddOrder(desc ? Order.Desc("l." + pSortExpression) : Order.Asc("l." + pSortExpression));
            else
                pCrit.AddOrder(Order.Desc("l.LocalTimeStamps"));
            // l.ID is always the last key, so rows that tie on the main key keep a fixed order
            // between calls and paging does not shift them.
            pCrit.AddOrder(Order.Desc("l.ID"));
        }

        public int getLogCountBySearchOption(string pUserID, string pLastName, string pFirstName, DateTime? pStart, DateTime? pEnd,
            string pTerminalSN, string pDepartment, string pEvent)
        {
            // The row-count projection replaces the entity result, so this returns one integer for
            // the same filters without loading any logs.
            return Search(pUserID, pLastName, pFirstName, pStart, pEnd, pTerminalSN, pDepartment, pEvent)
                .SetProjection(Projections.RowCount()).UniqueResult<int>();
        }

        /// <summary>The matching logs from row pStartIndex (0-based), at most pPageSize of them.</summary>
        public List<EventLogsMap> getLogBySearchOption(string pUserID, string pLastName, string pFirstName, DateTime? pStart, DateTime? pEnd,
            string pTerminalSN, string pDepartment, string pEvent, int pStartIndex, int pPageSize, string pSortExpression, string pSortDirection)
        {
            ICriteria crit = Search(pUserID, pLastName, pFirstName, pStart, pEnd, pTerminalSN, pDepartment, pEvent);
            Sort(crit, pSortExpression, pSortDirection);
            // A negative start index is clamped to 0. With pStartIndex 20 and pPageSize 10, rows
            // 20 to 29 of the sorted result are returned.
            crit.SetFirstResult(Math.Max(0, pStartIndex));
            // A page size of 0 or less, or int.MaxValue, sets no limit, so every row from the
            // start index on is returned.
            if (pPageSize > 0 && pPageSize < int.MaxValue) crit.SetMaxResults(pPageSize);
            return new List<EventLogsMap>(crit.List<EventLogsMap>());
        }

        /// <summary>As getLogBySearchOption without paging, for the logs of one access method (e.g. "MNL" for manual logs).</summary>
        public List<EventLogsMap> getManualLogBySearchOption(string pAccessMethod, string pUserID, string pLastName, string pFirstName,
            DateTime? pStart, DateTime? pEnd, string pTerminalSN, string pDepartment, string pEvent, string pSortExpression, string pSortDirection)
        {
            ICriteria crit = Search(pUserID, pLastName, pFirstName, pStart, pEnd, pTerminalSN, pDepartment, pEvent);
            // The access method is matched exactly and only when given, so an empty method lists
            // logs of every method.
            if (!string.IsNullOrEmpty(pAccessMethod)) crit.Add(Restrictions.Eq("l.AccessMethod", pAccessMethod));
            Sort(crit, pSortExpression, pSortDirection);
            return new List<EventLogsMap>(crit.List<EventLogsMap>());
        }

        public List<EventLogsMap> getLogwithNoSearchOption()
        {
            ICriteria crit = Session.CreateCriteria(typeof(EventLogsMap), "l");
            // Nulls give the default order: newest LocalTimeStamps first, then highest ID.
            Sort(crit, null, null);
            return new List<EventLogsMap>(crit.List<EventLogsMap>());
        }

        public int EventLogCount()
        {
            return Session.Query<EventLogsMap>().Count();
        }

        public int getlastLogID()
        {
            // The Max projection is null on an empty table, so 0 is returned when no log exists.
            int? max = Session.CreateCriteria(typeof(EventLogsMap)).SetProjection(Projections.Max("ID")).UniqueResult<int?>();
            return max ?? 0;
        }

        public IList<EventLogsMap> getLogByLogID(int pID)
        {
            return Session.Query<EventLogsMap>().Where(l => l.ID == pID).ToList();
        }

        public IList<EventLogsMap> getLogByTimestampAndTerminalSN(DateTime pTimestamp, string pTerminalSN)
        {
            return Session.Query<EventLogsMap>().Where(l => l.TimeStamps == pTimestamp && l.TerminalSN == pTerminalSN).ToList();
        }

        /// <summary>With TOP_LAST: the newest pageSize logs whose ID is above LogID, newest first.</summary>
        public IList<EventLogsMap> getEventLogs(getEventLogsCriteria pCriteria)
        {
            // Only the LogID bound filters. With LogID 100 and pageSize 5, the five highest IDs
            // above 100 come back, highest first; a pageSize of 0 or less returns all of them.
            IQueryable<EventLogsMap> q = Session.Query<EventLogsMap>().Where(l => l.ID > pCriteria.LogID).OrderByDescending(l => l.ID);
            if (pCriteria.pageSize > 0) q = q.Take(pCriteria.pageSize);
            return q.ToList();
        }

        /// <summary>The logs with an ID above pLastID matching the options, oldest first, at most pMax (all when 0).</summary>
        internal IList<EventLogsMap> LogsAfter(int pLastID, string pUserID, string pTerminalSN, DateTime? pStart, DateTime? pEnd, int pMax)
        {
            // Name, department and event filters are passed as null, so they never apply.
            // Ascending ID lets a caller pass the highest ID it received as the next pLastID and
            // read on from there.
            ICriteria crit = Search(pUserID, null, null, pStart, pEnd, pTerminalSN, null, null)
                .Add(Restrictions.Gt("l.ID", pLastID)).AddOrder(Order.Asc("l.ID"));
            if (pMax > 0) crit.SetMaxResults(pMax);
            return crit.List<EventLogsMap>();
        }

        /// <summary>True when the same event of the same user on the same terminal at the same time is stored.</summary>
        public bool IsExist(EventLogsMap pLog)
        {
            // These four fields together form the duplicate key; the local time and access method
            // take no part in it.
            return Session.Query<EventLogsMap>().Any(l => l.UserID == pLog.UserID && l.TerminalSN == pLog.TerminalSN
                && l.TimeStamps == pLog.TimeStamps && l.EventID == pLog.EventID);
        }

        public void DeleteLogsByID(int pID)
        {
            InTransaction(s =>
            {
                // An ID with no stored log is a no-op rather than an error.
                EventLogsMap log = s.Get<EventLogsMap>(pID);
                if (log != null) s.Delete(log);
            });
        }

        /// <summary>The names of the user's departments.</summary>
        public IList<string> getDepartmentNameList(string pUserID)
        {
            // The user ID is compared upper-cased on both sides, so the match ignores case; a null
            // pUserID is sent as an empty string.
            return Session.CreateQuery("select dep.DepartmentName from UserMap u join u.UserDeptMap d, DepartmentMap dep " +
                    "where d.DeptID = dep.DepartmentID and upper(u.UserID) = :uid order by dep.DepartmentName")
                .SetString("uid", (pUserID ?? "").ToUpper()).List<string>();
        }

        /// <summary>The terminal settings row of the access server at pServerIP, or null.</summary>
        public TerminalSettingsMap getAgentServerSettings(string pServerIP)
        {
            return Session.Query<TerminalSettingsMap>().FirstOrDefault(t => t.access_server_ip == pServerIP);
        }

        /// <summary>The first terminal settings row, or null.</summary>
        public TerminalSettingsMap getDefaultAgentServerSettings()
        {
            // The row with the lowest Terminal_GroupID counts as the default.
            return Session.Query<TerminalSettingsMap>().OrderBy(t => t.Terminal_GroupID).FirstOrDefault();
        }
    }
}
