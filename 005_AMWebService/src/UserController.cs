using System;
using System.Collections.Generic;
using System.Linq;
using AccessManagerCore;
using log4net;

namespace AMWebService
{
    /// <summary>
    /// Users between the terminals and the server: hands out the user changes queued for a
    /// terminal (removing what was sent) and stores the users a terminal adds, changes, deletes or
    /// registers with. The wire User is mapped the way the admin service (003) maps it.
    /// </summary>
    public class UserController : BaseController
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private nHibernateSession m_nSession;
        private UserDAO m_usr;
        private TerminalDAO m_term;
        private TerminalUserDAO m_termUser;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_usr.Dispose();
                m_term.Dispose();
                m_termUser.Dispose();
            }
        }

        public UserController(nHibernateSession nSession)
        {
            m_nSession = nSession;
            m_usr = new UserDAO(nSession.SessionFactory);
            m_term = new TerminalDAO(nSession.SessionFactory);
            m_termUser = new TerminalUserDAO(nSession.SessionFactory);
        }

        //---------- sync queue ------------

        /// <summary>The user rows queued for the terminal for an add, update or delete sync; empty for any other type.</summary>
        public IList<UserSyncMap> GetUserSyncList(syncType lastsync, string terminalID)
        {
            switch (lastsync)
            {
                case syncType.USERADD:
                case syncType.USERUPDATE:
                case syncType.USERDELETE:
                    return m_usr.getUserSync(SyncStatus(lastsync), terminalID);
                default:
                    return new List<UserSyncMap>();
            }
        }

        /// <summary>Message updates ride on the queued user updates: the users whose rows are waiting.</summary>
        public IList<UserSyncMap> GetUserMsgSyncList(string terminalID)
        {
            return m_usr.getUserSync("UPDATE", terminalID);
        }

        /// <summary>
        /// The queued users as the terminal receives them; each row is removed once read, also when
        /// its user is gone. Null when no user could be built.
        /// </summary>
        public User[] GetUsers(string terminalID, IList<UserSyncMap> usersynclist)
        {
            List<User> ret = new List<User>();
            foreach (UserSyncMap row in usersynclist)
            {
                User usr = ToWire(row);
                if (usr != null) ret.Add(usr);
                else Log.Error("No user found for sync row " + row.ID + ", user " + row.UserID);
                m_usr.RemoveUserSync(row.ID);
            }
            return ret.Count > 0 ? ret.ToArray() : null;
        }

        /// <summary>The users of the rows the terminal was told about in pSyncInfo; the rows go, and so does the flag once none is left.</summary>
        public User[] GetUsers2(string terminalID, SyncInfo pSyncInfo)
        {
            List<User> ret = new List<User>();
            List<int> sent = new List<int>();
            foreach (int id in pSyncInfo.SyncItemIDs)
            {
                UserSyncMap row = m_usr.RetrieveEquals<UserSyncMap>("ID", id).FirstOrDefault();
                if (row == null || row.TerminalID != terminalID) continue;
                User usr = ToWire(row);
                if (usr != null) ret.Add(usr);
                sent.Add(id);
            }
            m_term.removeSync(sent.ToArray(), pSyncInfo.SyncTypeID);
            return ret.Count > 0 ? ret.ToArray() : null;
        }

        public void RemoveUserSync(IList<UserSyncMap> pList)
        {
            foreach (UserSyncMap row in pList)
            {
                m_usr.RemoveUserSync(row.ID);
            }
        }

        /// <summary>Clears the terminal's flag for the sync type; for the queued kinds only once no row of it is left.</summary>
        public void RemoveMainUserSync(syncType lastsync, string terminalID)
        {
            if (lastsync == syncType.USERADD || lastsync == syncType.USERUPDATE || lastsync == syncType.USERDELETE)
                m_usr.CleanUserSync(lastsync, terminalID);
            else
                m_term.UnSync(terminalID, lastsync);
        }

        /// <summary>
        /// The messages of the listed users that have one; the message flag is then cleared (the
        /// update rows stay for the user sync). Null when no user has a message.
        /// </summary>
        public UserMsgInfo[] GetUserMsg(string terminalID, IList<UserSyncMap> usersynclist)
        {
            List<UserMsgInfo> ret = new List<UserMsgInfo>();
            foreach (string userID in usersynclist.Select(r => r.UserID).Distinct())
            {
                UserMap umap = m_usr.getUser(userID);
                if (umap == null) continue;
                string msg = umap.UserSMS_Email != null && !String.IsNullOrEmpty(umap.UserSMS_Email.UserMessage)
                    ? umap.UserSMS_Email.UserMessage : umap.Message;
                if (!String.IsNullOrEmpty(msg))
                    ret.Add(new UserMsgInfo { userID = umap.UserID, message = msg });
            }
            m_term.UnSync(terminalID, syncType.USERMSGUPDATE);
            return ret.Count > 0 ? ret.ToArray() : null;
        }

        /// <summary>
        /// The terminal reported the user IDs it holds: users it should hold but lacks are queued
        /// as adds, users it holds but should not are queued as deletes. It should hold every user
        /// with auto sync on, else the users assigned to it.
        /// </summary>
        public void compareUpdateUsers(string terminalID, UserIDInfo[] users)
        {
            HashSet<string> held = new HashSet<string>(users.Where(u => u != null && !String.IsNullOrEmpty(u.userID))
                .Select(u => u.userID.ToUpper()));
            bool autoSync;
            using (AppSettings settings = new AppSettings(m_nSession)) autoSync = settings.IsAutoSync;
            IEnumerable<string> expectedIDs = autoSync
                ? m_usr.RetrieveAll().Select(u => u.UserID)
                : m_termUser.getListTerminalUser(terminalID).Select(t => t.UserID);
            HashSet<string> expected = new HashSet<string>(expectedIDs.Where(u => u != null).Select(u => u.ToUpper()));

            m_usr.QueueUserSync(expected.Where(u => !held.Contains(u)).ToList(), "NEW", terminalID);
            m_usr.QueueUserSync(held.Where(u => !expected.Contains(u)).ToList(), "DELETE", terminalID);
        }

        //---------- users from a terminal ------------

        public bool IsUserExists(string userid)
        {
            return m_usr.getUser(userid) != null;
        }

        /// <summary>The ID the next new user gets (the terminal asks before it adds one).</summary>
        public long getNewUID()
        {
            return m_usr.GenerateID();
        }

        /// <summary>
        /// A master terminal registered with its users: they become the server's users, recorded as
        /// held by that terminal; nothing is queued (no other terminal is registered yet).
        /// </summary>
        public void AddMasterUsers(User[] users, string terminalID)
        {
            foreach (User usr in users ?? new User[0])
            {
                MergeUser(usr, terminalID, null);
            }
        }

        /// <summary>
        /// A terminal registering into a server that has users (merge): a user the server lacks is
        /// added with a new ID; every user is recorded as held by the terminal. The service queues
        /// the merged users for the terminals afterwards. The wire user has no time fields, so the
        /// terminal's time zone is only logged.
        /// </summary>
        public void MergeUser(User usr, string terminalID, string terminalWinTzInfo)
        {
            Log.Info(String.Format("MergeUser userid:{0} terminal:{1} tz:{2}", usr.userID, terminalID, terminalWinTzInfo));
            UserMap umap = m_usr.getUser(usr.userID);
            if (umap == null)
            {
                umap = new UserMap();
                umap.ID = m_usr.GenerateID();
                umap.UserID = usr.userID.ToUpper();
                AssignUserMap(usr, umap);
                m_usr.Save(umap, false);
                SaveFingerprints(usr, umap.UserID);
            }
            m_termUser.UserAddToTerminalDBSync(umap.UserID, terminalID, umap.ID);
        }

        /// <summary>
        /// Users the terminal added or changed: a known user is updated and queued for its other
        /// terminals, a new one is saved with a new ID, recorded on the terminal and queued for the
        /// other terminals.
        /// </summary>
        public void AddOrUpdateUsers(User[] users, string terminalID, bool autoSync)
        {
            foreach (User usr in users ?? new User[0])
            {
                UserMap umap = m_usr.getUser(usr.userID);
                if (umap == null)
                {
                    umap = new UserMap();
                    umap.ID = m_usr.GenerateID();
                    umap.UserID = usr.userID.ToUpper();
                    AssignUserMap(usr, umap);
                    m_usr.Save(umap, terminalID, autoSync);
                }
                else
                {
                    AssignUserMap(usr, umap);
                    m_usr.Update(umap, terminalID, autoSync);
                }
                SaveFingerprints(usr, umap.UserID);
            }
        }

        /// <summary>Users the terminal deleted: deleted here and queued as deletes for the terminals that have them.</summary>
        public void DeleteUsers(User[] users, string terminalID, bool autoSync)
        {
            foreach (User usr in users ?? new User[0])
            {
                Log.Info(String.Format("DeleteUsers userid:{0} from terminal:{1}", usr.userID, terminalID));
                m_usr.DeleteByUserID(usr.userID);
            }
        }

        //----------------- Support Function -------------------

        private static string SyncStatus(syncType pType)
        {
            return pType == syncType.USERADD ? "NEW" : pType == syncType.USERDELETE ? "DELETE" : "UPDATE";
        }

        /// <summary>The wire user of a queued row: the ID alone for a delete, else the stored user (null when gone).</summary>
        private User ToWire(UserSyncMap row)
        {
            if (row.Status == "DELETE")
                return new User { userID = row.UserID };
            UserMap umap = m_usr.getUser(row.UserID);
            return umap == null ? null : AssignUser(umap);
        }

        private User AssignUser(UserMap umap)
        {
            User usr = new User();
            usr.userID = umap.UserID;
            usr.firstName = umap.FirstName;
            usr.lastName = umap.LastName;
            usr.otherName = umap.OtherName;
            usr.password = String.IsNullOrEmpty(umap.Password) ? null : umap.Password;
            usr.cardsn = String.IsNullOrEmpty(umap.CardSN) ? null : umap.CardSN;
            AdminLevel level;
            if (Enum.TryParse(umap.AdminLevel, out level)) usr.adminLevel = level;
            usr.fingerprintSecurityLevel = (FingerprintSecurityLevel)umap.FPLevel;
            usr.fpgroupid = umap.FPGroupID;
            usr.status = new Status
            {
                active = umap.Active,
                autoMatch = umap.AutoMatch,
                fingerprint = umap.UseFP,
                password = umap.UsePass,
                smartCard = umap.UseCard
            };
            usr.groupID = umap.UserGroupMap.Select(g => g.GroupID).ToArray();
            usr.departmentID = umap.UserDeptMap.Select(d => d.DeptID).ToArray();
            List<AccessManagerWebAPI.Fingerprint> fps = new List<AccessManagerWebAPI.Fingerprint>();
            AddFingerprint(fps, umap.UserID, TERMINAL_FPTYPE.SMALL_AM, FPType.FAM);
            AddFingerprint(fps, umap.UserID, TERMINAL_FPTYPE.MORPHO, FPType.FLI);
            usr.fingerprints = fps.ToArray();
            return usr;
        }

        private void AddFingerprint(List<AccessManagerWebAPI.Fingerprint> pList, string pUserID, TERMINAL_FPTYPE pReader, FPType pType)
        {
            UserFPMap fp = m_usr.getUserFP(pUserID, pReader).FirstOrDefault(f => f.FPTemplate != null && f.FPTemplate.Length > 0);
            if (fp != null)
                pList.Add(new AccessManagerWebAPI.Fingerprint { fpType = pType, image = fp.FPTemplate });
        }

        /// <summary>Copies the wire user's fields onto umap; groups and departments only when the terminal sent them.</summary>
        private void AssignUserMap(User usr, UserMap umap)
        {
            umap.FirstName = usr.firstName ?? "";
            umap.LastName = usr.lastName ?? "";
            umap.OtherName = usr.otherName ?? "";
            umap.Password = usr.password ?? "";
            // As in the admin service: without a card number the card number is the user's ID.
            umap.CardSN = String.IsNullOrEmpty(usr.cardsn) ? umap.ID.ToString() : usr.cardsn;
            umap.AdminLevel = usr.adminLevel.ToString();
            umap.FPLevel = (int)usr.fingerprintSecurityLevel;
            umap.FPGroupID = usr.fpgroupid;
            if (umap.Message == null) umap.Message = "";
            if (usr.status != null)
            {
                umap.Active = usr.status.active;
                umap.AutoMatch = usr.status.autoMatch;
                umap.UseFP = usr.status.fingerprint;
                umap.UsePass = usr.status.password;
                umap.UseCard = usr.status.smartCard && !String.IsNullOrEmpty(usr.cardsn);
            }
            if (usr.groupID != null) umap.UpdateUserGroups(usr.groupID.ToList());
            if (usr.departmentID != null) umap.UpdateUserDepartments(usr.departmentID.ToList());
        }

        /// <summary>Stores the first template of each reader family the terminal sent, replacing the stored one.</summary>
        private void SaveFingerprints(User usr, string pUserID)
        {
            if (usr.fingerprints == null) return;
            foreach (FPType type in new[] { FPType.FAM, FPType.FLI })
            {
                AccessManagerWebAPI.Fingerprint fp = usr.fingerprints.FirstOrDefault(f => f != null && f.fpType == type && f.image != null && f.image.Length > 0);
                if (fp == null) continue;
                TERMINAL_FPTYPE reader = type == FPType.FAM ? TERMINAL_FPTYPE.SMALL_AM : TERMINAL_FPTYPE.MORPHO;
                UserFPMap fpmap = m_usr.getUserFP(pUserID, reader).FirstOrDefault() ?? new UserFPMap();
                fpmap.UserID = pUserID;
                fpmap.FP_Type = type.ToString();
                fpmap.FPTemplate = fp.image;
                m_usr.SaveOrUpdateUserFP(fpmap);
            }
        }
    }
}
