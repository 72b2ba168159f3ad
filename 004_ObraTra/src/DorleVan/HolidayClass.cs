/*
 * Stores, finds and removes holiday rows in the timeatt_holidays table of the report database.
 * Each public wrapper asks ControlClass.GetDatabaseSetup for the database kind and connection
 * string, stops if the shared AccessError then reports a failure, and hands off to a SQL Server or
 * Oracle twin that runs the same statement with that provider's parameter syntax. Every data
 * method opens its own connection, closes it in finally, and turns any exception into a message on
 * pError instead of throwing. Failures return a default (1, false or an empty DataSet), so pError
 * is the only way to tell a failure from an empty result. AddHoliday writes whatever ID it is
 * given, and GetNextHolidayID only computes one from the current maximum.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using Oracle.DataAccess.Client;
using ObraTra.Account;
using AccessManagerCore;

namespace ObraTra.DorleVan
{
    /// <summary>
    /// Has only static methods and no fields, so nothing is shared between calls except the
    /// AccessError each caller passes in, and the methods can be called independently in any order.
    /// </summary>
    public class HolidayClass
    {
        /// <summary>
        /// Picks the provider for the report database and returns one more than the largest stored
        /// Hol_ID, or 1 when the lookup cannot run. An empty table also gives 1, so only pError
        /// separates the two cases.
        /// </summary>
        public static int GetNextHolidayID(AccessError pError)
        {
            // This default is kept when setup fails, when the database type matches neither case,
            // or when an exception is caught.
            int nextHolidayID = 1;
            
            try
            {
                // These starting values are passed by ref so that the setup call can replace them
                // before the switch reads them.
                DATABASE_TYPE dataBaseType = DATABASE_TYPE.SQLSERVER;
                string connectString = "";
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref dataBaseType, ref connectString, pError);

                // Checked right after setup so that no query runs with an unusable connection
                // string. A null pError throws here, and the catch below then returns 1 with no
                // message recorded.
                if (!pError.NoErrorStatus)
                    return nextHolidayID;
                
                // There is no default branch, so any other database type falls through and returns
                // the initial value without setting an error.
                switch (dataBaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        nextHolidayID = GetNextHolidayIDSQL(connectString, pError);
                        break;
                    case DATABASE_TYPE.ORACLE:
                        nextHolidayID = GetNextHolidayIDOracle(connectString, pError);
                        break;
                }
            }
            catch (Exception ex)
            {
                // The guard lets callers pass a null pError, but then the exception is dropped and
                // only the default return value remains.
                if (pError != null)
                {
                    pError.SetErrorMessage("GetNextHolidayID exception: " + ex.Message);
                }
            }

            return nextHolidayID;
        }

        /// <summary>
        /// Reads MAX(Hol_ID) on SQL Server and adds one. For example, a table whose highest Hol_ID
        /// is 41 yields 42. Nothing reserves the value, so it reflects only the rows present when
        /// the query ran.
        /// </summary>
        public static int GetNextHolidayIDSQL(string pConnectionString, AccessError pError)
        {
            int nextHolidayID = 1;

            // The connection is created outside try so that finally can close it whether Open, the
            // query or the parse fails.
            SqlConnection conn = new SqlConnection(pConnectionString);
            try
            {
                conn.Open();

                string commandText = "Select max(Hol_ID) as MaxHolidayID From timeatt_holidays";       
                SqlCommand comm = new SqlCommand(commandText, conn);

                DataSet ds = new DataSet();
                SqlDataAdapter da = new SqlDataAdapter(comm);
                // An aggregate without GROUP BY returns exactly one row even on an empty table,
                // and on an empty table that row holds NULL.
                da.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    // A NULL maximum arrives as DBNull, whose string form is empty, so an empty
                    // table yields the first ID, 1.
                    if (ds.Tables[0].Rows[0]["MaxHolidayID"].ToString() == "")
                    {
                        nextHolidayID = 1;
                    }
                    else
                    {
                        // Parsing the text form means the stored maximum must print as a plain
                        // integer. Anything else, or a value beyond the Int32 range
                        // (OverflowException), throws, is caught below, and the method returns 1
                        // with a message on pError.
                        nextHolidayID = (Int32.Parse((ds.Tables[0].Rows[0]["MaxHolidayID"].ToString()))) + 1;
                    }
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetNextHolidayIDSQL exception: " + ex.Message);
                }
            }
            finally
            {
                // Close also runs when Open failed, which the connection allows, so every path
                // releases it.
                conn.Close();
            }
            
            return nextHolidayID;
        }

        /// <summary>
        /// This is the Oracle twin of GetNextHolidayIDSQL, with the same query text, empty-table
        /// rule and result. The two must stay in step for both databases to issue IDs the same way.
        /// </summary>
        public static int GetNextHolidayIDOracle(string pConnectionString, AccessError pError)
        {
            int nextHolidayID = 1;

            OracleConnection conn = new OracleConnection(pConnectionString);
            try
            {
                conn.Open();

                string commandText = "Select max(Hol_ID) as MaxHolidayID From timeatt_holidays";
                OracleCommand comm = new OracleCommand(commandText, conn);

                DataSet ds = new DataSet();
                OracleDataAdapter da = new OracleDataAdapter(comm);
                da.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    // As on the SQL Server path, a DBNull maximum prints as an empty string and
                    // gives ID 1.
                    if (ds.Tables[0].Rows[0]["MaxHolidayID"].ToString() == "")
                    {
                        nextHolidayID = 1;
                    }
                    else
                    {
                        // An unparsable or out-of-range maximum throws here and leaves the result
                        // at 1 with a message on pError.
                        nextHolidayID = (Int32.Parse((ds.Tables[0].Rows[0]["MaxHolidayID"].ToString()))) + 1;
                    }
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetNextHolidayIDOracle exception: " + ex.Message);
                }
            }
            finally
            {
                conn.Close();
            }

            return nextHolidayID;
        }

        /// <summary>
        /// Inserts one holiday row with the caller's ID through the provider chosen by the report
        /// setup. Duplicate checks and ID choice live in IsHolidayDuplicate and GetNextHolidayID,
        /// which this method does not call.
        /// </summary>
        public static void AddHoliday(int pHolidayID, DateTime pHolidayDate, string pDescription,
            int pDuration, bool pAnnualHoliday, DateTime pStartDate, 
            DateTime pEndDate, AccessError pError)
        {
            try
            {
                DATABASE_TYPE dataBaseType = DATABASE_TYPE.SQLSERVER;
                string connectString = "";
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref dataBaseType, ref connectString, pError);

                // When setup reported an error, this returns before any insert is attempted. As in
                // the other wrappers, a null pError throws here and the exception is swallowed.
                if (!pError.NoErrorStatus)
                    return;

                // An unknown database type inserts nothing and records no error.
                switch (dataBaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        AddHolidaySQL(connectString, pHolidayID, pHolidayDate, pDescription, pDuration, pAnnualHoliday, pStartDate, pEndDate, pError);
                        break;
                    case DATABASE_TYPE.ORACLE:
                        AddHolidayOracle(connectString, pHolidayID, pHolidayDate, pDescription, pDuration, pAnnualHoliday, pStartDate, pEndDate, pError);
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("AddHoliday exception: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Runs a parameterised INSERT on SQL Server. Any server error, such as a rejected value,
        /// surfaces only as a message on pError.
        /// </summary>
        private static void AddHolidaySQL(string pConnectionString, int pHolidayID, DateTime pHolidayDate, string pDescription,
            int pDuration, bool pAnnualHoliday, DateTime pStartDate,
            DateTime pEndDate, AccessError pError)
        {
            SqlConnection conn = new SqlConnection(pConnectionString);
            try
            {
                conn.Open();

                // Caller data reaches the server only through the named @ parameters below. Each
                // placeholder name here must match the name of a parameter added to comm, or the
                // server rejects the statement.
                string commandText = "Insert into timeatt_holidays (Hol_ID, Hol_Date, Description, Duration, Annual_Holiday, Start_Date, End_Date)" +
                   "Values(@HolidayID, @HolidayDate, @Description, @Duration, @AnnualHoliday, @StartDate, @EndDate)";
                SqlCommand comm = new SqlCommand(commandText, conn);
                
                SqlParameter paraID = new SqlParameter("@HolidayID", SqlDbType.Int);
                paraID.Value = pHolidayID;
                comm.Parameters.Add(paraID);

                SqlParameter paraHolidayDate = new SqlParameter("@HolidayDate", SqlDbType.DateTime);
                paraHolidayDate.Value = pHolidayDate;
                comm.Parameters.Add(paraHolidayDate);

                // Declared as NVarChar with size 100, so the description is sent as Unicode text
                // of at most 100 characters.
                SqlParameter paraDescription = new SqlParameter("@Description", SqlDbType.NVarChar, 100);
                paraDescription.Value = pDescription;
                comm.Parameters.Add(paraDescription);

                SqlParameter paraDuration = new SqlParameter("@Duration", SqlDbType.Int);
                paraDuration.Value = pDuration;
                comm.Parameters.Add(paraDuration);

                // The bool maps to a SQL Server bit, so true is stored as 1 and false as 0.
                SqlParameter paraAnnualHoliday = new SqlParameter("@AnnualHoliday", SqlDbType.Bit);
                paraAnnualHoliday.Value = pAnnualHoliday;
                comm.Parameters.Add(paraAnnualHoliday);

                SqlParameter paraStartDate = new SqlParameter("@StartDate", SqlDbType.DateTime);
                paraStartDate.Value = pStartDate;
                comm.Parameters.Add(paraStartDate);

                SqlParameter paraEndDate = new SqlParameter("@EndDate", SqlDbType.DateTime);
                paraEndDate.Value = pEndDate;
                comm.Parameters.Add(paraEndDate);

               
                // The affected-row count is ignored, so success is signalled only by pError
                // staying clear.
                comm.ExecuteNonQuery();             
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("AddHolidaySQL exception: " + ex.Message);
                }
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Oracle twin of AddHolidaySQL, using colon placeholders and the same seven columns in the
        /// same order.
        /// </summary>
        private static void AddHolidayOracle(string pConnectionString, int pHolidayID, DateTime pHolidayDate, string pDescription,
            int pDuration, bool pAnnualHoliday, DateTime pStartDate,
            DateTime pEndDate, AccessError pError)
        {
            OracleConnection conn = new OracleConnection(pConnectionString);
            try
            {
                conn.Open();

                string commandText = "Insert into timeatt_holidays (Hol_ID, Hol_Date, Description, Duration, Annual_Holiday, Start_Date, End_Date)" +
                   "Values(:HolidayID, :HolidayDate, :Description, :Duration, :AnnualHoliday, :StartDate, :EndDate)";
                // BindByName is left at its default here, so ODP.NET binds by position. The Add
                // calls below must stay in the same order as the placeholders in the VALUES list,
                // whatever names they carry.
                OracleCommand comm = new OracleCommand(commandText, conn);

                OracleParameter paraID = new OracleParameter("HolidayID", OracleDbType.Int32);
                paraID.Value = pHolidayID;
                comm.Parameters.Add(paraID);

                OracleParameter paraHolidayDate = new OracleParameter("HolidayDate", OracleDbType.Date);
                paraHolidayDate.Value = pHolidayDate;
                comm.Parameters.Add(paraHolidayDate);

                // Varchar2 of size 100 is the Oracle counterpart of the NVarChar parameter on the
                // SQL Server path.
                OracleParameter paraDescription = new OracleParameter("Description", OracleDbType.Varchar2, 100);
                paraDescription.Value = pDescription;
                comm.Parameters.Add(paraDescription);

                OracleParameter paraDuration = new OracleParameter("Duration", OracleDbType.Int32);
                paraDuration.Value = pDuration;
                comm.Parameters.Add(paraDuration);

                // The flag is declared as an Int32 parameter while its value is still the bool,
                // unlike the Bit parameter on the SQL Server path.
                OracleParameter paraAnnualHoliday = new OracleParameter("AnnualHoliday", OracleDbType.Int32);
                paraAnnualHoliday.Value = pAnnualHoliday;
                comm.Parameters.Add(paraAnnualHoliday);

                OracleParameter paraStartDate = new OracleParameter("StartDate", OracleDbType.Date);
                paraStartDate.Value = pStartDate;
                comm.Parameters.Add(paraStartDate);

                OracleParameter paraEndDate = new OracleParameter("EndDate", OracleDbType.Date);
                paraEndDate.Value = pEndDate;
                comm.Parameters.Add(paraEndDate);


                // As on SQL Server, the affected-row count is discarded.
                comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("AddHolidayOracle exception: " + ex.Message);
                }
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Reports whether any holiday row has a Hol_Date inside the inclusive range from pFromDate
        /// to pToDate. False also comes back when setup or the query fails, so check pError before
        /// trusting a false.
        /// </summary>
        public static bool IsHolidayDuplicate(DateTime pFromDate, DateTime pToDate, AccessError pError)
        {
            bool duplicate = false;

            try
            {
                DATABASE_TYPE dataBaseType = DATABASE_TYPE.SQLSERVER;
                string connectString = "";
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref dataBaseType, ref connectString, pError);

                // A setup error returns false, which reads as "no duplicate" unless the caller
                // inspects pError.
                if (!pError.NoErrorStatus)
                    return duplicate;

                switch (dataBaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        duplicate = IsHolidayDuplicateSQL(connectString, pFromDate, pToDate, pError);
                        break;
                    case DATABASE_TYPE.ORACLE:
                        duplicate = IsHolidayDuplicateOracle(connectString, pFromDate, pToDate, pError);
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("IsHolidayDuplicate exception: " + ex.Message);
                }
            }

            return duplicate;
        }

        /// <summary>
        /// Fetches every matching row and only tests the count, so one row is enough to return
        /// true. Both bounds are inclusive, and the time parts of the DateTime values take part:
        /// with pToDate at midnight, a row stored later that same day is not found.
        /// </summary>
        private static bool IsHolidayDuplicateSQL(string pConnectionString, DateTime pFromDate, DateTime pToDate, AccessError pError)
        {
            bool duplicate = false;
            SqlConnection conn = new SqlConnection(pConnectionString);
            try
            {
                conn.Open();
  
                // The brackets are SQL Server quoting for the same table name that the other
                // statements use unquoted.
                string commandText = "SELECT * FROM [timeatt_holidays] Where Hol_Date >= @FromDate And Hol_Date <= @ToDate";
                SqlCommand comm = new SqlCommand(commandText, conn);
                
                SqlParameter paraFromDate = new SqlParameter("@FromDate", SqlDbType.DateTime);
                paraFromDate.Value = pFromDate;
                comm.Parameters.Add(paraFromDate);

                SqlParameter paraToDate = new SqlParameter("@ToDate", SqlDbType.DateTime);
                paraToDate.Value = pToDate;
                comm.Parameters.Add(paraToDate);

                DataSet ds = new DataSet();
                SqlDataAdapter da = new SqlDataAdapter(comm);
                da.Fill(ds);

                // Any row at all counts as a duplicate, including one exactly on a bound. An
                // inverted range, with pFromDate after pToDate, matches nothing and gives false.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    duplicate = true;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("IsHolidayDuplicateSQL exception: " + ex.Message);
                }
            }
            finally
            {
                conn.Close();
            }

            return duplicate;
        }

        /// <summary>
        /// Oracle twin of IsHolidayDuplicateSQL with positional binding, so FromDate must be added
        /// before ToDate to match the order of the placeholders.
        /// </summary>
        private static bool IsHolidayDuplicateOracle(string pConnectionString, DateTime pFromDate, DateTime pToDate, AccessError pError)
        {
            bool duplicate = false;
            OracleConnection conn = new OracleConnection(pConnectionString);
            try
            {
                conn.Open();

                string commandText = "SELECT * FROM timeatt_holidays Where Hol_Date >= :FromDate And Hol_Date <= :ToDate";
                OracleCommand comm = new OracleCommand(commandText, conn);

                // An Oracle DATE holds time only to the second, so fractions of a second in the
                // arguments play no part in the comparison.
                OracleParameter paraFromDate = new OracleParameter("FromDate", OracleDbType.Date);
                paraFromDate.Value = pFromDate;
                comm.Parameters.Add(paraFromDate);

                OracleParameter paraToDate = new OracleParameter("ToDate", OracleDbType.Date);
                paraToDate.Value = pToDate;
                comm.Parameters.Add(paraToDate);

                DataSet ds = new DataSet();
                OracleDataAdapter da = new OracleDataAdapter(comm);
                da.Fill(ds);

                // As on SQL Server, the rows themselves are discarded and only their presence
                // matters.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    duplicate = true;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("IsHolidayDuplicateOracle exception: " + ex.Message);
                }
            }
            finally
            {
                conn.Close();
            }

            return duplicate;
        }

        /// <summary>
        /// Deletes every holiday row whose Hol_Date falls in the inclusive range. It uses the same
        /// bounds as IsHolidayDuplicate, so the rows that method found for a range are the rows
        /// this one removes, if nothing changed in between.
        /// </summary>
        public static void DeleteHolidayByDateRange(DateTime pFromDate, DateTime pToDate, AccessError pError)
        {
            try
            {
                DATABASE_TYPE dataBaseType = DATABASE_TYPE.SQLSERVER;
                string connectString = "";
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref dataBaseType, ref connectString, pError);

                // No delete is attempted when setup failed.
                if (!pError.NoErrorStatus)
                    return;

                switch (dataBaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        DeleteHolidayByDateRangeSQL(connectString, pFromDate, pToDate, pError);
                        break;
                    case DATABASE_TYPE.ORACLE:
                        DeleteHolidayByDateRangeOracle(connectString, pFromDate, pToDate, pError);
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteHolidayByDateRange exception: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Removes all rows in the range with one statement. An empty or inverted range deletes
        /// nothing, and that outcome is not reported to the caller.
        /// </summary>
        private static void DeleteHolidayByDateRangeSQL(string pConnectionString, DateTime pFromDate, DateTime pToDate, AccessError pError)
        {
            SqlConnection conn = new SqlConnection(pConnectionString);
            try
            {
                conn.Open();

                // SQL Server accepts DELETE without FROM. The WHERE clause is the same as the
                // duplicate check's, which keeps the two methods in step.
                string commandText = "Delete timeatt_holidays Where Hol_Date >= @FromDate And Hol_Date <= @ToDate";
                SqlCommand comm = new SqlCommand(commandText, conn);

                SqlParameter paraFromDate = new SqlParameter("@FromDate", SqlDbType.DateTime);
                paraFromDate.Value = pFromDate;
                comm.Parameters.Add(paraFromDate);

                SqlParameter paraToDate = new SqlParameter("@ToDate", SqlDbType.DateTime);
                paraToDate.Value = pToDate;
                comm.Parameters.Add(paraToDate);

                comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteHolidayByDateRangeSQL exception: " + ex.Message);
                }
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Oracle twin in which, with BindByName unset, FromDate and ToDate are bound by position,
        /// so their Add order must follow the placeholders.
        /// </summary>
        private static void DeleteHolidayByDateRangeOracle(string pConnectionString, DateTime pFromDate, DateTime pToDate, AccessError pError)
        {
            OracleConnection conn = new OracleConnection(pConnectionString);
            try
            {
                conn.Open();

                // Oracle also accepts DELETE without FROM, so this text differs from the SQL
                // Server one only in its placeholders.
                string commandText = "Delete timeatt_holidays Where Hol_Date >= :FromDate And Hol_Date <= :ToDate";
                OracleCommand comm = new OracleCommand(commandText, conn);

                OracleParameter paraFromDate = new OracleParameter("FromDate", OracleDbType.Date);
                paraFromDate.Value = pFromDate;
                comm.Parameters.Add(paraFromDate);

                OracleParameter paraToDate = new OracleParameter("ToDate", OracleDbType.Date);
                paraToDate.Value = pToDate;
                comm.Parameters.Add(paraToDate);

                comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteHolidayByDateRangeOracle exception: " + ex.Message);
                }
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Returns every distinct holiday definition, sorted by Start_Date. On setup failure or an
        /// unknown database type, the DataSet comes back with no tables, so callers reading
        /// Tables[0] need to check the table count or pError first.
        /// </summary>
        public static DataSet GetAllHoliday(AccessError pError)
        {
            DataSet ds = new DataSet();

            try
            {
                DATABASE_TYPE dataBaseType = DATABASE_TYPE.SQLSERVER;
                string connectString = "";
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref dataBaseType, ref connectString, pError);

                // The untouched DataSet created above, which has no tables, is what a setup
                // failure returns.
                if (!pError.NoErrorStatus)
                    return ds;

                switch (dataBaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        ds = GetAllHolidaySQL(connectString, pError);
                        break;
                    case DATABASE_TYPE.ORACLE:
                        ds = GetAllHolidayOracle(connectString, pError);
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAllHoliday exception: " + ex.Message);
                }
            }

            return ds;
        }

        /// <summary>
        /// Hol_ID and Hol_Date are left out of the DISTINCT list, so rows that share description,
        /// duration, flag and start and end dates collapse into one. For example, three rows that
        /// differ only in Hol_ID and Hol_Date appear as a single line.
        /// </summary>
        private static DataSet GetAllHolidaySQL(string pConnectionString, AccessError pError)
        {
            DataSet ds = new DataSet();
            SqlConnection conn = new SqlConnection(pConnectionString);
            try
            {
                conn.Open();
 
                string commandText = "SELECT distinct Description, Duration, Annual_Holiday, Start_Date, End_Date From timeatt_holidays Order By Start_Date asc";
                SqlCommand comm = new SqlCommand(commandText, conn);
            
                SqlDataAdapter da = new SqlDataAdapter(comm);
                // Fill adds one table to ds. If Open or the query fails first, the catch leaves ds
                // with no tables.
                da.Fill(ds);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAllHolidaySQL exception: " + ex.Message);
                }
            }
            finally
            {
                conn.Close();
            }

            return ds;
        }

        /// <summary>
        /// Oracle twin with identical SQL text, so both providers return the same columns in the
        /// same order.
        /// </summary>
        private static DataSet GetAllHolidayOracle(string pConnectionString, AccessError pError)
        {
            DataSet ds = new DataSet();
            OracleConnection conn = new OracleConnection(pConnectionString);
            try
            {
                conn.Open();

                string commandText = "SELECT distinct Description, Duration, Annual_Holiday, Start_Date, End_Date From timeatt_holidays Order By Start_Date asc";
                OracleCommand comm = new OracleCommand(commandText, conn);

                OracleDataAdapter da = new OracleDataAdapter(comm);
                da.Fill(ds);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAllHolidayOracle exception: " + ex.Message);
                }
            }
            finally
            {
                conn.Close();
            }

            return ds;
        }


        /// <summary>
        /// Searches holidays with optional filters. A null pFromDate or pToDate drops that date
        /// bound, and a null pDescription drops the text filter, so passing all three as null
        /// returns every row.
        /// </summary>
        public static DataSet GetHolidayBySearchOption(Nullable<DateTime> pFromDate, Nullable<DateTime> pToDate, 
            string pDescription, AccessError pError)
        {
            DataSet ds = new DataSet();

            try
            {
                DATABASE_TYPE dataBaseType = DATABASE_TYPE.SQLSERVER;
                string connectString = "";
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref dataBaseType, ref connectString, pError);

                // A setup failure returns the empty DataSet created above, which has no tables.
                if (!pError.NoErrorStatus)
                    return ds;

                switch (dataBaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        ds = GetHolidayBySearchOptionSQL(connectString, pFromDate, pToDate, pDescription, pError);
                        break;
                    case DATABASE_TYPE.ORACLE:
                        ds = GetHolidayBySearchOptionOracle(connectString, pFromDate, pToDate, pDescription, pError);
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetHolidayBySearchOption exception: " + ex.Message);
                }
            }

            return ds;
        }

        /// <summary>
        /// Each filter is written as "(condition) OR (parameter IS NULL)", so a NULL parameter
        /// makes its test true for every row and only supplied values narrow the result. Hol_ID is
        /// in the DISTINCT list here, so rows are not merged the way GetAllHoliday merges them.
        /// </summary>
        private static DataSet GetHolidayBySearchOptionSQL(string pConnectionString, Nullable<DateTime> pFromDate, Nullable<DateTime> pToDate, string pDescription, AccessError pError)
        {
            DataSet ds = new DataSet();
            SqlConnection conn = new SqlConnection(pConnectionString);
            try
            {
                conn.Open();

                // Description is matched with LIKE and '%' on both sides, so "mas" matches any
                // description containing those letters, and '%' or '_' typed in pDescription act
                // as wildcards. An empty string becomes '%%', which matches every non-null
                // Description but excludes rows whose Description is NULL.
                string commandText = "SELECT distinct Hol_ID, Description, Duration, Annual_Holiday, Start_Date, End_Date FROM [timeatt_holidays]" +
                    " Where ((Hol_Date >= @FromDate) OR (@FromDate IS NULL)) And ((Hol_Date <= @ToDate) OR (@ToDate IS NULL))" +
                    " And ((Description like '%'+ @Description + '%') OR (@Description IS NULL)) Order By Start_Date asc";
                SqlCommand comm = new SqlCommand(commandText, conn);

                SqlParameter paraFromDate = new SqlParameter("@FromDate", SqlDbType.DateTime);
                // A Nullable without a value compares equal to null. The parameter then gets
                // DBNull.Value, because ADO.NET sends DBNull.Value as SQL NULL, which is what the
                // IS NULL test in the query needs.
                if (pFromDate == null)
                {
                    paraFromDate.Value = DBNull.Value;
                }
                else
                {
                    // Assigning the Nullable stores the boxed DateTime, because a Nullable that
                    // has a value boxes to its underlying type.
                    paraFromDate.Value = pFromDate;
                }

                comm.Parameters.Add(paraFromDate);

                SqlParameter paraToDate = new SqlParameter("@ToDate", SqlDbType.DateTime);
                if (pToDate == null)
                {
                    paraToDate.Value = DBNull.Value;
                }
                else
                {
                    paraToDate.Value = pToDate;
                }
                comm.Parameters.Add(paraToDate);

                SqlParameter paraDescription = new SqlParameter("@Description", SqlDbType.NVarChar, 100);
                // Only a null string disables the description filter, while an empty string still
                // applies LIKE '%%'.
                if (pDescription == null)
                {
                    paraDescription.Value = DBNull.Value;
                }
                else
                {
                    paraDescription.Value = pDescription;
                }
                comm.Parameters.Add(paraDescription);

                SqlDataAdapter da = new SqlDataAdapter(comm);
                da.Fill(ds);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetHolidayBySearchOptionSQL exception: " + ex.Message);
                }
            }
            finally
            {
                conn.Close();
            }

            return ds;
        }


        /// <summary>
        /// Oracle twin of the search, with '||' concatenation in place of '+' and the same columns,
        /// filters and sort order.
        /// </summary>
        private static DataSet GetHolidayBySearchOptionOracle(string pConnectionString, Nullable<DateTime> pFromDate, Nullable<DateTime> pToDate, string pDescription, AccessError pError)
        {
            DataSet ds = new DataSet();
            OracleConnection conn = new OracleConnection(pConnectionString);
            try
            {
                conn.Open();

                string commandText = "SELECT distinct Hol_ID, Description, Duration, Annual_Holiday, Start_Date, End_Date FROM timeatt_holidays" +
                    " Where ((Hol_Date >= :FromDate) OR (:FromDate IS NULL)) And ((Hol_Date <= :ToDate) OR (:ToDate IS NULL))" +
                    " And ((Description like '%' || :Description || '%') OR (:Description IS NULL)) Order By Start_Date asc";
                OracleCommand comm = new OracleCommand(commandText, conn);
                // Name binding is needed here because :FromDate, :ToDate and :Description each
                // appear twice in the text. Bound by name, one parameter fills both occurrences,
                // whereas positional binding would expect six values for the three added below.
                comm.BindByName = true;

                OracleParameter paraFromDate = new OracleParameter("FromDate", OracleDbType.Date);
                if (pFromDate == null)
                {
                    paraFromDate.Value = DBNull.Value;
                }
                else
                {
                    paraFromDate.Value = pFromDate;
                }

                comm.Parameters.Add(paraFromDate);

                // The same DBNull rule applies as for FromDate, so a missing upper bound makes the
                // :ToDate IS NULL branch true for every row.
                OracleParameter paraToDate = new OracleParameter("ToDate", OracleDbType.Date);
                if (pToDate == null)
                {
                    paraToDate.Value = DBNull.Value;
                }
                else
                {
                    paraToDate.Value = pToDate;
                }
                comm.Parameters.Add(paraToDate);

                OracleParameter paraDescription = new OracleParameter("Description", OracleDbType.Varchar2, 100);
                if (pDescription == null)
                {
                    // With a null text, the IS NULL branch makes the description filter true for
                    // every row.
                    paraDescription.Value = DBNull.Value;
                }
                else
                {
                    paraDescription.Value = pDescription;
                }
                comm.Parameters.Add(paraDescription);

                OracleDataAdapter da = new OracleDataAdapter(comm);
                da.Fill(ds);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetHolidayBySearchOptionOracle exception: " + ex.Message);
                }
            }
            finally
            {
                conn.Close();
            }

            return ds;
        }

        /// <summary>
        /// Deletes, in a single statement, every holiday whose Hol_ID appears in pHolidayIDList.
        /// The list holds plain objects, and each one is sent as its own parameter value.
        /// </summary>
        public static void DeleteHolidayByHolidayIDBatch(System.Collections.ArrayList pHolidayIDList, AccessError pError)
        {
            try
            {
                DATABASE_TYPE dataBaseType = DATABASE_TYPE.SQLSERVER;
                string connectString = "";
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref dataBaseType, ref connectString, pError);

                // When setup failed, no delete is attempted, and the IDs in the list are left
                // untouched.
                if (!pError.NoErrorStatus)
                    return;
                
                switch (dataBaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        DeleteHolidayByHolidayIDBatchSQL(connectString, pHolidayIDList, pError);
                        break;
                    case DATABASE_TYPE.ORACLE:
                        DeleteHolidayByHolidayIDBatchOracle(connectString, pHolidayIDList, pError);
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteHolidayByHolidayIDBatch exception: " + ex.Message);
                }
            }
        }

        private static void DeleteHolidayByHolidayIDBatchSQL(string pConnectionString, System.Collections.ArrayList pHolidayIDList, AccessError pError)
        {
            SqlConnection conn = new SqlConnection(pConnectionString);
            try
            {
                conn.Open();

                SqlCommand comm = new SqlCommand();
                comm.Connection = conn;

                // str collects the placeholder names, and start marks the first name, which must
                // not be preceded by a comma.
                string str = "";
                bool start = true;
                int index = 0;
                foreach (object holidayId in pHolidayIDList)
                {
                    // The running index keeps each generated name unique, so the same ID listed
                    // twice simply yields two parameters with the same value.
                    string paraName = "@HolidayID" + index.ToString();
                    // AddWithValue infers the SQL type from each object's runtime type. The IDs
                    // themselves never enter the command text, only the generated names do.
                    comm.Parameters.AddWithValue(paraName, holidayId);
                    index++;

                    if (start)
                    {
                        str = paraName;
                        start = false;
                    }
                    else
                    {
                        str = str + "," + paraName;
                    }
                }
                // An empty list leaves str empty and produces "in ()", which the server rejects,
                // so the catch records a message and nothing is deleted. A null list throws in the
                // foreach and is handled the same way, as is a list longer than SQL Server's
                // per-command parameter limit.
                string commandText = "Delete timeatt_holidays " + 
                    " Where Hol_ID in (" + str + ")";
                comm.CommandText = commandText;

                comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteHolidayByHolidayIDBatchSQL exception: " + ex.Message);
                }
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Oracle twin of the batch delete, using ":HolidayID0,:HolidayID1,..." placeholders built
        /// in the same loop.
        /// </summary>
        private static void DeleteHolidayByHolidayIDBatchOracle(string pConnectionString, System.Collections.ArrayList pHolidayIDList, AccessError pError)
        {
            OracleConnection conn = new OracleConnection(pConnectionString);
            try
            {
                conn.Open();

                OracleCommand comm = new OracleCommand();
                comm.Connection = conn;
                // With name binding on, each value pairs with its placeholder by name, independent
                // of the order in which the parameters are added.
                comm.BindByName = true;

                string str = "";
                bool start = true;
                int index = 0;
                foreach (object holidayId in pHolidayIDList)
                {
                    string paraName = "HolidayID" + index.ToString();
                    // The OracleParameter constructor that takes a name and a value infers the
                    // Oracle type from the object's runtime type.
                    comm.Parameters.Add(new OracleParameter(paraName, holidayId));
                    index++;

                    if (start)
                    {
                        str = ":" + paraName;
                        start = false;
                    }
                    else
                    {
                        str = str + ",:" + paraName;
                    }
                }
                // An empty list gives "in ()" here too, which Oracle rejects, so the error lands
                // on pError and no rows are removed. Oracle also refuses an IN list of more than
                // 1000 expressions.
                string commandText = "Delete timeatt_holidays " +
                    " Where Hol_ID in (" + str + ")";
                comm.CommandText = commandText;

                comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteHolidayByHolidayIDBatchOracle exception: " + ex.Message);
                }
            }
            finally
            {
                // The connection is closed on every path, including when the statement was
                // rejected.
                conn.Close();
            }
        }
    }
}
