/*
 * Turns the status returned by SysControlDAO.ValidateSession into a plain true or false for
 * callers that only need a yes/no answer.
 */
using System;
using System.Web;
using AccessManagerCore;
using AMS.API;

namespace ObraTra.API
{
    public class Common
    {
        public static Boolean ValidateSession(long pSessionID)
        {
            Boolean _retVal = false;
            SysControlDAO sysDAO = null;
            SvcRepsonse response = new SvcRepsonse();


            sysDAO = new SysControlDAO();
            response = sysDAO.ValidateSession(pSessionID);

            // Only SUCCESS yields true. ERROR, SESSION_INVALID, SESSION_EXPIRED, TIMEOUT and any
            // unlisted status all yield false, so an expired session and a database error look the
            // same to the caller.
            switch (response.ResponseStatus)
            {
                case SVC_RESPONSE_STATUS.SUCCESS:
                    _retVal = true;
                    break;
                case SVC_RESPONSE_STATUS.ERROR:
                    _retVal = false;
                    break;
                case SVC_RESPONSE_STATUS.SESSION_INVALID:
                    _retVal = false;
                    break;
                case SVC_RESPONSE_STATUS.SESSION_EXPIRED:
                    _retVal = false;
                    break;
                case SVC_RESPONSE_STATUS.TIMEOUT:
                    _retVal = false;
                    break;
                default:
                    _retVal = false;
                    break;
            }
            return _retVal;
        }
    }
}
