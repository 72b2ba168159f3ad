/*
 * Exposes the AccessManagerCore data layer's user, department, access group, terminal and event
 * log queries to the client, plus one operation that edits a terminal's user assignments. Most
 * methods build a DAO over the shared nHibernateSession.Instance, call one query and return its
 * list. The user map queries instead build a UsersCriteria from shift, group and department
 * filters. A caller can page with getUserMap and size the pager with getUserMapCount using the
 * same filters. Terminal edits read the auto-sync setting first and make changes only while it is
 * DISABLE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.DomainServices.Hosting;
using System.ServiceModel.DomainServices.Server;
using AccessManagerCore;
using AccessManager_SL_Apps.Web.Models;
using System.Threading;
using System.Web.Security;
using System.Security.Authentication.ExtendedProtection;

namespace AccessManager_SL_Apps.Web.Services
{
    [EnableClientAccess]
    public class AMSDomainService : DomainService
    {

        #region "Accessgroup to user mapping"
        /// <summary>
        /// Returns one page of users that match the shift, group and department filters.
        /// AsQueryable wraps the fetched list, so any further query operators run in memory over
        /// that page only.
        /// </summary>
        public IQueryable<UserMap> getUserMap(int pShiftID, int pGroupID, int pDeptID, int pPageSize,int pPageIndex)
        {
            IList<UserMap> lRetVal = null;

            UserDAO lUserDAO = new UserDAO();
            UsersCriteria lUserCriteria = new UsersCriteria();
            lUserCriteria.departmentIDField = pDeptID;
            lUserCriteria.groupIDField = pGroupID;
            lUserCriteria.shiftIDField = pShiftID;
            lUserCriteria.pageSize = pPageSize;
            lUserCriteria.pageIndex = pPageIndex;
            lRetVal = lUserDAO.getUsersWithCriteria(lUserCriteria);
            return lRetVal.AsQueryable();
        }

        /// <summary>
        /// Counts users with the same three filters but no paging. The total lines up with what
        /// getUserMap pages through when given identical filter values.
        /// </summary>
        public int getUserMapCount(int pShiftID, int pGroupID, int pDeptID)
        {
            UserDAO lUserDAO = new UserDAO();
            int lRetVal = 0;
            
                UsersCriteria lUserCriteria = new UsersCriteria();
                lUserCriteria.departmentIDField = pDeptID;
                lUserCriteria.groupIDField = pGroupID;
                lUserCriteria.shiftIDField = pShiftID;
                lRetVal = lUserDAO.GetUserCountWithCriteria(lUserCriteria);
            
            return lRetVal;
        }

        #endregion

        #region "Terminal Related
        /// <summary>
        /// Returns the user assignments that TerminalUserDAO lists for the terminal identified by
        /// pTerminal.
        /// </summary>
        public IList<TerminalUserMap> getTerminalUsers(string pTerminal)
        {
            IList<TerminalUserMap> lRetVal = new List<TerminalUserMap>();
            try
            {
                TerminalUserDAO lTerminalUserDAO = new TerminalUserDAO(nHibernateSession.Instance);
                lRetVal = lTerminalUserDAO.getListTerminalUser(pTerminal);
            }
            catch (Exception ex) { throw ex; }
            return lRetVal;
        }
        #endregion

        #region "Access Group Related"
        /// <summary>
        /// Use only in access group management
        /// </summary>
        public IList<DepartmentMap> getDepartments()
        {
            IList<DepartmentMap> lRetVal = new List<DepartmentMap>();
            try
            {
                DepartmentDAO lDeptDAO = new DepartmentDAO(nHibernateSession.Instance);
                lRetVal = lDeptDAO.getDepartments();
            }
            catch (Exception ex) { throw ex; }
            return lRetVal;
        }
        
        /// <summary>
        /// Use for user access group management only
        /// </summary>
        public IList<AccessGroups> getAccessGroups()
        {
            IList<AccessGroups> lAccessGroup = new List<AccessGroups>();
            IList<GroupMap> lRows = new List<GroupMap>();
            try
            {
                GroupDAO lGroupDAO = new GroupDAO(nHibernateSession.Instance);
                lRows = lGroupDAO.getAllGroups();
                foreach (GroupMap row in lRows)
                {
                    AccessGroups lActiveAccessGroup = new AccessGroups();
                    lActiveAccessGroup.GroupID = row.GroupID;
                    // The label is the department name, a slash, then the group name. For example,
                    // department "Sales" and group "Night" become "Sales/Night".
                    lActiveAccessGroup.FullAccessGroupName = row.DepartmentMap.DepartmentName + "/" + row.GroupName;
                    lAccessGroup.Add(lActiveAccessGroup);
                }
            }
            catch (Exception ex) { throw ex; }
            return lAccessGroup;
        }
        #endregion

        #region "Terminal related

        public IList<TerminalMap> getTerminals()
        {
            IList<TerminalMap> lRetVal = new List<TerminalMap>();
            try
            {
                TerminalDAO lTerminalDAO = new TerminalDAO(nHibernateSession.Instance);
                lRetVal = lTerminalDAO.getTerminals();
            }
            catch (Exception ex) { throw ex; }
            return lRetVal;
        }

        /// <summary>
        /// Turns the stored auto-sync setting into a bool: true only for ENABLE, and false for
        /// DISABLE or any other value.
        /// </summary>
        public bool AutoSyncStatus()
        {
            bool lRetVal = false;
            ConfigDAO lConfigDAO = null;
            try
            {
                lConfigDAO = new ConfigDAO(nHibernateSession.Instance);
                AUTOSYNCSTATUS lStatus = lConfigDAO.getAutoSyncStatus();

                if (lStatus == AUTOSYNCSTATUS.ENABLE) 
                { 
                    lRetVal = true; 
                } 
                else 
                { 
                    lRetVal = false; 
                }

                lConfigDAO.Dispose();
            }
            catch (Exception ex) { throw ex; }
            return lRetVal;
        }

        /// <summary>
        /// Assigns the users in pAddList to one terminal, then removes those in pDelList, and
        /// returns a status message. Both arrays must be non-null because both are iterated.
        /// Nothing changes unless auto-sync is DISABLE.
        /// </summary>
        public string TerminalUserUpdate(string pTerminal, string[] pAddList, string[] pDelList, bool pSysMaintain)
        {
            
            TerminalUserDAO lTerminalUserDAO = null;
            ConfigDAO lConfigDAO = null;
            string lRetVal = "";
            try
            {
                lConfigDAO = new ConfigDAO(nHibernateSession.Instance);
                AUTOSYNCSTATUS lStatus = lConfigDAO.getAutoSyncStatus();
                if (lStatus == AUTOSYNCSTATUS.DISABLE)
                {
                    bool lSyncStatus = true;

                    // The sync flag passed to every assign and remove call is the inverse of
                    // pSysMaintain. It is false when a maintenance package is generated below and
                    // true otherwise.
                    if (pSysMaintain)
                    {
                        lSyncStatus = false;
                    }
                    else
                    {
                        lSyncStatus = true;
                    }

                    lTerminalUserDAO = new TerminalUserDAO(nHibernateSession.Instance);
                    // Additions run before removals. A user ID that appears in both lists is
                    // therefore assigned first and then removed.
                    foreach (string lUserID in pAddList)
                    {
                        lTerminalUserDAO.AssignTerminalUser(lUserID, pTerminal, lSyncStatus);
                    }
                    foreach (string lUserID in pDelList)
                    {
                        lTerminalUserDAO.RemoveTerminalUser(lUserID, pTerminal, lSyncStatus);
                    }

                    if (pSysMaintain)
                    {
                        SQLPackageBatchGenerator packGen = new SQLPackageBatchGenerator();

                        // Package generation runs on its own thread. The method returns its
                        // message, and the finally block disposes the terminal DAO, without
                        // waiting for that thread to finish.
                        Thread syncThread = new Thread(
                            delegate()
                            {
                                packGen.createUserSQL_Package(pTerminal, false, true);
                            }
                        );
                        syncThread.Start();
                    }
                    lRetVal = string.Format("Terminal: {0} Updated", pTerminal);
                }
                else
                {
                    // While auto-sync is enabled, both lists are ignored and this message is the
                    // only result.
                    lRetVal = string.Format("Autosync Enabled, update for terminal: {0} canceled", pTerminal);
                }

            }
            catch (Exception ex) { lRetVal = ex.ToString(); throw ex; }
            finally { if (lTerminalUserDAO != null) lTerminalUserDAO.Dispose(); }
            return lRetVal;
            
        }
        #endregion

        #region "Event Log"
        /// <summary>
        /// Fetches the latest event log ID reported by EventLogsDAO; that value can be passed to
        /// getEventLog as pLogId.
        /// </summary>
        public int getlastlogID()
        {
            int lRetVal = 0;
            try
            {
                EventLogsDAO lEventDAO = new EventLogsDAO(nHibernateSession.Instance);
                lRetVal = lEventDAO.getlastLogID();
            }
            catch (Exception ex) { throw ex; }
            return lRetVal;
        }

        /// <summary>
        /// Asks for up to 1000 logs relative to pLogId using the TOP_LAST quantifier. Each row,
        /// together with its user and terminal, is flattened into an EventLog for the client.
        /// </summary>
        public IList<EventLog> getEventLog(int pLogId)
        {
            IList<EventLog> lRetVal = new List<EventLog>();
            IList<EventLogsMap> lLogs = new List<EventLogsMap>();
            EventLogsDAO lEventDAO = new EventLogsDAO(nHibernateSession.Instance);
            getEventLogsCriteria lCrit = new getEventLogsCriteria();
            lCrit.LogID = pLogId;
            lCrit.FilterQuantifier = FILTERQUANTIFIER.TOP_LAST;
            lCrit.pageSize = 1000;

            lLogs = lEventDAO.getEventLogs(lCrit);
            foreach (EventLogsMap lLog in lLogs)
            {
                EventLog lEvent = new EventLog();
                lEvent.Event = lLog.EventID;

                // User and terminal data are optional. When a log has no UserMap or TerminalMap,
                // the names, terminal name and timezone keep the "--" defaults from EventLog, and
                // PhotoUser stays null.
                if (lLog.UserMap != null)
                {
                    lEvent.FullName = string.Format("{0} {1}",
                        lLog.UserMap.FirstName, lLog.UserMap.LastName).Trim();
                    lEvent.FirstName = lLog.UserMap.FirstName;
                    lEvent.LastName = lLog.UserMap.LastName;
                    lEvent.OtherName = lLog.UserMap.OtherName;
                    if (lLog.UserMap.UserPhoto != null)
                        lEvent.PhotoUser = lLog.UserMap.UserPhoto;
                }

                lEvent.TerminalID = lLog.TerminalSN;
                if (lLog.TerminalMap != null)
                {
                    lEvent.TerminalName = lLog.TerminalMap.TerminalName;
                    lEvent.Timezone = lLog.TerminalMap.timezone;
                }

                lEvent.TimestampLocal = lLog.LocalTimeStamps;
                lEvent.TimestampUTC = lLog.TimeStamps;

                if (lLog.Photo != null)
                    lEvent.PhotoCamera = lLog.Photo;

                lEvent.UserID = lLog.UserID;
                lEvent.ID = lLog.ID;

                lRetVal.Add(lEvent);
            }
            lEventDAO.Dispose();
            return lRetVal;
        }
        #endregion

    }
}
