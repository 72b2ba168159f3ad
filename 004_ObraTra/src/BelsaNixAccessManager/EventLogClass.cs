/*
 * Wraps the event-log data access in static calls that report failures through an AccessError
 * instead of throwing. Each public method gets the shared nHibernateSession singleton, opens its
 * own EventLogsDAO, runs one DAO call and disposes the DAO in a finally block. The list readers
 * then pass their results through getDepartmentsForLogs, which rewrites each row's Department from
 * the user's department links. AddEventLog is the only writer that builds a record. It checks the
 * user, the department and the terminal in that order, and stops at the first failed check.
 * Readers return a default (0, an empty list or a new empty EventLogsMap) when the DAO throws.
 */
using System;
using ObraTra.Account;
using AccessManagerCore;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Linq;
using System.Linq;

namespace ObraTra.BelsaNixAccessManager
{
    public class EventLogClass
    {
        public static List<EventLogsMap> currentlog;

        /// <summary>
        /// Counts matching logs for a search. The count comes only from the filter arguments passed
        /// to getLogCountBySearchOption. If the DAO throws, 0 is returned and only the exception
        /// message is recorded.
        /// </summary>
        public static int GetLogCount(string pSortExpression, string pSortDirection, string pUserID, string pUserName, string pFirstName,
                                        DateTime? pStartDate, DateTime? pEndDate, string pTerminalSN, string pDepartment, string pEvent,
                                        int pStartIndex, int pPageSize, AccessError pError)
        {
            nHibernateSession nHSession = nHibernateSession.Instance;
            EventLogsDAO eventLogDAO = new EventLogsDAO(nHSession.SessionFactory);
            int count = 0;

            try
            {
                count = eventLogDAO.getLogCountBySearchOption(pUserID, pUserName, pFirstName, pStartDate, pEndDate, pTerminalSN, pDepartment, pEvent);
            }
            catch (Exception ex)
            {
                // pError may be null, in which case a failure is silently reduced to the default
                // return value.
                if (pError != null)
                    pError.SetErrorMessage("GetLogCount exception: " + ex.Message);
            }
            finally
            {
                eventLogDAO.Dispose();
            }
            return count;
        }

        /// <summary>
        /// Returns one page of logs matching the filters, with sort and paging passed through to
        /// the DAO. The department text of each row is then rebuilt from the current department
        /// table, not taken from the stored log.
        /// </summary>
        public static List<EventLogsMap> GetAllLogs(string pSortExpression, string pSortDirection, string pUserID, string pUserName, string pFirstName,
                                                DateTime? pStartDate, DateTime? pEndDate, string pTerminalSN, string pDepartment, string pEvent,
                                                int pStartIndex, int pPageSize, AccessError pError)
        {
            nHibernateSession nHSession = nHibernateSession.Instance;
            EventLogsDAO eventLogDAO = new EventLogsDAO(nHSession.SessionFactory);
            List<EventLogsMap> logList = new List<EventLogsMap>();

            try
            {
                logList = eventLogDAO.getLogBySearchOption(pUserID, pUserName, pFirstName, pStartDate, pEndDate, pTerminalSN, pDepartment, pEvent,
                                                            pStartIndex, pPageSize, pSortExpression, pSortDirection);
               
                // The DAO result may be null. In that case the department pass is skipped and null
                // is returned to the caller.
                if (logList != null)                
                    getDepartmentsForLogs(ref logList, pError);
            }
            catch (Exception ex)
            {
                // Unlike GetLogCount, the full exception text, including the stack trace, goes
                // into the error.
                if (pError != null)
                    pError.SetErrorMessage("GetAllLogs exception: " + ex.ToString());
            }
            finally
            {
                eventLogDAO.Dispose();
            }
            return logList;
        }
        /// <summary>
        /// Same as GetAllLogs but with no filters, sorting or paging, so every log row is loaded
        /// and then gets its departments resolved.
        /// </summary>
        public static List<EventLogsMap> GetAllLogsNoPaging( AccessError pError)
        {
            nHibernateSession nHSession = nHibernateSession.Instance;
            EventLogsDAO eventLogDAO = new EventLogsDAO(nHSession.SessionFactory);
            List<EventLogsMap> logList = new List<EventLogsMap>();

            try
            {
                logList = eventLogDAO.getLogwithNoSearchOption();

                if (logList != null)
                    getDepartmentsForLogs(ref logList, pError);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetAllLogs exception: " + ex.ToString());
            }
            finally
            {
                eventLogDAO.Dispose();
            }
            return logList;
        }

        public static void DeleteLogsByID(int pID, AccessError pError)
        {
            nHibernateSession nHSession = nHibernateSession.Instance;
            EventLogsDAO eventLogDAO = new EventLogsDAO(nHSession.SessionFactory);

            try
            {
                eventLogDAO.DeleteLogsByID(pID);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteLogsByID exception: " + ex.Message);
            }
            finally
            {
                eventLogDAO.Dispose();
            }
        }

