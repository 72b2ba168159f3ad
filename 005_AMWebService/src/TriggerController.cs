/*
 * Stores per-terminal trigger rows (TriggerTermMap) and their weekday schedules through one
 * TriggerDAO, and converts between those rows and the service's Trigger/Timespec objects.
 * AddDefaultTriggers seeds missing rows. AddUpdateTerminalTrigger and UpdateTriggers store
 * incoming triggers, where a leading '!' in the name means status 0. getTriggers and getTriggers2
 * rebuild eight Timespec entries per stored trigger and remove sync records. DumpTrigger2SQLite
 * writes SQL UPDATE statements for a terminal to a stream, and TriggerCleanSync and
 * AddTriggerSyncSlaveReg manage sync state. The DAO is created in the constructor and disposed
 * with the controller, so every method needs an undisposed instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AccessManagerCore;
using log4net;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;
using static AccessManagerCore.Common;

namespace AMWebService
{
    public class TriggerController:BaseController
    {
        /// <summary>
        /// Data access object shared by every method; built from the session factory in the
        /// constructor and released in Dispose.
        /// </summary>
        TriggerDAO m_trig;


        public TriggerController(nHibernateSession nSession)
        {
            m_trig = new TriggerDAO(nSession.SessionFactory);
        }

        /// <summary>
        /// Disposes the DAO only on an explicit dispose, not when reached from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_trig.Dispose();
            }
        }
        /// <summary>
        /// Inserts one row per triggerType value that the terminal does not have yet, so calling it
        /// again adds only missing rows. Existing rows are never changed. pSync is not read.
        /// </summary>
        public void AddDefaultTriggers(string pTerminalID,bool pSync)
        {
            foreach (triggerType typ in Enum.GetValues(typeof(triggerType)))
            {
                int trigID = (int)typ;
                string trigName = Enum.GetName(typeof(triggerType), typ);
                TriggerTermMap ttmap = m_trig.GetTriggerTermByTerminalIDAndTriggerID(pTerminalID, trigID);
                if (ttmap == null)
                {
                    bool isEvent = false;
                    int stat = 1;

                    // IN and OUT are events with status 1. Names F1 to F10 are events with status
                    // 1, and F11 to F40 are events with status 0; for example "F12" gives Event 1,
                    // TriggerStatus 0. Any other name keeps Event 0 and status 1.
                    if(trigName=="IN" || trigName=="OUT")
                    {
                        isEvent = true;
                    }
                    else
                    {
                        for (int i = 1; i <= 40; i++)
                        {
                            string strCheck = "F" + i.ToString();
                            if (trigName == strCheck)
                            {
                                isEvent = true;
                                if (i <= 10)
                                {
                                    stat = 1;
                                }
                                else
                                {
                                    stat = 0;
                                }
                                break;
                            }
                        }
                    }
                    int evnt = 0;
                    if (isEvent)
                    {
                        evnt = 1;
                    }

                    TriggerTermMap  ttime = new TriggerTermMap();
                    ttime.TerminalID=pTerminalID;
                    ttime.TriggerID=trigID;
                    ttime.TriggerName=trigName;
                    ttime.TriggerStatus=stat;
                    ttime.Event=evnt;
                    m_trig.Save(ttime);
                }
            }
        }
        /// <summary>
        /// Creates or replaces the terminal's row for the trigger's type, including its whole
        /// schedule. Event is worked out as in AddDefaultTriggers, but status comes from the name
        /// prefix instead of the F number.
        /// </summary>
        public void AddUpdateTerminalTrigger(Trigger pTrigger, string pTerminalID,bool pSync)
        {
            triggerType typ = pTrigger.triggerType;
            int trigID = (int)typ;
            bool isEvent = false;
            string trigName = Enum.GetName(typeof(triggerType), typ);

            if (trigName == "IN" || trigName == "OUT")
            {
                isEvent = true;
            }
            else
            {
                for (int i = 1; i <= 40; i++)
                {
                    string strCheck = "F" + i.ToString();
                    if (trigName == strCheck)
                    {
                        isEvent = true;
                        break;
                    }
                }
            }
            int evnt=0;
            if(isEvent)evnt=1;

            int stat=0;
            string newName="";
            // A leading '!' marks a disabled trigger and is stripped: "!Door" is stored as name
            // "Door", status 0. An empty name throws here because index 0 does not exist.
            if (pTrigger.triggerName[0] == '!')
            {
                stat = 0;
                newName = pTrigger.triggerName.Substring(1);
            }
            else
            {
                stat = 1;
                newName = pTrigger.triggerName;
            }

            TriggerTermMap ttime = m_trig.GetTriggerTermByTerminalIDAndTriggerID(pTerminalID, trigID);
            if (ttime == null)
            {
                ttime = new TriggerTermMap();
                ttime.TerminalID=pTerminalID;
                ttime.TriggerID=trigID;
                ttime.TriggerName = newName;
                ttime.TriggerStatus=stat;
                ttime.Event=evnt;
                Timespec[] spec = pTrigger.timeSpec;
                foreach (Timespec tm in spec)
                {
                    Timespec dd = tm;
                    TriggerTermScheduleMap tschd = new TriggerTermScheduleMap();
                    // Only the first weekday of each Timespec is used, stored as its enum name. A
                    // Timespec with an empty weekday array throws.
                    Weekday weekDay = dd.weekday[0];
                    string day = Enum.GetName(typeof(Weekday), weekDay);
                    tschd.WeekDay=day; 
                    tschd.TimePattern=dd.timePattern; 
                    ttime.AddSchedule(tschd);
                }
                m_trig.Save(ttime);
            }
            else
            {
                // Deletes each stored schedule row before clearing the in-memory collection, so
                // old rows do not remain in the database once the new set is added.
                foreach (TriggerTermScheduleMap  tts in ttime.TriggerTermScheduleMap )
                {
                    m_trig.Delete<TriggerTermScheduleMap>(tts);
                }
                ttime.RemoveAllSchedules();
                ttime.TriggerName = newName;
                ttime.TriggerStatus = stat;
                ttime.Event = evnt;
                Timespec[] spec = pTrigger.timeSpec;
                foreach (Timespec tm in spec)
                {
                    Timespec dd = tm;
                    TriggerTermScheduleMap tschd = new TriggerTermScheduleMap();
                    Weekday weekDay = dd.weekday[0];
                    string day = Enum.GetName(typeof(Weekday), weekDay);
                    tschd.WeekDay=day;
                    tschd.TimePattern=dd.timePattern;
                    ttime.AddSchedule(tschd);
                }
                // The update path passes pSync to the DAO; the insert path above calls Save
                // without it.
                m_trig.Update(ttime,pSync);
            }
        }
        /// <summary>
        /// Converts each trigger and saves or updates only those that convert to a row. Non-event
        /// triggers come back null and are skipped. Any exception is logged and rethrown, so
        /// triggers processed before the failure stay saved.
        /// </summary>
        public void UpdateTriggers(Trigger[] pTriggers, string pTerminalID)
        {
            try {
                TriggerTermMap ttime;
                foreach (Trigger trg in pTriggers)
                {
                    ttime = convertToTriggerMap(trg, pTerminalID);
                    if (ttime != null)
                    {
                        m_trig.SaveOrUpdate(ttime);
                    }
                }
            } catch (Exception ex) {
                Log.Error(ex.ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Builds an unsaved row for event triggers only, returning null otherwise. The event test
        /// here accepts any name starting with "F", not just F1 to F40. Status and name follow the
        /// same '!' rule as AddUpdateTerminalTrigger.
        /// </summary>
        private TriggerTermMap convertToTriggerMap(Trigger pTrigger, string pTerminalID)
        {
            triggerType typ = pTrigger.triggerType;
            int trigID = (int)typ;
            bool isEvent = false;
            string trigName = Enum.GetName(typeof(triggerType), typ);

            if (trigName == "IN" || trigName == "OUT")
            {
                isEvent = true;
            }
            else
            {
                if (trigName.Substring(0, 1) == "F")
                {
                    isEvent = true;
                }
            }

            int evnt = 0;
            if (isEvent) evnt = 1;

            int stat = 0;
            string newName = "";
            if (pTrigger.triggerName[0] == '!')
            {
                stat = 0;
                newName = pTrigger.triggerName.Substring(1);
            }
            else
            {
                stat = 1;
                newName = pTrigger.triggerName;
            }

            TriggerTermMap ttime = null;
            if (isEvent)
            {
                ttime = new TriggerTermMap();
                ttime.TerminalID = pTerminalID;
                ttime.TriggerID = trigID;
                ttime.TriggerName = newName;
                ttime.TriggerStatus = stat;
                ttime.Event = evnt;
                foreach (Timespec tm in pTrigger.timeSpec)
                {
                    Timespec dd = tm;
                    TriggerTermScheduleMap tschd = new TriggerTermScheduleMap();
                    Weekday weekDay = dd.weekday[0];
                    string day = Enum.GetName(typeof(Weekday), weekDay);
                    tschd.WeekDay = day;
                    tschd.TimePattern = dd.timePattern;
                    ttime.AddSchedule(tschd);
                }
            }
            return ttime;
        }
        /// <summary>
        /// Only TRIGGERSUPDATE loads pending "UPDATE" sync records. For any other syncType the list
        /// stays empty and the method returns null, not an empty array.
        /// </summary>
        public Trigger[] getTriggers(string terminalID, syncType lastsync)
        {
            IList<TriggerSyncMap> tsms = new List<TriggerSyncMap>();
            Trigger[] retval = null;

            switch (lastsync)
            {
                case syncType.TRIGGERSUPDATE:
                    tsms = m_trig.getTriggerSync("UPDATE", terminalID);
                    break;
                default:
                    break;
            }
            Log.Info("gettriggers - syncType:[" + lastsync.ToString() + "], terminalID:[" + terminalID + "], SyncListCount:[" + tsms.Count + "]" );
            if (tsms.Count > 0)
            {
                // The array is sized to the number of sync records. When a record's trigger row is
                // missing, cnt does not advance, so the trailing slots stay null.
                retval = new Trigger[tsms.Count];
                int cnt = 0;
                foreach (TriggerSyncMap tsm in tsms)
                {
                    TriggerTermMap ttmap = m_trig.GetTriggerTermByTerminalIDAndTriggerID(terminalID, tsm.TriggerID);
                    if (ttmap == null)
                    {
                        Log.Info("Trigger cannt be found, terminal:[" + terminalID + "], trigger:[" + tsm.TriggerID + "]" );
                        continue;
                    }
                    Trigger trg = new Trigger();
                    switch (lastsync)
                    {
                        case syncType.TRIGGERSUPDATE:
                            trg.triggerType = (triggerType)ttmap.TriggerID;
                            if (ttmap.TriggerStatus == 0)
                            {
                                trg.triggerName = "!" + ttmap.TriggerName;
                            }
                            else trg.triggerName = ttmap.TriggerName;
                            // Always returns eight entries, indexes 0 through 7 cast to Weekday,
                            // each filled from the stored schedule whose day name parses to that
                            // value.
                            Timespec[] dTime = new Timespec[8];
                            for (int j = 0; j < dTime.Length; j++)
                            {
                                Weekday wkd = (Weekday)j;
                                dTime[j] = new Timespec();
                                dTime[j].weekday = new Weekday[1];
                                dTime[j].weekday[0] = Weekday.SUNDAY;
                                dTime[j].weekday[0] = wkd;
                                bool match = false;
                                foreach (TriggerTermScheduleMap tschd in ttmap.TriggerTermScheduleMap)
                                {
                                    string compName = tschd.WeekDay;
                                    // Parsing ignores case. A stored day name that is not a
                                    // Weekday name throws. If two schedules parse to the same day,
                                    // the later one's pattern wins.
                                    Weekday test = (Weekday)Enum.Parse(typeof(Weekday), compName, true);
                                    if (test == wkd)
                                    {
                                        dTime[j].timePattern = tschd.TimePattern;
                                        match = true;
                                    }
                                }
                                if (!match)
                                {
                                    // Days with no stored schedule get an all-zero 48-character
                                    // pattern, matching the 48 positions per day used by
                                    // DumpTrigger2SQLite.
                                    dTime[j].timePattern = "000000000000000000000000000000000000000000000000";
                                }
                            }
                            trg.timeSpec = dTime;
                            retval[cnt] = trg;
                            // The sync record is removed only after its trigger is built, so
                            // records whose trigger row is missing remain pending.
                            m_trig.RemoveTriggerSync(tsm.ID);
                            cnt++;
                            break;
                        default:
                            break;
                    }
                }
            }
            if(retval!=null)
                Log.Info("gettriggers - return triggerObjectCount:[" + retval.Length + "]");
            else
                Log.Info("gettriggers - return null trigger object" );
            return retval;
        }
        /// <summary>
        /// Removes the sync records listed in SyncItemIDs, then builds triggers for the IDs in
        /// SyncDataIDs. If SyncItemIDs is empty, nothing is removed or built, even when SyncDataIDs
        /// has entries. Returns an empty array, never null, and skips IDs with no row.
        /// </summary>
        public Trigger[] getTriggers2(string terminalID, SyncInfo pSyncInfo)
        {
            List<Trigger> retval = new List<Trigger>();
            if (pSyncInfo.SyncItemIDs.Length > 0)
            {
                int i = 0;
                for (i = 0; i < pSyncInfo.SyncItemIDs.Length; i++)
                {
                    m_trig.RemoveTriggerSync(pSyncInfo.SyncItemIDs[i]);
                }
                for (i = 0; i < pSyncInfo.SyncDataIDs.Length; i++)
                {
                    // Each data ID is converted to an int trigger ID; a non-numeric value throws.
                    TriggerTermMap ttmap = m_trig.GetTriggerTermByTerminalIDAndTriggerID(terminalID, Convert.ToInt32(pSyncInfo.SyncDataIDs[i]));
                    if (ttmap == null)
                    {
                        continue;
                    }
                    Trigger trg = new Trigger();
                    trg.triggerType = (triggerType)ttmap.TriggerID;
                    if (ttmap.TriggerStatus == 0)
                    {
                        trg.triggerName = "!" + ttmap.TriggerName;
                    }
                    else trg.triggerName = ttmap.TriggerName;
                    // Builds the same eight-day, zero-filled layout as getTriggers.
                    Timespec[] dTime = new Timespec[8];
                    for (int j = 0; j < dTime.Length; j++)
                    {
                        Weekday wkd = (Weekday)j;
                        dTime[j] = new Timespec();
                        dTime[j].weekday = new Weekday[1];
                        dTime[j].weekday[0] = Weekday.SUNDAY;
                        dTime[j].weekday[0] = wkd;
                        bool match = false;
                        foreach (TriggerTermScheduleMap tschd in ttmap.TriggerTermScheduleMap)
                        {
                            string compName = tschd.WeekDay;
                            Weekday test = (Weekday)Enum.Parse(typeof(Weekday), compName, true);
                            if (test == wkd)
                            {
                                dTime[j].timePattern = tschd.TimePattern;
                                match = true;
                            }
                        }
                        if (!match)
                        {
                            dTime[j].timePattern = "000000000000000000000000000000000000000000000000";
                        }
                    }
                    trg.timeSpec = dTime;
                    retval.Add(trg);
                }
            }
            return retval.ToArray();
        }

        /// <summary>
        /// Writes one UPDATE per trigger row, then one UPDATE per set schedule slot. Any exception
        /// is logged and swallowed, so the stream may hold only part of the output. Schedules are
        /// written only when the terminal has at least one trigger row.
        /// </summary>
        public void DumpTrigger2SQLite(string terminalID, StreamWriter sw)
        {
            IList<TriggerTermMap> ttms = null;
            try
            {
                ttms = m_trig.GetTriggerTermBySearchOption(terminalID);
                if (ttms.Count > 0)
                {
                    string sql;
                    foreach (TriggerTermMap ttm in ttms)
                    {
                        // Single quotes in the name are doubled for the SQL literal, a null name
                        // becomes empty, and status 1 maps to 'T' while any other status maps to
                        // 'F'.
                        sql =
                            string.Format("UPDATE DB_EVENTFUNCTION_T SET FUNCTIONNAME ='{0}', enable='{1}' where FUNCTIONID = '{2}';\n",
                            (ttm.TriggerName ?? "").Replace("'", "''"), ttm.TriggerStatus == 1 ? "T" : "F", ttm.TriggerID);
                        sw.Write(sql);
                    }

                    IList<TriggerTermScheduleMap> ttms2 = m_trig.GetTriggerTermSchd(terminalID);

                    int[] wkday = new int[384];
                    if (ttms2 != null)
                    {
                        foreach (TriggerTermScheduleMap ttm in ttms2)
                        {
                            string pattern = ttm.TimePattern;
                            int start = 0;
                            int end = 0;
                            // Each day takes 48 consecutive slots starting at dayIndex × 48, from
                            // SUNDAY at 0–47 to HOLIDAY at 336–383. A day name not listed leaves
                            // start and end at 0, so only the first pattern character is read,
                            // into slot 0.
                            switch (ttm.WeekDay.ToUpper())
                            {
                                case "SUNDAY":
                                    start = 0; end = 47;
                                    break;
                                case "MONDAY":
                                    start = 48; end = 95;
                                    break;
                                case "TUESDAY":
                                    start = 96; end = 143;
                                    break;
                                case "WEDNESDAY":
                                    start = 144; end = 191;
                                    break;
                                case "THURSDAY":
                                    start = 192; end = 239;
                                    break;
                                case "FRIDAY":
                                    start = 240; end = 287;
                                    break;
                                case "SATURDAY":
                                    start = 288; end = 335;
                                    break;
                                case "HOLIDAY":
                                    start = 336; end = 383;
                                    break;
                            }
                            int cc = 0;
                            for (int i = start; i <= end; i++)
                            {
                                // Each pattern character must be a digit; a pattern shorter than
                                // 48 characters or a non-digit throws and ends the dump through
                                // the outer catch.
                                wkday[i] = Convert.ToInt32(pattern.Substring(cc, 1));
                                cc++;
                                if (wkday[i] == 1)
                                {
                                    // For a '1' at character 5 of a MONDAY pattern, i is 48 + 5 =
                                    // 53, giving triggerTime=53. When several triggers set the
                                    // same slot, the statement written last wins when the SQL runs
                                    // in order.
                                    sql = string.Format("UPDATE DB_TRIGGER_T SET triggerFunc='{0}' WHERE triggerTime={1};\n", ttm.TriggerTermMap.TriggerID, i);
                                    sw.Write(sql);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("DumpTrigger2SQLite:" + ex.ToString());
            }
        }

        /// <summary>
        /// Uses one UTC timestamp for both DAO calls so the unsync of this trigger and the cleanup
        /// of the terminal's sync records share the same time value.
        /// </summary>
        public void TriggerCleanSync(int triggerID, string terminalID, syncType stype)
        {
            DateTime time = DateTime.Now.ToUniversalTime();
            Log.Info(string.Format("userid :{0} terminalid: {1} ", triggerID, terminalID));
            m_trig.TriggerUnsync(stype, terminalID, triggerID, time);
            m_trig.CleanTriggerSync(stype, terminalID,time);
        }

        /// <summary>
        /// Marks every trigger row of the terminal as PendingSync, queuing the full set for that
        /// terminal.
        /// </summary>
        public void AddTriggerSyncSlaveReg(string terminalID)
        {
            IList<TriggerTermMap> ttms = m_trig.GetTriggerTermBySearchOption(terminalID);
            foreach (TriggerTermMap ttmap in ttms)
            {
                m_trig.ManualtriggerSyncToTerminal(ttmap.TriggerID, terminalID, Sync_Status.PendingSync);
            }
        }

        /// <summary>
        /// Logger named after the declaring type, shared by all instances.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
