/*
 * Bridges the API types and the data layer. Employee and department reads turn UserMap and
 * DepartmentMap objects from UserDAO and DepartmentDAO into AMS.API.Employee and
 * AMS.API.Department objects. UpdateUsers writes API employee changes back onto stored users.
 * Every DAO here is built on the shared nHibernateSession.Instance. The authentication and session
 * methods wrap SysControlDAO and Common.ValidateSession: a caller gets a session through
 * AuthenticateDE and checks it with ValidateSession.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using AccessManagerCore;
using ObraTra.BelsaNixAccessManager;
using AMS.API;

namespace ObraTra.API
{
    public class DE_DAO
    {
        #region Employees

        public List<AMS.API.Employee> getEmployees(AMS.API.getEmployeeCriteria pCriteria)
        {
            List<AMS.API.Employee> _retVal;
            _retVal = new List<AMS.API.Employee>();


            IList<UserMap> _users;
            _users = new List<UserMap>();

            // The using block disposes the UserDAO even when the query throws.
            using ( UserDAO userDAO = new UserDAO(nHibernateSession.Instance))
            {
            try
            {
                UsersCriteria _criteria;
                _criteria = new UsersCriteria();
                // The query criteria come entirely from pCriteria, and a null pCriteria throws
                // here before any query runs.
                _criteria = pCriteria.generateUsersCriteria();

                _users = userDAO.GetUsersWithPaging(_criteria);

                foreach (UserMap user in _users)
                {
                    // Adds one Employee per returned UserMap, in the order the DAO returned them.
                    _retVal.Add(new AMS.API.Employee(user));
                }
            }
            catch (Exception ex) { throw ex; }
            }

            return _retVal;
        }


        public int getEmployeesCount(AMS.API.getEmployeeCriteria pCriteria)
        {
            int retVal = 0;
            
            using (UserDAO userDAO = new UserDAO(nHibernateSession.Instance))
            {
                try
                {
                    UsersCriteria _criteria;

                    _criteria = new UsersCriteria();
                    _criteria = pCriteria.generateUsersCriteria();

                    // The criteria are built the same way as in getEmployees, so the count uses
                    // the same filter values as a listing.
                    retVal = userDAO.GetUserCountWithCriteria(_criteria);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            return retVal;

        }
        #endregion

        #region Departments

        public List<AMS.API.Department> getDepartments()
        {
            List<AMS.API.Department> retVal;
            retVal = new List<AMS.API.Department>();

            List<DepartmentMap> _depts;
            _depts = new List<DepartmentMap>();
            DepartmentDAO deptDAO = new DepartmentDAO(nHibernateSession.Instance);

            // Turns the DAO result into a list before converting each entry.
            _depts = deptDAO.getDepartments().ToList();

            foreach (DepartmentMap dept in _depts)
            {
                retVal.Add(new AMS.API.Department(dept));
            }

            return retVal;
        }
        #endregion

        #region Update Profile
        public void UpdateUsers(List<AMS.API.Employee> pEmpList)
        {
            UserDAO userDAO;
            userDAO = new UserDAO(nHibernateSession.Instance);

            UserMap _user; 

            foreach (AMS.API.Employee emp in pEmpList)
            {
                //Validate if user is in the database
                _user = userDAO.getUser(emp.UserID);

                if (_user != null)
                {
                    //Assign values from API.Employee object.
                    emp.UpdateUserMapProps(ref _user);

                    //validate if card is already assigned to a user. If true, deactivate smartcard.
                    if (emp.UpdateCriteria.Card)
                    {
                        // If UserCardExists reports this user ID and trimmed card number, CardSN
                        // is blanked before saving. CardSN must be non-null here, since Trim is
                        // called on it.
                        if (userDAO.UserCardExists(_user.UserID, _user.CardSN.Trim()))
                        {
                            _user.CardSN = "";
                        }
                    }
                    //Update profile.
                    userDAO.Update(_user, true);
                }
            }


        }
        #endregion

        #region Master Web Service Methods

        /// <summary>
        /// Service call to validate user credentials (Employee DE Portal)
        /// </summary>
        /// <param name="pUserID">Operator ID</param>
        /// <param name="pPassword">Op Password</param>
        /// <returns>SvcRepsonse w/SessionID in Response Message if Authentication is successful.</returns>
        /// 
        public SvcRepsonse AuthenticateDE(string pUserID, string pPassword, string pClinetIP)
        {
            // Same pattern as the Login web method: any exception becomes ERROR with a fixed
            // message, and the underlying cause is not returned.
            SvcRepsonse response = new SvcRepsonse();
            SysControlDAO sysControlDAO = null;

            try
            {
                sysControlDAO = new SysControlDAO();
                response = sysControlDAO.AuthenticateSession(pUserID, pPassword, pClinetIP);
            }
            catch (Exception)
            {
                response.ResponseStatus = SVC_RESPONSE_STATUS.ERROR;
                response.Message = "Error authenticating session";
            }
            return response;
        }

        /// <summary>
        /// Service call to validate if session is valid.
        /// </summary>
        /// <param name="pSessionID">Session ID generated upon login via Authenticate!</param>
        /// <returns>Returns boolean value indicating if session is valid or not.</returns>
        /// 
        public bool ValidateSession(long pSessionID)
        {
            // Delegates to Common, so the result is true only for a SUCCESS status.
            return Common.ValidateSession(pSessionID);
        }
        #endregion
    }
}
