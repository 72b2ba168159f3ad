using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using AccessManagerCore;

namespace AccessManager_SL_Apps.Web.Services
{
    /// <summary>
    /// Builds the users' package of a terminal for TerminalUserUpdate in maintenance mode, where the
    /// user changes are not queued one by one: the SQL that the terminal runs on its own database to
    /// hold the users assigned to it, each under the ID the terminal knows it by (its uniqueID). The
    /// package has the form of the other parts' user package (UserImportClass): the same tables
    /// and columns, text literals with single quotes doubled.
    /// </summary>
    public class SQLPackageBatchGenerator
    {
        private static readonly string[] s_tables = { "DB_EMPLOYEE_T", "DB_EMPLOYEEGROUP_T", "DB_EMPLOYEEDEPTMAP_T", "DB_EMPLOYEEFP_T" };

        /// <summary>
        /// Stores the package of the terminal's users: with pUpdate as a user update (USERSYNC, added
        /// to one still waiting), else as its sync database (GETSYNCDB, replacing an earlier one).
        /// With pIsDBSync it first empties the terminal's user tables; else it replaces only these users.
        /// </summary>
        public void createUserSQL_Package(string pTerminalID, bool pUpdate, bool pIsDBSync)
        {
            StringBuilder sql = new StringBuilder("BEGIN TRANSACTION;\n");
            using (TerminalUserDAO lTerminalUserDAO = new TerminalUserDAO(nHibernateSession.Instance))
            using (UserDAO lUserDAO = new UserDAO(nHibernateSession.Instance))
            {
                List<KeyValuePair<int, UserMap>> lUsers = lTerminalUserDAO.getListTerminalUser(pTerminalID)
                    .Select(t => new KeyValuePair<int, UserMap>(t.uniqueID, lUserDAO.getUser(t.UserID))).Where(u => u.Value != null).ToList();
                foreach (string table in s_tables)
                {
                    if (pIsDBSync) sql.AppendFormat("DELETE FROM {0};\n", table);
                    else foreach (var u in lUsers) sql.AppendFormat("DELETE FROM {0} WHERE UserUID = {1};\n", table, u.Key);
                }
                foreach (var u in lUsers)
                {
                    UserMap user = u.Value;
                    sql.AppendFormat("INSERT INTO DB_EMPLOYEE_T (UserUID, UserID, FirstName, LastName, OtherName, Password, CardSN, AdminLevel, " +
                        "FPLevel, FPGroupID, Message, ExpiryDate, Active, AutoMatch, UseFP, UsePass, UseCard) " +
                        "VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12}, {13}, {14}, {15}, {16});\n",
                        u.Key, Text(user.UserID), Text(user.FirstName), Text(user.LastName), Text(user.OtherName), Text(user.Password),
                        Text(user.CardSN), Text(user.AdminLevel), user.FPLevel, user.FPGroupID, Text(user.Message),
                        user.ExpiryDate.HasValue ? Text(user.ExpiryDate.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)) : "NULL",
                        Flag(user.Active), Flag(user.AutoMatch), Flag(user.UseFP), Flag(user.UsePass), Flag(user.UseCard));
                    foreach (UserGroupMap grp in user.UserGroupMap)
                        sql.AppendFormat("INSERT INTO DB_EMPLOYEEGROUP_T (UserUID, GroupID) VALUES ({0}, {1});\n", u.Key, grp.GroupID);
                    foreach (UserDeptMap dept in user.UserDeptMap)
                        sql.AppendFormat("INSERT INTO DB_EMPLOYEEDEPTMAP_T (UserUID, DepartmentID) VALUES ({0}, {1});\n", u.Key, dept.DeptID);
                    foreach (UserFPMap fp in user.UserFPs.Where(f => f.FPTemplate != null && f.FPTemplate.Length > 0))
                        sql.AppendFormat("INSERT INTO DB_EMPLOYEEFP_T (UserUID, FPType, Template) VALUES ({0}, {1}, X'{2}');\n",
                            u.Key, Text(fp.FP_Type), BitConverter.ToString(fp.FPTemplate).Replace("-", ""));
                }
            }
            sql.Append("COMMIT;\n");

            using (SyncDBDAO lSyncDAO = new SyncDBDAO(nHibernateSession.Instance))
            {
                lSyncDAO.SavePackage(pTerminalID, pUpdate ? syncType.USERSYNC : syncType.GETSYNCDB, Encoding.UTF8.GetBytes(sql.ToString()), !pUpdate);
            }
        }

        private static string Text(string pValue)
        {
            return pValue == null ? "NULL" : "'" + pValue.Replace("'", "''") + "'";
        }

        private static string Flag(bool pValue)
        {
            return pValue ? "1" : "0";
        }
    }
}
