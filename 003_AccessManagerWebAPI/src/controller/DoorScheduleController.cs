/*
 * Translates between a terminal's door schedule, held as eight 48-character day patterns, and the
 * flat list of DoorScheduleMap rows that the DAO keeps for that terminal. Both directions fetch
 * that list with getTerminalDoorSchedule and treat it as eight consecutive 48-row blocks, Sunday
 * through Saturday followed by Holiday, so row 48*d+k holds character k of day block d. A '1'
 * character corresponds to DoorStatus "66" and a '0' to "0". Updates write every row back through
 * the DAO and rethrow errors; reads log the error and return null.
 */
using System;
using System.Collections.Generic;
using System.Web;
using log4net;
using System.Reflection;
using AccessManagerCore;
using System.Data.SqlServerCe;

namespace AccessManagerWebAPI.controller
{
    public class DoorScheduleController
    {
        /// <summary>
        /// Created from the session passed to the constructor and used by both public methods.
        /// </summary>
        private DoorScheduleDAO m_door;

        public DoorScheduleController(nHibernateSession nSession)
        {
            m_door = new DoorScheduleDAO(nSession);

        }
        public void updateDoorSchedule(DoorSchedule ds)
        {
            IList<DoorScheduleMap> dList = new List<DoorScheduleMap>();
            try
            {
                // The fetched list must hold at least 384 rows in day-block order; otherwise the
                // index lookups in updateDoorStatus throw.
                dList = m_door.getTerminalDoorSchedule(ds.TerminalID);

                String s = ds.SunTimePattern;
                updateDoorStatus(Weekday.SUNDAY, s, ref dList);
                s = ds.MonTimePattern;
                updateDoorStatus(Weekday.MONDAY, s, ref dList);
                s = ds.TueTimePattern;
                updateDoorStatus(Weekday.TUESDAY, s, ref dList);
                s = ds.WedTimePattern;
                updateDoorStatus(Weekday.WEDNESDAY, s, ref dList);
                s = ds.ThurTimePattern;
                updateDoorStatus(Weekday.THURSDAY, s, ref dList);
                s = ds.FriTimePattern;
                updateDoorStatus(Weekday.FRIDAY, s, ref dList);
                s = ds.SatTimePattern;
                updateDoorStatus(Weekday.SATURDAY, s, ref dList);
                s = ds.HolTimePattern;
                updateDoorStatus(Weekday.HOLIDAY, s, ref dList);

                // Every row is written back, including rows of days whose pattern was skipped, and
                // those rows keep the status they were fetched with.
                for (int i = 0; i < dList.Count; i++)
                {
                    m_door.Update(dList[i], ds.TerminalID, false);
                }
            }
            catch (Exception ex)
            {
                // Logged and then rethrown, so the caller sees the failure.
                log.Error(ex.ToString());
                throw ex;
            }
        }

        public DoorSchedule getDoorSchedule(String pTerminalID)
        {
            DoorSchedule timeP = new DoorSchedule();
            IList<DoorScheduleMap> dList = null;
            try
            {
                dList = m_door.getTerminalDoorSchedule(pTerminalID);
                timeP.TerminalID = pTerminalID;
                timeP.SunTimePattern = getTimePattern(Weekday.SUNDAY, ref dList);
                timeP.MonTimePattern = getTimePattern(Weekday.MONDAY, ref dList);
                timeP.TueTimePattern = getTimePattern(Weekday.TUESDAY, ref dList);
                timeP.WedTimePattern = getTimePattern(Weekday.WEDNESDAY, ref dList);
                timeP.ThurTimePattern = getTimePattern(Weekday.THURSDAY, ref dList);
                timeP.FriTimePattern = getTimePattern(Weekday.FRIDAY, ref dList);
                timeP.SatTimePattern = getTimePattern(Weekday.SATURDAY, ref dList);
                timeP.HolTimePattern = getTimePattern(Weekday.HOLIDAY, ref dList);
            }
            catch (Exception ex)
            {
                log.Error("Error in getDoorSchedule" + ex.ToString());
                // Any failure, including a row list shorter than 384, yields null rather than a
                // partly filled schedule.
                timeP = null;
            }
            return timeP;
        }

