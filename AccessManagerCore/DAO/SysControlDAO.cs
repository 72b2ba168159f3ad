using System;
using System.Linq;
using System.Security.Cryptography;
using AMS.API;
using NHibernate;
using NHibernate.Linq;

namespace AccessManagerCore
{
    public enum LOGIN_RESPONSE
    {
        SUCCESS,
        INVALID_LOGINID,
        LOGINID_NOTFOUND
    }

    /// <summary>The outcome of an operator login check.</summary>
    public class AMS_Account
    {
        public LOGIN_RESPONSE LoginStatus;
    }

    /// <summary>
    /// Operator logins and API sessions. Operators are users with admin level SUPERADMIN; a session
    /// lasts SESSION_MINUTES after its last successful check.
    /// </summary>
    public class SysControlDAO : BaseDAO
    {
        public const string OPERATOR_LEVEL = "SUPERADMIN";
        public const int SESSION_MINUTES = 1440;

        public SysControlDAO() : base() { }
        public SysControlDAO(nHibernateSession pSession) : base(pSession) { }
        public SysControlDAO(ISessionFactory pFactory) : base(pFactory) { }

        /// <summary>Checks an operator's ID and password.</summary>
        public AMS_Account ValidateAccountLogin(string pLoginID, string pPassword)
        {
            AMS_Account acc = new AMS_Account();
            string id = (pLoginID ?? "").ToUpper();
            UserMap user = Session.Query<UserMap>().FirstOrDefault(u => u.UserID.ToUpper() == id && u.AdminLevel == OPERATOR_LEVEL);
            if (user == null)
                acc.LoginStatus = LOGIN_RESPONSE.LOGINID_NOTFOUND;
            else if (user.Password != pPassword)
                acc.LoginStatus = LOGIN_RESPONSE.INVALID_LOGINID;
            else
                acc.LoginStatus = LOGIN_RESPONSE.SUCCESS;
            return acc;
        }

        /// <summary>
        /// Logs an operator in from pClientIP: on success the response Message holds the new
        /// session ID, otherwise the status is ERROR and Message says why.
        /// </summary>
        public SvcRepsonse AuthenticateSession(string pUserID, string pPassword, string pClientIP)
        {
            SvcRepsonse response = new SvcRepsonse();
            AMS_Account acc = ValidateAccountLogin(pUserID, pPassword);
            if (acc.LoginStatus != LOGIN_RESPONSE.SUCCESS)
            {
                response.ResponseStatus = SVC_RESPONSE_STATUS.ERROR;
                response.Message = acc.LoginStatus == LOGIN_RESPONSE.LOGINID_NOTFOUND ? "Login ID not found" : "Invalid login ID or password";
                return response;
            }
            SessionMap session = new SessionMap();
            byte[] buf = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                do
                {
                    rng.GetBytes(buf);
                    session.ID = BitConverter.ToInt32(buf, 0) & 0x7FFFFFFF;
                } while (session.ID == 0 || Session.Get<SessionMap>(session.ID) != null);
            }
            session.Host = pClientIP;
            session.UserID = pUserID;
            session.AdminLevel = OPERATOR_LEVEL;
            session.LastSession = DateTime.Now;
            session.SessionTimout = SESSION_MINUTES;
            InTransaction(s => { s.Save(session); });
            response.ResponseStatus = SVC_RESPONSE_STATUS.SUCCESS;
            response.Message = session.ID.ToString();
            return response;
        }

        /// <summary>
        /// SUCCESS (and the session's idle time restarts) for a live session, SESSION_EXPIRED (and
        /// the session is removed) for an idle one, SESSION_INVALID for an unknown ID.
        /// </summary>
        public SvcRepsonse ValidateSession(long pSessionID)
        {
            SvcRepsonse response = new SvcRepsonse();
            SessionMap session = Session.Query<SessionMap>().FirstOrDefault(m => m.ID == pSessionID);
            if (session != null) Session.Refresh(session);
            if (session == null)
            {
                response.ResponseStatus = SVC_RESPONSE_STATUS.SESSION_INVALID;
                response.Message = "Invalid session ID";
            }
            else if ((DateTime.Now - session.LastSession).TotalMinutes > session.SessionTimout)
            {
                InTransaction(s => { s.Delete(session); });
                response.ResponseStatus = SVC_RESPONSE_STATUS.SESSION_EXPIRED;
                response.Message = "Session expired";
            }
            else
            {
                session.LastSession = DateTime.Now;
                InTransaction(s => { s.Update(session); });
                response.ResponseStatus = SVC_RESPONSE_STATUS.SUCCESS;
                response.Message = pSessionID.ToString();
            }
            return response;
        }

        public bool isValidSession(long pSessionID)
        {
            return ValidateSession(pSessionID).ResponseStatus == SVC_RESPONSE_STATUS.SUCCESS;
        }
    }
}
