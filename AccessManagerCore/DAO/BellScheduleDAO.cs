using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;

namespace AccessManagerCore
{
    /// <summary>
    /// The bell rings of each terminal, one per terminal, day and minute. A change flags the
    /// terminal to fetch its sync database again (GETSYNCDB).
    /// </summary>
    public class BellScheduleDAO : BaseDAO
    {
        public BellScheduleDAO() : base() { }
        public BellScheduleDAO(nHibernateSession pSession) : base(pSession) { }
        public BellScheduleDAO(ISessionFactory pFactory) : base(pFactory) { }

        /// <summary>The terminal's bell rings by day and time.</summary>
        public IList<BellScheduleMap> RetrieveExistingSchdbyTerminal(string pTerminalID)
        {
            return Session.Query<BellScheduleMap>().Where(b => b.TerminalID == pTerminalID)
                .OrderBy(b => b.Day).ThenBy(b => b.Time).ToList();
        }

        public IList<BellScheduleMap> RetrieveAllbyTerminal(string pTerminalID)
        {
            return RetrieveExistingSchdbyTerminal(pTerminalID);
        }

        private static BellScheduleMap Find(ISession s, BellScheduleMap pKey)
        {
            return s.Query<BellScheduleMap>().FirstOrDefault(b => b.TerminalID == pKey.TerminalID && b.Day == pKey.Day && b.Time == pKey.Time);
        }

        /// <summary>Adds the ring, or changes the one the terminal already has at that day and minute.</summary>
        public void SaveOrUpdate(BellScheduleMap pBell, string pTerminalID)
        {
            InTransaction(s =>
            {
                BellScheduleMap stored = Find(s, pBell);
                if (stored == null)
                {
                    s.Save(pBell);
                }
                else
                {
                    stored.Duration = pBell.Duration;
                    stored.Bell = pBell.Bell;
                    stored.Buzzer = pBell.Buzzer;
                }
                SyncQueue.Flag(s, pTerminalID, syncType.GETSYNCDB);
            });
        }

        public void API_SaveOrUpdate(BellScheduleMap pBell)
        {
            SaveOrUpdate(pBell, pBell.TerminalID);
        }

        public void Delete(int pBellSchedID, string pTerminalID)
        {
            InTransaction(s =>
            {
                BellScheduleMap stored = s.Get<BellScheduleMap>(pBellSchedID);
                if (stored == null) return;
                s.Delete(stored);
                SyncQueue.Flag(s, pTerminalID, syncType.GETSYNCDB);
            });
        }

        /// <summary>Deletes the ring with pBell's ID, or without an ID the one at its terminal, day and minute.</summary>
        public void Delete(BellScheduleMap pBell, string pTerminalID)
        {
            InTransaction(s =>
            {
                BellScheduleMap stored = pBell.BellSchedID > 0 ? s.Get<BellScheduleMap>(pBell.BellSchedID) : Find(s, pBell);
                if (stored == null) return;
                s.Delete(stored);
                SyncQueue.Flag(s, pTerminalID, syncType.GETSYNCDB);
            });
        }

        public void API_Delete(BellScheduleMap pBell)
        {
            Delete(pBell, pBell.TerminalID);
        }
    }
}