        private void updateDoorStatus(Weekday day, String s, ref IList<DoorScheduleMap> dsmap)
        {
            int beginIndex = 0, endIndex = -1;
            int ii,jj;
            // A pattern that is not exactly 48 characters long is ignored, leaving that day's rows
            // unchanged.
            if (s.Length <= 0 || s.Length!= 48)
            {
                return;
            }
            // Each day maps to its own 48-row block with no overlap; a Weekday value not listed
            // keeps endIndex at -1, so the loop below never runs.
            switch (day)
            {
                case Weekday.SUNDAY:
                    beginIndex = 0;
                    endIndex = 47;
                    break;
                case Weekday.MONDAY:
                    beginIndex = 48;
                    endIndex = 95;
                    break;
                case Weekday.TUESDAY:
                    beginIndex = 96;
                    endIndex = 143;
                    break;
                case Weekday.WEDNESDAY:
                    beginIndex = 144;
                    endIndex = 191;
                    break;
                case Weekday.THURSDAY:
                    beginIndex = 192;
                    endIndex = 239;
                    break;
                case Weekday.FRIDAY:
                    beginIndex = 240;
                    endIndex = 287;
                    break;
                case Weekday.SATURDAY:
                    beginIndex = 288;
                    endIndex = 335;
                    break;
                case Weekday.HOLIDAY:
                    beginIndex = 336;
                    endIndex = 383;
                    break;
            } 
            
            jj = 0;
            // jj walks the pattern while ii walks the block; e.g. Monday character 5 sets row 48 +
            // 5 = 53.
            for (ii = beginIndex; ii <= endIndex; ii++)
            {
                // Characters other than '1' and '0' leave the row's current status in place.
                if (s[jj] == '1')
                {
                    dsmap[ii].DoorStatus = "66";
                }
                else if (s[jj] == '0')
                {
                    dsmap[ii].DoorStatus = "0";
                }
                jj++;

            }
        }

        private String getTimePattern(Weekday day, ref IList<DoorScheduleMap> dsmap)
        {
            String pattern;
            int ii;
            int beginIndex = 0, endIndex = -1;
            switch (day)
            {
                case Weekday.SUNDAY:
                    beginIndex = 0;
                    endIndex = 47;
                    break;
                case Weekday.MONDAY:
                    beginIndex = 48;
                    endIndex = 95;
                    break;
                case Weekday.TUESDAY:
                    beginIndex = 96;
                    endIndex = 143;
                    break;
                case Weekday.WEDNESDAY:
                    beginIndex = 144;
                    endIndex = 191;
                    break;
                case Weekday.THURSDAY:
                    beginIndex = 192;
                    endIndex = 239;
                    break;
                case Weekday.FRIDAY:
                    beginIndex = 240;
                    endIndex = 287;
                    break;
                case Weekday.SATURDAY:
                    beginIndex = 288;
                    endIndex = 335;
                    break;
                case Weekday.HOLIDAY:
                    beginIndex = 336;
                    endIndex = 383;
                    break;
            }
            pattern="";
            // For a Weekday outside the switch the range is empty and an empty string is returned.
            for (ii = beginIndex; ii <= endIndex; ii++)
            {
                // Any status other than "66" is reported as '0', so reading and then saving a
                // schedule turns other stored values into "0".
                if (dsmap[ii].DoorStatus == "66")
                {
                    pattern += "1";
                }
                else
                {
                    pattern += "0";
                }
            }
            return pattern;

        }
        /// <summary>
        /// Logger named after this class and shared by all instances.
        /// </summary>
        private static readonly ILog log =
         LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }

}
