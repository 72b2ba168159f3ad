/*
 * Reads and writes the half-hour door schedule of one terminal through a DoorScheduleDAO built on
 * the shared nHibernateSession. Reading returns the terminal's schedule rows, or an empty list
 * when anything fails. Writing walks the day strings slot by slot, updates each stored slot's
 * DoorStatus, and queues a manual door sync once each day's slots are written. Both methods report
 * failures through the AccessError passed in rather than throwing, and dispose the DAO in finally.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ObraTra.Account;
using AccessManagerCore;


namespace ObraTra.BelsaNixAccessManager
{
    public class DoorScheduleClass
    {

        /// <summary>
        /// Starts from an empty list, so a failed query still returns a usable, empty result. The
        /// only sign of failure is the message set on pError, which may be null here.
        /// </summary>
        public static List<DoorScheduleMap> GetDoorScheduleByTerminalID(string pTerminalSN, AccessError pError)
        {
            DoorScheduleDAO scheduleDAO = null;

            List<DoorScheduleMap> listSchedule = new List<DoorScheduleMap>();

            try
            {
                nHibernateSession nHS = nHibernateSession.Instance;
                scheduleDAO = new DoorScheduleDAO(nHS);

                IList<DoorScheduleMap> theList = new List<DoorScheduleMap>();
                theList = scheduleDAO.getTerminalDoorSchedule(pTerminalSN);
                // The cast only succeeds when the DAO hands back a concrete List. Any other IList
                // implementation throws here and lands in the catch, giving an empty result.
                listSchedule = (List<DoorScheduleMap>)theList;

            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetDoorScheduleByTerminalID exception: " + ex.Message);
                }
            }
            finally
            {
                // The DAO is still null if its constructor threw, so it is disposed only once it
                // was created.
                if(scheduleDAO != null) 
                    scheduleDAO.Dispose();
            }

            return listSchedule;
        }

        /// <summary>
        /// Setup the door schedule according to the input pTerminalSN, which reflects to the door setting.
        /// </summary>
        /// <param name="pTerminalSN">Input the terminal SN</param>
        /// <param name="pArrDays">The array of day schedules, 48 characters for each day (30 mins for each unit), "1" meaning open</param>
        public static void SetupDoorOpenSchedule(string pTerminalSN, string[] pArrDays, AccessError pError)
        {
            nHibernateSession nHS = nHibernateSession.Instance;
            DoorScheduleDAO scheduleDAO = new DoorScheduleDAO(nHS.SessionFactory);

            try
            {
                // Returns at once when pError already carries an error, so the schedule is left
                // untouched after an earlier failure.
                if (!pError.NoErrorStatus) return;

                // Counts slots across all days rather than restarting for each day. With 48 slots
                // a day, day 0 uses indexes 0–47 and day 1 uses 48–95, so slot j of day i maps to
                // i*48+j.
                int iStatusIndex = 0;

                for (int i = 0; i < pArrDays.Length; i++)
                {
                    string strDaySchedule = "";
                    int iStrPosition = 0;

                    strDaySchedule = pArrDays[i].ToString();

                    // Only the first 48 characters of each day string are read. A shorter string
                    // makes Substring throw, which ends the loop and is recorded in pError; this
                    // method does not undo slots it already updated.
                    for (int j = 0; j < 48; j++) // 48 statuses
                    {
                        string strScheduleStatus = strDaySchedule.Substring(iStrPosition, 1);
                        DoorScheduleMap ds = scheduleDAO.getTerminalDoorSession(iStatusIndex, pTerminalSN);

                        // Any character other than "1", such as "0" or a space, is stored as the
                        // closed value "0".
                        if (strScheduleStatus == "1")
                        {
                            ds.DoorStatus = "66";
                        }
                        else
                        {
                            ds.DoorStatus = "0";
                        }

                        scheduleDAO.Update(ds, pTerminalSN, false);
                        iStrPosition++;
                        iStatusIndex++;
                    }

                    // Runs once per day after that day's 48 updates, so an array of 7 days queues
                    // 7 syncs.
                    scheduleDAO.AddManualDoorSync(pTerminalSN, 0);

                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("SetupDoorOpenSchedule exception: " + ex.Message);
                }
            }
            finally {
                scheduleDAO.Dispose();
            }

        }

    }
}
