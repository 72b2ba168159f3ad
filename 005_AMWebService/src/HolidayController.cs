/*
 * Converts holiday records between the service's Holiday objects and the HolidayMap rows held by a
 * HolidayDAO, and supplies terminals with pending holiday changes. The sync paths read
 * per-terminal sync entries of kind NEW, UPDATE or DELETE from the DAO, turn the referenced
 * holidays into Holiday objects, and remove each sync entry once it is handled, so a later call
 * sees only newer changes. Deletions reach the terminal as ids only, because the holiday row may
 * no longer exist. A separate dump writes the whole holiday table as SQL that empties and refills
 * two SQLite tables. The DAO is created from the session factory in the constructor and disposed
 * with the controller.
 */
using System;
using System.Collections.Generic;
using AccessManagerCore;
using log4net;
using NHibernate;
using System.Reflection;
using System.IO;

namespace AMWebService
{
    public class HolidayController: BaseController
    {
        //create final logger
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        //declare other variables
        private HolidayDAO m_hday;

        /// <summary>
        /// Disposes the DAO only when disposing is true, which is the explicit-disposal path rather
        /// than finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_hday.Dispose();
            }
        }

        /// <summary>
        /// Setter
        /// </summary>
        /// <param name="nSession">Database session object</param>
        public HolidayController(nHibernateSession nSession)
        {
            // Every other method in this controller goes through this DAO, which is built on the
            // factory of the passed session wrapper.
            m_hday = new HolidayDAO(nSession.SessionFactory);
        }

        /// <summary>
        /// Function to add new Holiday record to database
        /// </summary>
        /// <param name="hday">The object containing new Holiday data</param>
        public void AddHoliday(Holiday hday, string terminalID)
        {
            Log.Info("Add Holiday");
            // The id is settled here: a negative incoming id makes AssignHolidayMap ask the DAO
            // for a fresh one, otherwise the caller's id is kept.
            HolidayMap holidayMap = this.AssignHolidayMap(hday);
            try
            {
                Log.Info("save...");
                // The terminal id is passed along with the record, and any exception from the save
                // reaches the caller through the catch below.
                m_hday.Save(holidayMap, terminalID);
                

            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Returns null rather than an empty array when nothing is pending, because the array is
        /// only allocated when sync entries exist; every entry it reads is consumed.
        /// </summary>
        public Holiday[] GetHoliday(string terminalID, syncType lastsync)
        {
            IList<HolidaySyncMap> hdaySyncList = new List<HolidaySyncMap>();
            Holiday[] holidayObjList = null;


            // Any syncType other than these three leaves the empty list in place, so the count
            // below is 0 and null is returned.
            switch (lastsync)
            {
                case syncType.HOLIDAYSADD:
                    Log.Info("GetHoliday - ADD");
                    hdaySyncList = m_hday.getHolidaySync("NEW", terminalID);
                    break;
                case syncType.HOLIDAYSUPDATE:
                    Log.Info("GetHoliday - UPDATE");
                    hdaySyncList = m_hday.getHolidaySync("UPDATE", terminalID);
                    break;
                case syncType.HOLIDAYSDELETE:
                    Log.Info("GetHoliday - DELETE");
                    hdaySyncList = m_hday.getHolidaySync("DELETE", terminalID);
                    break;
            }
            
            Log.Info(String.Format("Holiday SyncListCount: {0} ", hdaySyncList.Count));

            if (hdaySyncList.Count > 0)
            {
                int i = 0;
                HolidaySyncMap hdaySync;
                HolidayMap result;
                

                // A deleted holiday may already be gone from the table, so only its id is sent,
                // with zeroed date fields and an empty description.
                if (lastsync == syncType.HOLIDAYSDELETE)
                {
                    holidayObjList = new Holiday[hdaySyncList.Count];

                    foreach (HolidaySyncMap hdaySitem in hdaySyncList)
                    {
                        hdaySync = hdaySitem;

                        holidayObjList[i] = new Holiday();
                        holidayObjList[i].id = hdaySync.holidayID;
                        holidayObjList[i].day = 0;
                        holidayObjList[i].month = 0;
                        holidayObjList[i].year = 0;
                        holidayObjList[i].description = "";

                        // The sync entry is removed as soon as its element is built, so a failure
                        // later in the loop leaves the earlier entries already removed.
                        m_hday.RemoveHolidaySync(hdaySync.ID);
                        i++;
                    }
                }
                else
                {
                    holidayObjList = new Holiday[hdaySyncList.Count];

                    foreach (HolidaySyncMap hdaySitem in hdaySyncList)
                    {
                        hdaySync = hdaySitem;
                        Log.Info(String.Format("hid : {0}", hdaySync.holidayID));
                                                                        
                        
                        result = m_hday.getHoliday(hdaySync.holidayID);

                        // When the holiday is missing, its slot stays null but i still advances;
                        // three entries whose second holiday is gone give [h1, null, h3].
                        if (result != null)
                        {
                            holidayObjList[i] = AssignHoliday(m_hday.getHoliday(hdaySync.holidayID));
                        }
                        else
                        {
                            Log.Error("No Holidays found for syncing");
                        }

                        // Removed even when the holiday was not found, so that entry is never
                        // offered again.
                        m_hday.RemoveHolidaySync(hdaySync.ID);
                        i++;
                    }
                }
            }

            return holidayObjList;

        }

        /// <summary>
        /// In this variant the terminal drives the sync: SyncItemIDs names the sync entries it has
        /// handled, SyncDataIDs names the holidays to return, and the kind comes from SyncTypeID.
        /// It returns an empty array rather than null.
        /// </summary>
        public Holiday[] GetHoliday2(string terminalID, SyncInfo pSyncInfo)
        {
            IList<HolidaySyncMap> hdaySyncList = new List<HolidaySyncMap>();
            List<Holiday> holidayObjList = new List<Holiday>();
            Holiday holidayObj = new Holiday();

            Log.Info(String.Format("Holiday SyncListCount: {0} ", hdaySyncList.Count));

            // With no SyncItemIDs, SyncDataIDs is never read and the result is empty.
            if (pSyncInfo.SyncItemIDs.Length > 0)
            {
                int i = 0;

                for (i = 0; i < pSyncInfo.SyncItemIDs.Length; i++)
                {
                    // All acknowledged sync entries are removed first, before any holiday is
                    // looked up.
                    m_hday.RemoveHolidaySync(pSyncInfo.SyncItemIDs[i]);
                }

                i = 0;
                for (i = 0; i < pSyncInfo.SyncDataIDs.Length; i++ )
                {
                    // A deletion returns a Holiday carrying only the id, with its other fields at
                    // their defaults.
                    if (pSyncInfo.SyncTypeID == syncType.HOLIDAYSDELETE)
                    {
                        holidayObj = new Holiday();

                        holidayObj.id = Convert.ToInt32(pSyncInfo.SyncDataIDs[i]);

                        holidayObjList.Add(holidayObj);

                    }
                    else
                    {
                        HolidayMap result = m_hday.getHoliday(Convert.ToInt32(pSyncInfo.SyncDataIDs[i]));

                        // Missing holidays are skipped here rather than left as null gaps, so the
                        // array holds only found records.
                        if (result != null)
                        {
                            holidayObj = AssignHoliday(result);
                            holidayObjList.Add(holidayObj);
                        }
                        else
                        {
                            Log.Error("No Holidays found for syncing");
                        }
                    }
                }
            }
            return holidayObjList.ToArray(); ;
        }

        /// <summary>
        /// Function to Assign HolidayMap to Holiday object
        /// </summary>
        /// <param name="hdayMap"></param>
        /// <returns></returns>
        private Holiday AssignHoliday(HolidayMap hdayMap)
        {
            Log.Info("AssignHoliday");

            // The field names differ between the two types: mon maps to month and descriptions
            // maps to description.
            Holiday hday = new Holiday();
            hday.id = hdayMap.holidayID;
            hday.day = hdayMap.day;
            hday.month = hdayMap.mon;
            hday.year = hdayMap.year;
            hday.description = hdayMap.descriptions;
            
            return hday;
        }

        /// <summary>
        /// Function to Assign Holiday to HolidayMap object
        /// </summary>
        /// <param name="hday"></param>
        /// <returns></returns>
        private HolidayMap AssignHolidayMap(Holiday hday)
        {
            Log.Info("AssignHolidayMap");

            HolidayMap hdayMap = new HolidayMap();
            // Only a negative id counts as new: -1 gets a generated id, while 0 and positive ids
            // are kept as given.
            if (hday.id < 0)
            {
                hdayMap.holidayID = this.m_hday.GenerateID();
            }
            else
            {
                hdayMap.holidayID = hday.id;
            }
            hdayMap.day = hday.day;
            hdayMap.mon = hday.month;
            hdayMap.year = hday.year;
            hdayMap.descriptions = hday.description;
            return hdayMap;
        }

        /// <summary>
        /// Takes one pending DELETE entry for the terminal, removes it and returns its holiday id,
        /// or -1 when none is pending; a caller drains the queue by calling again until it gets -1.
        /// </summary>
        public int GetDeletedHolidaySync(string terminalID)
        {
            Log.Info("getDeletedHolidaySync");

            IList<HolidaySyncMap> hday_sync_list = m_hday.getHolidaySync("DELETE",terminalID);
            Log.Info(String.Format("hday_sync_list : {0}", hday_sync_list.Count));
            if (hday_sync_list.Count > 0)
            {
                // Only the first entry is consumed per call, and the rest stay queued.
                m_hday.RemoveHolidaySync(hday_sync_list[0].ID);
                return hday_sync_list[0].holidayID;
            }
            return -1;
        }

        /// <summary>
        /// Function to remove holiday sync entry 
        /// </summary>
        /// <param name="hdayID">Holiday ID</param>
        /// <param name="terminalID">Sync Terminal ID</param>
        /// <param name="stype">Sync Type</param>
        public void HolidayCleanSync(int hdayID, string terminalID, syncType stype)
        {
            // A single UTC timestamp is taken once and shared by both DAO calls, so both use the
            // same moment.
            DateTime dtmUtcTime = System.DateTime.Now.ToUniversalTime();
            Log.Info(String.Format("holiday id :{0} terminalid: {1} ", hdayID, terminalID));
            // This specific holiday is unsynced first, then the terminal's sync entries of this
            // type are cleaned.
            m_hday.HolidayUnsync(stype, terminalID, hdayID, dtmUtcTime);
            m_hday.CleanHolidaySync(stype, terminalID, dtmUtcTime);
        }

        public void DumpHoliday2SQLite(string terminalID, StreamWriter sw)
        {
            IList<HolidayMap> hdayList = m_hday.RetrieveAll();

            /*CONSTRAINTS: 
                the SQLite table is dumped and refreshed entirely.
                */


            try
            {
                // The deletes are written before any insert, so the script fully rebuilds both
                // tables; with no holidays it consists of just these two deletes.
                string sqlStr = String.Format("delete from db_holiday_t; \n");
                sw.Write(sqlStr);
                sqlStr = String.Format("delete from db_holiday_t2; \n");
                sw.Write(sqlStr);                

                if (hdayList.Count > 0)
                {
                    foreach (HolidayMap hday in hdayList)
                    {
                        // Single quotes are doubled for an SQL string literal, so New Year's
                        // becomes 'New Year''s'; a null description formats as nothing and yields
                        // ''.
                        string description = hday.descriptions == null ? null : hday.descriptions.Replace("'", "''");
                        sqlStr = String.Format("insert into db_holiday_t2(id, day, month, year, description) values({0}, {1}, {2}, {3}, '{4}');\n",
                        hday.holidayID, hday.day, hday.mon, hday.year, description);

                        sw.Write(sqlStr);

                        // db_holiday_t receives only the date of each holiday, while db_holiday_t2
                        // also gets the id and description; each holiday adds one row to each
                        // table.
                        sqlStr = String.Format("insert into db_holiday_t(day, month, year) values({0}, {1}, {2});\n",
                        hday.day, hday.mon, hday.year);

                        sw.Write(sqlStr);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the writer may already hold part of the
                // script.
                Log.Error("DumpHoliday2SQLite:" + ex.ToString());
            }
        }

    }
}
