/*
 * Exposes employee and department operations as a WCF service. Each call builds a fresh DE_DAO,
 * checks the session ID through it and only then forwards to its data method. The read calls throw
 * a fault on a bad session, while the update and login calls report their outcome in a response
 * object. AuthenticateDE needs no session; it supplies the caller's address taken from the HTTP
 * request or from the WCF message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;

namespace ObraTra.API
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class ServiceDE : IServiceDE
    {
        public AMS.API.Employee[] getEmployees(AMS.API.getEmployeeCriteria pCriteria, long pSessionID)
        {
            DE_DAO dao = new DE_DAO();
            List<AMS.API.Employee> employees = new List<AMS.API.Employee>();
            // The session check and the data call sit outside any try. An exception from either
            // propagates to WCF unchanged rather than becoming the "Invalid Session" fault.
            if (dao.ValidateSession(pSessionID))
            {
                employees = dao.getEmployees(pCriteria);
            }
            else
            {
                throw new FaultException(new FaultReason("Invalid Session"));
            }
            return employees.ToArray();
        }

        public int getEmployeeCount(AMS.API.getEmployeeCriteria pCriteria, long pSessionID)
        {
            DE_DAO dao = new DE_DAO();
            int count = 0;
            if (dao.ValidateSession(pSessionID))
            {
                count = dao.getEmployeesCount(pCriteria);
            }
            else
            {
                throw new FaultException(new FaultReason("Invalid Session"));
            }
            return count;
        }

        public AMS.API.Department[] getDepartments(long pSessionID)
        {
            DE_DAO dao = new DE_DAO();
            List<AMS.API.Department> departments = new List<AMS.API.Department>();
            if (dao.ValidateSession(pSessionID))
            {
                departments = dao.getDepartments();
            }
            else
            {
                throw new FaultException(new FaultReason("Invalid Session"));
            }
            return departments.ToArray();
        }

        /// <summary>
        /// Unlike the read calls, a bad session here comes back as INVALID_SESSION status instead
        /// of a fault, and any exception becomes ERROR status.
        /// </summary>
        public AMS.API.SvcRepsonse updateEmployees(AMS.API.Employee[] pEmployee, long pSessionID)
        {
            AMS.API.SvcRepsonse response = new AMS.API.SvcRepsonse();
            DE_DAO dao = new DE_DAO();
            try
            {
                if (dao.ValidateSession(pSessionID))
                {
                    // A null array makes ToList throw ArgumentNullException, which the catch turns
                    // into the ERROR response.
                    dao.UpdateUsers(pEmployee.ToList());
                    response.ResponseStatus = AMS.API.SVC_RESPONSE_STATUS.SUCCESS;
                    response.Message = "DE Users updated";
                }
                else
                {
                    response.ResponseStatus = AMS.API.SVC_RESPONSE_STATUS.INVALID_SESSION;
                    response.Message = "Invalid session ID";
                }
            }
            catch (Exception)
            {
                response.ResponseStatus = AMS.API.SVC_RESPONSE_STATUS.ERROR;
                response.Message = "Error updating DE users";
            }
            return response;
        }

        public AMS.API.SvcRepsonse AuthenticateDE(string pUserID, string pPassword)
        {
            // Mono's WCF host runs the operation without the request's HttpContext: the caller's
            // address then comes from the message's remote endpoint.
            string clientIP = HttpContext.Current != null ? HttpContext.Current.Request.UserHostAddress.ToString()
                : ((System.ServiceModel.Channels.RemoteEndpointMessageProperty)OperationContext.Current.IncomingMessageProperties[System.ServiceModel.Channels.RemoteEndpointMessageProperty.Name]).Address;
            DE_DAO dao = new DE_DAO();
            return dao.AuthenticateDE(pUserID, pPassword, clientIP);
        }

        /// <summary>
        /// Returns a fixed string with no session check, so it can be called just to see whether
        /// the service answers.
        /// </summary>
        public string testService()
        {
            return "ok";
        }

        public ServiceDE()
        {
        }
    }
}
