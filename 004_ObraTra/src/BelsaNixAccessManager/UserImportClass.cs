using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using AccessManagerCore;
// This half of UserImportClass is built into 004 and, linked, into 003. AccessError is 004's
// (ObraTra.Account) or 003's (AccessManagerWebAPI): each part has one of them, and the other
// namespace is declared empty at the end of this file so that both usings compile in both parts.
using ObraTra.Account;
using AccessManagerWebAPI;

namespace ObraTra.BelsaNixAccessManager
{
    /// <summary>
    /// Builds the users' package for a terminal: the SQL that the terminal runs on its own
    /// database to hold the users added here. A user is added as the caller prepared it (its ID
    /// is the number the terminal knows it by). The package is stored for the terminal, which is
    /// flagged to fetch it: CreateUserSQLPackage as its sync database (GETSYNCDB, replacing an
    /// earlier one), CreateUserSQLUpdatePackage as a user update (USERSYNC, added to one still
    /// waiting). With pIsDBSync the package first empties the terminal's user tables (its whole
    /// user list is rebuilt); otherwise it replaces only the users it holds.
    /// </summary>
    public partial class UserImportClass
    {
        private readonly string m_terminalID;
        private readonly bool m_isDBSync;
        private readonly List<UserMap> m_users = new List<UserMap>();

        // The terminal's tables: users, their access groups, departments and fingerprint templates,
        // each keyed by the user's ID on the terminal (UserUID).
        private static readonly string[] s_tables = { "DB_EMPLOYEE_T", "DB_EMPLOYEEGROUP_T", "DB_EMPLOYEEDEPTMAP_T", "DB_EMPLOYEEFP_T" };

        public UserImportClass() : this(null, false) { }

        public UserImportClass(string pTerminalID) : this(pTerminalID, false) { }

        public UserImportClass(string pTerminalID, bool pIsDBSync)
        {
            m_terminalID = pTerminalID;
            m_isDBSync = pIsDBSync;
        }

        /// <summary>Adds the user to the package; a user without a user ID, or one already in it, is refused.</summary>
        public void AddUser(UserMap pUser, AccessError pError)
        {
            if (pUser == null || string.IsNullOrEmpty(pUser.UserID))
            {
                pError.SetErrorMessage("AddUser: no user given");
                return;
            }
            if (m_users.Any(u => string.Equals(u.UserID, pUser.UserID, StringComparison.OrdinalIgnoreCase) || u.ID == pUser.ID))
            {
                pError.SetErrorMessage("AddUser: User ID [" + pUser.UserID + "] or its ID " + pUser.ID + " is already in the package");
                return;
            }
            m_users.Add(pUser);
        }

        /// <summary>Adds the users in order; the first refused one stops the list and is reported.</summary>
        public void AddUser(List<UserMap> pUsers, AccessError pError)
        {
            foreach (UserMap user in pUsers)
            {
                AddUser(user, pError);
                if (!pError.NoErrorStatus) return;
            }
        }

        /// <summary>Stores the package as the terminal's sync database, replacing an earlier one.</summary>
        public void CreateUserSQLPackage(AccessError pError)
        {
            StorePackage(syncType.GETSYNCDB, true, pError);
        }

        /// <summary>Stores the package as a user update for the terminal; nothing is stored without users.</summary>
        public void CreateUserSQLUpdatePackage(AccessError pError)
        {
            if (m_users.Count == 0 && !m_isDBSync) return;
            StorePackage(syncType.USERSYNC, false, pError);
        }

        private void StorePackage(syncType pType, bool pReplace, AccessError pError)
        {
            if (string.IsNullOrEmpty(m_terminalID))
            {
                pError.SetErrorMessage("No terminal given for the user package");
                return;
            }
            try
            {
                using (TerminalDAO termDAO = new TerminalDAO(nHibernateSession.Instance))
                {
                    if (!termDAO.TerminalExists(m_terminalID))
                    {
                        pError.SetErrorMessage("Terminal [" + m_terminalID + "] is not registered");
                        return;
                    }
                }
                using (SyncDBDAO syncDAO = new SyncDBDAO(nHibernateSession.Instance))
                {
                    syncDAO.SavePackage(m_terminalID, pType, Encoding.UTF8.GetBytes(BuildSQL()), pReplace);
                }
            }
            catch (Exception e)
            {
                pError.SetErrorMessage("Create user package exception: " + e.Message);
            }
        }

        /// <summary>The package text: one transaction that empties or clears the users' rows, then inserts them.</summary>
        private string BuildSQL()
        {
            StringBuilder sql = new StringBuilder("BEGIN TRANSACTION;\n");
            foreach (string table in s_tables)
            {
                if (m_isDBSync) sql.AppendFormat("DELETE FROM {0};\n", table);
                else foreach (UserMap user in m_users) sql.AppendFormat("DELETE FROM {0} WHERE UserUID = {1};\n", table, user.ID);
            }
            foreach (UserMap user in m_users)
            {
                sql.AppendFormat("INSERT INTO DB_EMPLOYEE_T (UserUID, UserID, FirstName, LastName, OtherName, Password, CardSN, AdminLevel, " +
                    "FPLevel, FPGroupID, Message, ExpiryDate, Active, AutoMatch, UseFP, UsePass, UseCard) " +
                    "VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12}, {13}, {14}, {15}, {16});\n",
                    user.ID, Text(user.UserID), Text(user.FirstName), Text(user.LastName), Text(user.OtherName), Text(user.Password),
                    Text(user.CardSN), Text(user.AdminLevel), user.FPLevel, user.FPGroupID, Text(user.Message),
                    user.ExpiryDate.HasValue ? Text(user.ExpiryDate.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)) : "NULL",
                    Flag(user.Active), Flag(user.AutoMatch), Flag(user.UseFP), Flag(user.UsePass), Flag(user.UseCard));
                foreach (UserGroupMap grp in user.UserGroupMap)
                    sql.AppendFormat("INSERT INTO DB_EMPLOYEEGROUP_T (UserUID, GroupID) VALUES ({0}, {1});\n", user.ID, grp.GroupID);
                foreach (UserDeptMap dept in user.UserDeptMap)
                    sql.AppendFormat("INSERT INTO DB_EMPLOYEEDEPTMAP_T (UserUID, DepartmentID) VALUES ({0}, {1});\n", user.ID, dept.DeptID);
                foreach (UserFPMap fp in user.UserFPs.Where(f => f.FPTemplate != null && f.FPTemplate.Length > 0))
                    sql.AppendFormat("INSERT INTO DB_EMPLOYEEFP_T (UserUID, FPType, Template) VALUES ({0}, {1}, X'{2}');\n",
                        user.ID, Text(fp.FP_Type), BitConverter.ToString(fp.FPTemplate).Replace("-", ""));
            }
            sql.Append("COMMIT;\n");
            return sql.ToString();
        }

        /// <summary>A text literal with its quotes doubled (O'Neil gives 'O''Neil'), or NULL.</summary>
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

namespace ObraTra.Account { }
namespace AccessManagerWebAPI { }
