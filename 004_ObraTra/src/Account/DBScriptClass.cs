/*
 * Creates and upgrades the application's database schema by running SQL script files against SQL
 * Server, SQL Server Compact or Oracle. Each runner reads a whole script file and splits it into
 * batches with a regular expression: lines starting with GO for the SQL Server family, lines
 * starting with a slash for Oracle. It then executes the batches in order inside one transaction,
 * committed at the end or rolled back on the first exception. Failures are not thrown to the
 * caller; they are written into the AccessError passed in. Upgrades walk version numbers from the
 * one after the current version up to a fixed last version, running one numbered file per version.
 */
using System;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using Oracle.DataAccess.Client;

namespace ObraTra.Account
{
    public class DBScriptClass
    {
        #region Constants

        /// <summary>
        /// Path prefixes for the upgrade scripts; the upgrade loops append the version number and
        /// ".sql", so SQL Server version 13 reads SQLServerDBUpdate_script_13.sql in the data
        /// folder under the application's base directory.
        /// </summary>
        private static string SQLServerScript = AppDomain.CurrentDomain.BaseDirectory + "\\data\\SQLServerDBUpdate_script_";
        private static string SQLCeScript = AppDomain.CurrentDomain.BaseDirectory + "\\data\\SQLCEDBUpdate_script_";
        private static string OracleScript = AppDomain.CurrentDomain.BaseDirectory + "\\data\\OracleDBUPDATE_script_";

        #endregion Constants

        #region Private Methods

