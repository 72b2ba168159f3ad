/*
 * Writes and reads application log entries in a SQL Server Compact database under the machine-wide
 * common application data folder. It also reads a version number from a configuration database in
 * the same folder. Each method builds a connection string from a static file path, opens its own
 * connection and closes it in a finally block. Each method first turns on the flag that lets SQL
 * Server Compact run under web hosting. Read failures are passed to WriteLog, so a failed read
 * also tries to add a log row.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Data;
using System.Web;
using System.Data.SqlClient;
using System.Data.SqlServerCe;




namespace ObraTra.Account
{
    public class AppLogClass
    {
        /// <summary>
        /// Static initializers run once in textual order, so changing commonFolder later does not
        /// update logDatabaseFile or controlDatabaseFile, which have already been built from it.
        /// </summary>
        public static string commonFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Belsanix\\AccessManager";
        public static string logDatabaseFile = commonFolder + "\\AccessManager_Log";
        public static string source_logDatabaseFile = AppDomain.CurrentDomain.BaseDirectory + "\\data\\AccessManager_Log";

        /// <summary>
        /// Copied once from ControlClass.currentLoginName when the class is initialized, so later
        /// changes there are not seen here; WriteLog reads ControlClass.currentLoginName directly,
        /// not this property.
        /// </summary>
        private static string loginName = ControlClass.currentLoginName;
        public static string Login
        {
            get
            {
                return loginName;
            }
            set
            {
                loginName = value;
            }
        }

        public static string GetConfigConnectionString()
        {
            return "Data Source= " + logDatabaseFile + "; Max Buffer Size=1024;Persist Security Info=False;";
        }

        public static void WriteLog(string pTitle, LogLevel pLevel, string pMessage)
        {
            // Set before every connection because SQL Server Compact will not open under ASP.NET
            // hosting unless this AppDomain flag is true.
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);
            SqlCeConnection conn = new SqlCeConnection(GetConfigConnectionString());
            try
            {
                conn.Open();

                string sql = "Insert into app_log (Title, Level, Login, Message, Timestamp) values (@Title, @Level, @Login, @Message, @Timestamp)";
                SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                // Parameter sizes bound the stored text: Title 100, Login 50 and Message 255
                // characters.
                SqlCeParameter objparam = new SqlCeParameter("@Title", SqlDbType.NVarChar, 100);
                objparam.Value = pTitle;
                cmd.Parameters.Add(objparam);

                objparam = new SqlCeParameter("@Level", SqlDbType.Int);
                // The level is stored as the enum's integer value, not its name.
                objparam.Value = (int)pLevel;
                cmd.Parameters.Add(objparam);

                objparam = new SqlCeParameter("@Login", SqlDbType.NVarChar, 50);
                // Every entry records the login of the current session.
                objparam.Value = ControlClass.currentLoginName;
                cmd.Parameters.Add(objparam);

                objparam = new SqlCeParameter("@Message", SqlDbType.NVarChar, 255);
                objparam.Value = pMessage;
                cmd.Parameters.Add(objparam);

                objparam = new SqlCeParameter("@Timestamp", SqlDbType.DateTime);
                // Local server time, which is the clock GetLogByStartDateAndEndDate compares its
                // range against.
                objparam.Value = DateTime.Now;
                cmd.Parameters.Add(objparam);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Any open or insert failure reaches the caller, after finally has closed the
                // connection.
                throw ex;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Returns at most 10,000 rows whose Timestamp lies in the inclusive range, newest first,
        /// as one table in the DataSet. On failure the DataSet is still returned, the message goes
        /// to pError if it is given, and the exception is logged. If logging also fails, that
        /// exception propagates instead.
        /// </summary>
        public static DataSet GetLogByStartDateAndEndDate(DateTime pStartDate, DateTime pEndDate, AccessError pError)
        {
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);
            DataSet ds = new DataSet();
            SqlCeConnection conn = new SqlCeConnection(GetConfigConnectionString());
            try
            {
                conn.Open();
                // Both bounds are inclusive, so an end of midnight excludes the rest of that day:
                // with pEndDate at 00:00, an entry at 09:00 on the same day is not returned.
                string sql = "select TOP (10000) * from app_log where Timestamp >= @StartDate and Timestamp <= @EndDate order by Timestamp desc";
                SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                SqlCeParameter objparam = new SqlCeParameter("@StartDate", SqlDbType.DateTime);
                objparam.Value = pStartDate;
                cmd.Parameters.Add(objparam);

                objparam = new SqlCeParameter("@EndDate", SqlDbType.DateTime);
                objparam.Value = pEndDate;
                cmd.Parameters.Add(objparam);

                SqlCeDataAdapter adapter = new SqlCeDataAdapter(cmd);
                adapter.Fill(ds);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage(ex.Message);
                }
                WriteLog("ControlPanel", LogLevel.EXCEPTION, "GetLogByStartDateAndEndDate exception: " + ex.Message);
            }
            finally
            {
                conn.Close();
            }
            return ds;
        }

        public static string controlDatabaseFile = commonFolder + "\\AccessManager_Config";

        public static string GetControlConnectionString()
        {
            return "Data Source= " + controlDatabaseFile + "; Max Buffer Size=1024;Persist Security Info=False;";
        }

        /// <summary>
        /// Returns the integer in the value column of row id=1 of access_configuration; a stored
        /// "3" gives 3. It returns 0 when the table or row is missing, or when opening, querying or
        /// parsing fails.
        /// </summary>
        public static int GetCurrentSqlCeVersion()
        {
            AccessError error = new AccessError();
            AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);
            SqlCeConnection conn = null;
            SqlCeDataAdapter adapter;
            DataTable table;
            string sql;
            int version = 0;

            try
            {
                conn = new SqlCeConnection(GetControlConnectionString());
                conn.Open();

                // Checking that the table exists first means a database without it yields 0
                // quietly, without a query error and the log row that would come with it.
                sql = "SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'access_configuration'";
                adapter = new SqlCeDataAdapter(sql, conn);
                table = new DataTable();
                adapter.Fill(table);

                if (table.Rows.Count > 0)
                {
                    sql = "SELECT * FROM access_configuration WHERE id=1";
                    adapter = new SqlCeDataAdapter(sql, conn);
                    table = new DataTable();
                    adapter.Fill(table);
                    if (table.Rows.Count >= 1)
                    {
                        var data = table.Rows[0][0].ToString();
                        version = Convert.ToInt32(table.Rows[0]["value"].ToString());
                    }
                    else
                    {
                        version = 0;
                    }
                }
                else
                {
                    // The finally block still runs on this early return, so the connection is
                    // closed.
                    return 0;
                }
            }
            catch (Exception ex)
            {
                if (error != null) error.SetErrorMessage(ex.Message);
                WriteLog("ControlPanel", LogLevel.EXCEPTION, "GetCurrentSqlCeVersion exception: " + ex.Message);
                version = 0;
            }
            finally
            {
                conn.Close();
            }
            return version;

        }
    }
}
