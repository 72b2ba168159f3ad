/*
 * Reads and writes per-terminal trigger settings through TriggerDAO. Each stored trigger-terminal
 * record owns a collection of schedule rows, each with one weekday name and one time pattern.
 * GetTriggers turns records into service Trigger objects with one Timespec per schedule row.
 * AddUpdateTerminalTrigger replaces a record's schedule rows and derives its status and event
 * flags from the trigger name and type. ClearTermTrigger keeps the rows and overwrites their
 * patterns. Both writers need the record to exist already and throw if it does not.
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
    public class TriggerController
    {
        private TriggerDAO m_trig = null;

        public TriggerController(nHibernateSession nSession)
        {
            m_trig = new TriggerDAO(nSession);
        }

        private Trigger GetTriggerByTriggerMap(TriggerTermMap pTriggerMap)
        {
            Trigger trig = new Trigger();

            // The stored numeric trigger ID is cast straight to the triggerType enum.
            trig.triggerType = (triggerType)pTriggerMap.TriggerID;
            trig.triggerName = pTriggerMap.TriggerName;

            Timespec[] AS_ts = new Timespec[pTriggerMap.TriggerTermScheduleMap.Count];

            int cnt = 0;
            string day_in_map_table;
            Weekday wkday;
            foreach (TriggerTermScheduleMap Tsm in pTriggerMap.TriggerTermScheduleMap)
            {
                AS_ts[cnt] = new Timespec();
                AS_ts[cnt].timePattern = Tsm.TimePattern;

                day_in_map_table = Tsm.WeekDay;
                // Parsing ignores case, so "monday" and "MONDAY" both give Weekday.MONDAY. A name
                // that is not a Weekday member throws ArgumentException.
                wkday = (Weekday)Enum.Parse(typeof(Weekday), day_in_map_table, true);
                AS_ts[cnt].weekday = wkday;
                cnt++;
            }

            trig.timeSpec = AS_ts;

            return trig;

        }

        public Trigger[] GetTriggers(string terminalID, getTriggersCriteria getTriggersCriteria)
        {
            bool search_by_term_trig_id = false;
            int trig_id = -1;

            if (getTriggersCriteria != null)
            {
                // The type filter applies only when triggerTypeSpecified is set. Otherwise every
                // trigger of the terminal is returned.
                if (getTriggersCriteria.triggerTypeSpecified)
                {
                    trig_id = (int)getTriggersCriteria.triggerType;
                    search_by_term_trig_id = true;
                }
            }

            Trigger[] Trig = null;

            if (search_by_term_trig_id)
            {
                TriggerTermMap trigtermmap = m_trig.GetTriggerTermByTerminalIDAndTriggerID(terminalID, trig_id);
                if (trigtermmap == null)
                {
                    // trigger type cannot be found
                    Log.Info("Trigger cannt be found(GetTriggers), terminal:[" + terminalID + "], trigger:[" + trig_id + "]");
                    // Returns null when the terminal has no trigger of that type.
                    return Trig;
                }

                Trig = new Trigger[1];
                Trig[0] = GetTriggerByTriggerMap(trigtermmap);
            }
            else
            {
                // search by terminal
                IList<TriggerTermMap> TriggerMaps = m_trig.GetTriggerTermBySearchOption(terminalID);
                if (TriggerMaps.Count > 0)
                {
                    Trig = new Trigger[TriggerMaps.Count];
                    int cnt = 0;
                    foreach (TriggerTermMap Tmap in TriggerMaps)
                    {
                        Trig[cnt] = GetTriggerByTriggerMap(Tmap);
                        cnt++;
                    }
                }
            }

            // Null is also returned when the terminal has no triggers at all.
            return Trig;
        }

        public void AddUpdateTerminalTrigger(Trigger pTrigger, string pTerminalID)
        {
            triggerType TrigType = pTrigger.triggerType;
            int trigtypeid = (int)pTrigger.triggerType;

            bool is_bell = false;
            string trigtype = Enum.GetName(typeof(triggerType), TrigType);
            // Event is 1 for types named IN, OUT or F1 to F40, and 0 otherwise. For example, F12
            // gives 1 and F41 gives 0.
            if ((trigtype == "IN") || (trigtype == "OUT"))
            {
                is_bell = true;
            }
            else
            {
                for (int cnt = 1; cnt <= 40; cnt++)
                {
                    string trigname = "F" + cnt.ToString();
                    if (trigtype == trigname)
                    {
                        is_bell = true;
                        break;
                    }
                }
            }

            int event_status = 0;
            if (is_bell == true)
            {
                event_status = 1;
            }


            int trig_name_status = 0;
            string trig_name = "";
            // A leading '!' is removed and sets status 0, so "!Lunch" is stored as "Lunch" with
            // status 0. Any other name keeps status 1. An empty name throws
            // IndexOutOfRangeException here.
            if (pTrigger.triggerName[0] == '!')
            {
                trig_name_status = 0;
                trig_name = pTrigger.triggerName.Substring(1);
            }
            else
            {
                trig_name_status = 1;
                trig_name = pTrigger.triggerName;
            }

            // retrieve trigger first
            TriggerTermMap trigmap = m_trig.GetTriggerTermByTerminalIDAndTriggerID(pTerminalID, trigtypeid);
            if (trigmap == null)
            {
                // not found, finished
                throw new Exception("Trigger/terminal does not exist.");
            }

            // remove all schedule from IESI.Collection
            foreach (TriggerTermScheduleMap sm in trigmap.TriggerTermScheduleMap)
            {
                // Each old schedule row is deleted through the DAO before the collection is
                // cleared, because after RemoveAllSchedules this loop would find no rows to
                // delete.
                m_trig.Delete(sm);
            }
            trigmap.RemoveAllSchedules();

            // update parent information
            trigmap.TerminalID = pTerminalID;
            trigmap.TriggerID = trigtypeid;
            trigmap.TriggerName = trig_name;
            trigmap.TriggerStatus = trig_name_status;
            trigmap.Event = event_status;

            string day_of_week;

            // Schedules are rebuilt wholly from timeSpec, so an empty array leaves the trigger
            // with no schedule rows.
            foreach (Timespec ts in pTrigger.timeSpec)
            {
                TriggerTermScheduleMap childMap = new TriggerTermScheduleMap();

                Weekday day = ts.weekday;
                day_of_week = Enum.GetName(typeof(Weekday), day);
                childMap.WeekDay = day_of_week;
                childMap.TimePattern = ts.timePattern;

                trigmap.AddSchedule(childMap);
            }

            // One Update call saves the parent fields together with the rebuilt schedule
            // collection.
            m_trig.Update(trigmap);
        }

        public string ClearTermTrigger(string pTerminalID, triggerType pTriggerType)
        {
            int trigtypeid = (int)pTriggerType;

            TriggerTermMap trigmap = m_trig.GetTriggerTermByTerminalIDAndTriggerID(pTerminalID, trigtypeid);
            if (trigmap == null)
            {
                // not found, finished
                throw new Exception("Trigger/terminal does not exist.");
            }

            foreach (TriggerTermScheduleMap sm in trigmap.TriggerTermScheduleMap)
            {
                // Rows keep their weekday and are only given a zero-filled pattern, so the trigger
                // keeps the same number of schedule rows.
                sm.TimePattern = "000000000000000000000000000000000000000000000000";
            }

            m_trig.Update(trigmap);

            return "OK";
        }
        #region Log
        /// <summary>
        /// The logger is named after the class that declares this field.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }
}
