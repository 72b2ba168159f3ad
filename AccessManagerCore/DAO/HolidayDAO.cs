/*
 * Reads and writes holidays and keeps the holiday sync queue in step with each change. Save,
 * Update and Delete run the entity change and a SyncQueue.Holiday call with NEW, UPDATE or DELETE
 * in one InTransaction callback, so the queued rows name the holiday's ID. Update always targets
 * every terminal, while Save and Delete exclude the given terminal. Terminals read queued rows
 * with getHolidaySync and then remove them by sync ID, by holiday, or clear their flag once
 * nothing of a type is left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

namespace AccessManagerCore
{
    /// <summary>
    /// Holidays, one per date. Save, Update and Delete queue the change for the terminals: with a
    /// terminal ID for every terminal except that one, without one for all.
    /// </summary>
    public class HolidayDAO : BaseDAO
    {
        public HolidayDAO() : base() { }
        public HolidayDAO(nHibernateSession pSession) : base(pSession) { }
        public HolidayDAO(ISessionFactory pFactory) : base(pFactory) { }

        public IList<HolidayMap> RetrieveAll()
        {
            return RetrieveAll<HolidayMap>(SessionAction.GetSessionFactory);
        }

        public int GenerateID()
        {
            int? max = Session.CreateCriteria(typeof(HolidayMap))
                .SetProjection(Projections.Max("holidayID")).UniqueResult<int?>();
            return (max ?? 0) + 1;
        }

        public HolidayMap getHoliday(int pHolidayID)
        {
            return Session.Get<HolidayMap>(pHolidayID);
        }

        public HolidayMap getHoliday(int pYear, int pMonth, int pDay)
        {
            // Returns the first match or null. The year, month and day are compared as separate
            // stored fields.
            return Session.Query<HolidayMap>().FirstOrDefault(h => h.year == pYear && h.mon == pMonth && h.day == pDay);
        }

        /// <summary>Note the order: day, month, year.</summary>
        public bool IsHolidayExist(int pDay, int pMonth, int pYear)
        {
            // The arguments are passed on reordered to getHoliday's year, month, day order.
            return getHoliday(pYear, pMonth, pDay) != null;
        }

        public IList<HolidayMap> getHolidayWithCriteria(HolidayCriteria pCriteria)
        {
            IQueryable<HolidayMap> q = Session.Query<HolidayMap>();
            if (pCriteria != null && pCriteria.holidayIDField.HasValue)
            {
                int id = pCriteria.holidayIDField.Value;
                q = q.Where(h => h.holidayID == id);
            }
            // With null criteria or no ID set, every holiday is returned; the result is always in
            // calendar order.
            return q.OrderBy(h => h.year).ThenBy(h => h.mon).ThenBy(h => h.day).ToList();
        }

        public override void Save(object pEntity)
        {
            HolidayMap hday = pEntity as HolidayMap;
            if (hday == null) { base.Save(pEntity); return; }
            // Holidays go to the queued Save with an empty terminal ID, so no terminal is singled
            // out to skip.
            Save(hday, "");
        }

        public override void Update(object pEntity)
        {
            HolidayMap hday = pEntity as HolidayMap;
            if (hday == null) { base.Update(pEntity); return; }
            InTransaction(s =>
            {
                Attach(s, hday);
                // The generic Update has no terminal argument and passes null, so every terminal
                // listed by SyncQueue.Terminals gets an UPDATE row.
                SyncQueue.Holiday(s, hday.holidayID, SyncQueue.UPDATE, SyncQueue.Terminals(s, null));
            });
        }

        public override void Delete(object pEntity)
        {
            HolidayMap hday = pEntity as HolidayMap;
            if (hday == null) { base.Delete(pEntity); return; }
            Delete(hday, "");
        }

        public void Save(HolidayMap pHoliday, string pTerminalID)
        {
            InTransaction(s =>
            {
                s.Save(pHoliday);
                // holidayID is read after s.Save, so an identifier assigned on save is the one
                // written to the queue.
                SyncQueue.Holiday(s, pHoliday.holidayID, SyncQueue.NEW, SyncQueue.Terminals(s, pTerminalID));
            });
        }

        /// <summary>Deletes the holiday with pHoliday's ID (the other fields need not be set).</summary>
        public void Delete(HolidayMap pHoliday, string pTerminalID)
        {
            InTransaction(s =>
            {
                HolidayMap stored = s.Get<HolidayMap>(pHoliday.holidayID);
                // Only the ID is used to reload the holiday; when none is stored the method
                // returns without queueing a DELETE.
                if (stored == null) return;
                s.Delete(stored);
                SyncQueue.Holiday(s, pHoliday.holidayID, SyncQueue.DELETE, SyncQueue.Terminals(s, pTerminalID));
            });
        }

        public IList<HolidaySyncMap> getHolidaySync(string pStatus, string pTerminalID)
        {
            return SyncQueue.Pending<HolidaySyncMap>(Session, pStatus, pTerminalID);
        }

        public void RemoveHolidaySync(int pSyncID)
        {
            InTransaction(s => SyncQueue.Remove<HolidaySyncMap>(s, pSyncID));
        }

        /// <summary>Drops the queued rows of holiday pHolidayID for the terminal and sync type.</summary>
        public void HolidayUnsync(syncType pType, string pTerminalID, int pHolidayID, DateTime pTime)
        {
            InTransaction(s =>
            {
                // The status comes from StatusOf for the sync type, and only rows of this holiday
                // are kept. ToList reads them all before any is deleted.
                foreach (HolidaySyncMap row in SyncQueue.Pending<HolidaySyncMap>(s, SyncQueue.StatusOf(pType), pTerminalID)
                    .Where(r => r.holidayID == pHolidayID).ToList())
                    s.Delete(row);
            });
        }

        /// <summary>Clears the terminal's flag (set up to pTime) once no holiday row of the type is queued.</summary>
        public void CleanHolidaySync(syncType pType, string pTerminalID, DateTime pTime)
        {
            InTransaction(s => SyncQueue.CleanIfEmpty<HolidaySyncMap>(s, pType, pTerminalID, pTime));
        }
    }
}