        /// <summary>
        /// Wraps a name in square brackets and doubles any closing bracket inside it, so the name
        /// stays a single identifier: my]db becomes [my]]db], and null becomes [].
        /// </summary>
        private static string QuoteSqlIdentifier(string pName)
        {
            return "[" + (pName ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Creates the empty database on its own connection with no transaction, since SQL Server
        /// does not allow CREATE DATABASE inside a user transaction. Any exception is recorded in
        /// pError rather than thrown, and the finally block closes the connection in every case.
        /// </summary>
        private static void CreateDatabaseSQL(string pDBName, string pConnectionString, AccessError pError)
        {

            SqlConnection myConnection = new SqlConnection(pConnectionString);

            try
            {
                myConnection.Open();
                string command = "Create Database " + QuoteSqlIdentifier(pDBName);

                SqlCommand myCommand = new SqlCommand(command, myConnection);
                myCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null) { pError.SetErrorMessage("CreateDatabaseSQL exception: " + ex.Message); }
            }
            finally
            {
                myConnection.Close();
            }
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        ///  Run DBInstallation
        /// </summary>
        /// <param name="pApplicationDatabase">UserDatabase or ReportingDatabase</param>
        /// <param name="pConnectionString">Database Connection</param>
        /// <param name="pError"></param>
        /// <param name="pDBName">Database Name</param>
        public static void RunDBScriptSQL(APPLICATON_DATABASE pApplicationDatabase, string pConnectionString, string pDBName, AccessError pError)
        {
            //create database with name
            CreateDatabaseSQL(pDBName, pConnectionString, pError);
            // CreateDatabaseSQL reports failure only through pError, so the script run stops here
            // when the database could not be created.
            if (!pError.NoErrorStatus) return;

            SqlTransaction myTransaction = null;
            SqlConnection myConnection = new SqlConnection(pConnectionString);
            int lineCount = 0;
            try
            {
                myConnection.Open();

                // All batches of the install script share this transaction, so a failure in any
                // batch rolls back every earlier one.
                myTransaction = myConnection.BeginTransaction();

                string dbscriptFile = "";

                // Picks the install script for the requested database; any other enum value leaves
                // the path empty.
                switch (pApplicationDatabase)
                {
                    case APPLICATON_DATABASE.ACCESSMANAGER:
                        dbscriptFile = ControlClass.SQLSERVER_DbInstallScript;
                        break;
                    case APPLICATON_DATABASE.REPORT:
                        dbscriptFile = ControlClass.DbInstallReportingScriptFile;
                        break;
                }

                System.IO.StreamReader script = new System.IO.StreamReader(dbscriptFile);

                string InstallScripttext = script.ReadToEnd();
                script.Close();

                // With Multiline, ^ matches at the start of every line, so the text is cut
                // wherever a line begins with GO in any letter case. The GO itself is dropped and
                // the rest of that line stays at the front of the next piece: "A\nGO\nB" gives
                // "A\n" and "\nB".
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"^GO",
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);

                String[] InstallScript = r.Split(InstallScripttext);

                // Switches the connection to the newly created database inside the transaction, so
                // every later batch runs there instead of in the database named by the connection
                // string.
                String useDBCommand = "Use " + QuoteSqlIdentifier(pDBName);

                SqlCommand myCommand = new SqlCommand(useDBCommand, myConnection);
                myCommand.Transaction = myTransaction;
                myCommand.CommandText = useDBCommand;

                myCommand.ExecuteNonQuery();

                // Reuses the one command object, which already carries the transaction, changing
                // only its text for each batch.
                foreach (String sql in InstallScript)
                {
                    if (sql.Length > 0)
                    {
                        lineCount++;
                        myCommand.CommandText = sql;
                        myCommand.ExecuteNonQuery();
                    }
                }

                myTransaction.Commit();
            }
            catch (Exception ex)
            {
                // myTransaction is still null when the failure happened before BeginTransaction,
                // for example when Open fails.
                if (myTransaction != null) myTransaction.Rollback();
                if (pError != null) { pError.SetErrorMessage(String.Format("RunDBScriptSQL exception, at line {0} ERROR:{1} ", lineCount, ex.Message)); }
            }
            finally
            {
                myConnection.Close();
            }
        }

        /// <summary>
        ///  Run DBInstallation
        /// </summary>
        /// <param name="pApplicationDatabase">UserDatabase or ReportingDatabase</param>
        /// <param name="pConnectionString">Database Connection</param>
        /// <param name="pError"></param>
        /// <param name="pDBName">Database Name</param>
        public static void RunDBScriptOracle(APPLICATON_DATABASE pApplicationDatabase, string pConnectionString, string pDBName, AccessError pError)
        {
            // Follows RunDBScriptSQL for Oracle but creates no database first, so the script runs
            // wherever the connection string leads.
            OracleTransaction myTransaction = null;
            OracleConnection myConnection = new OracleConnection(pConnectionString);
            string currSQL = "";
            int i = 0;
            try
            {
                myConnection.Open();

                myTransaction = myConnection.BeginTransaction();

                string dbscriptFile = "";

                switch (pApplicationDatabase)
                {
                    case APPLICATON_DATABASE.ACCESSMANAGER:
                        dbscriptFile = ControlClass.ORACLE_DBInstallScript;
                        break;
                    case APPLICATON_DATABASE.REPORT:
                        break;
                }

                System.IO.StreamReader script = new System.IO.StreamReader(dbscriptFile);

                string InstallScripttext = script.ReadToEnd();
                script.Close();

                // Cuts the script at every line whose first character is a slash, the statement
                // terminator in Oracle scripts; the slash itself is removed.
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"^/",
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);

                String[] InstallScript = r.Split(InstallScripttext);

                OracleCommand myCommand;
                myCommand = new OracleCommand();
                myCommand.Connection = myConnection;
                myCommand.Transaction = myTransaction;

                foreach (String sql in InstallScript)
                {
                    // i counts every fragment, run or skipped, and is appended to the error
                    // message directly after the failing SQL text.
                    i++;
                    // Skips fragments of two characters or fewer, such as the \r\n left between
                    // two terminators, and fragments whose very first characters are --. The test
                    // is on the untrimmed text, so a fragment that starts with a newline before a
                    // comment still runs.
                    if (sql.Length > 2 && !sql.StartsWith("--"))
                    {
                        // Kept so the catch block can report which statement was running when the
                        // exception occurred.
                        currSQL = sql;
                        myCommand.CommandText = sql;
                        myCommand.ExecuteNonQuery();
                    }
                }
                myTransaction.Commit();

            }
            catch (Exception ex)
            {
                if (myTransaction != null) myTransaction.Rollback();
                if (pError != null) { pError.SetErrorMessage("RunDBScriptOracle exception: " + ex.Message + " : " + currSQL + i); }
            }
            finally
            {
                myConnection.Close();
            }
        }

