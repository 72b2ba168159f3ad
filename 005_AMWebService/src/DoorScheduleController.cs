using System;
using System.Collections.Generic;
using System.Linq;
using AccessManagerCore;
using log4net;

namespace AMWebService
{
    /// <summary>
    /// The door-open schedule of a terminal: 384 stored half-hour slots, 48 a day from Sunday
    /// (0-47) to holidays (336-383), status "66" open and "0" closed; on the wire one 48-character
    /// '0'/'1' pattern per day, as in the admin service (003).
    /// </summary>
    public class DoorScheduleController : BaseController
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const int SLOTS_PER_DAY = 48;
        private const int DAYS = 8;
        private const string OPEN = "66";
        private const string CLOSED = "0";

        private DoorScheduleDAO m_door;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_door.Dispose();
            }
        }

        public DoorScheduleController(nHibernateSession nSession)
        {
            m_door = new DoorScheduleDAO(nSession.SessionFactory);
        }

        /// <summary>A newly registered terminal gets every slot it lacks, closed.</summary>
        public void GenerateDefaultDoorSchedule(string terminalID)
        {
            Dictionary<int, DoorScheduleMap> stored = StoredSlots(terminalID);
            List<DoorScheduleMap> missing = new List<DoorScheduleMap>();
            for (int i = 0; i < SLOTS_PER_DAY * DAYS; i++)
            {
                if (stored.ContainsKey(i)) continue;
                DoorScheduleMap slot = new DoorScheduleMap();
                slot.TerminalID = terminalID;
                slot.DoorSession = i;
                slot.DoorStatus = CLOSED;
                missing.Add(slot);
            }
            Log.Info(String.Format("GenerateDefaultDoorSchedule terminal:{0} new slots:{1}", terminalID, missing.Count));
            m_door.Update(missing, terminalID, false);
        }

        /// <summary>The terminal's schedule as one element; null when it has no slots.</summary>
        public DoorSchedule[] getDoorSchedule(string terminalID, syncType lastsync)
        {
            return getDoorSchedule2(terminalID, null);
        }

        public DoorSchedule[] getDoorSchedule2(string terminalID, SyncInfo pSyncInfo)
        {
            Dictionary<int, DoorScheduleMap> slots = StoredSlots(terminalID);
            if (slots.Count == 0) return null;
            DoorScheduleMap slot;
            Func<Weekday, string> pattern = day => new string(Enumerable.Range((int)day * SLOTS_PER_DAY, SLOTS_PER_DAY)
                .Select(i => slots.TryGetValue(i, out slot) && slot.DoorStatus == OPEN ? '1' : '0').ToArray());
            DoorSchedule ds = new DoorSchedule();
            ds.TerminalID = terminalID;
            ds.SunTimePattern = pattern(Weekday.SUNDAY);
            ds.MonTimePattern = pattern(Weekday.MONDAY);
            ds.TueTimePattern = pattern(Weekday.TUESDAY);
            ds.WedTimePattern = pattern(Weekday.WEDNESDAY);
            ds.ThurTimePattern = pattern(Weekday.THURSDAY);
            ds.FriTimePattern = pattern(Weekday.FRIDAY);
            ds.SatTimePattern = pattern(Weekday.SATURDAY);
            ds.HolTimePattern = pattern(Weekday.HOLIDAY);
            return new[] { ds };
        }

        /// <summary>
        /// The schedule the terminal sent, stored for it (the terminal is not flagged, it has the
        /// schedule). A day pattern that is not 48 characters leaves that day as stored; a
        /// character other than '0' or '1' leaves its slot as stored.
        /// </summary>
        public void UpdateDoorSchedule(DoorSchedule ds, string terminalID)
        {
            string[] patterns = { ds.SunTimePattern, ds.MonTimePattern, ds.TueTimePattern, ds.WedTimePattern,
                                  ds.ThurTimePattern, ds.FriTimePattern, ds.SatTimePattern, ds.HolTimePattern };
            Dictionary<int, DoorScheduleMap> slots = StoredSlots(terminalID);
            List<DoorScheduleMap> changed = new List<DoorScheduleMap>();
            for (int day = 0; day < DAYS; day++)
            {
                string p = patterns[day];
                if (p == null || p.Length != SLOTS_PER_DAY) continue;
                for (int i = 0; i < SLOTS_PER_DAY; i++)
                {
                    if (p[i] != '0' && p[i] != '1') continue;
                    DoorScheduleMap slot;
                    if (!slots.TryGetValue(day * SLOTS_PER_DAY + i, out slot))
                        slot = m_door.getTerminalDoorSession(day * SLOTS_PER_DAY + i, terminalID);
                    slot.DoorStatus = p[i] == '1' ? OPEN : CLOSED;
                    changed.Add(slot);
                }
            }
            m_door.Update(changed, terminalID, false);
        }

        /// <summary>The terminal's stored slots by slot number (the first of a number stored twice).</summary>
        private Dictionary<int, DoorScheduleMap> StoredSlots(string terminalID)
        {
            return m_door.getTerminalDoorSchedule(terminalID).GroupBy(d => d.DoorSession).ToDictionary(g => g.Key, g => g.First());
        }
    }
}
