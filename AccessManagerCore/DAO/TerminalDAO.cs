using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

namespace AccessManagerCore
{
    /// <summary>
    /// Registered terminals and their sync flags (TerminalSyncMap). A terminal asks for its oldest
    /// flag first; the flag stays until the terminal confirms the sync (UnSync) or the queued rows
    /// behind it are used up.
    /// </summary>
    public class TerminalDAO : BaseDAO
    {
        public TerminalDAO() : base() { }
        public TerminalDAO(nHibernateSession pSession) : base(pSession) { }
        public TerminalDAO(ISessionFactory pFactory) : base(pFactory) { }

        #region Terminals

        public IList<TerminalMap> getTerminals()
        {
            return Session.Query<TerminalMap>().OrderBy(t => t.TerminalName).ToList();
        }

        public int TerminalCount()
        {
            return Session.Query<TerminalMap>().Count();
        }

        public TerminalMap getTerminalByTerminalID(string pTerminalID)
        {
            return Session.Query<TerminalMap>().FirstOrDefault(t => t.TerminalID == pTerminalID);
        }

        public bool TerminalExists(string pTerminalID)
        {
            return Session.Query<TerminalMap>().Any(t => t.TerminalID == pTerminalID || t.TerminalSN == pTerminalID);
        }

        /// <summary>The Windows time zone name stored for the terminal with this serial number, or null.</summary>
        public string getTerminalTimeZone(string pTerminalSN)
        {
            TerminalMap term = Session.Query<TerminalMap>().FirstOrDefault(t => t.TerminalSN == pTerminalSN || t.TerminalID == pTerminalSN);
            return term == null ? null : term.timezone;
        }

        /// <summary>True when some terminal belongs to the terminal group (settings row) pGroupID.</summary>
        public bool IsTerminalGroupAttached(int pGroupID)
        {
            return Session.Query<TerminalMap>().Any(t => t.TerminalGroupID == pGroupID);
        }

        public void AddTerminal(TerminalMap pTerminal)
        {
            InTransaction(s => { s.Save(pTerminal); });
        }

        public void UpdateTerminal(TerminalMap pTerminal)
        {
            InTransaction(s => { Attach(s, pTerminal); });
        }

        /// <summary>Deletes the terminal with its sync flags, queued sync rows and user assignments.</summary>
        public void DeleteTerminal(TerminalMap pTerminal)
        {
            InTransaction(s =>
            {
                string id = pTerminal.TerminalID;
                foreach (object row in s.Query<TerminalSyncMap>().Where(t => t.TerminalID == id).ToList()) s.Delete(row);
                foreach (object row in s.Query<UserSyncMap>().Where(t => t.TerminalID == id).ToList()) s.Delete(row);
                foreach (object row in s.Query<DepartmentSyncMap>().Where(t => t.TerminalID == id).ToList()) s.Delete(row);
                foreach (object row in s.Query<HolidaySyncMap>().Where(t => t.TerminalID == id).ToList()) s.Delete(row);
                foreach (object row in s.Query<TriggerSyncMap>().Where(t => t.TerminalID == id).ToList()) s.Delete(row);
                foreach (object row in s.Query<TerminalUserMap>().Where(t => t.TerminalID == id).ToList()) s.Delete(row);
                s.Delete(Attach(s, pTerminal));
            });
        }

        #endregion

        #region Sync flags

        /// <summary>True when the terminal has any sync flag set.</summary>
        public bool PendingSync(string pTerminalID)
        {
            return Session.Query<TerminalSyncMap>().Any(t => t.TerminalID == pTerminalID);
        }

        /// <summary>All sync flags of the terminal, oldest first.</summary>
        public IList<TerminalSyncMap> getTerminalSyncData(string pTerminalID)
        {
            return Session.Query<TerminalSyncMap>().Where(t => t.TerminalID == pTerminalID)
                .OrderBy(t => t.SyncTime).ThenBy(t => t.ID).ToList();
        }

        /// <summary>The terminal's oldest sync flag, or null.</summary>
        public TerminalSyncMap getSyncData(string pTerminalID)
        {
            return getTerminalSyncData(pTerminalID).FirstOrDefault();
        }

        /// <summary>The terminal's oldest flag of the sync type named pSyncType (a syncType name), or null.</summary>
        public TerminalSyncMap getSyncData(string pTerminalID, string pSyncType)
        {
            int type = (int)(syncType)Enum.Parse(typeof(syncType), pSyncType, true);
            return getTerminalSyncData(pTerminalID).FirstOrDefault(t => t.syncType == type);
        }

        public void deleteSyncData(TerminalSyncMap pSync)
        {
            InTransaction(s =>
            {
                object row = s.Get<TerminalSyncMap>(pSync.ID);
                if (row != null) s.Delete(row);
            });
        }

