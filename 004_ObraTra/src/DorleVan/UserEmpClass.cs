/*
 * Reads and writes employee records in the timeatt_useremp table of the report database, on either
 * SQL Server or Oracle. Each public static method asks ControlClass.GetDatabaseSetup for the
 * engine type and connection string of APPLICATON_DATABASE.REPORT. It stops if the AccessError it
 * was given is then in an error state, and otherwise passes the work to a private SQL Server or
 * Oracle twin that runs the same statement in that engine's dialect. Each twin opens its own
 * connection, binds caller values as typed parameters, and closes the connection in a finally
 * block. Exceptions are caught and written into the caller's AccessError rather than thrown, so
 * callers must check it after every call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using Oracle.DataAccess.Client;
using ObraTra.Account;

namespace ObraTra.DorleVan
{
    /// <summary>
    /// Has no fields, so nothing is shared between calls except the AccessError each caller passes
    /// in; every call reads the database setup afresh and opens and closes its own connection.
    /// </summary>
    public class UserEmpClass
    {
        /// <summary>
        /// Returns true when at least one timeatt_useremp row has exactly this User_ID. False means
        /// either no match or a failure, so the caller must look at pError to tell them apart; for
        /// example, an unreachable server gives false plus an error message.
        /// </summary>
        public static Boolean IsUserIDExist(String pUserID, ObraTra.Account.AccessError pError)
        {
            // Starts as false, so every early return and every failure path reports "not found".
            Boolean IsUserIDExist = false;

            try
            {
                // Initial values are needed because both variables are passed by ref; the switch
                // below acts on whatever GetDatabaseSetup leaves in them.
                DATABASE_TYPE _DATABASE_TYPE = DATABASE_TYPE.SQLSERVER;
                String _ConnectionString = "";

                // GetDatabaseSetup receives the same pError whose status is read on the next line,
                // so an error already recorded in pError before this call also stops the method
                // there; callers should pass an AccessError with no error in it.
                ObraTra.Account.ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref _DATABASE_TYPE, ref _ConnectionString, pError);
                // Returns false without touching the database when pError is in an error state
                // after the setup lookup.
                if (!pError.NoErrorStatus) return IsUserIDExist;

                // SQLSERVER and ORACLE run the matching private query; SQLEXPRESS, or any other
                // value, leaves the result at false.
                switch (_DATABASE_TYPE)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        IsUserIDExist = IsUserIDExistSQL(_ConnectionString, pUserID, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        IsUserIDExist = IsUserIDExistOracle(_ConnectionString, pUserID, pError);
                        break;

                    // No query is run for this engine, so the method returns false and sets no
                    // error.
                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                // The message is recorded only when an error holder was given; the method then
                // returns whatever IsUserIDExist held when the exception occurred.
                if (pError != null)
                {
                    pError.SetErrorMessage("IsUserIDExist exception: " + ex.Message);
                }
            }

            return IsUserIDExist;
        }

        /// <summary>
        /// SQL Server version of the existence check: it reads every matching row into a DataSet
        /// and reports whether the first table has any rows, so two rows with the same User_ID
        /// still give true.
        /// </summary>
        private static Boolean IsUserIDExistSQL(String pConnectionString, String pUserID, ObraTra.Account.AccessError pError)
        {
            Boolean IsUserIDExist = false;

            // Created before the try so that the finally block can reach it on both the success
            // and the failure path; closing a SqlConnection that never opened does nothing.
            SqlConnection _Conn = new SqlConnection(pConnectionString);
            try
            {
                _Conn.Open();

                // User_ID is compared through a parameter rather than spliced into the text, so
                // every character of pUserID is compared literally.
                String _CommandString = "Select * From timeatt_useremp Where User_ID = @UserID";

                SqlCommand _Comm = new SqlCommand(_CommandString, _Conn);

                    // Declared as NVarChar of size 50; under SqlParameter's Size rule a longer
                    // value is cut to its first 50 characters before it is sent.
                    SqlParameter _par = new SqlParameter("@UserID", SqlDbType.NVarChar, 50);
                    _par.Value = pUserID;
                    _Comm.Parameters.Add(_par);

                DataSet _UserDataSet = new DataSet();

                // Fill leaves an already open connection open, so _Conn still belongs to this
                // method and is closed in finally.
                SqlDataAdapter _SqlDataAdapter = new SqlDataAdapter(_Comm);
                // A single SELECT gives exactly one result table, which the Tables[0] read below
                // relies on; zero matches still give that table, with no rows.
                _SqlDataAdapter.Fill(_UserDataSet);

                // Any row count above zero counts as a match; the contents of the rows are never
                // read.
                if (_UserDataSet.Tables[0].Rows.Count > 0)
                {
                    IsUserIDExist = true;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("IsUserIDExistSQL exception: " + ex.Message);
                }
            }
            finally
            {
                // Runs whether or not the query failed, so the connection is closed even when an
                // error was recorded.
                _Conn.Close();
            }

            return IsUserIDExist;
        }

        /// <summary>
        /// Oracle counterpart of IsUserIDExistSQL, differing in its :UserID placeholder, its
        /// NVarchar2 parameter type and its error prefix.
        /// </summary>
        private static Boolean IsUserIDExistOracle(String pConnectionString, String pUserID, ObraTra.Account.AccessError pError)
        {
            Boolean IsUserIDExist = false;

            OracleConnection _Conn = new OracleConnection(pConnectionString);
            try
            {
                _Conn.Open();

                // Oracle placeholders use a colon where SQL Server uses @.
                String _CommandString = "Select * From timeatt_useremp Where User_ID = :UserID";

                OracleCommand _Comm = new OracleCommand(_CommandString, _Conn);

                    // ODP.NET parameter names are given without the colon; with a single
                    // placeholder, binding by position and binding by name give the same result.
                    OracleParameter _par = new OracleParameter("UserID", OracleDbType.NVarchar2, 50);
                    _par.Value = pUserID;
                    _Comm.Parameters.Add(_par);

                DataSet _UserDataSet = new DataSet();

                OracleDataAdapter _SqlDataAdapter = new OracleDataAdapter(_Comm);
                // Leaves one result table in the DataSet, read below by index as in the SQL Server
                // version.
                _SqlDataAdapter.Fill(_UserDataSet);

                if (_UserDataSet.Tables[0].Rows.Count > 0)
                {
                    IsUserIDExist = true;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("IsUserIDExistOracle exception: " + ex.Message);
                }
            }
            finally
            {
                // Closes on every path, as in the SQL Server version.
                _Conn.Close();
            }

            return IsUserIDExist;
        }

        /// <summary>
        /// Inserts one timeatt_useremp row for pUserID with the given employee number, leave
        /// figures, group, type and both dates. The dates are stored exactly as passed, whereas
        /// UpdateEmployee stamps the current time itself. No IsUserIDExist check happens here, so a
        /// caller that wants one row per user must check before calling.
        /// </summary>
        public static void AddEmployee(String pUserID, String pEmpNo, int? pLeaveEntitlement, double? pLeaveBalance,
                                                int? pGroupID, int? pEmpTypeID, DateTime pRegDate, DateTime pLastUpdate, ObraTra.Account.AccessError pError)
        {
            try
            {
                DATABASE_TYPE _DATABASE_TYPE = DATABASE_TYPE.SQLSERVER;
                String _ConnectionString = "";

                ObraTra.Account.ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref _DATABASE_TYPE, ref _ConnectionString, pError);
                // Stops before any insert if pError is in an error state after the setup lookup.
                if (!pError.NoErrorStatus) return;

                // For SQLEXPRESS the switch reaches a bare break, so nothing is inserted and no
                // error is set.
                switch (_DATABASE_TYPE)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        AddEmployeeSQL(_ConnectionString, pUserID, pEmpNo, pLeaveEntitlement, pLeaveBalance, pGroupID, pEmpTypeID, pRegDate, pLastUpdate, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        AddEmployeeOracle(_ConnectionString, pUserID, pEmpNo, pLeaveEntitlement, pLeaveBalance, pGroupID, pEmpTypeID, pRegDate, pLastUpdate, pError);
                        break;

                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    // Catches failures of the setup lookup and the dispatch; the private insert
                    // methods record their own failures under their own prefixes.
                    pError.SetErrorMessage("AddEmployee exception: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Runs a parameterized INSERT that names eight columns; the other columns of
        /// timeatt_useremp, such as Emp_Annual or the rate columns, are not written by this
        /// statement.
        /// </summary>
        private static void AddEmployeeSQL(String pConnectionString, String pUserID, String pEmpNo, int? pLeaveEntitlement, double? pLeaveBalance,
                                                int? pGroupID, int? pEmpTypeID, DateTime pRegDate, DateTime pLastUpdate, ObraTra.Account.AccessError pError)
        {
            SqlConnection _Conn = new SqlConnection(pConnectionString);
            try
            {
                _Conn.Open();

                // Columns pair by position with placeholders: User_ID takes @UserID, EmpGroup_ID
                // takes @GroupID and Emp_Type takes @EmpType.
                String _CommandString = "Insert into timeatt_useremp (User_ID, EmpNo, Emp_Leave_entitle, " +
                                                "Emp_Leave_bal, EmpGroup_ID, Emp_Type,Emp_date_reg, Emp_last_Update)" +
                                                "Values(@UserID, @EmpNo, @LeaveEntitlement, @LeaveBalance, @GroupID, @EmpType, @RegDate, @LastUpdate)";

                SqlCommand _Comm = new SqlCommand(_CommandString, _Conn);

                    // pUserID and pEmpNo are assigned directly, with none of the DBNull handling
                    // the nullable arguments get.
                    SqlParameter _par = new SqlParameter("@UserID", SqlDbType.NVarChar, 50);
                    _par.Value = pUserID;
                    _Comm.Parameters.Add(_par);

                    _par = new SqlParameter("@EmpNo", SqlDbType.NVarChar, 50);
                    _par.Value = pEmpNo;
                    _Comm.Parameters.Add(_par);

                    // A nullable argument with no value becomes DBNull.Value and is stored as SQL
                    // NULL; pLeaveEntitlement = null writes NULL, while 14 writes 14.
                    _par = new SqlParameter("@LeaveEntitlement", SqlDbType.Int);
                    if (!pLeaveEntitlement.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pLeaveEntitlement;
                    _Comm.Parameters.Add(_par);

                    // The balance arrives as a double but is declared Decimal, so the provider
                    // converts it when sending; 12.5 goes out as the decimal 12.5.
                    _par = new SqlParameter("@LeaveBalance", SqlDbType.Decimal);
                    if (!pLeaveBalance.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pLeaveBalance;
                    _Comm.Parameters.Add(_par);

                    // Same null-to-DBNull rule for the group; a null pGroupID leaves the row
                    // without a group, which the left join in the read queries then shows as no
                    // group name.
                    _par = new SqlParameter("@GroupID", SqlDbType.Int);
                    if (!pGroupID.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pGroupID;
                    _Comm.Parameters.Add(_par);

                    // Same rule for the employee type, stored in the Emp_Type column.
                    _par = new SqlParameter("@EmpType", SqlDbType.Int);
                    if (!pEmpTypeID.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pEmpTypeID;
                    _Comm.Parameters.Add(_par);

                    // Both dates are plain DateTime with no null case, so every inserted row gets
                    // a registration time and a last-update time.
                    _par = new SqlParameter("@RegDate", SqlDbType.DateTime);
                    _par.Value = pRegDate;
                    _Comm.Parameters.Add(_par);

                    _par = new SqlParameter("@LastUpdate", SqlDbType.DateTime);
                    _par.Value = pLastUpdate;
                    _Comm.Parameters.Add(_par);

                // The affected-row count is discarded; success is judged only by the absence of an
                // exception.
                _Comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("AddEmployeeSQL exception: " + ex.Message);
                }
            }
            finally
            {
                // Closes the connection whether or not the insert succeeded.
                _Conn.Close();
            }
        }

        /// <summary>
        /// Oracle counterpart of AddEmployeeSQL with the same eight columns; the balance is sent as
        /// OracleDbType.Double and the two dates as TimeStamp.
        /// </summary>
        private static void AddEmployeeOracle(String pConnectionString, String pUserID, String pEmpNo, int? pLeaveEntitlement, double? pLeaveBalance,
                                                int? pGroupID, int? pEmpTypeID, DateTime pRegDate, DateTime pLastUpdate, ObraTra.Account.AccessError pError)
        {
            OracleConnection _Conn = new OracleConnection(pConnectionString);
            try
            {
                _Conn.Open();

                String _CommandString = "Insert into timeatt_useremp (User_ID, EmpNo, Emp_Leave_entitle, " +
                                                "Emp_Leave_bal, EmpGroup_ID, Emp_Type,Emp_date_reg, Emp_last_Update)" +
                                                "Values(:UserID, :EmpNo, :LeaveEntitlement, :LeaveBalance, :GroupID, :EmpType, :RegDate, :LastUpdate)";

                // BindByName is not set on this command, so ODP.NET binds parameters by position;
                // the Add calls below follow the order of the placeholders in the VALUES list, and
                // any reordering of either side must keep the two in step.
                OracleCommand _Comm = new OracleCommand(_CommandString, _Conn);

                    OracleParameter _par = new OracleParameter("UserID", OracleDbType.NVarchar2, 50);
                    _par.Value = pUserID;
                    _Comm.Parameters.Add(_par);

                    _par = new OracleParameter("EmpNo", OracleDbType.NVarchar2, 50);
                    _par.Value = pEmpNo;
                    _Comm.Parameters.Add(_par);

                    // A null entitlement, group or type becomes DBNull.Value and is stored as
                    // NULL.
                    _par = new OracleParameter("LeaveEntitlement", OracleDbType.Int32);
                    if (!pLeaveEntitlement.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pLeaveEntitlement;
                    _Comm.Parameters.Add(_par);

                    // Sent as a Double, so no decimal conversion takes place on the Oracle path.
                    _par = new OracleParameter("LeaveBalance", OracleDbType.Double);
                    if (!pLeaveBalance.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pLeaveBalance;
                    _Comm.Parameters.Add(_par);

                    _par = new OracleParameter("GroupID", OracleDbType.Int32);
                    if (!pGroupID.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pGroupID;
                    _Comm.Parameters.Add(_par);

                    _par = new OracleParameter("EmpType", OracleDbType.Int32);
                    if (!pEmpTypeID.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pEmpTypeID;
                    _Comm.Parameters.Add(_par);

                    // Registration and last-update times are sent as TimeStamp values, the last
                    // two in placeholder order.
                    _par = new OracleParameter("RegDate", OracleDbType.TimeStamp);
                    _par.Value = pRegDate;
                    _Comm.Parameters.Add(_par);

                    _par = new OracleParameter("LastUpdate", OracleDbType.TimeStamp);
                    _par.Value = pLastUpdate;
                    _Comm.Parameters.Add(_par);

                // As on SQL Server, success means only that no exception was raised.
                _Comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("AddEmployeeOracle exception: " + ex.Message);
                }
            }
            finally
            {
                _Conn.Close();
            }
        }

        /// <summary>
        /// Returns every timeatt_useremp row joined with user names, group name and type name. On
        /// an error, or on the SQLEXPRESS path, it returns an empty DataSet with no tables rather
        /// than null, so a caller that reads Tables[0] must first check pError or the table count.
        /// </summary>
        public static DataSet GetAllEmployees(ObraTra.Account.AccessError pError)
        {
            // Created up front so that every return path hands back a DataSet object.
            DataSet QueryDataSet = new DataSet();

            try
            {
                DATABASE_TYPE _DATABASE_TYPE = DATABASE_TYPE.SQLSERVER;
                String _ConnectionString = "";

                ObraTra.Account.ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref _DATABASE_TYPE, ref _ConnectionString, pError);
                // Returns the empty DataSet when pError is in an error state after the setup
                // lookup.
                if (!pError.NoErrorStatus) return QueryDataSet;

                // Only the two supported engines replace the empty DataSet with a filled one.
                switch (_DATABASE_TYPE)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        QueryDataSet = GetAllEmployeesSQL(_ConnectionString, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        QueryDataSet = GetAllEmployeesOracle(_ConnectionString, pError);
                        break;

                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAllEmployees exception: " + ex.Message);
                }
            }

            return QueryDataSet;
        }

        /// <summary>
        /// Fills a DataSet with one row per distinct employee record, carrying name parts, a
        /// composed full name, leave, group, type, working hours, rates and dates, sorted by
        /// User_ID.
        /// </summary>
        private static DataSet GetAllEmployeesSQL(String pConnectionString, ObraTra.Account.AccessError pError)
        {
            DataSet QueryDataSet = new DataSet();

            // Created before the try so that the finally block can close it on every path.
            SqlConnection _Conn = new SqlConnection(pConnectionString);
            try
            {
                _Conn.Open();

                // Left joins keep employees that have no access_user, group or type row; those
                // columns then come back as DBNull. The department joins add no selected columns,
                // and DISTINCT collapses the identical rows that several department links for one
                // user would otherwise repeat. User_FullName joins the three name parts with
                // single spaces and trims leading blanks; parts 'X', '' and 'Y' give 'X  Y', and
                // under SQL Server's default setting a NULL part makes the whole name NULL. The
                // type name comes back under the alias EmpTp_Nm.
                String _CommandString = "select distinct timeatt_useremp.User_ID ," +
                                            "ltrim(acu.User_FirstName + ' ' + acu.User_OtherName + ' ' + acu.User_LastName) as User_FullName ," +
                                            "acu.User_FirstName ," +
                                            "acu.User_OtherName ," +
                                            "acu.User_LastName ," +
                                            "timeatt_useremp.EmpNo ," +
                                            "timeatt_useremp.Emp_Annual ," +
                                            "timeatt_useremp.Emp_Leave_entitle ," +
                                            "timeatt_useremp.Emp_Leave_bal ," +
                                            "timeatt_useremp.EmpGroup_ID ," +
                                            "taeg.Emp_Group ," +
                                            "timeatt_useremp.Emp_Type ," +
                                            "emtp.Emptypename EmpTp_Nm ," +
                                            "timeatt_useremp.Emp_hours_per_day ," +
                                            "timeatt_useremp.Emp_rate ," +
                                            "timeatt_useremp.Emp_OT_rate ," +
                                            "timeatt_useremp.Emp_date_reg ," +
                                            "timeatt_useremp.Emp_last_Update ," +
                                            "timeatt_useremp.Emp_OT_rate_2 " +
                                            "from dbo.timeatt_useremp " +
                                            "left join dbo.access_user acu on timeatt_useremp.User_ID = acu.User_ID " +
                                            "left join dbo.access_user_dept audp on audp.User_ID = timeatt_useremp.User_ID " +
                                            "left join dbo.access_department adp on adp.DepartmentID = audp.Dept_ID " +
                                            "left join dbo.timeatt_empgroup taeg on taeg.EmpGroup_ID = timeatt_useremp.EmpGroup_ID " +
                                            "left join dbo.timeatt_emptype emtp on emtp.Emptypeid = timeatt_useremp.Emp_Type " +
                                            "Order By User_ID asc";

                // The statement takes no parameters, so nothing is bound.
                SqlCommand _Comm = new SqlCommand(_CommandString, _Conn);

                DataSet _UserDataSet = new DataSet();

                SqlDataAdapter _SqlDataAdapter = new SqlDataAdapter(_Comm);
                // Reads the whole result into memory at once; a large table means a large DataSet.
                _SqlDataAdapter.Fill(_UserDataSet);

                // Assigned only after Fill succeeds, so a failure returns the empty DataSet made
                // at the top rather than a partly filled one.
                QueryDataSet = _UserDataSet;
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAllEmployeesSQL exception: " + ex.Message);
                }
            }
            finally
            {
                _Conn.Close();
            }

            return QueryDataSet;
        }

        /// <summary>
        /// Oracle counterpart of GetAllEmployeesSQL, with the same select list, joins, DISTINCT and
        /// ordering.
        /// </summary>
        private static DataSet GetAllEmployeesOracle(String pConnectionString, ObraTra.Account.AccessError pError)
        {
            DataSet QueryDataSet = new DataSet();

            OracleConnection _Conn = new OracleConnection(pConnectionString);
            try
            {
                _Conn.Open();

                // Builds the full name with ||, which in Oracle treats a NULL part as empty text,
                // so 'X', NULL and 'Y' give 'X  Y' instead of a NULL name.
                String _CommandString = "select distinct timeatt_useremp.User_ID ," +
                                            "ltrim(acu.User_FirstName || ' ' || acu.User_OtherName || ' ' || acu.User_LastName) as User_FullName ," +
                                            "acu.User_FirstName ," +
                                            "acu.User_OtherName ," +
                                            "acu.User_LastName ," +
                                            "timeatt_useremp.EmpNo ," +
                                            "timeatt_useremp.Emp_Annual ," +
                                            "timeatt_useremp.Emp_Leave_entitle ," +
                                            "timeatt_useremp.Emp_Leave_bal ," +
                                            "timeatt_useremp.EmpGroup_ID ," +
                                            "taeg.Emp_Group ," +
                                            "timeatt_useremp.Emp_Type ," +
                                            "emtp.Emptypename EmpTp_Nm ," +
                                            "timeatt_useremp.Emp_hours_per_day ," +
                                            "timeatt_useremp.Emp_rate ," +
                                            "timeatt_useremp.Emp_OT_rate ," +
                                            "timeatt_useremp.Emp_date_reg ," +
                                            "timeatt_useremp.Emp_last_Update ," +
                                            "timeatt_useremp.Emp_OT_rate_2 " +
                                            "from dbo.timeatt_useremp " +
                                            "left join dbo.access_user acu on timeatt_useremp.User_ID = acu.User_ID " +
                                            "left join dbo.access_user_dept audp on audp.User_ID = timeatt_useremp.User_ID " +
                                            "left join dbo.access_department adp on adp.DepartmentID = audp.Dept_ID " +
                                            "left join dbo.timeatt_empgroup taeg on taeg.EmpGroup_ID = timeatt_useremp.EmpGroup_ID " +
                                            "left join dbo.timeatt_emptype emtp on emtp.Emptypeid = timeatt_useremp.Emp_Type " +
                                            "Order By User_ID asc";

                // No parameters are bound, so the binding mode plays no part here.
                OracleCommand _Comm = new OracleCommand(_CommandString, _Conn);

                DataSet _UserDataSet = new DataSet();

                OracleDataAdapter _SqlDataAdapter = new OracleDataAdapter(_Comm);
                _SqlDataAdapter.Fill(_UserDataSet);

                // As in the SQL Server version, only a completed Fill replaces the empty DataSet.
                QueryDataSet = _UserDataSet;
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAllEmployeesOracle exception: " + ex.Message);
                }
            }
            finally
            {
                _Conn.Close();
            }

            return QueryDataSet;
        }

        /// <summary>
        /// Returns employee rows filtered by any mix of five criteria: exact User_ID, EmpNo
        /// substring, group ID, type ID and first-name substring. A null argument switches its
        /// criterion off, so all nulls return every employee; the result has the same shape as
        /// GetAllEmployees, and on an error it is an empty DataSet.
        /// </summary>
        public static DataSet GetEmployeesBySearchOptions(String pUserID, String pEmployeeNo, int? pGroupType, int? pEmpType,
                                                            String pFirstName, ObraTra.Account.AccessError pError)
        {
            DataSet QueryDataSet = new DataSet();

            try
            {
                DATABASE_TYPE _DATABASE_TYPE = DATABASE_TYPE.SQLSERVER;
                String _ConnectionString = "";

                ObraTra.Account.ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref _DATABASE_TYPE, ref _ConnectionString, pError);
                // Returns the empty DataSet when pError is in an error state after the setup
                // lookup.
                if (!pError.NoErrorStatus) return QueryDataSet;

                // SQLEXPRESS and any other engine value leave the empty DataSet in place.
                switch (_DATABASE_TYPE)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        QueryDataSet = GetEmployeesBySearchOptionsSQL(_ConnectionString, pUserID, pEmployeeNo, pGroupType, pEmpType, pFirstName, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        QueryDataSet = GetEmployeesBySearchOptionsOracle(_ConnectionString, pUserID, pEmployeeNo, pGroupType, pEmpType, pFirstName, pError);
                        break;

                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetEmployeesBySearchOptions exception: " + ex.Message);
                }
            }

            return QueryDataSet;
        }

        /// <summary>
        /// Runs the filtered employee query on SQL Server and returns its single result table.
        /// </summary>
        private static DataSet GetEmployeesBySearchOptionsSQL(String pConnectionString, String pUserID, String pEmployeeNo, int? pGroupType, int? pEmpType,
                                                            String pFirstName, ObraTra.Account.AccessError pError)
        {
            DataSet QueryDataSet = new DataSet();

            SqlConnection _Conn = new SqlConnection(pConnectionString);
            try
            {
                _Conn.Open();

                // Uses the same select list and joins as GetAllEmployeesSQL, except that ISNULL
                // reports a missing group or type as -1. Each WHERE clause has the form (match) OR
                // (@param IS NULL), so a NULL parameter makes that clause true for every row. The
                // filters test the raw columns, so passing -1 as the group does not find rows
                // whose group is NULL even though they show -1. EmpNo and FirstName are wrapped in
                // '%': '12' matches 'A1203', and an empty string matches every non-null value.
                // Within one User_ID, the newest Emp_last_Update comes first.
                String _CommandString = "select distinct timeatt_useremp.User_ID ," +
                                            "ltrim(acu.User_FirstName + ' ' + acu.User_OtherName + ' ' + acu.User_LastName) as User_FullName ," +
                                            "acu.User_FirstName ," +
                                            "acu.User_OtherName ," +
                                            "acu.User_LastName ," +
                                            "timeatt_useremp.EmpNo ," +
                                            "timeatt_useremp.Emp_Annual ," +
                                            "timeatt_useremp.Emp_Leave_entitle ," +
                                            "timeatt_useremp.Emp_Leave_bal ," +
                                            "ISNULL(timeatt_useremp.EmpGroup_ID, -1) AS EmpGroup_ID ," +
                                            "taeg.Emp_Group ," +
                                            "ISNULL(timeatt_useremp.Emp_Type, -1) AS Emp_Type ," +
                                            "emtp.Emptypename EmpTp_Nm ," +
                                            "timeatt_useremp.Emp_hours_per_day ," +
                                            "timeatt_useremp.Emp_rate ," +
                                            "timeatt_useremp.Emp_OT_rate ," +
                                            "timeatt_useremp.Emp_date_reg ," +
                                            "timeatt_useremp.Emp_last_Update ," +
                                            "timeatt_useremp.Emp_OT_rate_2 " +
                                            "from dbo.timeatt_useremp " +
                                            "left join dbo.access_user acu on timeatt_useremp.User_ID = acu.User_ID " +
                                            "left join dbo.access_user_dept audp on audp.User_ID = timeatt_useremp.User_ID " +
                                            "left join dbo.access_department adp on adp.DepartmentID = audp.Dept_ID " +
                                            "left join dbo.timeatt_empgroup taeg on taeg.EmpGroup_ID = timeatt_useremp.EmpGroup_ID " +
                                            "left join dbo.timeatt_emptype emtp on emtp.Emptypeid = timeatt_useremp.Emp_Type " +
                                            "Where ((timeatt_useremp.User_ID = @UserID) OR (@UserID IS NULL)) " +
                                            "And ((EmpNo like '%'+ @EmpNo + '%') OR (@EmpNo IS NULL)) " +
                                            "And ((timeatt_useremp.EmpGroup_ID = @GroupID) OR (@GroupID IS NULL)) " +
                                            "And ((Emp_Type = @EmpType) OR (@EmpType IS NULL)) " +
                                            "And ((User_FirstName like '%'+ @FirstName + '%') OR (@FirstName IS NULL)) " +
                                            "Order By timeatt_useremp.User_ID asc, Emp_last_Update desc";

                SqlCommand _Comm = new SqlCommand(_CommandString, _Conn);

                    // A null string becomes DBNull.Value, which is what makes its IS NULL branch
                    // true; an empty string is not converted and acts as a real filter value.
                    SqlParameter _par = new SqlParameter("@UserID", SqlDbType.NVarChar, 50);
                    if (pUserID == null)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pUserID;
                    _Comm.Parameters.Add(_par);

                    // LIKE wildcards inside pEmployeeNo, such as % or _, keep their meaning
                    // because the value is only surrounded with '%', not escaped.
                    _par = new SqlParameter("@EmpNo", SqlDbType.NVarChar, 50);
                    if (pEmployeeNo == null)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pEmployeeNo;
                    _Comm.Parameters.Add(_par);

                    // pGroupType feeds the @GroupID placeholder; a value of 3 keeps only rows
                    // whose EmpGroup_ID is 3.
                    _par = new SqlParameter("@GroupID", SqlDbType.Int);
                    if (!pGroupType.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pGroupType;
                    _Comm.Parameters.Add(_par);

                    // A null pEmpType drops the type filter; a value such as 2 keeps only rows
                    // whose Emp_Type is 2.
                    _par = new SqlParameter("@EmpType", SqlDbType.Int);
                    if (!pEmpType.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pEmpType;
                    _Comm.Parameters.Add(_par);

                    // User_FirstName comes from the left-joined access_user row, so an employee
                    // with no such row has NULL there and drops out whenever a first name is
                    // given.
                    _par = new SqlParameter("@FirstName", SqlDbType.NVarChar, 50);
                    if (pFirstName == null)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pFirstName;
                    _Comm.Parameters.Add(_par);

                DataSet _UserDataSet = new DataSet();

                SqlDataAdapter _SqlDataAdapter = new SqlDataAdapter(_Comm);
                // A search that matches nothing still yields one table with no rows; an exception
                // yields the empty DataSet with no tables.
                _SqlDataAdapter.Fill(_UserDataSet);

                QueryDataSet = _UserDataSet;
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetEmployeesBySearchOptionsSQL exception: " + ex.Message);
                }
            }
            finally
            {
                // Closes the connection on both the success and the failure path.
                _Conn.Close();
            }

            return QueryDataSet;
        }

        /// <summary>
        /// Oracle counterpart of GetEmployeesBySearchOptionsSQL, using :name placeholders and || to
        /// build names and LIKE patterns.
        /// </summary>
        private static DataSet GetEmployeesBySearchOptionsOracle(String pConnectionString, String pUserID, String pEmployeeNo, int? pGroupType, int? pEmpType,
                                                            String pFirstName, ObraTra.Account.AccessError pError)
        {
            DataSet QueryDataSet = new DataSet();

            OracleConnection _Conn = new OracleConnection(pConnectionString);
            try
            {
                _Conn.Open();

                // The LIKE patterns are built with ||, so :EmpNo = '12' gives '%12%'. Each
                // placeholder appears twice in the WHERE clause, once in the comparison and once
                // in its IS NULL test.
                String _CommandString = "select distinct timeatt_useremp.User_ID ," +
                                            "ltrim(acu.User_FirstName || ' ' || acu.User_OtherName || ' ' || acu.User_LastName) as User_FullName ," +
                                            "acu.User_FirstName ," +
                                            "acu.User_OtherName ," +
                                            "acu.User_LastName ," +
                                            "timeatt_useremp.EmpNo ," +
                                            "timeatt_useremp.Emp_Annual ," +
                                            "timeatt_useremp.Emp_Leave_entitle ," +
                                            "timeatt_useremp.Emp_Leave_bal ," +
                                            "ISNULL(timeatt_useremp.EmpGroup_ID, -1) AS EmpGroup_ID ," +
                                            "taeg.Emp_Group ," +
                                            "ISNULL(timeatt_useremp.Emp_Type, -1) AS Emp_Type ," +
                                            "emtp.Emptypename EmpTp_Nm ," +
                                            "timeatt_useremp.Emp_hours_per_day ," +
                                            "timeatt_useremp.Emp_rate ," +
                                            "timeatt_useremp.Emp_OT_rate ," +
                                            "timeatt_useremp.Emp_date_reg ," +
                                            "timeatt_useremp.Emp_last_Update ," +
                                            "timeatt_useremp.Emp_OT_rate_2 " +
                                            "from dbo.timeatt_useremp " +
                                            "left join dbo.access_user acu on timeatt_useremp.User_ID = acu.User_ID " +
                                            "left join dbo.access_user_dept audp on audp.User_ID = timeatt_useremp.User_ID " +
                                            "left join dbo.access_department adp on adp.DepartmentID = audp.Dept_ID " +
                                            "left join dbo.timeatt_empgroup taeg on taeg.EmpGroup_ID = timeatt_useremp.EmpGroup_ID " +
                                            "left join dbo.timeatt_emptype emtp on emtp.Emptypeid = timeatt_useremp.Emp_Type " +
                                            "Where ((timeatt_useremp.User_ID = :UserID) OR (:UserID IS NULL)) " +
                                            "And ((EmpNo like '%' || :EmpNo || '%') OR (:EmpNo IS NULL)) " +
                                            "And ((timeatt_useremp.EmpGroup_ID = :GroupID) OR (:GroupID IS NULL)) " +
                                            "And ((Emp_Type = :EmpType) OR (:EmpType IS NULL)) " +
                                            "And ((User_FirstName like '%' || :FirstName || '%') OR (:FirstName IS NULL)) " +
                                            "Order By timeatt_useremp.User_ID asc, Emp_last_Update desc";

                OracleCommand _Comm = new OracleCommand(_CommandString, _Conn);
                // Binding by name lets each single parameter, such as UserID, serve both places
                // where its placeholder occurs; positional binding would need one parameter per
                // occurrence, ten in all.
                _Comm.BindByName = true;

                    // Names carry no colon; with BindByName on, they must match the placeholder
                    // names in the statement.
                    OracleParameter _par = new OracleParameter("UserID", OracleDbType.NVarchar2, 50);
                    if (pUserID == null)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pUserID;
                    _Comm.Parameters.Add(_par);

                    // Same null-to-DBNull rule as the SQL Server version; wildcards in the value
                    // keep their LIKE meaning.
                    _par = new OracleParameter("EmpNo", OracleDbType.NVarchar2, 50);
                    if (pEmployeeNo == null)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pEmployeeNo;
                    _Comm.Parameters.Add(_par);

                    // pGroupType binds to the GroupID placeholder, matched by name.
                    _par = new OracleParameter("GroupID", OracleDbType.Int32);
                    if (!pGroupType.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pGroupType;
                    _Comm.Parameters.Add(_par);

                    _par = new OracleParameter("EmpType", OracleDbType.Int32);
                    if (!pEmpType.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pEmpType;
                    _Comm.Parameters.Add(_par);

                    // A non-null first name filters on the left-joined User_FirstName, so
                    // employees without a user row drop out.
                    _par = new OracleParameter("FirstName", OracleDbType.NVarchar2, 50);
                    if (pFirstName == null)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pFirstName;
                    _Comm.Parameters.Add(_par);

                DataSet _UserDataSet = new DataSet();

                OracleDataAdapter _SqlDataAdapter = new OracleDataAdapter(_Comm);
                _SqlDataAdapter.Fill(_UserDataSet);

                // Only a completed Fill replaces the empty DataSet made at the top.
                QueryDataSet = _UserDataSet;
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetEmployeesBySearchOptionsOracle exception: " + ex.Message);
                }
            }
            finally
            {
                _Conn.Close();
            }

            return QueryDataSet;
        }

        /// <summary>
        /// Overwrites EmpNo, leave entitlement, leave balance, group and type for every row with
        /// pUserID, and sets Emp_last_Update to the current local time. Every listed column is
        /// written on each call, so a null nullable argument sets that column to NULL rather than
        /// leaving it as it was; to change only the group, the caller must pass the current values
        /// of the others. A User_ID with no row updates nothing and sets no error.
        /// </summary>
        public static void UpdateEmployee(String pUserID, String pEmployeeNo, int? pGroupType, int? pEmpType, int? pLeaveEntitlement,
                                                double? pLeaveBalance, ObraTra.Account.AccessError pError)
        {
            try
            {
                DATABASE_TYPE _DATABASE_TYPE = DATABASE_TYPE.SQLSERVER;
                String _ConnectionString = "";

                ObraTra.Account.ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref _DATABASE_TYPE, ref _ConnectionString, pError);
                // Stops before any update if pError is in an error state after the setup lookup.
                if (!pError.NoErrorStatus) return;

                // SQLEXPRESS and any other engine value change nothing and set no error.
                switch (_DATABASE_TYPE)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        UpdateEmployeeSQL(_ConnectionString, pUserID, pEmployeeNo, pGroupType, pEmpType, pLeaveEntitlement, pLeaveBalance, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        UpdateEmployeeOracle(_ConnectionString, pUserID, pEmployeeNo, pGroupType, pEmpType, pLeaveEntitlement, pLeaveBalance, pError);
                        break;

                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateEmployee exception: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Runs one parameterized UPDATE filtered on User_ID, binding seven parameters by name.
        /// </summary>
        private static void UpdateEmployeeSQL(String pConnectionString, String pUserID, String pEmployeeNo, int? pGroupType, int? pEmpType, int? pLeaveEntitlement,
                                                double? pLeaveBalance, ObraTra.Account.AccessError pError)
        {
            SqlConnection _Conn = new SqlConnection(pConnectionString);
            try
            {
                _Conn.Open();

                // pGroupType is bound as @GroupTypeID; Emp_date_reg is not in the SET list, so the
                // registration date is kept across updates.
                String _CommandString = "Update timeatt_useremp Set EmpNo = @EmpNo, Emp_Leave_entitle = @LeaveEntitlement, " +
                                            "Emp_Leave_bal = @LeaveBalance, EmpGroup_ID = @GroupTypeID, Emp_Type = @EmpType, Emp_last_Update = @LastUpdate " +
                                            "Where User_ID = @UserID";

                SqlCommand _Comm = new SqlCommand(_CommandString, _Conn);

                    // The parameters are added in a different order from the placeholders, which
                    // SqlCommand allows because it matches @ names.
                    SqlParameter _par = new SqlParameter("@UserID", SqlDbType.NVarChar, 50);
                    _par.Value = pUserID;
                    _Comm.Parameters.Add(_par);

                    _par = new SqlParameter("@EmpNo", SqlDbType.NVarChar, 50);
                    _par.Value = pEmployeeNo;
                    _Comm.Parameters.Add(_par);

                    _par = new SqlParameter("@GroupTypeID", SqlDbType.Int);
                    if (!pGroupType.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pGroupType;
                    _Comm.Parameters.Add(_par);

                    _par = new SqlParameter("@EmpType", SqlDbType.Int);
                    if (!pEmpType.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pEmpType;
                    _Comm.Parameters.Add(_par);

                    // A null entitlement or balance clears the stored value to NULL, as described
                    // for this method's callers.
                    _par = new SqlParameter("@LeaveEntitlement", SqlDbType.Int);
                    if (!pLeaveEntitlement.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pLeaveEntitlement;
                    _Comm.Parameters.Add(_par);

                    _par = new SqlParameter("@LeaveBalance", SqlDbType.Decimal);
                    if (!pLeaveBalance.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pLeaveBalance;
                    _Comm.Parameters.Add(_par);

                    // The time comes from DateTime.Now on the machine running this code, in its
                    // local time zone, not from the database clock or from the caller.
                    _par = new SqlParameter("@LastUpdate", SqlDbType.DateTime);
                    _par.Value = DateTime.Now;
                    _Comm.Parameters.Add(_par);

                // The changed-row count is not returned, so callers cannot tell a real update from
                // one on an unknown User_ID.
                _Comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateEmployeeSQL exception: " + ex.Message);
                }
            }
            finally
            {
                _Conn.Close();
            }
        }

        /// <summary>
        /// Oracle counterpart of UpdateEmployeeSQL, using :name placeholders, Double for the
        /// balance and TimeStamp for the last-update time.
        /// </summary>
        private static void UpdateEmployeeOracle(String pConnectionString, String pUserID, String pEmployeeNo, int? pGroupType, int? pEmpType, int? pLeaveEntitlement,
                                                double? pLeaveBalance, ObraTra.Account.AccessError pError)
        {
            OracleConnection _Conn = new OracleConnection(pConnectionString);
            try
            {
                _Conn.Open();

                String _CommandString = "Update timeatt_useremp Set EmpNo = :EmpNo, Emp_Leave_entitle = :LeaveEntitlement, " +
                                            "Emp_Leave_bal = :LeaveBalance, EmpGroup_ID = :GroupTypeID, Emp_Type = :EmpType, Emp_last_Update = :LastUpdate " +
                                            "Where User_ID = :UserID";

                OracleCommand _Comm = new OracleCommand(_CommandString, _Conn);

                    OracleParameter _par = new OracleParameter("UserID", OracleDbType.NVarchar2, 50);
                    _par.Value = pUserID;
                    _Comm.Parameters.Add(_par);

                    _par = new OracleParameter("EmpNo", OracleDbType.NVarchar2, 50);
                    _par.Value = pEmployeeNo;
                    _Comm.Parameters.Add(_par);

                    _par = new OracleParameter("GroupTypeID", OracleDbType.Int32);
                    if (!pGroupType.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pGroupType;
                    _Comm.Parameters.Add(_par);

                    _par = new OracleParameter("EmpType", OracleDbType.Int32);
                    if (!pEmpType.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pEmpType;
                    _Comm.Parameters.Add(_par);

                    _par = new OracleParameter("LeaveEntitlement", OracleDbType.Int32);
                    if (!pLeaveEntitlement.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pLeaveEntitlement;
                    _Comm.Parameters.Add(_par);

                    _par = new OracleParameter("LeaveBalance", OracleDbType.Double);
                    if (!pLeaveBalance.HasValue)
                        _par.Value = DBNull.Value;
                    else
                        _par.Value = pLeaveBalance;
                    _Comm.Parameters.Add(_par);

                    _par = new OracleParameter("LastUpdate", OracleDbType.TimeStamp);
                    // Local time on the machine running this code, as in the SQL Server version.
                    _par.Value = DateTime.Now;
                    _Comm.Parameters.Add(_par);

                _Comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateEmployeeOracle exception: " + ex.Message);
                }
            }
            finally
            {
                _Conn.Close();
            }
        }

        /// <summary>
        /// Removes every timeatt_useremp row with pUserID. Deleting an ID that has no row is not an
        /// error; only this table is touched, and the access_user row that the read queries join to
        /// stays as it is.
        /// </summary>
        public static void DeleteEmployee(String pUserID, ObraTra.Account.AccessError pError)
        {
            try
            {
                DATABASE_TYPE _DATABASE_TYPE = DATABASE_TYPE.SQLSERVER;
                String _ConnectionString = "";

                ObraTra.Account.ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref _DATABASE_TYPE, ref _ConnectionString, pError);
                // Deletes nothing if pError is in an error state after the setup lookup.
                if (!pError.NoErrorStatus) return;

                switch (_DATABASE_TYPE)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        DeleteEmployeeSQL(_ConnectionString, pUserID, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        DeleteEmployeeOracle(_ConnectionString, pUserID, pError);
                        break;

                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteEmployee exception: " + ex.Message);
                }
            }
        }

        private static void DeleteEmployeeSQL(String pConnectionString, String pUserID, ObraTra.Account.AccessError pError)
        {
            SqlConnection _Conn = new SqlConnection(pConnectionString);
            try
            {
                _Conn.Open();

                // SQL Server accepts DELETE without FROM, so this removes every row whose User_ID
                // equals the parameter.
                String _CommandString = "Delete timeatt_useremp Where User_ID = @UserID";

                SqlCommand _Comm = new SqlCommand(_CommandString, _Conn);

                    SqlParameter _par = new SqlParameter("@UserID", SqlDbType.NVarChar, 50);
                    _par.Value = pUserID;
                    _Comm.Parameters.Add(_par);

                // Zero, one or several removed rows all count as success.
                _Comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteEmployeeSQL exception: " + ex.Message);
                }
            }
            finally
            {
                // Closes the connection whether or not the delete succeeded.
                _Conn.Close();
            }
        }

        /// <summary>
        /// Oracle counterpart of DeleteEmployeeSQL, binding its single :UserID placeholder.
        /// </summary>
        private static void DeleteEmployeeOracle(String pConnectionString, String pUserID, ObraTra.Account.AccessError pError)
        {
            OracleConnection _Conn = new OracleConnection(pConnectionString);
            try
            {
                _Conn.Open();

                String _CommandString = "Delete timeatt_useremp Where User_ID = :UserID";

                OracleCommand _Comm = new OracleCommand(_CommandString, _Conn);

                    OracleParameter _par = new OracleParameter("UserID", OracleDbType.NVarchar2, 50);
                    _par.Value = pUserID;
                    _Comm.Parameters.Add(_par);

                _Comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteEmployeeSQL exception: " + ex.Message);
                }
            }
            finally
            {
                _Conn.Close();
            }
        }

        /// <summary>
        /// Sets the group, the type, or both for many employees at once, and stamps all of them
        /// with one shared last-update time. A null pGroupType or pEmpType leaves that column
        /// untouched, unlike UpdateEmployee where a null clears it; with both null, only
        /// Emp_last_Update changes. Each element of pUserIDList becomes a User_ID through ToString.
        /// </summary>
        public static void UpdateEmployeeByGroupEmployeeBatch(System.Collections.ArrayList pUserIDList, int? pGroupType,
                                                                    int? pEmpType, ObraTra.Account.AccessError pError)
        {
            try
            {
                DATABASE_TYPE _DATABASE_TYPE = DATABASE_TYPE.SQLSERVER;
                String _ConnectionString = "";

                ObraTra.Account.ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref _DATABASE_TYPE, ref _ConnectionString, pError);
                // Updates nothing if pError is in an error state after the setup lookup.
                if (!pError.NoErrorStatus) return;

                switch (_DATABASE_TYPE)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        UpdateEmployeeByGroupEmployeeBatchSQL(_ConnectionString, pUserIDList, pGroupType, pEmpType, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        UpdateEmployeeByGroupEmployeeBatchOracle(_ConnectionString, pUserIDList, pGroupType, pEmpType, pError);
                        break;

                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateEmployeeByGroupEmployeeBatch exception: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Builds one UPDATE whose SET tail and IN list depend on the arguments, then binds one
        /// parameter per list element.
        /// </summary>
        private static void UpdateEmployeeByGroupEmployeeBatchSQL(String pConnectionString, System.Collections.ArrayList pUserIDList, int? pGroupType,
                                                                    int? pEmpType, ObraTra.Account.AccessError pError)
        {
            SqlConnection _Conn = new SqlConnection(pConnectionString);
            try
            {
                _Conn.Open();

                // Holds the optional SET clauses; group and type go into the statement text as
                // integer literals rather than parameters, and an int's text holds only digits and
                // a possible minus sign.
                String _PostSQLString = "";

                if (pGroupType.HasValue)
                {
                    // An int? joined to a string contributes its value's text, so pGroupType = 5
                    // gives ', EmpGroup_ID = 5'.
                    _PostSQLString = ", EmpGroup_ID = " + pGroupType;
                }

                if (pEmpType.HasValue)
                {
                    // Appends with += so both clauses can stand together: group 5 with type 2
                    // gives ', EmpGroup_ID = 5, Emp_Type = 2', and type 2 alone gives ', Emp_Type
                    // = 2'.
                    _PostSQLString += ", Emp_Type = " + pEmpType;
                }

                String _UserID = "";

                // The flag keeps a comma off the first entry, so three IDs give
                // '@UserID0,@UserID1,@UserID2'; this loop only counts elements, and their values
                // are bound later.
                Boolean _FirstUserIDInd = true;
                int _Index = 0;
                foreach (Object _iObj in pUserIDList)
                {
                    if (_FirstUserIDInd)
                    {
                        _UserID = "@UserID" + _Index;
                        _FirstUserIDInd = false;
                    }
                    else
                    {
                        _UserID += ",@UserID" + _Index;
                    }
                    _Index++;
                }

                // With three IDs, group 5 and a null type, the text is 'Update timeatt_useremp Set
                // Emp_last_Update = @LastUpdate , EmpGroup_ID = 5 Where User_ID in
                // (@UserID0,@UserID1,@UserID2)'.
                String _CommandString = "Update timeatt_useremp Set Emp_last_Update = @LastUpdate " + _PostSQLString +
                                            " Where User_ID in (" + _UserID + ")";

                SqlCommand _Comm = new SqlCommand(_CommandString, _Conn);

                    // Read once, so every updated row gets the identical Emp_last_Update.
                    SqlParameter _par = new SqlParameter("@LastUpdate", SqlDbType.DateTime);
                    _par.Value = DateTime.Now;
                    _Comm.Parameters.Add(_par);

                    // Reset so that the second pass names parameters exactly as the first pass
                    // wrote placeholders; both loops walk the list in the same order, so the list
                    // must not change between them.
                    _Index = 0;
                    foreach (Object _iObj in pUserIDList)
                    {
                        _par = new SqlParameter("@UserID" + _Index, SqlDbType.NVarChar, 50);
                        // ToString turns any element type into the ID text; a null element throws
                        // here, and that exception ends up as the recorded error.
                        _par.Value = _iObj.ToString();
                        _Comm.Parameters.Add(_par);
                        _Index++;
                    }

                // One statement updates all the listed users; IDs with no row are simply not
                // matched.
                _Comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateEmployeeByGroupEmployeeBatchSQL exception: " + ex.Message);
                }
            }
            finally
            {
                _Conn.Close();
            }
        }

        /// <summary>
        /// Oracle version of the batch update, with :LastUpdate and :UserIDn placeholders and group
        /// and type again written as literals.
        /// </summary>
        private static void UpdateEmployeeByGroupEmployeeBatchOracle(String pConnectionString, System.Collections.ArrayList pUserIDList, int? pGroupType,
                                                                    int? pEmpType, ObraTra.Account.AccessError pError)
        {
            OracleConnection _Conn = new OracleConnection(pConnectionString);
            try
            {
                _Conn.Open();

                String _PostSQLString = "";

                if (pGroupType.HasValue)
                {
                    _PostSQLString = ", EmpGroup_ID = " + pGroupType;
                }

                if (pEmpType.HasValue)
                {
                    _PostSQLString += ", Emp_Type = " + pEmpType;
                }

                String _UserID = "";

                Boolean _FirstUserIDInd = true;
                int _Index = 0;
                foreach (Object _iObj in pUserIDList)
                {
                    if (_FirstUserIDInd)
                    {
                        // The first entry gets no comma, so three IDs give
                        // ':UserID0,:UserID1,:UserID2'.
                        _UserID = ":UserID" + _Index;
                        _FirstUserIDInd = false;
                    }
                    else
                    {
                        _UserID += ",:UserID" + _Index;
                    }
                    _Index++;
                }

                String _CommandString = "Update timeatt_useremp Set Emp_last_Update = :LastUpdate " + _PostSQLString +
                                            " Where User_ID in (" + _UserID + ")";

                // BindByName is not set, so parameters bind by position; adding LastUpdate first
                // and then UserID0, UserID1 and so on matches the order of the placeholders,
                // because group and type are literals rather than placeholders.
                OracleCommand _Comm = new OracleCommand(_CommandString, _Conn);

                    OracleParameter _par = new OracleParameter("LastUpdate", OracleDbType.TimeStamp);
                    // One shared timestamp for all the rows, taken from the local clock.
                    _par.Value = DateTime.Now;
                    _Comm.Parameters.Add(_par);

                    _Index = 0;
                    foreach (Object _iObj in pUserIDList)
                    {
                        // Names are given without the colon; under positional binding only the
                        // order of the Add calls matters.
                        _par = new OracleParameter("UserID" + _Index, OracleDbType.NVarchar2, 50);
                        _par.Value = _iObj.ToString();
                        _Comm.Parameters.Add(_par);
                        _Index++;
                    }

                // Success means only that no exception occurred; the count of matched IDs is not
                // reported.
                _Comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateEmployeeByGroupEmployeeBatchSQL exception: " + ex.Message);
                }
            }
            finally
            {
                _Conn.Close();
            }
        }
    }
}