        /// <summary>
        /// Run database upgradation script.
        /// </summary>
        /// <param name="db_Type">Database Type</param>
        /// <param name="pConnectionString">db connection string</param>
        /// <param name="PrevDBVer">Current database version</param>
        /// <param name="pDBName">Database Name</param>
        /// <param name="pError"></param>
        public static void RunDBUpgradeScript(DATABASE_TYPE db_Type, string pConnectionString, int PrevDBVer, string pDBName, AccessError pError)
        {
            // 14 is the same target version that RunSQLServerUpgradeScripts and
            // RunOracleUpgradeScripts loop up to, so starting from it there would be nothing to
            // run. A PrevDBVer above 14 passes this test and makes those loops run zero times.
            if (14 == PrevDBVer)
            {
                pError.SetErrorMessage("LOGIC ERROR: Trying to upgrade database to same version");
                return;
            }

            // SQLEXPRESS uses the same script set as SQLSERVER; MYSQL and unknown types only
            // record an error.
            switch (db_Type)
            {
                case DATABASE_TYPE.SQLSERVER:
                    RunSQLServerUpgradeScripts(pConnectionString, pDBName, PrevDBVer, pError);
                    break;
                case DATABASE_TYPE.ORACLE:
                    RunOracleUpgradeScripts(pConnectionString, pDBName, PrevDBVer, pError);
                    break;
                case DATABASE_TYPE.MYSQL:
                    pError.SetErrorMessage("ERROR:MYSQL database currently NOT supported");
                    break;
                case DATABASE_TYPE.SQLEXPRESS:
                    RunSQLServerUpgradeScripts(pConnectionString, pDBName, PrevDBVer, pError);
                    break;
                default:
                    pError.SetErrorMessage("LOGIC ERROR:Not a Valid database Type");
                    return;
            }
        }

        /// <summary>
        /// Run SQL Server database upgrade script.
        /// </summary>
        /// <param name="pConnectionString">db connection string</param>
        /// <param name="PreviousDBVer">Current database version</param>
        /// <param name="DBName">Database Name</param>
        /// <param name="pError"></param>
        private static void RunSQLServerUpgradeScripts(string pConnectionString, string DBName, int PreviousDBVer, AccessError pError)
        {
            int i = 0;
            string sFileName;
            int lastVersion = 14; //Current Database Version;
            i = PreviousDBVer + 1;

            // Runs one file per version from PreviousDBVer + 1 through lastVersion, each in its
            // own transaction; PreviousDBVer 12 runs the _13.sql file and then _14.sql. pError is
            // not checked between files, so a failed version does not stop later ones, and a
            // missing file surfaces as an exception recorded by RunSQLScript.
            for (; i <= lastVersion; i++)
            {
                 sFileName = SQLServerScript + string.Format("{0}.sql", i);
                 RunSQLScript(sFileName, pConnectionString, DBName, pError);
            }
        }

        private static void RunOracleUpgradeScripts(string pConnectionString, string DBName, int PreviousDBVer, AccessError pError)
        {
            int i = 0;
            string sFileName;
            int lastVersion = 14; //current database version version;
            i = PreviousDBVer + 1;

            for (; i <= lastVersion; i++)
            {
                sFileName = OracleScript + string.Format("{0}.sql", i);
                // Unlike the SQL Server loop, a version file that does not exist is skipped
                // without recording an error.
                bool bFileExist = System.IO.File.Exists(sFileName);
                if (bFileExist)
                {
                    RunOracleScript(sFileName, pConnectionString, DBName, pError);
                }
            }
        }

        public static void RunSQLCeUpgradeScripts(string pConnectionString, string DBName, int PreviousDBVer, AccessError pError)
        {
            int i = 0;            
            string sFileName;
            // SQL Server Compact has its own version line ending at 6 rather than 14;
            // PreviousDBVer 0 runs 0.sql, then 1.sql through 6.sql, each in a separate
            // transaction.
            int lastVersion = 6; //current database version version;
            i = PreviousDBVer + 1;

            for (; i <= lastVersion; i++)
            {
                if (i == 1)
                {
                    //for verison 1, need to run 0.sql as on pre run.
                    sFileName = SQLCeScript + "0.sql";
                    RunSQLCeScript(sFileName, pConnectionString, DBName, pError);
                }

                sFileName = SQLCeScript + string.Format("{0}.sql", i);
                RunSQLCeScript(sFileName, pConnectionString, DBName, pError);
            }
        }

        #endregion Public Methods

