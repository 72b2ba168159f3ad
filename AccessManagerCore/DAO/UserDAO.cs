using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

namespace AccessManagerCore
{
    /// <summary>The fingerprint readers; each stores its templates under one FP_Type ("FAM" or "FLI").</summary>
    public enum TERMINAL_FPTYPE
    {
        NONE,
        SMALL_AM,
        MORPHO,
        AFinger_FAM01,
        SecuGen_FLI
    }

    /// <summary>
    /// Users with their departments, groups, fingerprints and SMS/e-mail settings. With auto sync
    /// on, every change is queued for every terminal; without it, for the terminals the user is
    /// assigned to (TerminalUserMap).
    /// </summary>
    public class UserDAO : BaseDAO
    {
        public UserDAO() : base() { }
        public UserDAO(nHibernateSession pSession) : base(pSession) { }
        public UserDAO(ISessionFactory pFactory) : base(pFactory) { }

        #region Queries

        public UserMap getUser(string pUserID)
        {
            if (pUserID == null) return null;
            return Session.CreateCriteria(typeof(UserMap))
                .Add(Restrictions.Eq("UserID", pUserID).IgnoreCase())
                .SetMaxResults(1).UniqueResult<UserMap>();
        }

        public UserMap getUser(int pID)
        {
            return Session.Get<UserMap>(pID);
        }

        public IList<UserMap> RetrieveAll()
        {
            return RetrieveAll<UserMap>(SessionAction.GetSessionFactory);
        }

        /// <summary>The next free user ID: above every stored user and above the last record ID a master terminal reported.</summary>
        public int GenerateID()
        {
            int? max = Session.CreateCriteria(typeof(UserMap))
                .SetProjection(Projections.Max("ID")).UniqueResult<int?>();
            return Math.Max(max ?? 0, Counters.Get(Session, Counters.USER)) + 1;
        }

        public int UserCount()
        {
            return Session.Query<UserMap>().Count();
        }

        public int UserCountByDept(int pDeptID)
        {
            return Session.Query<UserMap>().Count(u => u.UserDeptMap.Any(d => d.DeptID == pDeptID));
        }

        /// <summary>Applies the filters of pCriteria (see UsersCriteria) to a user query.</summary>
        private IQueryable<UserMap> Filter(UsersCriteria pCriteria)
        {
            IQueryable<UserMap> q = Session.Query<UserMap>();
            if (pCriteria == null) return q;
            if (!string.IsNullOrEmpty(pCriteria.userIDField))
            {
                string id = pCriteria.userIDField.ToUpper();
                q = q.Where(u => u.UserID.ToUpper() == id);
            }
            if (!string.IsNullOrEmpty(pCriteria.partialUserIDField))
            {
                string id = pCriteria.partialUserIDField.ToUpper();
                q = q.Where(u => u.UserID.ToUpper().StartsWith(id));
            }
            if (!string.IsNullOrEmpty(pCriteria.firstNameField))
                q = q.Where(u => u.FirstName.StartsWith(pCriteria.firstNameField));
            if (!string.IsNullOrEmpty(pCriteria.lastNameField))
                q = q.Where(u => u.LastName.StartsWith(pCriteria.lastNameField));
            if (!string.IsNullOrEmpty(pCriteria.otherNameField))
                q = q.Where(u => u.OtherName.StartsWith(pCriteria.otherNameField));
            if (pCriteria.departmentIDField > 0)
            {
                int dept = pCriteria.departmentIDField.Value;
                q = q.Where(u => u.UserDeptMap.Any(d => d.DeptID == dept));
            }
            if (pCriteria.groupIDField > 0)
            {
                int grp = pCriteria.groupIDField.Value;
                q = q.Where(u => u.UserGroupMap.Any(g => g.GroupID == grp));
            }
            if (pCriteria.shiftIDField > 0)
            {
                int shift = pCriteria.shiftIDField.Value;
                q = q.Where(u => Session.Query<EmployeeShiftUsersMap>().Any(s => s.ShiftID == shift && s.User_ID == u.UserID));
            }
            return q;
        }

