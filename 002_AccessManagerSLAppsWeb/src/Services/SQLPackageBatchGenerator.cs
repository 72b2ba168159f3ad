using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AccessManagerCore;

namespace AccessManager_SL_Apps.Web.Services
{
    /// <summary>
    /// Builds the users' package of a terminal for TerminalUserUpdate in maintenance mode, where the
    /// user changes are not queued one by one: the SQL that the terminal runs on its own database to
    /// hold the users assigned to it, each under the ID the terminal knows it by (its uniqueID), built
    /// as the other parts' user package is (SyncDBDAO.UserPackageSQL).
    /// </summary>
    public class SQLPackageBatchGenerator
    {
        /// <summary>
        /// Stores the package of the terminal's users: with pUpdate as a user update (USERSYNC, added
        /// to one still waiting), else as its sync database (GETSYNCDB, replacing an earlier one).
        /// With pIsDBSync it first empties the terminal's user tables; else it replaces only these users.
        /// </summary>
        public void createUserSQL_Package(string pTerminalID, bool pUpdate, bool pIsDBSync)
        {
            string sql;
            using (TerminalUserDAO lTerminalUserDAO = new TerminalUserDAO(nHibernateSession.Instance))
            using (UserDAO lUserDAO = new UserDAO(nHibernateSession.Instance))
            {
                sql = SyncDBDAO.UserPackageSQL(lTerminalUserDAO.getListTerminalUser(pTerminalID)
                    .Select(t => new KeyValuePair<int, UserMap>(t.uniqueID, lUserDAO.getUser(t.UserID))).Where(u => u.Value != null), pIsDBSync);
            }

            using (SyncDBDAO lSyncDAO = new SyncDBDAO(nHibernateSession.Instance))
            {
                lSyncDAO.SavePackage(pTerminalID, pUpdate ? syncType.USERSYNC : syncType.GETSYNCDB, Encoding.UTF8.GetBytes(sql), !pUpdate);
            }
        }
    }
}
