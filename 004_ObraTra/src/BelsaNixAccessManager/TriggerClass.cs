/*
 * Reads, rewrites, clears and copies per-terminal trigger records and their weekly schedules
 * through a TriggerDAO opened on the shared nHibernateSession instance. Exceptions caught in each
 * method's try block are turned into a message in the caller's AccessError, so callers check
 * NoErrorStatus after each call. GetTriggerTermByTerminalID is the loader that the three write
 * methods build on. SetupTriggerSchedule and ClearAllTriggerAndScheduleByTerminalID start from its
 * list. CopyAllTriggerAndScheduleByTerminalID first clears the destination and then reads the
 * source through it. Every DAO created is disposed in a finally block, and nested calls open their
 * own DAO while the caller's DAO is still open.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using ObraTra.Account;
using ObraTra.Shared;
using ObraTra.BelsaNixAccessWSDL;

using AccessManagerCore;

using NHibernate;

#endregion // Using Directives

namespace ObraTra.BelsaNixAccessManager
{
    /// <summary>
    /// Class to handle BelsaNix access "Trigger" system related process
    /// </summary>
    public class TriggerClass
    {
        #region Generic Methods

        /// <summary>
        /// Get all triggers and schedules based on particular terminal ID
        /// </summary>
        /// <param name="pSortExpression">Sort expression</param>
        /// <param name="pSortDirection">Sort direction</param>
        /// <param name="pTerminalSN">Terminal Serial Number</param>
        /// <param name="pError">Pass the error object</param>
        /// <returns>Return all sorted triggers with all related schedule</returns>
        /// 
        public static List<TriggerTermMap> GetTriggerTermByTerminalID(string pSortExpression, string pSortDirection, string pTerminalSN, AccessError pError)
        {
            // Kept null until the DAO exists, so the finally block disposes only a DAO that was
            // actually created.
            TriggerDAO dao = null;
            nHibernateSession session = null;
            // Starts as an empty list, so a failure before the DAO call returns an empty list with
            // the message in pError rather than null.
            List<TriggerTermMap> results = new List<TriggerTermMap>();

            try
            {
                // Open up session
                session = nHibernateSession.Instance;
                dao = new TriggerDAO(session);

                IList<TriggerTermMap> list = new List<TriggerTermMap>();
                list = dao.GetTriggerTermBySearchOption(pTerminalSN);
                // The cast needs the DAO to return an actual List<TriggerTermMap>; any other IList
                // implementation throws InvalidCastException, which the catch below turns into an
                // error message and an empty result.
                results = (List<TriggerTermMap>)list;

                // Using generic comparer to Sort
                if (pSortExpression != null && pSortDirection != null)
                {
                    // Sorting runs only when both sort arguments are present; the comparer is
                    // built from pSortExpression and List.Sort orders the items ascending.
                    results.Sort(new GenericComparer<TriggerTermMap>(pSortExpression));
                }

                //Descending order, obvious
                if (pSortDirection != null && pSortDirection.ToLower() == "desc")
                {
                    // Descending order comes from reversing the ascending sort, with "desc"
                    // compared case-insensitively; if the direction is "desc" but there is no sort
                    // expression, the DAO's own unsorted order is simply reversed.
                    results.Reverse();
                }
            }
            catch (Exception except)
            {
                // With a null pError the exception is swallowed, and the caller only sees whatever
                // list was assigned before the failure.
                if (pError != null)
                {
                    pError.SetErrorMessage("GetTriggerTermByTerminalID exception: " + except.Message);
                }
            }
            finally
            {
                if (dao != null)
                    dao.Dispose();
            }

            return results;
        }


        /// <summary>
        /// Get all triggers and schedules in database (pre registered triggers) based on particular terminal ID
        /// </summary>
        /// <param name="pSortExpression">Sort expression</param>
        /// <param name="pSortDirection">Sort direction</param>
        /// <param name="pTerminalSN">Terminal Serial Number</param>
        /// <param name="pError">Pass the error object</param>
        /// <returns>Return all sorted registered triggers with all related schedule</returns>
        /// 
        public static List<TriggerTermMap> GetRegisteredTriggerTermByTerminalID(string pSortExpression, string pSortDirection, string pTerminalSN, AccessError pError)
        {
            TriggerDAO dao = null;
            nHibernateSession session = null;
            List<TriggerTermMap> results = new List<TriggerTermMap>();

            try
            {
                // Open up session
                session = nHibernateSession.Instance;
                dao = new TriggerDAO(session);

                IList<TriggerTermMap> registeredlist = new List<TriggerTermMap>();
                registeredlist = dao.GetTriggerTermBySearchOption(pTerminalSN);
                // Same cast rule as in GetTriggerTermByTerminalID: the DAO result must be a
                // List<TriggerTermMap>.
                List<TriggerTermMap> registeredResults = (List<TriggerTermMap>)registeredlist;

                // Loads every terminal so the triggers can be filtered to serial numbers that
                // exist as terminals; any error from this call lands in the same pError.
                List<TerminalMap> terminalResults = TerminalClass.GetAllTerminals("TerminalID", "asc", pError);

                // Here pError must be non-null, and a failed terminal lookup returns null rather
                // than an empty list, so callers have to handle both outcomes.
                if (!pError.NoErrorStatus)
                {
                    pError.SetErrorMessage("GetTriggerTermByTerminalID error: " + pError.ErrorMessage);
                    return null;
                }
                // The inner join keeps a trigger only when its TerminalID equals some terminal's
                // TerminalSN; a serial number shared by two terminals would yield the trigger
                // twice.
                var query2 = from trigList in registeredResults
                             join termList in terminalResults on trigList.TerminalID equals termList.TerminalSN
                             select trigList;

                foreach (TriggerTermMap x in query2)
                {
                    // Each joined trigger is rebuilt as a new TriggerTermMap carrying ID,
                    // terminal, trigger ID, name, status, event and schedule collection, and these
                    // new objects are what get sorted and returned.
                    TriggerTermMap param = new TriggerTermMap();
                    param.ID = x.ID;
                    param.TerminalID = x.TerminalID;
                    param.TriggerID = x.TriggerID;
                    param.TriggerName = x.TriggerName;
                    param.TriggerStatus = x.TriggerStatus;
                    param.Event = x.Event;
                    param.TriggerTermScheduleMap = x.TriggerTermScheduleMap;

                    results.Add(param);
                    
                }
                // Using generic comparer to Sort
                if (pSortExpression != null && pSortDirection != null)
                {
                    // Sorting and the "desc" reversal follow the same rules as in
                    // GetTriggerTermByTerminalID.
                    results.Sort(new GenericComparer<TriggerTermMap>(pSortExpression));
                }

                //Descending order, obvious
                if (pSortDirection != null && pSortDirection.ToLower() == "desc")
                {
                    results.Reverse();
                }
            }
            catch (Exception except)
            {
                if (pError != null)
                {
                    // If the exception happens partway through the loop, the list may already hold
                    // some joined triggers, and that partial list is returned.
                    pError.SetErrorMessage("GetRegisteredTriggerTermByTerminalID exception: " + except.Message);
                }
            }
            finally
            {
                if (dao != null)
                    dao.Dispose();
            }

            return results;
        }

        /// <summary>
        /// Update trigger by terminal ID and trigger ID
        /// </summary>
        /// <param name="pTerminalSN">Terminal Serial Number</param>
        /// <param name="pTriggerID">TriggerID</param>
        /// <param name="pTriggerName">Trigger Name</param>
        /// <param name="pStatus">Trigger Status</param>
        /// <param name="pError">Pass the error object</param>
        public static void UpdateTriggerTerm(string pTerminalSN, int pTriggerID, string pTriggerName, int pStatus, AccessError pError)
        {
            // Names longer than 8 characters are rejected before any DAO is created, so nothing is
            // read or written in that case.
            if (pTriggerName.Length > 8)
            {
                pError.SetErrorMessage("Trigger Name [" + pTriggerName + "] cannot be more than 8 characters");

                return;
            }

            nHibernateSession session = nHibernateSession.Instance;
            // Unlike the read methods, this DAO is built from the session factory rather than the
            // session instance.
            TriggerDAO dao = new TriggerDAO(session.SessionFactory);

            try
            {
                // Loads the single record keyed by terminal serial number and trigger ID, then
                // overwrites only its name and status before saving it.
                TriggerTermMap newTrigger = dao.GetTriggerTermByTerminalIDAndTriggerID(pTerminalSN, pTriggerID);
                newTrigger.TriggerName = pTriggerName;
                newTrigger.TriggerStatus = pStatus;

                dao.Update(newTrigger, true);
            }
            catch (Exception exc)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateTriggerTerm exception: " + exc.Message);
                }
            }
            finally
            {
                dao.Dispose();
            }
        }
        /// <summary>
        /// Setup trigger schedules
        /// </summary>
        /// <param name="pTerminalSN">Terminal Serial Number</param>
        /// <param name="pArrDays">Array of tring arrays</param>
        /// <param name="pError">Pass the error object</param>
        public static void SetupTriggerSchedule(string pTerminalSN, string[][] pArrDays, AccessError pError)
        {
            nHibernateSession session = nHibernateSession.Instance;
            TriggerDAO dao = new TriggerDAO(session.SessionFactory);

            try
            {
                // Loads the terminal's current triggers in TriggerID order; that loader reports
                // failures only through pError, so this check is what stops the rewrite.
                List<TriggerTermMap> triggerList = GetTriggerTermByTerminalID("TriggerID", "asc", pTerminalSN, pError);
                if (!pError.NoErrorStatus)
                {
                    return;
                }

                // Clear existing schedules
                foreach (TriggerTermMap trigger in triggerList)
                {
                    // Every stored schedule is deleted and the in-memory collection emptied first,
                    // so each trigger is rebuilt only from pArrDays; a trigger named on no day
                    // ends up with no schedules.
                    foreach (TriggerTermScheduleMap schedule in trigger.TriggerTermScheduleMap)
                    {
                        dao.Delete(schedule,pTerminalSN);
                    }
                    trigger.RemoveAllSchedules();
                }

                // Now add trigger schedules
                int defaultTriggerID;
                triggerType defaultTrigger;
                string upperEvent;
                // A template of 48 zeros, one character per position in a day's string array;
                // matching positions are set to '1' below.
                string scheduleTimePattern = "000000000000000000000000000000000000000000000000";
                char[] scheduleTimePatternCharArray;
                int index;
                TriggerTermScheduleMap scheduleMap;
                string newScheduleStr;
                string weekDayStr;

                // Holds the TriggerIDs (as boxed ints) of triggers that received at least one new
                // schedule, so only those are saved at the end.
                ArrayList arrayOfChangedTriggerTerm = new ArrayList();

                // The outer index i is the weekday: it is cast to WEEKDAY and the enum name
                // becomes the schedule's WeekDay, so pArrDays must follow WEEKDAY order; an i with
                // no matching enum member gives a null name.
                for (int i = 0; i < pArrDays.Length; i++)
                {
                    string[] arrayOfDayString = pArrDays[i];

                    WEEKDAY day = (WEEKDAY)i;
                    String TriggerWeekDay = System.Enum.GetName(typeof(WEEKDAY), day);

                    foreach (TriggerTermMap trigger in triggerList)
                    {
                        defaultTriggerID= trigger.TriggerID;
                        // The numeric TriggerID is cast to triggerType, and that enum member's
                        // name is what the day's strings are compared against; an ID with no
                        // member yields a null name.
                        defaultTrigger=(triggerType)defaultTriggerID;
                        upperEvent=System.Enum.GetName(typeof(triggerType),defaultTrigger);

                        // Example: if a trigger's enum name is N and the day array is {N, "", N},
                        // the loop below sets positions 0 and 2, giving "101" followed by 45
                        // zeros, and one schedule for that weekday is added to the trigger.
                        if (arrayOfDayString.Contains(upperEvent))
                        {
                            // The pattern is reset for every trigger and every day, so one
                            // trigger's slots never carry over into another's.
                            scheduleTimePattern = "000000000000000000000000000000000000000000000000";
                            scheduleTimePatternCharArray = scheduleTimePattern.ToCharArray();

                            // A day array with more than 48 entries makes an index run past the
                            // pattern and throw, which the catch reports through pError.
                            for (index = 0; index < arrayOfDayString.Length; index++)
                            {
                                if (arrayOfDayString[index] == upperEvent)
                                    scheduleTimePatternCharArray[index] = '1';
                            }

                            // Put up a schedules
                            scheduleMap = new TriggerTermScheduleMap();

                            weekDayStr=TriggerWeekDay;
                            scheduleMap.WeekDay = weekDayStr;

                            newScheduleStr = new string(scheduleTimePatternCharArray);
                            scheduleMap.TimePattern = newScheduleStr;

                            trigger.AddSchedule(scheduleMap);

                            // ArrayList.Contains compares boxed ints by value, so each TriggerID
                            // is recorded once no matter how many days it appears on.
                            if (!arrayOfChangedTriggerTerm.Contains(defaultTriggerID))
                            {
                                arrayOfChangedTriggerTerm.Add(defaultTriggerID);
                            }
                        }
                    }
                }

                foreach(TriggerTermMap map in triggerList)
                {
                    // Triggers whose schedules were only deleted are not updated here; their old
                    // schedules were already removed by the deletes above.
                    if(arrayOfChangedTriggerTerm.Contains(map.TriggerID))
                    {
                        dao.Update(map, true);
                    }
                }
            }
            catch (Exception exc)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("SetupTriggerSchedule exception: " + exc.Message);
                }
            }
            finally
            {
                dao.Dispose();
            }
        }

        /// <summary>
        /// Clear all triggers and schedules related to particular terminal
        /// </summary>
        /// <param name="pTerminalSN">Terminal Serial Number</param>
        /// <param name="pError"></param>
        public static void ClearAllTriggerAndScheduleByTerminalID(string pTerminalSN, AccessError pError)
        {
            nHibernateSession session = nHibernateSession.Instance;
            TriggerDAO dao = new TriggerDAO(session.SessionFactory);

            try
            {
                // Loads the terminal's triggers through the shared loader; the NoErrorStatus check
                // is the only sign that loading failed.
                List<TriggerTermMap> triggerList = GetTriggerTermByTerminalID("TriggerID", "asc", pTerminalSN, pError);
                if (!pError.NoErrorStatus)
                {
                    return;
                }

                // Clear existing schedules
                foreach (TriggerTermMap trigger in triggerList)
                {
                    // Each schedule is deleted before its trigger, the collection is cleared, and
                    // then the trigger record itself is deleted.
                    foreach (TriggerTermScheduleMap schedule in trigger.TriggerTermScheduleMap)
                    {
                        dao.Delete(schedule);
                    }
                    trigger.RemoveAllSchedules();
                    dao.Delete(trigger);
                }
            }
            catch (Exception exc)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("ClearAllTriggerAndScheduleByTerminalID exception: " + exc.Message);
                }
            }
            finally
            {
                dao.Dispose();
            }
        }

        /// <summary>
        /// Copy Trigger and Schedule from one terminal to another
        /// </summary>
        /// <param name="pSourceTerminalSN">Terminal Serial Number</param>
        /// <param name="pDestinationTerminalSN">Terminal Serial Number</param>
        /// <param name="pError">Pass the error object</param>
        public static void CopyAllTriggerAndScheduleByTerminalID(string pSourceTerminalSN, string pDestinationTerminalSN, AccessError pError)
        {
            nHibernateSession session = nHibernateSession.Instance;
            TriggerDAO dao = new TriggerDAO(session.SessionFactory);

            try
            {
                // Clear all before copy over
                ClearAllTriggerAndScheduleByTerminalID(pDestinationTerminalSN, pError);
                // The destination is cleared before the source is read, and a failure while
                // clearing stops the copy before anything is written.
                if (!pError.NoErrorStatus)
                {
                    return;
                }

                // Copy over the settings
                List<TriggerTermMap> termTriggerList = GetTriggerTermByTerminalID("TriggerID", "asc", pSourceTerminalSN, pError);
                if (!pError.NoErrorStatus)
                {
                    return;
                }

                foreach (TriggerTermMap trigger in termTriggerList)
                {
                    // The new TriggerTermMap leaves ID unset and takes the destination serial
                    // number; the schedules are likewise rebuilt from WeekDay and TimePattern
                    // only.
                    TriggerTermMap triggerParam = new TriggerTermMap();
                    triggerParam.TerminalID = pDestinationTerminalSN;
                    triggerParam.TriggerID = trigger.TriggerID;
                    triggerParam.TriggerName = trigger.TriggerName;
                    triggerParam.TriggerStatus = trigger.TriggerStatus;
                    triggerParam.Event = trigger.Event;

                    foreach (TriggerTermScheduleMap schedule in trigger.TriggerTermScheduleMap)
                    {
                        TriggerTermScheduleMap scheduleParam = new TriggerTermScheduleMap();
                        scheduleParam.WeekDay = schedule.WeekDay;
                        scheduleParam.TimePattern = schedule.TimePattern;

                        triggerParam.AddSchedule(scheduleParam);
                    }

                    // Each trigger is passed to the DAO one at a time, together with the schedules
                    // added to it.
                    dao.SaveTriggerForCopy(triggerParam, true);
                }
            }
            catch (Exception exc)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("ClearAllTriggerAndScheduleByTerminalID exception: " + exc.Message);
                }
            }
            finally
            {
                dao.Dispose();
            }
        }
        #endregion // Generic Methods
    }
}
