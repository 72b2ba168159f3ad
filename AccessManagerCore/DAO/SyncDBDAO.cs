using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;

namespace AccessManagerCore
{
    /// <summary>The database packages (SQL text) waiting for the terminals (SyncDBMap rows).</summary>
    public class SyncDBDAO : BaseDAO
    {
        public SyncDBDAO() : base() { }
        public SyncDBDAO(nHibernateSession pSession) : base(pSession) { }
        public SyncDBDAO(ISessionFactory pFactory) : base(pFactory) { }

        /// <summary>The newest package of the terminal for this sync type, or null.</summary>
        public SyncDBMap GetSync(string pTerminalID, syncType pType)
        {
            int type = (int)pType;
            return Session.Query<SyncDBMap>().Where(m => m.TerminalID == pTerminalID && m.syncType == type)
                .OrderByDescending(m => m.ID).FirstOrDefault();
        }

        public void RemoveSyncDBSync(int pID)
        {
            InTransaction(s =>
            {
                SyncDBMap row = s.Get<SyncDBMap>(pID);
                if (row != null) s.Delete(row);
            });
        }

        /// <summary>
        /// Stores a package of pType for the terminal and flags the terminal to fetch it. With
        /// pReplace it replaces the terminal's earlier packages of that type; without, it is
        /// appended to the package of that type still waiting, if there is one.
        /// </summary>
        public void SavePackage(string pTerminalID, syncType pType, byte[] pPackage, bool pReplace)
        {
            int type = (int)pType;
            InTransaction(s =>
            {
                List<SyncDBMap> waiting = s.Query<SyncDBMap>().Where(m => m.TerminalID == pTerminalID && m.syncType == type)
                    .OrderBy(m => m.ID).ToList();
                SyncDBMap last = waiting.LastOrDefault();
                if (pReplace || last == null || last.SyncPackage == null)
                {
                    foreach (SyncDBMap row in waiting) s.Delete(row);
                    SyncDBMap map = new SyncDBMap();
                    map.TerminalID = pTerminalID;
                    map.syncType = type;
                    map.SyncPackage = pPackage;
                    s.Save(map);
                }
                else
                {
                    last.SyncPackage = last.SyncPackage.Concat(pPackage).ToArray();
                }
                SyncQueue.Flag(s, pTerminalID, pType);
            });
        }

        /// <summary>The newest registration or full sync package stored for the terminal, or null.</summary>
        public byte[] RegistrationPackage(string pTerminalID)
        {
            int reg = (int)syncType.REGISTRATION, full = (int)syncType.GETSYNCDB;
            SyncDBMap map = Session.Query<SyncDBMap>().Where(m => m.TerminalID == pTerminalID && (m.syncType == reg || m.syncType == full))
                .OrderByDescending(m => m.ID).FirstOrDefault();
            return map == null ? null : map.SyncPackage;
        }
    }
}
