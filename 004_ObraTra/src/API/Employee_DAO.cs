/*
 * Reads employees through UserDAO on the shared nHibernateSession.Instance. getEmployees converts
 * the filter with generateUsersCriteria, fetches UserMap rows with GetUsersWithPaging and wraps
 * each one in an AMS.API.Employee. getEmployeesCount runs the same conversion and returns only the
 * number of matches. Each method disposes its UserDAO through a using block.
 */
using System;
using System.Collections.Generic;
using AccessManagerCore;
using System.Data.SqlClient;
using ObraTra.BelsaNixAccessManager;


namespace ObraTra.API
{
    public class Employee_DAO
    {

        public List<AMS.API.Employee> getEmployees(AMS.API.getEmployeeCriteria pCriteria)
        {
            List<AMS.API.Employee> _retVal;
            _retVal = new List<AMS.API.Employee>();


            IList<UserMap> _users;
            _users = new List<UserMap>();

            using ( UserDAO userDAO = new UserDAO(nHibernateSession.Instance))
            {
            try
            {
                UsersCriteria _criteria;
                _criteria = new UsersCriteria();

                // A null pCriteria throws here, before any query runs.
                _criteria = pCriteria.generateUsersCriteria();

                _users = userDAO.GetUsersWithPaging(_criteria);

                foreach (UserMap user in _users)
                {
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

                    retVal = userDAO.GetUserCountWithCriteria(_criteria);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            return retVal;

        }
        

    }
}