        /// <summary>
        /// Runs one upgrade file with the same batch splitting and Use switch as RunDBScriptSQL.
        /// Here the full exception text, stack trace included, goes into pError.
        /// </summary>
        private static void RunSQLScript(string ScriptFile, string conString, string DBName, AccessError pError)
        {
            SqlTransaction myTransaction = null;
            SqlConnection myConnection = null;
            try
            {
                //Connecting to database
                myConnection = new SqlConnection(conString);
                myConnection.Open();
                //begin a transaction
                myTransaction = myConnection.BeginTransaction();

                //read installation sql file
                System.IO.StreamReader script = new System.IO.StreamReader(ScriptFile);
                string InstallScripttext = script.ReadToEnd();
                script.Close();

                //separate install Script to String array 
                string[] InstallScript;

                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"^GO",
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);

                InstallScript = r.Split(InstallScripttext);

                string useDBCommand = "Use " + QuoteSqlIdentifier(DBName);
                SqlCommand myCommand = new SqlCommand(useDBCommand, myConnection);
                myCommand.Transaction = myTransaction;
                myCommand.CommandText = useDBCommand;
                myCommand.ExecuteNonQuery();               

                //Run Through the install sql command one by one
                foreach (string sql in InstallScript)
                {
                    if (sql.Length > 0)
                    {
                        myCommand.CommandText = sql;
                        myCommand.ExecuteNonQuery();
                    }
                }

                //commit the transaction, to finalize        
                myTransaction.Commit();
            }
            catch (Exception ex)
            {
                if (myTransaction != null) myTransaction.Rollback();
                pError.SetErrorMessage(ex.ToString());
            }
            finally
            {
                if (myConnection != null) myConnection.Close();
            }

        }

        /// <summary>
        /// SQL Server Compact refuses to run inside ASP.NET unless the AppDomain flag set first is
        /// present, so it is set before every run. Batches are split on GO as in the SQL Server
        /// runners.
        /// </summary>
        private static void RunSQLCeScript(string ScriptFile, string conString, string DBName, AccessError pError)
        {
            //sql ce running environmental variable
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);

            SqlCeTransaction myTransaction = null;
            SqlCeConnection myConnection = null;
            try
            {
                //Connecting to database
                myConnection = new SqlCeConnection(conString);
                myConnection.Open();
                //begin a transaction
                myTransaction = myConnection.BeginTransaction();

                //read installation sql file
                System.IO.StreamReader script = new System.IO.StreamReader(ScriptFile);
                string InstallScripttext = script.ReadToEnd();
                script.Close();

                //separate install Script to String array 
                string[] InstallScript;

                //specify the identifier of sql command
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"^GO",
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);

                //seperate sql command into a string[] 
                InstallScript = r.Split(InstallScripttext);

                // The command starts with empty text and only holds the connection and
                // transaction; each batch replaces its text. No database switch is issued, so the
                // connection string alone decides the target.
                string useDBCommand = "";
                SqlCeCommand myCommand = new SqlCeCommand(useDBCommand, myConnection);
                myCommand.Transaction = myTransaction;
                //Run Through the install sql command one by one
                foreach (string sql in InstallScript)
                {
                    // Empty and whitespace-only batches are skipped, since Compact throws on a blank command.
                    if (sql.Trim().Length > 0)
                    {
                        myCommand.CommandText = sql;
                        myCommand.ExecuteNonQuery();
                    }
                }

                //commit the transaction, to finalize        
                myTransaction.Commit();
            }
            catch (Exception ex)
            {
                if (myTransaction != null) myTransaction.Rollback();
                pError.SetErrorMessage(ex.ToString());
            }
            finally
            {
                if (myConnection != null) myConnection.Close();
            }

        }
        /// <summary>
        /// Oracle counterpart of RunSQLScript for one upgrade file, with the same fragment
        /// splitting, skipping and error message format as RunDBScriptOracle, including that
        /// method's name in the message.
        /// </summary>
        private static void RunOracleScript(string ScriptFile, string conString, string DBName, AccessError pError)
        {
            OracleTransaction myTransaction = null;
            OracleConnection myConnection = new OracleConnection(conString);
            string currSQL = "";
            int i = 0;
            try
            {
                myConnection.Open();

                myTransaction = myConnection.BeginTransaction();

                //read installation sql file
                System.IO.StreamReader script = new System.IO.StreamReader(ScriptFile);
                string InstallScripttext = script.ReadToEnd();
                script.Close();

                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"^/",
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);

                String[] InstallScript = r.Split(InstallScripttext);

                OracleCommand myCommand;
                myCommand = new OracleCommand();
                myCommand.Connection = myConnection;
                myCommand.Transaction = myTransaction;

                foreach (String sql in InstallScript)
                {
                    i++;
                    if (sql.Length > 2 && !sql.StartsWith("--"))
                    {
                        currSQL = sql;
                        myCommand.CommandText = sql;
                        myCommand.ExecuteNonQuery();
                    }
                }
                // Committed only after every fragment ran; an exception from any fragment goes to
                // the catch block and rolls back the whole file.
                myTransaction.Commit();
            }
            catch (Exception ex)
            {
                if (myTransaction != null) myTransaction.Rollback();
                if (pError != null) { pError.SetErrorMessage("RunDBScriptOracle exception: " + ex.Message + " : " + currSQL + i); }
            }
            finally
            {
                myConnection.Close();
            }
        }
    }
}
