/*
 * Runs an ASMX web service that networked terminals call to register and unregister, ask which
 * sync work is pending, pull and push users, departments, groups, triggers, holidays, bell
 * schedules and door schedules, and fetch database packages as byte arrays. Almost every operation
 * gets an nHibernateSession, wraps it in a domain controller, hands the work to that controller
 * and disposes the controller when done. registerDevice and unregisterDevice are the only methods
 * that use a fresh session from getNewInstance; the rest use the shared Instance. Most read
 * operations log exceptions and return null, -1, -2, an empty string or default values rather than
 * faulting. Most send operations first check AppSettings.IsMaintenance and throw a client
 * SoapException while maintenance is on.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

using System.Reflection;
using System.Security.Cryptography;
using System.Transactions;

using NHibernate;
using AccessManagerCore;
using AMWebService.utils;
using System.Data.SqlServerCe;

using System.Collections.Generic;
using log4net;



namespace AMWebService
{
    /// <summary>
    /// The attributes publish the class as a wrapped, document-literal SOAP service that routes on
    /// the request element and is also reachable from script through ScriptService. Apart from the
    /// static logger, the class holds no fields, so nothing carries over between requests and each
    /// method builds and disposes its own controllers. Methods further down that carry no
    /// [WebMethod] attribute exist to satisfy the implemented interface, and ASMX does not publish
    /// them as operations of this service.
    /// </summary>
    [WebService(Namespace = "http://belsanix.com/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    [SoapDocumentService(System.Web.Services.Description.SoapBindingUse.Literal, SoapParameterStyle.Wrapped, RoutingStyle = SoapServiceRoutingStyle.RequestElement)]         
    public class AccessServiceMerge : System.Web.Services.WebService, IBelsaNixAccess
    {
        /// <summary>
        /// A single static logger serves every request. It is named after the declaring type, which
        /// reflection resolves when the class is loaded.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        /// <summary>
        /// Reports which syncType is pending for a terminal. It returns NONE in three cases: the
        /// database is in maintenance, the terminal is not registered, or any step throws, in which
        /// case the exception is logged. For example, with maintenance on the method returns before
        /// any TerminalController exists, and the finally block disposes only the settings.
        /// </summary>
        [WebMethod]
        public syncType synchronize(string terminalID)
        {
         
            // NONE is the value the caller receives on every early exit and on every failure, so
            // terminals see "nothing to do" rather than a fault.
            syncType result = syncType.NONE;
            nHibernateSession session = null;
            AppSettings settings = null;
            TerminalController controller = null;
            try
            {

                session = nHibernateSession.Instance;
                settings = new AppSettings(session);
                // Maintenance is checked before any terminal table is touched. Returning here
                // still runs the finally block, which disposes settings.
                if(settings.IsMaintenance) return result;

                controller = new TerminalController(session);
                // For an unknown terminal ID, getSync is never called and result stays NONE.
                if (controller.IsRegistered(terminalID))
                {
                    result = controller.getSync(terminalID);

                }

                controller.Dispose();


            }
            catch (Exception e)
            {
                // The log line carries the terminal ID and the full exception text, while the
                // caller only sees NONE.
                Log.Error(string.Format("synchronize  for Terminnal: {0} ERROR: {1}", terminalID, e.ToString()));
            }
            finally
            {
                if (settings != null) settings.Dispose();
                if (controller != null) controller.Dispose();

            }

            return result;

        }


        /// <summary>
        /// Builds the registration package for a terminal, always passing GETSYNCDB as the sync
        /// type. It returns the package bytes, or null after logging when construction throws.
        /// </summary>
        [WebMethod]
        public byte[] getSyncDB(string terminalID)
        {
            byte[] result = null;
            try
            {
                SyncDBController db_sync = new SyncDBController(nHibernateSession.Instance);
                result = db_sync.getRegistrationPackage(terminalID, syncType.GETSYNCDB);
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
            
            
            return result;

        }


        /// <summary>
        /// Chooses a package builder from lastsync. USERSYNC produces the SQL dump package.
        /// GETSYNCDB and DEPARTMENTSYNC produce the registration package tagged with that same
        /// type. GROUPSSYNC produces nothing, and any other value falls back to the same GETSYNCDB
        /// registration package that getSyncDB returns. For example, lastsync = USERADD reaches the
        /// default branch and yields the GETSYNCDB registration package.
        /// </summary>
        [WebMethod]
        public byte[] getUpdateSyncDB(string terminalID, syncType lastsync)
        {
            byte[] result = null;
            SyncDBController db_sync = null;
            try
            {
                db_sync = new SyncDBController(nHibernateSession.Instance);
                switch (lastsync)
                {
                    case syncType.GETSYNCDB:
                        result = db_sync.getRegistrationPackage(terminalID, lastsync);
                        break;
                    case syncType.USERSYNC:
                        // This is the only branch that uses getSQLDumpPackage; every other branch
                        // goes through getRegistrationPackage.
                        result = db_sync.getSQLDumpPackage(terminalID, lastsync);
                        break;
                    case syncType.DEPARTMENTSYNC:
                        result = db_sync.getRegistrationPackage(terminalID, lastsync);
                        break;
                    case syncType.GROUPSSYNC:
                        // GROUPSSYNC leaves result null, so the terminal receives null without any
                        // error being logged.
                        break;

                    default:
                        // The unmatched type is replaced by GETSYNCDB here rather than being
                        // forwarded to the builder.
                        result = db_sync.getRegistrationPackage(terminalID, syncType.GETSYNCDB);
                        break;

                }
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
            finally
            {
                db_sync.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Registers a terminal and returns a status string. The possible results are the
        /// configuration message when no settings map exists, "busy", the license-limit message,
        /// "error_config" on any exception, or the terminalGroup value on success. In order, the
        /// steps are: find the settings map, check that the master is not busy, bootstrap on the
        /// first terminal, check the license limit, add the terminal, add triggers for a "slave"
        /// group, then create the default door schedule.
        /// </summary>
        [WebMethod]
        public string registerDevice(Terminal terminal)
        {
            
            // SQL Server Compact refuses to run inside ASP.NET unless this AppDomain flag is set.
            // It is set before any SqlServerCe work that registration may trigger.
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);
            Log.Info("register device");
            // terminalGroup starts as "master". It is passed to controller.Add, compared with
            // "slave" further down, and returned on success. The incoming terminal's own
            // terminalGroup field is set separately from the settings map.
            String terminalGroup = "master";
            nHibernateSession session;
            TerminalController controller = null;
            int terminalGroupID = 0;

            TerminalSettingsMap setMap = null;

            try
            {

                // Registration works on its own session from getNewInstance rather than the shared
                // Instance; unregisterDevice does the same.
                session = nHibernateSession.getNewInstance(90);
                controller = new TerminalController(session);
                //get list of IP address
                ArrayList ipAddr = Utility.GetAllIPAddress();

                // The settings map is looked up using every IP address of this server. A null
                // result stops registration with a message before any row is written.
                setMap = controller.getTerminalSettingsMap(ipAddr);
                if (setMap == null) return "Access Server has not been configured correctly, please setup server first.";

                // The group and group ID come from the server's settings map, not from what the
                // terminal sent, so the configured group overrides any incoming value.
                terminal.terminalGroup = setMap.Terminal_Group;
                terminalGroupID = setMap.Terminal_GroupID;



                // When the master is busy, "busy" is returned before anything is counted or added,
                // so the terminal can retry with no partial state left behind.
                if (controller.IsMasterBusy()) return "busy";
                

                
                // The count is taken before the new terminal is added. Both the first-terminal
                // bootstrap and the license check use this pre-add value.
                int terminal_count = controller.getTerminalCount();
                
                // The access manager is bootstrapped only when no terminal is registered and the
                // user table is also empty. For example, 0 terminals with 5 existing users skips
                // InitAccessManager, while 0 terminals and 0 users runs it.
                if (terminal_count == 0)
                {
                    UserDAO userDAO = new UserDAO(session.SessionFactory);
                    IList<UserMap> userMapList = new List<UserMap>();

                    // The empty list created above is replaced right away by the result of
                    // RetrieveAll.
                    userMapList = userDAO.RetrieveAll();
                    userDAO.Dispose();

                    if (userMapList.Count < 1)
                    {
                        controller.InitAccessManager();
                    }
                }


                //check limit
                ActivationKeyObj keyObject = new ActivationKeyObj();
                // Fills keyObject with the licensed limits; only tCount, the terminal limit, is
                // used below.
                LicenseManager.GetLimitedTerminalAndUserCount(keyObject);

                int terminalCount = Convert.ToInt32(keyObject.tCount);
                

                // The limit applies only once at least one terminal exists, so the first terminal
                // is always added. For example, with tCount = 3, a pre-add count of 3 is rejected
                // and a count of 2 is accepted as the third terminal. With a count of 0, the
                // terminal is added whatever tCount holds.
                if (terminal_count >= 1)
                {
                    if (terminal_count >= terminalCount)
                    {
                        return "Number of terminals per server has been exceeded";
                    }
                    else
                    {
                        controller.Add(terminal, terminalGroup, setMap);
                    }
                }

                else
                {
                    controller.Add(terminal, terminalGroup, setMap);
                }


                // Default triggers are created for the terminal serial, with false as the second
                // argument, only when the local terminalGroup equals "slave".
                if (terminalGroup == "slave")
                {
                    TriggerController triggerController = new TriggerController(session);
                    triggerController.AddDefaultTriggers(terminal.terminalSN, false);

                    triggerController.Dispose();


                }

                //add default door schedule
                DoorScheduleController doorsch_controller = new DoorScheduleController(session);
                // Every registration that reaches this point gets a default door schedule keyed by
                // the terminal serial number.
                doorsch_controller.GenerateDefaultDoorSchedule(terminal.terminalSN);
                doorsch_controller.Dispose();



            }
            catch (Exception e)
            {
                Log.Error(e.ToString());

                // Any exception from the steps above ends here. Steps already completed, such as
                // Add, are not undone by this method, and the terminal is only told
                // "error_config".
                return "error_config";
            }
            finally
            {
                controller.Dispose();
               
            }		

            // The successful result is the group name held in the local terminalGroup.
            return terminalGroup;
        }


        /// <summary>
        /// Unregister terminal.
        /// </summary>
        [WebMethod]
        public string unregisterDevice(string terminalSN)
        {
            // Removes a registered terminal. It returns "success" or "error" depending on
            // controller.Delete. It returns "norecord" when the serial is not registered and also
            // after a logged exception, because the catch falls through to the final return.
            Log.Info("unregister device");

            nHibernateSession session;
            TerminalController controller = null;


            try
            {

                // Uses a separate session from getNewInstance, the same way registerDevice does.
                session = nHibernateSession.getNewInstance(90);
                controller = new TerminalController(session);

                
                if (controller.IsRegistered(terminalSN))
                {
                    if (controller.Delete(terminalSN))
                        return "success";
                    else
                        return "error";

                }
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
            finally
            {
                controller.Dispose();
            }			

            return "norecord";
        }

        /// <summary>
        /// Marks a terminal's registration as confirmed. It always returns "OK": a failure in
        /// confirmReg is only logged, so the terminal cannot tell success from failure.
        /// </summary>
        [WebMethod]
        public string confirmRegistration(string terminalID)
        {

            nHibernateSession session = nHibernateSession.Instance;
            TerminalController controller = new TerminalController(session);



            try
            {
                controller.confirmReg(terminalID);
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
            finally
            {
                controller.Dispose();
            }			

            return "OK";
        }


        /// <summary>
        /// Answers with the strings "yes" or "no" rather than a bool. "no" is returned both for an
        /// unregistered serial and after a logged exception.
        /// </summary>
        [WebMethod]
        public string isRegistered(string terminalSN)
        {
            
            string result = "no";
            nHibernateSession session = null;
            TerminalController controller = null;
            try
            {
                session = nHibernateSession.Instance;
                controller = new TerminalController(session);

                if (controller.IsRegistered(terminalSN))
                    result = "yes";

            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
            finally
            {
                controller.Dispose();
            }			

            return result;
        }

        /// <summary>
        /// Returns the anti-passback (APB) method as an int and fills ten out parameters from the
        /// TerminalSetting found for this server's IPs and the terminal ID. C# requires every out
        /// parameter to be assigned on every path that returns, which is why the found, not-found
        /// and catch branches each assign all ten. When nothing is found the values are defaults
        /// and the result is ApbMethod.DISABLE.
        /// </summary>
        [WebMethod]
        public int getGeneralSettings(string terminalID
            , out string apblevel
            , out string timezone
            , out bool sntpenable
            , out string sntpserver
            , out string magicstring
            , out int agentservertype
            , out string agentserverip
            , out int agentport
            , out int usercount
            , out string remarks)
        {
            Log.Info("getGeneralSettings for:" + terminalID);
            int result = 0;


            nHibernateSession session = nHibernateSession.Instance;
            TerminalController controller = new TerminalController(session);
            TerminalSetting ts = new TerminalSetting();

            // The lookup uses the same list of server IP addresses as registerDevice, plus the
            // terminal ID.
            ts = controller.getTerminalSettings(Utility.GetAllIPAddress(), terminalID);

            try
            {
                if (ts != null)
                {


                    string realagentip = ts.agentIP + ts.agentEndpoint;

                    Log.Info("tz : " + ts.timezone);
                    // apblevel is "Normal" on every path; the actual APB mode travels only in the
                    // int return value.
                    apblevel = "Normal";
                    timezone = ts.timezone;
                    sntpenable = ts.sntpEnable;
                    sntpserver = ts.sntpServer;
                    magicstring = ts.agentMagic;
                    // agentservertype is 1 when settings were found and 0 in both fallback
                    // branches, so a caller can tell real settings from defaults.
                    agentservertype = 1;
                    agentserverip = ts.agentIP;
                    agentport = ts.agentPort;
                    usercount = ts.userCount;
                    // Null remarks become an empty string, so the out value is never null on this
                    // path.
                    remarks = ts.remarks ?? "";
                    result = (int)ts.apbMethod;

                }
                else
                {
                    // Fallback values for a terminal whose settings could not be found; remarks
                    // "DEFAULT" marks them.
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
                    result = (int)ApbMethod.DISABLE;
                         
                }
            }
            catch (Exception e)
            {
                // Repeats the fallback assignments. The out parameters must be definitely assigned
                // before the method returns normally from the catch.
                Log.Error("getGeneralSettings Error:"+e.ToString());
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
                result = (int)ApbMethod.DISABLE;
            }
            finally
            {
                controller.Dispose();
            }			


            return result;
        }

       



        /// <summary>
        /// Returns the TerminalSetting stored for this server and terminal. When none is found it
        /// builds a localhost fallback whose remarks field is "Error". If the lookup itself throws,
        /// the method returns the blank TerminalSetting created before the try block.
        /// </summary>
        [WebMethod]
        public TerminalSetting getServerSettings(string terminalID)
        {
            Log.Info("getServerSettings"); 

            // The server's local address is read from the request only so it can be logged.
            string serverip = HttpContext.Current.Request.ServerVariables["LOCAL_ADDR"];

            Log.Info("ServerIP : " + serverip);

            nHibernateSession session = nHibernateSession.Instance;

            TerminalController controller = new TerminalController(session);
            // This blank instance is what the caller receives when getTerminalSettings throws,
            // because ts is then never reassigned.
            TerminalSetting ts = new TerminalSetting();

            try
            {
                ts = controller.getTerminalSettings(Utility.GetAllIPAddress(), terminalID);

                if (ts != null)
                {
                    Log.Info("tz : " + ts.timezone);

                }
                else
                {
                    ts = new TerminalSetting();
                    // The fallback points the agent at localhost on port 80 with this endpoint
                    // path, and APB is disabled. The "Error" remarks distinguish it from the
                    // "DEFAULT" remarks used by getGeneralSettings.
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
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
            finally
            {
                controller.Dispose();
            }	


            return ts;
        }

        /// <summary>
        /// Saves the terminal's submitted settings through the controller. It always returns "OK";
        /// a failed update is only logged.
        /// </summary>
        [WebMethod]
        public string updateTerminalSettings(Terminal terminal)
        {
            Log.Info("updateTerminalSettings"); 

            nHibernateSession session = nHibernateSession.Instance;
            TerminalController controller = new TerminalController(session);


            try
            {
                controller.Update(terminal);
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
            finally
            {
                controller.Dispose();
            }			

            return "OK";
        }

        /// <summary>
        /// Returns queued user records for a terminal and sync type. It reads the pending
        /// UserSyncMap entries and turns them into User objects. When there are no entries, or the
        /// conversion yields null, it clears the main sync entries for that type and terminal and
        /// returns null. On exception it also returns null.
        /// </summary>
        [WebMethod]
        public User[] getUsers(string terminalID, syncType lastsync)
        {
            DateTime ts = System.DateTime.Now.ToUniversalTime();
            Log.InfoFormat("getUsers - lastsync: {0} Terminal: {1}", lastsync.ToString(), terminalID);

            nHibernateSession session;
            UserController controller = null;
            User[] result = null;


            IList<UserSyncMap> list = null;

            try
            {
                session = nHibernateSession.Instance;
                controller = new UserController(session);


                // A null list would throw at Count and end in the catch, so the caller again
                // receives null.
                list = controller.GetUserSyncList(lastsync, terminalID);

                if (list.Count > 0)
                {

                    result = controller.GetUsers(terminalID, list);

                    if (result != null)
                    {
                        // Logs only the first returned user's ID as a sample of the batch.
                        Log.InfoFormat("Retrun user usr id:{0}, terminal:0 {1}", result[0].userID, terminalID);
                    }
                    else 
                    {
                        // Clears the main sync entries so the queue no longer holds entries that
                        // produced no users.
                        Log.Error("No user found for syncing! for terminal:" + terminalID);

                        //clean up sync queue
                        controller.RemoveMainUserSync(lastsync, terminalID);
                    }
                }
                else
                {
                    // This branch covers an empty queue: it also clears the main sync entries and
                    // returns null.
                    Log.Error("No user found for syncing! for terminal:" + terminalID);
                    result = null;

                    //clean up sync queue
                    controller.RemoveMainUserSync(lastsync, terminalID);
                }

            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
                Log.Info(e.ToString());
            }
            finally
            {
                controller.Dispose();
            }			

            return result;


        }

        

        /// <summary>
        /// Receives users from a terminal and applies them according to lastsync. Under maintenance
        /// it throws a client SoapException whose actor is the request URL. Otherwise it returns
        /// "OK", including after a logged exception and for any sync type not listed in the switch.
        /// </summary>
        [WebMethod]
        public string sendUsers(string terminalID, syncType lastsync, User[] users)
        {
            nHibernateSession session = nHibernateSession.Instance;
            AppSettings settings = new AppSettings(session);

            if (settings.IsMaintenance == false)
            {

                UserController controller = new UserController(session);
                TerminalController tcontroller = null;



                string terminalWinTzInfo;
                int i;
                try
                {
                    switch (lastsync)
                    {
                        case syncType.REGISTRATION:
                            Log.Info("sendUsers REGISTRATION, for Terminal:" + terminalID);

                            // REGISTRATION marks the terminal "busy" before merging and "online"
                            // afterwards. The catch block also resets it to "online", so a failed
                            // merge does not leave the terminal marked busy.
                            tcontroller = new TerminalController(session);
                            
                            tcontroller.UpdateStatus(terminalID, "busy");
                            // The terminal's Windows time zone info is looked up once and passed
                            // to every MergeUser call.
                            terminalWinTzInfo = tcontroller.getTerminalWinTimezoneInfo(terminalID);

                            // Users are merged one at a time. An exception on user i leaves users
                            // 0 to i-1 already merged and skips the rest of the batch.
                            for (i = 0; i < users.Length; i++)
                            {
                                controller.MergeUser(users[i], terminalID, terminalWinTzInfo);
                            }

                            UserDAO userDAO = new UserDAO(session);

                            // With IsAutoSync on, merged users are queued as additions for
                            // terminals in general. With it off, only
                            // SyncMergeUser_ADD_ToDeptTerminals is called for the sending
                            // terminal.
                            if (settings.IsAutoSync == true)
                                userDAO.SyncMergeUser_ADD_ToTerminals();
                            else
                                userDAO.SyncMergeUser_ADD_ToDeptTerminals(terminalID);


                            tcontroller.UpdateStatus(terminalID, "online");
                            tcontroller.Dispose();

                            break;

                        // USERADD and USERUPDATE make the same call; AddOrUpdateUsers decides per
                        // user, and the auto-sync flag is passed along.
                        case syncType.USERADD:
                            controller.AddOrUpdateUsers(users, terminalID, settings.IsAutoSync);
                            break;

                        case syncType.USERUPDATE:
                            controller.AddOrUpdateUsers(users, terminalID, settings.IsAutoSync);
                            break;

                        // Deletions are forwarded together with the auto-sync flag, which controls
                        // how the change spreads.
                        case syncType.USERDELETE:
                            controller.DeleteUsers(users, terminalID, settings.IsAutoSync);
                            break;

                        case syncType.SENDUSERS:
                            // SENDUSERS only writes a log line; nothing is stored.
                            Log.Info("sendUsers SENDUSERS User Sync check");
                            
                            break;
                    }
                    
                }
                catch (Exception e)
                {
                    Log.Error("Web service sendUsers ERROR:" + e.ToString());
                    // tcontroller is non-null only if the REGISTRATION branch created it, so this
                    // status reset applies only to that branch.
                    if (tcontroller != null)
                    {
                        tcontroller.UpdateStatus(terminalID, "online");
                    }
                }
                finally
                {
                    controller.Dispose();
                    if (tcontroller != null) tcontroller.Dispose();
                    settings.Dispose();
                }

                return "OK";
            }
            else
            {
                settings.Dispose();
                Log.Error("Terminanl calling senduser while Database is under maintance");
                // The terminal receives a SOAP client fault rather than "OK", so under maintenance
                // the sent users are neither stored nor acknowledged.
                throw new SoapException("Access Manager under maintenance...", SoapException.ClientFaultCode, Context.Request.Url.AbsoluteUri);
            }
        }




        /// <summary>
        /// Issues a new UID for a user ID that does not exist yet. It returns -2 when the user
        /// already exists and also when an exception occurs, since result keeps its initial value.
        /// </summary>
        [WebMethod]
        public long getID(string terminalID, string userid)
        {
            Log.InfoFormat("getID for userid:{0} and terminal:{1}", userid, terminalID);

            // -2 is the "no new ID" sentinel shared by the exists branch and the failure path.
            long result = -2;
            nHibernateSession session;
            UserController controller = null;

            try
            {
                bool isexist = false;

                session = nHibernateSession.Instance;
                controller = new UserController(session);

                isexist = controller.IsUserExists(userid);


                if (!isexist)
                {
                    result = controller.getNewUID();
                }
                else
                {
                    result = -2;
                }
            }
            catch (Exception e)
            {
                Log.Error(string.Format("getID fail for terminal{0} ERROR: {1}", terminalID, e.ToString()));
            }
            finally
            {
                controller.Dispose();
            }			

            return result;
        }

        /// <summary>
        /// Returns one pending deletion per call. It takes the first queued USERDELETE entry,
        /// removes only that entry and returns its UserID. An empty string means the queue was
        /// empty or null (the main sync entries are then cleared) or an exception occurred. For
        /// example, three queued deletes give three user IDs over three calls, and the fourth call
        /// returns "".
        /// </summary>
        [WebMethod]
        public string getDeleteUser(string terminalID)
        {
            Log.Info("getDeleteUser for" + terminalID); 

            nHibernateSession session = nHibernateSession.Instance;
            UserController controller = new UserController(session);

            string result = "";
            IList<UserSyncMap> list = null;
            IList<UserSyncMap> CopiedUsers = new List<UserSyncMap>();
            syncType synctype = syncType.USERDELETE;

            try
            {

                list = controller.GetUserSyncList(synctype, terminalID);

                if (list != null)
                {
                    if (list.Count >= 1)
                    {
                        // The single entry is wrapped in a list because RemoveUserSync takes a
                        // list, which ensures only this one entry is dequeued.
                        CopiedUsers.Add(list[0]);
                        result = list[0].UserID;
                        Log.Info("getDeleteUser, delete userID:" + result);
                        controller.RemoveUserSync(CopiedUsers);
                    }
                    else
                    {
                        Log.Error("No user found for syncing(delete)! Will clean up sync queues");

                        //clean up sync queue
                        controller.RemoveMainUserSync(synctype, terminalID);
                    }
                }
                else 
                {
                    Log.Error("No user found for syncing(delete)! will clean up sync queues");
                    //clean up sync queue
                    controller.RemoveMainUserSync(synctype, terminalID);
                }



            }
            catch (Exception e)
            {
                Log.Error("getDeleteUser(string terminalID)" + e.ToString());
                result = "";

            }
            finally
            {
                controller.Dispose();
            }			

            return result;
        }

        /// <summary>
        /// Hands the terminal's last record ID to the merge logic and then syncs the merge package
        /// to terminals. It throws under maintenance, and, unlike most methods here, it rethrows
        /// failures.
        /// </summary>
        [WebMethod]
        public string sendLastRID(string terminalID, long lastid)
        {
            Log.Info("sendLastRID");

            nHibernateSession session = nHibernateSession.Instance;
            AppSettings settings = new AppSettings(session);

            if (settings.IsMaintenance == false)
            {
                TerminalController controller = new TerminalController(session);

                try
                {
                    // lastid arrives as a long and is cast to int; in the default unchecked
                    // context, values above int.MaxValue wrap. InitRIDMerging must run before
                    // SyncMergePackagetoTerminal, which sends the merged result.
                    controller.InitRIDMerging((int)lastid);
                    controller.SyncMergePackagetoTerminal();
                }
                catch (Exception e)
                {
                    Log.Info(e.Message.ToString());
                    // After logging only the message, the exception is rethrown, so the terminal
                    // sees a SOAP fault instead of "OK".
                    throw e;
                }
                finally
                {
                    
                    controller.Dispose();
                }

                settings.Dispose();

            }
            else
            {
                settings.Dispose();

                throw new SoapException("Access Manager under maintenance...", SoapException.ClientFaultCode, Context.Request.Url.AbsoluteUri);

            }

            return "OK";

        }


        /// <summary>
        /// Returns the departments queued for this terminal and sync type, or null after a logged
        /// exception.
        /// </summary>
        [WebMethod]
        public Department[] getDepartments(string terminalID, syncType lastsync)
        {
            nHibernateSession session;
            DepartmentController controller = null;
            Department[] result = null;

            try
            {
                session = nHibernateSession.Instance;
                controller = new DepartmentController(session);


                Log.InfoFormat("getDepartment synctype:{0} Terminal:{1}", lastsync.ToString(), terminalID);
                result = controller.GetDepartment(terminalID, lastsync);
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
            finally
            {
                controller.Dispose();
            }			

            return result;

        }



        /// <summary>
        /// Stores departments sent by a terminal. DEPARTMENTADD adds each department and then
        /// refreshes the department UID once. SENDDEPARTMENTS and any other type store nothing.
        /// "OK" is returned whenever maintenance is off, even after a logged exception.
        /// </summary>
        [WebMethod]
        public string sendDepartments(string terminalID, syncType lastsync, Department[] departments)
        {
            nHibernateSession session = nHibernateSession.Instance;
            AppSettings settings = new AppSettings(session);

            if (settings.IsMaintenance == false)
            {

                DepartmentController controller = new DepartmentController(session);

                try
                {
                    switch (lastsync)
                    {
                        case syncType.DEPARTMENTADD:
                            Log.Info("SendDepartments, DEPARTMENTADD");
                            foreach (Department d in departments)
                            {
                                // Departments are added in array order; a throw partway through
                                // skips the remaining ones and UpdateDepartmentUID.
                                Log.Info("Adding department:" + d.departmentID);
                                controller.AddDepartment(d);
                            }

                            // The UID update runs once after the whole batch, not once per
                            // department.
                            controller.UpdateDepartmentUID();
                            break;
                        case syncType.SENDDEPARTMENTS:
                            Log.Info("SendDepartments, SENDDEPARTMENTS");
                            break;

                    }
                }
                catch (Exception e)
                {
                    Log.Error(e.ToString());
                }
                finally
                {
                    controller.Dispose();
                }		

                settings.Dispose();

                return "OK";

            }
            else
            {
                settings.Dispose();

                throw new SoapException("Access Manager under maintenance...", SoapException.ClientFaultCode, Context.Request.Url.AbsoluteUri);

            }
        }


        /// <summary>
        /// Returns the ID of a department deletion pending for the terminal, as provided by the
        /// controller. It returns -1 when the call throws.
        /// </summary>
        [WebMethod]
        public Int64 getDeleteDepartment(string terminalID)
        {
            Log.Info("getDeleteDepartment, terminal:" + terminalID);
            

            nHibernateSession session;
            DepartmentController controller = null;

            Int64 result = -1;

            try
            {
                session = nHibernateSession.Instance;
                controller = new DepartmentController(session);

                
                result = controller.GetDeletedDeparmentSync(terminalID);
                Log.Info("getDeleteDepartment, deptID:" + result);

            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
                
            }
            finally
            {
                controller.Dispose();
            }			

            return result;
        }



        /// <summary>
        /// Returns the groups queued for this terminal and sync type, or null after a logged
        /// exception.
        /// </summary>
        [WebMethod]
        public Group[] getGroups(string terminalID, syncType lastsync)
        {
            Log.InfoFormat("getGroups, syncType: {0} terminal: {1}", lastsync.ToString(), terminalID);

            nHibernateSession session;
            GroupsController controller = null;
            Group[] result = null;

            try
            {
                session = nHibernateSession.Instance;
                controller = new GroupsController(session);


                result = controller.GetGroups(terminalID, lastsync);

            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
            finally
            {
                controller.Dispose();
            }			

            return result;

        }

        /// <summary>
        /// Mirrors sendDepartments for groups. GROUPSADD adds every group and then calls UpdateUID
        /// once; SENDGROUPS only logs. "OK" is returned whenever maintenance is off, errors
        /// included.
        /// </summary>
        [WebMethod]
        public string sendGroups(string terminalID, syncType lastsync, Group[] groups)
        {
            nHibernateSession session = nHibernateSession.Instance;
            AppSettings settings = new AppSettings(session);

            if (settings.IsMaintenance == false)
            {

                GroupsController controller = new GroupsController(session);

                try
                {
                    switch (lastsync)
                    {
                        case syncType.GROUPSADD:
                            Log.Info("sendGroups,GROUPSADD for terminal" + terminalID);
                            foreach (Group g in groups)
                            {
                                Log.Info("Add group:" + g.groupID);
                                controller.AddGroups(g);
                            }


                            // Runs after every group in the batch has been added.
                            controller.UpdateUID();
                            break;
                        case syncType.SENDGROUPS:
                            Log.Info("sendGroups,SENDGROUPS for terminal" + terminalID);

                            break;

                    }
                }
                catch (Exception e)
                {
                    Log.Error(e.ToString());
                }
                finally
                {
                    controller.Dispose();
                }			

                settings.Dispose();

                return "OK";
            }
            else
            {
                settings.Dispose();

                throw new SoapException("Access Manager under maintenance...", SoapException.ClientFaultCode, Context.Request.Url.AbsoluteUri);

            }
        }

        /// <summary>
        /// Returns the ID of a group deletion pending for the terminal. It returns -1 when the
        /// controller call throws.
        /// </summary>
        [WebMethod]
        public Int64 getDeleteGroup(string terminalID)
        {
            Log.Info("getDeleteGroup for terminal:" + terminalID);


            nHibernateSession session;
            GroupsController controller = null;

            long result = -1;
            

            try
            {


                session = nHibernateSession.Instance;
                controller = new GroupsController(session);

                result = controller.GetDeletedGroupSync(terminalID);

                Log.InfoFormat("getDeleteGroup for terminal:{0}  groupID:{1}", terminalID, result);

            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
            finally
            {
                controller.Dispose();
            }			

            return result;
        }

        [WebMethod]
        public int getDeleteGroupRights(string terminalID, out int accessid)
        {
            throw new NotImplementedException();
        }


        
        /// <summary>
        /// The lastsync argument is not used; the controller is always asked for TRIGGERSUPDATE.
        /// Returns null after a logged exception.
        /// </summary>
        [WebMethod]
        public Trigger[] getTriggers(string terminalID, syncType lastsync)
        {
            Log.Info("gettriggers");


            nHibernateSession session = nHibernateSession.Instance;
            TriggerController controller = new TriggerController(session);
            Trigger[] result = null;

            try
            {

                result = controller.getTriggers(terminalID, syncType.TRIGGERSUPDATE);

            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
            finally
            {
                controller.Dispose();
            }			

            return result;

        }

        /// <summary>
        /// Applies triggers or clears trigger sync state, depending on lastsync. TRIGGERSSYNC and
        /// TRIGGERSADD store the triggers, SENDTRIGGERS does nothing, INITTRIGGERS unsyncs the
        /// SENDTRIGGERS state, and any other type unsyncs that type itself. "OK" is returned
        /// whenever maintenance is off.
        /// </summary>
        [WebMethod]
        public string sendTriggers(string terminalID, syncType lastsync, Trigger[] triggers)
        {
            Log.Info("sendtriggers");

            nHibernateSession session = nHibernateSession.Instance;
            AppSettings settings = new AppSettings(session);

            if (settings.IsMaintenance == false)
            {
                TriggerController controller = new TriggerController(session);

                // One UTC timestamp is taken before the switch and passed to whichever UnSync call
                // runs.
                DateTime ts = System.DateTime.Now.ToUniversalTime();
                TerminalDAO Dao = new TerminalDAO(session);

                try
                {

                    switch (lastsync)
                    {
                        case syncType.TRIGGERSSYNC:
                            controller.UpdateTriggers(triggers, terminalID);
                            break;

                        case syncType.TRIGGERSADD:
                            controller.UpdateTriggers(triggers, terminalID);
                            break;

                        case syncType.SENDTRIGGERS:
                            break;

                        case syncType.INITTRIGGERS:
                            // INITTRIGGERS maps onto the SENDTRIGGERS entry for UnSync rather than
                            // its own type.
                            Dao.UnSync(terminalID, AccessManagerCore.SyncType.SENDTRIGGERS, ts);
                            break;

                        default:
                            // For types not listed above, the sync state recorded for that type
                            // itself is cleared for this terminal.
                            Dao.UnSync(terminalID, lastsync, ts);
                            break;

                    }
                }
                catch (Exception e)
                {
                    Log.Error(e.ToString());
                }
                finally
                {
                    controller.Dispose();
                    Dao.Dispose();
                }		

                settings.Dispose();

                return "OK";
            }
            else
            {
                settings.Dispose();

                throw new SoapException("Access Manager under maintenance...", SoapException.ClientFaultCode, Context.Request.Url.AbsoluteUri);

            }


        }

        /// <summary>
        /// Returns the holidays queued for this terminal and sync type, or null after a logged
        /// exception.
        /// </summary>
        [WebMethod]
        public Holiday[] getHolidaySchedule(string terminalID, syncType lastsync)
        {
            Log.Info("getHoliday");


            nHibernateSession session = nHibernateSession.Instance;
            HolidayController controller = new HolidayController(session);
            Holiday[] result = null;

            try
            {
                result = controller.GetHoliday(terminalID, lastsync);
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
            finally
            {
                controller.Dispose();
            }			

            return result;

        }

        
        /// <summary>
        /// Stores each holiday for the terminal and returns "OK". There is no try block here, so an
        /// exception from AddHoliday reaches the caller as a SOAP fault rather than being logged.
        /// </summary>
        [WebMethod]
        public string sendHolidaySchedule(string terminalID, syncType lastsync, Holiday[] holidays)
        {
            Log.Info("sendHoliday");

            nHibernateSession session = nHibernateSession.Instance;
            AppSettings settings = new AppSettings(session);

            if (settings.IsMaintenance == false)
            {
                HolidayController controller = new HolidayController(session);
                foreach (Holiday h in holidays)
                {
                    controller.AddHoliday(h, terminalID);
                }

                controller.Dispose();

                settings.Dispose();

                return "OK";
            }
            else
            {
                settings.Dispose();

                throw new SoapException("Access Manager under maintenance...", SoapException.ClientFaultCode, Context.Request.Url.AbsoluteUri);

            }
        }

        /// <summary>
        /// Returns the ID of a holiday deletion pending for the terminal, or -1 when the controller
        /// call throws.
        /// </summary>
        [WebMethod]
        public Int64 getDeleteHoliday(string terminalID)
        {
            Log.Info("getDeleteHoliday");


            nHibernateSession session = nHibernateSession.Instance;
            HolidayController controller = new HolidayController(session);

            long result = -1;

            try
            {
                result = controller.GetDeletedHolidaySync(terminalID);
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
            finally
            {
                controller.Dispose();
            }			

            return result;
        }


        /// <summary>
        /// Returns the bell schedules queued for this terminal and sync type, or null after a
        /// logged exception.
        /// </summary>
        [WebMethod]
        public BellSchedule[] getBellSchedule(string terminalID, syncType lastsync)
        {
            Log.Info("getBellSchedule");


            nHibernateSession session = nHibernateSession.Instance;
            BellScheduleController controller = new BellScheduleController(session);
            BellSchedule[] result = null;

            try
            {
                result = controller.GetBellSchedule(terminalID, lastsync);
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
            finally
            {
                controller.Dispose();
            }			

            return result;

        }


        /// <summary>
        /// Stores each bell schedule for the terminal. Like sendHolidaySchedule it has no try
        /// block, so a failing AddBellSchedule surfaces as a SOAP fault.
        /// </summary>
        [WebMethod]
        public string sendBellSchedule(string terminalID, syncType lastsync, BellSchedule[] bellschedule)
        {
            Log.Info("sendBellSchedule");

            nHibernateSession session = nHibernateSession.Instance;
            AppSettings settings = new AppSettings(session);

            if (settings.IsMaintenance == false)
            {
                BellScheduleController controller = new BellScheduleController(session);
                foreach (BellSchedule b in bellschedule)
                {
                    controller.AddBellSchedule(b, terminalID);
                }

                controller.Dispose();
                settings.Dispose();


                return "OK";
            }
            else
            {
                settings.Dispose();

                throw new SoapException("Access Manager under maintenance...", SoapException.ClientFaultCode, Context.Request.Url.AbsoluteUri);

            }
        }

        /// <summary>
        /// Returns the ID of a bell schedule deletion pending for the terminal, or -1 when the
        /// controller call throws.
        /// </summary>
        [WebMethod]
        public Int64 getDeleteBellSchedule(string terminalID)
        {
            Log.Info("getDeleteBellSchedule");


            nHibernateSession session = nHibernateSession.Instance;
            BellScheduleController controller = new BellScheduleController(session);

            long result = -1;

            try
            {
                result = controller.GetDeletedBellScheduleSync(terminalID);
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
            finally
            {
                controller.Dispose();
            }			

            return result;
        }


        /// <summary>
        /// Returns the door-open schedules queued for this terminal and sync type, or null after a
        /// logged exception.
        /// </summary>
        [WebMethod]
        public DoorSchedule[] getDoorOpenSchedule(string terminalID, syncType lastsync)
        {
            Log.Info("getDoorOpenSchedule");


            nHibernateSession session = nHibernateSession.Instance;
            DoorScheduleController controller = new DoorScheduleController(session);
            DoorSchedule[] result = null;

            try
            {
                result = controller.getDoorSchedule(terminalID, lastsync);
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
            finally
            {
                controller.Dispose();
            }			

            return result;

        }


        /// <summary>
        /// Updates each door schedule for the terminal. On success it returns an empty string
        /// rather than the "OK" used by the other send methods. Errors are not caught here.
        /// </summary>
        [WebMethod]
        public string sendDoorOpenSchedule(string terminalID, syncType lastsync, DoorSchedule[] dooropenschedule)
        {
            Log.Info("sendDoorOpenSchedule");

            nHibernateSession session = nHibernateSession.Instance;
            AppSettings settings = new AppSettings(session);

            if (settings.IsMaintenance == false)
            {
                DoorScheduleController controller = new DoorScheduleController(session);
                foreach (DoorSchedule ds in dooropenschedule)
                {
                    controller.UpdateDoorSchedule(ds, terminalID);
                }

                controller.Dispose();

                settings.Dispose();

                return "";
            }
            else
            {
                settings.Dispose();

                throw new SoapException("Access Manager under maintenance...", SoapException.ClientFaultCode, Context.Request.Url.AbsoluteUri);

            }
        }

        [WebMethod]
        public string sendBackup(string terminalID, byte[] dbData)
        {
            return "";
        }

        [WebMethod]
        public byte[] getBackup(string terminalID)
        {
            byte[] databytes = new byte[1000];

            return databytes;

        }

        [WebMethod]
        public string[] deleteFP(string terminalID)
        {
            string[] userids = new string[10];

            return userids;
        }


        [WebMethod]
        public string getTerminalGroup(string terminalID)
        {
            return "";
        }

        /// <summary>
        /// Logs the call and always returns "OK" without touching the database or any session.
        /// </summary>
        [WebMethod]
        public string nop(string terminalID)
        {
            Log.Info("nop");
            return "OK";
        }


        [WebMethod]
        public int getSyncCount(string terminalID, syncType synctype)
        {
            return 0;
        }

        [WebMethod]
        public User[] getUserSync(string terminalID, int nOffset, int nLimit)
        {
            return null;

        }

        [WebMethod]
        public int getLastEntryOfUser(string terminalID, string userid, out DateTime timestamps)
        {
            timestamps = DateTime.Now;

            return 0;

        }

        [WebMethod]
        public string updateLastEvent(LogEvent eventlog)
        {
            return "";
        }


        [WebMethod]
        public string sendUsersID(string terminalID, syncType lastsync, UserIDInfo[] users)
        {
            Log.Info("sendUsersID");
            return "ok";
        }




        public UserMsgInfo[] getUserMsgs(string terminalID, syncType lastsync)
        {

            throw new NotImplementedException();
        }

        /// <summary>
        /// Works like synchronize but returns a SyncInfo object from getSync2 and does not check
        /// registration first. On maintenance or failure the caller gets a SyncInfo whose
        /// SyncTypeID is NONE.
        /// </summary>
        public SyncInfo synchronize2(string terminalID)
        {
            // This default object is what every early return and the exception path hand back.
            SyncInfo result = new SyncInfo();
            result.SyncTypeID = syncType.NONE;
            
            nHibernateSession session = null;
            AppSettings settings = null;
            TerminalController controller = null;
            try
            {

                session = nHibernateSession.Instance;
                settings = new AppSettings(session);
                if (settings.IsMaintenance) return result;

                controller = new TerminalController(session);

                result = controller.getSync2(terminalID);

                controller.Dispose();


            }
            catch (Exception e)
            {
                Log.Error(string.Format("synchronize  for Terminnal: {0} ERROR: {1}", terminalID, e.ToString()));
            }
            finally
            {
                if (settings != null) settings.Dispose();
                if (controller != null) controller.Dispose();
            }

            return result;
        }

        public User[] getUsers2(string terminalID, SyncInfo syncInfo)
        {
            

            throw new NotImplementedException();
        }

        public Department[] getDepartments2(string terminalID, SyncInfo syncInfo)
        {
            

            throw new NotImplementedException();
        }

        public Group[] getGroups2(string terminalID, SyncInfo syncInfo)
        {
            

            throw new NotImplementedException();
        }

        

        public Trigger[] getTriggers2(string terminalID, SyncInfo syncInfo)
        {
            

            throw new NotImplementedException();
        }

        public Holiday[] getHolidaySchedule2(string terminalID, SyncInfo syncInfo)
        {
            

            throw new NotImplementedException();
        }

        public BellSchedule[] getBellSchedule2(string terminalID, SyncInfo syncInfo)
        {
            

            throw new NotImplementedException();
        }

        public DoorSchedule[] getDoorOpenSchedule2(string terminalID, SyncInfo syncInfo)
        {
            

            throw new NotImplementedException();
        }

        public JobCodeSetting[] getJobCodeSettings(string terminalID, SyncInfo syncInfo)
        {
            

            throw new NotImplementedException();
        }

        public JobCode[] getJobCode(string terminalID, SyncInfo syncInfo)
        {
            

            throw new NotImplementedException();
        }


        public LogoPatch getFirmwareLogoPatch(string terminalID, SyncInfo syncInfo)
        {
            

            throw new NotImplementedException();
        }


        /// <summary>
        /// Passes an anti-passback entry to ABPLogsController.processABPEntry and returns its
        /// response. It returns null after a logged exception, with the log line naming the
        /// terminal serial from the entry.
        /// </summary>
        public ApbEventResponse ApbAuthenticate(ApbEventLog apbLog)
        {
            ApbEventResponse result = null;

            ABPLogsController controller = null;

            try
            {
                controller = new ABPLogsController(nHibernateSession.Instance);

                result = controller.processABPEntry(apbLog);
            }
            catch (Exception e)
            {
                Log.Error(string.Format("ApbAuthenticate  for Terminnal: {0} ERROR: {1}", apbLog.terminalSN, e.ToString()));
            }
            finally
            {

            }


            return result;
        }

       
    }
}