        /// <summary>The users matching pCriteria, ordered by UserID, one page when pageSize is positive.</summary>
        public IList<UserMap> getUsersWithCriteria(UsersCriteria pCriteria)
        {
            IQueryable<UserMap> q = Filter(pCriteria).OrderBy(u => u.UserID);
            if (pCriteria != null && pCriteria.pageSize > 0)
                q = q.Skip(Math.Max(0, pCriteria.pageIndex) * pCriteria.pageSize).Take(pCriteria.pageSize);
            return q.ToList();
        }

        public IList<UserMap> GetUsersWithPaging(UsersCriteria pCriteria)
        {
            return getUsersWithCriteria(pCriteria);
        }

        public int GetUserCountWithCriteria(UsersCriteria pCriteria)
        {
            return Filter(pCriteria).Count();
        }

        /// <summary>
        /// Rows of { user, department link, group link } for the search options; a user appears
        /// once per matching department/group pair. Null or empty options do not filter.
        /// </summary>
        private IQuery SearchQuery(bool pCount, string pFirstName, string pLastName, string pUserID, int? pDepartmentID, int? pGroupID)
        {
            string hql = (pCount ? "select count(distinct u.ID)" : "select u, d, g") +
                " from UserMap u left join u.UserDeptMap d left join u.UserGroupMap g where 1 = 1";
            if (!string.IsNullOrEmpty(pFirstName)) hql += " and u.FirstName like :first";
            if (!string.IsNullOrEmpty(pLastName)) hql += " and u.LastName like :last";
            if (!string.IsNullOrEmpty(pUserID)) hql += " and upper(u.UserID) like :uid";
            if (pDepartmentID.HasValue && pDepartmentID.Value >= 0) hql += " and d.DeptID = :dept";
            if (pGroupID.HasValue && pGroupID.Value >= 0) hql += " and g.GroupID = :grp";
            if (!pCount) hql += " order by u.UserID";
            IQuery q = Session.CreateQuery(hql);
            if (!string.IsNullOrEmpty(pFirstName)) q.SetString("first", pFirstName + "%");
            if (!string.IsNullOrEmpty(pLastName)) q.SetString("last", pLastName + "%");
            if (!string.IsNullOrEmpty(pUserID)) q.SetString("uid", pUserID.ToUpper() + "%");
            if (pDepartmentID.HasValue && pDepartmentID.Value >= 0) q.SetInt32("dept", pDepartmentID.Value);
            if (pGroupID.HasValue && pGroupID.Value >= 0) q.SetInt32("grp", pGroupID.Value);
            return q;
        }

        public IList<object> getUsersBySearchOption(string pFirstName, string pLastName, string pUserID, int? pDepartmentID, int? pGroupID)
        {
            return SearchQuery(false, pFirstName, pLastName, pUserID, pDepartmentID, pGroupID).List<object>();
        }

        /// <summary>The search rows from pStartRow (0-based), at most pPageSize of them.</summary>
        public IList<object> GetUserswithPaging(int pStartRow, int pPageSize, string pFirstName, string pLastName, string pUserID, int? pDepartmentID, int? pGroupID)
        {
            return SearchQuery(false, pFirstName, pLastName, pUserID, pDepartmentID, pGroupID)
                .SetFirstResult(Math.Max(0, pStartRow)).SetMaxResults(pPageSize).List<object>();
        }

        /// <summary>Number of distinct users matching the search options.</summary>
        public int UserPagingCount(string pFirstName, string pLastName, string pUserID, int? pDepartmentID, int? pGroupID)
        {
            return Convert.ToInt32(SearchQuery(true, pFirstName, pLastName, pUserID, pDepartmentID, pGroupID).UniqueResult());
        }

        /// <summary>Rows of { user, department link } for the users of one department.</summary>
        public IList<object> getUsersByDeptID(int pDeptID)
        {
            return Session.CreateQuery("select u, d from UserMap u join u.UserDeptMap d where d.DeptID = :dept order by u.UserID")
                .SetInt32("dept", pDeptID).List<object>();
        }

