/*
 * Saves, updates, deletes and looks up web API login sessions, each save or update in its own
 * InTransaction callback.
 */
using System;
using System.Linq;
using NHibernate;
using NHibernate.Linq;

namespace AccessManagerCore
{
    /// <summary>The login sessions of the web API (SessionMap rows).</summary>
    public class SessionDAO : BaseDAO
    {
        public SessionDAO() : base() { }
        public SessionDAO(nHibernateSession pSession) : base(pSession) { }
        public SessionDAO(ISessionFactory pFactory) : base(pFactory) { }

        public void AddSession(SessionMap pSession)
        {
            InTransaction(s => { s.Save(pSession); });
        }

        public void UpdateSession(SessionMap pSession)
        {
            InTransaction(s => { Attach(s, pSession); });
        }

        public void DeleteSession(SessionMap pSession)
        {
            Delete(pSession);
        }

        /// <summary>The session with this ID opened from pHost, or null.</summary>
        public SessionMap getSessionMap(long pSessionID, string pHost)
        {
            // Both the ID and the host must match, so a known ID asked for from another host gives
            // null.
            return Session.Query<SessionMap>().FirstOrDefault(m => m.ID == pSessionID && m.Host == pHost);
        }
    }
}
