/*
 * Manages licensing by reading and writing two password-protected SQL Server Compact databases in
 * the machine-wide common application data folder. One database holds terminal rows and an update
 * log; the other holds encrypted activation keys indexed by ACCESS_KEY value. Keys are strings
 * encrypted with CryptorEngine that decode either to a comma-separated
 * mac,date,type,terminals,users record or to an older fixed-width form. SplitKey parses both forms
 * into an ActivationKeyObj and GenerateActivationKey writes the comma form; validation compares a
 * key's mac field with MD5 hashes of this machine's active network adapters.
 * UploadedLicenseFileName must be set before PatchLicenseFile merges terminals from an uploaded
 * database.
 */
using System;
using System.Collections;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Data.SqlServerCe;
using System.IO;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;

using System.Net.NetworkInformation;

using System.Security.Cryptography;
using BlowfishNET;


namespace ObraTra.Account
{
    public class LicenseClass
    {
        /// <summary>
        /// Folder and file paths for a separate engine licence file: the target sits under the
        /// machine-wide common application data folder, and the source copy of the same file name
        /// sits in the data folder beside the application.
        /// </summary>
        public static String InnovatricsFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Innovatrics";
        public static String InnovatricsLicense = InnovatricsFolder + "\\iengine.lic";
        public static String InnovatricssourceLicense = AppDomain.CurrentDomain.BaseDirectory + "\\data\\iengine.lic";

        /// <summary>
        /// Root folder for the licence databases; the source* paths point at copies in the
        /// application's data folder, the others point under this folder, and
        /// licenseKeyDatabaseFile and desLicenseKeyDatabaseFile resolve to the same path.
        /// </summary>
        public static String commonFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Belsanix\\AccessManager";
        public static String licenseDatabaseFile = commonFolder + "\\AccessManager.lc";
        public static String desLicenseKeyDatabaseFile = commonFolder + "\\AccessManager_ac";
        public static String sourceLicenseKeyDatabaseFile = AppDomain.CurrentDomain.BaseDirectory + "\\data\\AccessManager_ac";
        public static String licenseKeyDatabaseFile = commonFolder + "\\AccessManager_ac";
        public static String sourceLicenseDatabaseFile = AppDomain.CurrentDomain.BaseDirectory + "\\data\\AccessManager.lc";
        public static String tempLicenseFolder = commonFolder + "\\temp";

        /// <summary>
        /// Backing store for UploadedLicenseFileName; it is static, so one value is shared by all
        /// callers, and it stays empty until set.
        /// </summary>
        private static String uploadedLicenseFileNamePath = "";

        public LicenseClass()
        {
        }

        /// <summary>
        /// Connection string for the terminal and update-log database at licenseDatabaseFile,
        /// opened in shared-read file mode.
        /// </summary>
        private static String GetConfigConnectionString()
        {
            return "Data Source= " + licenseDatabaseFile + ";Password=LICENSE_DB_PASSWORD;File Mode=shared read;Persist Security Info=False;";
        }

        /// <summary>
        /// Connection string for the activation-key database used by GetActivationKey,
        /// SaveActivationKey and UpdateActivationKey.
        /// </summary>
        private static String GetActivateKeyConnectionString()
        {
            return "Data Source= " + licenseKeyDatabaseFile + ";Password=KEY_DB_PASSWORD;File Mode=shared read;Persist Security Info=False;";
        }

        /// <summary>
        /// Path of an uploaded licence database; PatchLicenseFile builds its second connection from
        /// this value, so it must be set before that call.
        /// </summary>
        public static String UploadedLicenseFileName
        {
            get { return uploadedLicenseFileNamePath; }
            set { uploadedLicenseFileNamePath = value; }
        }

