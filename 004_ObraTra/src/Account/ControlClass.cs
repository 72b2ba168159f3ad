/*
 * Serves as a static data-access hub for a web control panel. It keeps the signed-in login in the
 * ASP.NET session and reads and writes accounts, permissions, time zones, database setup rows and
 * per-user report settings in a local SQL Server Compact file. It also turns stored setup rows
 * into SQL Server, Oracle or MySQL connection strings, which it uses to test connectivity and to
 * create or refresh report views. Most methods catch their own exceptions, write the message into
 * the AccessError they are given and log it, so callers must check that object rather than expect
 * a throw. The usual chain is GetDatabaseSetupByApplicationID, then connection-string building,
 * then existence checks, then view DDL. The static _databaseType is shared state:
 * UpdateReportViews writes it and IsConnected reads it as its starting value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using System.Net.Sockets;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using Oracle.DataAccess;
using System.Collections;
using AccessManagerCore;
using MySql.Data.MySqlClient;
using System.Data.Common;


namespace ObraTra.Account
{
    /// <summary>
    /// Holds static paths, session-backed login state and static database helpers; GetDepartments
    /// is the one member that needs an instance. Each SQL Server Compact method opens and closes
    /// its own connection, so no connection or transaction spans two calls.
    /// </summary>
    public class ControlClass
    {

        /// <summary>
        /// Root folder under the machine-wide application data directory (CommonApplicationData),
        /// so every user and the web worker process resolve the same path. The config database and
        /// the working app settings file are built from it.
        /// </summary>
        public static string commonFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\Belsanix\AccessManager";
        /// <summary>
        /// Path of the SQL Server Compact config database that GetConfigConnectionString points at.
        /// No extension is appended here, so the file on disk must be named exactly like this for
        /// the connection to open.
        /// </summary>
        public static string controlDatabaseFile = commonFolder + @"\AccessManager_Config";
        /// <summary>
        /// Same file name as controlDatabaseFile, but under the application's own data folder
        /// instead of the machine-wide common folder.
        /// </summary>
        public static string sourceControlDatabaseFile = AppDomain.CurrentDomain.BaseDirectory + @"\data\AccessManager_Config";
        // The login of the current session; outside a request, one value for the process.
        private static string _currentLoginName = "";
        /// <summary>
        /// Reads and writes the login under the session key "currentLoginName" whenever a request
        /// with session state is running. SaveRptSetting and split use this value to pick the
        /// access_account row whose report settings they touch, so an empty value makes them match
        /// no row.
        /// </summary>
        public static string currentLoginName
        {
            // Inside a request the static fallback is ignored. A session that never stored the key
            // yields an empty string even if the static field holds a name.
            get { return SessionValue("currentLoginName", _currentLoginName); }
            // The static field is written only when SetSessionValue reports that no session was
            // available. A request-time write never leaks into the process-wide value.
            set { if (!SetSessionValue("currentLoginName", value)) _currentLoginName = value; }
        }
        private static string _currentLoginPassword = "";
        /// <summary>
        /// Same session-first pattern as currentLoginName, under its own key
        /// "currentLoginPassword", with a separate static fallback for code running outside a
        /// request.
        /// </summary>
        public static string currentLoginPassword
        {
            get { return SessionValue("currentLoginPassword", _currentLoginPassword); }
            set { if (!SetSessionValue("currentLoginPassword", value)) _currentLoginPassword = value; }
        }

        /// <summary>
        /// Returns pOutsideRequest only when there is no HttpContext or the context has no session,
        /// for example on a background thread or in a handler without session state. Otherwise it
        /// returns the session entry, with a missing entry mapped to an empty string. The direct
        /// cast means a non-string object stored under the key throws InvalidCastException.
        /// </summary>
        private static string SessionValue(string pKey, string pOutsideRequest)
        {
            HttpContext ctx = HttpContext.Current;
            if (ctx == null || ctx.Session == null)
                return pOutsideRequest;
            // The null-coalescing operator turns an absent key into an empty string, so callers
            // never get null from a live session.
            return (string)ctx.Session[pKey] ?? "";
        }

        /// <summary>
        /// Returns true after storing the value in the session, and false when no session exists.
        /// The property setters rely on that false to decide to use their static fallback field
        /// instead.
        /// </summary>
        private static bool SetSessionValue(string pKey, string pValue)
        {
            HttpContext ctx = HttpContext.Current;
            if (ctx == null || ctx.Session == null)
                return false;
            ctx.Session[pKey] = pValue;
            return true;
        }
        /// <summary>
        /// Path of the SQL Server install script, resolved against the web application's base
        /// directory rather than the common data folder.
        /// </summary>
        public static string SQLSERVER_DbInstallScript = AppDomain.CurrentDomain.BaseDirectory + @"\data\dbinstall_script.sql"; 
        public static string DbInstallReportingScriptFile = AppDomain.CurrentDomain.BaseDirectory + @"\data\dbinstall_reporting_script.sql";  
        /// <summary>
        /// The source copy of the app settings file sits in the application's data folder, while
        /// AppSettingsFile below points at the machine-wide common folder.
        /// </summary>
        public static string sourceAppSettingsFile = AppDomain.CurrentDomain.BaseDirectory + @"\data\app_settings.xml";
        public static string AppSettingsFile = commonFolder + @"\app_settings.xml";
        /// <summary>
        /// Starts as SQLSERVER. UpdateReportViews overwrites it with the report database type, and
        /// IsConnected passes it in as the initial value of its by-ref type argument.
        /// </summary>
        public static DATABASE_TYPE _databaseType = DATABASE_TYPE.SQLSERVER;
        public static string ORACLE_DBInstallScript = AppDomain.CurrentDomain.BaseDirectory + @"\data\OracleDB_script.sql";
        public static bool enableSMSsetting = false;
        public static bool enableEmailsetting = false;


 

        /// <summary>
        /// Every SQL Server Compact method in this class builds its connection from this string, so
        /// changing controlDatabaseFile redirects all account, permission, setup and report-setting
        /// access at once. Persist Security Info=False keeps credential values out of the
        /// connection's ConnectionString after it opens.
        /// </summary>
        public static string GetConfigConnectionString()
        {
            return "Data Source= " + controlDatabaseFile + "; Max Buffer Size=1024;Persist Security Info=False;";
        }


        public static string GetIPAddress()
        {

            String strHostName = Dns.GetHostName(); 
            string sIPAddress = "";

            // Get host IP Addresses 
            IPHostEntry IPHostEntry = Dns.GetHostEntry(strHostName);
      
            // Cycle list
            foreach (IPAddress Address in IPHostEntry.AddressList)
            {
                sIPAddress = Address.ToString();
                // The colon test is the IPv4 filter. Dotted IPv4 text never contains ':', and
                // every IPv6 form does.
                if (sIPAddress.IndexOf(":") == -1)
                {
                    break;
                }

            }
            
            return sIPAddress;
        }

        /// <summary>
        /// Uses the same colon filter as GetIPAddress but keeps every IPv4 address as a string, in
        /// DNS order, in an untyped ArrayList. A host with only IPv6 addresses yields an empty list
        /// rather than null.
        /// </summary>
        public static ArrayList GetAllIPAddress()
        {
            String strHostName = Dns.GetHostName(); 
            string sIPAddress = "";

            ArrayList lstIP = new ArrayList();

            // Get host IP Addresses 
            IPHostEntry IPHostEntry = Dns.GetHostEntry(strHostName);
      
            // Cycle list
            foreach (IPAddress Address in IPHostEntry.AddressList)
            {
                sIPAddress = Address.ToString();

                // Non-IPv4 addresses are skipped here, not added, so unlike GetIPAddress this
                // never falls back to an IPv6 address.
                if (sIPAddress.IndexOf(":") == -1)
                {
                    lstIP.Add(Address.ToString());
                }

            }
            
            return lstIP;
        }   

      
        /// <summary>
        /// Returns true when reading IsAutoSync fails, so the default is auto-sync on. pError is
        /// optional and may be null. Only the property read is inside the try, so an exception
        /// thrown by the AppSettings constructor reaches the caller instead of pError.
        /// </summary>
        public static bool GetAutoSync(AccessError pError)
        {
            bool bAutoSync = true;
            nHibernateSession nHiberSession = nHibernateSession.Instance;

            AppSettings setting = new AppSettings(nHiberSession);
            try
            {
                bAutoSync = setting.IsAutoSync;
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetAutoSync exception: " + ex.Message);
            }
            finally
            {
                // Disposes the settings object on both the success and the failure path. Without
                // it, the object obtained through the shared nHibernateSession singleton would
                // stay alive.
                setting.Dispose();
            }

            return bAutoSync;
        }

        /// <summary>
        /// Loads every row of access_timezone into a new DataSet. On failure the DataSet comes back
        /// with no tables, so a caller indexing Tables[0] must first check pError or Tables.Count.
        /// </summary>
        public static DataSet GetTimezone(AccessError pError)
        {
            DataSet ds = new DataSet();

            // SQL Server Compact refuses to open a connection inside ASP.NET unless this AppDomain
            // flag is set. Each SQL Server Compact method sets it again before opening, so it does
            // not matter which method runs first.
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {
                dbConnAccess.Open();

                string sqlGetTimezone = "select * from access_timezone";
                SqlCeCommand cmdGetTimezone = new SqlCeCommand(sqlGetTimezone, dbConnAccess);

                SqlCeDataAdapter dbAdapterGetTimezone = new SqlCeDataAdapter(cmdGetTimezone);
                dbAdapterGetTimezone.Fill(ds);

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "GetTimezone exception: " + ex.Message);

            }
            finally
            {
                // Close is called even when Open failed. Closing an unopened ADO.NET connection
                // does nothing, so the finally block needs no guard.
                dbConnAccess.Close();
            }

            return ds;
        }

        /// <summary>
        /// Looks up time-zone rows whose ZoneName equals the argument, through a typed
        /// NVarChar(200) parameter. It returns every matching row, an empty table when none match,
        /// or a DataSet with no tables after an error.
        /// </summary>
        public static DataSet GetWindowStandardZoneByZoneName(string pZoneName, AccessError pError)
        {
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            DataSet ds = new DataSet();

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {
                dbConnAccess.Open();

                string sqlGetTimezone = "select * from access_timezone where ZoneName = @ZoneName";
                SqlCeCommand cmdGetTimezone = new SqlCeCommand(sqlGetTimezone, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@ZoneName", System.Data.SqlDbType.NVarChar, 200);
                param.Value = pZoneName;
                cmdGetTimezone.Parameters.Add(param);

                SqlCeDataAdapter dbAdapterGetTimezone = new SqlCeDataAdapter(cmdGetTimezone);
                dbAdapterGetTimezone.Fill(ds);

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "GetWindowStandardZoneByZoneName exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return ds;
        }


        /// <summary>
        /// Fills pDBType and pConnectionString from the first access_database_setup row for the
        /// given application. pError must not be null, because its NoErrorStatus is read without a
        /// check. Failures leave both ref arguments unchanged and put the message in pError. An
        /// unrecognised type still sets pDBType but leaves pConnectionString unchanged.
        /// </summary>
        public static void GetDatabaseSetup(APPLICATON_DATABASE pApplication, ref DATABASE_TYPE pDBType, ref string pConnectionString, AccessError pError)
        {
            try
            {
                int iDBType = 0;
                string sDBServer = "";
                string sDBDatabase = "";
                string sDBUserName = "";
                string sDBPassword = "";

                DataSet dsDBSetting = ControlClass.GetDatabaseSetupByApplicationID(pApplication, pError);

                // GetDatabaseSetupByApplicationID reports failure only through pError, and a
                // failed fill leaves no Tables[0]. This early return prevents the IndexOutOfRange
                // that indexing below would raise.
                if (pError.NoErrorStatus == false)
                    return;

                // Zero rows means the application has no setup record. That is reported as an
                // error so callers do not build a connection string from empty values.
                if (dsDBSetting.Tables[0].Rows.Count <= 0)
                {
                    pError.SetErrorMessage("GetDatabaseSetup - No database setup record is found for report");
                    return;
                }

                // DatabaseType is stored as text and parsed here. An empty or non-numeric value
                // throws FormatException, which the outer catch records in pError. The enum cast
                // does not validate the number, so an out-of-range value reaches the default
                // branch.
                iDBType = int.Parse(dsDBSetting.Tables[0].Rows[0]["DatabaseType"].ToString());
                sDBServer = dsDBSetting.Tables[0].Rows[0]["DatabaseServer"].ToString();
                sDBDatabase = dsDBSetting.Tables[0].Rows[0]["DatabaseName"].ToString();
                sDBUserName = dsDBSetting.Tables[0].Rows[0]["DatabaseUser"].ToString();
                sDBPassword = dsDBSetting.Tables[0].Rows[0]["DatabasePassword"].ToString();


                pDBType = (DATABASE_TYPE)iDBType;


                switch (pDBType)
                {
                    case DATABASE_TYPE.SQLEXPRESS:
                        // SQLEXPRESS uses the Data Source / Initial Catalog / User ID keywords,
                        // and SQLSERVER below uses the server / database / uid / pwd synonyms.
                        // SqlClient treats both sets the same, and both set a 180-second connect
                        // timeout.
                        pConnectionString = "Data Source=" + sDBServer + ";Initial Catalog=" + sDBDatabase + "; User ID=" + sDBUserName + ";Password=" + sDBPassword + ";Connect Timeout=180";
                        break;
                    case DATABASE_TYPE.SQLSERVER:
                        pConnectionString = "server=" + sDBServer + ";database=" + sDBDatabase + ";uid=" + sDBUserName + ";pwd=" + sDBPassword + ";Connect Timeout=180";
                        break;
                    case DATABASE_TYPE.ORACLE:
                        string[] sServersinfo;
                        // DatabaseServer may carry a port after a colon. Example: "dbhost:1522"
                        // gives HOST=dbhost PORT=1522, while "dbhost" alone keeps the default
                        // 1521. The DatabaseName column becomes the Oracle SERVICE_NAME.
                        sServersinfo = sDBServer.Split(':');
                        string sDBport = "1521";
                        if (sServersinfo.Length > 1) sDBport = sServersinfo[1];

                        // Builds an inline TNS descriptor so no tnsnames.ora entry is needed. The
                        // credentials are appended after the closing parentheses as ordinary
                        // key/value pairs.
                        pConnectionString = String.Format("Data Source=(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST={0})(PORT={1}))",
                                        sServersinfo[0], sDBport);

                        pConnectionString = pConnectionString + String.Format("(CONNECT_DATA=(SERVICE_NAME={0})));",
                                         sDBDatabase);

                        pConnectionString = pConnectionString + String.Format("User Id={0};Password={1};",
                                        sDBUserName, sDBPassword);
                        break;
                    case DATABASE_TYPE.MYSQL:
                        // The MySQL string uses the same synonyms as SQLSERVER but sets no connect
                        // timeout, so the provider default applies.
                        pConnectionString = "server=" + sDBServer + ";database=" + sDBDatabase + ";uid=" + sDBUserName + ";pwd=" + sDBPassword + ";";
                        break;
                    default:

                        break;
                }


            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);
            }

        }

        /// <summary>
        /// Builds the connection string for the given application and tries to open it. Only
        /// SQLSERVER and ORACLE are actually probed. SQLEXPRESS, MYSQL and any other type return
        /// false even when setup succeeded. pError must not be null.
        /// </summary>
        public static bool IsConnected(APPLICATON_DATABASE pApplicationDatabase, AccessError pError)
        {
            bool bConnected = false;
            try
            {
                // The starting type comes from the shared _databaseType, but GetDatabaseSetup
                // overwrites it whenever a setup row is read, so the shared value matters only
                // when setup fails early.
                DATABASE_TYPE iDBType = _databaseType;
                string sDBConnectionString = "";

                GetDatabaseSetup(pApplicationDatabase, ref iDBType, ref sDBConnectionString, pError);

                // A setup failure returns false without probing. The reason stays in pError, which
                // lets callers tell "not configured" apart from "configured but unreachable".
                if (pError.NoErrorStatus == false)
                    return false;
                
              
                switch (iDBType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        bConnected = IsConnectedSQL(sDBConnectionString);
                        break;
                    case DATABASE_TYPE.ORACLE:
                        bConnected = IsConnectedOracle(sDBConnectionString);
                        break;
                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }


            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("IsConnected exception: " + ex.Message);
            }

            return bConnected;
        }

    
        /// <summary>
        /// Reads the access-manager and report setup rows, confirms that both databases exist, then
        /// runs the SP_CreateViews stored procedure in the report database, passing the access
        /// database name. The report row's type chooses the SQL Server or Oracle branch. A missing
        /// setup row or a database that does not exist is only logged or silently ends the method,
        /// so pError can stay clean in those cases.
        /// </summary>
        public static void CreateReportViews(AccessError pError)
        {
            try
            {
                DATABASE_TYPE iDBType = DATABASE_TYPE.SQLSERVER;
                string sDBConnectionString = "";

                int iReportDBType = 0;
                string sReportDBServer = "";
                string sReportDBDatabase = "";
                string sReportDBUserName = "";
                string sReportDBPassword = "";

                string sAccessDBServer = "";
                string sAccessDBDatabase = "";
                string sAccessDBUserName = "";
                string sAccessDBPassword = "";


                // The access-manager row is read first because its DatabaseName is what the report
                // views point at.
                DataSet dsDBAccessSetting = ControlClass.GetDatabaseSetupByApplicationID(APPLICATON_DATABASE.ACCESSMANAGER, pError);

                if (pError.NoErrorStatus == false)
                    return;

                // A missing row is logged at ERROR level and the method returns without touching
                // pError, so callers see success.
                if (dsDBAccessSetting.Tables[0].Rows.Count <= 0)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "CreateReportViews - No database setup record is found for access manager");
                    return;
                }

                sAccessDBDatabase = dsDBAccessSetting.Tables[0].Rows[0]["DatabaseName"].ToString();
                sAccessDBServer = dsDBAccessSetting.Tables[0].Rows[0]["DatabaseServer"].ToString();
                sAccessDBUserName = dsDBAccessSetting.Tables[0].Rows[0]["DatabaseUser"].ToString();
                sAccessDBPassword = dsDBAccessSetting.Tables[0].Rows[0]["DatabasePassword"].ToString();


                DataSet dsDBReportSetting = ControlClass.GetDatabaseSetupByApplicationID(APPLICATON_DATABASE.REPORT, pError);

                if (pError.NoErrorStatus == false)
                    return;

                if (dsDBReportSetting.Tables[0].Rows.Count <= 0)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "CreateReportViews - No database setup record is found for report");
                    return;
                }

                // Only the report row's DatabaseType decides the branch. The access row's type is
                // never read here.
                iReportDBType = int.Parse(dsDBReportSetting.Tables[0].Rows[0]["DatabaseType"].ToString());
                sReportDBServer = dsDBReportSetting.Tables[0].Rows[0]["DatabaseServer"].ToString();
                sReportDBDatabase = dsDBReportSetting.Tables[0].Rows[0]["DatabaseName"].ToString();
                sReportDBUserName = dsDBReportSetting.Tables[0].Rows[0]["DatabaseUser"].ToString();
                sReportDBPassword = dsDBReportSetting.Tables[0].Rows[0]["DatabasePassword"].ToString();


                iDBType = (DATABASE_TYPE)iReportDBType;

                bool bDBExist = false;
                // Each existence check gets a fresh AccessError, so a failure is logged under its
                // own label and never copied into pError, and one check's message cannot leak into
                // the next.
                AccessError Error2 = null;

                switch (iDBType)
                {

                    case DATABASE_TYPE.SQLSERVER:

                        Error2 = new AccessError();
                        // Checks the report database first, then the access database, and stops at
                        // the first that is missing. SQL Server views across databases need both
                        // to exist.
                        bDBExist = ControlClass.CheckSQLDatabaseExistence(sAccessDBServer, sReportDBDatabase, sReportDBUserName, sReportDBPassword, Error2);
                        if (Error2.NoErrorStatus == false)
                        {
                            AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "CreateReportViews - check report error: " + Error2.ErrorMessage);
                            return;
                        }
                        // A database that does not exist, with no error reported, ends the method
                        // quietly, so nothing is logged for this case.
                        if (bDBExist == false)
                            return;

                        Error2 = new AccessError();
                        bDBExist = ControlClass.CheckSQLDatabaseExistence(sAccessDBServer, sAccessDBDatabase, sAccessDBUserName, sAccessDBPassword, Error2);
                        if (Error2.NoErrorStatus == false)
                        {
                            AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "CreateReportViews - check access error: " + Error2.ErrorMessage);
                            return;
                        }
                        if (bDBExist == false)
                            return;

                        // The report connection string is built here without the 180-second
                        // timeout that GetDatabaseSetup adds, so the provider's default connect
                        // timeout applies.
                        sDBConnectionString = "server=" + sReportDBServer + ";database=" + sReportDBDatabase + ";uid=" + sReportDBUserName + ";pwd=" + sReportDBPassword + ";";
                        ControlClass.CreateReportViewsSQL(sDBConnectionString, sAccessDBDatabase, pError);

                        break;

                    case DATABASE_TYPE.ORACLE:


                        Error2 = new AccessError();
                        bDBExist = ControlClass.CheckOracleDatabaseExistence(sAccessDBServer, sReportDBDatabase, sReportDBUserName, sReportDBPassword, Error2);
                        if (Error2.NoErrorStatus == false)
                        {
                            AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "CreateReportViews - check report error: " + Error2.ErrorMessage);
                            return;
                        }
                        if (bDBExist == false)
                            return;

                        Error2 = new AccessError();
                        bDBExist = ControlClass.CheckOracleDatabaseExistence(sAccessDBServer, sAccessDBDatabase, sAccessDBUserName, sAccessDBPassword, Error2);
                        if (Error2.NoErrorStatus == false)
                        {
                            AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "CreateReportViews - check access error: " + Error2.ErrorMessage);
                            return;
                        }
                        if (bDBExist == false)
                            return;


                        // Same host:port parsing as GetDatabaseSetup. "host" gives port 1521 and
                        // "host:1530" gives port 1530, and the report DatabaseName is used as the
                        // service name.
                        string[] sServersinfo;
                        sServersinfo = sReportDBServer.Split(':');
                        string sReportDBport = "1521";
                        if (sServersinfo.Length > 1) sReportDBport = sServersinfo[1];

                        sDBConnectionString = String.Format("Data Source=(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST={0})(PORT={1}))",
                                        sServersinfo[0], sReportDBport);

                        sDBConnectionString = sDBConnectionString + String.Format("(CONNECT_DATA=(SERVICE_NAME={0})));",
                                         sReportDBDatabase);

                        sDBConnectionString = sDBConnectionString + String.Format("User Id={0};Password={1};",
                                        sReportDBUserName, sReportDBPassword);


                        // The access DatabaseName is passed on as the schema name the Oracle
                        // stored procedure should build views over.
                        ControlClass.CreateReportViewsOracle(sDBConnectionString, sAccessDBDatabase, pError);

                        break;

                    // SQLEXPRESS does nothing on purpose. MYSQL and unknown types have no case at
                    // all, so they also do nothing without an error.
                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("CreateReportViews exception: " + ex.Message);
            }

        }

        /// <summary>
        /// Returns every department through the DAO on the shared nHibernateSession. The cast
        /// succeeds only if getDepartments actually returns a List&lt;DepartmentMap&gt;; any other
        /// IList type throws InvalidCastException.
        /// </summary>
        public List<DepartmentMap> GetDepartments()
        {
            nHibernateSession nHiberSession = nHibernateSession.Instance;
            DepartmentDAO oDepartmentDAO = new DepartmentDAO(nHiberSession);
            return (List<DepartmentMap>)oDepartmentDAO.getDepartments();
        }


        /// <summary>
        /// Returns true only if Open succeeds. Any exception, including a malformed connection
        /// string, is swallowed and gives false, and the connection is closed in finally whenever
        /// it was created.
        /// </summary>
        public static bool IsConnectedSQL(string pConnectionString)
        {
            bool bConnected = false;

            SqlConnection conn = null;

            try
            {

                conn = new SqlConnection(pConnectionString);
                conn.Open();

                bConnected = true;
            }
            catch (Exception ex)
            {
                string strExcep = ex.Message;
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }

            return bConnected;
        }



        /// <summary>
        /// Does the same lookups and existence checks as CreateReportViews, but redefines five
        /// existing views with ALTER VIEW on SQL Server or CREATE OR REPLACE on Oracle instead of
        /// calling the stored procedure. It also stores the report database type in _databaseType,
        /// which changes the starting value IsConnected uses later.
        /// </summary>
        public static void UpdateReportViews(AccessError pError)
        {
            try
            {
                DATABASE_TYPE iDBType = DATABASE_TYPE.SQLSERVER;
                string sDBConnectionString = "";

                int iReportDBType = 0;
                string sReportDBServer = "";
                string sReportDBDatabase = "";
                string sReportDBUserName = "";
                string sReportDBPassword = "";

                string sAccessDBServer = "";
                string sAccessDBDatabase = "";
                string sAccessDBUserName = "";
                string sAccessDBPassword = "";


                DataSet dsDBAccessSetting = ControlClass.GetDatabaseSetupByApplicationID(APPLICATON_DATABASE.ACCESSMANAGER, pError);

                if (pError.NoErrorStatus == false)
                    return;

                if (dsDBAccessSetting.Tables[0].Rows.Count <= 0)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "UpdateReportViews - No database setup record is found for access manager");
                    return;
                }

                sAccessDBDatabase = dsDBAccessSetting.Tables[0].Rows[0]["DatabaseName"].ToString();
                sAccessDBServer = dsDBAccessSetting.Tables[0].Rows[0]["DatabaseServer"].ToString();
                sAccessDBUserName = dsDBAccessSetting.Tables[0].Rows[0]["DatabaseUser"].ToString();
                sAccessDBPassword = dsDBAccessSetting.Tables[0].Rows[0]["DatabasePassword"].ToString();


                DataSet dsDBReportSetting = ControlClass.GetDatabaseSetupByApplicationID(APPLICATON_DATABASE.REPORT, pError);

                if (pError.NoErrorStatus == false)
                    return;

                if (dsDBReportSetting.Tables[0].Rows.Count <= 0)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "UpdateReportViews - No database setup record is found for report");
                    return;
                }

                iReportDBType = int.Parse(dsDBReportSetting.Tables[0].Rows[0]["DatabaseType"].ToString());
                sReportDBServer = dsDBReportSetting.Tables[0].Rows[0]["DatabaseServer"].ToString();
                sReportDBDatabase = dsDBReportSetting.Tables[0].Rows[0]["DatabaseName"].ToString();
                sReportDBUserName = dsDBReportSetting.Tables[0].Rows[0]["DatabaseUser"].ToString();
                sReportDBPassword = dsDBReportSetting.Tables[0].Rows[0]["DatabasePassword"].ToString();


                int tmp = iReportDBType;

                // Enum.ToObject does the same job as a plain cast. Like the cast, it accepts any
                // integer, whether or not it names a DATABASE_TYPE member.
                iDBType = (DATABASE_TYPE)Enum.ToObject(typeof(DATABASE_TYPE), tmp);
                // _databaseType is updated before any existence check runs, so it changes even
                // when a check fails and the method returns early.
                _databaseType = (DATABASE_TYPE)Enum.ToObject(typeof(DATABASE_TYPE), tmp);

                bool bDBExist = false;
                AccessError Error2 = null;

                switch (iDBType)
                {
                    case DATABASE_TYPE.SQLSERVER:

                        Error2 = new AccessError();
                        bDBExist = ControlClass.CheckSQLDatabaseExistence(sAccessDBServer, sReportDBDatabase, sReportDBUserName, sReportDBPassword, Error2);
                        if (Error2.NoErrorStatus == false)
                        {
                            AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "UpdateReportViews - check report error: " + Error2.ErrorMessage);
                            return;
                        }
                        // Returning here skips the access database check and the view update. The
                        // views keep whatever definition they had.
                        if (bDBExist == false)
                            return;

                        Error2 = new AccessError();
                        bDBExist = ControlClass.CheckSQLDatabaseExistence(sAccessDBServer, sAccessDBDatabase, sAccessDBUserName, sAccessDBPassword, Error2);
                        if (Error2.NoErrorStatus == false)
                        {
                            AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "UpdateReportViews - check access error: " + Error2.ErrorMessage);
                            return;
                        }
                        if (bDBExist == false)
                            return;

                        // The report connection string is built the same way as in
                        // CreateReportViews, with no explicit timeout.
                        sDBConnectionString = "server=" + sReportDBServer + ";database=" + sReportDBDatabase + ";uid=" + sReportDBUserName + ";pwd=" + sReportDBPassword + ";";
                        ControlClass.UpdateReportViewsSQL(sDBConnectionString, sAccessDBDatabase, pError);

                        break;
                    case DATABASE_TYPE.ORACLE:

                        Error2 = new AccessError();
                        bDBExist = ControlClass.CheckOracleDatabaseExistence(sAccessDBServer, sReportDBDatabase, sReportDBUserName, sReportDBPassword, Error2);
                        if (Error2.NoErrorStatus == false)
                        {
                            AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "UpdateReportViews - check report error: " + Error2.ErrorMessage);
                            return;
                        }
                        if (bDBExist == false)
                            return;

                        Error2 = new AccessError();
                        bDBExist = ControlClass.CheckOracleDatabaseExistence(sAccessDBServer, sAccessDBDatabase, sAccessDBUserName, sAccessDBPassword, Error2);
                        if (Error2.NoErrorStatus == false)
                        {
                            AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "UpdateReportViews - check access error: " + Error2.ErrorMessage);
                            return;
                        }
                        if (bDBExist == false)
                            return;


                        string[] sServersinfo;
                        sServersinfo = sReportDBServer.Split(':');
                        string sReportDBport = "1521";
                        if (sServersinfo.Length > 1) sReportDBport = sServersinfo[1];

                        sDBConnectionString = String.Format("Data Source=(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST={0})(PORT={1}))",
                                        sServersinfo[0], sReportDBport);

                        sDBConnectionString = sDBConnectionString + String.Format("(CONNECT_DATA=(SERVICE_NAME={0})));",
                                         sReportDBDatabase);

                        sDBConnectionString = sDBConnectionString + String.Format("User Id={0};Password={1};",
                                        sReportDBUserName, sReportDBPassword);


                        ControlClass.UpdateReportViewsOracle(sDBConnectionString, sAccessDBDatabase, pError);

                        break;

                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("UpdateReportViews exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Redefines the five report views in one SQL Server transaction, so either all five point
        /// at the new access database or, after any failure, the rollback leaves all five as they
        /// were. ALTER VIEW needs the views to exist already, so this runs after
        /// CreateReportViewsSQL has built them once.
        /// </summary>
        private static void UpdateReportViewsSQL(string pConnectionString, string pAccessDatabaseName, AccessError pError)
        {
            SqlConnection dbConn = new SqlConnection(pConnectionString);
            SqlTransaction dbTran = null;
            try
            {
                dbConn.Open();
                dbTran = dbConn.BeginTransaction();

                // Quotes the database name as a bracketed identifier and doubles any closing
                // bracket. Example: Acc]ess becomes [Acc]]ess], so the name cannot end the
                // identifier early.
                string sAccessDatabase = "[" + pAccessDatabaseName.Replace("]", "]]") + "]";

                string sqlUpdateViews = "ALTER VIEW [dbo].[access_user] as Select * from " + sAccessDatabase + ".[dbo].[access_user] ";      
                SqlCommand cmdUpdateView = new SqlCommand(sqlUpdateViews, dbConn);
                // SqlClient rejects commands on a connection with an open transaction unless the
                // command is enlisted. The later statements reuse this same command object, so
                // they inherit the transaction by changing only CommandText.
                cmdUpdateView.Transaction = dbTran;
                cmdUpdateView.ExecuteNonQuery();  


                sqlUpdateViews = "ALTER VIEW [dbo].[access_user_dept] as Select * from " + sAccessDatabase + ".[dbo].[access_user_dept] ";
                cmdUpdateView.CommandText = sqlUpdateViews;
                cmdUpdateView.ExecuteNonQuery();

                sqlUpdateViews = "ALTER VIEW [dbo].[access_event_logs] as Select * from " + sAccessDatabase + ".[dbo].[access_event_logs] ";
                cmdUpdateView.CommandText = sqlUpdateViews;
                cmdUpdateView.ExecuteNonQuery();

                sqlUpdateViews = "ALTER VIEW [dbo].[access_department] as Select * from " + sAccessDatabase + ".[dbo].[access_department] ";
                cmdUpdateView.CommandText = sqlUpdateViews;
                cmdUpdateView.ExecuteNonQuery();

                sqlUpdateViews = "ALTER VIEW [dbo].[access_terminal] as Select * from " + sAccessDatabase + ".[dbo].[access_terminal] ";
                cmdUpdateView.CommandText = sqlUpdateViews;
                cmdUpdateView.ExecuteNonQuery();

                // Commit runs only after all five ALTER statements succeed. Any exception before
                // this point goes to the catch, which rolls back.
                dbTran.Commit();


            }
            catch (Exception ex)
            {
                if (dbTran != null)
                    dbTran.Rollback();
                if (pError != null)
                    pError.SetErrorMessage("UpdateReportViewsSQL exception: " + ex.Message);
            }
            finally
            {

                dbConn.Close();


            }
        }

        private static void CreateReportViewsSQL(string pConnectionString, string pAccessDatabaseName, AccessError pError)
        {
            SqlConnection dbConn = new SqlConnection(pConnectionString);
            try
            {
                dbConn.Open();

                SqlCommand cmdUpdateView = new SqlCommand("SP_CreateViews", dbConn);
                cmdUpdateView.CommandType = CommandType.StoredProcedure;

                SqlParameter prmAccessName = new SqlParameter("@DatabaseName", SqlDbType.NVarChar, 50);
                prmAccessName.Value = pAccessDatabaseName;
                cmdUpdateView.Parameters.Add(prmAccessName);

                cmdUpdateView.ExecuteNonQuery();
            }
            catch (Exception ex)
            {

                if (pError != null)
                    pError.SetErrorMessage("CreateReportViewsSQL exception: " + ex.Message);
            }
            finally
            {
                dbConn.Close();


            }
        }


        /// <summary>
        /// Same contract as IsConnectedSQL but through the Oracle data provider. Open success gives
        /// true, and any exception gives false without reporting.
        /// </summary>
        public static bool IsConnectedOracle(string pConnectionString)
        {
            bool bConnected = false;

            Oracle.DataAccess.Client.OracleConnection conn = null;

            try
            {
                conn = new Oracle.DataAccess.Client.OracleConnection(pConnectionString);
                conn.Open();

                bConnected = true;
            }
            catch (Exception ex)
            {
                string strExcep = ex.Message;
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }

            return bConnected;
        }



        /// <summary>
        /// Replaces the five report views in the connected Oracle schema so that each selects from
        /// the same-named table in the schema given by pAccessDatabaseName. The schema name is
        /// concatenated unquoted, so Oracle resolves it with its normal identifier rules.
        /// </summary>
        private static void UpdateReportViewsOracle(string pConnectionString, string pAccessDatabaseName, AccessError pError)
        {
            Oracle.DataAccess.Client.OracleConnection dbConn = new Oracle.DataAccess.Client.OracleConnection(pConnectionString);
            Oracle.DataAccess.Client.OracleTransaction dbTrans = null;
            try
            {
                dbConn.Open();
                dbTrans = dbConn.BeginTransaction();

                string sqlUpdateViews = "CREATE OR REPLACE VIEW access_user as Select * from " + pAccessDatabaseName + ".access_user ";     
                Oracle.DataAccess.Client.OracleCommand cmdUpdateView = new Oracle.DataAccess.Client.OracleCommand(sqlUpdateViews, dbConn);
                // As on SQL Server, the command is enlisted in the transaction once and then
                // reused for every statement by swapping CommandText.
                cmdUpdateView.Transaction = dbTrans;
                cmdUpdateView.ExecuteNonQuery();


                sqlUpdateViews = "CREATE OR REPLACE VIEW access_user_dept as Select * from " + pAccessDatabaseName + ".access_user_dept ";
                cmdUpdateView.CommandText = sqlUpdateViews;
                cmdUpdateView.ExecuteNonQuery();

                sqlUpdateViews = "CREATE OR REPLACE VIEW access_event_logs as Select * from " + pAccessDatabaseName + ".access_event_logs ";
                cmdUpdateView.CommandText = sqlUpdateViews;
                cmdUpdateView.ExecuteNonQuery();

                sqlUpdateViews = "CREATE OR REPLACE VIEW access_department as Select * from " + pAccessDatabaseName + ".access_department ";
                cmdUpdateView.CommandText = sqlUpdateViews;
                cmdUpdateView.ExecuteNonQuery();

                sqlUpdateViews = "CREATE OR REPLACE VIEW access_terminal as Select * from " + pAccessDatabaseName + ".access_terminal ";
                cmdUpdateView.CommandText = sqlUpdateViews;
                cmdUpdateView.ExecuteNonQuery();


                dbTrans.Commit();


            }
            catch (Exception ex)
            {
                if (dbTrans != null)
                    dbTrans.Rollback();
                if (pError != null)
                    pError.SetErrorMessage("UpdateReportViewsOracle exception: " + ex.Message);
            }
            finally
            {

                dbConn.Close();


            }
        }

        /// <summary>
        /// In Oracle, "exists" here means a connection opens with the given service name and
        /// credentials; no dictionary query is run. pDBServer accepts "host" or "host:port", with
        /// 1521 as the default port. Errors go to pError when it is given and are always logged.
        /// </summary>
        public static bool CheckOracleDatabaseExistence(string pDBServer, string pDBDatabase, string pDBUserName, string pDBPassword, AccessError pError)
        {
            bool bFolder = false;

            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            string[] sServersinfo;
            sServersinfo = pDBServer.Split(':');
            string sDBport = "1521";
            if (sServersinfo.Length > 1) sDBport = sServersinfo[1];

            string connString = String.Format("Data Source=(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST={0})(PORT={1}))",
                            sServersinfo[0], sDBport);

            connString = connString + String.Format("(CONNECT_DATA=(SERVICE_NAME={0})));",
                             pDBDatabase);

            connString = connString + String.Format("User Id={0};Password={1};",
                            pDBUserName, pDBPassword);


            Oracle.DataAccess.Client.OracleConnection dbConn = null;

            try
            {
                dbConn = new Oracle.DataAccess.Client.OracleConnection(connString);
                dbConn.Open();

                // Reaching this line means Open succeeded. The opened connection itself is the
                // only check made.
                bFolder = true;
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "CheckOracleDatabaseExistence exception: " + ex.Message);
            }
            finally
            {

                dbConn.Close();


            }

            return bFolder;

        }

        /// <summary>
        /// Connects like CheckOracleDatabaseExistence, then looks in the user's TAB view for a
        /// table named ACCESS_CONFIG. It returns true for one or more rows. Oracle stores unquoted
        /// names in upper case, which is why the literal is upper case. Errors are logged only when
        /// pError is not null.
        /// </summary>
        public static bool OracleTableSchemaExists(string pDBServer, string pDBDatabase, string pDBUserName, string pDBPassword, AccessError pError)
        {
            bool bFolder = false;


            string[] sServersinfo;
            sServersinfo = pDBServer.Split(':');
            string sDBport = "1521";
            if (sServersinfo.Length > 1) sDBport = sServersinfo[1];

            string connString = String.Format("Data Source=(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST={0})(PORT={1}))",
                            sServersinfo[0], sDBport);

            connString = connString + String.Format("(CONNECT_DATA=(SERVICE_NAME={0})));",
                             pDBDatabase);

            connString = connString + String.Format("User Id={0};Password={1};",
                            pDBUserName, pDBPassword);




            Oracle.DataAccess.Client.OracleConnection dbConn = null;
            Oracle.DataAccess.Client.OracleDataAdapter dbAdapterExists = null;
            // The table name is a literal in the query, not a parameter, so this checks the
            // connecting user's own schema only.
            string sqlExists = "select tname from tab where tname='ACCESS_CONFIG'";

            try
            {
                dbConn = new Oracle.DataAccess.Client.OracleConnection(connString);

                dbAdapterExists = new Oracle.DataAccess.Client.OracleDataAdapter(sqlExists, dbConn);
                dbConn.Open();
                DataTable dsDatabase = new DataTable();
                dbAdapterExists.Fill(dsDatabase);
                // Any row counts as found. A zero-row result sets the flag back to false, the same
                // as its initial value.
                if (dsDatabase.Rows.Count >= 1)
                    bFolder = true;
                else
                    bFolder = false;

            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage(ex.Message);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "OracleTableSchemaExists exception: " + ex.Message);
                }
            }
            finally
            {
                if (dbConn != null)
                    dbConn.Close();
            }

            return bFolder;

        }


        /// <summary>
        /// Calls the Oracle SP_CreateViews procedure with a DatabaseName parameter of type
        /// NVarchar2(50). Oracle parameter names carry no '@' prefix, unlike the SQL Server
        /// variant. Errors go only to pError; nothing is logged.
        /// </summary>
        private static void CreateReportViewsOracle(string pConnectionString, string pAccessDatabaseName, AccessError pError)
        {
            Oracle.DataAccess.Client.OracleConnection dbConn = new Oracle.DataAccess.Client.OracleConnection(pConnectionString);
            try
            {
                dbConn.Open();

                Oracle.DataAccess.Client.OracleCommand cmdUpdateView = new Oracle.DataAccess.Client.OracleCommand("SP_CreateViews", dbConn);
                cmdUpdateView.CommandType = CommandType.StoredProcedure;

                Oracle.DataAccess.Client.OracleParameter prmAccessName = new Oracle.DataAccess.Client.OracleParameter("DatabaseName", Oracle.DataAccess.Client.OracleDbType.NVarchar2, 50);
                prmAccessName.Value = pAccessDatabaseName;
                cmdUpdateView.Parameters.Add(prmAccessName);

                cmdUpdateView.ExecuteNonQuery();
            }
            catch (Exception ex)
            {

                if (pError != null)
                    pError.SetErrorMessage("CreateReportViewsSQL exception: " + ex.Message);
            }
            finally
            {
                dbConn.Close();


            }
        }

        /// <summary>
        /// Connects to a fixed "test" database with the given credentials and asks
        /// INFORMATION_SCHEMA.SCHEMATA whether pDBDatabase exists as a schema. A connection
        /// failure, including one caused by the fixed database being absent, returns false and
        /// reports the error.
        /// </summary>
        public static bool CheckMySQLDatabaseExistence(string pDBServer, string pDBDatabase, string pDBUserName, string pDBPassword, AccessError pError)
        {
            bool bFolder = false;

            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            // pDBServer goes into the server key as given, so any port has to follow MySQL
            // connection-string rules; no host:port split is done here.
            string connString = "server=" + pDBServer + ";database=" + "test" + ";uid=" + pDBUserName + ";pwd=" + pDBPassword + ";";

            MySqlConnection dbConn = new MySqlConnection(connString);
            try
            {
                dbConn.Open();

                string sqlGetDatabase = "SELECT IF(EXISTS (SELECT SCHEMA_NAME FROM INFORMATION_SCHEMA.SCHEMATA WHERE SCHEMA_NAME = @SchemaName), '1','0'); ";
                MySqlCommand cmdGetDatabase = new MySqlCommand(sqlGetDatabase, dbConn);
                // A null database name is sent as DBNull. SCHEMA_NAME = NULL never matches, so the
                // result is '0' and the method returns false.
                cmdGetDatabase.Parameters.AddWithValue("@SchemaName", (object)pDBDatabase ?? DBNull.Value);

                MySqlDataReader dr = cmdGetDatabase.ExecuteReader();

                while (dr.Read())
                {
                    // The query returns the text '1' or '0', and the value is compared as a
                    // string. One '1' row is enough to set the flag.
                    if (dr.GetValue(0).ToString() == "1")
                        bFolder = true;
                }


            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "CheckMySQLDatabaseExistence exception: " + ex.Message);
            }
            finally
            {

                dbConn.Close();


            }

            return bFolder;

        }



        /// <summary>
        /// Returns true when at least one access_account row has this exact AccountLogin, using the
        /// database's collation for the comparison. On error it returns false and fills pError, so
        /// callers have to check pError to tell "missing" from "lookup failed".
        /// </summary>
        public static bool IsAccountLoginExist(string pAccountLogin, AccessError pError)
        {

            bool bExist = false;
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {
                dbConnAccess.Open();

                string sqlGetAccount = "select * from access_account where AccountLogin = @AccountLogin";
                SqlCeCommand cmdGetAccount = new SqlCeCommand(sqlGetAccount, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@AccountLogin", System.Data.SqlDbType.NVarChar, 150);
                param.Value = pAccountLogin;
                cmdGetAccount.Parameters.Add(param);

                SqlCeDataAdapter dbGetAccount = new SqlCeDataAdapter(cmdGetAccount);
                DataSet dsGetAccount = new DataSet();
                dbGetAccount.Fill(dsGetAccount);

                if (dsGetAccount.Tables[0].Rows.Count > 0)
                    bExist = true;

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "IsAccountLoginExist exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return bExist;

        }

        /// <summary>
        /// Checks the field lengths, then checks that the login is unused, then inserts one
        /// access_account row. pError must not be null, because the length checks and the duplicate
        /// check use it without a guard. The existence check and the insert run on separate
        /// connections, so two simultaneous calls can both pass the check.
        /// </summary>
        public static void AddAccount(string pAccountName, string pAccountLogin, string pPassword, int pAdmin, int pDepartmentID, int pActivate, AccessError pError)
        {
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {
                // Lengths are counted in characters. Example: a 16-character login fails the 15
                // limit before any database access. A null argument throws NullReferenceException
                // here, which the catch records in pError.
                if (pAccountName.Length > 20)
                {
                    pError.SetErrorMessage("Last Name [" + pAccountName + "] cannot be more than 20 characters");
                    return;
                }

                if (pAccountLogin.Length > 15)
                {
                    pError.SetErrorMessage("Login [" + pAccountLogin + "] cannot be more than 15 characters");
                    return;
                }

                if (pPassword.Length > 10)
                {
                    pError.SetErrorMessage("Password cannot be more than 10 characters");
                    return;
                }

                bool bExist;
                // The same pError is shared with the lookup, so a lookup failure stops the add
                // through the NoErrorStatus check that follows.
                bExist = IsAccountLoginExist(pAccountLogin, pError);

                if (pError.NoErrorStatus == false)
                    return;

                if (bExist == true)
                {
                    pError.SetErrorMessage("Login [" + pAccountLogin + "] already exist in database");
                    return;
                }

                // The connection opens only after validation passes. The finally block still calls
                // Close on the unopened connection, which has no effect.
                dbConnAccess.Open();

                string sqlAddAccount = "insert into access_account (AccountName, AccountLogin, Admin, DepartmentID, Activate, AccountPassword)" +
                                                                    " values (@AccountName, @AccountLogin, @Admin, @DepartmentID, @Activate, @Password)";
                SqlCeCommand cmdAddAccount = new SqlCeCommand(sqlAddAccount, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@AccountName", System.Data.SqlDbType.NVarChar, 150);
                param.Value = pAccountName;
                cmdAddAccount.Parameters.Add(param);

                param = new SqlCeParameter("@AccountLogin", System.Data.SqlDbType.NVarChar, 50);
                param.Value = pAccountLogin;
                cmdAddAccount.Parameters.Add(param);

                param = new SqlCeParameter("@Admin", System.Data.SqlDbType.Int);
                param.Value = pAdmin;
                cmdAddAccount.Parameters.Add(param);

                param = new SqlCeParameter("@DepartmentID", System.Data.SqlDbType.Int);
                param.Value = pDepartmentID;
                cmdAddAccount.Parameters.Add(param);

                param = new SqlCeParameter("@Activate", System.Data.SqlDbType.Int);
                param.Value = pActivate;
                cmdAddAccount.Parameters.Add(param);

                param = new SqlCeParameter("@Password", System.Data.SqlDbType.NVarChar, 150);
                param.Value = pPassword;
                cmdAddAccount.Parameters.Add(param);

                cmdAddAccount.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "AddAccount exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return;

        }

        /// <summary>
        /// Applies the same length limits as AddAccount, then overwrites every column of the row
        /// with this AccountID. There is no duplicate-login check, so two accounts can end up
        /// sharing a login. An AccountID that matches nothing updates zero rows and reports no
        /// error.
        /// </summary>
        public static void UpdateAccount(int pAccountID, string pAccountName, string pAccountLogin, string pPassword, int pAdmin, int pDeptID, 
                                            int pActivate, AccessError pError)
        {

            

            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {
                if (pAccountName.Length > 20)
                {
                    pError.SetErrorMessage("Last Name [" + pAccountName + "] cannot be more than 20 characters");
                    return;
                }

                if (pAccountLogin.Length > 15)
                {
                    pError.SetErrorMessage("Login [" + pAccountLogin + "] cannot be more than 15 characters");
                    return;
                }

                if (pPassword.Length > 10)
                {
                    pError.SetErrorMessage("Password cannot be more than 10 characters");
                    return;
                }

                dbConnAccess.Open();

                string sqlUpdateAccount = "update access_account set AccountName = @AccountName, AccountLogin = @AccountLogin, Admin=@Admin, DepartmentID=@DepartmentID, Activate=@Activate, AccountPassword=@Password where AccountID=@AccountID";
                SqlCeCommand cmdUpdateAccount = new SqlCeCommand(sqlUpdateAccount, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@AccountName", System.Data.SqlDbType.NVarChar, 150);
                param.Value = pAccountName;
                cmdUpdateAccount.Parameters.Add(param);

                // Parameters are added in a different order from their placeholders. SQL Server
                // Compact binds named parameters by name, so the order makes no difference.
                param = new SqlCeParameter("@AccountID", System.Data.SqlDbType.Int);
                param.Value = pAccountID;
                cmdUpdateAccount.Parameters.Add(param);

                param = new SqlCeParameter("@AccountLogin", System.Data.SqlDbType.NVarChar, 50);
                param.Value = pAccountLogin;
                cmdUpdateAccount.Parameters.Add(param);

                param = new SqlCeParameter("@Admin", System.Data.SqlDbType.Int);
                param.Value = pAdmin;
                cmdUpdateAccount.Parameters.Add(param);

                param = new SqlCeParameter("@DepartmentID", System.Data.SqlDbType.Int);
                param.Value = pDeptID;
                cmdUpdateAccount.Parameters.Add(param);

                param = new SqlCeParameter("@Activate", System.Data.SqlDbType.Int);
                param.Value = pActivate;
                cmdUpdateAccount.Parameters.Add(param);

                param = new SqlCeParameter("@Password", System.Data.SqlDbType.NVarChar, 150);
                param.Value = pPassword;
                cmdUpdateAccount.Parameters.Add(param);

                cmdUpdateAccount.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "UpdateAccount exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return;
        }

        /// <summary>
        /// Sets the password of every row whose AccountLogin matches. Only the 10-character
        /// password limit is checked here. An unknown login updates nothing and no error is raised.
        /// </summary>
        public static void UpdateAccountPasswordByLogin(string pAccountLogin, string pPassword, AccessError pError)
        {

            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {

                if (pPassword.Length > 10)
                {
                    pError.SetErrorMessage("Password cannot be more than 10 characters");
                    return;
                }

                dbConnAccess.Open();

                string sqlUpdateAccount = "update access_account set AccountPassword=@Password where AccountLogin=@AccountLogin";
                SqlCeCommand cmdUpdateAccount = new SqlCeCommand(sqlUpdateAccount, dbConnAccess);

                SqlCeParameter param = new SqlCeParameter("@Password", System.Data.SqlDbType.NVarChar, 150);
                param.Value = pPassword;
                cmdUpdateAccount.Parameters.Add(param);

                // This login parameter is declared NVarChar(150), while AddAccount and
                // UpdateAccount declare it as 50. The 15-character limit enforced there keeps real
                // logins well inside both sizes.
                param = new SqlCeParameter("@AccountLogin", System.Data.SqlDbType.NVarChar, 150);
                param.Value = pAccountLogin;
                cmdUpdateAccount.Parameters.Add(param);

                cmdUpdateAccount.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "UpdateAccountPasswordByLogin exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return;
        }


        /// <summary>
        /// Deletes only the access_account row. Permission mappings for the same AccountID stay in
        /// access_account_permission_mapping unless DeletePermissionByAccountID is also called.
        /// </summary>
        public static void DeleteAccount(int pAccountID, AccessError pError)
        {
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {

                dbConnAccess.Open();

                string sqlDeleteAccount = "delete from access_account where AccountID=@AccountID";
                SqlCeCommand cmdDeleteAccount = new SqlCeCommand(sqlDeleteAccount, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@AccountID", System.Data.SqlDbType.Int);
                param.Value = pAccountID;
                cmdDeleteAccount.Parameters.Add(param);

                cmdDeleteAccount.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "DeleteAccount exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return;
        }

        /// <summary>
        /// Returns all accounts ordered by login and adds a computed DepartmentName column to the
        /// in-memory table; the database schema is not changed. Names are filled from the
        /// department DAO one row at a time, so a large account list means one DAO lookup per
        /// account.
        /// </summary>
        public static DataSet GetAccount(AccessError pError)
        {
            DataSet ds = new DataSet();

            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());


            try
            {
                dbConnAccess.Open();

                string sqlGetAccount = "select * from access_account order by AccountLogin asc";
                SqlCeCommand cmdGetAccount = new SqlCeCommand(sqlGetAccount, dbConnAccess);

                SqlCeDataAdapter dbGetAccount = new SqlCeDataAdapter(cmdGetAccount);
                dbGetAccount.Fill(ds);

                if (ds.Tables.Count > 0)
                {
                    // The extra column exists only in this DataSet. Saving the DataSet back
                    // through an adapter would need a command that ignores it.
                    ds.Tables[0].Columns.Add("DepartmentName", System.Type.GetType("System.String"));


                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // DepartmentID is compared as text. "-1" is shown as "All Depts". A DBNull
                        // ID turns into "", which fails TryParse, so DepartmentName stays DBNull.
                        // An ID with no matching department also leaves it DBNull.
                        if (dr["DepartmentID"].ToString() != "-1")
                        {
                            int iDeptID = -1;

                            if (int.TryParse(dr["DepartmentID"].ToString(), out iDeptID))
                            {
                                nHibernateSession nHiberSession = nHibernateSession.Instance;
                                DepartmentDAO oDepartmentDAO = new DepartmentDAO(nHiberSession);
                                DepartmentMap dept = oDepartmentDAO.getDepartment(iDeptID);
                                if (dept != null)
                                    dr["DepartmentName"] = dept.DepartmentName;
                            }
                        }
                        else
                        {
                            dr["DepartmentName"] = "All Depts";
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "AddAccount exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return ds;

        }

        /// <summary>
        /// Checks the credentials and loads the permissions in one query. The left outer joins
        /// return one row per mapped permission, with the account columns repeated, or a single row
        /// with null permission columns when the account has no permissions. Example: a matching
        /// account with three permissions gives three rows. Zero rows means the login and password
        /// did not match.
        /// </summary>
        public static DataSet GetPermissionByUserLogin(string pAccountLogin, string pAccountPassword, AccessError pError)
        {
            DataSet ds = new DataSet();

            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());


            try
            {
                dbConnAccess.Open();


                string sqlGetPermission = "select access_account.AccountID, access_account.AccountName, access_account.AccountLogin, access_account.Admin," +
                                                                " access_account.DepartmentID, access_account.Activate, access_account.AccountPassword,  access_account_permission_mapping.PermissionID, " +
                                                                " access_permission.PermissionName, access_application.ApplicationName, access_permission_group.ApplicationID, " +
                                                                " access_permission.PermissionOrder, access_permission_group.PermissionGroupName, " +
                                                                " access_permission_group.PermissionGroupOrder, access_permission_group.PermissionGroupID " +
                                                                " from access_account left outer join access_account_permission_mapping on access_account.AccountID = access_account_permission_mapping.AccountID" +
                                                                " left outer join access_permission on access_account_permission_mapping.PermissionID = access_permission.PermissionID" +
                                                                " left outer join access_permission_group on access_permission.PermissionGroupID = access_permission_group.PermissionGroupID" +
                                                                " left outer join access_application on access_permission_group.ApplicationID = access_application.ApplicationID" +
                                                                " where access_account.AccountLogin = @AccountLogin AND access_account.AccountPassword= @AccountPassword";

                SqlCeCommand cmdGetPermission = new SqlCeCommand(sqlGetPermission, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@AccountLogin", System.Data.SqlDbType.NVarChar, 150);
                param.Value = pAccountLogin;
                cmdGetPermission.Parameters.Add(param);

                param = new SqlCeParameter("@AccountPassword", System.Data.SqlDbType.NVarChar, 150);
                param.Value = pAccountPassword;
                cmdGetPermission.Parameters.Add(param);

                SqlCeDataAdapter dbGetPermission = new SqlCeDataAdapter(cmdGetPermission);
                dbGetPermission.Fill(ds);

                // No rows means a failed login, and the generic message is written without a null
                // check, so pError is required here. On an error before this line, Tables[0] may
                // not exist and the catch records that instead.
                if (ds.Tables[0].Rows.Count <= 0)
                {
                    pError.SetErrorMessage("Your login attempt was not successful, please try again.");
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "GetPermissionByUserLogin exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return ds;

        }


        /// <summary>
        /// Returns every permission of the named application, together with its group columns. The
        /// inner joins drop permissions without a group and groups without an application. Rows are
        /// sorted by application order, then group order, then permission order, which is the order
        /// a checklist UI can render directly.
        /// </summary>
        public static DataSet GetAllPermissionByApplicationName(string pApplicationName, AccessError pError)
        {
            DataSet ds = new DataSet();

            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());


            try
            {
                dbConnAccess.Open();

                string sqlGetPermission = "select access_permission.PermissionID, access_permission.PermissionName, access_permission.PermissionOrder," +
                                            " access_permission.PermissionGroupID, access_permission_group.PermissionGroupName, access_permission_group.ApplicationID, access_permission_group.PermissionGroupOrder," +
                                            " access_application.ApplicationName" +
                                            " from access_permission inner join access_permission_group on access_permission.PermissionGroupID = access_permission_group.PermissionGroupID" +
                                            " inner join access_application on access_permission_group.ApplicationID = access_application.ApplicationID" +
                                            " where access_application.ApplicationName = @ApplicationName order by access_application.ApplicationOrder asc, access_permission_group.PermissionGroupOrder asc, access_permission.PermissionOrder asc";

                SqlCeCommand cmdGetPermission = new SqlCeCommand(sqlGetPermission, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@ApplicationName", System.Data.SqlDbType.NVarChar, 150);
                param.Value = pApplicationName;
                cmdGetPermission.Parameters.Add(param);

                SqlCeDataAdapter dbGetPermission = new SqlCeDataAdapter(cmdGetPermission);
                dbGetPermission.Fill(ds);

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "GetAllPermission exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return ds;

        }
 

        /// <summary>
        /// Migrates the config database in place. It adds missing permission groups and permission
        /// rows through DataSet command builders, then records version 4 in access_configuration,
        /// reorders groups, renames permissions and deletes backup permissions. Every insert is
        /// guarded by a name check, so running it again should not duplicate rows. All of this runs
        /// only when access_permission already has at least one row.
        /// </summary>
        public static void UpdatePermissionDatabaseSchema(AccessError pError)
        {
            DataSet ds = new DataSet();
            DataSet dsCount = new DataSet();

            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {
                dbConnAccess.Open();

                // SELECT * gives each command builder the full column list it needs to generate an
                // INSERT. Only inserts are generated, so the Update calls below can persist only
                // new rows.
                SqlCeDataAdapter dbAdapterPermission = new SqlCeDataAdapter("select * from access_permission",dbConnAccess);
                SqlCeDataAdapter dbAdapterPermissionGroup = new SqlCeDataAdapter("select * from access_permission_group", dbConnAccess);

                dbAdapterPermission.Fill(ds);
                dbAdapterPermissionGroup.Fill(dsCount);

                SqlCeCommandBuilder commandbInsertPermission = new SqlCeCommandBuilder(dbAdapterPermission);
                dbAdapterPermission.InsertCommand = commandbInsertPermission.GetInsertCommand();

                SqlCeCommandBuilder commandbInsertGroup = new SqlCeCommandBuilder(dbAdapterPermissionGroup);
                dbAdapterPermissionGroup.InsertCommand = commandbInsertGroup.GetInsertCommand();

                string sqlFilter = string.Empty;
                string sqlFilter1 = string.Empty;


                
                    // This guard covers the rest of the method, including the version table and
                    // every UPDATE and DELETE below. An empty access_permission table therefore
                    // skips the whole migration without any error.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // The trailing % also matches the later "(Suite Only)" renamed form.
                        // Example: "Add/Remove User To Terminal (Suite Only)" matches, so a second
                        // run does not insert the short name again.
                        sqlFilter = string.Format("PermissionName like '{0}'", "Add/Remove User To Terminal%");
                        DataRow[] foundRecordsfirst = ds.Tables[0].Select(sqlFilter);
                        if (foundRecordsfirst.Length == 0)
                        {
                            DataRow addRecord = ds.Tables[0].NewRow();
                            // DataTable column lookup ignores case when the name is unique, so the
                            // lowercase "permissionname" finds the PermissionName column loaded
                            // from the database.
                            addRecord["permissionname"] = "Add/Remove User To Terminal";
                            addRecord["permissionorder"] = 3;
                            addRecord["permissiongroupid"] = 4;
                            ds.Tables[0].Rows.Add(addRecord);
                        }

                        sqlFilter = string.Format("PermissionName like '{0}'", "Copy Terminal User%");
                        foundRecordsfirst = ds.Tables[0].Select(sqlFilter);
                        if (foundRecordsfirst.Length == 0)
                        {
                            DataRow addRecord2 = ds.Tables[0].NewRow();
                            addRecord2["permissionname"] = "Copy Terminal User";
                            addRecord2["permissionorder"] = 2;
                            addRecord2["permissiongroupid"] = 11;
                            ds.Tables[0].Rows.Add(addRecord2);
                        }

                        sqlFilter = string.Format("PermissionName like '{0}'", "Bulk Changes On Users%");
                        foundRecordsfirst = ds.Tables[0].Select(sqlFilter);
                        if (foundRecordsfirst.Length == 0)
                        {
                            DataRow addRecord3 = ds.Tables[0].NewRow();
                            addRecord3["permissionname"] = "Bulk Changes On Users";
                            addRecord3["permissionorder"] = 4;
                            addRecord3["permissiongroupid"] = 4;
                            ds.Tables[0].Rows.Add(addRecord3);
                        }



                        // DataTable.Select converts the quoted '17' to match the column's numeric
                        // type. The group row is recognised only when both the name and the ID
                        // match.
                        sqlFilter1 = string.Format("PermissionGroupName='{0}' and PermissionGroupID='{1}'", "Basic Reports", "17");
                        // Any permission in group 17 whose name starts with "Report" counts as
                        // present and blocks all seven inserts below. The later rename turns
                        // "Report" into "Reports", so that name keeps matching.
                        sqlFilter = string.Format("PermissionName like'{0}' and PermissionGroupID='{1}'", "Report%","17");
                        DataRow[] SpecifyRecords = dsCount.Tables[0].Select(sqlFilter1);
                        foundRecordsfirst = ds.Tables[0].Select(sqlFilter);
                        if (SpecifyRecords.Length == 0)
                        {
                            DataRow addRecord = dsCount.Tables[0].NewRow();

                            addRecord["PermissionGroupID"] = 17;
                            addRecord["PermissionGroupName"] = "Basic Reports";
                            addRecord["ApplicationID"] = "1";
                            addRecord["PermissionGroupOrder"] = "8";

                            dsCount.Tables[0].Rows.Add(addRecord);

                        }

                        // Inserts the seven report permissions as one set, so a database that
                        // already has any "Report..." entry in group 17 gets none of the others
                        // from this block.
                        if (foundRecordsfirst.Length == 0)
                        {


                            DataRow addRecord = ds.Tables[0].NewRow();

                            addRecord["permissionname"] = "Reports";
                            addRecord["permissionorder"] = 0;
                            addRecord["permissiongroupid"] = 17;
                            ds.Tables[0].Rows.Add(addRecord);


                            addRecord = ds.Tables[0].NewRow();
                            addRecord["permissionname"] = "Daily In/Out Report";
                            addRecord["permissionorder"] = 1;
                            addRecord["permissiongroupid"] = 17;

                            ds.Tables[0].Rows.Add(addRecord);

                            addRecord = ds.Tables[0].NewRow();
                            addRecord["permissionname"] = "Detail Report";
                            addRecord["permissionorder"] = 2;
                            addRecord["permissiongroupid"] = 17;
                            ds.Tables[0].Rows.Add(addRecord);

                            addRecord = ds.Tables[0].NewRow();
                            addRecord["permissionname"] = "Absent Report";
                            addRecord["permissionorder"] = 3;
                            addRecord["permissiongroupid"] = 17;
                            ds.Tables[0].Rows.Add(addRecord);


                            addRecord = ds.Tables[0].NewRow();
                            addRecord["permissionname"] = "Late Report";
                            addRecord["permissionorder"] = 4;
                            addRecord["permissiongroupid"] = 17;

                            ds.Tables[0].Rows.Add(addRecord);


                            addRecord = ds.Tables[0].NewRow();
                            addRecord["permissionname"] = "Roll Call Report";
                            addRecord["permissionorder"] = 5;
                            addRecord["permissiongroupid"] = 17;

                            ds.Tables[0].Rows.Add(addRecord);

                            addRecord = ds.Tables[0].NewRow();
                            // This row and any existing "Roll Call Report" row are renamed later
                            // in the same method, because the UPDATE runs after the adapter has
                            // written these inserts.
                            addRecord["permissionname"] = "Roll Call/ Fire Report";
                            addRecord["permissionorder"] = 6;
                            addRecord["permissiongroupid"] = 17;

                            ds.Tables[0].Rows.Add(addRecord);


                        }

                        // Checked separately with an exact name, so databases that already had the
                        // report set still receive this permission.
                        sqlFilter = string.Format("PermissionName='{0}'", "Auto In/Out Report");
                        foundRecordsfirst = ds.Tables[0].Select(sqlFilter);
                        if (foundRecordsfirst.Length == 0)
                        {
                            DataRow addRecord = ds.Tables[0].NewRow();
                            addRecord["permissionname"] = "Auto In/Out Report";
                            addRecord["permissionorder"] = 7;
                            addRecord["permissiongroupid"] = 17;

                            ds.Tables[0].Rows.Add(addRecord);
                        }


                        // The Door & Bell group is matched by name only, unlike Basic Reports,
                        // which also checks the ID.
                        sqlFilter1 = string.Format("PermissionGroupName='{0}'", "Door & Bell Schedule");
                        sqlFilter = string.Format("PermissionName='{0}'","Door & Bell Schedule");
                        

                        SpecifyRecords = dsCount.Tables[0].Select(sqlFilter1);

                        foundRecordsfirst = ds.Tables[0].Select(sqlFilter);
                        if (SpecifyRecords.Length == 0)
                        {
                            DataRow addRecord = dsCount.Tables[0].NewRow();

                            addRecord["PermissionGroupID"] = 18;
                            addRecord["PermissionGroupName"] = "Door & Bell Schedule";
                            addRecord["ApplicationID"] = "1";
                            addRecord["PermissionGroupOrder"] = "5";

                            dsCount.Tables[0].Rows.Add(addRecord);

                        }
                        if (foundRecordsfirst.Length == 0)
                        {


                            DataRow addRecord = ds.Tables[0].NewRow();

                            addRecord["permissionname"] = "Door & Bell Schedule";
                            addRecord["permissionorder"] = 0;
                            addRecord["permissiongroupid"] = 18;
                            ds.Tables[0].Rows.Add(addRecord);


                            addRecord = ds.Tables[0].NewRow();
                            addRecord["permissionname"] = "Door Open Schedule";
                            addRecord["permissionorder"] = 1;
                            addRecord["permissiongroupid"] = 18;

                            ds.Tables[0].Rows.Add(addRecord);

                            addRecord = ds.Tables[0].NewRow();
                            addRecord["permissionname"] = "Bell Schedule";
                            addRecord["permissionorder"] = 2;
                            addRecord["permissiongroupid"] = 18;
                            ds.Tables[0].Rows.Add(addRecord);
                        }

                        // Group rows are written before permission rows, so a new group 17 or 18
                        // exists before the permissions that reference it are inserted.
                        dbAdapterPermissionGroup.Update(dsCount);
                        dbAdapterPermission.Update(ds);


                // A version number of 0 is treated as "access_configuration does not exist yet":
                // the table is created and seeded with id 1, value 4, 'DB Version'. Any other
                // value updates row 1 to 4, so repeated runs keep the stored version at 4.
                int dataNo = AppLogClass.GetCurrentSqlCeVersion();
                if (dataNo == 0)
                {
                    // The \t is a literal tab inside the SQL text and only counts as whitespace
                    // between column definitions.
                    string sqlPermission = "CREATE TABLE access_configuration(id int NOT NULL CONSTRAINT access_configuration_PK PRIMARY KEY,\tvalue int NULL, descriptions nvarchar(100) NULL)";
                    SqlCeCommand cmdPermission = new SqlCeCommand(sqlPermission, dbConnAccess);
                    cmdPermission.ExecuteNonQuery();

                    string sqlDataVersion = "insert into access_configuration values (1,4,'DB Version')";
                    SqlCeCommand cmdDataVersion = new SqlCeCommand(sqlDataVersion, dbConnAccess);
                    cmdDataVersion.ExecuteNonQuery();
                }
                else
                {
                    string sqlUpdateDataVersion = "UPDATE  access_configuration SET value = 4 WHERE id = 1";
                    SqlCeCommand cmdUpdateDataVersion = new SqlCeCommand(sqlUpdateDataVersion, dbConnAccess);
                    cmdUpdateDataVersion.ExecuteNonQuery();
                }

                //UPDATE DATABASE

                string sqlupdatebasicreporting = "Update access_permission_group set permissiongrouporder=9 where permissiongroupname='Basic Reports' and applicationid=1";
                // Sets Basic Reports to order 9, which overrides the order 8 written when the
                // group row is inserted above, so new and existing databases end with the same
                // order.
                SqlCeCommand cmdupdatebasicreporting = new SqlCeCommand(sqlupdatebasicreporting, dbConnAccess);
                cmdupdatebasicreporting.ExecuteNonQuery();

                //UPDATE DATABASE

                string sqlupdateutilites = "Update access_permission_group set permissiongrouporder=8 where permissiongroupname='Utilities'";
                SqlCeCommand cmdupdateutilites = new SqlCeCommand(sqlupdateutilites, dbConnAccess);
                cmdupdateutilites.ExecuteNonQuery();

                //UPDATE DATABASE

                string sqlupdateterminals= "Update access_permission_group set permissiongrouporder=7 where permissiongroupname='Terminals'";
                SqlCeCommand cmdupdateterminals = new SqlCeCommand(sqlupdateterminals, dbConnAccess);
                cmdupdateterminals.ExecuteNonQuery();

                //UPDATE DATABASE

                string sqlupdateeventlog = "Update access_permission_group set permissiongrouporder=6 where permissiongroupname='Event Logs'";
                SqlCeCommand cmdupdateeventlog = new SqlCeCommand(sqlupdateeventlog, dbConnAccess);
                cmdupdateeventlog.ExecuteNonQuery();

                //UPDATE DATABASE

                string sqlupdatecopygroupaccess = "Update access_permission set permissionorder=3 where permissionname like 'Copy Group Access Right%'";
                // The trailing wildcard means this order change also applies once the name carries
                // the "(Suite Only)" suffix added further down.
                SqlCeCommand cmdcopygroupaccess = new SqlCeCommand(sqlupdatecopygroupaccess, dbConnAccess);
                cmdcopygroupaccess.ExecuteNonQuery();

                //UPDATE DATABASE

                string sqlupdatecopytrigger = "Update access_permission set permissionorder=4 where permissionname like 'Copy Trigger%'";
                SqlCeCommand cmdcopytrigger = new SqlCeCommand(sqlupdatecopytrigger, dbConnAccess);
                cmdcopytrigger.ExecuteNonQuery();

                //UPDATE DATABASE

                string sqlupdaterollcall = "Update access_permission set permissionname='User Status Report' where permissionname='Roll Call Report'";
                // Because this runs after the permission inserts have been written, a "Roll Call
                // Report" row inserted in this same run ends up named "User Status Report".
                SqlCeCommand cmdupdaterollcall = new SqlCeCommand(sqlupdaterollcall, dbConnAccess);
                cmdupdaterollcall.ExecuteNonQuery();

                //UPDATE DATABASE

                string sqlupdatesystemconfig = "Update access_permission set permissionname='System Configuration' where permissionname='System Update'";
                SqlCeCommand cmdupdatesystemconfig = new SqlCeCommand(sqlupdatesystemconfig, dbConnAccess);
                cmdupdatesystemconfig.ExecuteNonQuery();

                //UPDATE DATABASE

                string sqlupdaterecserver = "Update access_permission set permissionname='Edit/Delete Server (Suite Only)' where permissionname like 'Edit/Delete Server'";
                // A LIKE with no wildcard works as an equality test. After the rename, the new
                // name no longer matches, so each of these renames takes effect once.
                SqlCeCommand cmdupdaterecserver = new SqlCeCommand(sqlupdaterecserver, dbConnAccess);
                cmdupdaterecserver.ExecuteNonQuery();

                //UPDATE DATABASE

                string sqlupdatecopyterminal = "Update access_permission set permissionname='Copy Terminal User (Suite Only)' where permissionname like 'Copy Terminal User'";
                SqlCeCommand cmdupdatecopyterminal = new SqlCeCommand(sqlupdatecopyterminal, dbConnAccess);
                cmdupdatecopyterminal.ExecuteNonQuery();

                //UPDATE DATABASE

                string sqlupdatecopygroupaccr = "Update access_permission set permissionname='Copy Group Access Right (Suite Only)' where permissionname like 'Copy Group Access Right'";
                SqlCeCommand cmdupdatecopygroupaccr = new SqlCeCommand(sqlupdatecopygroupaccr, dbConnAccess);
                cmdupdatecopygroupaccr.ExecuteNonQuery();

                //UPDATE DATABASE

                string sqlupdatecopytrigger1 = "Update access_permission set permissionname='Copy Trigger (Suite Only)' where permissionname like 'Copy Trigger'";
                SqlCeCommand cmdupdatecopytrigger1 = new SqlCeCommand(sqlupdatecopytrigger1, dbConnAccess);
                cmdupdatecopytrigger1.ExecuteNonQuery();

                //UPDATE DATABASE

                string sqlupdatebulk = "Update access_permission set permissionname='Bulk Changes On Users (Suite Only)' where permissionname like 'Bulk Changes On Users'";
                SqlCeCommand cmdupdatebulk = new SqlCeCommand(sqlupdatebulk, dbConnAccess);
                cmdupdatebulk.ExecuteNonQuery();

                //UPDATE DATABASE

                string sqlupdaterecterminal = "Update access_permission set permissionname='Add/Remove User To Terminal (Suite Only)' where permissionname like 'Add/Remove User To Terminal'";
                SqlCeCommand cmdupdaterecterminal = new SqlCeCommand(sqlupdaterecterminal, dbConnAccess);
                cmdupdaterecterminal.ExecuteNonQuery();


                //UPDATE DATABASE

                string sqlupdatereportcnt = "Update access_permission set permissionname='Reports' where permissionname='Report' and permissiongroupid=17";
                // Renames the legacy single "Report" entry in group 17. The "Report%" guard above
                // still recognises the result, so the report set is not inserted again.
                SqlCeCommand cmdupdatereportcnt = new SqlCeCommand(sqlupdatereportcnt, dbConnAccess);
                cmdupdatereportcnt.ExecuteNonQuery();

                string sqlupdatebackup = "Delete from access_permission where permissionname like 'database backup%'";
                // Removes every permission whose name starts with "database backup". Mapping rows
                // that reference those permission IDs are not deleted here.
                SqlCeCommand cmddeletebackup = new SqlCeCommand(sqlupdatebackup, dbConnAccess);
                cmddeletebackup.ExecuteNonQuery();
                    }
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "UpdatePermissionDatabaseSchema exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return;

        }


        /// <summary>
        /// Returns the permissions mapped to the given account. The WHERE clause on access_account
        /// discards the null rows the left joins would produce, so in effect only mapped
        /// permissions come back, and an account with no mappings gives an empty table.
        /// </summary>
        public static DataSet GetAllPermissionByAccountID(int pAccountID, AccessError pError)
        {
            DataSet ds = new DataSet();

            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());


            try
            {
                dbConnAccess.Open();


                string sqlGetPermission = "select access_permission.PermissionID, access_permission.PermissionName, access_permission.PermissionOrder," +
                                            " access_permission.PermissionGroupID, access_permission_group.PermissionGroupName, access_permission_group.ApplicationID, " +
                                            " access_permission_group.PermissionGroupOrder, access_application.ApplicationName from access_permission " + 
                                            " inner join access_permission_group on access_permission.PermissionGroupID = access_permission_group.PermissionGroupID " +
                                            " inner join access_application on access_permission_group.ApplicationID = access_application.ApplicationID " +
                                            " left outer join access_account_permission_mapping on access_account_permission_mapping.PermissionID = access_permission.PermissionID " +
                                            " left outer join access_account on access_account.AccountID = access_account_permission_mapping.AccountID " +
                                            " where access_account.AccountID = @AccountID";

                

                SqlCeCommand cmdGetPermission = new SqlCeCommand(sqlGetPermission, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@AccountID", System.Data.SqlDbType.Int);
                param.Value = pAccountID;
                cmdGetPermission.Parameters.Add(param);


                SqlCeDataAdapter dbGetPermission = new SqlCeDataAdapter(cmdGetPermission);
                dbGetPermission.Fill(ds);

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "GetAllPermissionByAccountID exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return ds;

        }


        /// <summary>
        /// Deletes every permission mapping for the account in one statement. The account row is
        /// left untouched, and an unknown ID deletes nothing without an error.
        /// </summary>
        public static void DeletePermissionByAccountID(int pAccountID, AccessError pError)
        {
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {

                dbConnAccess.Open();

                string sqlDeletePermission = "delete from access_account_permission_mapping where AccountID=@AccountID";
                SqlCeCommand cmdDeletePermission = new SqlCeCommand(sqlDeletePermission, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@AccountID", System.Data.SqlDbType.Int);
                param.Value = pAccountID;
                cmdDeletePermission.Parameters.Add(param);

                cmdDeletePermission.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "DeletePermissionByAccountID exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return;
        }


        /// <summary>
        /// Inserts one AccountID/PermissionID mapping on its own connection. There is no duplicate
        /// check here, so callers adding a full set one permission at a time get no transaction
        /// around the set.
        /// </summary>
        public static void AddPermissionByAccountID(int pAccountID, int pPermissionID, AccessError pError)
        {
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {
                dbConnAccess.Open();

                string sqlAddPermission = "insert into access_account_permission_mapping (AccountID, PermissionID)" +
                                                                    " values (@AccountID, @PermissionID)";
                SqlCeCommand cmdAddPermission = new SqlCeCommand(sqlAddPermission, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@AccountID", System.Data.SqlDbType.Int);
                param.Value = pAccountID;
                cmdAddPermission.Parameters.Add(param);

                param = new SqlCeParameter("@PermissionID", System.Data.SqlDbType.Int);
                param.Value = pPermissionID;
                cmdAddPermission.Parameters.Add(param);

                cmdAddPermission.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "AddPermissionByAccountID exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return;

        }

        /// <summary>
        /// Returns the access_database_setup rows for the application, using the enum's integer
        /// value as ApplicationID. Callers read only Rows[0]. After an error the DataSet has no
        /// tables, which is why callers test pError before indexing.
        /// </summary>
        public static DataSet GetDatabaseSetupByApplicationID(APPLICATON_DATABASE pApplicationDatabase, AccessError pError)
        {

            int pApplication = (int)pApplicationDatabase;

            DataSet ds = new DataSet();

            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());


            try
            {
                dbConnAccess.Open();

                string sqlGetDBSetting = "select * from access_database_setup where ApplicationID = @ApplicationID";

                SqlCeCommand cmdGetDBSetting = new SqlCeCommand(sqlGetDBSetting, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@ApplicationID", System.Data.SqlDbType.Int);
                param.Value = pApplication;
                cmdGetDBSetting.Parameters.Add(param);


                SqlCeDataAdapter dbGetDBSetting = new SqlCeDataAdapter(cmdGetDBSetting);
                dbGetDBSetting.Fill(ds);
                

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "GetDatabaseSetupByApplicationID exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return ds;

        }



        /// <summary>
        /// Overwrites the existing setup row for the application. No row is inserted when none
        /// exists, and zero updated rows is not an error. pDBType is stored as text, and
        /// GetDatabaseSetup later reads it with int.Parse, so it must be the enum's numeric value
        /// written as text.
        /// </summary>
        public static void UpdateDatabaseSetupByApplicationID(APPLICATON_DATABASE pApplicationDatabase, string pDBType, string pDBServer, string pDBDatabase, 
                                                                string pDBUserName, string pDBPassword, AccessError pError)
        {
            int pApplication = (int)pApplicationDatabase;

            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {

                dbConnAccess.Open();

                string sqlUpdateDBSetting = "update access_database_setup set DatabaseType = @DBType, DatabaseServer = @DBServer, " +
                                            " DatabaseName = @DBName, DatabaseUser = @DBUser, DatabasePassword = @DBPassword " +
                                            " where ApplicationID = @ApplicationID";
                SqlCeCommand cmdUpdateDBSetting = new SqlCeCommand(sqlUpdateDBSetting, dbConnAccess);


                SqlCeParameter param = new SqlCeParameter("@DBType", System.Data.SqlDbType.NVarChar, 150);
                param.Value = pDBType;
                cmdUpdateDBSetting.Parameters.Add(param);

                param = new SqlCeParameter("@DBServer", System.Data.SqlDbType.NVarChar, 150);
                param.Value = pDBServer;
                cmdUpdateDBSetting.Parameters.Add(param);

                param = new SqlCeParameter("@DBName", System.Data.SqlDbType.NVarChar, 150);
                param.Value = pDBDatabase;
                cmdUpdateDBSetting.Parameters.Add(param);

                param = new SqlCeParameter("@DBUser", System.Data.SqlDbType.NVarChar, 150);
                param.Value = pDBUserName;
                cmdUpdateDBSetting.Parameters.Add(param);

                param = new SqlCeParameter("@DBPassword", System.Data.SqlDbType.NVarChar, 150);
                param.Value = pDBPassword;
                cmdUpdateDBSetting.Parameters.Add(param);


                param = new SqlCeParameter("@ApplicationID", System.Data.SqlDbType.Int);
                param.Value = pApplication;
                cmdUpdateDBSetting.Parameters.Add(param);

                cmdUpdateDBSetting.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "UpdateDatabaseSetupByApplicationID exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }
        }


        /// <summary>
        /// Connects to the master database with the given credentials and asks db_id for
        /// pDBDatabase. A non-null id gives 1, otherwise 0. Example: an existing name returns true,
        /// an unknown name returns false with pError left clean, and a login failure returns false
        /// with the message in pError.
        /// </summary>
        public static bool CheckSQLDatabaseExistence(string pDBServer, string pDBDatabase, string pDBUserName, string pDBPassword, AccessError pError)
        {
            bool bFolder = false;

            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            string connString = "server=" + pDBServer + ";database=" + "master" + ";uid=" + pDBUserName + ";pwd=" + pDBPassword + ";";

            SqlConnection dbConn = new SqlConnection(connString);

            try
            {
                dbConn.Open();

                // db_id returns NULL for an unknown name, so @status becomes 0 and the read loop
                // leaves the flag false.
                string sqlGetDatabase = "declare @status int if db_id(@DatabaseName) is not null  set @status = 1 else set @status = 0 select @status ";
                SqlCommand cmdGetDatabase = new SqlCommand(sqlGetDatabase, dbConn);
                cmdGetDatabase.Parameters.AddWithValue("@DatabaseName", (object)pDBDatabase ?? DBNull.Value);

                SqlDataReader dr = cmdGetDatabase.ExecuteReader();

                while (dr.Read())
                {
                   if (dr.GetValue(0).ToString() == "1")
                       bFolder = true;
                }


            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "CheckSQLDatabaseExistence exception: " + ex.Message);
            }
            finally
            {

                dbConn.Close();


            }

            return bFolder;

        }



        /// <summary>
        /// Turns the settings object into a comma-separated string and writes it into the
        /// access_account column chosen by the report enum, for the row of currentLoginName. A null
        /// string, meaning every field was empty, is written as DBNull. An enum value without a
        /// case writes nothing.
        /// </summary>
        public static void SaveRptSetting(RPTSETTING rptName, ObraTra.BelsaNixAccessManager.rptSetting pRptSet, AccessError pError)
        {
            try
            {
                // The string is built once, before the switch, so every report column stores the
                // same 12-field layout that split expects.
                string strToBeSaved = GenerateRptSetingString(pRptSet, pError);

                switch (rptName)
                {
                    case RPTSETTING.FILO:
                        UpdateAccountRptSettingFILO(ControlClass.currentLoginName, strToBeSaved, pError);
                        break;

                    case RPTSETTING.INOUTDETAIL:
                        UpdateAccountRptSettingInOutDetail(ControlClass.currentLoginName, strToBeSaved, pError);
                        break;

                    case RPTSETTING.ABSENTPRESENT:
                        UpdateAccountRptSettingAbsentPresent(ControlClass.currentLoginName, strToBeSaved, pError);
                        break;

                    case RPTSETTING.LATE:
                        UpdateAccountRptSettingLate(ControlClass.currentLoginName, strToBeSaved, pError);
                        break;


                    case RPTSETTING.USERSTATUS:
                        UpdateAccountRptSettingUserStatus(ControlClass.currentLoginName, strToBeSaved, pError);
                        break;

                    case RPTSETTING.FIRE:
                        UpdateAccountRptSettingFire(ControlClass.currentLoginName, strToBeSaved, pError);
                        break;

                    case RPTSETTING.AUTOINOUT:
                        UpdateAccountRptSettingAutoInOut(ControlClass.currentLoginName, strToBeSaved, pError);
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);


                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "SaveRptSetting exception: " + ex.Message);

            }
        }

        /// <summary>
        /// Reads back the current login's saved string for one report and rebuilds a rptSetting
        /// from its 12 comma-separated fields. Empty fields become null. An empty or NULL column
        /// returns null. If the login has no row, Rows[0] throws inside the try and the fresh
        /// default object is returned, with the error in pError.
        /// </summary>
        public static BelsaNixAccessManager.rptSetting split(RPTSETTING pRptName, AccessError pError)
        {
            BelsaNixAccessManager.rptSetting rptSet = new BelsaNixAccessManager.rptSetting();
            try
            {
                DataSet dsRptSetting = GetReportSetting(ControlClass.currentLoginName, pError);

                string strReportSetting = string.Empty;

                switch (pRptName)
                {
                    case RPTSETTING.FILO:
                        // The column names are lowercase, but DataRow lookup ignores case, so they
                        // match the columns selected by GetReportSetting.
                        strReportSetting = dsRptSetting.Tables[0].Rows[0]["filo"].ToString();
                        break;

                    case RPTSETTING.INOUTDETAIL:
                        strReportSetting = dsRptSetting.Tables[0].Rows[0]["inoutdetail"].ToString();
                        break;

                    case RPTSETTING.ABSENTPRESENT:
                        strReportSetting = dsRptSetting.Tables[0].Rows[0]["absentpresent"].ToString();
                        break;

                    case RPTSETTING.LATE:
                        strReportSetting = dsRptSetting.Tables[0].Rows[0]["late"].ToString();
                        break;

                    case RPTSETTING.USERSTATUS:
                        strReportSetting = dsRptSetting.Tables[0].Rows[0]["userstatus"].ToString();
                        break;

                    case RPTSETTING.FIRE:
                        strReportSetting = dsRptSetting.Tables[0].Rows[0]["fire"].ToString();
                        break;

                    case RPTSETTING.AUTOINOUT:
                        strReportSetting = dsRptSetting.Tables[0].Rows[0]["autoinout"].ToString();
                        break;
                }

                // A DBNull column turns into "" through ToString, so both NULL and empty mean "no
                // saved setting", and null is returned.
                if (!string.IsNullOrEmpty(strReportSetting))
                {
                    // Eleven commas give twelve parts. Example:
                    // "3,,,True,False,,08:00,17:00,,2,False," gives departmentID 3, overnight
                    // true, absentDays false, startTime "08:00", endTime "17:00", option 2, reset
                    // false, and null for the rest. A string with fewer parts throws
                    // IndexOutOfRange, and the partly filled object is returned.
                    string[] strArray = strReportSetting.Split(',');

                    if (!string.IsNullOrEmpty(strArray[0].ToString()))
                        rptSet.departmentID = Convert.ToInt32(strArray[0]);
                    else
                        rptSet.departmentID = null;

                    if (!string.IsNullOrEmpty(strArray[1].ToString()))
                        rptSet.startDate = Convert.ToDateTime(strArray[1]);
                    else
                        rptSet.startDate = null;


                    if (!string.IsNullOrEmpty(strArray[2].ToString()))
                    {
                        rptSet.endDate = Convert.ToDateTime(strArray[2]);
                    }
                    else
                        rptSet.endDate = null;


                    // Convert.ToBoolean accepts the "True" and "False" text that bool.ToString
                    // produced when the setting was saved.
                    if (!string.IsNullOrEmpty(strArray[3].ToString()))
                        rptSet.overnight = Convert.ToBoolean(strArray[3]);
                    else
                        rptSet.overnight = null;

                    if (!string.IsNullOrEmpty(strArray[4].ToString()))
                        rptSet.absentDays = Convert.ToBoolean(strArray[4]);
                    else
                        rptSet.absentDays = null;




                    if (!string.IsNullOrEmpty(strArray[5].ToString()))
                        rptSet.excludeDays = strArray[5];
                    else
                        rptSet.excludeDays = null;

                    if (!string.IsNullOrEmpty(strArray[6].ToString()))
                        rptSet.startTime = strArray[6];
                    else
                        rptSet.startTime = null;

                    if (!string.IsNullOrEmpty(strArray[7].ToString()))
                        rptSet.endTime = strArray[7];
                    else
                        rptSet.endTime = null;

                    if (!string.IsNullOrEmpty(strArray[8].ToString()))
                        rptSet.eventTrigger = strArray[8];
                    else
                        rptSet.eventTrigger = null;

                    // option is parsed as a 32-bit integer. Text that is not a whole number throws
                    // FormatException, and the fields already set are kept.
                    if (!string.IsNullOrEmpty(strArray[9].ToString()))
                        rptSet.option = Convert.ToInt32(strArray[9]);
                    else
                        rptSet.option = null;

                    if (!string.IsNullOrEmpty(strArray[10].ToString()))
                        rptSet.reset = Convert.ToBoolean(strArray[10]);
                    else
                        rptSet.reset = null;

                    if (!string.IsNullOrEmpty(strArray[11].ToString()))
                        rptSet.resetTime = strArray[11];
                    else
                        rptSet.resetTime = null;
                }
                else
                {
                    rptSet = null;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "split report setting exception: " + ex.Message);

            }

            return rptSet;

        }

        /// <summary>
        /// Concatenates the 12 fields in the fixed order split reads them. Null nullable values and
        /// null strings add nothing, so an empty setting becomes ",,,,,,,,,,,". When all 12 fields
        /// are empty the result is replaced by null, which the update methods store as DBNull.
        /// </summary>
        private static string GenerateRptSetingString(BelsaNixAccessManager.rptSetting pRptSet, AccessError pError)
        {
            string sRptSetString = string.Empty;
            try
            {
                sRptSetString = sRptSetString + pRptSet.departmentID + ",";
                sRptSetString = sRptSetString + pRptSet.startDate + ",";
                sRptSetString = sRptSetString + pRptSet.endDate + ",";
                sRptSetString = sRptSetString + pRptSet.overnight + ",";
                sRptSetString = sRptSetString + pRptSet.absentDays + ",";
                sRptSetString = sRptSetString + pRptSet.excludeDays + ",";
                sRptSetString = sRptSetString + pRptSet.startTime + ",";
                sRptSetString = sRptSetString + pRptSet.endTime + ",";
                sRptSetString = sRptSetString + pRptSet.eventTrigger + ",";
                sRptSetString = sRptSetString + pRptSet.option + ",";
                sRptSetString = sRptSetString + pRptSet.reset + ",";
                sRptSetString = sRptSetString + pRptSet.resetTime;

                // ToString on a nullable with no value returns "", so each nullable field passes
                // IsNullOrEmpty exactly when it is null. The string fields are tested directly.
                if (string.IsNullOrEmpty(pRptSet.departmentID.ToString()) && string.IsNullOrEmpty(pRptSet.startDate.ToString()) &&
                     string.IsNullOrEmpty(pRptSet.endDate.ToString()) && string.IsNullOrEmpty(pRptSet.overnight.ToString()) &&
                     string.IsNullOrEmpty(pRptSet.absentDays.ToString()) && string.IsNullOrEmpty(pRptSet.excludeDays) &&
                     string.IsNullOrEmpty(pRptSet.startTime) && string.IsNullOrEmpty(pRptSet.endTime) &&
                     string.IsNullOrEmpty(pRptSet.eventTrigger) && string.IsNullOrEmpty(pRptSet.option.ToString()) &&
                     string.IsNullOrEmpty(pRptSet.reset.ToString()) && string.IsNullOrEmpty(pRptSet.resetTime))
                {
                    sRptSetString = null;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "GenerateRptSetingString exception: " + ex.Message);

            }

            return sRptSetString;
        }

        /// <summary>
        /// Writes the serialized FILO setting for every row with this login, converting null to
        /// DBNull. The value is bound as NVarChar(255), which is the room the 12-field string has.
        /// An unknown login updates nothing and reports no error.
        /// </summary>
        private static void UpdateAccountRptSettingFILO(string pAccountLogin, string pReportSetting, AccessError pError)
        {
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {
                dbConnAccess.Open();

                string sqlUpdateAccount = "update access_account set FILO=@ReportSetting where AccountLogin=@AccountLogin";
                SqlCeCommand cmdUpdateAccount = new SqlCeCommand(sqlUpdateAccount, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@ReportSetting", System.Data.SqlDbType.NVarChar, 255);
                if (pReportSetting == null)
                    param.Value = DBNull.Value;
                else
                    param.Value = pReportSetting;
                cmdUpdateAccount.Parameters.Add(param);

                param = new SqlCeParameter("@AccountLogin", System.Data.SqlDbType.NVarChar, 50);
                param.Value = pAccountLogin;
                cmdUpdateAccount.Parameters.Add(param);

                cmdUpdateAccount.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "UpdateAccountRptSettingFILO exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return;
        }

        /// <summary>
        /// Same update as the FILO variant but targets the InOutDetail column. SaveRptSetting
        /// selects it for the INOUTDETAIL report.
        /// </summary>
        private static void UpdateAccountRptSettingInOutDetail(string pAccountLogin, string pReportSetting, AccessError pError)
        {
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {
                dbConnAccess.Open();

                string sqlUpdateAccount = "update access_account set InOutDetail=@ReportSetting where AccountLogin=@AccountLogin";
                SqlCeCommand cmdUpdateAccount = new SqlCeCommand(sqlUpdateAccount, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@ReportSetting", System.Data.SqlDbType.NVarChar, 255);
                if (pReportSetting == null)
                    param.Value = DBNull.Value;
                else
                    param.Value = pReportSetting;
                cmdUpdateAccount.Parameters.Add(param);

                param = new SqlCeParameter("@AccountLogin", System.Data.SqlDbType.NVarChar, 50);
                param.Value = pAccountLogin;
                cmdUpdateAccount.Parameters.Add(param);

                cmdUpdateAccount.ExecuteNonQuery();

            }
            catch (Exception ex)
            {                
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "UpdateAccountRptSettingInOutDetail exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return;
        }

        /// <summary>
        /// Same pattern, writing the AbsentPresent column used for the ABSENTPRESENT report.
        /// </summary>
        private static void UpdateAccountRptSettingAbsentPresent(string pAccountLogin, string pReportSetting, AccessError pError)
        {
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {
                dbConnAccess.Open();

                string sqlUpdateAccount = "update access_account set AbsentPresent=@ReportSetting where AccountLogin=@AccountLogin";
                SqlCeCommand cmdUpdateAccount = new SqlCeCommand(sqlUpdateAccount, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@ReportSetting", System.Data.SqlDbType.NVarChar, 255);
                if (pReportSetting == null)
                    param.Value = DBNull.Value;
                else
                    param.Value = pReportSetting;
                cmdUpdateAccount.Parameters.Add(param);

                param = new SqlCeParameter("@AccountLogin", System.Data.SqlDbType.NVarChar, 50);
                param.Value = pAccountLogin;
                cmdUpdateAccount.Parameters.Add(param);

                cmdUpdateAccount.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "UpdateAccountRptSettingAbsentPresent exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return;
        }


        /// <summary>
        /// Same pattern, writing the Late column that split reads as "late".
        /// </summary>
        private static void UpdateAccountRptSettingLate(string pAccountLogin, string pReportSetting, AccessError pError)
        {
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {
                dbConnAccess.Open();

                string sqlUpdateAccount = "update access_account set Late=@ReportSetting where AccountLogin=@AccountLogin";
                SqlCeCommand cmdUpdateAccount = new SqlCeCommand(sqlUpdateAccount, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@ReportSetting", System.Data.SqlDbType.NVarChar, 255);
                if (pReportSetting == null)
                    param.Value = DBNull.Value;
                else
                    param.Value = pReportSetting;
                cmdUpdateAccount.Parameters.Add(param);

                param = new SqlCeParameter("@AccountLogin", System.Data.SqlDbType.NVarChar, 50);
                param.Value = pAccountLogin;
                cmdUpdateAccount.Parameters.Add(param);

                cmdUpdateAccount.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "UpdateAccountRptSettingLate exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return;
        }


        /// <summary>
        /// Same pattern, writing the UserStatus column that split reads as "userstatus".
        /// </summary>
        private static void UpdateAccountRptSettingUserStatus(string pAccountLogin, string pReportSetting, AccessError pError)
        {
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {
                dbConnAccess.Open();

                string sqlUpdateAccount = "update access_account set UserStatus=@ReportSetting where AccountLogin=@AccountLogin";

                SqlCeCommand cmdUpdateAccount = new SqlCeCommand(sqlUpdateAccount, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@ReportSetting", System.Data.SqlDbType.NVarChar, 255);
                if (pReportSetting == null)
                    param.Value = DBNull.Value;
                else
                    param.Value = pReportSetting;
                cmdUpdateAccount.Parameters.Add(param);

                param = new SqlCeParameter("@AccountLogin", System.Data.SqlDbType.NVarChar, 50);
                param.Value = pAccountLogin;
                cmdUpdateAccount.Parameters.Add(param);

                cmdUpdateAccount.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "UpdateAccountRptSettingUserStatus exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return;
        }

        /// <summary>
        /// Same pattern, writing the Fire column that split reads as "fire".
        /// </summary>
        private static void UpdateAccountRptSettingFire(string pAccountLogin, string pReportSetting, AccessError pError)
        {
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {
                dbConnAccess.Open();

                string sqlUpdateAccount = "update access_account set Fire=@ReportSetting where AccountLogin=@AccountLogin";
                SqlCeCommand cmdUpdateAccount = new SqlCeCommand(sqlUpdateAccount, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@ReportSetting", System.Data.SqlDbType.NVarChar, 255);
                if (pReportSetting == null)
                    param.Value = DBNull.Value;
                else
                    param.Value = pReportSetting;
                cmdUpdateAccount.Parameters.Add(param);

                param = new SqlCeParameter("@AccountLogin", System.Data.SqlDbType.NVarChar, 50);
                param.Value = pAccountLogin;
                cmdUpdateAccount.Parameters.Add(param);

                cmdUpdateAccount.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "UpdateAccountRptSettingFire exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return;
        }


        /// <summary>
        /// Same pattern, writing the AutoInOut column that split reads as "autoinout".
        /// </summary>
        private static void UpdateAccountRptSettingAutoInOut(string pAccountLogin, string pReportSetting, AccessError pError)
        {
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {
                dbConnAccess.Open();

                string sqlUpdateAccount = "update access_account set AutoInOut=@ReportSetting where AccountLogin=@AccountLogin";

                SqlCeCommand cmdUpdateAccount = new SqlCeCommand(sqlUpdateAccount, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@ReportSetting", System.Data.SqlDbType.NVarChar, 255);
                if (pReportSetting == null)
                    param.Value = DBNull.Value;
                else
                    param.Value = pReportSetting;
                cmdUpdateAccount.Parameters.Add(param);

                param = new SqlCeParameter("@AccountLogin", System.Data.SqlDbType.NVarChar, 50);
                param.Value = pAccountLogin;
                cmdUpdateAccount.Parameters.Add(param);

                cmdUpdateAccount.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "UpdateAccountRptSettingAutoInOut exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return;
        }

        /// <summary>
        /// Selects the seven report-setting columns for the login, so split can pick one by name. A
        /// login that matches nothing gives an empty table. An error gives a DataSet with no
        /// tables, and split's Rows[0] access then throws into its own catch.
        /// </summary>
        private static DataSet GetReportSetting(string pLoginUser, AccessError pError)
        {
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            DataSet ds = new DataSet();

            SqlCeConnection dbConnAccess = new SqlCeConnection(GetConfigConnectionString());

            try
            {
                dbConnAccess.Open();

                string sqlGetAccountRptSetting = "select filo, inoutdetail, absentpresent, late, userstatus, fire, autoinout from access_account where accountlogin = @AccountLogin";
                SqlCeCommand cmdGetAccountRptSetting = new SqlCeCommand(sqlGetAccountRptSetting, dbConnAccess);
                SqlCeParameter param = new SqlCeParameter("@AccountLogin", System.Data.SqlDbType.NVarChar, 50);
                param.Value = pLoginUser;
                cmdGetAccountRptSetting.Parameters.Add(param);

                SqlCeDataAdapter dbGetAccountRptSetting = new SqlCeDataAdapter(cmdGetAccountRptSetting);
                dbGetAccountRptSetting.Fill(ds);

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage(ex.Message);

                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "GetReportSetting exception: " + ex.Message);

            }
            finally
            {
                dbConnAccess.Close();
            }

            return ds;

        }

       

    }
}
