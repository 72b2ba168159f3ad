/*
 * Converts bell-schedule entries between the service BellSchedule type and the stored
 * BellScheduleMap, and passes them to BellScheduleDAO to save, delete or retrieve them per
 * terminal. Writes go item by item through ConvertToBellScheduleMap, which drops entries whose
 * time is outside 0 to 1439 and turns the duration enum into seconds. Reads go through
 * ConvertToBellSchedule, which turns the seconds back into the enum. Items that fail conversion
 * are skipped and do not stop the batch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using AccessManagerCore;
using System.Web.Services.Protocols;
using System.Web.Services;


namespace AccessManagerWebAPI
{
    public class BellScheduleController
    {
        private BellScheduleDAO m_bell = null;
        
        public BellScheduleController(nHibernateSession nSession)
        {
            m_bell = new BellScheduleDAO(nSession);
        }

        /// <summary>
        /// Each entry is saved on its own. If the DAO throws, the loop stops and the exception is
        /// rethrown, and the entries handled before it have already been passed to the DAO. A null
        /// array throws NullReferenceException at bs.Length.
        /// </summary>
        public void AddOrUpdateBellSchedule(BellSchedule[] bs)
        {
            try
            {
                for (int cnt = 0; cnt < bs.Length; cnt++)
                {
                    // A null element makes the conversion catch its own exception, log it and
                    // return null, so that element is skipped.
                    BellScheduleMap bsmap = ConvertToBellScheduleMap(bs[cnt]);
                    if (bsmap != null)
                    {
                        m_bell.API_SaveOrUpdate(bsmap);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void DeleteBellSchedule(BellSchedule[] bs)
        {
            try
            {
                for (int cnt = 0; cnt < bs.Length; cnt++)
                {
                    // Entries that fail conversion, such as one with a time of 1440, are skipped
                    // and not deleted.
                    BellScheduleMap bsmap = ConvertToBellScheduleMap(bs[cnt]);
                    if (bsmap != null)
                    {
                        m_bell.API_Delete(bsmap);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public BellSchedule[] GetBellSchedule(string pTerminalSN)
        {
            IList<BellSchedule> bslist = new List<BellSchedule>();

            BellSchedule[] bschedule = null;

            IList<BellScheduleMap> bsmaplist = new List<BellScheduleMap>();

            try
            {
                bsmaplist = m_bell.RetrieveAllbyTerminal(pTerminalSN);
                
                for (int cnt = 0; cnt < bsmaplist.Count; cnt++)
                {
                    bslist.Add(ConvertToBellSchedule(bsmaplist[cnt]));
                }

                // An exception or an empty result leaves bschedule null, so callers get null both
                // for no rows and for a failed lookup.
                if (bslist.Count >= 1)
                {
                    bschedule = bslist.ToArray();
                }
            }
            catch (Exception)
            {
            }

            return bschedule;

        }

        private BellScheduleMap ConvertToBellScheduleMap(BellSchedule bs)
        {
            BellScheduleMap BellSM = null;
            try
            {
                int timeSMap = bs.TimeSession;
                // The accepted range is 0 to 1439 inclusive: 1439 converts, while 1440 or -1
                // returns null.
                if (timeSMap < 0 || timeSMap >= 1440)
                {
                    return null;
                }

                BellSM = new BellScheduleMap();
                BellSM.Bell = bs.useBell;
                BellSM.Buzzer = bs.useBuzzer;
                BellSM.Day = (int)bs.DayOfWeek;
                BellSM.Time = bs.TimeSession;
                BellSM.TerminalID = bs.TerminalID;
                switch (bs.Duration)
                {
                    case BellDuration.FIFTHTEEN_SECONDS:
                        BellSM.Duration = 15;
                        break;

                    case BellDuration.FIVE_SECONDS:
                        BellSM.Duration = 5;
                        break;

                    case BellDuration.TEN_SECONDS:
                        BellSM.Duration = 10;
                        break;

                    // Any other duration is stored as 0 seconds.
                    default:
                        BellSM.Duration = 0;
                        break;

                }
            }
            catch (Exception e)
            {
                Log.Error("Error in ConvertToBellScheduleMap:" + e.ToString());
                BellSM = null;
            }

            return BellSM;

        }

        private BellSchedule ConvertToBellSchedule(BellScheduleMap bsmap)
        {
            BellSchedule BellS = null;
            try
            {
                BellS = new BellSchedule();
                BellS.useBell = bsmap.Bell;
                BellS.useBuzzer = bsmap.Buzzer;
                // The stored day integer is cast straight to Weekday, the inverse of the int cast
                // made when saving.
                BellS.DayOfWeek = (Weekday)bsmap.Day;
                BellS.TimeSession = bsmap.Time;
                BellS.TerminalID = bsmap.TerminalID;
                switch (bsmap.Duration)
                {
                    case 10:
                        BellS.Duration = BellDuration.TEN_SECONDS;
                        break;

                    case 5:
                        BellS.Duration = BellDuration.FIVE_SECONDS;
                        break;

                    case 15:
                        BellS.Duration = BellDuration.FIFTHTEEN_SECONDS;
                        break;

                    // Values other than 5, 10 and 15 read back as FIVE_SECONDS, and that includes
                    // the 0 written for durations outside the three known ones.
                    default:
                        BellS.Duration = BellDuration.FIVE_SECONDS;
                        break;

                }
            }
            catch (Exception e)
            {
                Log.Error("Error in ConvertToBellSchedule:" + e.ToString());
                bsmap = null;
            }

            return BellS;

        }
        #region Log
        /// <summary>
        /// The logger is named after the class that declares this field.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }
}