        public bool ValidateDeptExist(string pUserID, int pDeptID)
        {
            UserMap user = getUser(pUserID);
            return user != null && user.UserDeptMap.Any(d => d.DeptID == pDeptID);
        }

        public bool ValidateGroupExist(string pUserID, int pGroupID)
        {
            UserMap user = getUser(pUserID);
            return user != null && user.UserGroupMap.Any(g => g.GroupID == pGroupID);
        }

        /// <summary>True when a user other than pUserID already holds card pCardSN.</summary>
        public bool UserCardExists(string pUserID, string pCardSN)
        {
            if (string.IsNullOrEmpty(pCardSN)) return false;
            return Session.Query<UserMap>().Any(u => u.CardSN == pCardSN && u.UserID != pUserID);
        }

        public IList<UserFPMap> getUserFP(string pUserID, TERMINAL_FPTYPE pType)
        {
            return Session.CreateCriteria(typeof(UserFPMap))
                .Add(Restrictions.Eq("UserID", pUserID).IgnoreCase())
                .Add(Restrictions.Eq("FP_Type", FPTypeName(pType)))
                .List<UserFPMap>();
        }

        /// <summary>The FP_Type stored for a reader: "FAM" for the small AM readers, "FLI" for the others.</summary>
        private static string FPTypeName(TERMINAL_FPTYPE pType)
        {
            return (pType == TERMINAL_FPTYPE.SMALL_AM || pType == TERMINAL_FPTYPE.AFinger_FAM01) ? "FAM" : "FLI";
        }

        public UserSMS_EmailMap getsmsemailUser(string pUserID)
        {
            return Session.CreateCriteria(typeof(UserSMS_EmailMap))
                .Add(Restrictions.Eq("UserID", pUserID).IgnoreCase())
                .SetMaxResults(1).UniqueResult<UserSMS_EmailMap>();
        }

        public UserSMS_EmailMap getUser_SMS_EMail(string pUserID)
        {
            return getsmsemailUser(pUserID);
        }

        #endregion

        #region Sync targets

        /// <summary>The terminals a change of pUserID goes to: all, or those the user is assigned to.</summary>
        private IList<string> TargetTerminals(ISession s, string pUserID, bool pAutoSync)
        {
            if (pAutoSync) return SyncQueue.Terminals(s, null);
            return s.Query<TerminalUserMap>().Where(t => t.UserID == pUserID).Select(t => t.TerminalID)
                .ToList().Where(t => !string.IsNullOrEmpty(t)).Distinct().ToList();
        }

        #endregion

        #region Terminal sync queue

        /// <summary>Queued user rows for a terminal with status NEW, UPDATE or DELETE, oldest first.</summary>
        public IList<UserSyncMap> getUserSync(string pStatus, string pTerminalID)
        {
            return SyncQueue.Pending<UserSyncMap>(Session, pStatus, pTerminalID);
        }

        public void RemoveUserSync(int pSyncID)
        {
            InTransaction(s => SyncQueue.Remove<UserSyncMap>(s, pSyncID));
        }

        /// <summary>Clears the terminal's flag for this user sync type (USERADD, USERUPDATE, USERDELETE) once no row of it is queued.</summary>
        public void CleanUserSync(syncType pType, string pTerminalID)
        {
            InTransaction(s => SyncQueue.CleanIfEmpty<UserSyncMap>(s, pType, pTerminalID, DateTime.MaxValue));
        }

        /// <summary>Queues the users as changes of pStatus (NEW, UPDATE or DELETE) for one terminal.</summary>
        public void QueueUserSync(IEnumerable<string> pUserIDs, string pStatus, string pTerminalID)
        {
            InTransaction(s =>
            {
                foreach (string uid in pUserIDs) SyncQueue.User(s, uid, pStatus, new[] { pTerminalID });
            });
        }

        #endregion

        #region Writes

