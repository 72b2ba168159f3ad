/*
 * Static methods that pass group and access-right requests from callers to GroupDAO over the
 * shared nHibernateSession instance. Most work inside try, record exceptions in the caller's
 * AccessError with a method-named prefix and dispose their own GroupDAO in finally. Failures
 * therefore return as an error message with an empty, null or partial result. List methods sort
 * ascending with GenericComparer, then reverse for a desc direction. Access rights are saved as
 * weekday rows sharing one access ID. UpdateAccessRight deletes and re-adds them, and
 * GetAccessRightBySearchOption folds them into one entry per right.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using AccessManagerCore;
using ObraTra;
using ObraTra.Account;

namespace ObraTra.BelsaNixAccessManager
{
    public class GroupClass
    {
        /// <summary>
        /// Returns every group, optionally sorted. On failure pError gets the message, and the list
        /// is empty or holds what was retrieved before the failure.
        /// </summary>
        public static List<GroupMap> GetAllGroups(string pSortExpression, string pSortDirection, AccessError pError)
        {
            nHibernateSession nhs = null;
            GroupDAO groupDAO = null;

            List<GroupMap> lstGroup = new List<GroupMap>();
            try
            {
                System.Collections.Generic.IList<GroupMap> list = new List<GroupMap>();

                // Retrieve all the groups
                nhs = nHibernateSession.Instance;
                groupDAO = new GroupDAO(nhs);
                list = groupDAO.RetrieveAll<GroupMap>(SessionAction.GetSessionFactory);

                // The DAO result is cast to List so it can be sorted in place. If the cast fails,
                // the exception is caught and the empty list created above is returned.
                lstGroup = (List<GroupMap>)list;

                // Sorting needs both a key and a direction; with either one null the DAO order is
                // kept.
                if (pSortExpression != null && pSortDirection != null)
                {
                    // These two keys belong to the group's department, so the comparer gets the
                    // DepartmentMap member along with the key. Any other key is passed on its own
                    // as a GroupMap member.
                    if (pSortExpression == "DepartmentName")
                    {
                        lstGroup.Sort(new GenericComparer<GroupMap>("DepartmentMap", true, pSortExpression, ""));
                    }
                    else if (pSortExpression == "DepartmentID")
                    {
                        lstGroup.Sort(new GenericComparer<GroupMap>("DepartmentMap", true, pSortExpression, ""));
                    }
                    else
                    {
                        lstGroup.Sort(new GenericComparer<GroupMap>(pSortExpression));
                    }
                }

                // Descending order comes from reversing the ascending result; "desc" matches in
                // any letter case. A desc direction with a null key still reverses, giving the DAO
                // order backwards.
                if ( pSortDirection != null && pSortDirection.ToLower() == "desc")
                {
                    lstGroup.Reverse();
                }


            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAllGroups exception: " + ex.Message);
                }
            }
            finally
            {
                if (groupDAO != null) groupDAO.Dispose();
            }

            return lstGroup;
        }

        public static List<GroupMap> GetAllGroupsByDeptID(int deptID,
            string pSortExpression, 
            string pSortDirection, 
            AccessError pError)
        {
            nHibernateSession nhs = null;
            GroupDAO groupDAO = null;

            List<GroupMap> lstGroup = new List<GroupMap>();
            try
            {
                System.Collections.Generic.IList<GroupMap> list = new List<GroupMap>();

                // Retrieve the groups
                nhs = nHibernateSession.Instance;
                groupDAO = new GroupDAO(nhs);

                // A department ID of -1 selects every group, the same set GetAllGroups returns.
                // Any other value goes to the DAO's department filter.
                if (deptID == -1)
                {
                    list = groupDAO.RetrieveAll<GroupMap>(SessionAction.GetSessionFactory);
                }
                else
                {
                    list = groupDAO.GetGroupsByDeptID(deptID);
                }

                lstGroup = (List<GroupMap>)list;

                // Sorting and reversal follow the same rules as in GetAllGroups.
                if (pSortExpression != null && pSortDirection != null)
                {
                    if (pSortExpression == "DepartmentName")
                    {
                        lstGroup.Sort(new GenericComparer<GroupMap>("DepartmentMap", true, pSortExpression, ""));
                    }
                    else if (pSortExpression == "DepartmentID")
                    {
                        lstGroup.Sort(new GenericComparer<GroupMap>("DepartmentMap", true, pSortExpression, ""));
                    }
                    else
                    {
                        lstGroup.Sort(new GenericComparer<GroupMap>(pSortExpression));
                    }
                }

                if (pSortDirection != null && pSortDirection.ToLower() == "desc")
                {
                    lstGroup.Reverse();
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    // Errors here carry the same GetAllGroups prefix as the method above.
                    pError.SetErrorMessage("GetAllGroups exception: " + ex.Message);
                }
            }
            finally
            {
                if (groupDAO != null) groupDAO.Dispose();
            }

            return lstGroup;

        }

        public static void AddGroup(int pDepartmentID, 
            string pGroupName,
            AccessError pError)
        {
            // This check runs before the try, so pGroupName and pError must not be null. A
            // 21-character name is rejected with nothing saved; a 20-character name passes.
            if (pGroupName.Length > 20)
            {
                pError.SetErrorMessage("Group Name [" + pGroupName + "] cannot be more than 20 characters");
                return;
            }

            nHibernateSession nhs = nHibernateSession.Instance;
            GroupDAO groupDAO = new GroupDAO(nhs);

            try
            {
                // The new ID is generated before the duplicate-name check and is passed to it
                // together with the department.
                int groupID = groupDAO.GenerateGroupID();

                if (groupDAO.IsGroupNameExist(pDepartmentID, groupID, pGroupName))
                {
                    pError.SetErrorMessage("Group name [" + pGroupName + "] already exist in the database");
                    return;
                }

                // Only the department ID is set, so the new group is linked to its department by
                // that ID alone.
                DepartmentMap deptMap = new DepartmentMap();
                deptMap.DepartmentID = pDepartmentID;

                GroupMap groupMap = new GroupMap();
                groupMap.GroupID = groupID;
                groupMap.GroupName = pGroupName;
                groupMap.DepartmentMap = deptMap;

                groupDAO.Save(groupMap, "");

            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("AddGroup exception: " + ex.Message);
                }
            }
            finally
            {
                if (groupDAO != null) groupDAO.Dispose();
            }
        }

        public static void UpdateGroup(int pGroupID, 
            int pDepartmentID, 
            string pGroupName,
            AccessError pError)
        {
            // Same 20-character rule as in AddGroup, also checked outside the try.
            if (pGroupName.Length > 20)
            {
                pError.SetErrorMessage("Group Name [" + pGroupName + "] cannot be more than 20 characters");
                return;
            }

            nHibernateSession nhs = nHibernateSession.Instance;
            GroupDAO groupDAO = new GroupDAO(nhs);
            
            try
            {
                // The group's own ID goes to the duplicate check along with the new name and
                // department.
                if (groupDAO.IsGroupNameExist(pDepartmentID, pGroupID, pGroupName))
                {
                    pError.SetErrorMessage("Group name [" + pGroupName + "] already exist in the database");
                    return;
                }

                DepartmentMap deptMap = new DepartmentMap();
                deptMap.DepartmentID = pDepartmentID;

                // The update writes a group built only from the three parameters; nothing is read
                // from the stored row first.
                GroupMap groupMap = new GroupMap();
                groupMap.GroupID = pGroupID;
                groupMap.GroupName = pGroupName;
                groupMap.DepartmentMap = deptMap;

                groupDAO.Update(groupMap, "");
                
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateGroup exception: " + ex.Message);
                }
            }
            finally
            {
                if (groupDAO != null) groupDAO.Dispose();
            }
        }

        public static void DeleteGroup(int pGroupID, AccessError pError)
        {
            nHibernateSession nhs = nHibernateSession.Instance;
            GroupDAO groupDAO = new GroupDAO(nhs);

            try
            {
                // The delete receives a group holding only its ID.
                GroupMap groupMap = new GroupMap();
                groupMap.GroupID = pGroupID;

                groupDAO.Delete(groupMap, "");

            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteGroup exception: " + ex.Message);
                }
            }
            finally
            {
                if (groupDAO != null) groupDAO.Dispose();
            }
        }

        public static void AddAccessRight(int pGroupID, 
            string pTerminalSN, 
            GroupRightsMap[] pArrRightMap, 
            AccessError pError)
        {
            nHibernateSession nhs = nHibernateSession.Instance;
            GroupDAO groupDAO = new GroupDAO(nhs);

            try
            {
                int accessID = groupDAO.GenerateAccessID();
                // The rights in pArrRightMap are saved as passed in, so the caller must fill in
                // their fields.
                groupDAO.SaveAccessRights(pArrRightMap, pTerminalSN);


            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("AddAccessRight exception: " + ex.Message);
                }
            }
            finally
            {
                if (groupDAO != null) groupDAO.Dispose();
            }
        }

        /// <summary>
        /// Creates one access right as a set of weekday rows sharing a new access ID and returns
        /// that ID. It returns -1 for a name over 30 characters. It returns the generated ID with
        /// pError set when the name already exists or saving fails, so callers must check pError,
        /// not just the return value.
        /// </summary>
        public static int AddAccessRight(string pAcessRightName, 
            int pGroupID, 
            string pTerminalSN, 
            bool pQuickAccess, 
            string[] pTimePattern, 
            AccessError pError)
        {
            int accessID = 0;
            nHibernateSession nhs = nHibernateSession.Instance;
            GroupDAO groupDAO = new GroupDAO(nhs);

            try
            {
                // The ID is generated before any check, so one is drawn even when the name is then
                // rejected.
                accessID = groupDAO.GenerateAccessID();

                if (pAcessRightName.Length > 30)
                {
                    pError.SetErrorMessage(
                            "Access right name [" +
                            pAcessRightName +
                            "] cannot be more than 30 characters");

                    return -1;
                }

                // check if the access right name exist in the database
                bool isAcessRightNameExist = groupDAO.IsAccessRightNameExist(pAcessRightName);

                if (isAcessRightNameExist)
                {
                    pError.SetErrorMessage("Access right name [" + pAcessRightName + "] already exists in the database");
                    return accessID;
                }

                // Eight slots are allocated. With fewer patterns, the trailing slots stay null in
                // the array passed to SaveAccessRights. More than eight patterns cause an
                // exception that is recorded in pError, with nothing saved.
                GroupRightsMap[] arrRightMap = new GroupRightsMap[8];
                int arrIndex = 0;
                for (int i = 0; i < pTimePattern.Length; i++)
                {
                    GroupRightsMap groupRight = new GroupRightsMap();

                    groupRight.ID = 0; // auto generated
                    groupRight.AccessID = accessID;
                    groupRight.GroupID = pGroupID;
                    groupRight.QuickAccess = pQuickAccess;
                    groupRight.TerminalSN = pTerminalSN;
                    // The loop index picks the weekday: entry 0 gets the name of Shared.WEEKDAY
                    // value 0, entry 1 value 1, and so on. pTimePattern must be ordered to match
                    // that enum.
                    groupRight.WeekDay = ((Shared.WEEKDAY)i).ToString();
                    groupRight.TimePattern = pTimePattern[i].ToString();
                    groupRight.AccessRightName = pAcessRightName;
                    arrRightMap[arrIndex] = groupRight;
                    arrIndex++;
                }

                groupDAO.SaveAccessRights(arrRightMap, pTerminalSN);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("AddAccessRight exception: " + ex.Message);
                }
            }
            finally
            {
                if (groupDAO != null) groupDAO.Dispose();
            }

            return accessID;
        }

        public static void DeleteAccessRight(int pAccessID, int pGroupID, string pTerminalID, AccessError pError)
        {
            nHibernateSession nhs = nHibernateSession.Instance;
            GroupDAO groupDAO = new GroupDAO(nhs);

            try
            {
                // The delete is keyed by group, access ID and terminal together.
                groupDAO.DeleteAccessRightsByID(pGroupID, pAccessID, pTerminalID);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteAccessRight exception: " + ex.Message);
                }
            }
            finally
            {
                if (groupDAO != null) groupDAO.Dispose();
            }
        }

        /// <summary>
        /// Returns the ID the rebuilt right ends up under. AddAccessRight generates it fresh, so it
        /// differs from pAccessID. The result is 0 if the delete fails or an exception occurs
        /// before the add, and -1 for an over-long name. pError must not be null, since its status
        /// is read.
        /// </summary>
        public static int UpdateAccessRight(string pAccessRightName, int pAccessID, int pGroupID, string pTerminalSN, bool pQuickAccess, string[] pTimePattern, AccessError pError)
        {
            int accessID = 0;
            nHibernateSession nhs = nHibernateSession.Instance;
            GroupDAO groupDAO = new GroupDAO(nhs);
            
            try
            {
                // The 30-character check comes before anything is deleted, so an over-long name
                // leaves the stored right untouched.
                if (pAccessRightName.Length > 30)
                {
                    pError.SetErrorMessage("Access right name [" + pAccessRightName + "] cannot be more than 30 characters");
                    return -1 ;
                }

                // An update is a delete followed by a re-add. The delete comes first so that the
                // old name is gone before AddAccessRight checks it for duplicates. If the add then
                // fails, the old rights are saved again.
                GroupRightsMap[] oldRights = GetGroupRights(pGroupID, pTerminalSN, pError)
                    .Where(r => r.AccessID == pAccessID && r.TerminalSN == pTerminalSN).ToArray();
                DeleteAccessRight(pAccessID, pGroupID, pTerminalSN, pError);
                // DeleteAccessRight and AddAccessRight report into the same pError, so its status
                // after each call shows whether that step failed.
                if (!pError.NoErrorStatus)
                {
                    return accessID;
                }

                accessID = AddAccessRight(pAccessRightName, pGroupID, pTerminalSN, pQuickAccess, pTimePattern, pError);
                if (!pError.NoErrorStatus)
                {
                    // The restore writes back the rows captured before the delete, with their old
                    // access ID, through this method's own DAO. pError still holds the add
                    // failure.
                    groupDAO.SaveAccessRights(oldRights, pTerminalSN);
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateAccessRight exception: " + ex.Message);
                }
            }
            finally
            {
                if (groupDAO != null) groupDAO.Dispose();
            }

            return accessID;
        }

        /// <summary>
        /// Returns null, not an empty list, when retrieval fails.
        /// </summary>
        public static System.Collections.Generic.IList<GroupRightsMap> GetAllGroupRight(AccessError pError)
        {
            GroupDAO groupDAO = null;
            System.Collections.Generic.IList<GroupRightsMap> rightsList = null;

            try
            {
                // Retrieve all the group rights
                nHibernateSession nhs = nHibernateSession.Instance;
                groupDAO = new GroupDAO(nhs);
                rightsList = groupDAO.RetrieveAll<GroupRightsMap>(SessionAction.GetSessionFactory);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAllGroupRight exception: " + ex.Message);
                }
            }
            finally
            {
                if (groupDAO != null) groupDAO.Dispose();
            }

            return rightsList;
        }

        public static System.Collections.Generic.IList<GroupRightsMap> GetGroupRightsByName(string pRightName, AccessError pError)
        {
            // Here and in GetGroupRights the DAO is created before the try, so a failure while
            // constructing it reaches the caller as an exception instead of being recorded in
            // pError.
            nHibernateSession nhs = AccessManagerCore.nHibernateSession.Instance;
            GroupDAO grpDAO = new GroupDAO(nhs);
            System.Collections.Generic.IList<GroupRightsMap> rightsOptionsList = null;

            try
            {
                rightsOptionsList = grpDAO.getGroupRightsByName(pRightName);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetGroupRightsByName exception: " + ex.Message);
                }
            }
            finally
            {
                if (grpDAO != null) grpDAO.Dispose();
            }

            return rightsOptionsList;
        }

        public static System.Collections.Generic.IList<GroupRightsMap> GetGroupRights(int pGroupID,string pTerminalSN, AccessError pError)
        {
            nHibernateSession nhs = nHibernateSession.Instance;
            GroupDAO grpDAO = new GroupDAO(nhs);
            System.Collections.Generic.IList<GroupRightsMap> rightsOptionsList = null;

            try
            {
                rightsOptionsList = grpDAO.getGroupRights(pGroupID,pTerminalSN);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetGroupRights exception: " + ex.Message);
                }
            }
            finally
            {
                if (grpDAO != null) grpDAO.Dispose();
            }

            return rightsOptionsList;
        }

        public static System.Collections.Generic.IList<GroupRightsMap> GetGroupRightsByTerminalID(
            string pTerminalSN, 
            AccessError pError)
        {
            System.Collections.Generic.IList<GroupRightsMap> rightsOptionsList = null;
            GroupDAO groupDAO = null;

            try
            {
                nHibernateSession nhs = nHibernateSession.Instance;
                groupDAO = new GroupDAO(nhs);

                // The DAO is created inside the try here, so any failure leaves the result null
                // with pError set.
                rightsOptionsList = groupDAO.getGroupRightsByTerminalID(pTerminalSN);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetGroupRightsByTerminalID exception: " + ex.Message);
                }
            }
            finally
            {
                if (groupDAO != null) groupDAO.Dispose();
            }

            return rightsOptionsList;
        }

        /// <summary>
        /// Lists the access rights matching the group and terminal filters, one entry per right
        /// rather than one per weekday row, optionally sorted.
        /// </summary>
        public static System.Collections.Generic.List<GroupRightsMap> GetAccessRightBySearchOption(
            string pSortExpression, string pSortDirection, string pGroupID, string pTerminalSN, AccessError pError)
        {

            GroupDAO grpDAO = null;
            System.Collections.Generic.List<GroupRightsMap> rightsOptionsList = new List<GroupRightsMap>();

            try
            {
                nHibernateSession nhs = AccessManagerCore.nHibernateSession.Instance;
                grpDAO = new GroupDAO(nhs);
                System.Collections.Generic.IList<GroupRightsMap> rightsOptionsList1 =

                grpDAO.getAccessRightBySearchOption(pGroupID, pTerminalSN);

                System.Collections.Generic.IList<GroupRightsMap> rightsOptionsList2 = new List<GroupRightsMap>();
                foreach (GroupRightsMap rightsMap in rightsOptionsList1)
                {
                    // Rows without a group get an empty group and department, so the projection
                    // below can read their names without a null reference. They then sort and
                    // display with blank names.
                    if (rightsMap.GroupMap == null)
                    {
                        GroupMap groupMap = new GroupMap();
                        groupMap.GroupName = "";
                        groupMap.DepartmentMap = new DepartmentMap();
                        groupMap.DepartmentMap.DepartmentName = "";

                        rightsMap.GroupMap = groupMap;
                    }

                    rightsOptionsList2.Add(rightsMap);
                }

                // Anonymous-type instances compare by all their property values, so Distinct folds
                // rows that differ only in fields left out here, such as weekday and time pattern.
                // For example, a right saved as seven weekday rows with the same group, terminal
                // and name comes out once.
                var x = rightsOptionsList2.Select(p => new
                {
                    p.GroupMap.DepartmentMap.DepartmentName,
                    p.TerminalSN,
                    p.GroupMap.GroupName,
                    p.QuickAccess,
                    p.GroupID,
                    p.AccessID,
                    p.AccessRightName
                }).Distinct();

                foreach (var q in x)
                {
                    // Each distinct entry is rebuilt as a new GroupRightsMap carrying only the
                    // projected fields; ID, WeekDay and TimePattern stay at their defaults.
                    DepartmentMap deptMap = new DepartmentMap();
                    deptMap.DepartmentName = q.DepartmentName;

                    GroupRightsMap gpMap = new GroupRightsMap();
                    gpMap.AccessID = q.AccessID;
                    gpMap.GroupID = q.GroupID;
                    gpMap.TerminalSN = q.TerminalSN;
                    gpMap.QuickAccess = q.QuickAccess;
                    gpMap.AccessRightName = q.AccessRightName;

                    GroupMap groupMap = new GroupMap();
                    groupMap.GroupID = q.GroupID;
                    groupMap.GroupName = q.GroupName;
                    groupMap.DepartmentMap = deptMap;

                    gpMap.GroupMap = groupMap;

                    rightsOptionsList.Add(gpMap);
                }


                if (pSortExpression != null && pSortDirection != null)
                {
                    // GroupName sits on the nested GroupMap and DepartmentName one level deeper on
                    // its DepartmentMap, so the comparer receives that member path. Other keys are
                    // taken from GroupRightsMap itself.
                    if (pSortExpression == "GroupName")
                    {
                        rightsOptionsList.Sort(new GenericComparer<GroupRightsMap>("GroupMap", true, pSortExpression, ""));
                    }
                    else if (pSortExpression == "DepartmentName")
                    {
                        rightsOptionsList.Sort(new GenericComparer<GroupRightsMap>("GroupMap", true, "DepartmentMap", pSortExpression, ""));
                    }
                    else
                    {
                        rightsOptionsList.Sort(new GenericComparer<GroupRightsMap>(pSortExpression));
                    }
                }

                // As in the group lists, desc reverses the list whether or not it was sorted.
                if (pSortDirection != null && pSortDirection.ToLower() == "desc")
                {
                    rightsOptionsList.Reverse();
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAccessRightBySearchOption exception: " + ex.Message);
                }
            }
            finally
            {
                if (grpDAO != null) grpDAO.Dispose();
            }

            // On failure the list holds whatever entries were added before the exception, with
            // pError set.
            return rightsOptionsList;
        }
        }
    }
