/*
 * Translates groups between the web-service Group shape and the stored GroupMap and GroupRightsMap
 * rows, and runs add, update, delete and query through GroupDAO, with DepartmentDAO checking
 * departments. On the service side each access right is stored as 8 rows: one for each weekday
 * from Sunday to Saturday, plus a holiday row, all sharing one generated AccessID. AssignGroupsMap
 * and AssignGroupForUpdates build those rows for writes, and AssignGroups folds rows back into
 * access rights 8 at a time for reads. Validation failures and exceptions caught from the DAO
 * calls are reported through the GroupUpdateStatus passed by ref.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using AccessManagerCore;
using System.Web.Services.Protocols;
using System.Web.Services;

namespace AccessManagerWebAPI
{
    public class GroupsController
    {
        private GroupDAO m_grp = null;
        private DepartmentDAO m_dept = null;


        public GroupsController(nHibernateSession nSession)
        {
            m_grp = new GroupDAO(nSession);
            m_dept = new DepartmentDAO(nSession);
        }


        /// <summary>
        /// Adds a new group and then its access-right rows. On failure the status object gets ERROR
        /// and the message; on success only grpStatus.groupID is set.
        /// </summary>
        public void AddGroups(Group group, ref GroupUpdateStatus grpStatus)
        {
            // This call runs outside the try, so an exception from the department lookup or from
            // ID generation reaches the caller instead of grpStatus.
            GroupAccessRights groupaccessright = AssignGroupsMap(group, ref grpStatus);
            if (groupaccessright == null)
            {
                // A null result means the department was not found, and AssignGroupsMap has
                // already written the error into grpStatus.
                return;
            }
            GroupMap grp = groupaccessright.group;
            string ret = "";

            try
            {
                // The group is saved before its rights. If SaveAccessRights then throws, the Save
                // call for the group has already been made.
                m_grp.Save(grp);
                ret = "Group save ok";
                // After the save this holds the generated ID when the request carried a negative
                // groupID, so the caller learns the new ID here.
                grpStatus.groupID = grp.GroupID;
                // access_rights stays null when the request had no access rights, and the group is
                // then saved without rights rows.
                if (groupaccessright.access_rights != null)
                {
                    Log.Info(string.Format("access right count: {0} ", groupaccessright.access_rights.Length));
                    if (groupaccessright.access_rights.Length > 0)
                    {
                        m_grp.SaveAccessRights(groupaccessright.access_rights);
                        ret = ret + "; Access Rights save ok";
                    }
                }
            }
            catch (Exception e)
            {
                grpStatus.StatusMSG = e.ToString();
                grpStatus.StatusType = InfoType.ERROR;
            }

        }

        /// <summary>
        /// Deleting a group ID that is not found is reported as a WARNING, not an ERROR, and
        /// nothing is deleted.
        /// </summary>
        public void DeleteGroups(int groupid, ref GroupUpdateStatus grpStatus)
        {
            try
            {
                GroupMap grp = m_grp.getGroups(groupid);
                if (grp != null)
                {
                    m_grp.Delete(grp);
                }
                else
                {
                    grpStatus.StatusMSG = "Group does not exist for deletation.";
                    grpStatus.StatusType = InfoType.WARNING;
                }
            }
            catch (Exception e)
            {
                grpStatus.StatusMSG = e.ToString();
                grpStatus.StatusType = InfoType.ERROR;
            }
        }

        /// <summary>
        /// Replaces a group's name, department and full set of access rights. Every exception,
        /// including those thrown while the update is being built, lands in grpStatus as ERROR.
        /// </summary>
        public void UpdateGroups(Group group, ref GroupUpdateStatus grpStatus)
        {
            try
            {
                // The request's own groupID is the key used to load the existing group. Unlike
                // AddGroups, this never generates an ID.
                GroupAccessRights groupaccessright = AssignGroupForUpdates(group.groupID, group, ref grpStatus);

                if (groupaccessright == null)
                {
                    return;
                }

                grpStatus.groupID = groupaccessright.group.GroupID;
                // The order is: update the group row, delete all its existing rights, then save
                // the new ones. The rights are fully replaced and not merged. A request with no
                // access rights leaves the group with none at all.
                m_grp.Update(groupaccessright.group);

                m_grp.DeleteAccessRightsByGroupID(groupaccessright.group.GroupID);

                if (groupaccessright.access_rights != null)
                {
                    Log.Info(string.Format("access right count: {0} ", groupaccessright.access_rights.Length));
                    if (groupaccessright.access_rights.Length > 0)
                    {
                        m_grp.SaveAccessRights(groupaccessright.access_rights);
                    }
                }
            }
            catch (Exception e)
            {
                grpStatus.StatusMSG = e.ToString();
                grpStatus.StatusType = InfoType.ERROR;
            }

        }


        public bool isGroupExist(Group grp, int deptID)
        {
            // Uses the deptID argument, not grp.departmentID, together with the group's own ID and
            // name. The result is passed through unchanged.
            if (m_grp.IsGroupNameExist(deptID, grp.groupID, grp.groupName))
            {
                return true;
            }

            return false;
        }

        public Group[] GetGroups(getGroupsCriteria grp_criteria)
        {
            Log.Info("getGroups");

            GroupsCriteria GrpCriteriaMap = new GroupsCriteria();

            // A null criteria object leaves GroupsCriteria at its defaults. When it is given, the
            // two Specified flags decide whether the department and group IDs filter the search.
            if (grp_criteria != null)
            {

                GrpCriteriaMap.DepartmentID = grp_criteria.departmentID;
                GrpCriteriaMap.SearchByDeptID = grp_criteria.departmentIDSpecified;
                GrpCriteriaMap.GroupID = grp_criteria.groupID;
                GrpCriteriaMap.SearchByGroupID = grp_criteria.groupIDSpecified;
            }

            Group[] GroupLst = null;

            IList<GroupMap> grpMapLst = new List<GroupMap>();
            grpMapLst = m_grp.getGroupsByCriteria(GrpCriteriaMap);

            // No matching groups leaves GroupLst null, so callers get null rather than an empty
            // array.
            if (grpMapLst.Count > 0)
            {
                int cnt = 0;
                GroupLst = new Group[grpMapLst.Count];

                foreach (GroupMap gMap in grpMapLst)
                {
                    // An empty terminal ID is passed, so the rights lookup is made with "" as the
                    // terminal filter.
                    GroupLst[cnt] = AssignGroups(gMap, "");
                    cnt++;
                }
            }

            return GroupLst;
        }

        /// <summary>
        /// Rebuilds a service Group from a stored group. Its access rights come from the rights
        /// rows, which are read in slices of 8, and slice n becomes access right n.
        /// </summary>
        private Group AssignGroups(GroupMap grpMap, string terminalID)
        {
            Log.Info("AssignGroups");

            Group grp = new Group();
            grp.groupID = grpMap.GroupID;
            grp.departmentID = grpMap.DepartmentMap.DepartmentID;
            grp.groupName = grpMap.GroupName;

            Log.Info(string.Format("group id: {0}", grp.groupID));

            IList<GroupRightsMap> GroupRightsLst = m_grp.getGroupRights(grp.groupID, terminalID);
            int grprghtCount = GroupRightsLst.Count;

            Log.Info(string.Format("count: {0}", grprghtCount));

            if (grprghtCount > 0)
            {
                // Integer division drops a partial slice: 17 rows give 2 access rights, and row 17
                // is never read. Zero rows leave accessRight null.
                int grpcnt = grprghtCount / 8; // 8 records = 1 access right
                grp.accessRight = new AccessRight[grpcnt];

                Log.Info(string.Format("count x: {0}", grpcnt));

                for (int cnt = 0; cnt < grpcnt; cnt++)
                {
                    grp.accessRight[cnt] = new AccessRight();

                    for (int cnt2 = 0; cnt2 < 8; cnt2++) //1 access right = 8 records (8 days x week)
                    {
                        // The stored weekday string must match a Weekday member name exactly,
                        // because this Parse is case-sensitive. An unknown name throws
                        // ArgumentException out of AssignGroups.
                        Weekday day = (Weekday)Enum.Parse(typeof(Weekday), GroupRightsLst[cnt * 8 + cnt2].WeekDay);

                        // Each row's pattern is placed by its own weekday name, not by its
                        // position in the slice. Two rows in one slice with the same day leave the
                        // later pattern.
                        switch (day)
                        {
                            case Weekday.SUNDAY:
                                grp.accessRight[cnt].SunTimePattern = GroupRightsLst[cnt * 8 + cnt2].TimePattern;
                                break;

                            case Weekday.MONDAY:
                                grp.accessRight[cnt].MonTimePattern = GroupRightsLst[cnt * 8 + cnt2].TimePattern;
                                break;

                            case Weekday.TUESDAY:
                                grp.accessRight[cnt].TueTimePattern = GroupRightsLst[cnt * 8 + cnt2].TimePattern;
                                break;

                            case Weekday.WEDNESDAY:
                                grp.accessRight[cnt].WedTimePattern = GroupRightsLst[cnt * 8 + cnt2].TimePattern;
                                break;

                            case Weekday.THURSDAY:
                                grp.accessRight[cnt].ThurTimePattern = GroupRightsLst[cnt * 8 + cnt2].TimePattern;
                                break;

                            case Weekday.FRIDAY:
                                grp.accessRight[cnt].FriTimePattern = GroupRightsLst[cnt * 8 + cnt2].TimePattern;
                                break;

                            case Weekday.SATURDAY:
                                grp.accessRight[cnt].SatTimePattern = GroupRightsLst[cnt * 8 + cnt2].TimePattern;
                                break;

                            case Weekday.HOLIDAY:
                                grp.accessRight[cnt].HolTimePattern = GroupRightsLst[cnt * 8 + cnt2].TimePattern;
                                break;
                        }

                        // All 8 rows of a slice write these two fields in turn, so the values from
                        // the last row of the slice are the ones kept.
                        grp.accessRight[cnt].quickAccess = GroupRightsLst[cnt * 8 + cnt2].QuickAccess;
                        grp.accessRight[cnt].terminalSN = GroupRightsLst[cnt * 8 + cnt2].TerminalSN;
                    }
                }
            }

            return grp;
        }

        /// <summary>
        /// Builds a new GroupMap and its rights rows from a request. It returns null, with an ERROR
        /// status, when the department does not exist.
        /// </summary>
        private GroupAccessRights AssignGroupsMap(Group grp, ref GroupUpdateStatus grpStatus)
        {
            Log.Info("AssignGroupsMap");

            GroupAccessRights groupaccessright = new GroupAccessRights();

            GroupMap grpMap = new GroupMap();
            DepartmentMap dptMap = null;

            dptMap = m_dept.getDepartment(grp.departmentID);

            if (dptMap == null)
            {
                grpStatus.StatusMSG = "Invalid department";
                grpStatus.StatusType = InfoType.ERROR;
                return null;
            }

            // Only a negative groupID draws a new ID. Zero or any positive value is used as given.
            if (grp.groupID < 0)
            {
                grpMap.GroupID = m_grp.GenerateGroupID();
            }
            else
            {
                grpMap.GroupID = grp.groupID;
            }

            grpMap.DepartmentMap = dptMap;
            grpMap.GroupName = grp.groupName;
            if (grp.accessRight != null)
            {
                Log.Info(string.Format("AssignGroups AccessRights Count: {0} ", grp.accessRight.Length));
                int access_cnt = grp.accessRight.Length;
                if (access_cnt > 0)
                {
                    Log.Info(string.Format("AssignGroups: {0} ", access_cnt));
                    // Each access right takes 8 slots: 3 access rights give an array of 24, and
                    // the second one fills indices 8 to 15.
                    GroupRightsMap[] grprights = new GroupRightsMap[access_cnt * 8];
                    int rightcnt = 0;
                    for (int cnt = 0; cnt < access_cnt; cnt++)
                    {
                        int access_id;
                        string access_right_name = grp.accessRight[cnt].AccessRightName;
                        // One AccessID is generated per access right and shared by its 8 day rows.
                        access_id = m_grp.GenerateAccessID();

                        // realrightcnt equals cnt * 8, the start of this access right's slice in
                        // grprights.
                        int realrightcnt = rightcnt;


                        for (int dayweek_cnt = 0; dayweek_cnt < 8; dayweek_cnt++)
                        {
                            grprights[realrightcnt + dayweek_cnt] = new GroupRightsMap();
                            grprights[realrightcnt + dayweek_cnt].AccessID = access_id;
                            // The rows take grpMap.GroupID, which holds the generated ID when the
                            // request gave a negative one.
                            grprights[realrightcnt + dayweek_cnt].GroupID = grpMap.GroupID;
                            grprights[realrightcnt + dayweek_cnt].QuickAccess = grp.accessRight[cnt].quickAccess;
                            grprights[realrightcnt + dayweek_cnt].TerminalSN = grp.accessRight[cnt].terminalSN;
                            grprights[realrightcnt + dayweek_cnt].AccessRightName = access_right_name;

                            // Slot order within a slice is fixed: 0 Sunday through 6 Saturday,
                            // then 7 Holiday. Each slot stores the matching day name string and
                            // that day's pattern.
                            switch (dayweek_cnt)
                            {
                                case 0:
                                    grprights[realrightcnt + dayweek_cnt].WeekDay = Weekday.SUNDAY.ToString();
                                    grprights[realrightcnt + dayweek_cnt].TimePattern = grp.accessRight[cnt].SunTimePattern;
                                    break;

                                case 1:
                                    grprights[realrightcnt + dayweek_cnt].WeekDay = Weekday.MONDAY.ToString();
                                    grprights[realrightcnt + dayweek_cnt].TimePattern = grp.accessRight[cnt].MonTimePattern;
                                    break;

                                case 2:
                                    grprights[realrightcnt + dayweek_cnt].WeekDay = Weekday.TUESDAY.ToString();
                                    grprights[realrightcnt + dayweek_cnt].TimePattern = grp.accessRight[cnt].TueTimePattern;
                                    break;

                                case 3:
                                    grprights[realrightcnt + dayweek_cnt].WeekDay = Weekday.WEDNESDAY.ToString();
                                    grprights[realrightcnt + dayweek_cnt].TimePattern = grp.accessRight[cnt].WedTimePattern;
                                    break;

                                case 4:
                                    grprights[realrightcnt + dayweek_cnt].WeekDay = Weekday.THURSDAY.ToString();
                                    grprights[realrightcnt + dayweek_cnt].TimePattern = grp.accessRight[cnt].ThurTimePattern;
                                    break;

                                case 5:
                                    grprights[realrightcnt + dayweek_cnt].WeekDay = Weekday.FRIDAY.ToString();
                                    grprights[realrightcnt + dayweek_cnt].TimePattern = grp.accessRight[cnt].FriTimePattern;
                                    break;

                                case 6:
                                    grprights[realrightcnt + dayweek_cnt].WeekDay = Weekday.SATURDAY.ToString();
                                    grprights[realrightcnt + dayweek_cnt].TimePattern = grp.accessRight[cnt].SatTimePattern;
                                    break;

                                case 7:
                                    grprights[realrightcnt + dayweek_cnt].WeekDay = Weekday.HOLIDAY.ToString();
                                    grprights[realrightcnt + dayweek_cnt].TimePattern = grp.accessRight[cnt].HolTimePattern;
                                    break;

                            }
                        }
                        // Advance to the next 8-slot slice.
                        rightcnt = rightcnt + 8;
                    }
                    groupaccessright.access_rights = grprights;
                }
            }

            groupaccessright.group = grpMap;

            return groupaccessright;
        }


        /// <summary>
        /// Prepares an update by loading the stored group and overwriting its name and department.
        /// It also builds fresh rights rows, just as AssignGroupsMap does.
        /// </summary>
        private GroupAccessRights AssignGroupForUpdates(int groupid, Group grp, ref GroupUpdateStatus grpStatus)
        {
            GroupAccessRights groupaccessright = new GroupAccessRights();
            // A missing group makes the method return null with an ERROR status before anything
            // else is checked.
            GroupMap grpMap = m_grp.getGroups(groupid);

            if (grpMap == null)
            {
                grpStatus.StatusMSG = "Group does not exist";
                grpStatus.StatusType = InfoType.ERROR;
                return null;
            }

            // The name is overwritten whatever the request holds, so a null groupName is carried
            // into the update.
            grpMap.GroupName = grp.groupName;

            DepartmentMap dptMap = null;
            // If the department is not found, the method returns null with an ERROR status, before
            // any rights rows are built.
            dptMap = m_dept.getDepartment(grp.departmentID); // need new object for group to change department

            if (dptMap == null)
            {
                grpStatus.StatusMSG = "Department does not exist";
                grpStatus.StatusType = InfoType.ERROR;
                return null;
            }

            grpMap.DepartmentMap = dptMap;

            if (grp.accessRight != null)
            {
                Log.Info(string.Format("AssignGroupForUpdates AccessRights Count: {0} ", grp.accessRight.Length));
                int access_cnt = grp.accessRight.Length;
                if (access_cnt > 0)
                {
                    Log.Info(string.Format("AssignGroupForUpdates: {0} ", access_cnt));
                    GroupRightsMap[] grprights = new GroupRightsMap[access_cnt * 8];
                    int rightcnt = 0;
                    for (int cnt = 0; cnt < access_cnt; cnt++)
                    {
                        int access_id;
                        string access_right_name = grp.accessRight[cnt].AccessRightName;
                        // Each update draws new AccessIDs, because UpdateGroups deletes every old
                        // rights row before saving these.
                        access_id = m_grp.GenerateAccessID();

                        int realrightcnt = rightcnt;


                        for (int dayweek_cnt = 0; dayweek_cnt < 8; dayweek_cnt++)
                        {
                            grprights[realrightcnt + dayweek_cnt] = new GroupRightsMap();
                            grprights[realrightcnt + dayweek_cnt].AccessID = access_id;
                            // The rows take the request's groupID, which is the same value used to
                            // load grpMap above.
                            grprights[realrightcnt + dayweek_cnt].GroupID = grp.groupID;
                            grprights[realrightcnt + dayweek_cnt].QuickAccess = grp.accessRight[cnt].quickAccess;
                            grprights[realrightcnt + dayweek_cnt].TerminalSN = grp.accessRight[cnt].terminalSN;
                            grprights[realrightcnt + dayweek_cnt].AccessRightName = access_right_name;

                            switch (dayweek_cnt)
                            {
                                case 0:
                                    grprights[realrightcnt + dayweek_cnt].WeekDay = Weekday.SUNDAY.ToString();
                                    grprights[realrightcnt + dayweek_cnt].TimePattern = grp.accessRight[cnt].SunTimePattern;
                                    break;

                                case 1:
                                    grprights[realrightcnt + dayweek_cnt].WeekDay = Weekday.MONDAY.ToString();
                                    grprights[realrightcnt + dayweek_cnt].TimePattern = grp.accessRight[cnt].MonTimePattern;
                                    break;

                                case 2:
                                    grprights[realrightcnt + dayweek_cnt].WeekDay = Weekday.TUESDAY.ToString();
                                    grprights[realrightcnt + dayweek_cnt].TimePattern = grp.accessRight[cnt].TueTimePattern;
                                    break;

                                case 3:
                                    grprights[realrightcnt + dayweek_cnt].WeekDay = Weekday.WEDNESDAY.ToString();
                                    grprights[realrightcnt + dayweek_cnt].TimePattern = grp.accessRight[cnt].WedTimePattern;
                                    break;

                                case 4:
                                    grprights[realrightcnt + dayweek_cnt].WeekDay = Weekday.THURSDAY.ToString();
                                    grprights[realrightcnt + dayweek_cnt].TimePattern = grp.accessRight[cnt].ThurTimePattern;
                                    break;

                                case 5:
                                    grprights[realrightcnt + dayweek_cnt].WeekDay = Weekday.FRIDAY.ToString();
                                    grprights[realrightcnt + dayweek_cnt].TimePattern = grp.accessRight[cnt].FriTimePattern;
                                    break;

                                case 6:
                                    grprights[realrightcnt + dayweek_cnt].WeekDay = Weekday.SATURDAY.ToString();
                                    grprights[realrightcnt + dayweek_cnt].TimePattern = grp.accessRight[cnt].SatTimePattern;
                                    break;

                                case 7:
                                    grprights[realrightcnt + dayweek_cnt].WeekDay = Weekday.HOLIDAY.ToString();
                                    grprights[realrightcnt + dayweek_cnt].TimePattern = grp.accessRight[cnt].HolTimePattern;

                                    break;

                            }
                        }
                        rightcnt = rightcnt + 8;




                    }
                    groupaccessright.access_rights = grprights;
                }
            }

            groupaccessright.group = grpMap;

            return groupaccessright;

        }

        #region Log
        /// <summary>
        /// The logger is named after the class that declares this field.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }
}
