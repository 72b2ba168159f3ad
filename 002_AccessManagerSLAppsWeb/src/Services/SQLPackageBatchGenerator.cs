using System;
using System.Collections.Generic;
using System.Text;
using AccessManagerCore;

namespace AccessManager_SL_Apps.Web.Services
{
    /// <summary>
    /// Builds the SQL package of a terminal's user list, for TerminalUserUpdate in maintenance mode
    /// (where the user changes are not queued one by one): the terminal fetches it as its USERSYNC
    /// package. The rows go to the terminal's DB_EMPLOYEE_T, written in the form of the department
    /// package (DB_EMPLOYEEDEPT_T): text literals with single quotes doubled.
    /// </summary>
    public class SQLPackageBatchGenerator
    {
        /// <summary>
        /// pAppend adds the package to the one still waiting for the terminal instead of replacing it;
        /// pReplaceAll starts it with deleting the terminal's users, so the terminal keeps only these.
        /// </summary>
        public void createUserSQL_Package(string pTerminalID, bool pAppend, bool pReplaceAll)
        {
            StringBuilder sql = new StringBuilder();
            if (pReplaceAll) sql.Append("DELETE FROM DB_EMPLOYEE_T;\n");

            using (TerminalUserDAO lTerminalUserDAO = new TerminalUserDAO(nHibernateSession.Instance))
            using (UserDAO lUserDAO = new UserDAO(nHibernateSession.Instance))
            {
                foreach (TerminalUserMap lTermUser in lTerminalUserDAO.getListTerminalUser(pTerminalID))
                {
                    UserMap lUser = lUserDAO.getUser(lTermUser.UserID);
                    if (lUser == null) continue;
                    sql.AppendFormat("INSERT INTO DB_EMPLOYEE_T (UserUID, UserID, FirstName, LastName, CardSN, Password, AdminLevel, Active) " +
                        "VALUES({0}, '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', {7});\n",
                        lUser.ID, Literal(lUser.UserID), Literal(lUser.FirstName), Literal(lUser.LastName), Literal(lUser.CardSN),
                        Literal(lUser.Password), Literal(lUser.AdminLevel), lUser.Active ? 1 : 0);
                }
            }

            using (SyncDBDAO lSyncDAO = new SyncDBDAO(nHibernateSession.Instance))
            {
                lSyncDAO.SavePackage(pTerminalID, syncType.USERSYNC, Encoding.UTF8.GetBytes(sql.ToString()), !pAppend);
            }
        }

        private static string Literal(string pValue)
        {
            return pValue == null ? "" : pValue.Replace("'", "''");
        }
    }
}
