/*
 * Creates, ends and checks admin login sessions. ValidateLogin verifies the credentials through
 * UserController and stores a session keyed by a random id. ValidateSession and ValidateLogout
 * look that session up again by both its id and the client IP.
 */
using AccessManagerCore;
using System;
using System.Security.Cryptography;
using System.Text;

namespace AccessManagerWebAPI.controller
{
    public class SessionController
    {
        private SessionDAO m_session;
        private UserController m_usrCtrl;
        public SessionController()
        {
            nHibernateSession nSession = nHibernateSession.Instance;
            m_session = new SessionDAO(nSession);
            m_usrCtrl = new UserController(nSession);
        }

        public long ValidateLogin(string userID,string password,string clientIP)
        {
            SessionMap session = new SessionMap();
            string admLevel = "";
            // A failed credential check returns 0 and stores nothing.
            if (m_usrCtrl.VerifyAdminUser(userID, password, out admLevel))
            {
                using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                {
                    byte[] buf = new byte[4];
                    rng.GetBytes(buf);
                    // Masking with 0x7FFFFFFF clears the sign bit, so the id falls between 0 and
                    // 2147483647; for example, bytes that read as -5 become 2147483643.
                    session.ID = BitConverter.ToInt32(buf, 0) & 0x7FFFFFFF;
                }
                session.Host = clientIP;
                session.UserID = userID;
                session.AdminLevel = admLevel;
                session.LastSession = DateTime.Now;
                // The timeout is in minutes, a 24-hour idle limit that ValidateSession measures
                // against LastSession.
                session.SessionTimout = SysControlDAO.SESSION_MINUTES;
                m_session.AddSession(session);
                return session.ID;
            }
            else
                return 0;
        }

        /// <summary>
        /// Logging out with an unknown id or IP does nothing.
        /// </summary>
        public void ValidateLogout(long sessionID, string clientIP)
        {
            SessionMap session = m_session.getSessionMap(sessionID,clientIP);
            if (session != null)
                m_session.DeleteSession(session);
        }

        public bool ValidateSession(long sessionID,string clientIP)
        {
            SessionMap session = m_session.getSessionMap(sessionID,clientIP);
            if (session != null)
            {
                // Expiry is strict: with a timeout of 1440 minutes, a session idle exactly 1440
                // minutes is still valid, while one idle 1440.5 minutes is deleted.
                if ((DateTime.Now - session.LastSession).TotalMinutes > session.SessionTimout)
                {
                    m_session.DeleteSession(session);
                    return false;
                }
                else
                {
                    // Each successful check moves LastSession to now, so the timeout measures idle
                    // time rather than time since login.
                    session.LastSession = DateTime.Now;
                    m_session.UpdateSession(session);
                    return true;
                }
            }
            return false;
        }
    }
}
