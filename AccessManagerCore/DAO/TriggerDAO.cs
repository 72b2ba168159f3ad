using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;

namespace AccessManagerCore
{
    /// <summary>
    /// The triggers of each terminal with their weekday schedules. A change made here for a
    /// terminal is queued for it as a trigger update (TriggerSyncMap).
    /// </summary>
    public class TriggerDAO : BaseDAO
    {
        public TriggerDAO() : base() { }
        public TriggerDAO(nHibernateSession pSession) : base(pSession) { }
        public TriggerDAO(ISessionFactory pFactory) : base(pFactory) { }

        /// <summary>The terminal's triggers, by trigger ID.</summary>
        public IList<TriggerTermMap> GetTriggerTermBySearchOption(string pTerminalID)
        {
            return Session.Query<TriggerTermMap>().Where(t => t.TerminalID == pTerminalID).OrderBy(t => t.TriggerID).ToList();
        }

        public TriggerTermMap GetTriggerTermByTerminalIDAndTriggerID(string pTerminalID, int pTriggerID)
        {
            return Session.Query<TriggerTermMap>().FirstOrDefault(t => t.TerminalID == pTerminalID && t.TriggerID == pTriggerID);
        }

        /// <summary>The schedules of all the terminal's triggers.</summary>
        public IList<TriggerTermScheduleMap> GetTriggerTermSchd(string pTerminalID)
        {
            return Session.Query<TriggerTermScheduleMap>().Where(s => s.TriggerTermMap.TerminalID == pTerminalID)
                .OrderBy(s => s.TriggerTermMap.TriggerID).ThenBy(s => s.ID).ToList();
        }

        /// <summary>Writes the trigger (a detached one is merged onto the stored row); with pSync it is queued for its terminal.</summary>
        public void Update(TriggerTermMap pTrigger, bool pSync)
        {
            InTransaction(s =>
            {
                Attach(s, pTrigger);
                if (pSync) SyncQueue.Trigger(s, pTrigger.TriggerID, SyncQueue.UPDATE, pTrigger.TerminalID);
            });
        }

        /// <summary>A trigger changed through the web API is always queued for its terminal.</summary>
        public override void Update(object pEntity)
        {
            TriggerTermMap trig = pEntity as TriggerTermMap;
            if (trig == null) base.Update(pEntity); else Update(trig, true);
        }

        /// <summary>
        /// Stores a trigger copied to another terminal: an existing trigger of that terminal with
        /// the same trigger ID takes the name, status, event flag and schedules; otherwise the copy
        /// is saved. With pSync it is queued for the terminal.
        /// </summary>
        public void SaveTriggerForCopy(TriggerTermMap pTrigger, bool pSync)
        {
            InTransaction(s =>
            {
                TriggerTermMap target = s.Query<TriggerTermMap>()
                    .FirstOrDefault(t => t.TerminalID == pTrigger.TerminalID && t.TriggerID == pTrigger.TriggerID);
                if (target == null)
                {
                    s.Save(pTrigger);
                }
                else
                {
                    target.TriggerName = pTrigger.TriggerName;
                    target.TriggerStatus = pTrigger.TriggerStatus;
                    target.Event = pTrigger.Event;
                    foreach (TriggerTermScheduleMap old in target.TriggerTermScheduleMap.ToList()) s.Delete(old);
                    target.RemoveAllSchedules();
                    foreach (TriggerTermScheduleMap sched in pTrigger.TriggerTermScheduleMap.ToList())
                    {
                        TriggerTermScheduleMap copy = new TriggerTermScheduleMap();
                        copy.WeekDay = sched.WeekDay;
                        copy.TimePattern = sched.TimePattern;
                        target.AddSchedule(copy);
                    }
                }
                if (pSync) SyncQueue.Trigger(s, pTrigger.TriggerID, SyncQueue.UPDATE, pTrigger.TerminalID);
            });
        }

        /// <summary>
        /// Deletes one schedule of a trigger of terminal pTerminalSN and queues the trigger for it.
        /// A schedule of a trigger this DAO loaded is deleted with the trigger's next write, which
        /// queues it too.
        /// </summary>
        public void Delete(TriggerTermScheduleMap pSchedule, string pTerminalSN)
        {
            int triggerID = pSchedule.TriggerTermMap != null ? pSchedule.TriggerTermMap.TriggerID : -1;
            bool deferred = Session.Contains(pSchedule);
            Delete(pSchedule);
            if (!deferred && triggerID >= 0 && !string.IsNullOrEmpty(pTerminalSN))
                InTransaction(s => SyncQueue.Trigger(s, triggerID, SyncQueue.UPDATE, pTerminalSN));
        }

        /// <summary>Queues the trigger for the terminal (when pStatus is PendingSync).</summary>
        public void ManualtriggerSyncToTerminal(int pTriggerID, string pTerminalID, Sync_Status pStatus)
        {
            if (pStatus != Sync_Status.PendingSync) return;
            InTransaction(s => SyncQueue.Trigger(s, pTriggerID, SyncQueue.UPDATE, pTerminalID));
        }

        public IList<TriggerSyncMap> getTriggerSync(string pStatus, string pTerminalID)
        {
            return SyncQueue.Pending<TriggerSyncMap>(Session, pStatus, pTerminalID);
        }

        public void RemoveTriggerSync(int pSyncID)
        {
            InTransaction(s => SyncQueue.Remove<TriggerSyncMap>(s, pSyncID));
        }

        /// <summary>Drops the queued rows of trigger pTriggerID for the terminal and sync type.</summary>
        public void TriggerUnsync(syncType pType, string pTerminalID, int pTriggerID, DateTime pTime)
        {
            InTransaction(s =>
            {
                foreach (TriggerSyncMap row in SyncQueue.Pending<TriggerSyncMap>(s, SyncQueue.StatusOf(pType), pTerminalID)
                    .Where(r => r.TriggerID == pTriggerID).ToList())
                    s.Delete(row);
            });
        }

        /// <summary>Clears the terminal's flag (set up to pTime) once no trigger row of the type is queued.</summary>
        public void CleanTriggerSync(syncType pType, string pTerminalID, DateTime pTime)
        {
            InTransaction(s => SyncQueue.CleanIfEmpty<TriggerSyncMap>(s, pType, pTerminalID, pTime));
        }
    }
}