        /// <summary>Saves a new user; with auto sync it is queued as an add for every terminal.</summary>
        public void Save(UserMap pUser, bool pAutoSync)
        {
            InTransaction(s =>
            {
                s.Save(pUser);
                if (pAutoSync) SyncQueue.User(s, pUser.UserID, SyncQueue.NEW, SyncQueue.Terminals(s, null));
            });
        }

        /// <summary>
        /// Saves a user that terminal pTerminalID added: the terminal is recorded as holding it
        /// under the user's ID, and the add is queued for the other target terminals.
        /// </summary>
        public void Save(UserMap pUser, string pTerminalID, bool pAutoSync)
        {
            InTransaction(s =>
            {
                s.Save(pUser);
                if (!string.IsNullOrEmpty(pTerminalID)) s.Save(new TerminalUserMap(pTerminalID, pUser.UserID, pUser.ID));
                SyncQueue.User(s, pUser.UserID, SyncQueue.NEW,
                    TargetTerminals(s, pUser.UserID, pAutoSync).Where(t => t != pTerminalID).ToList());
            });
        }

        /// <summary>Writes the user and queues it as an update for its terminals.</summary>
        public void Update(UserMap pUser, bool pAutoSync)
        {
            Update(pUser, "", pAutoSync);
        }

        /// <summary>As Update(user, autoSync), but the terminal pTerminalID (the sender of the change) is left out.</summary>
        public void Update(UserMap pUser, string pTerminalID, bool pAutoSync)
        {
            InTransaction(s =>
            {
                Attach(s, pUser);
                SyncQueue.User(s, pUser.UserID, SyncQueue.UPDATE,
                    TargetTerminals(s, pUser.UserID, pAutoSync).Where(t => t != pTerminalID));
            });
        }

        /// <summary>Writes a bulk-edited user and queues the update for every terminal that has the user.</summary>
        public void UpdateDBSyncUser(UserMap pUser)
        {
            InTransaction(s =>
            {
                Attach(s, pUser);
                List<string> terms = s.Query<TerminalUserMap>().Where(t => t.UserID == pUser.UserID)
                    .Select(t => t.TerminalID).ToList();
                if (terms.Count == 0) terms = SyncQueue.Terminals(s, null).ToList();
                SyncQueue.User(s, pUser.UserID, SyncQueue.UPDATE, terms.Distinct());
            });
        }

        /// <summary>
        /// Deletes the user with its fingerprints and terminal assignments, and queues the delete
        /// for every terminal that has it (all terminals when it is assigned to none).
        /// </summary>
        public void DeleteByUserID(string pUserID)
        {
            InTransaction(s =>
            {
                UserMap user = s.CreateCriteria(typeof(UserMap)).Add(Restrictions.Eq("UserID", pUserID).IgnoreCase())
                    .SetMaxResults(1).UniqueResult<UserMap>();
                if (user == null) return;
                IList<TerminalUserMap> links = s.Query<TerminalUserMap>().Where(t => t.UserID == user.UserID).ToList();
                IEnumerable<string> terms = links.Count > 0
                    ? links.Select(t => t.TerminalID).Distinct() : SyncQueue.Terminals(s, null);
                SyncQueue.User(s, user.UserID, SyncQueue.DELETE, terms.ToList());
                foreach (TerminalUserMap link in links) s.Delete(link);
                foreach (UserFPMap fp in s.Query<UserFPMap>().Where(f => f.UserID == user.UserID).ToList()) s.Delete(fp);
                s.Delete(user);
            });
        }

        public void deleteUserSMSEmailByUserID(string pUserID)
        {
            InTransaction(s =>
            {
                foreach (UserSMS_EmailMap row in s.CreateCriteria(typeof(UserSMS_EmailMap))
                    .Add(Restrictions.Eq("UserID", pUserID).IgnoreCase()).List<UserSMS_EmailMap>())
                    s.Delete(row);
            });
        }

