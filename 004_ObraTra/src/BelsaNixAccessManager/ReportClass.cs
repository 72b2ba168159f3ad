/*
 * Builds attendance and access reports for the ACCESSMANAGER database and returns each one as a
 * DataSet filled by a stored procedure. Each public GetReport...BySearchOptions method asks
 * ControlClass.GetDatabaseSetup for the database type and connection string, then switches on that
 * type to a private helper for that back end. SQL Server helpers open a connection, bind every
 * search option as a named stored-procedure parameter (nulls become DBNull), fill the DataSet and
 * close the connection in a finally block. Oracle helpers hand the same arguments to a
 * StoredProcedures object built for ORACLE. Failures are not thrown to callers: they are written
 * to the shared AccessError object, so callers must check it rather than trust an empty or short
 * DataSet.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using ObraTra.Account;
using ObraTra.BelsaNixReport;

namespace ObraTra.BelsaNixAccessManager
{
    /// <summary>
    /// Stateless static entry points for report queries; the only per-user state is
    /// isDetailSummary, which lives in the ASP.NET session rather than in the class.
    /// </summary>
    public class ReportClass
    {
        /// <summary>
        /// Selects the procedure used by the SQL Server in/out detail report. False calls
        /// SP_GenerateInOutDetailReport and true calls SP_GenerateInOutDetailReportSimple. It is
        /// kept in the session, so each user's report has its own choice.
        /// </summary>
        public static Boolean isDetailSummary
        {
            // HttpContext.Current and Session are read with null-conditional access, so outside a
            // request, without session state, with the key absent, or with a non-bool value stored
            // under it, "as bool?" gives null and the getter falls back to false, which selects
            // the full detail procedure.
            get { return HttpContext.Current?.Session?["isDetailSummary"] as bool? ?? false; }
            // The setter reads HttpContext.Current and Session without null checks, so it must be
            // called during a request that has session state enabled.
            set { HttpContext.Current.Session["isDetailSummary"] = value; }
        }
        /// <summary>
        /// Public entry point for the automatic in/out report. pError must be non-null, because
        /// NoErrorStatus is read from it without a check; on any failure the method returns an
        /// empty DataSet and leaves the message on pError.
        /// </summary>
        public static DataSet GetReportAutoInOutDetailBySearchOptions(String pUserID, Int32? pDepartmentID,
                                                    DateTime? pFromDate, DateTime? pToDate, 
                                                    DateTime? pStartTime, DateTime? pEndTime,
                                                    DateTime? pResetTime,
                                                    AccessError pError)
        {
            DataSet d = new DataSet();

            try
            {
                // The default enum value is only a starting value; GetDatabaseSetup overwrites it
                // through the ref argument.
                DATABASE_TYPE db_type = new DATABASE_TYPE();
                string connectionString = "";
                // Fills db_type and connectionString by ref and reports configuration problems
                // through pError, so this call must come before the switch that uses both values.
                ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.ACCESSMANAGER, ref db_type, ref connectionString, pError);
                // Stops before any database work when setup failed, returning the still-empty
                // DataSet created above.
                if (!pError.NoErrorStatus) return d;
                // Only the SQL Server case fetches data for this report; for the other listed
                // types the DataSet created above comes back unchanged and pError stays as setup
                // left it.
                switch (db_type)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        // The helper has its own try/catch and reports into the same pError, so an
                        // SQL failure shows up as that helper's message, not this method's.
                        d = GetReportAutoInOutDetailBySearchOptionsSQL(connectionString,
                                                pUserID,
                                                pDepartmentID,
                                                pFromDate, pToDate,
                                                pStartTime, pEndTime,
                                                pResetTime,
                                                pError);
                        break;
                    case DATABASE_TYPE.MYSQL:
                        break;
                    case DATABASE_TYPE.ORACLE:
                        break;
                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                // The message is prefixed with the method name, so the text on pError shows which
                // layer, dispatcher or SQL helper, caught the exception.
                if (pError != null)
                {
                    pError.SetErrorMessage("GetReportAutoInOutDetailBySearchOptions exception: " + ex.Message);
                }
            }

            // The DataSet is returned on both success and failure; only pError tells the two
            // apart.
            return d;
        }

        /// <summary>
        /// Runs SP_GenerateAutoInOutReport on SQL Server with seven optional filters. Any parameter
        /// left null is sent as SQL NULL, and the procedure decides how to treat a missing filter.
        /// </summary>
        private static DataSet GetReportAutoInOutDetailBySearchOptionsSQL(String pConnectionString,
                                                    String pUserID, Int32? pDepartmentID,
                                                    DateTime? pFromDate, DateTime? pToDate, 
                                                    DateTime? pStartTime, DateTime? pEndTime,
                                                    DateTime? pResetTime,
                                                    AccessError pError)
        {
            DataSet d = new DataSet();


            // The connection is created outside the try so that the finally block below can always
            // reach it and close it.
            SqlConnection connection = new SqlConnection(pConnectionString);
            try
            {
                // The connection is opened here rather than by Fill, so it stays open for the
                // whole command and is closed only in the finally block.
                connection.Open();
                // With a stored procedure, SqlClient binds parameters by name, so each name below
                // must match the procedure's parameter name exactly, while their order in the
                // collection does not matter.
                SqlCommand command = new SqlCommand("SP_GenerateAutoInOutReport", connection);
                command.CommandType = CommandType.StoredProcedure;

                // Size 50 caps the value that is sent; a longer user ID is cut to its first 50
                // characters rather than rejected.
                SqlParameter param = new SqlParameter("@pUserID", SqlDbType.NVarChar, 50);
                if (pUserID == null)
                {
                    // A parameter whose Value is plain null is not sent to the server at all, so
                    // DBNull.Value is needed to pass an explicit SQL NULL.
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pUserID;
                }
                command.Parameters.Add(param);

                // When a department ID is supplied, the boxed int inside the nullable is what gets
                // sent.
                param = new SqlParameter("@pDepartmentID", SqlDbType.Int);
                if (pDepartmentID == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pDepartmentID;
                }
                command.Parameters.Add(param);

                // pFromDate goes to @pStartDateTime and pToDate to @pEndDateTime, so the C# and
                // SQL names differ and only this mapping ties them together.
                param = new SqlParameter("@pStartDateTime", SqlDbType.DateTime);
                if (pFromDate == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    // SQL Server datetime has a narrower range than .NET DateTime; for example,
                    // DateTime.MinValue is out of range, so the call fails and lands in the catch
                    // below with an empty DataSet.
                    param.Value = pFromDate;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pEndDateTime", SqlDbType.DateTime);
                if (pToDate == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pToDate;
                }
                command.Parameters.Add(param);

                // pStartTime and pEndTime are sent as full datetime values, date part included,
                // not as a separate time type.
                param = new SqlParameter("@pStartTime", SqlDbType.DateTime);
                if (pStartTime == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pStartTime;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pEndTime", SqlDbType.DateTime);
                if (pEndTime == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pEndTime;
                }
                command.Parameters.Add(param);

                // The reset time is the only filter that this report has and the other reports do
                // not; it follows the same null-to-DBNull rule.
                param = new SqlParameter("@pResetTime", SqlDbType.DateTime);
                if (pResetTime == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pResetTime;
                }
                command.Parameters.Add(param);


                // A CommandTimeout of 0 means SqlCommand waits without a limit, so a long-running
                // report is not cut off at the default of 30 seconds; a hung query also blocks
                // this call.
                command.CommandTimeout = 0;
                // The adapter reuses the already opened connection through the command, so Fill
                // does not open or close it itself.
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                // Fill adds one DataTable per result set the procedure returns, named Table,
                // Table1 and so on, which is how callers must find them.
                adapter.Fill(d);
            }
            catch (Exception ex)
            {
                // Exceptions from Open, parameter binding or Fill all end here; the DataSet may
                // then hold nothing or only what Fill had added before the failure.
                if (pError != null)
                {
                    pError.SetErrorMessage("GetReportAutoInOutDetailBySearchOptionsSQL exception: " + ex.Message);
                }
            }
            finally
            {
                // Runs on success and on failure; closing an already closed connection, for
                // example after a failed Open, does no harm.
                connection.Close();
            }


            // The caller must look at pError to know whether this DataSet is a real, possibly
            // empty, result or the result of a failure.
            return d;
        }

        /// <summary>
        /// Public entry point for the late report. It follows the same setup, check and dispatch
        /// steps as the other reports, with SQL Server and Oracle branches that take identical
        /// arguments.
        /// </summary>
        public static DataSet GetReportLateBySearchOptions(String pUserID, Int32? pDepartmentID, 
                                                    DateTime? pFromDate, DateTime? pToDate, 
                                                    Int32? pIncludeOvernight, Int32? pIncludeBlankDate,
                                                    DateTime? pStartTime, DateTime? pEndTime,
                                                    AccessError pError)
        {
            DataSet d = new DataSet();

            try
            {
                DATABASE_TYPE db_type = new DATABASE_TYPE();
                string connectionString = "";
                ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.ACCESSMANAGER, ref db_type, ref connectionString, pError);
                // Reads pError directly, so the caller must supply one; a null pError would throw
                // here and end in the catch, where the null check then drops the message.
                if (!pError.NoErrorStatus) return d;
                // The Oracle branch goes through StoredProcedures instead of SqlClient; the other
                // listed types fall through and return the empty DataSet.
                switch (db_type)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        d = GetReportLateBySearchOptionsSQL(connectionString,
                                                pUserID,
                                                pDepartmentID,
                                                pFromDate, pToDate,
                                                pIncludeOvernight,
                                                pIncludeBlankDate,
                                                pStartTime, pEndTime,
                                                pError);

                        break;
                    case DATABASE_TYPE.ORACLE:
                        // Passes the connection string obtained from setup unchanged, so the
                        // Oracle path depends on GetDatabaseSetup returning a string the Oracle
                        // provider accepts.
                        d = GetReportLateBySearchOptionsOracle(connectionString,
                                                pUserID,
                                                pDepartmentID,
                                                pFromDate, pToDate,
                                                pIncludeOvernight,
                                                pIncludeBlankDate,
                                                pStartTime, pEndTime,
                                                pError);
                        break;
                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetReportLateBySearchOptions exception: " + ex.Message);
                }
            }

            return d;
        }
        /// <summary>
        /// Runs SP_GenerateLateReport with eight optional filters. Its parameter list is the same
        /// as the FILO report's below; only the procedure name differs.
        /// </summary>
        private static DataSet GetReportLateBySearchOptionsSQL(String pConnectionString,
                                                    String pUserID, Int32? pDepartmentID, 
                                                    DateTime? pFromDate, DateTime? pToDate, 
                                                    Int32? pIncludeOvernight, Int32? pIncludeBlankDate,
                                                    DateTime? pStartTime, DateTime? pEndTime,
                                                    AccessError pError)
        {
            DataSet d = new DataSet();


            SqlConnection connection = new SqlConnection(pConnectionString);
            try
            {
                connection.Open();
                // Parameters are bound by name, so adding or renaming a filter means changing both
                // this list and the procedure's signature.
                SqlCommand command = new SqlCommand("SP_GenerateLateReport", connection);
                command.CommandType = CommandType.StoredProcedure;

                SqlParameter param = new SqlParameter("@pUserID", SqlDbType.NVarChar, 50);
                if (pUserID == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pUserID;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pDepartmentID", SqlDbType.Int);
                if (pDepartmentID == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pDepartmentID;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pStartDateTime", SqlDbType.DateTime);
                if (pFromDate == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pFromDate;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pEndDateTime", SqlDbType.DateTime);
                if (pToDate == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pToDate;
                }
                command.Parameters.Add(param);

                // The overnight flag is sent as the caller's int value, or SQL NULL when missing;
                // unlike the day flags of the absent/present report, the number itself is passed
                // through.
                param = new SqlParameter("@pIncludeOvernight", SqlDbType.Int);
                if (pIncludeOvernight == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pIncludeOvernight;
                }
                command.Parameters.Add(param);
                // The blank-date flag follows the same rule: its int value is passed as given, or
                // DBNull when null.
                param = new SqlParameter("@pIncludeBlankDate", SqlDbType.Int);
                if (pIncludeBlankDate == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pIncludeBlankDate;
                }
                command.Parameters.Add(param);


                param = new SqlParameter("@pStartTime", SqlDbType.DateTime);
                if (pStartTime == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pStartTime;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pEndTime", SqlDbType.DateTime);
                if (pEndTime == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pEndTime;
                }
                command.Parameters.Add(param);

                // No time limit, as in the other SQL helpers; the late report can scan a wide date
                // range.
                command.CommandTimeout = 0;
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                // The result sets of SP_GenerateLateReport become the DataSet's tables in the
                // order the procedure returns them.
                adapter.Fill(d);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    // The text names the SQL helper, which separates database errors from the
                    // setup or dispatch errors that the public method reports.
                    pError.SetErrorMessage("GetReportLateBySearchOptionsSQL exception: " + ex.Message);
                }
            }
            finally
            {
                connection.Close();
            }


            return d;
        }
        /// <summary>
        /// Oracle variant of the late report: no parameter conversion happens here, because every
        /// argument, nulls included, goes straight to the generic method.
        /// </summary>
        private static DataSet GetReportLateBySearchOptionsOracle(String pConnectionString,
                                                    String pUserID, Int32? pDepartmentID, 
                                                    DateTime? pFromDate, DateTime? pToDate, 
                                                    Int32? pIncludeOvernight, Int32? pIncludeBlankDate,
                                                    DateTime? pStartTime, DateTime? pEndTime,
                                                    AccessError pError)
        {
            // A new StoredProcedures object is built per call with the ORACLE type, so nothing is
            // kept between reports.
            StoredProcedures sp = new StoredProcedures(StoredProcedures.DatabaseType.ORACLE);
            // The generic method gets pError as well and returns the DataSet directly, so this
            // wrapper adds no error handling of its own.
            return sp.GetReportLateBySearchOptionsGeneric(pConnectionString, pUserID, pDepartmentID,
                                pFromDate, pToDate, pIncludeOvernight, pIncludeBlankDate,
                                pStartTime, pEndTime, pError);
        }
        
        /// <summary>
        /// Public entry point for the FILO report; same setup step, same arguments and the same SQL
        /// Server or Oracle dispatch as the late report.
        /// </summary>
        public static DataSet GetReportFILOBySearchOptions(String pUserID, Int32? pDepartmentID, 
                                                    DateTime? pFromDate, DateTime? pToDate, 
                                                    Int32? pIncludeOvernight, Int32? pIncludeBlankDate,
                                                    DateTime? pStartTime, DateTime? pEndTime,
                                                    AccessError pError)
        {
            DataSet d = new DataSet();

            try
            {
                DATABASE_TYPE db_type = new DATABASE_TYPE();
                string connectionString = "";
                ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.ACCESSMANAGER, ref db_type, ref connectionString, pError);
                // Returns the empty DataSet right after a failed setup, so no connection is
                // attempted with an empty connection string.
                if (!pError.NoErrorStatus) return d;
                switch (db_type)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        // The SQL Server branch is the one that uses SqlClient directly; its
                        // errors arrive on pError with the helper's prefix.
                        d = GetReportFILOBySearchOptionsSQL(connectionString,
                                                pUserID,
                                                pDepartmentID,
                                                pFromDate, pToDate,
                                                pIncludeOvernight,
                                                pIncludeBlankDate,
                                                pStartTime, pEndTime,
                                                pError);
                        break;
                    case DATABASE_TYPE.ORACLE:
                        d = GetReportFILOBySearchOptionsOracle(connectionString,
                                                pUserID,
                                                pDepartmentID,
                                                pFromDate, pToDate,
                                                pIncludeOvernight,
                                                pIncludeBlankDate,
                                                pStartTime, pEndTime,
                                                pError);
                        break;
                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    // Catches exceptions thrown by setup or dispatch code outside the helpers' own
                    // try blocks, such as a null pError read above.
                    pError.SetErrorMessage("GetReportFILOBySearchOptions exception: " + ex.Message);
                }
            }

            return d;
        }
        /// <summary>
        /// Runs SP_GenerateFILOReport; it binds the same eight named parameters as the late report,
        /// so the two procedures must accept the same parameter names.
        /// </summary>
        private static DataSet GetReportFILOBySearchOptionsSQL(String pConnectionString,
                                                    String pUserID, Int32? pDepartmentID, 
                                                    DateTime? pFromDate, DateTime? pToDate, 
                                                    Int32? pIncludeOvernight, Int32? pIncludeBlankDate,
                                                    DateTime? pStartTime, DateTime? pEndTime,
                                                    AccessError pError)
        {
            DataSet d = new DataSet();


            SqlConnection connection = new SqlConnection(pConnectionString);
            try
            {
                connection.Open();
                // Only this procedure name differs from the late report's helper; the binding code
                // below is the same line for line.
                SqlCommand command = new SqlCommand("SP_GenerateFILOReport", connection);
                command.CommandType = CommandType.StoredProcedure;

                // A null user ID becomes SQL NULL; an empty string is sent as an empty string, not
                // as NULL.
                SqlParameter param = new SqlParameter("@pUserID", SqlDbType.NVarChar, 50);
                if (pUserID == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pUserID;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pDepartmentID", SqlDbType.Int);
                if (pDepartmentID == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pDepartmentID;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pStartDateTime", SqlDbType.DateTime);
                if (pFromDate == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pFromDate;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pEndDateTime", SqlDbType.DateTime);
                if (pToDate == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pToDate;
                }
                command.Parameters.Add(param);

                // The overnight flag is passed as its int value; null becomes SQL NULL.
                param = new SqlParameter("@pIncludeOvernight", SqlDbType.Int);
                if (pIncludeOvernight == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pIncludeOvernight;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pIncludeBlankDate", SqlDbType.Int);
                if (pIncludeBlankDate == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pIncludeBlankDate;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pStartTime", SqlDbType.DateTime);
                if (pStartTime == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pStartTime;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pEndTime", SqlDbType.DateTime);
                if (pEndTime == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pEndTime;
                }
                command.Parameters.Add(param);

                // No command time limit, the same as the other helpers.
                command.CommandTimeout = 0;
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                adapter.Fill(d);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetReportFILOBySearchOptionsSQL exception: " + ex.Message);
                }
            }
            finally
            {
                // Closes the connection however the try block ended.
                connection.Close();
            }


            return d;
        }
        /// <summary>
        /// Oracle variant of the FILO report; it builds an ORACLE StoredProcedures object and
        /// forwards every argument unchanged to its generic FILO method.
        /// </summary>
        private static DataSet GetReportFILOBySearchOptionsOracle(String pConnectionString,
                                                    String pUserID, Int32? pDepartmentID, 
                                                    DateTime? pFromDate, DateTime? pToDate, 
                                                    Int32? pIncludeOvernight, Int32? pIncludeBlankDate,
                                                    DateTime? pStartTime, DateTime? pEndTime,
                                                    AccessError pError)
        {
            StoredProcedures sp = new StoredProcedures(StoredProcedures.DatabaseType.ORACLE);
            return sp.GetReportFILOBySearchOptionsGeneric(pConnectionString, pUserID, pDepartmentID,
                                pFromDate, pToDate, pIncludeOvernight, pIncludeBlankDate,
                                pStartTime, pEndTime, pError);
        }

        /// <summary>
        /// Public entry point for the in/out detail report, which takes only user, department and
        /// date range. On SQL Server, the procedure it runs also depends on the session value
        /// isDetailSummary.
        /// </summary>
        public static DataSet GetReportInOutDetailBySearchOptions(String pUserID, Int32? pDepartmentID, 
                                                    DateTime? pFromDate, DateTime? pToDate, 
                                                    AccessError pError)
        {
            DataSet d = new DataSet();

            try
            {
                DATABASE_TYPE db_type = new DATABASE_TYPE();
                string connectionString = "";
                ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.ACCESSMANAGER, ref db_type, ref connectionString, pError);
                // Stops on a setup error before the session flag or the database is touched.
                if (!pError.NoErrorStatus) return d;
                switch (db_type)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        // The SQL helper reads isDetailSummary itself, so the session choice is
                        // applied only on the SQL Server path, not on the Oracle path.
                        d = GetReportInOutDetailBySearchOptionsSQL(connectionString,
                                                pUserID,
                                                pDepartmentID,
                                                pFromDate, pToDate,
                                                pError);
                        break;
                    case DATABASE_TYPE.ORACLE:
                        d = GetReportInOutDetailBySearchOptionsOracle(connectionString,
                                                pUserID,
                                                pDepartmentID,
                                                pFromDate, pToDate,
                                                pError);
                        break;
                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetReportInOutDetailBySearchOptions exception: " + ex.Message);
                }
            }

            return d;
        }
        private static DataSet GetReportInOutDetailBySearchOptionsSQL(String pConnectionString,
                                                    String pUserID, Int32? pDepartmentID, 
                                                    DateTime? pFromDate, DateTime? pToDate, 
                                                    AccessError pError)
        {
            DataSet d = new DataSet();


            SqlConnection connection = new SqlConnection(pConnectionString);
            try
            {
                connection.Open();
                // command starts as null and is set in both branches below, so it is never null by
                // the time CommandType is set.
                SqlCommand command = null;
                // isDetailSummary holds this session's choice of the two procedures.
                if (!isDetailSummary)
                {
                    // With no request context or no stored value, the getter gives false, so this
                    // full procedure is the default.
                    command = new SqlCommand("SP_GenerateInOutDetailReport", connection);
                }
                else
                {
                    // Chosen only when the session holds true for isDetailSummary.
                    command = new SqlCommand("SP_GenerateInOutDetailReportSimple", connection);
                }
                command.CommandType = CommandType.StoredProcedure;

                SqlParameter param = new SqlParameter("@pUserID", SqlDbType.NVarChar, 50);
                if (pUserID == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pUserID;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pDepartmentID", SqlDbType.Int);
                if (pDepartmentID == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pDepartmentID;
                }
                command.Parameters.Add(param);

                // The date range maps to @pStartDateTime and @pEndDateTime, as in the other
                // reports; null ends become SQL NULL.
                param = new SqlParameter("@pStartDateTime", SqlDbType.DateTime);
                if (pFromDate == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pFromDate;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pEndDateTime", SqlDbType.DateTime);
                if (pToDate == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pToDate;
                }
                command.Parameters.Add(param);

                // Whichever procedure was chosen, it runs without a time limit.
                command.CommandTimeout = 0;
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                adapter.Fill(d);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    // The message does not say which of the two procedures failed, only that this
                    // helper caught the exception.
                    pError.SetErrorMessage("GetReportInOutDetailBySearchOptionsSQL exception: " + ex.Message);
                }
            }
            finally
            {
                connection.Close();
            }


            return d;
        }
        /// <summary>
        /// Oracle variant of the in/out detail report. It does not look at isDetailSummary, so it
        /// always uses the one generic detail method whatever the session holds.
        /// </summary>
        private static DataSet GetReportInOutDetailBySearchOptionsOracle(String pConnectionString,
                                                    String pUserID, Int32? pDepartmentID, 
                                                    DateTime? pFromDate, DateTime? pToDate, 
                                                    AccessError pError)
        {
            StoredProcedures sp = new StoredProcedures(StoredProcedures.DatabaseType.ORACLE);
            return sp.GetReportInOutDetailBySearchOptionsGeneric(pConnectionString, pUserID, pDepartmentID,
                                pFromDate, pToDate, pError);
        }

        /// <summary>
        /// Public entry point for the absent/present report. Besides user, department and date
        /// range, it takes eight nullable day flags, one for holidays and one for each weekday,
        /// which both back ends receive in the same order.
        /// </summary>
        public static DataSet GetReportAbsentPresentBySearchOptions(String pUserID, Int32? pDepartmentID, 
                                                    DateTime? pFromDate, DateTime? pToDate, 
                                                    Int32? pHolidaySelected, Int32? pMondaySelected,
                                                    Int32? pTuesdaySelected, Int32? pWednesdaySelected,
                                                    Int32? pThursdaySelected, Int32? pFridaySelected,
                                                    Int32? pSaturdaySelected, Int32? pSundaySelected,
                                                    AccessError pError)
        {
            DataSet d = new DataSet();

            try
            {
                DATABASE_TYPE db_type = new DATABASE_TYPE();
                string connectionString = "";
                ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.ACCESSMANAGER, ref db_type, ref connectionString, pError);
                // As in the other reports, setup must succeed before the flags are used.
                if (!pError.NoErrorStatus) return d;
                switch (db_type)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        // The eight day flags are passed positionally in the order holiday, Monday
                        // to Sunday; swapping two arguments here would silently change which days
                        // the report covers.
                        d = GetReportAbsentPresentBySearchOptionsSQL(connectionString,
                                                pUserID,
                                                pDepartmentID,
                                                pFromDate, pToDate,
                                                pHolidaySelected, pMondaySelected, pTuesdaySelected, pWednesdaySelected, pThursdaySelected,
                                                pFridaySelected, pSaturdaySelected, pSundaySelected,
                                                pError);
                        break;
                    case DATABASE_TYPE.ORACLE:
                        // The Oracle branch gets the raw nullable flags; the conversion to 0 or 1
                        // shown below happens only in the SQL Server helper.
                        d = GetReportAbsentPresentBySearchOptionsOracle(connectionString,
                                                pUserID,
                                                pDepartmentID,
                                                pFromDate, pToDate,
                                                pHolidaySelected, pMondaySelected, pTuesdaySelected, pWednesdaySelected, pThursdaySelected,
                                                pFridaySelected, pSaturdaySelected, pSundaySelected,
                                                pError);
                        break;
                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetReportAbsentPresentBySearchOptions exception: " + ex.Message);
                }
            }

            return d;
        }
        /// <summary>
        /// Runs SP_GenerateAbsentPresentReport on SQL Server. The filters use the usual
        /// null-to-DBNull rule, but each day flag is turned into 0 or 1 by whether it is present,
        /// not by its value.
        /// </summary>
        private static DataSet GetReportAbsentPresentBySearchOptionsSQL(String pConnectionString,
                                                    String pUserID, Int32? pDepartmentID, 
                                                    DateTime? pFromDate, DateTime? pToDate, 
                                                    Int32? pHolidaySelected, Int32? pMondaySelected,
                                                    Int32? pTuesdaySelected, Int32? pWednesdaySelected,
                                                    Int32? pThursdaySelected, Int32? pFridaySelected,
                                                    Int32? pSaturdaySelected, Int32? pSundaySelected,
                                                    AccessError pError)
        {
            DataSet d = new DataSet();


            SqlConnection connection = new SqlConnection(pConnectionString);
            try
            {
                connection.Open();
                // Parameters bind by name, so the eight day flags must match the procedure's
                // parameter names, not its positions.
                SqlCommand command = new SqlCommand("SP_GenerateAbsentPresentReport", connection);
                command.CommandType = CommandType.StoredProcedure;

                SqlParameter param = new SqlParameter("@pUserID", SqlDbType.NVarChar, 50);
                if (pUserID == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pUserID;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pDepartmentID", SqlDbType.Int);
                if (pDepartmentID == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pDepartmentID;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pStartDateTime", SqlDbType.DateTime);
                if (pFromDate == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pFromDate;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pEndDateTime", SqlDbType.DateTime);
                if (pToDate == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pToDate;
                }
                command.Parameters.Add(param);

                // Never sends NULL for a day flag: a missing flag becomes 0 and any supplied value
                // becomes 1.
                param = new SqlParameter("@pHolidaySelected", SqlDbType.Int);
                if (pHolidaySelected == null)
                {
                    param.Value = 0;
                }
                else
                {
                    // The supplied number is not forwarded, so pHolidaySelected = 0 still sends 1
                    // and pHolidaySelected = null sends 0; callers must pass null, not 0, to leave
                    // holidays out.
                    param.Value = 1;
                }
                command.Parameters.Add(param);

                // Same presence rule for Monday: pMondaySelected = 5 and pMondaySelected = 0 both
                // send 1.
                param = new SqlParameter("@pMondaySelected", SqlDbType.Int);
                if (pMondaySelected == null)
                {
                    param.Value = 0;
                }
                else
                {
                    param.Value = 1;
                }
                command.Parameters.Add(param);

                // Tuesday follows the presence rule: null sends 0, any value sends 1.
                param = new SqlParameter("@pTuesdaySelected", SqlDbType.Int);
                if (pTuesdaySelected == null)
                {
                    param.Value = 0;
                }
                else
                {
                    param.Value = 1;
                }
                command.Parameters.Add(param);

                // Wednesday follows the presence rule: null sends 0, any value sends 1.
                param = new SqlParameter("@pWednesdaySelected", SqlDbType.Int);
                if (pWednesdaySelected == null)
                {
                    param.Value = 0;
                }
                else
                {
                    param.Value = 1;
                }
                command.Parameters.Add(param);

                // Thursday follows the presence rule: null sends 0, any value sends 1.
                param = new SqlParameter("@pThursdaySelected", SqlDbType.Int);
                if (pThursdaySelected == null)
                {
                    param.Value = 0;
                }
                else
                {
                    param.Value = 1;
                }
                command.Parameters.Add(param);

                // Friday follows the presence rule: null sends 0, any value sends 1.
                param = new SqlParameter("@pFridaySelected", SqlDbType.Int);
                if (pFridaySelected == null)
                {
                    param.Value = 0;
                }
                else
                {
                    param.Value = 1;
                }
                command.Parameters.Add(param);

                // Saturday follows the presence rule: null sends 0, any value sends 1.
                param = new SqlParameter("@pSaturdaySelected", SqlDbType.Int);
                if (pSaturdaySelected == null)
                {
                    param.Value = 0;
                }
                else
                {
                    param.Value = 1;
                }
                command.Parameters.Add(param);

                // Sunday is the last flag; with all eight null, every flag is sent as 0, and what
                // that means is left to the procedure.
                param = new SqlParameter("@pSundaySelected", SqlDbType.Int);
                if (pSundaySelected == null)
                {
                    param.Value = 0;
                }
                else
                {
                    param.Value = 1;
                }
                command.Parameters.Add(param);


                // No time limit, so a long date range across many users is allowed to finish.
                command.CommandTimeout = 0;
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                adapter.Fill(d);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetReportAbsentPresentBySearchOptionsSQL exception: " + ex.Message);
                }
            }
            finally
            {
                connection.Close();
            }


            return d;
        }
        /// <summary>
        /// Oracle variant of the absent/present report. The day flags go to the generic method as
        /// raw nullable ints, so whether 0 means unselected there depends on that method, not on
        /// the presence rule used by the SQL helper.
        /// </summary>
        private static DataSet GetReportAbsentPresentBySearchOptionsOracle(String pConnectionString,
                                                    String pUserID, Int32? pDepartmentID, 
                                                    DateTime? pFromDate, DateTime? pToDate, 
                                                    Int32? pHolidaySelected, Int32? pMondaySelected,
                                                    Int32? pTuesdaySelected, Int32? pWednesdaySelected,
                                                    Int32? pThursdaySelected, Int32? pFridaySelected,
                                                    Int32? pSaturdaySelected, Int32? pSundaySelected,
                                                    AccessError pError)
        {
            // A fresh ORACLE StoredProcedures object is built for each call, as in the other
            // Oracle wrappers.
            StoredProcedures sp = new StoredProcedures(StoredProcedures.DatabaseType.ORACLE);
            return sp.GetReportAbsentPresentBySearchOptionsGeneric(pConnectionString, pUserID, pDepartmentID,
                                pFromDate, pToDate, 
                                pHolidaySelected, pMondaySelected, pTuesdaySelected,
                                pWednesdaySelected, pThursdaySelected, pFridaySelected,
                                pSaturdaySelected, pSundaySelected,
                                pError);
        }

        /// <summary>
        /// Public entry point for the roll call report, filtered by user, department and an event
        /// ID string, with no date range.
        /// </summary>
        public static DataSet GetReportRollCallBySearchOptions(String pUserID, Int32? pDepartmentID, String pEventID,
                                                    AccessError pError)
        {
            DataSet d = new DataSet();

            try
            {
                DATABASE_TYPE db_type = new DATABASE_TYPE();
                string connectionString = "";
                ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.ACCESSMANAGER, ref db_type, ref connectionString, pError);
                // Returns the empty DataSet when setup fails; as elsewhere, pError must not be
                // null.
                if (!pError.NoErrorStatus) return d;
                switch (db_type)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        // SQL Server path; its errors come back on pError with the helper's
                        // prefix.
                        d = GetReportRollCallBySearchOptionsSQL(connectionString,
                                                pUserID,
                                                pDepartmentID, pEventID,
                                                pError);
                        break;
                    case DATABASE_TYPE.ORACLE:
                        d = GetReportRollCallBySearchOptionsOracle(connectionString,
                                                pUserID,
                                                pDepartmentID, pEventID,
                                                pError);
                        break;
                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetReportRollCallBySearchOptions exception: " + ex.Message);
                }
            }

            return d;
        }
        /// <summary>
        /// Runs the roll call stored procedure with three optional filters, each sent as SQL NULL
        /// when missing.
        /// </summary>
        private static DataSet GetReportRollCallBySearchOptionsSQL(String pConnectionString,
                                                    String pUserID, Int32? pDepartmentID, String pEventID,
                                                    AccessError pError)
        {
            DataSet d = new DataSet();


            SqlConnection connection = new SqlConnection(pConnectionString);
            try
            {
                connection.Open();
                // The procedure name is used exactly as written; stored procedure names on SQL
                // Server are matched according to the database collation.
                SqlCommand command = new SqlCommand("SP_GenerateRolLCallReport", connection);
                command.CommandType = CommandType.StoredProcedure;

                SqlParameter param = new SqlParameter("@pUserID", SqlDbType.NVarChar, 50);
                if (pUserID == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pUserID;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pDepartmentID", SqlDbType.Int);
                if (pDepartmentID == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pDepartmentID;
                }
                command.Parameters.Add(param);

                // The event ID is a string limited to 50 characters like the user ID; a longer
                // value is truncated when sent, and null becomes SQL NULL.
                param = new SqlParameter("@pEventID", SqlDbType.NVarChar, 50);
                if (pEventID == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pEventID;
                }
                command.Parameters.Add(param);


                // No time limit, as in every SQL helper here.
                command.CommandTimeout = 0;
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                // Whatever result sets the procedure returns become the DataSet's tables, in
                // order.
                adapter.Fill(d);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetReportRollCallBySearchOptionsSQL exception: " + ex.Message);
                }
            }
            finally
            {
                // The connection is closed even if Fill threw.
                connection.Close();
            }


            return d;
        }
        /// <summary>
        /// Oracle variant of the roll call report; it forwards user, department and event ID
        /// unchanged to the generic method of a new ORACLE StoredProcedures object.
        /// </summary>
        private static DataSet GetReportRollCallBySearchOptionsOracle(String pConnectionString,
                                                    String pUserID, Int32? pDepartmentID, String pEventID,
                                                    AccessError pError)
        {
            StoredProcedures sp = new StoredProcedures(StoredProcedures.DatabaseType.ORACLE);
            return sp.GetReportRollCallBySearchOptionsGeneric(pConnectionString, pUserID, pDepartmentID,
                                pEventID, pError);
        }

        /// <summary>
        /// Public entry point for the fire report; it takes user, department, event ID and a single
        /// point in time instead of a date range.
        /// </summary>
        public static DataSet GetReportFireBySearchOptions(String pUserID, Int32? pDepartmentID, String pEventID, 
                                                    DateTime? pTime,
                                                    AccessError pError)
        {
            DataSet d = new DataSet();

            try
            {
                DATABASE_TYPE db_type = new DATABASE_TYPE();
                string connectionString = "";
                ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.ACCESSMANAGER, ref db_type, ref connectionString, pError);
                // Setup must succeed first; otherwise the empty DataSet is returned and pError
                // holds the setup message.
                if (!pError.NoErrorStatus) return d;
                switch (db_type)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        // SQL Server path: pTime is passed through to the helper, which turns null
                        // into SQL NULL.
                        d = GetReportFireBySearchOptionsSQL(connectionString,
                                                pUserID,
                                                pDepartmentID, pEventID,
                                                pTime,
                                                pError);
                        break;
                    case DATABASE_TYPE.ORACLE:
                        d = GetReportFireBySearchOptionsOracle(connectionString,
                                                pUserID,
                                                pDepartmentID, pEventID,
                                                pTime,
                                                pError);
                        break;
                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetReportFireBySearchOptions exception: " + ex.Message);
                }
            }

            return d;
        }
        /// <summary>
        /// Runs SP_GenerateFireReport with four optional filters, following the same connection,
        /// binding, fill and close steps as the other SQL helpers.
        /// </summary>
        private static DataSet GetReportFireBySearchOptionsSQL(String pConnectionString,
                                                    String pUserID, Int32? pDepartmentID, String pEventID, 
                                                    DateTime? pTime,
                                                    AccessError pError)
        {
            DataSet d = new DataSet();


            SqlConnection connection = new SqlConnection(pConnectionString);
            try
            {
                connection.Open();
                SqlCommand command = new SqlCommand("SP_GenerateFireReport", connection);
                command.CommandType = CommandType.StoredProcedure;

                SqlParameter param = new SqlParameter("@pUserID", SqlDbType.NVarChar, 50);
                if (pUserID == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pUserID;
                }
                command.Parameters.Add(param);

                param = new SqlParameter("@pDepartmentID", SqlDbType.Int);
                if (pDepartmentID == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pDepartmentID;
                }
                command.Parameters.Add(param);

                // The event ID is bound as NVarChar(50), the same as in the roll call report.
                param = new SqlParameter("@pEventID", SqlDbType.NVarChar, 50);
                if (pEventID == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pEventID;
                }
                command.Parameters.Add(param);

                // The single time filter is sent as a full datetime under @pTime; a value outside
                // SQL Server's datetime range fails and is reported through pError.
                param = new SqlParameter("@pTime", SqlDbType.DateTime);
                if (pTime == null)
                {
                    param.Value = DBNull.Value;
                }
                else
                {
                    param.Value = pTime;
                }
                command.Parameters.Add(param);

                // A timeout of 0 removes the limit for this procedure as well.
                command.CommandTimeout = 0;
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                // The procedure's result sets become the DataSet's tables, named Table, Table1 and
                // so on.
                adapter.Fill(d);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    // The helper-specific prefix shows that the failure happened during the SQL
                    // Server call, not during setup.
                    pError.SetErrorMessage("GetReportFireBySearchOptionsSQL exception: " + ex.Message);
                }
            }
            finally
            {
                // Always closes the connection, so no pooled connection is left open after an
                // error.
                connection.Close();
            }


            // The caller must check pError to tell a failed query from a fire report that found no
            // rows.
            return d;
        }
        private static DataSet GetReportFireBySearchOptionsOracle(String pConnectionString,
                                                    String pUserID, Int32? pDepartmentID, String pEventID, 
                                                    DateTime? pTime,
                                                    AccessError pError)
        {
            return new DataSet();
        }
    }
}
