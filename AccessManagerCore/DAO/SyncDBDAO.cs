using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using NHibernate;
using NHibernate.Linq;

namespace AccessManagerCore
{
    /// <summary>The database packages (SQL text) waiting for the terminals (SyncDBMap rows).</summary>
    public class SyncDBDAO : BaseDAO
    {
        public SyncDBDAO() : base() { }
        public SyncDBDAO(nHibernateSession pSession) : base(pSession) { }
        public SyncDBDAO(ISessionFactory pFactory) : base(pFactory) { }

        /// <summary>The newest package of the terminal for this sync type, or null.</summary>
        public SyncDBMap GetSync(string pTerminalID, syncType pType)
        {
            int type = (int)pType;
            return Session.Query<SyncDBMap>().Where(m => m.TerminalID == pTerminalID && m.syncType == type)
                .OrderByDescending(m => m.ID).FirstOrDefault();
        }

        public void RemoveSyncDBSync(int pID)
        {
            InTransaction(s =>
            {
                SyncDBMap row = s.Get<SyncDBMap>(pID);
                if (row != null) s.Delete(row);
            });
        }

        // The terminal's user tables: users, their access groups, departments and fingerprint
        // templates, each keyed by the user's ID on the terminal (UserUID).
        private static readonly string[] s_userTables = { "DB_EMPLOYEE_T", "DB_EMPLOYEEGROUP_T", "DB_EMPLOYEEDEPTMAP_T", "DB_EMPLOYEEFP_T" };

        /// <summary>
        /// The users' package text, each user under the ID the terminal knows it by (the key): one
        /// transaction that empties the terminal's user tables (pEmptyTables) or clears these users'
        /// rows, then inserts them. Text literals have their single quotes doubled.
        /// </summary>
        public static string UserPackageSQL(IEnumerable<KeyValuePair<int, UserMap>> pUsers, bool pEmptyTables)
        {
            List<KeyValuePair<int, UserMap>> users = pUsers.ToList();
            StringBuilder sql = new StringBuilder("BEGIN TRANSACTION;\n");
            foreach (string table in s_userTables)
            {
                if (pEmptyTables) sql.AppendFormat("DELETE FROM {0};\n", table);
                else foreach (var u in users) sql.AppendFormat("DELETE FROM {0} WHERE UserUID = {1};\n", table, u.Key);
            }
            foreach (var u in users)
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

        /// <summary>
        /// Stores a package of pType for the terminal and flags the terminal to fetch it. With
        /// pReplace it replaces the terminal's earlier packages of that type; without, it is
        /// appended to the package of that type still waiting, if there is one.
        /// </summary>
        public void SavePackage(string pTerminalID, syncType pType, byte[] pPackage, bool pReplace)
        {
            int type = (int)pType;
            InTransaction(s =>
            {
                List<SyncDBMap> waiting = s.Query<SyncDBMap>().Where(m => m.TerminalID == pTerminalID && m.syncType == type)
                    .OrderBy(m => m.ID).ToList();
                SyncDBMap last = waiting.LastOrDefault();
                if (pReplace || last == null || last.SyncPackage == null)
                {
                    foreach (SyncDBMap row in waiting) s.Delete(row);
                    SyncDBMap map = new SyncDBMap();
                    map.TerminalID = pTerminalID;
                    map.syncType = type;
                    map.SyncPackage = pPackage;
                    s.Save(map);
                }
                else
                {
                    last.SyncPackage = last.SyncPackage.Concat(pPackage).ToArray();
                }
                SyncQueue.Flag(s, pTerminalID, pType);
            });
        }

        /// <summary>The newest registration or full sync package stored for the terminal, or null.</summary>
        public byte[] RegistrationPackage(string pTerminalID)
        {
            int reg = (int)syncType.REGISTRATION, full = (int)syncType.GETSYNCDB;
            SyncDBMap map = Session.Query<SyncDBMap>().Where(m => m.TerminalID == pTerminalID && (m.syncType == reg || m.syncType == full))
                .OrderByDescending(m => m.ID).FirstOrDefault();
            return map == null ? null : map.SyncPackage;
        }
    }
}
