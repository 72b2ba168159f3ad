/*
 * Rebuilds the set of users assigned to a terminal, then packages those users for import. Each
 * public entry point turns a list of user id strings into a full list of TerminalUserMap entries:
 * Add merges with the stored list, Delete subtracts from it, and Sync replaces it. All three pass
 * the list to Userterminalfunction. That method deletes every stored row for the terminal, writes
 * the list back one row at a time, reloads it, and feeds each matching user to a UserImportClass
 * before building its SQL package. Errors travel through AccessError objects and end up in the
 * caller's UsersToTermStatus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using AccessManagerCore;
using AccessManagerWebAPI.controller;
using log4net;
using log4net.Config;


namespace AccessManagerWebAPI
{
    public class UserstoTerminalController
    {
        private nHibernateSession m_nSession;
        private TerminalDAO m_term;
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public UserstoTerminalController(nHibernateSession nSession)
	    {
            m_nSession = nSession;
            m_term = new TerminalDAO(m_nSession.SessionFactory);
	    }

  
        /// <summary>
        /// Keeps every stored mapping and appends a new one, with -1 as the third argument, for
        /// each id not already mapped; an id that is already present keeps its existing entry. For
        /// example, stored {A, B} with userList {B, C} yields {A, B, C}. Each element of userList
        /// is cast to string, so a non-string element throws InvalidCastException.
        /// </summary>
        public void AddUserstoTerminal(string terminalID, ArrayList userList, ref UsersToTermStatus pStatus)
        {
            AccessError accessError = new AccessError();
            TerminalUserMap termuserMap = null;
            AccessError pError = new AccessError();
            List<TerminalUserMap> termUserList = new List<TerminalUserMap>();
            
            accessError = new AccessError();
            termUserList = GetTerminalUserList(terminalID, accessError);
            // A failed read stops here before anything is deleted, so the terminal's stored rows
            // stay as they were.
            if (!accessError.NoErrorStatus)
            {
                pStatus.StatusMSG = accessError.ErrorMessage;
                pStatus.StatusType = InfoType.ERROR;
                return;
            }
            foreach (string uid in userList)
            {
                TerminalUserMap tmap = termUserList.Find((umap) =>
                {
                    return umap.UserID == uid;
                });
                if (tmap == null)//hindi pa exist sa database
                {

                    termuserMap = new TerminalUserMap(terminalID, uid, -1);
                    termUserList.Add(termuserMap);
                }
            }
            Userterminalfunction(termUserList, terminalID, accessError, pStatus);
        }


        /// <summary>
        /// Removes one stored mapping for each matching id and ignores ids that have no mapping.
        /// For example, stored {A, B, C} with userList {B, X} yields {A, C}.
        /// </summary>
        public void DeleteUsersfromTerminal(string terminalID, ArrayList userList, ref UsersToTermStatus pStatus)
        {
            AccessError accessError = new AccessError();
            AccessError pError = new AccessError();
            List<TerminalUserMap> termUserList = new List<TerminalUserMap>();

            accessError = new AccessError();
            termUserList = GetTerminalUserList(terminalID, accessError);
            if (!accessError.NoErrorStatus)
            {
                pStatus.StatusMSG = accessError.ErrorMessage;
                pStatus.StatusType = InfoType.ERROR;
                return;
            }
            
            foreach (string uid in userList)
            {
                TerminalUserMap tmap = termUserList.Find((umap) => 
                    {
                        return umap.UserID == uid;
                    });
                // Find returns the first match and Remove drops only that entry, so if an id were
                // stored twice, one copy would remain.
                if (tmap != null)
                {
                    termUserList.Remove(tmap);
                }
            }
            Userterminalfunction(termUserList, terminalID, accessError, pStatus);
           
        }

        /// <summary>
        /// Ignores what is stored and builds the list only from userList, so any user not in
        /// userList is unassigned. Duplicate ids in userList produce duplicate entries.
        /// </summary>
        public void SyncUserstoTerminal(string terminalID, ArrayList userList, ref UsersToTermStatus pStatus )
        {
            AccessError accessError = new AccessError();

            TerminalUserMap termuserMap = null;
            AccessError pError = new AccessError();

            List<TerminalUserMap> termUserList = new List<TerminalUserMap>();


            accessError = new AccessError();
            foreach (string uid in userList)
            {
                 termuserMap = new TerminalUserMap(terminalID, uid, -1);
                 termUserList.Add(termuserMap);

            }
            Userterminalfunction(termUserList, terminalID, accessError, pStatus);
        }

        /// <summary>
        /// Returns an empty list, not null, when the DAO throws, and records the message in pError
        /// if one is given. The DAO is disposed in either case.
        /// </summary>
        public static List<TerminalUserMap> GetTerminalUserList(string  terminalID,AccessError pError)
        {
            TerminalUserDAO termUserDAO = null;
            List<TerminalUserMap> result = new List<TerminalUserMap>();
            nHibernateSession nSession = null;
            try
            {
                nSession = AccessManagerCore.nHibernateSession.Instance;
                termUserDAO = new TerminalUserDAO(nSession.SessionFactory);
                result = termUserDAO.getListTerminalUser(terminalID);
            }
            catch (Exception exc)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetTerminalUserList exception: " + exc.Message);
            }
            finally
            {
                if (termUserDAO != null)
                    termUserDAO.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Returns the stored user's ID, or -2 when the user is not found or the lookup throws.
        /// Userterminalfunction treats any result below 1 as missing.
        /// </summary>
        public static int GetExistingAccessUserUid(string pUserID, AccessError pError)
        {
            int result = -2;
            UserDAO usrDAO = null;
            nHibernateSession nSession = null;
            UserMap userMp = null;

            try
            {
                nSession = AccessManagerCore.nHibernateSession.Instance;
                usrDAO = new UserDAO(nSession);
                userMp = usrDAO.getUser(pUserID);
                if (userMp != null)
                    result = userMp.ID;
                else
                    result = -2;
            }
            catch (Exception exc)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetExistingAccessUserUid exception: " + exc.Message);
            }
            finally
            {
                if (usrDAO != null)
                    usrDAO.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Writes one terminal-user row. Only the write is inside the try, so an exception while
        /// creating the DAO reaches the caller instead of pError.
        /// </summary>
        public static void AddTerminalUserDBSync(string pUserID, string pTerminalID, int pUID, AccessError pError)
        {
            nHibernateSession nSession = null;
            nSession = AccessManagerCore.nHibernateSession.Instance;
            TerminalUserDAO termUserDAO = new TerminalUserDAO(nSession.SessionFactory);
            try
            {
                termUserDAO.UserAddToTerminalDBSync(pUserID, pTerminalID, pUID);

            }
            catch (Exception exc)
            {
                if (pError != null)
                    pError.SetErrorMessage("AddTerminalUserDBSync exception: " + exc.Message);
            }
            finally
            {
                if (termUserDAO != null)
                    termUserDAO.Dispose();
            }
        }

        /// <summary>
        /// Removes every stored row for the terminal. Userterminalfunction calls this first, so the
        /// rows it then writes become the complete set.
        /// </summary>
        public static void DeleteAllTerminalUserDBSync(string pTerminalID, AccessError pError)
        {
            
            nHibernateSession nSession = null;
            nSession = AccessManagerCore.nHibernateSession.Instance;
            TerminalUserDAO termUserDAO = new TerminalUserDAO(nSession.SessionFactory);
            try
            {
                termUserDAO.DeleteFromTerminalByTerminalIDDBSync(pTerminalID);
            }
            catch (Exception exc)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteFromTerminalByTerminalIDDBSync exception: " + exc.Message);
            }
            finally
            {
                if (termUserDAO != null)
                    termUserDAO.Dispose();
            }
        }

        /// <summary>
        /// Logs the terminal id and asks the TerminalDAO built in the constructor whether the
        /// terminal exists.
        /// </summary>
        public bool IsTermMapExist(string terminalID)
        {
            Log.Info(string.Format("IsTermMapExist uid: {0}", terminalID));
            return m_term.TerminalExists(terminalID);
        }

        /// <summary>
        /// Order matters here: rows are deleted before any are written. A failure partway through
        /// leaves the terminal with only the rows written so far, and this method does nothing to
        /// restore the deleted ones.
        /// </summary>
        public void Userterminalfunction(List<TerminalUserMap> termList, string terminalID, AccessError pError, UsersToTermStatus pStatus)
        {
            //delete all records of this terminalid to TerminalUser
            DeleteAllTerminalUserDBSync(terminalID, pError);

            if (!pError.NoErrorStatus)
            {
                pStatus.StatusMSG = pError.ErrorMessage;
                pStatus.StatusType = InfoType.ERROR;
                return;
            }
            foreach (TerminalUserMap termMap in termList)
            {
                // A fresh AccessError for each user means later errors land in new objects. The
                // caller's pError only ever sees a failure from the delete step, and later
                // failures reach the caller through pStatus.
                pError = new AccessError();
                int resUID = -1;

                //checking kung may uid na ang user sa database
                resUID = GetExistingAccessUserUid(termMap.UserID, pError);

                // Prefers the stored user's ID; when the lookup gives -2 (missing or failed), the
                // mapping's own ID is written instead.
                if (resUID >= 1)//meaning user is exist on database
                {
                    AddTerminalUserDBSync(termMap.UserID, terminalID, resUID, pError);
                }
                else
                {
                    AddTerminalUserDBSync(termMap.UserID, terminalID, termMap.ID, pError);
                }

                if (!pError.NoErrorStatus)
                {
                    pStatus.StatusMSG = pError.ErrorMessage;
                    pStatus.StatusType = InfoType.ERROR;
                    return;
                }
                
            }

            // Second pass: the list is reloaded from storage, and each reloaded mapping's uniqueID
            // becomes the user's ID in the import.
            UserImportClass userImp = new UserImportClass(terminalID, true);
            List<TerminalUserMap> termUserList = new List<TerminalUserMap>();
            pError = new AccessError();
            termUserList = GetTerminalUserList(terminalID, pError);
            foreach (TerminalUserMap termMap in termUserList)
            {
                string kid = termMap.UserID;
                int origID;

                pError = new AccessError();
                nHibernateSession nSession = null;
                nSession = AccessManagerCore.nHibernateSession.Instance;
                UserController userController = new UserController(nSession);
                UserMap userMap = userController.IsUserMapExist(termMap.UserID);

                // Users with no stored UserMap are skipped without an error.
                if (userMap != null)
                {
                    origID = userMap.ID;
                    // The user's ID is swapped for the mapping's uniqueID, and a card serial that
                    // was just the old ID follows it. For example, ID 57 with CardSN "57" and
                    // uniqueID 3 gives ID 3 and CardSN "3", while a CardSN of "9001" stays
                    // unchanged.
                    userMap.ID = termMap.uniqueID;
                    if (userMap.CardSN == origID.ToString())
                    {
                        userMap.CardSN = userMap.ID.ToString();
                    }
                    pError = new AccessError();
                    userImp.AddUser(userMap, pError);
                    // A failed AddUser records the error, but the loop continues, so pStatus holds
                    // the last failure while later users are still added.
                    if (!pError.NoErrorStatus)
                    {
                        pStatus.StatusMSG = pError.ErrorMessage;
                        pStatus.StatusType = InfoType.ERROR;
                    }

                }

            }
            AccessError accessError = new AccessError();
            // Builds the package from every user added above; an error here overwrites any status
            // message written in the loop.
            userImp.CreateUserSQLPackage(accessError);
            if (!accessError.NoErrorStatus)
            {
                pStatus.StatusMSG = accessError.ErrorMessage;
                pStatus.StatusType = InfoType.ERROR;
            }
        }
    }
}