        /// <summary>
        /// The terminal's oldest sync flag with the queued rows behind it: for user, department,
        /// holiday and trigger syncs the IDs of the queued rows and of the records they name.
        /// Null when nothing is pending.
        /// </summary>
        public SyncInfoObj getSyncInfoObj(string pTerminalID)
        {
            TerminalSyncMap flag = getSyncData(pTerminalID);
            if (flag == null) return null;
            SyncInfoObj info = new SyncInfoObj();
            info.syncType = (syncType)flag.syncType;
            string kind = info.syncType.ToString();
            string status = SyncQueue.StatusOf(info.syncType);
            if (kind.StartsWith("USER") && kind != "USERSYNC" && kind != "USERMSGUPDATE")
            {
                foreach (UserSyncMap row in SyncQueue.Pending<UserSyncMap>(Session, status, pTerminalID))
                {
                    info.syncItemIDList.Add(row.ID);
                    UserMap user = Session.Query<UserMap>().FirstOrDefault(u => u.UserID == row.UserID);
                    info.syncDataIDList.Add(user == null ? 0 : user.ID);
                }
            }
            else if (kind.StartsWith("DEPARTMENT") && kind != "DEPARTMENTSYNC")
            {
                foreach (DepartmentSyncMap row in SyncQueue.Pending<DepartmentSyncMap>(Session, status, pTerminalID))
                {
                    info.syncItemIDList.Add(row.ID);
                    info.syncDataIDList.Add(row.DepartmentID);
                }
            }
            else if (kind.StartsWith("HOLIDAYS"))
            {
                foreach (HolidaySyncMap row in SyncQueue.Pending<HolidaySyncMap>(Session, status, pTerminalID))
                {
                    info.syncItemIDList.Add(row.ID);
                    info.syncDataIDList.Add(row.holidayID);
                }
            }
            else if (kind == "TRIGGERSADD" || kind == "TRIGGERSUPDATE")
            {
                foreach (TriggerSyncMap row in SyncQueue.Pending<TriggerSyncMap>(Session, status, pTerminalID))
                {
                    info.syncItemIDList.Add(row.ID);
                    info.syncDataIDList.Add(row.TriggerID);
                }
            }
            return info;
        }

        /// <summary>
        /// The terminal acknowledged the queued rows pIDList of sync type pType: they are deleted,
        /// and the terminal's flag goes when none of its rows is left.
        /// </summary>
        public void removeSync(int[] pIDList, syncType pType)
        {
            string kind = pType.ToString();
            InTransaction(s =>
            {
                HashSet<string> terms = new HashSet<string>();
                foreach (int id in pIDList ?? new int[0])
                {
                    if (kind.StartsWith("USER")) terms.Add(Take<UserSyncMap>(s, id, r => r.TerminalID));
                    else if (kind.StartsWith("DEPARTMENT")) terms.Add(Take<DepartmentSyncMap>(s, id, r => r.TerminalID));
                    else if (kind.StartsWith("HOLIDAYS")) terms.Add(Take<HolidaySyncMap>(s, id, r => r.TerminalID));
                    else if (kind.StartsWith("TRIGGERS")) terms.Add(Take<TriggerSyncMap>(s, id, r => r.TerminalID));
                }
                s.Flush();
                foreach (string term in terms.Where(t => t != null))
                {
                    bool left;
                    string status = SyncQueue.StatusOf(pType);
                    if (kind.StartsWith("USER")) left = SyncQueue.Pending<UserSyncMap>(s, status, term).Count > 0;
                    else if (kind.StartsWith("DEPARTMENT")) left = SyncQueue.Pending<DepartmentSyncMap>(s, status, term).Count > 0;
                    else if (kind.StartsWith("HOLIDAYS")) left = SyncQueue.Pending<HolidaySyncMap>(s, status, term).Count > 0;
                    else left = SyncQueue.Pending<TriggerSyncMap>(s, status, term).Count > 0;
                    if (!left) SyncQueue.Unflag(s, term, pType);
                }
            });
        }

        /// <summary>Deletes queued row pID of entity T and returns its terminal (null if it was gone).</summary>
        private static string Take<T>(ISession s, int pID, Func<T, string> pTerminal) where T : class
        {
            T row = s.Get<T>(pID);
            if (row == null) return null;
            s.Delete(row);
            return pTerminal(row);
        }

        /// <summary>The terminal finished a sync of pType: its flags of that type are removed.</summary>
        public void UnSync(string pTerminalID, syncType pType)
        {
            InTransaction(s => SyncQueue.Unflag(s, pTerminalID, pType));
        }

        /// <summary>As UnSync(terminal, type), for the flags set up to pTime only.</summary>
        public void UnSync(string pTerminalID, syncType pType, DateTime pTime)
        {
            InTransaction(s => SyncQueue.Unflag(s, pTerminalID, pType, pTime.ToUniversalTime()));
        }

        public void UnSync(string pTerminalID, SyncType pType, DateTime pTime)
        {
            UnSync(pTerminalID, (syncType)pType, pTime);
        }

        /// <summary>After users were merged from a master terminal: every terminal has to fetch the full sync package.</summary>
        public void SyncMergeRegistrationPackage()
        {
            InTransaction(s =>
            {
                foreach (string term in SyncQueue.Terminals(s, null)) SyncQueue.Flag(s, term, syncType.GETSYNCDB);
            });
        }

        #endregion

        #region Record ID counters

        /// <summary>A new server with its first (master) terminal: the record ID counters start again at 0.</summary>
        public void ResetAllRIDCounters()
        {
            InTransaction(s => { Counters.Set(s, Counters.USER, 0); Counters.Set(s, Counters.DEPARTMENT, 0); });
        }

        /// <summary>The master terminal's last record ID: new user IDs continue after it.</summary>
        public void InitRID(int pLastID)
        {
            InTransaction(s => Counters.Set(s, Counters.USER, pLastID));
        }

        /// <summary>As InitRID, but when merging a terminal into an existing server the counter never goes back.</summary>
        public void InitRIDMerging(int pLastID)
        {
            InTransaction(s => Counters.Set(s, Counters.USER, Math.Max(pLastID, Counters.Get(s, Counters.USER))));
        }

        #endregion
    }
}