        /// <summary>
        /// Reads every access_update_log row from the given database file, newest Timestamp first,
        /// into the returned DataSet. On failure the message goes to pError when it is not null and
        /// to the log, and an empty DataSet is returned instead of an exception.
        /// </summary>
        public static DataSet GetLicenseUpdateLog(String pDatabaseFileName, AccessError pError)
        {
            DataSet ds = new DataSet();

            // SQL Server Compact refuses to run inside an ASP.NET host unless this AppDomain flag
            // is set, so each method that opens a database sets it first.
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);
            String connectionString = "Data Source= " + pDatabaseFileName + ";Password=LICENSE_DB_PASSWORD;File Mode=shared read;Persist Security Info=False;";
            SqlCeConnection conn = new SqlCeConnection(connectionString);
            try
            {
                conn.Open();
                String sql = "select * from access_update_log order by Timestamp desc";
                SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                SqlCeDataAdapter adapter = new SqlCeDataAdapter(cmd);
                adapter.Fill(ds);
            }
            catch (Exception e)
            {
                if (pError != null) pError.SetErrorMessage(e.Message);
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "GetLicenseUpdateLog, fileName:[" + pDatabaseFileName + "] exception: " + e.Message);
            }
            finally
            {
                // Close sits in finally so the database file is released on both success and
                // error.
                conn.Close();
            }
            return ds;
        }

        /// <summary>
        /// Returns all access_application rows ordered by ApplicationID from the licence database,
        /// or an empty DataSet after recording the error.
        /// </summary>
        public static DataSet GetApplication(AccessError pError)
        {
            DataSet ds = new DataSet();

            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection conn = new SqlCeConnection(GetConfigConnectionString());
            try
            {
                conn.Open();
                String sql = "select * from access_application order by ApplicationID asc";
                SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                SqlCeDataAdapter adapter = new SqlCeDataAdapter(cmd);
                adapter.Fill(ds);
            }
            catch (Exception e)
            {
                if (pError != null) pError.SetErrorMessage(e.Message);
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "GetApplication exception: " + e.Message);
            }
            finally
            {
                conn.Close();
            }
            return ds;
        }

        /// <summary>
        /// Merges terminal serial numbers from the uploaded database into the local licence
        /// database and records who did it. Rows are matched on TerminalSN; only TerminalSN and
        /// datecreated are copied for serials the local table lacks, and existing local rows are
        /// never changed or removed. Any failure stops the merge, goes to pError and the log, and
        /// both connections are closed.
        /// </summary>
        public static void PatchLicenseFile(AccessError pError)
        {
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);
            String connectionString = "Data Source= " + licenseDatabaseFile + ";Password=LICENSE_DB_PASSWORD;File Mode=shared read;Persist Security Info=False;";
            String newconnectionString = "Data Source= " + UploadedLicenseFileName + ";Password=LICENSE_DB_PASSWORD;File Mode=shared read;Persist Security Info=False;";

            SqlCeConnection conn = new SqlCeConnection(connectionString);
            SqlCeConnection newConn = new SqlCeConnection(newconnectionString);

            DataSet ds = new DataSet();
            DataSet newDs = new DataSet();
            try
            {
                conn.Open();
                newConn.Open();

                String sql = "select * from access_terminal order by DateCreated";
                SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                SqlCeDataAdapter adapter = new SqlCeDataAdapter(cmd);
                adapter.Fill(ds);

                SqlCeCommand newCmd = new SqlCeCommand(sql, newConn);
                SqlCeDataAdapter newAdapter = new SqlCeDataAdapter(newCmd);
                newAdapter.Fill(newDs);

                // The command builder derives an INSERT from the SELECT so adapter.Update can
                // write the rows added below; it must be attached before Update runs.
                SqlCeCommandBuilder commandBuilder = new SqlCeCommandBuilder(adapter);
                adapter.InsertCommand = commandBuilder.GetInsertCommand();

                for (int i = 0; i < newDs.Tables[0].Rows.Count; i++)
                {
                    String sn = newDs.Tables[0].Rows[i]["TerminalSN"].ToString();
                    // Single quotes are doubled so a serial containing a quote still forms a valid
                    // DataTable filter expression.
                    String filterExpression = "TerminalSN = '" + sn.Replace("'", "''") + "'";
                    // The lookup runs against ds including rows added earlier in this loop, so a
                    // serial repeated in the uploaded file is added only once.
                    DataRow[] drows = ds.Tables[0].Select(filterExpression);
                    if (drows.Length == 0)
                    {
                        DataRow dr = ds.Tables[0].NewRow();
                        dr["TerminalSN"] = newDs.Tables[0].Rows[i]["TerminalSN"];
                        dr["datecreated"] = newDs.Tables[0].Rows[i]["datecreated"];
                        ds.Tables[0].Rows.Add(dr);
                    }
                }
                // Only the rows added in the loop are in the Added state, so Update issues inserts
                // for just those rows.
                adapter.Update(ds);

                // The log row takes its Timestamp from the database's getdate() and its UpdateBy
                // from ControlClass.currentLoginName.
                String internalSql = "insert into access_update_log(UpdateBy, Timestamp)" +
                            "values (@UpdateBy, getdate())";

                SqlCeCommand sqlCeCmd = new SqlCeCommand(internalSql, conn);
                SqlCeParameter param = new SqlCeParameter("@UpdateBy", SqlDbType.NVarChar, 250);
                param.Value = ControlClass.currentLoginName;
                sqlCeCmd.Parameters.Add(param);
                sqlCeCmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                if (pError != null) pError.SetErrorMessage(e.Message);
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "PatchLicenseFile exception: " + e.Message);
            }
            finally
            {
                conn.Close();
                newConn.Close();
            }
        }

        #region key operation

        //
        // Get number of Terminal Serial number from active database
        //
        private static int GetTerminalSNCount(AccessError pError)
        {
            // Returns the number of access_terminal rows in the licence database: 0 for an empty
            // table, or -1 when the query fails, after recording the error. UpgradeToActivationKey
            // treats -1 like 0 because both are below 1.
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);
            string connectionString = "Data Source= " + licenseDatabaseFile + ";Password=LICENSE_DB_PASSWORD;File Mode=shared read;Persist Security Info=False;";

            SqlCeConnection conn = new SqlCeConnection(connectionString);
            SqlCeDataAdapter da = null;
            DataTable dt = null;
            int iReturn = -1;
            try
            {
                conn.Open();
                string strSql = "select * from access_terminal order by DateCreated";
                da = new SqlCeDataAdapter(strSql, conn);
                dt = new DataTable();
                da.Fill(dt);

                if (dt.Rows.Count >= 1) iReturn = dt.Rows.Count;
                else iReturn = 0;
            }
            catch (Exception e)
            {
                if (pError != null) pError.SetErrorMessage(e.Message);
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "GetTerminalSNCount exception: " + e.Message);
            }
            finally
            {
                conn.Close();
            }
            return iReturn;
        }


        //
        // Get actiavtion key string
        //
        private static string GetActivationKey(ACCESS_KEY keyType)
        {
            // Looks up the row stored under the numeric value of keyType and returns its value
            // column as a string, or null when no row exists. Unlike most methods here, failures
            // are logged and rethrown, so the caller's own catch block decides the outcome.
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection conn = new SqlCeConnection(GetActivateKeyConnectionString());
            SqlCeDataAdapter da = null;
            DataTable dt = null;

            string strKey = string.Empty;
            try
            {
                conn.Open();
                string strSql = "SELECT * FROM access_license_key WHERE id=@Id";

                SqlCeCommand sqlCmd = new SqlCeCommand(strSql, conn);

                SqlCeParameter param = new SqlCeParameter("@Id", SqlDbType.Int);
                param.Value = Convert.ToInt32(keyType);
                sqlCmd.Parameters.Add(param);

                da = new SqlCeDataAdapter(sqlCmd);
                dt = new DataTable();
                da.Fill(dt);

                // Only the first matching row is used.
                if (dt.Rows.Count >= 1) strKey = dt.Rows[0]["value"].ToString();
                else strKey = null;
            }
            catch (Exception e)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "GetActivationKey exception: " + e.Message);
                throw e;
            }
            finally
            {
                conn.Close();
            }
            return strKey;
        }


        //
        // Save the activation key to access_license_key
        //
        private static void SaveActivationKey(ACCESS_KEY keyType, string inputKey)
        {
            // Inserts a new access_license_key row with the enum's numeric value as id and its
            // name as description; every caller shown uses it only after GetActivationKey returned
            // null for that type.
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection conn = new SqlCeConnection(GetActivateKeyConnectionString());

            try
            {
                conn.Open();
                String strSql = "insert into access_license_key(id, value, descriptions) values (@Id, @Value, @Description)";
                SqlCeCommand sqlCmd = new SqlCeCommand(strSql, conn);

                SqlCeParameter param = new SqlCeParameter("@Id", SqlDbType.Int);
                param.Value = Convert.ToInt32(keyType);
                sqlCmd.Parameters.Add(param);

                param = new SqlCeParameter("@Value", SqlDbType.NVarChar, 100);
                param.Value = inputKey;
                sqlCmd.Parameters.Add(param);

                param = new SqlCeParameter("@Description", SqlDbType.NVarChar, 100);
                param.Value = keyType.ToString();
                sqlCmd.Parameters.Add(param);

                sqlCmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "SaveActivationKey exception: " + e.Message);
                throw e;
            }
            finally
            {
                conn.Close();
            }
        }

        //
        // Update the activation key in access_license_key
        //
        private static void UpdateActivationKey(ACCESS_KEY keyType, string inputKey)
        {
            // Overwrites the value and description of the row whose id matches keyType; if no such
            // row exists, the UPDATE affects nothing. Errors are logged and rethrown.
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeConnection conn = new SqlCeConnection(GetActivateKeyConnectionString());

            try
            {
                conn.Open();
                String strSql = "update access_license_key set value=@Value, descriptions=@Description where id=@Id";
                SqlCeCommand sqlCmd = new SqlCeCommand(strSql, conn);

                SqlCeParameter param = new SqlCeParameter("@Id", SqlDbType.Int);
                param.Value = Convert.ToInt32(keyType);
                sqlCmd.Parameters.Add(param);

                param = new SqlCeParameter("@Value", SqlDbType.NVarChar, 100);
                param.Value = inputKey;
                sqlCmd.Parameters.Add(param);

                param = new SqlCeParameter("@Description", SqlDbType.NVarChar, 100);
                param.Value = keyType.ToString();
                sqlCmd.Parameters.Add(param);

                sqlCmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "UpdateActivationKey exception: " + e.Message);
                throw e;
            }
            finally
            {
                conn.Close();
            }
        }

        //
        // Get network card info
        // return: ArraList consist of MAC address of card in string format
        //
        private static ArrayList GetMacAddressList()
        {
            // Collects the physical address of every interface whose status is Up, as hex digits
            // without separators from PhysicalAddress.ToString, in the order the system reports
            // them. Callers that take element 0 depend on that order, and with no active interface
            // the list is empty.
            ArrayList nicList = new ArrayList();
            try
            {
                NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface ni in interfaces)
                {
                    if (ni.OperationalStatus == OperationalStatus.Up)
                    {
                        nicList.Add(ni.GetPhysicalAddress().ToString());
                    }
                }
            }
            catch (Exception e)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "GetMacAddressList exception: " + e.Message);
                throw e;
            }

            return nicList;
        }

        //
        // Generate a new activation key
        //
        private static string GenerateActivationKey(ActivationKeyObj obj)
        {
            // Builds the comma form mac,date,keyType,terminals,users and encrypts it. Counts pass
            // through Convert.ToInt32, so a null count becomes 0 and a padded value such as 00010
            // becomes 10.
            String outputKey = obj.mac + "," + obj.date + "," + obj.keyType + "," + Convert.ToInt32(obj.tCount).ToString() + "," + Convert.ToInt32(obj.uCount).ToString();
            string newKey = CryptorEngine.Encrypt(outputKey, true);
            return newKey;
        }

        //
        // Split the activation key
        // obj: ActivationKeyObj object
        //
        private static void SplitKey(ActivationKeyObj obj, string key)
        {
            // Decrypts key and fills obj from either format, leaving untouched any field that the
            // format lacks. In the comma form, the first five parts are taken in order, and fewer
            // than five parts throws. In the fixed-width form, 32 characters of mac hash and 10
            // characters of date are followed by a tail whose length picks the layout; other tail
            // lengths leave keyType and the counts unset. Any exception is logged and rethrown.
            try
            {
                string outputKey = CryptorEngine.Decrypt(key, true);

                if (outputKey.IndexOf(",") != -1)
                {
                    string[] spl = outputKey.Split(',');
                    obj.mac = spl[0];
                    obj.date = spl[1];
                    obj.keyType = spl[2];
                    obj.tCount = spl[3];
                    obj.uCount = spl[4];
                }
                else
                {
                    // Example: a 55-character string has a 13-character tail after position 42,
                    // read as 1 type character, 5 terminal digits and 7 user digits. A
                    // 54-character string has a 12-character tail with no type character, so its
                    // type defaults to 1.
                    obj.mac = outputKey.Substring(0, 32);
                    obj.date = outputKey.Substring(32, 10);
                    // A 43-character string carries only a type character after the date; a
                    // 42-character string has neither type nor counts and is treated as type 1.
                    if (outputKey.Length == 43)
                    {
                        obj.keyType = outputKey.Substring(42, 1);
                    }
                    else if (outputKey.Length == 42)
                    {
                        obj.keyType = "1";
                    }
                    else if ((outputKey.Substring(42, outputKey.Length - 42)).Length == 13)
                    {
                        obj.keyType = outputKey.Substring(42, 1);
                        obj.tCount = outputKey.Substring(43, 5);
                        obj.uCount = outputKey.Substring(48, 7);
                    }
                    else if ((outputKey.Substring(42, outputKey.Length - 42)).Length == 12)
                    {
                        obj.keyType = "1";
                        obj.tCount = outputKey.Substring(42, 5);
                        obj.uCount = outputKey.Substring(47, 7);
                    }
                }
            }
            catch (Exception e)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "SplitKey exception: " + e.Message);
                throw e;
            }
        }

        //
        // Validate the activation key and return the expiry days
        //
        public static bool ValidateActivationKey(ref string expiryDate, ref ACTIVATION_STATUS keyStatus, AccessError error)
        {
            // Reads the MAIN key, sets keyStatus and expiryDate from its date plus one year, and
            // returns true only if its mac field equals the MD5 hash of an active adapter's
            // address. The return value reflects only the machine match, while expiry is reported
            // through the ref parameters. Any failure, including a missing key table, yields false
            // with the message in error.
            string key = string.Empty;
            bool bRet = false;
            try
            {
                //get activation key string
                key = GetActivationKey(ACCESS_KEY.MAIN);
                if (key != null)
                {
                    ActivationKeyObj obj = new ActivationKeyObj();
                    //split activation key
                    SplitKey(obj, key.Trim());
                    //get expiry date
                    DateTime dt = DateTime.Parse(obj.date).AddYears(1);

                    //calculate days if more than 30 days
                    TimeSpan ts = dt.Subtract(DateTime.UtcNow);
                    // TimeSpan.Days truncates toward zero, so an expiry half a day in the past
                    // still gives 0 and counts as VALID_MAIN. Example: a key dated 350 days ago
                    // has about 15 days left, giving VALID_MAIN with expiryDate 15. With more than
                    // 30 days left, neither ref parameter changes.
                    string strDays = ts.Days.ToString();
                    if (Convert.ToInt32(strDays) <= 30 && Convert.ToInt32(strDays) >= 0)
                    {
                        keyStatus = ACTIVATION_STATUS.VALID_MAIN;
                        expiryDate = strDays;
                    }
                    else if (Convert.ToInt32(strDays) <= 0)
                    {
                        keyStatus = ACTIVATION_STATUS.EXPIRED_MAIN;
                    }
                    //get mac address
                    ArrayList alMac = GetMacAddressList();
                    for (int i = 0; i < alMac.Count; i++)
                    {
                        using (MD5 md5Hash = MD5.Create())
                        {
                            alMac[i] = CryptorEngine.GetMd5Hash(md5Hash, alMac[i].ToString().ToLower());
                        }
                        if (obj.mac.ToLower() == alMac[i].ToString())
                        {
                            bRet = true;
                            break;
                        }
                    }
                }
                else
                {
                    bRet = false;
                }
            }
            catch (Exception e)
            {
                if (error != null) error.SetErrorMessage(e.Message);
                bRet = false;
            }
            return bRet;
        }

        //
        // Validate the RFID activation key
        //
        public static bool ValidateRFIDActivationKey(AccessError error)
        {
            // Returns true only when the RFID key exists, its mac matches an active adapter's
            // hash, and its date plus one year is later than midnight of the current UTC date. The
            // stored date is parsed without a time zone, while today comes from UtcNow. Failures
            // give false with the message in error.
            string key = string.Empty;
            bool bRet = false;
            try
            {
                //get activation key string
                key = GetActivationKey(ACCESS_KEY.RFID);
                if (key != null)
                {
                    ActivationKeyObj obj = new ActivationKeyObj();
                    //split activation key
                    SplitKey(obj, key.Trim());
                    //get expiry date
                    DateTime dt = DateTime.Parse(obj.date).AddYears(1);

                    //get mac address
                    ArrayList alMac = GetMacAddressList();
                    for (int i = 0; i < alMac.Count; i++)
                    {
                        using (MD5 md5Hash = MD5.Create())
                        {
                            alMac[i] = CryptorEngine.GetMd5Hash(md5Hash, alMac[i].ToString().ToLower());
                        }
                        if (obj.mac.ToLower() == alMac[i].ToString())
                        {
                            // Formatting UtcNow as yyyy-MM-dd and parsing it back drops the time
                            // of day, so the key passes only while its expiry date is after today;
                            // on the expiry date itself it fails.
                            if (dt > Convert.ToDateTime(DateTime.UtcNow.ToString("yyyy-MM-dd")))
                            {
                                bRet = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    bRet = false;
                }
            }
            catch (Exception e)
            {
                if (error != null) error.SetErrorMessage(e.Message);
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Reads the DEMO key, which lasts one calendar month from its date, and reports the days
        /// left through expiryDate, with no adapter check. Returns VALID_DEMO while the end date is
        /// after today's UTC midnight and EXPIRED_DEMO otherwise. NO_DEMO_KEY is returned both when
        /// no key is stored and when any step throws.
        /// </summary>
        public static ACTIVATION_STATUS ValidateDemoKey(ref string expiryDate, AccessError error)
        {
            string key = string.Empty;

            try
            {
                //get activation key string
                key = GetActivationKey(ACCESS_KEY.DEMO);
                if (key != null)
                {
                    ActivationKeyObj obj = new ActivationKeyObj();
                    //split activation key
                    SplitKey(obj, key.Trim());
                    //get expiry date
                    DateTime dt = DateTime.Parse(obj.date).AddMonths(1);

                    //calculate days if more than 30 days
                    TimeSpan ts = dt.Subtract(DateTime.UtcNow);
                    // expiryDate is set before the status check, so an expired demo reports zero
                    // or a negative day count.
                    expiryDate = ts.Days.ToString();

                    if (dt > Convert.ToDateTime(DateTime.UtcNow.ToString("yyyy-MM-dd")))
                        return ACTIVATION_STATUS.VALID_DEMO;
                    else
                        return ACTIVATION_STATUS.EXPIRED_DEMO;
                }
                else
                {
                    return ACTIVATION_STATUS.NO_DEMO_KEY;
                }
            }
            catch (Exception e)
            {
                if (error != null) error.SetErrorMessage(e.Message);
            }
            return ACTIVATION_STATUS.NO_DEMO_KEY;
        }

        //
        // Check the activation key, save/update the key
        //
        public static bool ValidateAndSaveNewKey(string actKey, AccessError error, string callFrom)
        {
            // Checks a user-entered key against this machine and stores it under the type it
            // encodes. Only the first active adapter is hashed, so a key issued for another
            // adapter on this machine is rejected. Returns true whenever the key is accepted, even
            // if an existing key with higher counts is kept. Any exception, including having no
            // active adapter, returns false with the full exception text in error.
            string key = string.Empty;
            bool bRet = false;
            try
            {
                //get mac address of this terminal
                ArrayList alMac = GetMacAddressList();
                key = alMac[0].ToString();

                using (MD5 md5Hash = MD5.Create())
                {
                    key = CryptorEngine.GetMd5Hash(md5Hash, key.ToLower());
                }

                ActivationKeyObj obj = new ActivationKeyObj();
                //split activation key
                SplitKey(obj, actKey.Trim());
                if (obj.mac.ToLower() == key.ToLower())
                {
                    // A key that decodes to only mac and date has no type, so it is treated as
                    // type 1.
                    if (String.IsNullOrEmpty(obj.keyType))
                    {
                        obj.keyType = "1";
                    }
                    // Enum.Parse accepts either a member name or its numeric value as text,
                    // ignoring case; an unknown value throws and ends up in error.
                    ACCESS_KEY keyType = (ACCESS_KEY)Enum.Parse(typeof(ACCESS_KEY), obj.keyType, true);
                    // From licensekey.aspx only MAIN keys are accepted, while systemupdate.aspx
                    // accepts any key type; other callers get false.
                    if ((callFrom.ToLower() == "licensekey.aspx" && keyType == ACCESS_KEY.MAIN) || callFrom.ToLower() == "systemupdate.aspx")
                    {
                        String oldKey = GetActivationKey(keyType);
                        String newKey = String.Empty;
                        // A fixed-width key is re-encrypted from the concatenation of its parsed
                        // fields, so a 42-character key gains the defaulted type 1 and is stored
                        // in the 43-character layout. Comma-form keys are stored exactly as
                        // entered.
                        if (CryptorEngine.Decrypt(actKey, true).IndexOf(",") == -1)
                        {
                            String inputKey = String.Empty;
                            if (obj.mac != null) inputKey = obj.mac;
                            if (obj.date != null) inputKey += obj.date;
                            if (obj.keyType != null) inputKey += obj.keyType;
                            if (obj.tCount != null) inputKey += obj.tCount;
                            if (obj.uCount != null) inputKey += obj.uCount;

                            newKey = CryptorEngine.Encrypt(inputKey, true);
                        }

                        String outputKey = String.Empty;
                        if (CryptorEngine.Decrypt(actKey, true).IndexOf(",") == -1)
                        {
                            outputKey = newKey;
                        }
                        else
                        {
                            outputKey = actKey;
                        }
                        if (oldKey == null)
                        {
                            //save new key to access_license_key
                            SaveActivationKey(keyType, outputKey);
                            bRet = true;
                        }
                        else
                        {
                            ActivationKeyObj oldObj = new ActivationKeyObj();
                            SplitKey(oldObj, oldKey.Trim());
                            // The new key is written only if neither its terminal count nor its
                            // user count is lower than the stored key's, and a missing count
                            // parses as 0 through Convert.ToInt32. Example: a stored 20/100000
                            // against a new 15/100000 keeps the stored key.
                            if (Convert.ToInt32(oldObj.tCount) <= Convert.ToInt32(obj.tCount) &&
                                Convert.ToInt32(oldObj.uCount) <= Convert.ToInt32(obj.uCount))
                            {
                                //update new key to access_license_key
                                UpdateActivationKey(keyType, outputKey);
                            }
                            bRet = true;

                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (error != null) error.SetErrorMessage(e.ToString());
            }
            return bRet;
        }

        /// <summary>
        /// Accepts a demo key, with no adapter check, if the current local time lies between its
        /// date and one month later. The stored key is rewritten in comma form with today's local
        /// date, so the month checked by ValidateDemoKey starts from the day of saving. Missing
        /// counts are written as 10 terminals and 3000 users.
        /// </summary>
        public static bool ValidateAndSaveNewDemoKey(string DemoKey, AccessError error, string callFrom)
        {
            bool bRet = false;

            try
            {
                string outputKey = string.Empty;

                ActivationKeyObj obj = new ActivationKeyObj();
                //split activation key
                SplitKey(obj, DemoKey.Trim());
                DateTime dt = DateTime.Parse(obj.date).AddMonths(1);

                if (DateTime.Now >= Convert.ToDateTime(obj.date) && DateTime.Now <= dt)
                {
                    ACCESS_KEY keyType = (ACCESS_KEY)Enum.Parse(typeof(ACCESS_KEY), obj.keyType, true);
                    // Same caller rule as ValidateAndSaveNewKey: licensekey.aspx accepts only DEMO
                    // keys, and systemupdate.aspx accepts any type.
                    if ((callFrom.ToLower() == "licensekey.aspx" && keyType == ACCESS_KEY.DEMO) || callFrom.ToLower() == "systemupdate.aspx")
                    {
                        if (obj.tCount != null && obj.uCount != null)
                            outputKey = CryptorEngine.Encrypt(obj.mac.Trim() + "," + DateTime.Now.ToString("yyyy-MM-dd").Trim() + "," + obj.keyType + "," + Convert.ToInt32(obj.tCount).ToString() + "," + Convert.ToInt32(obj.uCount).ToString(), true);
                        else
                            outputKey = CryptorEngine.Encrypt(obj.mac.Trim() + "," + DateTime.Now.ToString("yyyy-MM-dd").Trim() + "," + obj.keyType + "," + 10 + "," + 3000, true);

                        string oldKey = GetActivationKey(keyType);

                        if (oldKey == null)
                        {
                            //save new key to access_license_key
                            SaveActivationKey(keyType, outputKey);
                            bRet = true;
                        }
                        else
                        {
                            ActivationKeyObj oldObj = new ActivationKeyObj();
                            SplitKey(oldObj, oldKey.Trim());
                            // The comparison uses the parsed counts rather than the 10 and 3000
                            // written for keys without counts. Such a key therefore compares as
                            // 0/0 and replaces a stored key only if that key's counts are also 0
                            // or absent.
                            if (Convert.ToInt32(oldObj.tCount) <= Convert.ToInt32(obj.tCount) &&
                                Convert.ToInt32(oldObj.uCount) <= Convert.ToInt32(obj.uCount))
                            {
                                //update new key to access_license_key
                                UpdateActivationKey(keyType, outputKey);
                            }
                            bRet = true;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                if (error != null) error.SetErrorMessage(e.ToString());
            }

            return bRet;
        }

        //
        // Get product activation key
        //
        public static string GetProductKey(AccessError error)
        {

            // Returns the upper-case MD5 hex of the first active adapter's lowercased address, the
            // value a key's mac field must match ignoring case. On failure, including having no
            // active adapter, it returns an empty string with the message in error.
            string key = "";
            try
            {
                ArrayList alMac = GetMacAddressList();
                key = alMac[0].ToString();

                using (MD5 md5Hash = MD5.Create())
                {
                    key = CryptorEngine.GetMd5Hash(md5Hash, key.ToLower()).ToUpper();
                }
            }
            catch (Exception e)
            {
                if (error != null) error.SetErrorMessage(e.Message);
            }

            return key;
        }

        //
        // Upgrade the main activation key with terminal and user count
        //
        public static void UpgradeToActivationKey(ActivationKeyObj obj, AccessError error)
        {
            // Creates or extends the stored MAIN key with a terminal count derived from the
            // access_terminal table, always setting the user count to 100000. With no MAIN key and
            // at least one terminal, a new key is built for this machine and today's local date.
            // With an existing key whose parse left tCount null and mac set, only the count is
            // filled in and the key is rewritten in comma form. Failures are recorded, not thrown.
            try
            {
                string key = "";
                int tCount = GetTerminalSNCount(error);

                //get existing product key
                string oldKey = GetActivationKey(ACCESS_KEY.MAIN);
                if (oldKey != null)
                {
                    //split activation key
                    SplitKey(obj, oldKey);
                }

                //no need to count user anymore
                obj.uCount = 100000.ToString().Trim();

                if (tCount >= 1 && oldKey == null)
                {
                    //round off terminal count
                    int div5 = tCount % 5;
                    tCount = (5 - div5) + tCount;
                    obj.tCount = tCount.ToString().Trim();

                    //get mac address of this terminal
                    ArrayList alMac = GetMacAddressList();
                    key = alMac[0].ToString();

                    using (MD5 md5Hash = MD5.Create())
                    {
                        key = CryptorEngine.GetMd5Hash(md5Hash, key.ToLower());
                    }
                    obj.mac = key.Trim().ToLower();
                    obj.date = System.DateTime.Now.ToString("yyyy-MM-dd");
                    // keyType is stored as the numeric value of MAIN, which Enum.Parse in the save
                    // methods reads back.
                    obj.keyType = Convert.ToInt32(ACCESS_KEY.MAIN).ToString();

                    //generate new activation key
                    key = GenerateActivationKey(obj);

                    //save new key to access_license_key
                    SaveActivationKey(ACCESS_KEY.MAIN, key);
                }
                else if (tCount >= 1 && oldKey != null && obj.tCount == null && obj.mac != null)
                {
                    //round off terminal count
                    int div5 = tCount % 5;
                    tCount = (5 - div5) + tCount;
                    obj.tCount = tCount.ToString().Trim();

                    //generate new activation key
                    key = GenerateActivationKey(obj);

                    //update new key to access_license_key
                    UpdateActivationKey(ACCESS_KEY.MAIN, key);

                }
                else if (tCount < 1 && oldKey != null && obj.tCount == null && obj.mac != null)
                {
                    obj.tCount = "10";

                    //generate new activation key
                    key = GenerateActivationKey(obj);

                    //update new key to access_license_key
                    UpdateActivationKey(ACCESS_KEY.MAIN, key);
                }
            }
            catch (Exception e)
            {
                if (error != null) error.SetErrorMessage(e.ToString());
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "UpgradeToActivationKey exception: " + e.Message);
            }
        }

        //
        // Upgrade the demo key with terminal and user count
        //
        public static void UpgradeToDemoKey(ActivationKeyObj obj, AccessError error)
        {
            // Fills in 10 terminals and 3000 users on a stored DEMO key whose parse produced
            // neither count, rewriting it in comma form with its original mac, date and type.
            // Comma-form keys always carry counts, so only fixed-width keys without counts are
            // changed. obj is overwritten with the stored key's fields.
            try
            {
                //get existing demo key
                string demoKey = GetActivationKey(ACCESS_KEY.DEMO);
                if (demoKey != null)
                {
                    //split activation key
                    SplitKey(obj, demoKey);

                    if (obj.tCount == null && obj.uCount == null)
                    {
                        string outputKey = string.Empty;

                        obj.tCount = 10.ToString().Trim();
                        obj.uCount = 3000.ToString().Trim();

                        outputKey = GenerateActivationKey(obj);

                        //save new key to access_license_key
                        UpdateActivationKey(ACCESS_KEY.DEMO, outputKey);
                    }
                }
            }
            catch (Exception e)
            {
                if (error != null) error.SetErrorMessage(e.ToString());
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "UpgradeToDemoKey exception: " + e.Message);
            }
        }

        //
        // Upgrade activation key format from {mac}date to new format
        //
        public static void UpgradeKeyFormat(ACCESS_KEY keyType, AccessError error)
        {
            // Rewrites a stored fixed-width key of the given type into the comma form, keeping its
            // fields. Only keys that carry both counts are converted, except RFID keys, which are
            // converted regardless and get 0 for any missing count. Comma-form keys and missing
            // keys are left alone, and failures are recorded, not thrown.
            ActivationKeyObj obj = null;

            try
            {
                //get oldkey string
                string oldKey = GetActivationKey(keyType);
                if (oldKey != null)//old key exist
                {
                    if (CryptorEngine.Decrypt(oldKey, true).IndexOf(",") == -1)
                    {
                        obj = new ActivationKeyObj();

                        //split activation key
                        SplitKey(obj, oldKey);

                        if ((obj.tCount != null && obj.uCount != null) || keyType == ACCESS_KEY.RFID)
                        {
                            string outputKey = obj.mac + "," + obj.date + "," + obj.keyType + "," + Convert.ToInt32(obj.tCount).ToString() + "," + Convert.ToInt32(obj.uCount).ToString();
                            string newKey = CryptorEngine.Encrypt(outputKey, true);

                            //update new key to access_license_key
                            UpdateActivationKey(keyType, newKey);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (error != null) error.SetErrorMessage(e.ToString());
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "UpgradeKeyFormat exception: " + e.Message);
            }
        }


        //
        // Get information of limited terminal and user count
        //
        public static void GetLimitedTerminalAndUserCount(ActivationKeyObj obj, AccessError error)
        {
            // Fills obj from the MAIN key, or from the DEMO key when no MAIN key exists, so
            // callers can read the licensed counts. tCount becomes 0 when the key had none, while
            // uCount may stay null; with neither key stored, obj is not touched.
            string key = string.Empty;
            try
            {
                //get activation key string
                key = GetActivationKey(ACCESS_KEY.MAIN);
                if (key == null)
                {
                    key = GetActivationKey(ACCESS_KEY.DEMO);
                }
                if (key != null)
                {
                    //split activation key
                    SplitKey(obj, key.Trim());

                    if (obj.tCount == null) obj.tCount = "0";
                }
            }
            catch (Exception e)
            {
                if (error != null) error.SetErrorMessage(e.Message);
            }
        }

        #endregion key operation
    }

    //
    // Key object 
    //
    public class ActivationKeyObj
    {
        /// <summary>
        /// Every field holds a decrypted key part as text. mac is the MD5 hex of an adapter
        /// address, date is parsed with DateTime.Parse, keyType is an ACCESS_KEY name or number,
        /// and the counts are digit strings. Null marks a part the key did not contain.
        /// </summary>
        public String mac;
        public String date;
        public String keyType;
        public String tCount;
        public String uCount;

        //
        // Default constructor
        //
        public ActivationKeyObj()
        {
            // A null in each field is what SplitKey's callers test to tell which parts a key
            // supplied.
            mac = null;
            date = null;
            keyType = null;
            tCount = null;
            uCount = null;
        }
    }
}


namespace ObraTra.RFID
{
    /// <summary>
    /// Plain data holder for a user's ID, first and last name and an Assets string, with settable
    /// properties and an empty constructor.
    /// </summary>
    public class UserView {
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Assets { get; set; }

        public UserView() { }
    }
}
