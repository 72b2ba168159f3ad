using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;

namespace AccessManagerCore
{
    /// <summary>
    /// Which users are on which terminal (TerminalUserMap). The plain calls also queue the user
    /// add or delete for the terminal; the DBSync calls only record what a terminal already has.
    /// </summary>
    public class TerminalUserDAO : BaseDAO
    {
        public const string ACCESS_MANAGER = "Access";

        public TerminalUserDAO() : base() { }
        public TerminalUserDAO(nHibernateSession pSession) : base(pSession) { }
        public TerminalUserDAO(ISessionFactory pFactory) : base(pFactory) { }

        public List<TerminalUserMap> getListTerminalUser(string pTerminalID)
        {
            return Session.Query<TerminalUserMap>().Where(t => t.TerminalID == pTerminalID).OrderBy(t => t.UserID).ToList();
        }

        /// <summary>Every user of the server, as entries of the pseudo terminal "Access".</summary>
        public List<TerminalUserMap> getListAccessManagerUser()
        {
            return Session.Query<UserMap>().OrderBy(u => u.UserID).ToList()
                .Select(u => new TerminalUserMap(ACCESS_MANAGER, u.UserID, u.ID)).ToList();
        }

        public bool IsTerminalUserExist(string pUserID, string pTerminalID)
        {
            return Session.Query<TerminalUserMap>().Any(t => t.UserID == pUserID && t.TerminalID == pTerminalID);
        }

        /// <summary>Adds the assignment unless it exists; pID null takes the user's own numeric ID (-1 for an unknown user).</summary>
        private static bool Link(ISession s, string pUserID, string pTerminalID, int? pID)
        {
            if (s.Query<TerminalUserMap>().Any(t => t.UserID == pUserID && t.TerminalID == pTerminalID)) return false;
            int id = pID ?? s.Query<UserMap>().Where(u => u.UserID == pUserID).Select(u => (int?)u.ID).FirstOrDefault() ?? -1;
            s.Save(new TerminalUserMap(pTerminalID, pUserID, id));
            return true;
        }

        private static bool Unlink(ISession s, string pUserID, string pTerminalID)
        {
            IList<TerminalUserMap> rows = s.Query<TerminalUserMap>().Where(t => t.UserID == pUserID && t.TerminalID == pTerminalID).ToList();
            foreach (TerminalUserMap row in rows) s.Delete(row);
            return rows.Count > 0;
        }

        /// <summary>Puts the user on the terminal; with pSync the add is queued for the terminal.</summary>
        public void AssignTerminalUser(string pUserID, string pTerminalID, bool pSync)
        {
            InTransaction(s =>
            {
                if (Link(s, pUserID, pTerminalID, null) && pSync)
                    SyncQueue.User(s, pUserID, SyncQueue.NEW, new[] { pTerminalID });
            });
        }

        /// <summary>Takes the user off the terminal; with pSync the delete is queued for the terminal.</summary>
        public void RemoveTerminalUser(string pUserID, string pTerminalID, bool pSync)
        {
            InTransaction(s =>
            {
                if (Unlink(s, pUserID, pTerminalID) && pSync)
                    SyncQueue.User(s, pUserID, SyncQueue.DELETE, new[] { pTerminalID });
            });
        }

        public void UserAddToTerminal(string pUserID, string pTerminalID)
        {
            AssignTerminalUser(pUserID, pTerminalID, true);
        }

        public void DeleteFromTerminal(string pUserID, string pTerminalID)
        {
            RemoveTerminalUser(pUserID, pTerminalID, true);
        }

        /// <summary>Records that the terminal holds the user under pUID, without queueing anything.</summary>
        public void UserAddToTerminalDBSync(string pUserID, string pTerminalID, int pUID)
        {
            InTransaction(s => { Link(s, pUserID, pTerminalID, pUID); });
        }

        /// <summary>Forgets every user of the terminal, without queueing anything.</summary>
        public void DeleteFromTerminalByTerminalIDDBSync(string pTerminalID)
        {
            InTransaction(s =>
            {
                foreach (TerminalUserMap row in s.Query<TerminalUserMap>().Where(t => t.TerminalID == pTerminalID).ToList())
                    s.Delete(row);
            });
        }

        /// <summary>Records pUserID (a newly registered terminal passes its name) as held by the terminal.</summary>
        public void saveTerminalUserUid(string pTerminalID, string pUserID)
        {
            InTransaction(s => { Link(s, pUserID, pTerminalID, null); });
        }

        /// <summary>Sets the stored numeric ID of every user of the terminal to pUID.</summary>
        public void updateTerminalUserUid(string pTerminalID, int pUID)
        {
            InTransaction(s =>
            {
                foreach (TerminalUserMap row in s.Query<TerminalUserMap>().Where(t => t.TerminalID == pTerminalID).ToList())
                    row.ID = pUID;
            });
        }
    }
}
