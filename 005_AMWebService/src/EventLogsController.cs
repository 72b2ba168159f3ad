/*
 * Receives encrypted event logs from terminals, decrypts each with the agent server's magic
 * string, parses the tab-separated fields into an event record and stores it once. Both public
 * entry points first resolve the terminal settings and the SMS and email configuration, then pass
 * every log through AddEventLog. After storing, the record's user is checked for SMS or email
 * alerts, and for each enabled channel a text file holding the connection settings and the message
 * is written to a folder. The constructor builds the DAOs from the shared session factory, and
 * Dispose releases only the event-log DAO.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Collections;
using AccessManagerCore;
using System.Web;

namespace AMWebService
{
    public class EventLogsController : BaseController
    {
        private static readonly log4net.ILog Log =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private EventLogsDAO m_evtlog;
        private ConfigDAO m_config;
        private UserDAO m_usr;
        private TerminalDAO m_term;

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                m_evtlog.Dispose();
            }
        }

        public EventLogsController( nHibernateSession nSession  )
        {
           
            m_evtlog = new EventLogsDAO(nSession.SessionFactory);
            m_config = new ConfigDAO(nSession.SessionFactory);
            m_usr = new UserDAO(nSession.SessionFactory);
            m_term = new TerminalDAO(nSession.SessionFactory);
        }

        /// <summary>
        /// Builds an event record from a decrypted line. tz is the agent server's timezone and is
        /// used only when the record already has a terminal; photo may be null.
        /// </summary>
        private EventLogsMap AssignEventLogs(string decryptedLog, PhotoPart photo, string tz)
        {
            EventLogsMap log = new EventLogsMap();
            // Fields are positional: timestamp, user, event, terminal serial, terminal IP, remark,
            // access method. Extra fields are ignored and missing ones leave their property unset,
            // so a five-field line fills the record only up to TerminalIP.
            string[] s = decryptedLog.Split('\t');
            int len = s.Length;

            for (int i = 0; i < len; i++)
            {
                switch (i)
                {
                    case 0: //TIme stamps
                        // A timestamp that is not a number makes double.Parse throw here, outside
                        // the try block below, so the exception reaches AddEventLog, which logs it
                        // and rethrows it.
                        log.TimeStamps = Utility.ConvertTime( double.Parse( s[i] ) );
                        break;
                    case 1: //User
                        log.UserID = s[i];
                        break;
                    case 2: //EventID
                        log.EventID = s[i];
                        break;
                    case 3: //TerminalSN
                        log.TerminalSN  = s[i];
                        break;
                    case 4: //TerminalIP
                        log.TerminalIP = s[i];
                        break;
                    case 5: //Remark
                        log.Remarks = s[i];
                        break;
                    case 6: //Access method
                        log.AccessMethod = s[i];
                        break;
                    default: //Ignore all other values
                        break;
                }
            }

            // Any failure in the lookups, the timezone step or the photo step falls to the outer
            // catch. That catch keeps the UTC timestamp as the local time and returns the record
            // with every later step skipped, including the photo.
            try
            {
                if ( log.UserMap == null )
                {
                    log.UserMap = m_usr.getUser( log.UserID );
                }

                if( log.TerminalMap == null )
                {
                    // The terminal's own timezone replaces tz. If the lookup returns null, reading
                    // timezone throws and the outer catch takes over.
                    log.TerminalMap = m_term.getTerminalByTerminalID( log.TerminalSN );
                    tz = log.TerminalMap.timezone;
                }
                // "No Timezone" keeps the stored UTC time as the local time.
                if (tz == "No Timezone")
                {
                    log.LocalTimeStamps = log.TimeStamps;
                }
                else
                {
                    try
                    {
                        // tz must be a system timezone id. An unknown id throws, and the record
                        // falls back to the UTC time.
                        TimeZoneInfo tzi = TimeZoneInfo.FindSystemTimeZoneById(tz);
                        log.LocalTimeStamps = TimeZoneInfo.ConvertTimeFromUtc(log.TimeStamps, tzi);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Converting timezone problem: " + ex.ToString());
                        log.LocalTimeStamps = log.TimeStamps;
                        log.Department = "";
                    }
                }

                if (photo != null)
                {
                    // A photo is attached only when hasPhoto is set and true and data is present.
                    // A flagged photo without data is logged, and the record is saved without it.
                    if (photo.hasPhoto != null)
                        if (photo.hasPhoto.Value)
                        {
                            if (photo.photoData == null)
                            {
                                Log.Debug("ERROR:Photo does not exists for log from terminal:" + log.TerminalSN + " logtime:" + log.TimeStamps.ToString());
                            }
                            else
                            {
                                log.Photo = photo.photoData;
                                log.PhotoSize = photo.photoData.Length;
                            }
                        }
                }
               
            }
            catch (Exception ex)
            {
                Log.Error("Converting timezone problem: " + ex.ToString());
                log.LocalTimeStamps = log.TimeStamps;
                log.Department = "";
            }

            return log;
        }

        /// <summary>
        /// Decrypts one log, builds and stores its record, then writes its alert files. ts supplies
        /// the decryption key (magic_str) and the timezone; a null ts throws before anything is
        /// decrypted or stored.
        /// </summary>
        private void AddEventLog(byte[] encryptedLog, PhotoPart photo, TerminalSettingsMap ts, ConfigMap smsconfig, ConfigMap emailconfig)
        {

            if (ts == null)
            {
                Log.Error("No Magic found");
                throw new Exception("No Magic found");
            }

            string tzmagic = ts.magic_str;
            string timezone = ts.timezone;

            string decryptedLog = Utility.Decrypt(tzmagic, encryptedLog);
           
            Log.Debug("log: " + decryptedLog);

            EventLogsMap map;
            try
            {
                // Parsing errors are logged and rethrown, which in AddEventMutlipleLog stops the
                // remaining logs.
                map = AssignEventLogs(decryptedLog, photo, timezone);
            }
            catch (Exception ex)
            {
                Log.Error("Error with Assign Event logs ERROR:" + ex.ToString());
                throw ex;
            }

            // The sender's address comes from the current HTTP request, so this method needs an
            // active request context. RecLogDatetime uses server local time.
            map.RecLogFromIP = HttpContext.Current.Request.UserHostAddress.ToString();
            map.RecLogDatetime = DateTime.Now;
            Log.Info("event Log saving..");

            // Each pass first asks whether the record is already stored, so a repeated upload, or
            // a retry after an attempt that did write the row, ends without a second save. Save is
            // tried up to three times: error_cnt goes 0, 1, 2 after failures, and the third
            // failure (error_cnt 2 > 1) rethrows.
            int error_cnt = 0;
            bool bExist = false; ;
            while (true)
            {
                try
                {
                    bExist = m_evtlog.IsExist(map);
                }
                catch (Exception ex)
                {
                    Log.Error("Unable to verify log exists, error : " + ex.Message.ToString());
                    Log.Error("Log:" + decryptedLog);
                }
                if (bExist)
                    break;

                try {
                    m_evtlog.Save(map);
                    break;
                }
                catch (Exception ex) {
                    if (error_cnt > 1)
                    {
                        Log.Error("Unable to save log,all attempts Fail, error : " + ex.Message.ToString());
                        Log.Error("Missing Log:" + decryptedLog);
                        throw ex;
                    }
                    else
                    {
                        error_cnt++;
                        Log.Error("Insertion fail: " + error_cnt + " error : " + ex.Message.ToString());
                        continue;
                    }
                }
            }

               
            // Alert failures are only logged, so a stored event log is never undone or reported as
            // failed because of SMS or email.
            try
            {
                ProcessSMSandEmail(smsconfig, emailconfig, map);
            }
            catch (Exception ex)
            {
                Log.Error( ex.ToString() );
            }
        }

        /// <summary>
        /// Single-log entry point: settings and alert configuration are looked up for this one
        /// call, and photo may be null.
        /// </summary>
        public void AddEventSingleLog( byte[] encryptedLog, PhotoPart photo )
        {
            Log.Info("AddEventSingleLog");

            // Get the terminal settings
            TerminalSettingsMap ts = null;
            ts = getTerminalSettings(); 

            ConfigMap smsconfig = null;
            ConfigMap emailconfig = null;

            //7 normal , 3 for sms and 4 for email
            smsconfig = GetConfigData(ConfigType.SMS);
            emailconfig = GetConfigData(ConfigType.EMail);

            AddEventLog(encryptedLog, photo, ts, smsconfig, emailconfig);
        }


        /// <summary>
        /// Logs are processed in order, with one settings and configuration lookup for the whole
        /// batch. An exception from any log stops the loop, leaving earlier logs saved and later
        /// ones unprocessed; an empty array does nothing.
        /// </summary>
        public void AddEventMutlipleLog( eLog[] encryptedLogs )
        {
            Log.Info("AddEventMutlipleLog");

            int cnt = encryptedLogs.Length;
            Log.Info("AddEventLog count: " + cnt);

            TerminalSettingsMap ts = getTerminalSettings();

            ConfigMap smsconfig = null;
            ConfigMap emailconfig = null;

            //7 normal , 3 for sms and 4 for email
            smsconfig = GetConfigData(ConfigType.SMS);
            emailconfig = GetConfigData(ConfigType.EMail);

            for (int i = 0; i < cnt; i++)
            {
                AddEventLog(encryptedLogs[i].encryptedLog, encryptedLogs[i].photo, ts, smsconfig, emailconfig);
            }
        }

        // get the terminal settings
        private TerminalSettingsMap getTerminalSettings()
        {
            // Settings come from the first local IP address that has a matching agent entry, in
            // the order Utility.GetAllIPAddress returns them. If none match, the default settings
            // are used and an error is logged; null is returned when neither exists, and
            // AddEventLog rejects it.
            TerminalSettingsMap ts = null;
            ArrayList arrayIPAddr = Utility.GetAllIPAddress();

            for (int i = 0; i < arrayIPAddr.Count; i++)
            {
                ts = m_evtlog.getAgentServerSettings(arrayIPAddr[i].ToString());
                if (ts != null)
                    break;
            }

            if (ts == null)
            {
                ts = m_evtlog.getDefaultAgentServerSettings();
                if (ts != null)
                {
                    Log.Error("[Agent]No terminal settings macthing IP, using first settings found");
                }
            }
            return ts;
        }

        /// <summary>
        /// Returns the configuration for one type, or null if the lookup throws. The ConfigMap
        /// created first is replaced by the lookup's result.
        /// </summary>
        private ConfigMap GetConfigData(ConfigType config_type)
        {
            ConfigMap map = null;

            try
            {
                map = new ConfigMap();
                map = m_config.getConfigMap(config_type);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }

            return map;
        }

        /// <summary>
        /// Reads both configurations again through a new ConfigDAO. A channel runs only when its
        /// passed-in configuration and the re-read one both have Value 1, and the user has that
        /// channel turned on with a non-empty number or address. Exceptions here propagate to
        /// AddEventLog's catch, which only logs them.
        /// </summary>
        private void ProcessSMSandEmail(ConfigMap smsconfig, ConfigMap emailconfig, EventLogsMap event_log)
        {
            string smsserver = null, smsuser = null, smspw = null, emailserver = null, emailuser = null, emailpw = null;
            string emailport_address = "";
            // Get User sms and email
            UserSMS_EmailMap map_usr_sms_email;
            nHibernateSession sess = nHibernateSession.Instance;
            ConfigDAO configDAO = new ConfigDAO(sess);
            // get smsEmail for this select user
            ConfigMap sms_email = configDAO.getConfigMap(ConfigType.SMS);
            // The user's alert settings are read once and shared by both channels; a null result
            // means no alert file is written.
            map_usr_sms_email = GetUsersmsemail(event_log.UserID.ToString());

            if (smsconfig != null && smsconfig.Value == 1 && sms_email.Value == 1)
            {
                // Descriptions holds "server,user,password"; the password keeps any commas it holds.
                // Missing parts leave those values null.
                string[] smsconfigvalue = smsconfig.Descriptions.Split(new char[] { ',' }, 3);
                if (smsconfigvalue != null)
                {
                    for (int i = 0; i < smsconfigvalue.Length; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                smsserver = smsconfigvalue[i].ToString();
                                break;
                            case 1:
                                smsuser = smsconfigvalue[i].ToString();
                                break;
                            case 2:
                               
                                smspw = smsconfigvalue[i].ToString();
                                break;
                        }
                    }
                }
                if (map_usr_sms_email != null)
                {
                    if (map_usr_sms_email.useSMS && !String.IsNullOrEmpty(map_usr_sms_email.UserHp))
                    {
                        if (!SaveSmsDetails(smsserver, smsuser, smspw, map_usr_sms_email.UserHp, map_usr_sms_email.UserMessage, event_log))
                        {
                            Log.Error("Error saving sms " + event_log.UserID + " details");
                        }
                    }
                }
            }
            else
            {
                Log.Error("No SMS details exist");
            }

            // get smsEmail for this select user
            sms_email = configDAO.getConfigMap(ConfigType.EMail);
            if (emailconfig != null && emailconfig.Value == 1 && sms_email.Value == 1)
            {
                // Split on every comma. The first four parts are server, user, password and port,
                // and further parts are ignored. Missing parts leave their values null, except the
                // port, which stays empty.
                string[] emailconfigvalue = emailconfig.Descriptions.Split(',');
                if (emailconfigvalue != null)
                {
                    for (int i = 0; i < emailconfigvalue.Length; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                emailserver = emailconfigvalue[i].ToString();
                                break;
                            case 1:
                                emailuser = emailconfigvalue[i].ToString();
                                break;
                            case 2:
                                emailpw = emailconfigvalue[i].ToString();
                                break;
                            case 3:
                                emailport_address = emailconfigvalue[i].ToString();
                                break;

                        }
                    }
                }

                if (map_usr_sms_email != null)
                {
                    if (map_usr_sms_email.useEmail && !String.IsNullOrEmpty(map_usr_sms_email.UserEmail))
                    {
                        if (!SaveEmailDetails(emailserver, emailport_address, emailuser, emailpw, map_usr_sms_email.UserEmail, map_usr_sms_email.UserMessage, event_log))
                        {
                            Log.Error("Error saving email " + event_log.UserID + " details");
                        }
                    }
                }
            }
            else
            {
                Log.Error("No email details exist");
            }
        }

        /// <summary>
        /// Returns whatever the user DAO gives for this user id; the map created first is
        /// discarded.
        /// </summary>
        private UserSMS_EmailMap GetUsersmsemail(string user)
        {
            UserSMS_EmailMap map = new UserSMS_EmailMap();
            map = m_usr.getUser_SMS_EMail(user);

            return map;
        }

        /// <summary>
        /// True only for a single file name. Any character the OS forbids in file names, including
        /// path separators, or the names "." and "..", make it false.
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            return name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name != "." && name != "..";
        }

        /// <summary>
        /// Writes one SMS request file per user, named from the user id, so a later event for the
        /// same user overwrites it. Line one is "phone,user,password,server" and line two is the
        /// message text. Returns false without writing when the name is not plain or the write
        /// fails.
        /// </summary>
        private bool SaveSmsDetails(string server, string user, string pw, string hp, string message, EventLogsMap eventsLog)
        {
            string configdesc = null;
            string message_detail = "";
            string _sms_name = "SMS" + eventsLog.UserID + ".txt";
            if (!IsPlainFileName(_sms_name))
            {
                Log.Error("Saving sms error: invalid file name for user " + eventsLog.UserID);
                return false;
            }
            string _sms_filename = Utility.smsFolder + _sms_name;

            configdesc = hp + "," + user;
            configdesc = configdesc + "," + pw;
            configdesc = configdesc + "," + server;

            string strterminalNo;
            string strUserName;

            if (eventsLog.TerminalMap == null) 
            {
                strterminalNo = "";
            }
            else
            {
                strterminalNo = eventsLog.TerminalMap.TerminalName;
            }

            if (eventsLog.UserMap == null)
            {
                strUserName = "";
            }
            else
            {
                strUserName = eventsLog.UserMap.FirstName;
            }

            // A user with an id, a first name, a terminal name and a serial gives "id firstname
            // localtime event terminalname serial message". A missing terminal or user map leaves
            // an empty gap between two spaces.
            message_detail = eventsLog.UserID + " " + strUserName + " " + eventsLog.LocalTimeStamps + " " + eventsLog.EventID + " " + strterminalNo + " " + eventsLog.TerminalSN + " " +  message;
            
            StreamWriter SW = null;
            try
            {
                // StreamWriter(path) creates the file, or truncates it if it already exists.
                SW = new StreamWriter(_sms_filename);
                SW.WriteLine(configdesc);
                SW.WriteLine(message_detail);
                SW.Close();
            }
            catch (Exception ex)
            {
                Log.Error("Saving sms error Log:" + ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same file layout as the SMS file, written to the email folder, with the first line
        /// "server,port,user,password,recipient".
        /// </summary>
        private bool SaveEmailDetails(string server, string port, string user, string pw, string emailto, string message, EventLogsMap eventsLog)
        {
            string configdesc = null;
            string message_detail="";
            string _email_name = "Email" + eventsLog.UserID + ".txt";
            if (!IsPlainFileName(_email_name))
            {
                Log.Error("Saving email error: invalid file name for user " + eventsLog.UserID);
                return false;
            }
            string _email_filename = Utility.emailFolder + _email_name;

            configdesc = server + "," + port + "," + user;
            configdesc = configdesc + "," + pw;
            configdesc = configdesc + "," + emailto;
            string strterminalNo;
            string strUserName;

            if (eventsLog.TerminalMap == null)
            {
                strterminalNo = "";
            }
            else
            {
                strterminalNo = eventsLog.TerminalMap.TerminalName;
            }

            if (eventsLog.UserMap == null)
            {
                strUserName = "";
            }
            else
            {
                strUserName = eventsLog.UserMap.FirstName;
            }

            message_detail = eventsLog.UserID + " " + strUserName + " " + eventsLog.LocalTimeStamps + " " + eventsLog.EventID + " " + strterminalNo + " " + eventsLog.TerminalSN + " " + message;

            StreamWriter SW = null;
            try
            {
                SW = new StreamWriter(_email_filename);
                SW.WriteLine(configdesc);
                SW.WriteLine(message_detail);
                SW.Close();
            }
            catch (Exception ex)
            {
                Log.Error("Saving email error Log:" + ex.ToString());
                return false;
            }

            return true;
        }
    }
}
