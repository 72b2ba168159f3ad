/*
 * Wraps a BellScheduleDAO over the shared nHibernateSession.Instance to read, save and delete bell
 * schedule rows for a terminal. Each static method builds its own DAO, makes one call on it and
 * disposes it in finally. Exceptions thrown inside each try are caught and their text is written
 * into the AccessError passed in, when it is not null, so callers check that object rather than
 * catching.
 */
using System;
using System.Collections.Generic;
using ObraTra.Account;
using AccessManagerCore;

namespace ObraTra.BelsaNixAccessManager
{
    public class BellScheduleClass
    {
        /// <summary>
        /// Returns the terminal's schedules as a List. On an exception inside the try it returns
        /// the empty list created first and stores only ex.Message, so an empty result alone does
        /// not tell a failure from a terminal with no rows.
        /// </summary>
        public static List<BellScheduleMap> GetBellScheduleByTerminalID(string pTerminalID, AccessError pError)
        {
            BellScheduleDAO bellschdDAO = null;
            nHibernateSession session = null;
            List<BellScheduleMap> list = new List<BellScheduleMap>();

            try
            {
                session = nHibernateSession.Instance;
                bellschdDAO = new BellScheduleDAO(session);
                IList<BellScheduleMap> dataList = new List<BellScheduleMap>();
                dataList = bellschdDAO.RetrieveExistingSchdbyTerminal(pTerminalID);
                
                // The DAO result is typed as IList, so this cast needs the returned object to be a
                // List<BellScheduleMap>; if it is not, the cast throws and is handled like any
                // other failure.
                list = (List<BellScheduleMap>)dataList;
                
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetBellScheduleByTerminalID exception: " + ex.Message);
                }
            }
            finally
            {
                // The DAO stays null if getting the session or building the DAO threw, so it is
                // disposed only when it was created.
                if (bellschdDAO != null)
                {
                    bellschdDAO.Dispose();
                }
            }

            return list;

        }
        
        /// <summary>
        /// Builds a new BellScheduleMap from the arguments, with no schedule ID set, and hands it
        /// to SaveOrUpdate together with the terminal ID; whether a row is inserted or updated is
        /// decided inside the DAO. The stored error text uses ex.ToString(), so it carries the
        /// exception type and stack trace.
        /// </summary>
        public static void AddOrUpdateBellSchedule(string pTerminalID, int pDay, int pTime,
            int pDuration, bool pOnBell, bool pOnBuzzer, AccessError pError)
        {
            nHibernateSession session = null;
            BellScheduleDAO bellschdDAO = null;
            BellScheduleMap bellschdMAP = null;

            try
            {
                session = nHibernateSession.Instance;
                bellschdDAO = new BellScheduleDAO(session);

                bellschdMAP = new BellScheduleMap();
                bellschdMAP.Bell = pOnBell;
                bellschdMAP.Buzzer = pOnBuzzer;
                bellschdMAP.Day = pDay;
                bellschdMAP.Time = pTime;
                bellschdMAP.Duration = pDuration;
                bellschdMAP.TerminalID = pTerminalID;

                bellschdDAO.SaveOrUpdate(bellschdMAP, pTerminalID);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateBellSchedule exception: " + ex.ToString());
                }
            }
            finally
            {
                bellschdDAO.Dispose();
            }
        }

        public static void DeleteBellSchedule(int pBellSchdID, string pTerminalID, AccessError pError)
        {
            nHibernateSession session = null;
            BellScheduleDAO bellschdDAO = null;

            try
            {
                session = nHibernateSession.Instance;
                bellschdDAO = new BellScheduleDAO(session);

                bellschdDAO.Delete(pBellSchdID, pTerminalID);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteBellSchedule exception: " + ex.ToString());
                }
            }
            finally 
            {
                bellschdDAO.Dispose();
            }
        }

        /// <summary>
        /// Unlike the overload above, which deletes by ID, this one sends Delete a full map holding
        /// the ID and every field.
        /// </summary>
        public static void DeleteBellSchedule(int pBellSchdID, string pTerminalID, int pDay, int pTime,
            int pDuration, bool pOnBell, bool pOnBuzzer, AccessError pError)
        {
            // The session and DAO are obtained before the try, so an exception here reaches the
            // caller instead of being written to pError.
            nHibernateSession session = nHibernateSession.Instance;
            BellScheduleDAO bellschdDAO = new BellScheduleDAO(session);

            try
            {
                BellScheduleMap bellschdMap = new BellScheduleMap();
                bellschdMap.BellSchedID = pBellSchdID;
                bellschdMap.TerminalID = pTerminalID;
                bellschdMap.Day = pDay;
                bellschdMap.Time = pTime;
                bellschdMap.Duration = pDuration;
                bellschdMap.Bell = pOnBell;
                bellschdMap.Buzzer = pOnBuzzer;
                
                bellschdDAO.Delete(bellschdMap, pTerminalID);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteBellSchedule exception: " + ex.Message);
                }
            }
            finally
            {
                if (bellschdDAO != null)
                {
                    bellschdDAO.Dispose();
                }
            }
        }
    }
}
