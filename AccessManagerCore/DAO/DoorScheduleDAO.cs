using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;

namespace AccessManagerCore
{
    /// <summary>
    /// The door schedule of each terminal: 384 half-hour slots (8 days of 48). A terminal gets a
    /// changed schedule with its sync database (GETSYNCDB).
    /// </summary>
    public class DoorScheduleDAO : BaseDAO
    {
        public DoorScheduleDAO() : base() { }
        public DoorScheduleDAO(nHibernateSession pSession) : base(pSession) { }
        public DoorScheduleDAO(ISessionFactory pFactory) : base(pFactory) { }

        /// <summary>The terminal's slots in slot order.</summary>
        public IList<DoorScheduleMap> getTerminalDoorSchedule(string pTerminalID)
        {
            return Session.Query<DoorScheduleMap>().Where(d => d.TerminalID == pTerminalID).OrderBy(d => d.DoorSession).ToList();
        }

        /// <summary>The terminal's slot pSession; a new closed slot when it is not stored yet.</summary>
        public DoorScheduleMap getTerminalDoorSession(int pSession, string pTerminalID)
        {
            DoorScheduleMap slot = Session.Query<DoorScheduleMap>().FirstOrDefault(d => d.TerminalID == pTerminalID && d.DoorSession == pSession);
            if (slot == null)
            {
                slot = new DoorScheduleMap();
                slot.TerminalID = pTerminalID;
                slot.DoorSession = pSession;
                slot.DoorStatus = "0";
            }
            return slot;
        }

        /// <summary>Writes the slot; with pSync the terminal is flagged for its sync database.</summary>
        public void Update(DoorScheduleMap pSlot, string pTerminalID, bool pSync)
        {
            InTransaction(s =>
            {
                Attach(s, pSlot);
                if (pSync) SyncQueue.Flag(s, pTerminalID, syncType.GETSYNCDB);
            });
        }

        /// <summary>Writes the slots in one transaction; with pSync the terminal is flagged for its sync database.</summary>
        public void Update(IList<DoorScheduleMap> pSlots, string pTerminalID, bool pSync)
        {
            InTransaction(s =>
            {
                foreach (DoorScheduleMap slot in pSlots) Attach(s, slot);
                if (pSync) SyncQueue.Flag(s, pTerminalID, syncType.GETSYNCDB);
            });
        }

        /// <summary>Flags the terminal for its sync database after a schedule edit; pDoor is the door (0 for the first).</summary>
        public void AddManualDoorSync(string pTerminalID, int pDoor)
        {
            InTransaction(s => SyncQueue.Flag(s, pTerminalID, syncType.GETSYNCDB));
        }
    }
}
