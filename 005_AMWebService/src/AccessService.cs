/*
 * Exposes an ASMX SOAP endpoint through which access terminals register, poll for pending work,
 * and exchange users, departments, groups, triggers, holidays, bell schedules and door schedules
 * with the server database. Nearly every method takes the terminal ID, builds a controller over an
 * nHibernateSession, hands the work to it and disposes the controller in a finally block.
 * synchronize reports a syncType, the same enum the get and send methods take as lastsync to
 * choose which pending set to read or how to apply uploaded data. Most reads log exceptions and
 * return null, -1 or a default, while most send methods first check AppSettings.IsMaintenance and
 * raise a SOAP client fault when it is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using AMWebService.utils;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using System.Web.Services.Protocols;
using AccessManagerCore;
using log4net;
using System.Reflection;

namespace AMWebService
{
    /// <summary>
    /// The service attributes set the XML namespace of the WSDL and the messages, claim WS-I Basic
    /// Profile 1.1 conformance, and let script clients call the methods. They also select
    /// document/literal wrapped SOAP routed by the request element, so each operation is matched by
    /// the name of its wrapper element in the body rather than by the SOAPAction header.
    /// </summary>
    [WebService(Namespace = "http://belsanix.com/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.Web.Script.Services.ScriptService]
    [System.ComponentModel.ToolboxItem(false)]
    [SoapDocumentService(System.Web.Services.Description.SoapBindingUse.Literal, SoapParameterStyle.Wrapped, RoutingStyle = SoapServiceRoutingStyle.RequestElement)]
    public class AccessService : System.Web.Services.WebService, IBelsaNixAccess
    {
        /// <summary>
        /// Static and read-only, so one logger is created per AppDomain and shared by all requests.
        /// Inside the static initializer GetCurrentMethod().DeclaringType resolves to
        /// AccessService, which names the logger after this class.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        [WebMethod]
        public syncType synchronize(String terminalID)
        {
            // Stays NONE when the server is in maintenance, when the terminal is not registered,
            // or when anything throws. In all three cases the terminal sees no pending work rather
            // than an error.
            syncType _ret = syncType.NONE;

            nHibernateSession myInstance = null;
            AppSettings maintainanceInstance = null;
            TerminalController tc = null;

            try
            {
                myInstance = nHibernateSession.Instance;
                maintainanceInstance = new AppSettings(myInstance);

                // In maintenance no TerminalController is created and nothing is read, so the
                // caller gets NONE without any database work beyond the settings check.
                if (!maintainanceInstance.IsMaintenance)
                {
                    tc = new TerminalController(myInstance);
                    // Only registered terminals are asked about pending sync. For an unknown ID
                    // getSync is never called and the answer stays NONE.
                    if (tc.IsRegistered(terminalID))
                    {
                        _ret = tc.getSync(terminalID);
                    }

                    tc.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a database failure reaches the terminal
                // as NONE instead of a SOAP fault.
                Log.Error(String.Format("synchronize  for Terminnal: {0} ERROR: {1}", terminalID, ex.ToString()));
            }
            finally
            {
                // The finally block releases the settings object on every path, including the
                // maintenance path and the exception path.
                if (maintainanceInstance != null) maintainanceInstance.Dispose();
                if (tc != null) tc.Dispose();
            }
            return _ret;
        }

        [WebMethod]
        public byte[] getSyncDB(string terminalID)
        {

            byte[] file = null;
            try
            {
                // Always requests the package built for GETSYNCDB, whatever state the terminal is
                // in. A failure leaves file null, and null is what the caller receives.
                SyncDBController syncdb = new SyncDBController(nHibernateSession.Instance);
                file = syncdb.getRegistrationPackage(terminalID, syncType.GETSYNCDB);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            return file;
           
        }

        [WebMethod]
        public byte[] getUpdateSyncDB(string terminalID, syncType lastsync)
        {
            SyncDBController syncdb = null;

            byte[] file = null;
            try
            {
                syncdb = new SyncDBController(nHibernateSession.Instance);
                // lastsync picks the package. USERSYNC gets an SQL dump package, GETSYNCDB and
                // DEPARTMENTSYNC get the registration package built for that type, and GROUPSSYNC
                // leaves file null. Any other value falls back to the GETSYNCDB registration
                // package, so lastsync TRIGGERSSYNC, for example, reaches default and yields what
                // getSyncDB would return.
                switch (lastsync)
                {
                    case syncType.GETSYNCDB:
                        file = syncdb.getRegistrationPackage(terminalID, lastsync);
                        break;

                    case syncType.USERSYNC:
                        file = syncdb.getSQLDumpPackage(terminalID, lastsync);
                        break;

                    case syncType.DEPARTMENTSYNC:
                        file = syncdb.getRegistrationPackage(terminalID, lastsync);
                        break;

                    case syncType.GROUPSSYNC:
                        break;

                    default:
                        file = syncdb.getRegistrationPackage(terminalID, syncType.GETSYNCDB);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                syncdb.Dispose();
            }
            return file;
        }

        /*
         *  This function is called by the access endpoint upon registration.
         */
        
        [WebMethod]
        public String registerDevice(Terminal terminal)
        {
            // Sets the AppDomain flag that SQL Server Compact checks before it will run under
            // ASP.NET hosting. It is set on each registration call, before any session is
            // obtained, so the database work below is allowed to proceed.
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true); 

            Log.Info("register device");

           // Defaults to slave. Only a registration that finds no terminals and no users turns
           // this into master, so every terminal added after the first stays slave.
           string _ret = "slave";
           nHibernateSession myInstance =null;
           TerminalController tc = null;
           TerminalSettingsMap ts = null;

            try
            {
                // Obtains its session through getNewInstance(90) instead of the Instance property
                // that the other methods use.
                myInstance = nHibernateSession.getNewInstance(90);
                tc = new TerminalController(myInstance);
                // The settings map is looked up from all of this machine's IP addresses. A null
                // result ends registration with the setup message instead of a role.
                ArrayList serverips = Utility.GetAllIPAddress();


                ts = tc.getTerminalSettingsMap(serverips);
                if (ts == null)
                {
                    // Returning from inside the try still runs the finally, so tc is disposed on
                    // this and on every other early return.
                    return "Access Server has not been configured correctly, please setup server first.";
                }
                // The terminal takes its group from the server's settings map, which overwrites
                // whatever group the device sent in its request.
                terminal.terminalGroup = ts.Terminal_Group;

                // A busy master makes registration answer busy before anything is counted or
                // added, so the device can simply retry later.
                if (tc.IsMasterBusy())
                {
                    return "busy";
                }

                // The count is taken before this terminal is added. It decides both the role
                // chosen below and the licence limit check.
                int _tcount = tc.getTerminalCount();

                // With no terminals registered, the role depends on the user table. For example, 0
                // terminals and 12 users gives slave, while 0 terminals and 0 users gives master
                // and runs InitAccessManager before the terminal is added.
                if (_tcount == 0)
                {
                    // Selected between 'master' and 'slave' depending on user existence.
                    UserDAO u = new UserDAO(myInstance.SessionFactory);
                    int userCount = 0;
                    userCount = u.UserCount();
                    u.Dispose();

                    if (userCount > 0)
                        _ret = "slave";
                    else
                    {
                        _ret = "master";
                        tc.InitAccessManager();
                    }
                }

                ActivationKeyObj obj = new ActivationKeyObj();
                // GetLimitedTerminalAndUserCount fills the licence limits into obj, and only
                // tCount is used here. If Convert.ToInt32 cannot convert it, the exception lands
                // in the catch and the device receives error_config.
                LicenseManager.GetLimitedTerminalAndUserCount(obj);

                int MaxTerminalsPerServer = Convert.ToInt32(obj.tCount);

                // Set the terminal in the correct master/slave list
                if (_tcount >= 1)
                {
                    // The limit applies only when at least one terminal exists. With 5 registered
                    // and a limit of 5, 5 < 5 fails and the message returns without adding. With 4
                    // registered the device is added. The first terminal is added whatever the
                    // limit is.
                    if (_tcount < MaxTerminalsPerServer)
                        tc.Add(terminal, _ret, ts);
                    else
                        return "Number of terminals per server has been exceeded";
                }
                else
                    tc.Add(terminal, _ret, ts);

                    // Default triggers are seeded only for slaves, so a master gets none from
                    // here. AddDefaultTriggers is keyed by the terminal's serial number rather
                    // than its ID.
                    if (_ret == "slave")
                    {
                        TriggerController _tc = new TriggerController(myInstance);
                        _tc.AddDefaultTriggers(terminal.terminalSN, false);
                        _tc.Dispose();
                    }

                // Every added terminal, master or slave, gets a default door schedule keyed by its
                // serial number. A terminal rejected by the limit returns before reaching this
                // step.
                DoorScheduleController ds = new DoorScheduleController(myInstance);
                ds.GenerateDefaultDoorSchedule(terminal.terminalSN);
                ds.Dispose();
            }
            catch (Exception ex)
            {
                // Any failure in the steps above returns error_config. Steps already completed,
                // such as Add or InitAccessManager, are not undone here.
                Log.Error(ex.ToString());
                return "error_config";
            }
            finally
            {
                tc.Dispose();
            }

            return _ret;
        }

        [WebMethod]
        public String unregisterDevice(String terminalSN)
        {
            Log.Info("unregister device");

            TerminalController tc = null;

            try
            {
                // As in registerDevice, the session comes from getNewInstance(90) rather than
                // Instance.
                nHibernateSession myInstance = nHibernateSession.getNewInstance(90);
                tc = new TerminalController(myInstance);

                // There are three results. A registered serial gets success or error depending on
                // Delete. An unknown serial gets norecord, and so does any exception, because the
                // catch falls through to the final return.
                if (tc.IsRegistered(terminalSN))
                {
                    if (tc.Delete(terminalSN))
                    {
                        return "success";
                    }
                    else
                    {
                        return "error";
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                tc.Dispose();
            }

            return "norecord";
        }

        [WebMethod]
        public String confirmRegistration(String terminalID)
        {
            //
            // Confirm reg has been successful on the terminal
            //
            nHibernateSession myInstance = nHibernateSession.Instance;
            // Always answers OK. A failure in confirmReg is only logged, so the reply does not
            // tell the terminal whether the confirmation was stored.
            TerminalController tc = new TerminalController(myInstance);
            try
            {
                tc.confirmReg(terminalID);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                tc.Dispose();
            }

            return "OK";
        }

        [WebMethod]
        public string isRegistered(string terminalSN)
        {
            // Answers with the strings yes or no. An exception during the lookup also yields no.
            string _ret = "no";

            nHibernateSession myInstance = null;
            TerminalController tc = null;
            try
            {
                myInstance = nHibernateSession.Instance;
                tc = new TerminalController(myInstance);

                if (tc.IsRegistered(terminalSN))
                {
                    _ret = "yes";
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                tc.Dispose();

            }

            return _ret;
        }

        [WebMethod]
        public string nop(string terminalID)
        {
            // Logs and answers OK without touching the database.
            Log.Info("nop");
            return "OK";
        }

        [WebMethod]
        public int getGeneralSettings(String terminalID,
                                                   out String apblevel,
                                                   out String timezone,
                                                   out bool sntpenable,
                                                   out String sntpserver,
                                                   out string magicstring,
                                                   out int agentservertype,
                                                   out string agentserverip,
                                                   out int agentport,
                                                   out int usercount,
        out string remarks)
        {
            Log.Info("getGeneralSettings for:" + terminalID);
            int apbMethod = 0;


            nHibernateSession myInstance = nHibernateSession.Instance;
            TerminalController tc = new TerminalController(myInstance);

            TerminalSetting terminalsetting = new TerminalSetting();
            // This lookup runs before the try block. An exception thrown by it therefore goes to
            // the caller as a SOAP fault and does not produce the default values set below.
            terminalsetting = tc.getTerminalSettings(Utility.GetAllIPAddress(), terminalID);
            try
            {
                // C# requires every out parameter to be assigned on every normal return path. That
                // is why each branch, the catch included, sets all ten of them.
                if (terminalsetting != null)
                {
                    String IPAddress = terminalsetting.agentIP + terminalsetting.agentEndpoint;
                    Log.Info("tz : " + terminalsetting.timezone);

                    apblevel = "Normal"; // Left hardcoded since APB level is not supported
                
                    timezone = terminalsetting.timezone;
                    sntpenable = terminalsetting.sntpEnable;
                    sntpserver = terminalsetting.sntpServer;
                    magicstring = terminalsetting.agentMagic;
                    // Configured settings report 1 here, while both fallback branches report 0.
                    agentservertype = 1;
                    agentserverip = terminalsetting.agentIP;
                    agentport = terminalsetting.agentPort;
                    usercount = terminalsetting.userCount;
                    // A null remarks value is sent as an empty string.
                    remarks = terminalsetting.remarks ?? "";
                    // The return value is the terminal's apbMethod cast to int. Both fallback
                    // paths return ApbMethod.DISABLE instead.
                    apbMethod = (int)terminalsetting.apbMethod;
                }
                else
                {
                    // No settings matched this server and terminal. The terminal receives fixed
                    // defaults with remarks DEFAULT rather than an error.
                    Log.Error("getGeneralSettings Returning default values for:" + terminalID);
                    apblevel = "Normal";
                    timezone = "NO TIMEZONE";
                    sntpenable = false;
                    sntpserver = "";
                    magicstring = "1234";
                    agentservertype = 0;
                    agentserverip = "localhost";
                    agentport = 80;
                    usercount = 0;
                    remarks = "DEFAULT";
                    apbMethod = (int)ApbMethod.DISABLE;
                }
            }
            catch (Exception ex)
            {
                // An exception while copying the fields yields the same defaults as the not-found
                // branch, so the terminal cannot tell the two cases apart.
                Log.Error("getGeneralSettings Error:" + ex.ToString());
                apblevel = "Normal";
                timezone = "NO TIMEZONE";
                sntpenable = false;
                sntpserver = "";
                magicstring = "1234";
                agentservertype = 0;
                agentserverip = "localhost";
                agentport = 80;
                usercount = 0;
                remarks = "DEFAULT";
                apbMethod = (int)ApbMethod.DISABLE;
            }
            finally
            {
                tc.Dispose();
            }
            return apbMethod;
        }

        [WebMethod]
        public string updateTerminalSettings(Terminal terminal)
        {
            Log.Info("updateTerminalSettings");

            nHibernateSession myInstance = nHibernateSession.Instance;
            TerminalController tc = new TerminalController(myInstance);

            try
            {
                // Always answers OK. An Update failure is only logged, so the terminal does not
                // learn that its settings were not stored.
                tc.Update(terminal);

            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                tc.Dispose();
            }
            return ("OK");
        }

        [WebMethod]
        public User[] getUsers(String terminalID, syncType lastsync)
        {
            DateTime start = System.DateTime.Now.ToUniversalTime();
            UserController uc = null; ;
            User[] users = null;
            IList<UserSyncMap> usersynclist = null;

            Log.Info(String.Format("getUsers - lastsync: {0} Terminal: {1}", lastsync.ToString(), terminalID));
            try
            {
                nHibernateSession myInstance = nHibernateSession.Instance;
                uc = new UserController(myInstance);

                // Reads the pending user sync entries for this terminal and lastsync. User objects
                // are built only when that list is non-empty.
                usersynclist = uc.GetUserSyncList(lastsync, terminalID);

                if (usersynclist.Count > 0)
                {
                    users = uc.GetUsers(terminalID, usersynclist);

                    if (users != null)
                    {
                        // Only the first user's ID is logged, so a batch of several users shows a
                        // single ID in the log.
                        Log.Info(String.Format("Retrun user usr id:{0}, terminal:0 {1}", users[0].userID, terminalID));
                    }
                    else
                    {
                        Log.Error("No user found for syncing! for terminal:" + terminalID);
                        // Entries existed but GetUsers built no users. RemoveMainUserSync is
                        // called for lastsync and this terminal, just as in the empty-list branch
                        // below.
                        uc.RemoveMainUserSync(lastsync, terminalID);
                    }
                }
                else
                {
                    Log.Error("No user found for syncing! for terminal:" + terminalID);
                    users = null;
                    uc.RemoveMainUserSync(lastsync, terminalID);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and users keeps whatever it held when the exception hit.
                // That is null unless GetUsers had already returned.
                Log.Error(ex.ToString());
                Log.Info(ex.ToString());
            }
            finally
            {
                uc.Dispose();
            }

            return users;
        }


        [WebMethod]
        public String sendUsers(String terminalID, syncType lastsync, User[] users)
        {
            nHibernateSession myInstance = nHibernateSession.Instance;
            AppSettings maintainanceMode = new AppSettings(myInstance);
            // Uploads are accepted only outside maintenance. Otherwise the method throws a SOAP
            // client fault whose actor is the request URL, and nothing is written.
            if (!maintainanceMode.IsMaintenance)
            {
                UserController uc = new UserController(myInstance) ;
                TerminalController tc = null;
                try
                {
                    // lastsync selects the action. REGISTRATION loads the terminal's users as
                    // master users, USERADD and USERUPDATE both call AddOrUpdateUsers, and
                    // USERDELETE deletes. SENDUSERS, and any value not listed, writes nothing and
                    // still returns OK. IsAutoSync from the app settings is passed to the add,
                    // update and delete paths.
                    switch (lastsync)
                    {
                        case syncType.REGISTRATION:
                            Log.Info("sendUsers REGISTRATION, for Terminal:" + terminalID);
                            tc = new TerminalController(myInstance);
                            // The terminal's status is busy for the whole AddMasterUsers call. The
                            // inner finally sets it back to online even when the load throws, so a
                            // failed load does not leave the status at busy.
                            tc.UpdateStatus(terminalID, "busy");
                            try
                            {
                                uc.AddMasterUsers(users, terminalID);
                            }
                            finally
                            {
                                tc.UpdateStatus(terminalID, "online");
                            }
                            tc.Dispose();
                            break;
                        case syncType.USERADD:
                            uc.AddOrUpdateUsers(users, terminalID, maintainanceMode.IsAutoSync);
                            break;
                        case syncType.USERUPDATE:
                            uc.AddOrUpdateUsers(users, terminalID, maintainanceMode.IsAutoSync);
                            break;
                        case syncType.USERDELETE:
                            uc.DeleteUsers(users, terminalID, maintainanceMode.IsAutoSync);
                            break;
                        case syncType.SENDUSERS:
                            Log.Info("sendUsers SENDUSERS User Sync check");
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged and the method still returns OK, so the terminal is not
                    // told that the upload failed.
                    Log.Error("Web service sendUsers ERROR:" + ex.ToString());
                }
                finally
                {
                    uc.Dispose();
                    if (tc != null) tc.Dispose();

                    maintainanceMode.Dispose();
                }
                return "OK";
            }
            else
            {
                maintainanceMode.Dispose();
                Log.Error("Terminanl calling senduser while Database is under maintance");
                throw new SoapException("Access Manager under maintenance...", SoapException.ClientFaultCode, Context.Request.Url.AbsoluteUri);
            }
        }

        [WebMethod]
        public long getID(String terminalID, string userid)
        {
            Log.Info(String.Format("getID for userid:{0} and terminal:{1}", userid, terminalID));
            // -2 means no new ID is issued. It is returned when the user ID already exists and
            // also when anything throws, because uid keeps this initial value. Only a user ID not
            // yet present receives the number from getNewUID.
            long uid = -2;

            nHibernateSession myInstance = null;
            UserController uc = null;
            bool found = false;

            try
            {
                myInstance = nHibernateSession.Instance;
                uc = new UserController(myInstance);

                found = uc.IsUserExists(userid);

                if (!found)
                {
                    uid = uc.getNewUID();
                }
                else
                {
                    uid = -2;
                }
            }
            catch (Exception ex)
            {
                Log.Error(String.Format("getID fail for terminal{0} ERROR: {1}", terminalID, ex.ToString()));
            }
            finally
            {
                uc.Dispose();
            }
            return uid;
        }

        [WebMethod]
        public string getDeleteUser(String terminalID)
        {
            Log.Info("getDeleteUser for" + terminalID);
            string deleteid = "";

            nHibernateSession myInstance = nHibernateSession.Instance;
            UserController uc = new UserController(myInstance);

            IList<UserSyncMap> us = null;
            IList<UserSyncMap> delus = new List<UserSyncMap>();
            syncType _syncT = syncType.USERDELETE;
            try
            {
                us = uc.GetUserSyncList(_syncT, terminalID);

                if (us != null)
                {
                    // Only the first queued USERDELETE entry is handled per call. It is passed
                    // alone to RemoveUserSync and its UserID is returned, so several queued
                    // deletions take several calls.
                    if (us.Count >= 1)
                    {
                        delus.Add(us[0]);
                        deleteid = us[0].UserID;
                        Log.Info("getDeleteUser, delete userID:" + deleteid);
                        uc.RemoveUserSync(delus);
                    }
                    else
                    {
                        Log.Error("No user found for syncing(delete)! Will clean up sync queues");
                        // An empty list, and a null list in the branch below, calls
                        // RemoveMainUserSync for USERDELETE and returns an empty string.
                        uc.RemoveMainUserSync(_syncT, terminalID);
                    }
                }
                else
                {
                    Log.Error("No user found for syncing(delete)! will clean up sync queues");
                    uc.RemoveMainUserSync(_syncT, terminalID);
                }
            }
            catch (Exception ex)
            {
                Log.Error("getDeleteUser(string terminalID)" + ex.ToString());
                // An empty string is the answer both when nothing is pending and when an error
                // occurs.
                deleteid = "";
            }
            finally
            {
                uc.Dispose();
            }

            return deleteid;
        }

        [WebMethod]
        public String sendLastRID(String terminalID, Int64 lastid)
        {
            Log.Info("sendLastRID");

            nHibernateSession myInstance = nHibernateSession.Instance;
            AppSettings ms = new AppSettings(myInstance);
            if (!ms.IsMaintenance)
            {

                TerminalController ts = new TerminalController(myInstance);
                try
                {
                    // lastid is narrowed to int. In the default unchecked context the cast keeps
                    // the low 32 bits, so 4294967297 reaches InitRID as 1.
                    ts.InitRID((int)lastid);
                }
                catch (Exception ex)
                {
                    Log.Info(ex.Message.ToString());
                    // The exception is rethrown, and the finally disposes the controller before it
                    // leaves. The terminal therefore receives a SOAP fault rather than OK.
                    throw ex;
                }
                finally
                {
                    ts.Dispose();

                }
                ms.Dispose();
                return "OK";
            }
            else
            {
                ms.Dispose();
                throw new SoapException("Access Manager under maintenance...", SoapException.ClientFaultCode, Context.Request.Url.AbsoluteUri);
            }
        }

        [WebMethod]
        public UserMsgInfo[] getUserMsgs(String terminalID, syncType lastsync)
        {
            Log.Info("getUserMsgs");

            nHibernateSession myInstance = null;
            UserController uc = null;
            UserMsgInfo[] getusermsg = null;
            IList<UserSyncMap> usersynclist = null;

            try
            {
                // Any lastsync other than USERMSGUPDATE skips the database and returns null. In
                // that case uc stays null, which is why the finally checks it before disposing.
                if (lastsync == syncType.USERMSGUPDATE)
                {
                    myInstance = nHibernateSession.Instance;
                    uc = new UserController(myInstance);
                    usersynclist = uc.GetUserMsgSyncList(terminalID);

                    // Empty handling matches getUsers. With no message sync entries, or with
                    // entries for which GetUserMsg builds nothing, RemoveMainUserSync is called
                    // for lastsync.
                    if (usersynclist.Count > 0)
                    {
                        getusermsg = uc.GetUserMsg(terminalID, usersynclist);

                        if (getusermsg == null)
                        {
                            Log.Error("No user found for syncing! for terminal:" + terminalID);
                            uc.RemoveMainUserSync(lastsync, terminalID);
                        }
                    }
                    else
                    {
                        Log.Error("No user found for syncing! for terminal:" + terminalID);
                        getusermsg = null;
                        uc.RemoveMainUserSync(lastsync, terminalID);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
                Log.Info(ex.ToString());
            }
            finally
            {
                if (uc != null) uc.Dispose();
            }

            return getusermsg;
        }

        [WebMethod]
        public string sendUsersID(String terminalID, syncType lastsync, UserIDInfo[] users)
        {
            Log.Info("sendUsersID");

            nHibernateSession myDBInstance = null;
            UserController uc = null;

            try
            {
                myDBInstance = nHibernateSession.Instance;
                uc = new UserController(myDBInstance);

                // Acts only for SENDUSERID. Any other type returns ok without reading or writing
                // anything.
                if (lastsync == syncType.SENDUSERID)
                {
                    TerminalDAO td = new TerminalDAO(myDBInstance);
                 
                    // Grab sync object during USERIDSYNC.
                    TerminalSyncMap sd = td.getSyncData(terminalID, lastsync.ToString());
                    
                    // The sync record is fetched before the comparison and deleted after it. If
                    // compareUpdateUsers throws, the delete is skipped and the record stays. A
                    // null users array skips the comparison but still deletes the record.
                    if (users != null)
                    {
                        uc.compareUpdateUsers(terminalID, users);
                    }

                    // Delete the sync object to enable other sync process.
                    td.deleteSyncData(sd);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
                Log.Info(ex.ToString());
            }

            // Answers lowercase ok, both on success and after a logged failure.
            return "ok";
        }

        [WebMethod]
        public Department[] getDepartments(String terminalID, syncType lastsync)
        {
            nHibernateSession myInstance = null;
            DepartmentController dc = null;
            Department[] ds = null;
            try
            {
                myInstance = nHibernateSession.Instance;
                dc = new DepartmentController(myInstance);

                Log.Info(String.Format("getDepartment synctype:{0} Terminal:{1}", lastsync.ToString(), terminalID));
                // The controller chooses the departments by terminal and lastsync. A failure is
                // logged and null is returned.
                ds = dc.GetDepartment(terminalID, lastsync);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                dc.Dispose();
            }
            return ds;
        }

        [WebMethod]
        public String sendDepartments(String terminalID, syncType lastsync, Department[] departments)
        {
            nHibernateSession myInstance = nHibernateSession.Instance;
            AppSettings ms = new AppSettings(myInstance);
            if (!ms.IsMaintenance)
            {
                DepartmentController dc = new DepartmentController(myInstance);
                try
                {

                    // Only DEPARTMENTADD writes, adding each department in turn. An exception
                    // stops the loop at the failing item and leaves earlier ones as AddDepartment
                    // stored them. It is logged and OK is still returned. A null departments array
                    // throws at the foreach and ends the same way. SENDDEPARTMENTS and other types
                    // only answer OK.
                    switch (lastsync)
                    {
                        case syncType.DEPARTMENTADD:
                            Log.Info("SendDepartments, DEPARTMENTADD");

                            foreach (Department d in departments)
                            {
                                Log.Info("Adding department:" + d.departmentID);
                                dc.AddDepartment(d, terminalID);
                            }
                            break;
                        case syncType.SENDDEPARTMENTS:
                            Log.Info("SendDepartments, SENDDEPARTMENTS");
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                }
                finally
                {
                    dc.Dispose();
                }
                ms.Dispose();
                return "OK";
            }
            else
            {
                // Server is in maintenance mode
                ms.Dispose();
                throw new SoapException("Access Manager under maintenance...", SoapException.ClientFaultCode, Context.Request.Url.AbsoluteUri);
            }
        }

        [WebMethod]
        public long getDeleteDepartment(String terminalID)
        {
            Log.Info("getDeleteDepartment, terminal:" + terminalID);

            nHibernateSession myInstance = null;
            DepartmentController dc = null;
            // -1 is returned when the controller call throws. Otherwise the ID from
            // GetDeletedDeparmentSync is passed through unchanged.
            long _ret = -1;

            try
            {
                myInstance = nHibernateSession.Instance;
                dc = new DepartmentController(myInstance);

                _ret = dc.GetDeletedDeparmentSync(terminalID);
                Log.Info("getDeleteDepartment, deptID:" + _ret);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                dc.Dispose();
            }

            return _ret;
        }

        [WebMethod]
        public Group[] getGroups(String terminalID, syncType lastsync)
        {
            Log.Info(String.Format("getGroups, syncType: {0} terminal: {1}", lastsync.ToString(), terminalID));

            nHibernateSession myInstance = null;
            GroupsController gc = null;
            Group[] gs = null;

            try
            {
                myInstance = nHibernateSession.Instance;
                gc = new GroupsController(myInstance);

                // Groups are chosen by terminal and lastsync, with null on error, in the same way
                // as getDepartments.
                gs = gc.GetGroups(terminalID, lastsync);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                gc.Dispose();
            }


            return gs;
        }

        [WebMethod]
        public String sendGroups(String terminalID, syncType lastsync, Group[] groups)
        {
            nHibernateSession myInstance = nHibernateSession.Instance;
            AppSettings ms = new AppSettings(myInstance);
            if (!ms.IsMaintenance)
            {
                GroupsController gc = new GroupsController(myInstance);
                try
                {

                    // Only GROUPSADD stores groups, with one AddGroups call each. SENDGROUPS and
                    // other types only answer OK. A failure partway through is logged, and groups
                    // already added are not undone here.
                    switch (lastsync)
                    {
                        case syncType.GROUPSADD:
                            Log.Info("sendGroups,GROUPSADD for terminal" + terminalID);
                            foreach (Group g in groups)
                            {
                                Log.Info("Add group:" + g.groupID);
                                gc.AddGroups(g, terminalID);
                            }
                            break;
                        case syncType.SENDGROUPS:
                            Log.Info("sendGroups,SENDGROUPS for terminal" + terminalID);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());

                }
                finally
                {
                    gc.Dispose();
                }
                ms.Dispose();
                return "OK";
            }
            else
            {
                // Server is in maintenance mode
                ms.Dispose();
                throw new SoapException("Access Manager under maintenance...", SoapException.ClientFaultCode, Context.Request.Url.AbsoluteUri);
            }
        }

        [WebMethod]
        public long getDeleteGroup(String terminalID)
        {
            Log.Info("getDeleteGroup for terminal:" + terminalID);
            nHibernateSession myInstance = null;
            GroupsController gc = null;
            // -1 is returned when the lookup throws. Otherwise the result is the group ID that
            // GetDeletedGroupSync reports.
            long _ret = -1;

            try
            {
                myInstance = nHibernateSession.Instance;
                gc = new GroupsController(myInstance);

                _ret = gc.GetDeletedGroupSync(terminalID);
                Log.Info(String.Format("getDeleteGroup for terminal:{0}  groupID:{1}", terminalID, _ret));
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                gc.Dispose();
            }

            return _ret;
        }

        [WebMethod]
        public Trigger[] getTriggers(String terminalID, syncType lastsync)
        {
            Log.Info("gettriggers");


            nHibernateSession myInstance = nHibernateSession.Instance;
            TriggerController tc = new TriggerController(myInstance);

            Trigger[] triggers = null;
            try
            {
                // lastsync is not consulted. The request always uses TRIGGERSUPDATE, so every
                // caller receives the trigger-update set for its terminal.
                triggers = tc.getTriggers(terminalID, syncType.TRIGGERSUPDATE);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                tc.Dispose();
            }
            return triggers;
        }

        [WebMethod]
        public String sendTriggers(String terminalID, syncType lastsync, Trigger[] triggers)
        {
            Log.Info("sendtriggers");

            nHibernateSession myInstance = nHibernateSession.Instance;
            AppSettings ms = new AppSettings(myInstance);

            if (!ms.IsMaintenance)
            {
                TriggerController tc = new TriggerController(myInstance);

                // A single UTC timestamp is taken before the switch and used by whichever UnSync
                // call this request makes.
                DateTime syncTime = System.DateTime.Now.ToUniversalTime();
                TerminalDAO td = new TerminalDAO(myInstance);

                try
                {

                    // TRIGGERSSYNC and TRIGGERSADD both pass the uploaded triggers to
                    // UpdateTriggers, and SENDTRIGGERS does nothing. INITTRIGGERS unsyncs
                    // AccessManagerCore.SyncType.TRIGGERSADD, and any other value unsyncs lastsync
                    // itself. For example, lastsync USERADD reaches default and calls UnSync with
                    // USERADD. Errors are logged and OK is returned.
                    switch (lastsync)
                    {
                        case syncType.TRIGGERSSYNC:
                            tc.UpdateTriggers(triggers, terminalID);
                            break;
                        case syncType.TRIGGERSADD:
                            tc.UpdateTriggers(triggers, terminalID);
                            break;
                        case syncType.SENDTRIGGERS:
                            break;
                        case syncType.INITTRIGGERS:
                            
                            td.UnSync(terminalID, AccessManagerCore.SyncType.TRIGGERSADD, syncTime);
                            
                            break;
                        default:
                            td.UnSync(terminalID, lastsync, syncTime);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                }
                finally
                {
                    tc.Dispose();
                    td.Dispose();
                }
                ms.Dispose();
                return "OK";
            }
            else
            {
                // Server is in maintenance mode
                ms.Dispose();
                throw new SoapException("Access Manager under maintenance...", SoapException.ClientFaultCode, Context.Request.Url.AbsoluteUri);
            }

        }

        [WebMethod]
        public Holiday[] getHolidaySchedule(String terminalID, syncType lastsync)
        {
            Log.Info("getHoliday");
            nHibernateSession myInstance = nHibernateSession.Instance;
            HolidayController hc = new HolidayController(myInstance);

            Holiday[] hs = null;

            try
            {
                // Holidays are selected for this terminal and lastsync, with null on error.
                hs = hc.GetHoliday(terminalID, lastsync);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                hc.Dispose();
            }

            return hs;
        }

        [WebMethod]
        public String sendHolidaySchedule(String terminalID, syncType lastsync, Holiday[] holidays)
        {
            Log.Info("sendHoliday");

            nHibernateSession myInstance = nHibernateSession.Instance;
            AppSettings ms = new AppSettings(myInstance);

            if (!ms.IsMaintenance)
            {
                HolidayController hc = new HolidayController(myInstance);
                // There is no try block here. A null holidays array or a failing AddHoliday
                // propagates to the terminal as a SOAP fault, and holidays handled before the
                // failure stay as AddHoliday left them.
                foreach (Holiday h in holidays)
                {
                    hc.AddHoliday(h, terminalID);
                }
                hc.Dispose();
                ms.Dispose();
                return "OK";
            }
            else
            {
                // Server is in maintenance mode
                ms.Dispose();
                throw new SoapException("Access Manager under maintenance...", SoapException.ClientFaultCode, Context.Request.Url.AbsoluteUri);
            }
        }

        [WebMethod]
        public long getDeleteHoliday(String terminalID)
        {
            Log.Info("getDeleteHoliday");

            nHibernateSession myInstance = nHibernateSession.Instance;
            HolidayController bc = new HolidayController(myInstance);

            // -1 is returned on failure. Otherwise the result is the holiday ID from
            // GetDeletedHolidaySync.
            long _ret = -1;

            try
            {
                _ret = bc.GetDeletedHolidaySync(terminalID);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                bc.Dispose();
            }

            return _ret;
        }

        [WebMethod]
        public BellSchedule[] getBellSchedule(String terminalID, syncType lastsync)
        {
            Log.Info("getBellSchedule");

            nHibernateSession myInstance = nHibernateSession.Instance;
            BellScheduleController bc = new BellScheduleController(myInstance);

            BellSchedule[] bs = null;

            try
            {
                // Bell schedules are selected by terminal and lastsync, with null on error.
                bs = bc.GetBellSchedule(terminalID, lastsync);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                bc.Dispose();
            }

            return bs;
        }

        [WebMethod]
        public String sendBellSchedule(String terminalID, syncType lastsync, BellSchedule[] bellschedule)
        {
            Log.Info("sendBellSchedule");
            nHibernateSession myInstance = nHibernateSession.Instance;

            AppSettings ms = new AppSettings(myInstance);

            if (!ms.IsMaintenance)
            {
                BellScheduleController bc = new BellScheduleController(myInstance);
                // As in sendHolidaySchedule, each schedule is stored in turn with no try block.
                // Any failure therefore reaches the terminal as a SOAP fault, and lastsync is not
                // used.
                foreach (BellSchedule b in bellschedule)
                {
                    bc.AddBellSchedule(b, terminalID);
                }
                bc.Dispose();
                ms.Dispose();
                return "OK";
            }
            else
            {
                // Server is in maintenance mode
                ms.Dispose();
                throw new SoapException("Access Manager under maintenance...", SoapException.ClientFaultCode, Context.Request.Url.AbsoluteUri);

            }
        }

        [WebMethod]
        public Int64 getDeleteBellSchedule(string terminalID)
        {
            Log.Info("getDeleteBellSchedule");

            nHibernateSession myInstance = nHibernateSession.Instance;
            BellScheduleController bc = new BellScheduleController(myInstance);

            // The result is an Int64 that stays -1 when the lookup throws.
            Int64 _ret = -1;

            try
            {
                _ret = bc.GetDeletedBellScheduleSync(terminalID);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                bc.Dispose();
            }
            return _ret;
        }

        [WebMethod]
        public DoorSchedule[] getDoorOpenSchedule(string terminalID, syncType lastsync)
        {
            Log.Info("getDoorOpenSchedule");

            nHibernateSession myInstance = nHibernateSession.Instance;
            DoorScheduleController dc = new DoorScheduleController(myInstance);

            DoorSchedule[] ds = null;

            try
            {
                // Door schedules are selected by terminal and lastsync, with null on error.
                ds = dc.getDoorSchedule(terminalID, lastsync);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                dc.Dispose();
            }
            return ds;
        }

        [WebMethod]
        public String sendDoorOpenSchedule(String terminalID, syncType lastsync, DoorSchedule[] dooropenschedule)
        {
            Log.Info("sendDoorOpenSchedule");

            nHibernateSession myInstance = nHibernateSession.Instance;
            AppSettings ms = new AppSettings(myInstance);

            if (!ms.IsMaintenance)
            {
                DoorScheduleController dc = new DoorScheduleController(myInstance);
                // Each schedule goes through UpdateDoorSchedule rather than an add call. On
                // success the method answers an empty string instead of OK, and failures propagate
                // as SOAP faults.
                foreach (DoorSchedule d in dooropenschedule)
                {
                    dc.UpdateDoorSchedule(d, terminalID);
                }
                dc.Dispose();
                ms.Dispose();
                return "";
            }
            else
            {
                // Server is in maintenance mode
                ms.Dispose();
                throw new SoapException("Access Manager under maintenance...", SoapException.ClientFaultCode, Context.Request.Url.AbsoluteUri);
            }
        }

        [WebMethod]
        public String sendBackup(String terminalID, byte[] dbData)
        {
            return "";
        }
        [WebMethod]
        public byte[] getBackup(String terminalID)
        {
            byte[] dbData = new byte[1000];
            return dbData;
        }

        [WebMethod]
        public String[] deleteFP(String terminalID)
        {
            String[] sd = new String[10];
            return sd;
        }

        [WebMethod]
        public String getTerminalGroup(String terminalID)
        {
            return "";

        }

        [WebMethod]
        public int getSyncCount(String terminalID, syncType synctype)
        {
            return 0;
        }

        [WebMethod]
        public User[] getUserSync(String terminalID, int nOffset, int nLimit)
        {
            return null;
        }

        [WebMethod]
        public int getLastEntryOfUser(String terminalID, String userid, out DateTime timestamps)
        {
            timestamps = System.DateTime.Now;
            return 0;
        }

        [WebMethod]
        public String updateLastEvent(LogEvent eventlog)
        {
            return "";
        }

        private TerminalSettingsMap getTerminalSettings(ref TerminalController tc)
        {
            ArrayList serverips = Utility.GetAllIPAddress();
            TerminalSettingsMap tsm = new TerminalSettingsMap();


            // Looks up the server's settings map from all local addresses through the controller
            // the caller passed in. The map created above is replaced by this result.
            tsm = tc.getTerminalSettingsMap(serverips);

            return tsm;
        }




        /// <summary>
        /// Public but without WebMethod, so ASMX does not publish it as a SOAP operation and it is
        /// reached only by direct calls. Unlike synchronize, it skips the IsRegistered check.
        /// </summary>
        public SyncInfo synchronize2(String terminalID)
        {

           
            SyncInfo _ret = new SyncInfo();
            
            // The SyncInfo returned keeps SyncTypeID NONE when the server is in maintenance or
            // anything throws. Otherwise it is replaced by the one getSync2 builds.
            _ret.SyncTypeID = syncType.NONE;
            
            AccessManagerCore.nHibernateSession myInstance = null;
            AccessManagerCore.AppSettings maintainanceInstance = null;
            TerminalController tc = null;

            try
            {
                myInstance = AccessManagerCore.nHibernateSession.Instance;
                maintainanceInstance = new AccessManagerCore.AppSettings(myInstance);

                if (!maintainanceInstance.IsMaintenance)
                {
                    tc = new TerminalController(myInstance);
                        _ret = tc.getSync2(terminalID);

                    tc.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.Error(String.Format("synchronize  for Terminnal: {0} ERROR: {1}", terminalID, ex.ToString()));
            }
            finally
            {
                if (maintainanceInstance != null) maintainanceInstance.Dispose();
                if (tc != null) tc.Dispose();
            }
            return _ret;
        
        }

        [WebMethod]
        public TerminalSetting getServerSettings(string terminalID)
        {
            Log.Info("getServerSettings");
            // LOCAL_ADDR is the server address this request arrived on. It is only logged, and the
            // lookup below still uses all of the machine's addresses.
            string serverip = System.Web.HttpContext.Current.Request.ServerVariables["LOCAL_ADDR"];
            Log.Info("ServerIP : " + serverip);

            nHibernateSession myInstance = nHibernateSession.Instance;
            TerminalController tc = new TerminalController(myInstance);
            TerminalSetting ts = new TerminalSetting();

            try
            {

                ts = tc.getTerminalSettings(Utility.GetAllIPAddress(), terminalID);
                if(ts != null)
                {
                    Log.Info("tz : " + ts.timezone);
                }
                else
                {
                    // No settings matched, so a fully filled fallback with remarks Error is
                    // returned, including the agent endpoint path, instead of null.
                    ts = new TerminalSetting();
                    ts.agentEndpoint = "/AccessServer/AgentService.asmx";
                    ts.agentIP = "localhost";
                    ts.agentMagic = "1234";
                    ts.agentPort = 80;
                    ts.apbMethod = ApbMethod.DISABLE;
                    ts.remarks = "Error";
                    ts.sntpEnable = false;
                    ts.sntpServer = "";
                    ts.timezone = "NO TIMEZONE";
                    ts.userCount = 0;
                   
                }
            }
            catch (Exception ex)
            {
                // If the lookup throws, ts keeps the empty TerminalSetting created above. The
                // caller then gets that object's default field values rather than the fallback.
                Log.Error(ex.ToString());
            }
            finally
            {
                tc.Dispose();
            }
            return ts;
            
        }

        public User[] getUsers2(String terminalID, SyncInfo syncInfo)
        {
            DateTime start = System.DateTime.Now.ToUniversalTime();

            AccessManagerCore.nHibernateSession myInstance = null;
            UserController uc = null; ;
            User[] users = null;
            try
            {

            myInstance = AccessManagerCore.nHibernateSession.Instance;
            uc = new UserController(myInstance);

                // Works from the item IDs in syncInfo rather than the server's sync list. An empty
                // SyncItemIDs array returns null, and a null syncInfo throws into the catch and
                // also returns null. Unlike getUsers, this method never calls RemoveMainUserSync.
                if (syncInfo.SyncItemIDs.Length  > 0)
                {
                    users = uc.GetUsers2(terminalID, syncInfo);

                    if (users != null)
                    {
                        Log.Info(String.Format("Retrun user usr id:{0}, terminal:0 {1}", users[0].userID, terminalID));
                    }
                    else
                    {
                        Log.Error("No user found for syncing! for terminal:" + terminalID);
                    }
                }
                else
                {
                    Log.Error("No user ID specified  for syncing! for terminal:" + terminalID);
                    users = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
                Log.Info(ex.ToString());
            }
            finally
            {
                uc.Dispose();
            }

            return users;
        }

        public Department[] getDepartments2(string terminalID, SyncInfo syncInfo)
        {
            AccessManagerCore.nHibernateSession myInstance = null;
            DepartmentController dc = null;
            Department[] ds = null;
            try
            {
                myInstance = AccessManagerCore.nHibernateSession.Instance;
                dc = new DepartmentController(myInstance);

                // Like the other methods ending in 2, it has no WebMethod attribute. The SyncInfo
                // from the caller decides what the controller returns, and errors yield null.
                ds = dc.GetDepartment2(terminalID, syncInfo);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                dc.Dispose();
            }
            return ds;

        }

        public Group[] getGroups2(string terminalID, SyncInfo syncInfo)
        {
            AccessManagerCore.nHibernateSession myInstance = null;
            GroupsController gc = null;
            Group[] gs = null;

            try
            {
                myInstance = AccessManagerCore.nHibernateSession.Instance;
                gc = new GroupsController(myInstance);

                // Groups come from GetGroups2, driven by syncInfo, with null on error.
                gs = gc.GetGroups2(terminalID, syncInfo);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                gc.Dispose();
            }


            return gs;
        }

        public Trigger[] getTriggers2(string terminalID, SyncInfo syncInfo)
        {
            AccessManagerCore.nHibernateSession myInstance = AccessManagerCore.nHibernateSession.Instance;
            TriggerController tc = new TriggerController(myInstance);

            Trigger[] triggers = null;
            try
            {
                // Triggers come from getTriggers2, driven by syncInfo rather than a fixed sync
                // type.
                triggers = tc.getTriggers2(terminalID, syncInfo);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                tc.Dispose();
            }
            return triggers;
       
        }

        public Holiday[] getHolidaySchedule2(string terminalID, SyncInfo syncInfo)
        {
            AccessManagerCore.nHibernateSession myInstance = AccessManagerCore.nHibernateSession.Instance;
            HolidayController hc = new HolidayController(myInstance);

            Holiday[] hs = null;

            try
            {
                hs = hc.GetHoliday2(terminalID, syncInfo);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                hc.Dispose();
            }

            return hs;

        }

        public BellSchedule[] getBellSchedule2(string terminalID, SyncInfo syncInfo)
        {
            Log.Info("getBellSchedule");

            AccessManagerCore.nHibernateSession myInstance = AccessManagerCore.nHibernateSession.Instance;
            BellScheduleController bc = new BellScheduleController(myInstance);

            BellSchedule[] bs = null;

            try
            {
                // Bell schedules come from GetBellSchedule2, driven by syncInfo, with null on
                // error.
                bs = bc.GetBellSchedule2(terminalID, syncInfo);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                bc.Dispose();
            }

            return bs;
        }

        public DoorSchedule[] getDoorOpenSchedule2(string terminalID, SyncInfo syncInfo)
        {
            Log.Info("getDoorOpenSchedule");

            AccessManagerCore.nHibernateSession myInstance = AccessManagerCore.nHibernateSession.Instance;
            DoorScheduleController dc = new DoorScheduleController(myInstance);

            DoorSchedule[] ds = null;

            try
            {
                // Door schedules come from getDoorSchedule2, driven by syncInfo, with null on
                // error.
                ds = dc.getDoorSchedule2(terminalID, syncInfo);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                dc.Dispose();
            }
            return ds;
        }

        public ApbEventResponse ApbAuthenticate(ApbEventLog apbLog)
        {
            Log.Info("ApbService");
            ApbEventResponse apbres = new ApbEventResponse();

            ABPLogsController alc = null;
            try
            {
               alc = new ABPLogsController(nHibernateSession.Instance);
               // On success the response is whatever processABPEntry returns, replacing the empty
               // ApbEventResponse created above.
               apbres =  alc.processABPEntry(apbLog);
            }
            catch (Exception ex)
            {
                // The extra write to EventLogger sits in its own try with an empty catch, so a
                // failure to write it cannot replace the original exception. That exception is
                // then logged and rethrown to the caller.
                try
                {
                    AMWebService.utils.EventLogger.WriteToErrorLog(ex.Message, ex.StackTrace, "Debug Error");
                }
                catch { }
                Log.Error(ex.ToString());
                throw ex;
            }
            return apbres;
        }

        private void ErrorLog(string sPathName, string sErrMsg)
        {
            // Appends one line, prefixed with the local date and time, to a file named by
            // sPathName plus the current year, month and day joined as unpadded numbers. The
            // StreamWriter opens in append mode and is flushed and closed after each line.
            string date = System.DateTime.Now.ToShortDateString().ToString() + " " + System.DateTime.Now.ToLongTimeString().ToString() + " ==> ";
            string Year = System.DateTime.Now.Year.ToString();
            string Month = System.DateTime.Now.Month.ToString();
            string Day = System.DateTime.Now.Day.ToString();
            string path = Year + Month + Day;
            System.IO.StreamWriter sw = new System.IO.StreamWriter(sPathName + path, true);
            sw.WriteLine(date + sErrMsg);
            sw.Flush();
            sw.Close();
        }
    }
}
