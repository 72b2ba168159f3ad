/*
 * Declares the WCF contract of the DE service: a test call, listing, counting and updating
 * employees, authentication and listing departments. Operations that take a session put pSessionID
 * last, and AuthenticateDE takes only the user ID and password.
 */
using System.Web;
using System.ServiceModel;
using AccessManagerCore;
using AMS.API;

namespace ObraTra.API
{
    [ServiceContract]
    public interface IServiceDE
    {
        #region General Use Methods
        [OperationContract]
        string testService();
        #endregion

        #region Employee Methods
        [OperationContract]
        AMS.API.Employee[] getEmployees(getEmployeeCriteria pCriteria, long pSessionID);

        [OperationContract]
        int getEmployeeCount(getEmployeeCriteria pCriteria, long pSessionID);

        [OperationContract]
        SvcRepsonse updateEmployees(AMS.API.Employee[] pEmployee, long pSessionID);
        #endregion

        #region Method Response
        [OperationContract]
        SvcRepsonse AuthenticateDE(string pUserID, string pPassword);
        #endregion

        #region Department Methods
        [OperationContract]
        AMS.API.Department[] getDepartments(long pSessionID);

        #endregion
    }
}