        /// <summary>Inserts or replaces the user's SMS/e-mail row (one per user).</summary>
        public void SaveOrUpdateUserSMSEmail(UserSMS_EmailMap pMap)
        {
            InTransaction(s =>
            {
                UserSMS_EmailMap old = s.CreateCriteria(typeof(UserSMS_EmailMap))
                    .Add(Restrictions.Eq("UserID", pMap.UserID)).SetMaxResults(1).UniqueResult<UserSMS_EmailMap>();
                if (old != null) pMap.ID = old.ID;
                s.Merge(pMap);
            });
        }

        /// <summary>Saves a fingerprint template; a map with an existing ID replaces that row.</summary>
        public void SaveOrUpdateUserFP(UserFPMap pMap)
        {
            InTransaction(s => { s.Merge(pMap); });
        }

        /// <summary>
        /// Manual sync mode: assigns the user to pTerminalID (no-op for an empty ID or an existing
        /// assignment) and queues the user as an add for that terminal.
        /// </summary>
        public void SaveDeptTerminalUser(UserMap pUser, string pTerminalID)
        {
            if (string.IsNullOrEmpty(pTerminalID)) return;
            InTransaction(s =>
            {
                bool exists = s.Query<TerminalUserMap>().Any(t => t.UserID == pUser.UserID && t.TerminalID == pTerminalID);
                if (exists) return;
                TerminalUserMap link = new TerminalUserMap();
                link.UserID = pUser.UserID;
                link.TerminalID = pTerminalID;
                s.Save(link);
                SyncQueue.User(s, pUser.UserID, SyncQueue.NEW, new[] { pTerminalID });
            });
        }

        /// <summary>Removes the user's assignment to pTerminalID and queues the delete for that terminal.</summary>
        public void DeleteDeptTerminalUser(string pUserID, string pTerminalID)
        {
            InTransaction(s =>
            {
                IList<TerminalUserMap> links = s.Query<TerminalUserMap>()
                    .Where(t => t.UserID == pUserID && t.TerminalID == pTerminalID).ToList();
                if (links.Count == 0) return;
                foreach (TerminalUserMap link in links) s.Delete(link);
                SyncQueue.User(s, pUserID, SyncQueue.DELETE, new[] { pTerminalID });
            });
        }

        /// <summary>After a master terminal's users were merged in: queues every user as an add for every terminal.</summary>
        public void SyncMergeUser_ADD_ToTerminals()
        {
            InTransaction(s =>
            {
                IList<string> terms = SyncQueue.Terminals(s, null);
                foreach (string uid in s.Query<UserMap>().Select(u => u.UserID).ToList())
                    SyncQueue.User(s, uid, SyncQueue.NEW, terms);
            });
        }

        /// <summary>
        /// Manual sync mode after a merge from pTerminalID: assigns every user to the terminals of
        /// its departments (TerminalDept) and queues the adds; pTerminalID already has the users.
        /// </summary>
        public void SyncMergeUser_ADD_ToDeptTerminals(string pTerminalID)
        {
            InTransaction(s =>
            {
                IList<TerminalDept> termDepts = s.Query<TerminalDept>().ToList();
                foreach (UserMap user in s.Query<UserMap>().ToList())
                {
                    HashSet<int> depts = new HashSet<int>(user.UserDeptMap.Select(d => d.DeptID));
                    List<string> terms = termDepts.Where(td => td.DepartmentMap != null && depts.Contains(td.DepartmentMap.DepartmentID))
                        .Select(td => td.TerminalID).Where(t => !string.IsNullOrEmpty(t)).Distinct().ToList();
                    List<string> queued = new List<string>();
                    foreach (string term in terms)
                    {
                        if (!s.Query<TerminalUserMap>().Any(t => t.UserID == user.UserID && t.TerminalID == term))
                        {
                            TerminalUserMap link = new TerminalUserMap();
                            link.UserID = user.UserID;
                            link.TerminalID = term;
                            s.Save(link);
                        }
                        if (term != pTerminalID) queued.Add(term);
                    }
                    SyncQueue.User(s, user.UserID, SyncQueue.NEW, queued);
                }
            });
        }

        #endregion
    }
}
