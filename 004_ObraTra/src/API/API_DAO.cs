/*
 * Wraps session login and session checks for the API services. Login goes to the access-manager
 * control object, and checks go to a shared helper.
 */
using System;

namespace ObraTra.API
{
    public class API_DAO
    {
        public AMS.API.SvcRepsonse AuthenticateSession(string pUserID, string pPassword, string pClinetIP)
        {
            AMS.API.SvcRepsonse response = new AMS.API.SvcRepsonse();
            AccessManagerCore.SysControlDAO sysControlDao = null;
            try
            {
                sysControlDao = new AccessManagerCore.SysControlDAO();
                response = sysControlDao.AuthenticateSession(pUserID, pPassword, pClinetIP);
            }
            catch (Exception)
            {
                // Any failure, including one in the constructor, returns the response made before
                // the try with ERROR status. The exception itself is discarded.
                response.ResponseStatus = AMS.API.SVC_RESPONSE_STATUS.ERROR;
                response.Message = "Error authenticating session";
            }
            return response;
        }

        public bool ValidateSession(long pSessionID)
        {
            return Common.ValidateSession(pSessionID);
        }

        public API_DAO()
        {
        }
    }
}
