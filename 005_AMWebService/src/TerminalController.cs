/*
 * Registers, updates, looks up and deletes access terminals, and hands each terminal its pending
 * sync work and its settings, for a web service. A Terminal reported by a device is copied onto a
 * TerminalMap record, and later lookups take the first record whose TerminalSN matches. Most calls
 * go through one TerminalDAO built from the injected session's factory; it lives as long as the
 * controller and is disposed by Dispose(true) or Close. Some methods build extra DAOs on the
 * injected session or on the shared nHibernateSession.Instance. Settings are found by trying
 * server IPs in order, and the stored time zone is mapped through the access_timezone table in a
 * SQL Server Compact database under the common application data folder.
 */
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using NHibernate;

using AccessManagerCore;

namespace AMWebService
{
    public class TerminalController : BaseController
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        private const string Control_DB = "AccessManager_Config";
        /// <summary>
        /// Built once per process from CommonApplicationData plus fixed subfolders; Control_DB is
        /// appended with no file extension, so the SQL CE Data Source is exactly this path.
        /// </summary>
        static string commonFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\Belsanix\\AccessManager";
        static string controlDatabaseFile = commonFolder + "\\" + Control_DB;

        /// <summary>
        /// Only the managed TerminalDAO is released, and only when disposing is true; Close
        /// releases the same DAO, so a caller normally uses one or the other.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_term.Dispose();
            }
        }

        private TerminalDAO m_term;
        private nHibernateSession m_nSession;

        /// <summary>
        /// The session is kept because TerminalUserDAO and TerminalSettingsDAO are built on it
        /// later, while m_term uses only its SessionFactory.
        /// </summary>
        public TerminalController(nHibernateSession nSession)
        {
            m_nSession = nSession;
            m_term = new TerminalDAO(nSession.SessionFactory);
        }

        public void Close()
        {
            m_term.Dispose();
        }
    
        /// <summary>
        /// Copies the terminal's pending sync item and data ID lists into arrays for the caller. A
        /// SENDUSERID sync is removed from storage right after it is read, so the next call no
        /// longer returns it; other sync types are left in place here for RemoveSync or unsync to
        /// clear.
        /// </summary>
        public SyncInfo getSync2(string pTerminalID)
        {
            SyncInfo s = new SyncInfo();
            SyncInfoObj sOBJ;
            // The shared singleton session is used here rather than m_nSession, so the removal
            // runs on whatever session nHibernateSession.Instance holds.
            nHibernateSession nSession = nHibernateSession.Instance;

            sOBJ = m_term.getSyncInfoObj(pTerminalID);
            if (sOBJ != null)
            {
                s.SyncItemIDs = sOBJ.syncItemIDList.ToArray();
                s.SyncDataIDs = sOBJ.syncDataIDList.ToArray();
                s.SyncTypeID = sOBJ.syncType;

                if (s.SyncTypeID == syncType.SENDUSERID)
                {
                    TerminalSettingsDAO settingDAO = new TerminalSettingsDAO(nSession);
                    settingDAO.RemoveSyncByTermSyncType(pTerminalID, AccessManagerCore.SyncType.SYNC_SEND_USER_ID_MESSAGE);
                }
            }
            else
            {
                // With no sync record only SyncTypeID is set; the ID arrays stay as the SyncInfo
                // constructor leaves them.
                s.SyncTypeID = syncType.NONE;
            }

            return s;
        }

        public void RemoveSync(int[] pIDList, syncType psyncType)
        {
            m_term.removeSync(pIDList, psyncType);
        }
        
        /// <summary>
        /// Returns the type of one pending sync entry, cast from its stored int, so the numeric
        /// values of syncType and AccessManagerCore.SyncType must line up. A
        /// SYNC_SEND_USER_ID_MESSAGE entry is deleted as soon as it is reported.
        /// </summary>
        public syncType getSync(string terminalID)
        {
            TerminalSyncMap map = m_term.getSyncData(terminalID);
            nHibernateSession nSession = nHibernateSession.Instance;
            if (map != null)
            {
                if (map.syncType == (int)AccessManagerCore.SyncType.SYNC_SEND_USER_ID_MESSAGE)
                {
                    // A separate DAO on the shared session does the delete, not m_term.
                    TerminalDAO tDao = new TerminalDAO(nSession);
                    tDao.deleteSyncData(map);
                }
                return (syncType)map.syncType;
            }
            else
                return syncType.NONE;
        }

        /// <summary>
        /// Builds a new terminal record from the device's report and the server settings.
        /// TerminalGroup comes from the device but TerminalGroupID and timezone come from
        /// pServerSettings. tmode becomes dmode, and the value "master" is what IsMaster and
        /// IsMasterBusy look for. The method returns true or throws; it never returns false.
        /// </summary>
        public bool Add(Terminal term, string tmode, TerminalSettingsMap pServerSettings)
        {
            bool ret = false;
            TerminalMap tmap = new TerminalMap();
            tmap.TerminalID = term.terminalID;
            tmap.TerminalGroup = term.terminalGroup;
            tmap.TerminalGroupID = pServerSettings.Terminal_GroupID;
            tmap.TerminalName = term.terminalName;
            tmap.TerminalIP = term.terminalIP;
            tmap.TerminalSN = term.terminalSN;
            tmap.TerminalType = term.terminalType;
            tmap.RegisteredUser = term.terminalStatus.registeredUsers;
            tmap.MaxUser = term.terminalStatus.maximumUsers;
            tmap.TerminalModel = term.terminalStatus.modelNumber;
            tmap.MaxAutomatchUser = term.terminalStatus.maximumAutomatchUsers;
            tmap.Description = term.terminalStatus.description;
            tmap.FirmwareVersion = term.terminalStatus.firmwareVersion;
            tmap.FAMVersion = term.terminalStatus.FAMVersion;
            tmap.dmode = tmode;
            tmap.timezone = pServerSettings.timezone;
            // "registration" counts as busy for IsMasterBusy until confirmReg moves the terminal
            // to "online".
            tmap.CurrentStatus = "registration";

            try
            {
                m_term.AddTerminal(tmap);
                // Runs only after the terminal row is added; if this save throws, the row added
                // above is not removed here.
                TerminalUserDAO terminalUserDAO = new TerminalUserDAO(m_nSession);
                terminalUserDAO.saveTerminalUserUid(term.terminalID, term.terminalName);
                ret = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ret;
        }

        /// <summary>
        /// Looks the record up by the device's serial number and returns false when none exists;
        /// only the first match is changed. The model number is kept when the incoming one is null
        /// or empty, but the other status fields are overwritten even with null values.
        /// </summary>
        public bool Update(Terminal term)
        {
            bool ret = false;
            IList<TerminalMap> tlist = m_term.RetrieveEquals<TerminalMap>("TerminalSN", term.terminalSN);
            if (tlist.Count > 0)
            {
                TerminalMap map = tlist[0];
                map.TerminalName = term.terminalName;
                map.TerminalIP = term.terminalIP;
                map.RegisteredUser = term.terminalStatus.registeredUsers;
                map.MaxUser = term.terminalStatus.maximumUsers;
                map.MaxAutomatchUser = term.terminalStatus.maximumAutomatchUsers;
                if (!string.IsNullOrEmpty(term.terminalStatus.modelNumber))
                {
                    map.TerminalModel = term.terminalStatus.modelNumber;
                }
                map.Description = term.terminalStatus.description;
                map.FirmwareVersion = term.terminalStatus.firmwareVersion;
                map.FAMVersion = term.terminalStatus.FAMVersion;
                // last_update is local server time, not UTC.
                map.last_update = DateTime.Now;
                try
                {
                    m_term.UpdateTerminal(map);
                    ret = true;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return ret;
        }


        /// <summary>
        /// Despite its name, terminalID is matched against the TerminalSN column, as in Delete,
        /// IsMaster and confirmReg, so callers pass the serial number.
        /// </summary>
        public bool UpdateStatus(string terminalID, string status)
        {
            bool ret = false;
            IList<TerminalMap> tlist = m_term.RetrieveEquals<TerminalMap>("TerminalSN", terminalID);
            if (tlist.Count > 0)
            {
                TerminalMap map = tlist[0];
                map.CurrentStatus = status;
                map.last_update = DateTime.Now;
                try
                {
                    m_term.UpdateTerminal(map);
                    ret = true;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns false when no record has this serial number; otherwise deletes only the first
        /// match.
        /// </summary>
        public bool Delete(string terminalID)
        {
            bool ret = false;
            IList<TerminalMap> tlist = m_term.RetrieveEquals<TerminalMap>("TerminalSN", terminalID);
            if (tlist.Count > 0)
            {
                TerminalMap map = tlist[0];
                try
                {
                    m_term.DeleteTerminal(map);
                    ret = true;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return ret;
        }

        /// <summary>
        /// Loads every terminal record and counts them in memory.
        /// </summary>
        public int getTerminalCount()
        {
            IList<TerminalMap> tlist = m_term.RetrieveAll<TerminalMap>(SessionAction.getTerminalCount);
            return tlist.Count;
        }

        public bool IsRegistered(string terminalID)
        {
            return m_term.TerminalExists(terminalID);
        }

        public bool IsMaster(string terminalID)
        {
            bool ret = false;
            IList<TerminalMap> tlist = m_term.RetrieveEquals<TerminalMap>("TerminalSN", terminalID);

            if (tlist.Count > 0)
            {
                TerminalMap map = tlist[0];
                if (map.dmode == "master")
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Checks only the first record whose dmode is "master". For example, a master just created
        /// by Add has status "registration" and reports busy until confirmReg sets it to "online";
        /// no master at all gives false.
        /// </summary>
        public bool IsMasterBusy()
        {
            bool ret = false;
            IList<TerminalMap> tlist = m_term.RetrieveEquals<TerminalMap>("dmode", "master");

            if (tlist.Count > 0)
            {
                TerminalMap map = tlist[0];
                if (map.CurrentStatus == "busy" || map.CurrentStatus == "registration")
                {
                    ret = true;
                }
            }

            return ret;
        }

        public void InitAccessManager()
        {
            m_term.ResetAllRIDCounters();
        }

        /// <summary>
        /// Marks registration finished: RegStatus "reg_ok", CurrentStatus "online", and a new
        /// last_update; false when the serial number is unknown.
        /// </summary>
        public bool confirmReg(string terminalID)
        {
            bool ret = false;
            IList<TerminalMap> tlist = m_term.RetrieveEquals<TerminalMap>("TerminalSN", terminalID);

            if (tlist.Count > 0)
            {
                TerminalMap map = tlist[0];
                map.RegStatus = "reg_ok";
                map.CurrentStatus = "online";
                map.last_update = DateTime.Now;
                try
                {
                    m_term.UpdateTerminal(map);
                    ret = true;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the group of the first settings row for this server IP, or null when there is
        /// none; a failure during retrieval is swallowed and also yields null.
        /// </summary>
        public string getTerminalGroup(string serverIP)
        {
            try
            {
                IList<TerminalSettingsMap> settingsmap = m_term.RetrieveEquals<TerminalSettingsMap>("access_server_ip",serverIP);
                
                if (settingsmap.Count > 0)
                {
                    return settingsmap[0].Terminal_Group;
                }
            }
            catch (Exception ex)
            {
                string errorText = ex.ToString();
            }
            return null;
        }

        /// <summary>
        /// IPs are tried in list order and the first IP with a settings row wins. For example, with
        /// [A, B] and only B configured, B's row is returned. No match, an empty list or any
        /// exception gives null, and exceptions are logged.
        /// </summary>
        public TerminalSettingsMap getTerminalSettingsMap(ArrayList serverIPList)
        {
            IList<TerminalSettingsMap> settingsmap = null;
            try
            {
                for (int i = 0; i < serverIPList.Count; i++)
                {
                    settingsmap = m_term.RetrieveEquals<TerminalSettingsMap>("access_server_ip", serverIPList[i].ToString());
                    if (settingsmap.Count > 0)
                    {
                        return settingsmap[0];
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Terminal getTerminalSettings Error:" + ex.ToString());
                settingsmap = null;
            }
            return null;
        }

        /// <summary>
        /// Same IP search as getTerminalSettingsMap, but on a match it first clears the terminal's
        /// pending setting sync and then converts the row. If that conversion throws, the sync is
        /// already gone and null is returned after logging.
        /// </summary>
        public TerminalSetting getTerminalSettings(ArrayList serverIPList,string pTerminalID)
        {
            IList<TerminalSettingsMap> settingsmap = null;
            try
            {
                for (int i = 0; i < serverIPList.Count; i++)
                {
                    settingsmap = m_term.RetrieveEquals<TerminalSettingsMap>("access_server_ip", serverIPList[i].ToString());
                    if (settingsmap.Count > 0)
                    {
                        TerminalSettingsMap setting = settingsmap[0];
                        removeTerminalSettingSync(pTerminalID);
                        return AssignTerminalSetting(setting, pTerminalID);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Terminal getTerminalSettings Error:" + ex.ToString());
                settingsmap = null;
            }
            return null;
        }

        /// <summary>
        /// Copies agent and SNTP fields into the wire object; any nonzero sntp_enable means
        /// enabled, userCount is always 0, and apb_method is cast straight to ApbMethod. The
        /// terminal's own stored timezone wins over the settings row's, and the result is mapped by
        /// getOlsonTimeZone.
        /// </summary>
        private TerminalSetting AssignTerminalSetting(TerminalSettingsMap termsettingMap,string pTerminalID)
        {
            TerminalSetting sTermSettings = new TerminalSetting();
            sTermSettings.agentPort = termsettingMap.agent_port;
            sTermSettings.agentEndpoint = termsettingMap.agent_end_point;
            sTermSettings.agentIP = termsettingMap.agent_server_ip;
            sTermSettings.agentMagic = termsettingMap.magic_str;
            sTermSettings.sntpEnable = ((termsettingMap.sntp_enable == 0) ? false : true);
            sTermSettings.sntpServer = termsettingMap.sntp_server;
            sTermSettings.userCount = 0;
            sTermSettings.apbMethod = (ApbMethod)termsettingMap.apb_method;
            TerminalDAO termDAO = new TerminalDAO(nHibernateSession.Instance);
            TerminalMap tmap = termDAO.getTerminalByTerminalID(pTerminalID);
            // This default is overwritten in both branches below, so it never reaches
            // getOlsonTimeZone.
            String tz = "NO TIMEZONE";
            if (tmap != null)
            {
                tz = tmap.timezone;
            }
            else
            {
                tz = termsettingMap.timezone;
            }
            sTermSettings.timezone = getOlsonTimeZone(tz);
            return sTermSettings;
        }

        /// <summary>
        /// Failures are logged and not rethrown, so settings delivery goes on even when the sync
        /// row cannot be removed; the DAO is disposed in every case.
        /// </summary>
        private void removeTerminalSettingSync(string terminalID)
        {
            TerminalSettingsDAO tsDAO = null;
            try
            {
             
                tsDAO = new AccessManagerCore.TerminalSettingsDAO(m_nSession);
                tsDAO.RemoveSyncByTermSyncType(terminalID, SyncType.SYNC_SETTING_MESSAGE);
            }
            catch (Exception ex)
            {
                Log.Error("Terminal.cs  removeTerminalSettingSync(string terminalID) error:" + ex.ToString());
            }
            finally
            {
                if (tsDAO != null)
                    tsDAO.Dispose();
            }
        }

        /// <summary>
        /// Looks up the ZoneName whose StandardName equals the given name and returns the first
        /// row's value. No matching row or any error gives "NO TIMEZONE". The AppDomain flag must
        /// be set before SQL Server Compact is opened inside ASP.NET hosting, which otherwise
        /// refuses to load it.
        /// </summary>
        private string getOlsonTimeZone(string pwinTimezone)
        {
             AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);
            SqlCeConnection conn = null;
            string zonename=null;
            try
            {
                conn = new SqlCeConnection(GetConfigConnectionString());
                conn.Open();
                string query = "select * from access_timezone where StandardName = @WinZoneName";
                SqlCeCommand cmd = new SqlCeCommand(query, conn);
                // The name is passed as an NVarChar(200) parameter instead of being concatenated
                // into the query text.
                SqlCeParameter winTimezone = new SqlCeParameter("@WinZoneName", SqlDbType.NVarChar, 200);
                winTimezone.Value = pwinTimezone;
                cmd.Parameters.Add(winTimezone);
                DataTable dt = new DataTable();
                SqlCeDataAdapter adap = new SqlCeDataAdapter(cmd);
                adap.Fill(dt);
                if (dt.Rows.Count >= 1)
                {
                    zonename = dt.Rows[0]["ZoneName"].ToString();
                    
                }
                else
                {
                    zonename = "NO TIMEZONE";
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error getting Olson timezone:" + ex.ToString());
                zonename = "NO TIMEZONE";
            }
            finally
            {
                conn.Close();

            }
            return zonename;
        }

        /// <summary>
        /// Points SQL CE at the config file path built in the static fields, with a 1024 KB max
        /// buffer.
        /// </summary>
        private static string GetConfigConnectionString()
        {
            return "Data Source= " + controlDatabaseFile + "; Max Buffer Size=1024;Persist Security Info=False;";
        }

        /// <summary>
        /// Passes the sync type and time straight to the DAO, which decides what to clear for this
        /// terminal.
        /// </summary>
        public void unsync(string terminalID, AccessManagerCore.SyncType stype, DateTime tm)
        {
            m_term.UnSync(terminalID, stype, tm);
        }

        public string getTerminalWinTimezoneInfo(string pTerminalSN)
        {
            return m_term.getTerminalTimeZone(pTerminalSN);
        }
        /// <summary>
        /// Passes the uid to the DAO's RID initialisation unchanged.
        /// </summary>
        public void InitRID(int uid)
        {
            m_term.InitRID(uid);
        }

        /// <summary>
        /// The merging variant of InitRID; this also passes the uid through unchanged.
        /// </summary>
        public void InitRIDMerging(int uid)
        {
            m_term.InitRIDMerging(uid);
        }

        /// <summary>
        /// Delegates entirely to the DAO; no terminal or package is selected here.
        /// </summary>
        public void SyncMergePackagetoTerminal()
        {
            m_term.SyncMergeRegistrationPackage();
        }

     
    }
}
