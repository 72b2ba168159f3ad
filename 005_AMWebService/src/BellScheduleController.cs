using System;
using System.Collections.Generic;
using System.Linq;
using AccessManagerCore;
using log4net;

namespace AMWebService
{
    /// <summary>
    /// The bell rings of a terminal (day, minute of the day, duration), converted as the admin
    /// service (003) converts them. A change flags the terminal for its sync database, so there is
    /// no per-ring queue: a terminal that asks gets all its rings.
    /// </summary>
    public class BellScheduleController : BaseController
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private BellScheduleDAO m_bell;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_bell.Dispose();
            }
        }

        public BellScheduleController(nHibernateSession nSession)
        {
            m_bell = new BellScheduleDAO(nSession.SessionFactory);
        }

        /// <summary>The terminal's rings; null when it has none.</summary>
        public BellSchedule[] GetBellSchedule(string terminalID, syncType lastsync)
        {
            BellSchedule[] ret = GetBellSchedule2(terminalID, null);
            return ret.Length > 0 ? ret : null;
        }

        public BellSchedule[] GetBellSchedule2(string terminalID, SyncInfo pSyncInfo)
        {
            return m_bell.RetrieveAllbyTerminal(terminalID).Select(AssignBellSchedule).ToArray();
        }

        /// <summary>Rings are not queued for deletion one by one, so there is none to hand out: -1.</summary>
        public long GetDeletedBellScheduleSync(string terminalID)
        {
            Log.Info("GetDeletedBellScheduleSync terminal:" + terminalID + ", no bell delete queue");
            return -1;
        }

        /// <summary>A ring the terminal sent, stored for that terminal; a time outside the day (0 to 1439) is skipped.</summary>
        public void AddBellSchedule(BellSchedule bs, string terminalID)
        {
            if (bs.TimeSession < 0 || bs.TimeSession >= 1440)
            {
                Log.Error(String.Format("AddBellSchedule: time {0} outside the day, terminal:{1}", bs.TimeSession, terminalID));
                return;
            }
            BellScheduleMap map = new BellScheduleMap();
            map.TerminalID = terminalID;
            map.Day = (int)bs.DayOfWeek;
            map.Time = bs.TimeSession;
            map.Bell = bs.useBell;
            map.Buzzer = bs.useBuzzer;
            map.Duration = bs.Duration == BellDuration.FIFTHTEEN_SECONDS ? 15 : bs.Duration == BellDuration.TEN_SECONDS ? 10 : 5;
            m_bell.SaveOrUpdate(map, terminalID);
        }

        private static BellSchedule AssignBellSchedule(BellScheduleMap map)
        {
            BellSchedule bs = new BellSchedule();
            bs.TerminalID = map.TerminalID;
            bs.DayOfWeek = (Weekday)map.Day;
            bs.TimeSession = map.Time;
            bs.useBell = map.Bell;
            bs.useBuzzer = map.Buzzer;
            // Stored durations other than 10 and 15 read back as five seconds, as in the admin service.
            bs.Duration = map.Duration == 15 ? BellDuration.FIFTHTEEN_SECONDS : map.Duration == 10 ? BellDuration.TEN_SECONDS : BellDuration.FIVE_SECONDS;
            return bs;
        }
    }
}
