/*
 * Exposes an ASMX SOAP service for employees, departments, access groups and event logs. Login
 * takes no session: it passes the user ID, password and client IP to
 * SysControlDAO.AuthenticateSession and returns that response. Callers log in first and pass the
 * resulting session ID to every other method. Each of those methods builds a fresh SysControlDAO,
 * checks the session with isValidSession, and only then calls the matching API_DAO class. Read
 * methods reject a bad session by throwing a FaultException, while write methods return a
 * SvcRepsonse with SESSION_INVALID. The class holds no fields, so nothing carries over between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.ServiceModel;
using AMS.API;
using AccessManagerCore;

namespace ObraTra.API
{
    /// <summary>
    /// Summary description for AMSWebAPI
    /// Version : 2
    /// </summary>
    [WebService(Namespace = "http://ams-api.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class AMSWebAPI : System.Web.Services.WebService
    {
        #region General Methods
        /// <summary>
        /// Returns a fixed string with no session check and no data access, so it works before
        /// Login.
        /// </summary>
        [WebMethod]
        public string Version()
        {
            return "AMS API2";
        }

        /// <summary>
        /// Any exception from authentication comes back as an ERROR status with a fixed Message,
        /// not as a fault.
        /// </summary>
        [WebMethod]
        public SvcRepsonse Login(string pUserID, string pPassword, string pClientIP)
        {
            // Built up front so the catch block has an object to fill if the DAO constructor or
            // AuthenticateSession throws; on success the DAO's response replaces it.
            SvcRepsonse response = new SvcRepsonse();
            SysControlDAO sysControlDAO = null;

            try
            {
                sysControlDAO = new SysControlDAO();
                response = sysControlDAO.AuthenticateSession(pUserID, pPassword, pClientIP);
            }
            catch (Exception)
            {
                response.ResponseStatus = SVC_RESPONSE_STATUS.ERROR;
                response.Message = "Error authenticating session";
            }
            return response;
        }
        #endregion

        #region Employee Methods
        /// <summary>
        /// Get list of employees based on criteria passed
        /// </summary>
        /// <param name="pSessionID">A value representing the SessionID</param>
        /// <param name="pCriteria">getEmployeeCriteria object containing parameters to filter user accounts.</param>
        /// <returns>Returns an array of Employee</returns>
        [WebMethod]
        public AMS.API.Employee[] getEmployees(long pSessionID, getEmployeeCriteria pCriteria)
        {
            // Starts empty and is replaced by the DAO result only when the session is valid.
            IList<AMS.API.Employee> _empList;
            _empList = new List<AMS.API.Employee>();

            SysControlDAO sysController;

            sysController = new SysControlDAO();

            // An invalid session ends the call with a FaultException rather than an empty array,
            // so a rejected session cannot be mistaken for a search with no matches.
            if (sysController.isValidSession(pSessionID))
            {
                AMS.API.API_DAO_Employee api_dao_employee = new API_DAO_Employee();
                // There is no try/catch here, so any exception from the criteria conversion or the
                // query leaves this method unchanged.
                _empList = api_dao_employee.getEmployees(pCriteria);
            }
            else
            {
                throw new FaultException(new FaultReason("Invalid Session"));
            }

            // Copies the list into the array type that the web method declares.
            return _empList.ToArray<Employee>();
        }

        /// <summary>
        /// Add employees
        /// </summary>
        /// <param name="pSessionID">Session Identification number provided when logging in using Login</param>
        /// <param name="pEmployeeList">Array of employees to add.</param>
        /// <returns>Returns SVC_RESPONSE_STATUS and corresponding error/success message.</returns>
        [WebMethod]
        public AMS.API.SvcRepsonse AddEmployees(long pSessionID, Employee[] pEmployeeList)
        {
            AMS.API.SvcRepsonse response;
            // Only the invalid-session path uses this object; a valid session replaces it with the
            // DAO's response.
            response = new SvcRepsonse();

            SysControlDAO sysController;
            sysController = new SysControlDAO();

            // Unlike getEmployees, a rejected session comes back as a SESSION_INVALID status
            // instead of an exception.
            if (sysController.isValidSession(pSessionID))
            {
                AMS.API.API_DAO_Employee api_dao_employee = new API_DAO_Employee();
                // ToList throws ArgumentNullException when pEmployeeList is null, and with no
                // try/catch here that exception reaches the caller.
                response = api_dao_employee.AddEmployee(pEmployeeList.ToList<Employee>());
            }
            else
            {
                response.ResponseStatus = SVC_RESPONSE_STATUS.SESSION_INVALID;
                response.Message = "Invalid session ID";
            }
            return response;
        }

        /// <summary>
        /// Update employees
        /// </summary>
        /// <param name="pSessionID">Session Identification number provided when logging in using Login</param>
        /// <param name="pEmployeeList">Array of employees to update.</param>
        /// <returns>Returns SVC_RESPONSE_STATUS and corresponding error/success message.</returns>
        [WebMethod]
        public AMS.API.SvcRepsonse UpdateEmployees(long pSessionID, Employee[] pEmployeeList)
        {
            AMS.API.SvcRepsonse response;
            response = new SvcRepsonse();

            SysControlDAO sysController;
            sysController = new SysControlDAO();

            if (sysController.isValidSession(pSessionID))
            {
                AMS.API.API_DAO_Employee api_dao_employee = new API_DAO_Employee();
                // Goes through the DAO's AddOrUpdateEmployee call, not AddEmployee, and returns
                // its response unchanged.
                response = api_dao_employee.AddOrUpdateEmployee(pEmployeeList.ToList<Employee>());
            }
            else
            {
                response.ResponseStatus = SVC_RESPONSE_STATUS.SESSION_INVALID;
                response.Message = "Invalid session ID";
            }
            return response;
        }

        /// <summary>
        /// Delete Employees
        /// </summary>
        /// <param name="pSessionID">Session Identification number provided when logging in using Login</param>
        /// <param name="pEmployeeIDList">Array of Employee IDs to be deleted.</param>
        /// <returns>Returns SVC_RESPONSE_STATUS and corresponding error/success message.</returns>
        [WebMethod]
        public AMS.API.SvcRepsonse DeleteEmployees(long pSessionID, string[] pEmployeeIDList)
        {
            AMS.API.SvcRepsonse response;
            response = new SvcRepsonse();

            SysControlDAO sysController;
            sysController = new SysControlDAO();

            if (sysController.isValidSession(pSessionID))
            {
                AMS.API.API_DAO_Employee api_dao_employee = new API_DAO_Employee();
                // Employee IDs are strings here, whereas DeleteDepartments takes integer IDs.
                response = api_dao_employee.DeleteEmployee(pEmployeeIDList.ToList<string>());
            }
            else
            {
                response.ResponseStatus = SVC_RESPONSE_STATUS.SESSION_INVALID;
                response.Message = "Invalid session ID";
            }
            return response;
        }
        #endregion

        #region Departments Methods

        /// <summary>
        /// Get a list of departments
        /// </summary>
        [WebMethod]
        public AMS.API.Department[] getDepartments(long pSessionID)
        {
            IList<AMS.API.Department> _deptList;
            _deptList = new List<AMS.API.Department>();

            SysControlDAO sysController;

            sysController = new SysControlDAO();

            if (sysController.isValidSession(pSessionID))
            {
                AMS.API.API_DAO_Departments deptDAO = new API_DAO_Departments();
                // Read path with no try/catch, like getEmployees, so DAO exceptions propagate.
                _deptList = deptDAO.getDepartments();
            }
            else
            {
                throw new FaultException(new FaultReason("Invalid Session"));
            }

            return _deptList.ToArray<Department>();
        }

        /// <summary>
        /// Add department to the system
        /// </summary>
        /// <param name="pSessionID">SesionId assigned at login</param>
        /// <param name="pDepartmentList">List of department obejcts to add</param>
        /// <returns>SvcResponse</returns>
        [WebMethod]
        public AMS.API.SvcRepsonse AddDepartments(long pSessionID, Department[] pDepartmentList)
        {
            AMS.API.SvcRepsonse response;
            response = new SvcRepsonse();
            SysControlDAO sysController;

            // The try also covers building SysControlDAO and the session check, so a failure there
            // becomes an ERROR status rather than an exception.
            try
            {
                sysController = new SysControlDAO();

                if (sysController.isValidSession(pSessionID))
                {
                    AMS.API.API_DAO_Departments deptDAO = new API_DAO_Departments();

                    // Passes false as the second argument of AddOrUpdateDepartments, while
                    // UpdateDepartments calls a separate DAO method. A null pDepartmentList makes
                    // ToList throw, and the catch turns that into ERROR.
                    response = deptDAO.AddOrUpdateDepartments(pDepartmentList.ToList(), false);
                }
                else
                {
                    response.ResponseStatus = SVC_RESPONSE_STATUS.SESSION_INVALID;
                    response.Message = "Invalid session ID";
                }
            }
            catch (Exception)
            {
                // The exception itself is discarded, so the caller sees only this fixed message.
                response.ResponseStatus = SVC_RESPONSE_STATUS.ERROR;
                response.Message = "Error adding departments";
            }
            return response;
        }

        /// <summary>
        /// Update department in the system
        /// </summary>
        /// <param name="pSessionID">SesionId assigned at login</param>
        /// <param name="pDepartmentList">List of department obejcts to update</param>
        /// <returns>SvcResponse</returns>
        [WebMethod]
        public AMS.API.SvcRepsonse UpdateDepartments(long pSessionID, Department[] pDepartmentList)
        {
            AMS.API.SvcRepsonse response;
            response = new SvcRepsonse();
            SysControlDAO sysController;

            // Same error handling as AddDepartments: session problems give SESSION_INVALID, and
            // any exception gives ERROR with its own fixed message.
            try
            {
                sysController = new SysControlDAO();

                if (sysController.isValidSession(pSessionID))
                {
                    AMS.API.API_DAO_Departments deptDAO = new API_DAO_Departments();

                    response = deptDAO.UpdateDepartments(pDepartmentList.ToList());
                }
                else
                {
                    response.ResponseStatus = SVC_RESPONSE_STATUS.SESSION_INVALID;
                    response.Message = "Invalid session ID";
                }
            }
            catch (Exception)
            {
                response.ResponseStatus = SVC_RESPONSE_STATUS.ERROR;
                response.Message = "Error updating departments";
            }
            return response;
        }


        /// <summary>
        /// Delete department from the system
        /// </summary>
        /// <param name="pSessionID">SesionId assigned at login</param>
        /// <param name="pIDList">List of department ids to delete</param>
        /// <returns>SvcResponse</returns>
        [WebMethod]
        public AMS.API.SvcRepsonse DeleteDepartments(long pSessionID, int[] pIDList)
        {
            AMS.API.SvcRepsonse response;

            response = new SvcRepsonse();
            SysControlDAO sysController;

            try
            {
                sysController = new SysControlDAO();

                if (sysController.isValidSession(pSessionID))
                {
                    AMS.API.API_DAO_Departments deptDAO = new API_DAO_Departments();
                    // A null pIDList throws inside ToList and is reported through the catch below
                    // as an ERROR status.
                    response = deptDAO.DeleteDepartments(pIDList.ToList());
                }
                else
                {
                    response.ResponseStatus = SVC_RESPONSE_STATUS.SESSION_INVALID;
                    response.Message = "Invalid session ID";
                }
            }
            catch (Exception)
            {
                response.ResponseStatus = SVC_RESPONSE_STATUS.ERROR;
                response.Message = "Error deleting departments";
            }
            return response;
        }
        #endregion

        #region Access Group Methods
        [WebMethod]
        public AMS.API.AccessGroup[] getAccessGroups(long pSessionID)
        {
            IList<AMS.API.AccessGroup> _accessGrpList;
            _accessGrpList = new List<AMS.API.AccessGroup>();

            SysControlDAO sysController;
            sysController = new SysControlDAO();

            // The session rule is the same as for the other read methods: an invalid session
            // throws a FaultException.
            if (!sysController.isValidSession(pSessionID))
            {
                throw new FaultException(new FaultReason("Invalid Session"));
            }
            return _accessGrpList.ToArray<AccessGroup>();
        } 

        [WebMethod]
        public AMS.API.SvcRepsonse AddAccessGroups(long pSessionID, AMS.API.AccessGroup[] pAccessGroupList)
        {
            AMS.API.SvcRepsonse response;
            response = new SvcRepsonse();

            SysControlDAO sysController;
            sysController = new SysControlDAO();

            // An invalid session is reported through the returned response's status and message,
            // as in the other write methods.
            if (!sysController.isValidSession(pSessionID))
            {
                response.ResponseStatus = SVC_RESPONSE_STATUS.SESSION_INVALID;
                response.Message = "Invalid session ID";
            }
            return response;
        }

        [WebMethod]
        public AMS.API.SvcRepsonse UpdateAccessGroups(long pSessionID, AMS.API.AccessGroup[] pAccessGroupList)
        {
            AMS.API.SvcRepsonse response;
            response = new SvcRepsonse();

            SysControlDAO sysController;
            sysController = new SysControlDAO();

            if (!sysController.isValidSession(pSessionID))
            {
                response.ResponseStatus = SVC_RESPONSE_STATUS.SESSION_INVALID;
                response.Message = "Invalid session ID";
            }

            return response;
        }

        [WebMethod]
        public AMS.API.SvcRepsonse DeleteAccessGroups(long pSessionID, int[] pIDList)
        {
            AMS.API.SvcRepsonse response;

            response = new SvcRepsonse();
            SysControlDAO sysController;
            sysController = new SysControlDAO();

            if (!sysController.isValidSession(pSessionID))
            {
                response.ResponseStatus = SVC_RESPONSE_STATUS.SESSION_INVALID;
                response.Message = "Invalid session ID";
            }
            return response;
        }
        #endregion
    
        #region Event Log / Journal Methods
        /// <summary>
        /// Get Event_Log/Journal data
        /// </summary>
        [WebMethod]
        public AMS.API.Event_Log[] getEventLogs(long pSessionID, getEvent_LogCritera pCriteria)
        {
            IList<AMS.API.Event_Log> _evtList;
            _evtList = new List<AMS.API.Event_Log>();

            SysControlDAO sysController;

            sysController = new SysControlDAO();

            // An invalid session throws a FaultException, as in getEmployees and getDepartments.
            if (sysController.isValidSession(pSessionID))
            {
                AMS.API.API_DAO_Event_Logs evtDAO = new API_DAO_Event_Logs();
                // pCriteria is handed to the DAO without any checks at this level.
                _evtList = evtDAO.getEvent_Logs(pCriteria);
            }
            else
            {
                throw new FaultException(new FaultReason("Invalid Session"));
            }

            return _evtList.ToArray<Event_Log>();
        }
        #endregion
    }
}
