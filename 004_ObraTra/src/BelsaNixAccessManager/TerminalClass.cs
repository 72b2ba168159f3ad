/*
 * Static helpers that read and change terminal records, terminal settings, terminal-department
 * links and terminal-user assignments through NHibernate-backed DAO classes. Each method takes the
 * shared session object from nHibernateSession, builds a DAO for one call or a short sequence of
 * calls, and disposes the DAO in a finally block. Two checks use newInstance instead of Instance.
 * Most methods catch exceptions, write the message into the optional AccessError, and return a
 * default such as an empty list, null, false or a sentinel id, so callers must inspect AccessError
 * to tell a failure from an empty result. List getters can sort with GenericComparer and reverse
 * the order for "desc".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AccessManagerCore;
using ObraTra.Account;
using nHibernate = NHibernate;
using ObraTra.BelsaNixAccessManager;
using System.Web;
using System.Web.UI;
using NHibernate;
using AccessManagerCore.LogMe;

namespace ObraTra.BelsaNixAccessManager
{
    /// <summary>
    /// Every member is static; the only state kept between calls is currentTerminal.
    /// </summary>
    public class TerminalClass
    {
        /// <summary>
        /// Static, so a single value is shared by every caller in the process, which in a web
        /// application means across all requests and users; it starts as an empty string.
        /// </summary>
        public static string currentTerminal = "";
        /// <summary>
        /// Loads every terminal row, optionally sorts it, and returns it. Sorting runs only when
        /// both pSortExpression and pSortDirection are non-null. The reverse runs whenever
        /// pSortDirection is "desc" in any letter case, so "DESC" with a null expression reverses
        /// the unsorted DAO order. On any exception the message goes to pError and the empty list
        /// created up front is returned.
        /// </summary>
        public static List<TerminalMap> GetAllTerminals(string pSortExpression, string pSortDirection, AccessError pError)
        {

            TerminalDAO terminalDAO = null;
            nHibernateSession NHsession = null;
            List<TerminalMap> terminalsList = new List<TerminalMap>();

            try
            {
                NHsession = nHibernateSession.Instance;
                terminalDAO = new TerminalDAO(NHsession.SessionFactory);
                IList<TerminalMap> mTerminals = new List<TerminalMap>();
                mTerminals = terminalDAO.RetrieveAll<TerminalMap>(SessionAction.OpenSessionThenCloseSession);

                // The DAO result is typed as IList, and this cast needs its concrete type to be
                // List<TerminalMap>; a failing cast is handled by the catch like any other error.
                terminalsList = (List<TerminalMap>)mTerminals;

                if (pSortExpression != null && pSortDirection != null)
                {
                    // The comparer is built from the sort expression string. Ascending order comes
                    // from this sort, and descending order comes from the Reverse below rather
                    // than from the comparer.
                    terminalsList.Sort(new GenericComparer<TerminalMap>(pSortExpression));
                }
                if (pSortDirection != null && pSortDirection.ToLower() == "desc")
                {
                    terminalsList.Reverse();
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetAllTerminals exception: " + ex.Message);
            }
            finally
            {
                if (terminalDAO != null)
                {
                    terminalDAO.Dispose();
                }
            }

            return terminalsList;
        }

        /// <summary>
        /// Returns the terminals linked to a department, or all terminals when deptID is -1. For a
        /// real department the links are loaded first and each TerminalID is resolved one at a
        /// time. Links whose terminal lookup returns null are skipped, so three links with one
        /// missing terminal yield a two-item list. Sorting and error handling follow
        /// GetAllTerminals.
        /// </summary>
        public static List<TerminalMap> GetTerminalsByDeptID(int deptID, string pSortExpression , string pSortDirection , AccessError pError)
        {
            TerminalDAO terminalDAO = null;
            nHibernateSession NHsession = null;
            List<TerminalMap> terminalsList = new List<TerminalMap>();

            try
            {

                NHsession = nHibernateSession.Instance;
                
                // -1 is the sentinel for no department filter; any other value, including 0, is
                // treated as a department id.
                if (deptID != -1)
                {
                    TerminalDeptDAO tdDao = new TerminalDeptDAO(NHsession.SessionFactory);
                    List<TerminalDept> tmList = tdDao.GetTerminalDeptsByDeptID(deptID);
                    terminalDAO = new TerminalDAO(NHsession.SessionFactory);


                    IList<TerminalMap> tmap = new List<TerminalMap>();
                    
                    foreach (TerminalDept td in tmList)
                    {
                        // There is one lookup per link, so the number of DAO calls grows with the
                        // department's link count.
                        TerminalMap tm = terminalDAO.getTerminalByTerminalID(td.TerminalID);
                        if (tm != null)
                        {
                            tmap.Add(tm);
                        }
                    }
                    // tmap was created as a List<TerminalMap>, so this cast cannot fail.
                    terminalsList = (List<TerminalMap>)tmap; ;
                }
                else
                {
                    terminalDAO = new TerminalDAO(NHsession.SessionFactory);

                    IList<TerminalMap> tmap = new List<TerminalMap>();
                    // This is the same unfiltered load as GetAllTerminals; the cast below depends
                    // on the DAO returning a List<TerminalMap>.
                    tmap = terminalDAO.RetrieveAll<TerminalMap>(SessionAction.OpenSessionThenCloseSession);

                    terminalsList = (List<TerminalMap>)tmap;
                }

                if (pSortExpression != null && pSortDirection != null)
                {
                    terminalsList.Sort(new GenericComparer<TerminalMap>(pSortExpression));
                }
                if (pSortDirection != null && pSortDirection.ToLower() == "desc")
                {
                    terminalsList.Reverse();
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetAllTerminals exception: " + ex.Message);
            }
            finally
            {
                if (terminalDAO != null)
                {
                    terminalDAO.Dispose();
                }
            }

            return terminalsList;
        }

        /// <summary>
        /// Returns the raw TerminalDept link rows for the department without resolving them to
        /// terminals and without sorting. On error the empty list is returned and the message is
        /// written to pError.
        /// </summary>
        public static List<TerminalDept> GetUnregisterTerminalsByDeptID(int deptID, AccessError pError)
        {
            TerminalDAO terminalDAO = null;
            nHibernateSession NHsession = null;
            List<TerminalDept> terminalsDeptList = new List<TerminalDept>();

            try
            {

                NHsession = nHibernateSession.Instance;

                TerminalDeptDAO tdDao = new TerminalDeptDAO(NHsession.SessionFactory);
                // Unlike GetTerminalsByDeptID there is no -1 case here; the id goes straight to
                // the DAO.
                terminalsDeptList = tdDao.GetTerminalDeptsByDeptID(deptID);
                
              
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetAllTerminals exception: " + ex.Message);
            }
            finally
            {
                if (terminalDAO != null)
                {
                    terminalDAO.Dispose();
                }
            }

            return terminalsDeptList;
        }

        /// <summary>
        /// Looks up one terminal by its string id. The DAO is created before the try, so a failure
        /// there reaches the caller instead of pError. If the lookup throws, the blank TerminalMap
        /// created below is returned, not null. If the lookup returns null, null is returned.
        /// </summary>
        public static TerminalMap GetTerminalByTerminalID(String pTerminalID, AccessError pError)
        {
            nHibernateSession NHsession = nHibernateSession.Instance;
            TerminalDAO terminalDAO = new TerminalDAO(NHsession.SessionFactory);
            // This is the result on exception; callers cannot tell it from a real terminal without
            // checking pError.
            TerminalMap Terminal = new TerminalMap();
            try
            {
                Terminal = terminalDAO.getTerminalByTerminalID(pTerminalID);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetTerminalByTerminalID exception: " + ex.Message);
            }
            finally
            {
                terminalDAO.Dispose();
            }
            return Terminal;
        }

        /// <summary>
        /// Returns the sync rows the DAO holds for one terminal id, or an empty list when the DAO
        /// call or the cast to List&lt;TerminalSyncMap&gt; throws.
        /// </summary>
        public static List<TerminalSyncMap> GetTerminalSyncData(string pTerminalID, AccessError pError)
        {
            nHibernateSession NHsession = nHibernateSession.Instance;
            TerminalDAO terminalDAO = new TerminalDAO(NHsession.SessionFactory);
            List<TerminalSyncMap> tsmaplist = new List<TerminalSyncMap>();
            try
            {
                tsmaplist = (List<TerminalSyncMap>)terminalDAO.getTerminalSyncData(pTerminalID);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetTerminalSyncData exception: " + ex.Message);
            }
            finally
            {
                terminalDAO.Dispose();
            }
            return tsmaplist;
        }

        /// <summary>
        /// Searches an in-memory list, not the database, for entries whose UserID equals pUserID
        /// using case-sensitive ordinal string equality. It returns the uniqueID of the first match
        /// in list order, or -1 when none match; for example, entries for "u1" with uniqueIDs 5 and
        /// 9 give 5. The list is passed by ref but is never reassigned or modified. A null list
        /// makes Where throw ArgumentNullException, which is not caught here.
        /// </summary>
        public static int GetExistingTermUserUid(ref List<TerminalUserMap> TargetTermUserList, string pUserID)
        {
            List<TerminalUserMap> tumap = TargetTermUserList.Where<TerminalUserMap>(usr => usr.UserID == pUserID).ToList<TerminalUserMap>();

            List<TerminalUserMap> tmapTerminalUser = null;
                   
            
            tmapTerminalUser = new List<TerminalUserMap>();
            tmapTerminalUser = tumap;

            // -1 means the user is not in this terminal list. GetExistingAccessUserUid uses -2 for
            // its own not-found case, so the two sentinels stay distinct.
            int xuid = -1;
            if (tmapTerminalUser.Count >= 1)
            {
                xuid = tmapTerminalUser[0].uniqueID;
            }
            else
            {
                xuid = -1; //cannot find
            }

            return xuid;
        }

        /// <summary>
        /// Returns the database ID of the access user with the given user id, or -2 when no user is
        /// found. Because xuid starts at -2 and the catch leaves it unchanged, a failing query also
        /// returns -2. Only pError distinguishes that case from a missing user.
        /// </summary>
        public static int GetExistingAccessUserUid(string pUserID, AccessError pError)
        {
            int xuid = -2;
            UserDAO uDAO = null;
            nHibernateSession NHsession = null;
            UserMap umap = null;
            try
            {
                NHsession = nHibernateSession.Instance;
                // This DAO is built from the session object itself, while the terminal DAOs above
                // take its SessionFactory.
                uDAO = new UserDAO(NHsession);
                umap = uDAO.getUser(pUserID);
                if (umap != null)
                {
                    xuid = umap.ID;
                }
                else
                {
                    xuid = -2; //cannot find
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetExistingAccessUserUid exception: " + ex.Message);
            }
            finally
            {
                if (uDAO != null)
                {
                    uDAO.Dispose();
                }
            }

            return xuid;
        }
        /// <summary>
        /// Applies the same load, sort and reverse rules as GetAllTerminals to terminal settings
        /// rows, returning the empty list and setting pError on failure.
        /// </summary>
        public static List<TerminalSettingsMap> GetAllTerminalSettings(string pSortExpression, string pSortDirection, AccessError pError)
        {

            TerminalSettingsDAO terminalDAO = null;
            nHibernateSession NHsession = null;
            List<TerminalSettingsMap> terminalSettingsList = new List<TerminalSettingsMap>();

            try
            {
                NHsession = nHibernateSession.Instance;
                terminalDAO = new TerminalSettingsDAO(NHsession);
                IList<TerminalSettingsMap> mTerminalSettings = new List<TerminalSettingsMap>();
                mTerminalSettings = terminalDAO.RetrieveAll<TerminalSettingsMap>(SessionAction.OpenSessionThenCloseSession);

                terminalSettingsList = (List<TerminalSettingsMap>)mTerminalSettings;

                if (pSortExpression != null && pSortDirection != null)
                {
                    terminalSettingsList.Sort(new GenericComparer<TerminalSettingsMap>(pSortExpression));
                }
                if (pSortDirection != null && pSortDirection.ToLower() == "desc")
                {
                    terminalSettingsList.Reverse();
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetAllTerminalSettings exception: " + ex.Message);
            }
            finally
            {
                if (terminalDAO != null)
                {
                    terminalDAO.Dispose();
                }
            }

            return terminalSettingsList;
        }
        /// <summary>
        /// Deletes the settings row through DeleteByName, using the terminal group as the name;
        /// failures only set pError.
        /// </summary>
        public static void DeleteTerminalSetting(string pTerminalGroup, AccessError pError)
        {
            nHibernateSession nhSession = nHibernateSession.Instance;
            TerminalSettingsDAO terminalDAO = new TerminalSettingsDAO(nhSession);
            try
            {
                terminalDAO.DeleteByName(pTerminalGroup);             
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteTerminalSetting exception: " + ex.Message);
            }
            finally
            {
                terminalDAO.Dispose();
            }
        }
        /// <summary>
        /// Returns the first row from GetAllTerminalSetting, or null when there are none or the
        /// query throws. The return inside the try still runs the finally, so the DAO is disposed
        /// on every path.
        /// </summary>
        public static TerminalSettingsMap GetTerminalSettings(AccessError pError)
        {
            nHibernateSession nhSession = nHibernateSession.Instance;
            TerminalSettingsDAO terminalDAO = new TerminalSettingsDAO(nhSession);

            try
            {
                IList<TerminalSettingsMap> tsms = terminalDAO.GetAllTerminalSetting();
                // With several rows only index 0 is returned, and which row that is depends on the
                // DAO's ordering.
                if (tsms.Count > 0)
                    return tsms[0];
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetTerminalSettings exception: " + ex.Message);
            }
            finally
            {
                terminalDAO.Dispose();
            }
            return null;
        }
        /// <summary>
        /// Returns the settings row for one terminal group, or null when the DAO finds none or
        /// throws.
        /// </summary>
        public static TerminalSettingsMap GetTerminalSettingByTerminalGroup(string pTerminalGroup, AccessError pError)
        {
            nHibernateSession nhSession = nHibernateSession.Instance;
            TerminalSettingsDAO terminalDAO = new TerminalSettingsDAO(nhSession);
            TerminalSettingsMap tsm = null;

            try
            {
                tsm = terminalDAO.GetTerminalSettingByTerminalGroup(pTerminalGroup);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetTerminalSettingByTerminalGroup exception: " + ex.Message);
            }
            finally
            {
                terminalDAO.Dispose();
            }
            return tsm;
        }
        /// <summary>
        /// Asks the DAO whether the given terminal group id is attached. result starts as true, so
        /// if the query throws the method reports the group as attached.
        /// </summary>
        public static bool IsTerminalGroupAttached(int pTerminalGroupID, AccessError pError)
        {
            bool result = true;
            // newInstance is used here and in IsTerminalSettingByIPAddressExist, whereas the other
            // methods use Instance.
            nHibernateSession nhSession = nHibernateSession.newInstance;
            TerminalDAO tdao = new TerminalDAO(nhSession);

            try
            {
                result = tdao.IsTerminalGroupAttached(pTerminalGroupID);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("IsTerminalGroupAttached exception: " + ex.Message);
            }
            finally
            {
                tdao.Dispose();
            }
            return result;
        }
        /// <summary>
        /// Returns true only when a settings row is found for that IP address; it returns false
        /// when none is found or the query throws.
        /// </summary>
        public static bool IsTerminalSettingByIPAddressExist(string pIPAddress, AccessError pError)
        {
            bool result = false;
            nHibernateSession nhSession = nHibernateSession.newInstance;
            TerminalSettingsDAO terminalDAO = new TerminalSettingsDAO(nhSession);

            try
            {
                TerminalSettingsMap tsmap = terminalDAO.GetTerminalSettingByTerminalGroupByIPAddress(pIPAddress);
                if (tsmap != null)
                    result = true;
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("IsTerminalSettingByIPAddressExist exception: " + ex.Message);
            }
            finally
            {
                terminalDAO.Dispose();
            }
            return result;
        }
        /// <summary>
        /// Saves a new terminal settings row after three checks, in this order. The group name must
        /// be at most 15 characters, no row may already have the same group, and no row may already
        /// have the same access_server_ip. The first failing check writes its message to pError and
        /// returns without saving; for example, a 16-character group is rejected even if it is
        /// otherwise unique, while 15 characters passes.
        /// </summary>
        public static void SetupTerminalSettings(TerminalSettingsMap tsmap, AccessError pError)
        {
            nHibernateSession nhSession = nHibernateSession.Instance;
            TerminalSettingsDAO terminalDAO = new TerminalSettingsDAO(nhSession);

            try
            {
                // This lookup runs before the length check, so an over-long group still costs one
                // query.
                TerminalSettingsMap tmap = terminalDAO.GetTerminalSettingByTerminalGroup(tsmap.Terminal_Group);
                if (tsmap.Terminal_Group.Length > 15)
                {
                    // These validation messages need a non-null pError. With a null pError the
                    // call throws, the catch skips reporting, and nothing is saved.
                    pError.SetErrorMessage("Terminal Group [" + tsmap.Terminal_Group + "] cannot be more than 15 characters");
                    return;
                }
                if (tmap != null)
                {
                    pError.SetErrorMessage("Terminal group [" + tsmap.Terminal_Group + "] already exist in database");
                    return;                
                }
                // Looks up an existing row by access_server_ip; a hit blocks the save, so this
                // method never adds a second row with the same IP.
                tmap = terminalDAO.GetTerminalSettingByTerminalGroupByIPAddress(tsmap.access_server_ip);
                if (tmap != null)
                {
                    pError.SetErrorMessage("Server IP address [" + tsmap.access_server_ip + "] already exist in database");
                    return;
                } 
                
                // Reached only when all three checks pass.
                terminalDAO.Save(tsmap);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("SetupTerminalSettings exception: " + ex.Message);
            }
            finally
            {
                terminalDAO.Dispose();
            }
        }
        /// <summary>
        /// Updates an existing settings row after the same 15-character limit used by
        /// SetupTerminalSettings and a name check in the DAO. The DAO receives both the group name
        /// and the server IP, and a true result blocks the update with an error in pError. As in
        /// SetupTerminalSettings, the validation messages need a non-null pError.
        /// </summary>
        public static void UpdateTerminalSettings(TerminalSettingsMap updateTerminalSetting, AccessError pError)
        {
            nHibernateSession nhSession = nHibernateSession.Instance;
            TerminalSettingsDAO terminalDAO = new TerminalSettingsDAO(nhSession);

            try
            {
                if (updateTerminalSetting.Terminal_Group.Length > 15)
                {
                    pError.SetErrorMessage("Terminal Group [" + updateTerminalSetting.Terminal_Group + "] cannot be more than 15 characters");
                    return;
                }
                bool groupNameExists = terminalDAO.CheckTerminalGroupNameExists(updateTerminalSetting.Terminal_Group,updateTerminalSetting.access_server_ip);
                if (groupNameExists)
                {
                    pError.SetErrorMessage("Terminal Group name already exist in database");
                    return;
                }


                // Reached only when both checks pass.
                terminalDAO.Update(updateTerminalSetting);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("UpdateTerminalSettings exception: " + ex.Message);
            }
            finally
            {
                terminalDAO.Dispose();
            }
        }

        /// <summary>
        /// Loads every terminal-user assignment without filtering or sorting.
        /// </summary>
        public static List<TerminalUserMap> GetAllTerminalUserList(AccessError pError)
        {
            TerminalUserDAO terminalUserDAO = null;
            IList<TerminalUserMap> terminalUserList = new List<TerminalUserMap>();
            nHibernateSession NHsession = null;
            try
            {
                NHsession = nHibernateSession.Instance;
                terminalUserDAO = new TerminalUserDAO(NHsession.SessionFactory);
                terminalUserList = terminalUserDAO.RetrieveAll<TerminalUserMap>(SessionAction.OpenSessionThenCloseSession);

 
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetAllTerminalUserList exception: " + ex.Message);
            }
            finally
            {
                if (terminalUserDAO != null)
                {
                    terminalUserDAO.Dispose();
                }
            }

            // The cast sits outside the try, so it is not caught. After a failed load the variable
            // still holds the List created above, so the cast succeeds and an empty list is
            // returned.
            return (List<TerminalUserMap>)terminalUserList;
        }


        /// <summary>
        /// Returns the users assigned to one terminal id, unsorted; the same uncaught cast on
        /// return applies as in GetAllTerminalUserList.
        /// </summary>
        public static List<TerminalUserMap> GetTerminalUserList(string terminalID, AccessError pError)
        {
            TerminalUserDAO terminalUserDAO = null;
            IList<TerminalUserMap> terminalUserList = new List<TerminalUserMap>();
            nHibernateSession NHsession = null;
            try
            {
                NHsession = nHibernateSession.Instance;
                terminalUserDAO = new TerminalUserDAO(NHsession.SessionFactory);

                terminalUserList = terminalUserDAO.getListTerminalUser(terminalID);

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetTerminalUserList exception: " + ex.Message);
            }
            finally
            {
                if (terminalUserDAO != null)
                {
                    terminalUserDAO.Dispose();
                }
            }

            return (List<TerminalUserMap>)terminalUserList;
        }
        /// <summary>
        /// Returns the user list for a terminal, or for the access manager itself when pTerminalID
        /// is "Access", then applies the shared sort and reverse rules.
        /// </summary>
        public static List<TerminalUserMap> GetAllTerminalUserListByTerminalID(string pSortExpression,
            string pSortDirection, string pTerminalID, AccessError pError)
        {
            TerminalUserDAO terminalUserDAO = null;
            nHibernateSession NHsession = null;
            List<TerminalUserMap> terminalUserList = new List<TerminalUserMap>();

            try
            {
                NHsession = nHibernateSession.Instance;
                terminalUserDAO = new TerminalUserDAO(NHsession.SessionFactory);
                IList<TerminalUserMap> mTerminalUser = new List<TerminalUserMap>();
                // This is an exact, case-sensitive match, so "access" goes to the per-terminal
                // query with that string as the terminal id.
                if (pTerminalID == "Access")
                {
                    mTerminalUser = terminalUserDAO.getListAccessManagerUser();
                }
                else
                {
                    mTerminalUser = terminalUserDAO.getListTerminalUser(pTerminalID);
                }
                
                terminalUserList = (List<TerminalUserMap>)mTerminalUser;

                if (pSortExpression != null && pSortDirection != null)
                {
                    terminalUserList.Sort(new GenericComparer<TerminalUserMap>(pSortExpression));
                }
                if (pSortDirection != null && pSortDirection.ToLower() == "desc")
                {
                    terminalUserList.Reverse();
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetAllTerminalUserListByTerminalID exception: " + ex.Message);
            }
            finally
            {
                if (terminalUserDAO != null)
                {
                    terminalUserDAO.Dispose();
                }
            }

            return terminalUserList;
        }
        /// <summary>
        /// Returns what the DAO reports for the user and terminal pair, or false if the query
        /// throws, so an error reads as "not assigned".
        /// </summary>
        public static bool IsTerminalUserExist(string pUserID, string pTerminalID, AccessError pError)
        {
            nHibernateSession nhSession = nHibernateSession.Instance;
            TerminalUserDAO tudao = new TerminalUserDAO(nhSession.SessionFactory);
            bool result = false;
            try
            {
                result = tudao.IsTerminalUserExist(pUserID, pTerminalID);               
            
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("IsTerminalUserExist exception: " + ex.Message);
            }
            finally
            {
                tudao.Dispose();
            }
            return result;
        }
        /// <summary>
        /// Passes the user id, terminal id and uid to the DAO's sync add; errors only set pError.
        /// </summary>
        public static void AddTerminalUserDBSync(string pUserID, string pTerminalID, int pUID, AccessError pError)
        {
            nHibernateSession nhSession = nHibernateSession.Instance;
            TerminalUserDAO tudao = new TerminalUserDAO(nhSession.SessionFactory);

            try
            {                
                tudao.UserAddToTerminalDBSync(pUserID, pTerminalID, pUID);
                
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("AddTerminalUserDBSync exception: " + ex.Message);
            }
            finally
            {
                tudao.Dispose();
            }
        }

        /// <summary>
        /// Sets the stored uid value for the given terminal to 0 through the DAO. There is no try
        /// block or AccessError here, so any exception goes to the caller.
        /// </summary>
        public static void resetTerminalUserUid(string destTermianl)
        {
            nHibernateSession nhSession = nHibernateSession.Instance;
            TerminalUserDAO tudao = new TerminalUserDAO(nhSession.SessionFactory);

            tudao.updateTerminalUserUid(destTermianl, 0);
        }

        /// <summary>
        /// Removes, through the DAO's sync delete, the assignments for one terminal id. On failure,
        /// the message written to pError carries the DAO method name rather than this method's
        /// name.
        /// </summary>
        public static void DeleteAllTerminalUserDBSync(string pTerminalID, AccessError pError)
        {
            nHibernateSession nhSession = nHibernateSession.Instance;
            TerminalUserDAO tudao = new TerminalUserDAO(nhSession.SessionFactory);
            try
            {
                tudao.DeleteFromTerminalByTerminalIDDBSync(pTerminalID);
                
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteFromTerminalByTerminalIDDBSync exception: " + ex.Message);
            }
            finally
            {
                tudao.Dispose();
            }
        }

        /// <summary>
        /// Assigns a user to a terminal through the DAO without a uid; AddTerminalUserDBSync is the
        /// variant that also passes the uid.
        /// </summary>
        public static void AddTerminalUser(string pUserID, string pTerminalID, AccessError pError)
        {
            nHibernateSession nhSession = nHibernateSession.Instance;
            TerminalUserDAO tudao = new TerminalUserDAO(nhSession.SessionFactory);

            try
            {                
                tudao.UserAddToTerminal(pUserID, pTerminalID);
                               
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("AddTerminalUser exception: " + ex.Message);
            }
            finally
            {
                tudao.Dispose();
            }
        }

        /// <summary>
        /// Removes one user's assignment from one terminal; failures only set pError.
        /// </summary>
        public static void DeleteTerminalUser(string pUserID, string pTerminalID, AccessError pError)
        {
            nHibernateSession nhSession = nHibernateSession.Instance;
            TerminalUserDAO tudao = new TerminalUserDAO(nhSession.SessionFactory);

            try
            {              
                tudao.DeleteFromTerminal(pUserID, pTerminalID);               
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteTerminalUser exception: " + ex.Message);
            }
            finally
            {
                tudao.Dispose();
            }
        }
    }
}