        /// <summary>
        /// Reads logs for an access-method filter plus the usual search fields, sorted but not
        /// paged. The access method is passed to the DAO first, ahead of the user filters.
        /// </summary>
        public static List<EventLogsMap> GetAllManualLogs(string pSortExpression, string pSortDirection, string pAccessMethod, string pUserID, string pUserName, string pFirstName,
                                                DateTime? pStartDate, DateTime? pEndDate, string pTerminalSN, string pDepartment, string pEvent,                                                
                                                AccessError pError)
        {
            nHibernateSession nHSession = nHibernateSession.Instance;
            EventLogsDAO eventLogDAO = new EventLogsDAO(nHSession.SessionFactory);
            List<EventLogsMap> logList = new List<EventLogsMap>();

            try
            {
                logList = eventLogDAO.getManualLogBySearchOption(pAccessMethod, pUserID, 
                                                                pUserName, pFirstName, 
                                                                pStartDate, pEndDate, 
                                                                pTerminalSN, 
                                                                pDepartment, pEvent,                                                                
                                                                pSortExpression, pSortDirection);

                if (logList != null)
                    getDepartmentsForLogs(ref logList, pError);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetAllManualLogs exception: " + ex.ToString());
            }
            finally
            {
                eventLogDAO.Dispose();
            }
            return logList;
        }

        /// <summary>
        /// Replaces each log's Department with the names of all departments linked to the log's
        /// user. It loads the department table once and matches each UserDeptMap.DeptID against it
        /// in memory. Names are joined with " , ", so a user linked to departments named A and B
        /// gets "A , B". A link whose ID has no department contributes an empty name, giving for
        /// example "A , ". Rows with no user, or when the department list is null, get an empty
        /// string.
        /// </summary>
        private static void getDepartmentsForLogs(ref List<EventLogsMap> logList, AccessError pError)
        {
            nHibernateSession nHSession = null;
            DepartmentDAO deptDAO = null;
            IList<DepartmentMap> allDeptList = null;
            
            try
            {
                nHSession = nHibernateSession.Instance;
                // DepartmentDAO takes the session wrapper itself, whereas EventLogsDAO and UserDAO
                // take its SessionFactory.
                deptDAO = new DepartmentDAO(nHSession);
                allDeptList = deptDAO.getDepartments();

                for (int i = 0; i < logList.Count; i++)
                {
                    UserMap usr = logList[i].UserMap;
                    string dept = string.Empty;
                    // j counts the links seen for the current user, so the first name is assigned
                    // directly and later ones are appended after a separator.
                    int j = 0;

                    if (usr != null && allDeptList != null)
                    {                   
                        foreach (UserDeptMap usr_dept in usr.UserDeptMap)
	                    {
                            string deptName = "";
                            j ++;

	                        var dept_list = from d in allDeptList
                                            where d.DepartmentID == usr_dept.DeptID
                                            select d;

                            deptName = "";
                            // Only the first department with the matching ID is used; duplicates
                            // in the department table are ignored.
                            foreach (var item in dept_list)
                            {
                                deptName = item.DepartmentName.ToString();
                                break;
                            }

                            if (j == 1)
                                dept = deptName;
                            else
                                dept = dept + " , " + deptName;
	                    }
                    }

                    // Assigned for every row, so a row that matched nothing is cleared to an empty
                    // string rather than keeping its stored department.
                    logList[i].Department = dept;
                }

            }
            catch (Exception ex)
            {
                // Rows already processed keep their new Department values when a later row throws.
                if (pError != null)
                    pError.SetErrorMessage("getDepartmentsForLogs exception: " + ex.ToString());
            }
            finally
            {
                deptDAO.Dispose();
            }
        }

        /// <summary>
        /// Looks up a log by its timestamp and terminal serial. When several rows match, the first
        /// one returned by the DAO wins. With no match or on failure, a new empty EventLogsMap is
        /// returned, never null.
        /// </summary>
        public static EventLogsMap GetLogByTimestampAndTerminalSN(DateTime pTimestamp, string pTerminalSN, AccessError pError)
        {
            nHibernateSession nHSession = nHibernateSession.Instance;
            EventLogsMap aLog = new EventLogsMap();            
            EventLogsDAO eventLogDAO = new EventLogsDAO(nHSession.SessionFactory);

            try
            {
                IList<EventLogsMap> logList = new List<EventLogsMap>();
                
                logList = eventLogDAO.getLogByTimestampAndTerminalSN(pTimestamp, pTerminalSN);

                if (logList.Count > 0)
                    aLog = logList[0];

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetLogByTimestampAndTerminalSN exception: " + ex.Message);
            }
            finally
            {
                eventLogDAO.Dispose();
            }
            return aLog;
        }

