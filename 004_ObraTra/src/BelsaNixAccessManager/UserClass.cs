/*
 * Static methods that check, create, update, search, count and delete users in the AccessManager
 * database through UserDAO. Each data method takes the shared nHibernateSession instance, builds
 * its own UserDAO from its session factory and disposes that DAO in a finally block, so no DAO
 * outlives a call. Nothing is thrown to callers: validation messages and caught exception messages
 * are written to the AccessError passed in, and lookups fall back to an empty list, a fresh object
 * or 0. When ControlClass reports auto sync off, adding and updating also write or remove
 * department-terminal user rows, using the unregistered terminals TerminalClass returns for each
 * department.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using AccessManagerCore;
using ObraTra.Account;

namespace ObraTra.BelsaNixAccessManager
{
    /// <summary>
    /// The class holds no state. After each call, callers must read the AccessError they passed,
    /// because a failed call looks the same as a successful one from the outside.
    /// </summary>
    public class UserClass
    {
        /// <summary>
        /// Create new user into AccessManager database
        /// </summary>
        /// <param name="umap">New user to save</param>
        /// <param name="pError">Error tracker</param>
        public static void AddUser(UserMap umap, UserSMS_EmailMap uSMSmap, AccessError pError)
        {
            List<TerminalDept> deptTerminals;
            System.Collections.Generic.ISet<UserDeptMap> userDeptMaps;
            bool isEnableAutoSync;
            // Checks run in a fixed order and stop at the first failure, so pError holds at most
            // one validation message. No save is made until the length, character, duplicate and
            // handphone checks and the auto-sync read have all passed.
            nHibernateSession session = AccessManagerCore.nHibernateSession.Instance;
            UserDAO userDAO = new UserDAO(session.SessionFactory);
            try
            {
                // Length is checked on the ID as the caller gave it. For example, "AB" fails here,
                // while "ab1" passes and is later stored as "AB1".
                if (umap.UserID.Length < 3)
                {
                    pError.SetErrorMessage("User ID [" + umap.UserID + "] need to be at least 3 characters");
                    return;
                }

                // Characters are checked before uppercasing, so lower-case a, b and c are
                // accepted. "1aB" passes and "1D" fails.
                if (!ValidInputValue(umap.UserID))
                {
                    pError.SetErrorMessage("Invalid characters in User ID, Only 0-1 and A-C allowed");
                    return;
                }

                // The SMS record takes the ID in the uppercased form the user is stored in
                // below.
                uSMSmap.UserID = umap.UserID.ToUpper();

                if (umap.UserID.Length > 15)
                {
                    pError.SetErrorMessage("User ID [" + umap.UserID + "] cannot be more than 15 characters");
                    return;
                }

                // A password longer than 9 characters is rejected. An empty password skips the
                // character check, because the block below only runs for lengths 1 to 9.
                if (umap.Password.Length > 9)
                {
                    pError.SetErrorMessage("Password cannot be more than 9 characters");
                    return;
                }

                if (umap.Password.Length <= 9 && umap.Password.Length >= 1)
                {
                    if (!ValidInputValue(umap.Password))
                    {
                        pError.SetErrorMessage("Invalid characters in password, Only 0-1 and A-C allowed");
                        return;
                    }
                }

                // Each name field is capped at 19 characters. These checks read Length, so
                // FirstName, LastName and OtherName must be non-null strings; empty strings are
                // accepted.
                if (umap.FirstName.Length > 19)
                {
                    pError.SetErrorMessage("First Name [" + umap.FirstName + "] cannot be more than 19 characters");
                    return;
                }

                if (umap.LastName.Length > 19)
                {
                    pError.SetErrorMessage("Last Name [" + umap.LastName + "] cannot be more than 19 characters");
                    return;
                }

                if (umap.OtherName.Length > 19)
                {
                    pError.SetErrorMessage("Other Name [" + umap.OtherName + "] cannot be more than 19 characters");
                    return;
                }

                // The duplicate lookup uses the uppercased ID, which is also the form that gets
                // stored. So "abc1" is refused when "ABC1" already exists.
                UsersCriteria uc = new UsersCriteria();
                uc.userIDField = umap.UserID.ToUpper();
                IList<UserMap> user = userDAO.getUsersWithCriteria(uc);

                if (user.Count > 0)
                {
                    pError.SetErrorMessage("User ID [" + umap.UserID + "] already exist in the database");
                    return;
                }

                // Generate ID
                int id = userDAO.GenerateID();
                // The ID has to be assigned before the CardSN default below, because that default
                // copies it. For example, a generated 42 gives CardSN "42" when the caller left
                // CardSN blank or all spaces.
                umap.ID = id;

                // Capitalize UserID
                umap.UserID = umap.UserID.ToUpper();

                // Default card serial number to the generated ID
                if (string.IsNullOrEmpty(umap.CardSN.Trim()))
                {
                    umap.CardSN = umap.ID.ToString();
                }

                // DateTime.MinValue is how the caller says "no expiry". It is stored as null.
                if (umap.ExpiryDate == DateTime.MinValue)
                {
                    umap.ExpiryDate = null;
                }

                // Control SMS (Check Validation)
                if (uSMSmap.UserHp.Length != 0)
                {
                    // The handphone number is optional, and an empty value skips both checks.
                    // Otherwise it must be exactly 8 characters, all ASCII digits: "91234567"
                    // passes, and "9123 456" has the right length but fails the digit check.
                    if (uSMSmap.UserHp.Length != 8)
                    {
                        pError.SetErrorMessage("Handphone Number must be 8 digits.");
                        return;
                    }

                    if (!ValidInputNumber(uSMSmap.UserHp))
                    {
                        pError.SetErrorMessage("Invalid numbers in Handphone number, Only 0-9 allowed");
                        return;
                    }
                }

                // Allow auto sync with terminal or not
                isEnableAutoSync = ControlClass.GetAutoSync(pError);
                // GetAutoSync reports problems through the same pError, so a failure there stops
                // the add before anything is saved.
                if (!pError.NoErrorStatus)
                {
                    return;
                }
               
                // The SMS/email record is saved before the user in both sync modes. Its UserID was
                // set earlier to the uppercased ID.
                userDAO.SaveOrUpdateUserSMSEmail(uSMSmap);

                // Create User
                if (isEnableAutoSync == true)
                {
                    // With auto sync on, the user is saved with the flag passed on to the DAO, and
                    // no department-terminal rows are written here.
                    userDAO.Save(umap, isEnableAutoSync);
                }
                // In Manual Mode will save DeptTerminalUser.
                else
                {
                    // Retrieve userrdeptmap from user
                    userDeptMaps = umap.UserDeptMap;
                    // In manual mode, SaveDeptTerminalUser is called once for each department in
                    // umap.UserDeptMap. It links the user to that department's first unregistered
                    // terminal, or to an empty terminal ID when the department has none.
                    foreach (UserDeptMap uDeptMap in userDeptMaps)
                    {
                        deptTerminals = new List<TerminalDept>();
                        deptTerminals = TerminalClass.GetUnregisterTerminalsByDeptID(uDeptMap.DeptID, pError);
                        if (deptTerminals.Count > 0)
                        {
                            userDAO.SaveDeptTerminalUser(umap, deptTerminals[0].TerminalID);
                        }
                        else
                        {
                            // Reset terminalID to empty, advisable when 2 terminal
                            userDAO.SaveDeptTerminalUser(umap, "");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, whether from the DAO or from a null field read above, is reduced
                // to its message in pError.
                if (pError != null) { pError.SetErrorMessage("AddUser exception: " + e.Message); }
            }
            finally
            {
                // This also runs after each validation return, so the DAO is released on every
                // path.
                userDAO.Dispose();
            }
        }
        /// <summary>
        /// Update a user using userID as reference key
        /// </summary>
        /// <param name="usr">New attribute</param>
        /// <param name="pGroups">group access</param>
        /// <param name="pDepartments">department access</param>
        /// <param name="pError">Error tracker</param>
        public static void UpdateUser(UserMap usr, ArrayList pGroups, ArrayList pDepartments, UserSMS_EmailMap usrsmsemail,AccessError pError)
        {
            // The stored user is loaded by usr.UserID and edited in place; usr only supplies the
            // new values. The user ID is never changed by this method.
            UserMap user = null;
            bool isEnableAutoSync;
            nHibernateSession session = AccessManagerCore.nHibernateSession.Instance;
            UserDAO userDAO = new UserDAO(session.SessionFactory);
            try
            {
                // The password and name limits are the same as in AddUser. There is no user ID
                // check, because the ID is only used to find the stored record.
                if (usr.Password.Length > 9)
                {
                    pError.SetErrorMessage("Password cannot be more than 9 characters");
                    return;
                }

                if (usr.Password.Length <= 9 && usr.Password.Length >= 1)
                {
                    if (!ValidInputValue(usr.Password))
                    {
                        pError.SetErrorMessage("Invalid characters in password, Only 0-1 and A-C allowed");
                        return;
                    }
                }
                
                if (usr.FirstName.Length > 19)
                {
                    pError.SetErrorMessage("First Name [" + usr.FirstName + "] cannot be more than 19 characters");
                    return;
                }

                if (usr.LastName.Length > 19)
                {
                    pError.SetErrorMessage("Last Name [" + usr.LastName + "] cannot be more than 19 characters");
                    return;
                }

                if (usr.OtherName.Length > 19)
                {
                    pError.SetErrorMessage("Other Name [" + usr.OtherName + "] cannot be more than 19 characters");
                    return;
                }

                if (usrsmsemail.UserHp.Length != 0)
                {
                    if (usrsmsemail.UserHp.Length != 8)
                    {
                        pError.SetErrorMessage("Handphone number must be 8 digits");
                    }
                    else if (!ValidInputNumber(usrsmsemail.UserHp))
                    {
                            pError.SetErrorMessage("Invalid numbers in Handphone number, Only 0-9 allowed");
                            return;
                    }
                }

                user = userDAO.getUser(usr.UserID);

                // Update user attributes
                user.FirstName      = usr.FirstName;
              
                user.OtherName      = usr.OtherName;
                user.LastName       = usr.LastName;
                // The password is copied even when empty, so an empty value replaces the stored
                // one.
                user.Password       = usr.Password;
                // A blank or all-space CardSN falls back to the stored user's own ID. For example,
                // ID 42 gives "42".
                if (!string.IsNullOrEmpty(usr.CardSN.Trim()))
                {
                    user.CardSN     = usr.CardSN;
                }
                else
                {
                    user.CardSN     = user.ID.ToString();
                }
                user.AdminLevel     = usr.AdminLevel;
                user.FPLevel        = usr.FPLevel;
                user.Message        = usr.Message;
                user.ExpiryDate     = usr.ExpiryDate;
                user.FPGroupID      = usr.FPGroupID;
                user.Active         = usr.Active;
                user.AutoMatch      = usr.AutoMatch;
                user.UseFP          = usr.UseFP;
                user.UsePass        = usr.UsePass;
                user.UseCard        = usr.UseCard;
                user.UserPhoto      = usr.UserPhoto;
                // The SMS/email record takes usr.UserID exactly as passed.
                usrsmsemail.UserID = usr.UserID;
                // DateTime.MinValue means "no expiry" and is stored as null, as in AddUser.
                // Otherwise the caller's date is kept.
                if (usr.ExpiryDate == DateTime.MinValue)
                {
                    user.ExpiryDate = null;
                }
                else
                {
                    user.ExpiryDate     = usr.ExpiryDate;
                }
                
                // Allow auto sync with terminal or not
                isEnableAutoSync = ControlClass.GetAutoSync(pError);
                // A failure while reading the sync mode stops the method before any delete or
                // save.
                if (!pError.NoErrorStatus)
                {
                    return;
                }
                
                // Get current department
                System.Collections.Generic.ISet<UserDeptMap> existingDeptMapSet = user.UserDeptMap;

                // The stored department IDs are copied as strings while user.UserDeptMap still
                // holds them. This copy is needed because the stored rows are deleted and the set
                // is cleared further down.
                ArrayList existingDeptList = new ArrayList();
                foreach (UserDeptMap udepmap in existingDeptMapSet)
                {
                    existingDeptList.Add(udepmap.DeptID.ToString());
                }

                // Compare existing with new department
                ArrayList newDeptList = pDepartments;
                IEnumerable<object> result;
                List<object> listResult;
                // This is a set difference: stored departments that are missing from pDepartments.
                // Contains compares by object equality, so an entry only matches when pDepartments
                // holds the same string form. For example, stored "3","5" and new "5","7" give
                // ["3"].
                result = from i in Enumerable.Range(0, existingDeptList.Count)
                         where !(
                         (from j in Enumerable.Range(0, newDeptList.Count)
                          select newDeptList[j])
                         ).Contains(existingDeptList[i])
                         select existingDeptList[i];
                
                listResult = result.ToList();

                // In manual mode, remove terminal access for departments no longer assigned
                if (isEnableAutoSync == false)
                {
                    List<TerminalDept> deptTerminals;
                    // In manual mode, for each dropped department, the user's link to that
                    // department's first unregistered terminal is deleted. Departments with no
                    // such terminal are skipped. Each entry is cast to string, which matches how
                    // the list was built.
                    foreach(string data in listResult)
                    {
                        deptTerminals = new List<TerminalDept>();
                        deptTerminals = TerminalClass.GetUnregisterTerminalsByDeptID(Convert.ToInt32(data), pError);
                        if (deptTerminals.Count > 0)
                        {
                            userDAO.DeleteDeptTerminalUser(usr.UserID, deptTerminals[0].TerminalID);
                        }
                    }
                }
                
                // Delete all existing department
                foreach (UserDeptMap udepmap in existingDeptMapSet)
                {
                    // Every stored department row, and then every group row, is deleted before the
                    // sets are rebuilt from the arguments, so the result replaces the old
                    // assignments instead of merging with them. Each foreach runs before the
                    // matching RemoveAll call so it still sees the stored rows.
                    userDAO.Delete(udepmap);
                }

                user.RemoveAllDept();

                System.Collections.Generic.ISet<UserGroupMap> existingGrpMapSet = user.UserGroupMap;

                foreach (UserGroupMap tempmap in existingGrpMapSet)
                {
                    userDAO.Delete(tempmap);
                }

                user.RemoveAllGroup();

                // Entries in pGroups and pDepartments go through ToString and int.Parse, so each
                // can be a numeric string or a boxed number. A non-numeric entry throws
                // FormatException, and the catch records it after the deletes above have already
                // run.
                System.Collections.IEnumerator groups =  pGroups.GetEnumerator();

                while(groups.MoveNext())
                {
                    int id = int.Parse(groups.Current.ToString());
                    user.AddGroup(new UserGroupMap(id));
                }

                System.Collections.IEnumerator departments = pDepartments.GetEnumerator();

                while (departments.MoveNext())
                {
                    int id = int.Parse(departments.Current.ToString());
                    user.AddDept(new UserDeptMap(id));
                }

                // The SMS/email record is saved before the terminal links and the user update.
                userDAO.SaveOrUpdateUserSMSEmail(usrsmsemail);

                // In manual mode, every department now assigned, old or new, is linked to its
                // first unregistered terminal. A department without one gets no row here, unlike
                // in AddUser.
                if (isEnableAutoSync == false)
                {
                    // Retrieve userrdeptmap from user
                    foreach (UserDeptMap uDeptMap in user.UserDeptMap)
                    {
                        List<TerminalDept> deptTerminals;
                        
                        deptTerminals = new List<TerminalDept>();
                        deptTerminals = TerminalClass.GetUnregisterTerminalsByDeptID(uDeptMap.DeptID, pError);
                        if (deptTerminals.Count > 0)
                        {
                            userDAO.SaveDeptTerminalUser(user, deptTerminals[0].TerminalID);
                        }
                    }
                }

                // The user is written last, with its rebuilt group and department sets and the
                // sync flag.
                userDAO.Update(user, isEnableAutoSync);
            }
            catch (Exception e)
            {
                if (pError != null) { pError.SetErrorMessage("UpdateUser exception: " + e.Message); }
            }
            finally
            {
                userDAO.Dispose();
            }
        }

        /// <summary>
        /// Get all users from AccessManager database
        /// </summary>
        /// <param name="pError">Error tracker</param>
        /// <returns>A list of User</returns>
        public static List<UserMap> GetAllUser(AccessError pError)
        {
            nHibernateSession session = null;
            UserDAO userDAO = null;
            List<UserMap> AccessManagerUserList = new List<UserMap>();

            try
            {
                session = AccessManagerCore.nHibernateSession.Instance;
                userDAO = new UserDAO(session.SessionFactory);
                
                IList<UserMap> userList;
                // RetrieveAll is called with SessionAction.Evict. Its result is cast to
                // List<UserMap>, so any other list type throws InvalidCastException, which is
                // recorded before the empty list is returned.
                userList = userDAO.RetrieveAll<UserMap>(SessionAction.Evict);
                AccessManagerUserList = (List<UserMap>)userList;
            }
            catch (Exception e)
            {
                if (pError != null) { pError.SetErrorMessage("GetAllUser(1) exception: " + e.Message); }
            }
            finally
            {
                if (userDAO != null) { userDAO.Dispose(); }
            }

            // On failure the result is an empty list, not null.
            return AccessManagerUserList;
        }

        /// <summary>
        /// Get all users from AccessManager database based on department ID
        /// </summary>
        /// <param name="pError">Error tracker</param>
        /// <returns>A list of User</returns>
        public static List<UserMap> GetAllUser(int deptID, AccessError pError)
        {
            nHibernateSession session = null;
            UserDAO userDAO = null;
            List<UserMap> AccessManagerUserList = new List<UserMap>();

            try
            {
                session = AccessManagerCore.nHibernateSession.Instance;
                userDAO = new UserDAO(session.SessionFactory);

                // Each row is an object[] whose first element is the UserMap; the other columns
                // are ignored. The rows are ordered by UserID, and Distinct drops entries that are
                // equal under UserMap's own equality.
                IList<object> userList = userDAO.getUsersByDeptID(deptID);

                List<UserMap> tempList = new List<UserMap>();
                foreach (object[] user in userList)
                {
                    tempList.Add((UserMap)user[0]);
                }

                IEnumerable<UserMap> results = tempList.OrderBy(p => p.UserID).Distinct();
                foreach (UserMap user in results)
                {
                    AccessManagerUserList.Add(user);
                }
            }
            catch (Exception e)
            {
                if (pError != null) { pError.SetErrorMessage("GetAllUser(deptID) exception: " + e.Message); }
            }
            finally
            {
                if (userDAO != null) { userDAO.Dispose(); }
            }

            return AccessManagerUserList;
        }


        public static List<UserMap> GetAllUser(string pSortExpression, string pSortDirection, 
            string pLastName, string pFirstName, string pUserID, int? pDepartmentID, int? pGroupID, AccessError pError)
        {
            nHibernateSession session = null;
            UserDAO userDAO = null;
            List<UserMap> AccessManagerUserList = new List<UserMap>();

            try
            {
                session = AccessManagerCore.nHibernateSession.Instance;
                userDAO = new UserDAO(session.SessionFactory);

                IList<object> userList = userDAO.getUsersBySearchOption(pFirstName, pLastName, pUserID, pDepartmentID, pGroupID);
                List<UserMap> tempList = new List<UserMap>();
                foreach (object[] user in userList)
                {
                    tempList.Add((UserMap)user[0]);
                }

                IEnumerable<UserMap> results = tempList.OrderBy(p=>p.UserID).Distinct();
                foreach (UserMap user in results)
                {
                    AccessManagerUserList.Add(user);
                }

                // When both sort arguments are set, GenericComparer re-sorts the list by the
                // property named in pSortExpression. After that, "desc" in any letter case
                // reverses the list. With pSortExpression null and pSortDirection "DESC", the
                // UserID order is simply reversed, for example A1,B2,C3 becoming C3,B2,A1.
                if ((pSortExpression != null) && (pSortDirection != null))
                {
                    AccessManagerUserList.Sort(new GenericComparer<UserMap>(pSortExpression));
                }

                if ((pSortDirection != null) && (pSortDirection.ToLower() == "desc"))
                {
                    AccessManagerUserList.Reverse();
                }
            }
            catch (Exception e)
            {
                if (pError != null) { pError.SetErrorMessage("GetAllUser(2) exception: " + e.Message); }
            }
            finally
            {
                if (userDAO != null) { userDAO.Dispose(); }
            }

            return AccessManagerUserList;
        }

        public static List<UserMap> GetAllUserPaging(string pSortExpression, string pSortDirection,
            string pLastName, string pFirstName, string pUserID, int? pDepartmentID, int? pGroupID, int PageSize, int StartRow, AccessError pError)
        {
            nHibernateSession session = null;
            UserDAO userDAO = null;
            List<UserMap> AccessManagerUserList = new List<UserMap>();

            try
            {
                session = AccessManagerCore.nHibernateSession.Instance;
                userDAO = new UserDAO(session.SessionFactory);

                // StartRow and PageSize are passed to the DAO, so paging happens in the query. The
                // ordering and sorting below only rearrange the rows of this one page.
                IList<object> userList = userDAO.GetUserswithPaging(StartRow, PageSize, pFirstName, pLastName, pUserID, pDepartmentID, pGroupID);
                List<UserMap> tempList = new List<UserMap>();
                foreach (object[] user in userList)
                {
                    tempList.Add((UserMap)user[0]);
                }

                IEnumerable<UserMap> results = tempList.OrderBy(p => p.UserID).Distinct();
                foreach (UserMap user in results)
                {
                    AccessManagerUserList.Add(user);
                }

                if ((pSortExpression != null) && (pSortDirection != null))
                {
                    AccessManagerUserList.Sort(new GenericComparer<UserMap>(pSortExpression));
                }

                if ((pSortDirection != null) && (pSortDirection.ToLower() == "desc"))
                {
                    AccessManagerUserList.Reverse();
                }
            }
            catch (Exception e)
            {
                if (pError != null) { pError.SetErrorMessage("GetAllUser(2) exception: " + e.Message); }
            }
            finally
            {
                if (userDAO != null) { userDAO.Dispose(); }
            }

            return AccessManagerUserList;
        }

        /// <summary>
        /// Delete user from database
        /// </summary>
        /// <param name="pUserID">user ID</param>
        /// <param name="pError">Error tracker</param>
        public static void DeleteUserByUserID(string pUserID, AccessError pError)
        {
            nHibernateSession session = AccessManagerCore.nHibernateSession.Instance;
            UserDAO userDAO = new UserDAO(session.SessionFactory);
            try
            {
                // The user is deleted before the SMS/email record. If the first delete throws, the
                // second is not attempted and the message goes to pError.
                userDAO.DeleteByUserID(pUserID);
                userDAO.deleteUserSMSEmailByUserID(pUserID);
            }
            catch (Exception e)
            {
                if (pError != null) { pError.SetErrorMessage("DeleteUser exception: " + e.Message); }
            }
            finally
            {
                userDAO.Dispose();
            }
        }
        
        /// <summary>
        /// Get user object from database based on user ID
        /// </summary>
        /// <param name="pUserID">user ID</param>
        /// <param name="pError">Error tracker</param>
        /// <returns>User object</returns>
        public static UserMap GetUserByUserID(string pUserID, AccessError pError)
        {
            nHibernateSession session = AccessManagerCore.nHibernateSession.Instance;
            UserDAO userDAO = new UserDAO(session.SessionFactory);
            // The result starts as a new UserMap, so a failed lookup returns that empty object.
            // Whatever getUser returns is passed back unchanged.
            UserMap returnUser = new UserMap();
            try
            {
                returnUser = userDAO.getUser(pUserID);
            }
            catch (Exception e)
            {
                if (pError != null) { pError.SetErrorMessage("GetUserByUserID exception: " + e.Message); }
            }
            finally
            {
                userDAO.Dispose();
            }

            return returnUser;
        }

        public static UserSMS_EmailMap GetSMSEmailByUserID(string pUserID, AccessError pError)
        {
            nHibernateSession session = AccessManagerCore.nHibernateSession.Instance;
            UserDAO userDAO = new UserDAO(session.SessionFactory);
            // As in GetUserByUserID, a failed lookup returns this new, empty record.
            UserSMS_EmailMap returnUser = new UserSMS_EmailMap();
            try
            {
                returnUser = userDAO.getsmsemailUser(pUserID);
            }
            catch (Exception e)
            {
                if (pError != null) { pError.SetErrorMessage("GetSMSEmailByUserID exception: " + e.Message); }
            }
            finally
            {
                userDAO.Dispose();
            }

            return returnUser;
        }

        public static void UpdateUser(UserMap usr, bool isChangeDept, int deptID, bool isOverrideDept, bool isChangeGroup, int groupID, bool isOverrideGroup, AccessError pError)
        {
            // This overload copies only the uppercased ID, the FP level, the active flag and the
            // FP, password, card and auto-match switches, and it can add one department and one
            // group. With the change flag and override flag both true, all existing rows of that
            // kind are deleted first, so the single new one replaces them. With override false,
            // the new row is added only when ValidateDeptExist or ValidateGroupExist reports that
            // the user does not already have it.
            UserMap user = null;
            nHibernateSession session = AccessManagerCore.nHibernateSession.Instance;
            UserDAO userDAO = new UserDAO(session.SessionFactory);
            try
            {
                user = userDAO.getUser(usr.UserID);

                user.UserID     = usr.UserID.ToUpper();
                user.FPLevel    = usr.FPLevel;
                user.Active     = usr.Active;
                user.UseFP      = usr.UseFP;
                user.AutoMatch  = usr.AutoMatch;
                user.UsePass    = usr.UsePass;
                user.UseCard    = usr.UseCard;

                if (isChangeDept == true)
                {
                    if(isOverrideDept == true)
                    {
                        System.Collections.Generic.ISet<UserDeptMap> existingDeptMapSet = user.UserDeptMap;

                        foreach (UserDeptMap udepmap in existingDeptMapSet)
                        {
                            userDAO.Delete(udepmap);
                        }

                        user.RemoveAllDept();
                    }
                }

                if (isChangeGroup == true)
                {
                    if (isOverrideGroup == true)
                    {
                        System.Collections.Generic.ISet<UserGroupMap> existingGrpMapSet = user.UserGroupMap;

                        foreach (UserGroupMap tempmap in existingGrpMapSet)
                        {
                            userDAO.Delete(tempmap);
                        }

                        user.RemoveAllGroup();
                    }
                }
                if (isChangeDept == true)
                {
                    bool dExist = userDAO.ValidateDeptExist(usr.UserID, deptID);
                    if(dExist == false)
                    {
                        user.AddDept(new UserDeptMap(deptID));
                    }
                }
                if (isChangeGroup == true)
                {
                    bool gExist = userDAO.ValidateGroupExist(usr.UserID, groupID);
                    if (gExist == false)
                    {
                        user.AddGroup(new UserGroupMap(groupID));
                    }
                }
                
                
                // pError is checked just before the write, so an error already present when the
                // method was called also skips the update.
                if (!pError.NoErrorStatus)
                {
                    return;
                }

                userDAO.UpdateDBSyncUser(user);
                
            }
            catch (Exception e)
            {
                if (pError != null) { pError.SetErrorMessage("UpdateUser exception: " + e.Message); }
            }
            finally
            {
                userDAO.Dispose();
            }
        }

        public static int GetUserCountPaging(string pSortExpression, string pSortDirection,
        string pLastName, string pFirstName, string pUserID, int? pDepartmentID, int? pGroupID, AccessError pError)
        {
            nHibernateSession session = AccessManagerCore.nHibernateSession.Instance;
            UserDAO userDAO = new UserDAO(session.SessionFactory);

            try
            {
                // The count uses the same filters as GetAllUserPaging, so callers can work out the
                // page total.
                return userDAO.UserPagingCount(pFirstName, pLastName, pUserID, pDepartmentID, pGroupID);
            }
            catch (Exception e)
            {
                if (pError != null) { pError.SetErrorMessage("GetUserByUserID exception: " + e.Message); }
                // 0 is returned both on failure and when nothing matches; pError tells the two
                // cases apart.
                return 0;
            }
            finally
            {
                userDAO.Dispose();
            }
        }

        public static int GetUserCount(AccessError pError)
        {
            nHibernateSession session = AccessManagerCore.nHibernateSession.Instance;
            UserDAO userDAO = new UserDAO(session.SessionFactory);

            try
            {
                // Like the other counts, this returns 0 on failure, with the message in pError.
                return userDAO.UserCount();
            }
            catch (Exception e)
            {
                if (pError != null) { pError.SetErrorMessage("GetUserByUserID exception: " + e.Message); }
                return 0;
            }
            finally
            {
                userDAO.Dispose();
            }
        }

        public static int GetUserCountByDept(int deptID, AccessError pError)
        {
            nHibernateSession session = AccessManagerCore.nHibernateSession.Instance;
            UserDAO userDAO = new UserDAO(session.SessionFactory);

            try
            {
                // The count is limited to users in deptID; a failure also yields 0.
                return userDAO.UserCountByDept(deptID);
            }
            catch (Exception e)
            {
                if (pError != null) { pError.SetErrorMessage("GetUserCountByDept exception: " + e.Message); }
                return 0;
            }
            finally
            {
                userDAO.Dispose();
            }
        }

        /// <summary>
        /// Returns true only when every character is a digit or one of A, B, C in either case. For
        /// example, "12aB" is true and "12D" is false. An empty string returns true, and a null
        /// input throws on Length.
        /// </summary>
        public static bool ValidInputValue(string input)
        {
            string str = "0123456789ABCabc";
            for (int i = 0; i < input.Length; i++)
            {
                char keychar = input[i];
                if (str.IndexOf(keychar) == -1)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns true only when every character is an ASCII digit 0 to 9; other Unicode digits,
        /// signs and spaces fail. An empty string returns true.
        /// </summary>
        public static bool ValidInputNumber(string input)
        {
            string str = "0123456789";
            for (int i = 0; i < input.Length; i++)
            {
                char keychar = input[i];
                if (str.IndexOf(keychar) == -1)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
