/*
 * Maps holidays between the service Holiday type and the stored HolidayMap, and runs add, update,
 * delete and lookup through HolidayDAO. Delete and update find a holiday by its year, month and
 * day, while the query filters by holiday ID. getHoliday throws when nothing matches rather than
 * returning null. A missing record on delete or update also throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using AccessManagerCore;
using System.Web.Services.Protocols;
using System.Web.Services;

namespace AccessManagerWebAPI
{
    public class HolidayController
    {
        private HolidayDAO m_hday = null;


        public HolidayController(nHibernateSession nSession)
        {
            m_hday = new HolidayDAO(nSession);
        }


        //AddHoliday

        public void AddHoliday(Holiday hday)
        {
            Log.Info("Add Holiday");

            HolidayMap hdaymap;

            // This is built before the try, so an exception from ID generation reaches the caller
            // directly. AddHoliday does not call isHolidayExist, so a duplicate date is not looked
            // for here.
            hdaymap = AssignHolidayMap(hday);


            try
            {
                Log.Info("save...");
                m_hday.Save(hdaymap);
            }
            catch (Exception e)
            {

                throw e;
            }
        }

        //DeleteHoliday

        public void DeleteHoliday(int hdayyear, int hdaymonth, int hdayday)
        {
            HolidayMap hdaymap = m_hday.getHoliday(hdayyear, hdaymonth, hdayday);

            if (hdaymap != null)
            {
                m_hday.Delete(hdaymap);
            }
            else
            {
                throw new Exception("Unable to delete, Holiday does not exist...");
            }

        }


        //UpdateHoliday
        public void UpdateHoliday(Holiday hday)
        {
            HolidayMap hdaymap = m_hday.getHoliday(hday.year, hday.month, hday.day);


            if (hdaymap != null)
            {
                // Only the description changes. The date parts serve as the lookup key and stay as
                // they were.
                hdaymap.descriptions = hday.description;
                m_hday.Update(hdaymap);
            }
            else
            {
                throw new Exception("Unable to update, Holiday does not exist...");
            }


        }


        //getHoliday
        public Holiday[] getHoliday(getHolidayCriteria getHolidayCriteria)
        {
            Holiday[] holidayLst = null;


            HolidayCriteria hdayCriteria = new HolidayCriteria();


            if (getHolidayCriteria != null)
            {
                // Only the holiday ID is copied into the criteria. A null argument leaves
                // HolidayCriteria at its defaults.
                hdayCriteria.holidayIDField = getHolidayCriteria.holidayID;
            }

            IList<HolidayMap> hdaymap = m_hday.getHolidayWithCriteria(hdayCriteria);



            if (hdaymap.Count > 0)
            {
                holidayLst = new Holiday[hdaymap.Count];

                int cnt = 0;

                foreach (HolidayMap hMap in hdaymap)
                {
                    holidayLst[cnt] = AssignHoliday(hMap);
                    cnt++;
                }
                return holidayLst;
            }

            // Reached only when the lookup returned no rows.
            throw new Exception("no records found for holiday...");
        }

        public bool isHolidayExist(int year, int month, int day)
        {
            // The date parts are passed in day, month, year order, the reverse of this method's
            // parameters.
            if (m_hday.IsHolidayExist(day, month, year))
            {
                return true;
            }

            return false;
        }





        #region  private methods

        private Holiday AssignHoliday(HolidayMap hdayMap)
        {
            Log.Info("AssignHoliday");

            Holiday hday = new Holiday();
            hday.day = hdayMap.day;
            hday.month = hdayMap.mon;
            hday.year = hdayMap.year;
            hday.description = hdayMap.descriptions;

            return hday;
        }

        private HolidayMap AssignHolidayMap(Holiday hday)
        {
            Log.Info("AssignHolidayMap");

            // Every call draws a fresh ID from GenerateID, so each added holiday gets a new ID
            // whatever its date.
            return new HolidayMap
            {
                holidayID = m_hday.GenerateID(),
                day = hday.day,
                mon = hday.month,
                year = hday.year,
                descriptions = hday.description
            };
        }
        #endregion

        #region Log
        /// <summary>
        /// The logger is named after the class that declares this field.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }
}
