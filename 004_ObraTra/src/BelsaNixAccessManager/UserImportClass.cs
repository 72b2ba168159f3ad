using System;
using System.Collections.Generic;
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
                    syncDAO.SavePackage(m_terminalID, pType, Encoding.UTF8.GetBytes(SyncDBDAO.UserPackageSQL(m_users.Select(u => new KeyValuePair<int, UserMap>(u.ID, u)), m_isDBSync)), pReplace);
                }
            }
            catch (Exception e)
            {
                pError.SetErrorMessage("Create user package exception: " + e.Message);
            }
        }
    }
}

namespace ObraTra.Account { }
namespace AccessManagerWebAPI { }