        /// <summary>
        /// Returns the log with the given ID only when the DAO returns exactly one row. Zero rows
        /// or more than one row both yield a new empty EventLogsMap.
        /// </summary>
        public static EventLogsMap GetLogByID(int pID, AccessError pError)
        {
            nHibernateSession nHSession = nHibernateSession.Instance;
            EventLogsMap aLog = new EventLogsMap();
            EventLogsDAO eventLogDAO = new EventLogsDAO(nHSession.SessionFactory);

            try
            {
                IList<EventLogsMap> logList = new List<EventLogsMap>();

                logList = eventLogDAO.getLogByLogID(pID);

                if (logList.Count == 1)
                    aLog = logList[0];

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetLogByTimestampAndTerminalSN exception: " + ex.Message);
            }
            finally
            {
                eventLogDAO.Dispose();
            }
            return aLog;
        }

        /// <summary>
        /// Creates a manually entered log record after three checks, each of which sets an error
        /// and returns without saving. The user must exist. The user must have at least one
        /// department, unless the ID equals the literal tested below. The user must belong to the
        /// terminal. There is no catch block, so a DAO exception reaches the caller after both DAOs
        /// are disposed. pError is used without a null check.
        /// </summary>
        public static void AddEventLog(string pUserID, string pEvent, string pTerminalSN, DateTime pTimestamps, 
                                        string pRemark, AccessError pError)
        {
            nHibernateSession nHSession = nHibernateSession.Instance;
            EventLogsDAO eventLogDAO = new EventLogsDAO(nHSession.SessionFactory);
            EventLogsMap log = new EventLogsMap();
            UserDAO userDAO = new UserDAO(nHSession.SessionFactory);
            UserMap usr = new UserMap();
            try
            {
            

            usr = userDAO.getUser(pUserID);
            
            if (usr != null)
            {
                log.UserID = pUserID;
            }
            else
            {
                log.UserID = "";
                pError.SetErrorMessage("No such user: " + pUserID);
                return;                
            }

            IList<string> deptList = new List<string>();
            // Only the first department name returned for the user is stored on the log.
            deptList = eventLogDAO.getDepartmentNameList(pUserID);

            // The comparison lowers the ID first, so any letter case of that literal skips the
            // department requirement and stores an empty department.
            if (pUserID.ToLower() != "a999")
            {
                if (deptList != null)
                {
                    if (deptList.Count >= 1)
                        log.Department = deptList[0].ToString();
                    else
                    {
                        log.Department = "";
                        pError.SetErrorMessage("No department found for user: " + pUserID);
                        return;
                    }
                }
                else
                {
                    log.Department = "";
                    pError.SetErrorMessage("No department found for user: " + pUserID);
                    return;
                }
            }
            else
            {
                log.Department = "";
            }

            log.TimeStamps = pTimestamps;            
            log.EventID = pEvent;

            // Terminal membership is checked through TerminalClass with the same error object, so
            // that call may also write to pError.
            if (TerminalClass.IsTerminalUserExist(pUserID, pTerminalSN, pError))
                log.TerminalSN = pTerminalSN;
            else
            {
                log.TerminalSN = "";
                pError.SetErrorMessage("The user " + pUserID + " does not belong to the terminal "  + pTerminalSN);
                return;                
            }


            // Access method is fixed to "MNL" for every log created here.
            log.AccessMethod = "MNL";

            // The remark records the current login name from ControlClass, and the caller's text
            // is wrapped in square brackets when one is given.
            if (!String.IsNullOrEmpty(pRemark))
                log.Remarks = "Custom Remarked By " + ControlClass.currentLoginName + " [" + pRemark + "]";
            else
                log.Remarks = "Manually Added By " + ControlClass.currentLoginName;

            // TerminalIP receives the terminal serial. The terminal's actual IP goes into
            // RecLogFromIP from the terminal lookup below.
            log.TerminalIP = pTerminalSN;
            log.PhotoSize = 0;
            // RecLogDatetime is the server's local time at insertion, while TimeStamps and
            // LocalTimeStamps both hold the caller's event time.
            log.RecLogDatetime = DateTime.Now;

            TerminalMap term = new TerminalMap();
            term = TerminalClass.GetTerminalByTerminalID(pTerminalSN, pError);
            log.RecLogFromIP = term.TerminalIP;
            log.LocalTimeStamps = pTimestamps;

            bool exist = false;
            // IsExist runs on the fully built record, so a duplicate is judged against the values
            // set above. A duplicate is reported as an error instead of being saved a second time.
            exist = eventLogDAO.IsExist(log);

            if (!exist)            
                eventLogDAO.Save(log);            
            else
                pError.SetErrorMessage("Event log exists");
            }
            finally
            {
                eventLogDAO.Dispose();
                userDAO.Dispose();
            }
        }

        /// <summary>
        /// Returns the latest log ID from the DAO, or 0 when the call throws.
        /// </summary>
        public static int getlastLogID(AccessError error)
        {
            nHibernateSession nHSession = nHibernateSession.Instance;
            EventLogsDAO eventLogDAO = new EventLogsDAO(nHSession.SessionFactory);
            int id = 0;

            try
            {
                id = eventLogDAO.getlastLogID();                
            }
            catch (Exception ex)
            {
                if (error != null)
                    error.SetErrorMessage("getlastLogID exception: " + ex.Message);
            }
            finally
            {
                eventLogDAO.Dispose();
            }            
            return id;
        }
    }
}
