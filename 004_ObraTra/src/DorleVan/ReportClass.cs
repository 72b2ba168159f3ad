/*
 * Runs five attendance reports (first-in/last-out, in/out detail, in/out attendance,
 * absent/present and late) against the database configured for reports, and returns each result as
 * a DataSet. Each public method asks ControlClass.GetDatabaseSetup for the report database type
 * and connection string, then passes every search option unchanged to a SQL Server or Oracle twin
 * of the same query. The twins open their own connection, bind each option as a named parameter (a
 * null option becomes SQL NULL, which switches that filter off), fill a new DataSet and close the
 * connection. The class keeps no state between calls. Failures are written into the caller's
 * AccessError rather than thrown, so callers must check it alongside the returned set.
 */
using System;
using ObraTra.Account;
using System.Data;
using System.Data.SqlClient;
using Oracle.DataAccess.Client;

namespace ObraTra.DorleVan
{
    /// <summary>
    /// Static-only query helper. Each report has a public dispatcher and two private,
    /// provider-specific methods whose SQL differs only in parameter syntax, string concatenation
    /// and date truncation.
    /// </summary>
    public class ReportClass
    {
        /// <summary>
        /// Builds the first-in/last-out report. Any parameter left null places no restriction on
        /// that column. pError collects both setup and query failures, and an empty DataSet comes
        /// back when no query runs or the query fails.
        /// </summary>
        public static DataSet GetReportFILOBySearchOptions(string pUserID, string pEmployeeNo, string pFirstName,
            int? pDepartmentID, int? pEmpTypeID, int? pGroupTypeID, int? pShiftID, DateTime? pFromDate, 
            DateTime? pToDate, AccessError pError)
        {
            // The set is created before anything can fail, so every exit path returns a non-null
            // DataSet, possibly with no tables.
            DataSet lDataset = new DataSet();
            
            try
            {
                // These locals are passed by ref below, and C# requires ref arguments to be
                // definitely assigned, which is why they start with placeholder values.
                DATABASE_TYPE lDateBaseType = DATABASE_TYPE.SQLSERVER;
                string lDBConnstr = "";

                //get database connection setup
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref lDateBaseType, ref lDBConnstr, pError);
                // Stops before any connection is attempted when the setup lookup has recorded an
                // error, returning the still-empty set.
                if (!pError.NoErrorStatus) return lDataset;

                // Only SQLSERVER and ORACLE run a query; a database type not named here falls out
                // of the switch and leaves lDataset empty.
                switch (lDateBaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        lDataset = GetReportFILOBySearchOptionsSQL(lDBConnstr, pUserID, pEmployeeNo, pFirstName,
                            pDepartmentID, pEmpTypeID, pGroupTypeID, pShiftID, pFromDate, pToDate, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        lDataset = GetReportFILOBySearchOptionsOracle(lDBConnstr, pUserID, pEmployeeNo, pFirstName,
                            pDepartmentID, pEmpTypeID, pGroupTypeID, pShiftID, pFromDate, pToDate, pError);
                        break;
                    // No query runs for SQLEXPRESS, so the caller receives the empty DataSet
                    // created above with no error set.
                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Unlike the status check after setup, this handler tolerates a null pError and
                // then simply returns the set.
                if (pError != null)
                {
                    // The method name is prefixed so a message can be traced to the dispatcher
                    // rather than to the provider-specific query.
                    pError.SetErrorMessage("GetReportFILOBySearchOptions exception: " + ex.Message);
                }
            }

            // Returns whatever the chosen provider method produced; on its own failures that
            // method has already written to pError.
            return lDataset;
        }
        /// <summary>
        /// SQL Server form of the first-in/last-out query, using @-prefixed parameters and '+' for
        /// string concatenation.
        /// </summary>
        private static DataSet GetReportFILOBySearchOptionsSQL(string pConnectionString, string pUserID,
            string pEmployeeNo, string pFirstName, int? pDepartmentID, int? pEmpTypeID,
            int? pGroupTypeID, int? pShiftID, DateTime? pFromDate, DateTime? pToDate, AccessError pError)
        {
            DataSet lDataset = new DataSet();

            // Created outside the try so the finally block can still reach and close it when Open
            // or the query throws.
            SqlConnection con = new SqlConnection(pConnectionString);

            try
            {
                // Opened explicitly before the adapter runs, so Fill finds the connection open,
                // leaves it open, and the finally block is what closes it.
                con.Open();

                // Every filter has the form "(column = value) OR (value IS NULL)", so a NULL
                // parameter makes the clause true for every row. For example, @DepartmentID = 7
                // keeps only Dept_ID 7, while NULL keeps all departments. The left joins can
                // repeat a report row once per matching department row; DISTINCT over the report
                // columns removes those repeats. The date range is half-open on
                // ShiftStartDateTime: with FromDate at midnight of day D and ToDate at midnight of
                // D+1, a shift starting at 23:30 on D is included and one starting at 00:00 on D+1
                // is not.
                String lSQL = "Select distinct timeatt_report_FILO.* " +
                    "From timeatt_report_FILO left join access_user on access_user.User_ID = timeatt_report_FILO.UserID left join access_user_dept on access_user.User_ID = access_user_dept.User_ID " +
                    "Where ((UserID = @UserID) OR (@UserID IS NULL)) " +
                    "And ((EmpNo like '%'+ @EmpNo + '%') OR (@EmpNo IS NULL)) " +
                    "And ((UserFirstName like '%'+ @FirstName + '%') OR (@FirstName IS NULL)) " +
                    "And ((Dept_ID = @DepartmentID) OR (@DepartmentID IS NULL)) " +
                    "And ((EmpTypeID = @EmpTypeID) OR (@EmpTypeID IS NULL)) " +
                    "And ((EmpGroupID = @GroupID) OR (@GroupID IS NULL)) " +
                    "And ((ShiftID = @ShiftID) OR (@ShiftID IS NULL)) " +
                    "And ((ShiftStartDateTime >= @FromDate) OR (@FromDate IS NULL)) " +
                    "And ((ShiftStartDateTime < @ToDate) OR (@ToDate IS NULL)) " +
                    "Order By UserID asc, ShiftID, ShiftStartDateTime";

                // SQL Server lets one named parameter appear several times in the text, so each
                // option is added to the collection only once even though the query refers to it
                // twice.
                SqlCommand lCMD = new SqlCommand(lSQL, con);

                //USER ID
                SqlParameter prm = new SqlParameter("@UserID", SqlDbType.NVarChar, 50);
                // A SqlParameter whose Value is a C# null is treated as not supplied, so
                // DBNull.Value is assigned instead; that sends SQL NULL and makes "@UserID IS
                // NULL" true.
                if (pUserID == null) prm.Value = DBNull.Value; else prm.Value = pUserID;
                lCMD.Parameters.Add(prm);

                //Employee no
                prm = new SqlParameter("@EmpNo", SqlDbType.NVarChar, 50);
                // The number is wrapped in '%' wildcards in SQL, so it matches anywhere in EmpNo:
                // "12" finds "A123" and "0912". The same applies to the first-name parameter
                // below.
                if (pEmployeeNo == null) prm.Value = DBNull.Value; else prm.Value = pEmployeeNo;
                lCMD.Parameters.Add(prm);

                //first name
                prm = new SqlParameter("@FirstName", SqlDbType.NVarChar, 50);
                // A non-null first name narrows rows through the UserFirstName LIKE clause; a null
                // leaves every name in.
                if (pFirstName == null) prm.Value = DBNull.Value; else prm.Value = pFirstName;
                lCMD.Parameters.Add(prm);

                //department ID
                prm = new SqlParameter("@DepartmentID", SqlDbType.Int);
                // When the nullable int has a value, assigning it boxes the plain int, so the
                // parameter carries an ordinary integer.
                if (pDepartmentID == null) prm.Value = DBNull.Value; else prm.Value = pDepartmentID;
                lCMD.Parameters.Add(prm);

                //employee type ID
                prm = new SqlParameter("@EmpTypeID", SqlDbType.Int);
                if (pEmpTypeID == null) prm.Value = DBNull.Value; else prm.Value = pEmpTypeID;
                lCMD.Parameters.Add(prm);

                //employee group ID
                prm = new SqlParameter("@GroupID", SqlDbType.Int);
                if (pGroupTypeID == null) prm.Value = DBNull.Value; else prm.Value = pGroupTypeID;
                lCMD.Parameters.Add(prm);

                //shift ID
                prm = new SqlParameter("@ShiftID", SqlDbType.Int);
                // Restricts the rows to a single shift when given; the result is ordered by
                // ShiftID within each user either way.
                if (pShiftID == null) prm.Value = DBNull.Value; else prm.Value = pShiftID;
                lCMD.Parameters.Add(prm);

                //date from
                prm = new SqlParameter("@FromDate", SqlDbType.DateTime);
                // The lower bound is inclusive (>=). A value that carries a time of day cuts the
                // first day at that time rather than at midnight.
                if (pFromDate == null) prm.Value = DBNull.Value; else prm.Value = pFromDate;
                lCMD.Parameters.Add(prm);

                //date to
                prm = new SqlParameter("@ToDate", SqlDbType.DateTime);
                // The upper bound is exclusive (<), so passing midnight of the day after the last
                // wanted day covers that whole last day.
                if (pToDate == null) prm.Value = DBNull.Value; else prm.Value = pToDate;
                lCMD.Parameters.Add(prm);

                // The adapter uses lCMD as its select command, so the parameters bound above apply
                // when it fills the set.
                SqlDataAdapter lAdapter = new SqlDataAdapter(lCMD);

                // Fill(DataSet) adds one table with the adapter's default name "Table", so callers
                // read the rows from the first table of the returned set.
                lAdapter.Fill(lDataset);
            }
            catch (Exception ex)
            {
                // Query failures are recorded rather than rethrown; lDataset is still returned to
                // the dispatcher.
                if (pError != null)
                {
                    pError.SetErrorMessage("GetReportFILOBySearchOptionsSQL exception: " + ex.Message);
                }
            }
            finally
            {
                // Runs after success and after failure alike, so the connection opened above is
                // released on every path.
                con.Close();
            }

            return lDataset;
        }
        /// <summary>
        /// Oracle form of the first-in/last-out query. Rows, filters and ordering match the SQL
        /// Server method; only the SQL dialect and parameter types differ.
        /// </summary>
        private static DataSet GetReportFILOBySearchOptionsOracle(string pConnectionString, string pUserID,
            string pEmployeeNo, string pFirstName, int? pDepartmentID, int? pEmpTypeID,
            int? pGroupTypeID, int? pShiftID, DateTime? pFromDate, DateTime? pToDate, AccessError pError)
        {
            DataSet lDataset = new DataSet();

            OracleConnection con = new OracleConnection(pConnectionString);

            try
            {
                con.Open();

                // Oracle placeholders start with ':' and strings join with '||' rather than '+'.
                // Each placeholder occurs twice, once in the comparison and once in the IS NULL
                // test.
                String lSQL = "Select distinct timeatt_report_FILO.* " +
                    "From timeatt_report_FILO left join access_user on access_user.User_ID = timeatt_report_FILO.UserID left join access_user_dept on access_user.User_ID = access_user_dept.User_ID " +
                    "Where ((UserID = :UserID) OR (:UserID IS NULL)) " +
                    "And ((EmpNo like '%' || :EmpNo || '%') OR (:EmpNo IS NULL)) " +
                    "And ((UserFirstName like '%' || :FirstName || '%') OR (:FirstName IS NULL)) " +
                    "And ((Dept_ID = :DepartmentID) OR (:DepartmentID IS NULL)) " +
                    "And ((EmpTypeID = :EmpTypeID) OR (:EmpTypeID IS NULL)) " +
                    "And ((EmpGroupID = :GroupID) OR (:GroupID IS NULL)) " +
                    "And ((ShiftID = :ShiftID) OR (:ShiftID IS NULL)) " +
                    "And ((ShiftStartDateTime >= :FromDate) OR (:FromDate IS NULL)) " +
                    "And ((ShiftStartDateTime < :ToDate) OR (:ToDate IS NULL)) " +
                    "Order By UserID asc, ShiftID, ShiftStartDateTime";

                OracleCommand lCMD = new OracleCommand(lSQL, con);
                // ODP.NET binds parameters by position unless told otherwise. Binding by name lets
                // each repeated placeholder such as :UserID take its value from the one parameter
                // added below; positional binding would need a separate entry for every
                // occurrence.
                lCMD.BindByName = true;

                //USER ID
                OracleParameter prm = new OracleParameter("UserID", OracleDbType.NVarchar2, 50);
                // As with SqlClient, DBNull.Value is what reaches Oracle as NULL, turning this
                // filter into "match every user".
                if (pUserID == null) prm.Value = DBNull.Value; else prm.Value = pUserID;
                lCMD.Parameters.Add(prm);

                //Employee no
                prm = new OracleParameter("EmpNo", OracleDbType.NVarchar2, 50);
                if (pEmployeeNo == null) prm.Value = DBNull.Value; else prm.Value = pEmployeeNo;
                lCMD.Parameters.Add(prm);

                //first name
                prm = new OracleParameter("FirstName", OracleDbType.NVarchar2, 50);
                if (pFirstName == null) prm.Value = DBNull.Value; else prm.Value = pFirstName;
                lCMD.Parameters.Add(prm);

                //department ID
                prm = new OracleParameter("DepartmentID", OracleDbType.Int32);
                // Int32 parameters are compared with Dept_ID and the other id columns; a null id
                // disables that comparison.
                if (pDepartmentID == null) prm.Value = DBNull.Value; else prm.Value = pDepartmentID;
                lCMD.Parameters.Add(prm);

                //employee type ID
                prm = new OracleParameter("EmpTypeID", OracleDbType.Int32);
                if (pEmpTypeID == null) prm.Value = DBNull.Value; else prm.Value = pEmpTypeID;
                lCMD.Parameters.Add(prm);

                //employee group ID
                prm = new OracleParameter("GroupID", OracleDbType.Int32);
                if (pGroupTypeID == null) prm.Value = DBNull.Value; else prm.Value = pGroupTypeID;
                lCMD.Parameters.Add(prm);

                //shift ID
                prm = new OracleParameter("ShiftID", OracleDbType.Int32);
                if (pShiftID == null) prm.Value = DBNull.Value; else prm.Value = pShiftID;
                lCMD.Parameters.Add(prm);

                //date from
                prm = new OracleParameter("FromDate", OracleDbType.TimeStamp);
                // TimeStamp keeps the time part of the DateTime, so the range bounds behave the
                // same as the SQL Server DateTime parameters.
                if (pFromDate == null) prm.Value = DBNull.Value; else prm.Value = pFromDate;
                lCMD.Parameters.Add(prm);

                //date to
                prm = new OracleParameter("ToDate", OracleDbType.TimeStamp);
                if (pToDate == null) prm.Value = DBNull.Value; else prm.Value = pToDate;
                lCMD.Parameters.Add(prm);

                // The adapter runs lCMD with the bound parameters; the connection is already open,
                // so closing is left to the finally block.
                OracleDataAdapter lAdapter = new OracleDataAdapter(lCMD);

                // Produces a single table in the set, read by callers the same way as the SQL
                // Server result.
                lAdapter.Fill(lDataset);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetReportFILOBySearchOptionsOracle exception: " + ex.Message);
                }
            }
            finally
            {
                // Closes the Oracle connection whether Fill succeeded or threw.
                con.Close();
            }

            return lDataset;
        }

        /// <summary>
        /// Builds the in/out detail report, one row per punch pair, with the same optional user,
        /// employee, name, department, type and group filters. There is no shift filter. The
        /// dispatch and error handling match the first-in/last-out method.
        /// </summary>
        public static DataSet GetReportInOutDetailBySearchOptions(string pUserID, string pEmployeeNo, 
            string pFirstName, int? pDepartmentID, int? pEmpTypeID, int? pGroupTypeID, 
            DateTime? pFromDate, DateTime? pToDate, AccessError pError)
        {
            DataSet lDataset = new DataSet();

            try
            {
                DATABASE_TYPE lDateBaseType = DATABASE_TYPE.SQLSERVER;
                string lDBConnstr = "";

                //get database connection setup
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref lDateBaseType, ref lDBConnstr, pError);
                // Returns the empty set before any query when the report database setup could not
                // be read.
                if (!pError.NoErrorStatus) return lDataset;

                // Selects the provider-specific query; database types without a case here return
                // an empty set.
                switch (lDateBaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        // All search options are forwarded unchanged; the provider method turns
                        // null options into SQL NULL.
                        lDataset = GetReportInOutDetailBySearchOptionsSQL(lDBConnstr, pUserID, pEmployeeNo, pFirstName,
                            pDepartmentID, pEmpTypeID, pGroupTypeID, pFromDate, pToDate, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        lDataset = GetReportInOutDetailBySearchOptionsOracle(lDBConnstr, pUserID, pEmployeeNo, pFirstName,
                            pDepartmentID, pEmpTypeID, pGroupTypeID, pFromDate, pToDate, pError);
                        break;
                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    // Exceptions raised while dispatching are folded into pError with this
                    // method's name.
                    pError.SetErrorMessage("GetReportInOutDetailBySearchOptions exception: " + ex.Message);
                }
            }

            return lDataset;
        }
        /// <summary>
        /// SQL Server in/out detail query. Besides the stored columns, it adds RowDate (the
        /// calendar day of the row) and SortDateTime (the moment used for ordering).
        /// </summary>
        private static DataSet GetReportInOutDetailBySearchOptionsSQL(string pConnectionString, string pUserID,
            string pEmployeeNo, string pFirstName, int? pDepartmentID, int? pEmpTypeID,
            int? pGroupTypeID, DateTime? pFromDate, DateTime? pToDate, AccessError pError)
        {
            DataSet lDataset = new DataSet();

            SqlConnection con = new SqlConnection(pConnectionString);

            try
            {
                con.Open();

                // For a row whose TimeIn is NULL, both computed columns use TimeOut. DATEDIFF(DAY,
                // 0, x) counts whole days since day zero, and DATEADD(HOUR, 0, n) turns that count
                // back into a datetime at midnight. So a TimeIn of 14:35 on day D gives RowDate =
                // midnight of D. SortDateTime is TimeIn, or TimeOut when TimeIn is missing, and
                // each user's rows are ordered by it. The date filters also fall back to TimeOut
                // when TimeIn is NULL, so a row holding only an out-punch is still kept or dropped
                // by the requested range.
                String lSQL = "Select distinct timeatt_report_InOutDetail.*, RowDate = CASE WHEN TimeIn IS null THEN DATEADD(HOUR, 0, DATEDIFF(DAY, 0, TimeOut)) Else DATEADD(HOUR, 0, DATEDIFF(DAY, 0, TimeIn)) End ,SortDateTime = CASE WHEN TimeIn IS null THEN TimeOut Else TimeIn End " +
                    "From timeatt_report_InOutDetail left join access_user on access_user.User_ID = timeatt_report_InOutDetail.UserID left join access_user_dept on access_user.User_ID = access_user_dept.User_ID " +
                    "Where ((UserID = @UserID) OR (@UserID IS NULL)) " +
                    "And ((EmpNo like '%'+ @EmpNo + '%') OR (@EmpNo IS NULL)) " +
                    "And ((UserFirstName like '%'+ @FirstName + '%') OR (@FirstName IS NULL)) " +
                    "And ((Dept_ID = @DepartmentID) OR (@DepartmentID IS NULL)) " +
                    "And ((EmpTypeID = @EmpTypeID) OR (@EmpTypeID IS NULL)) " +
                    "And ((EmpGroupID = @GroupID) OR (@GroupID IS NULL)) " +
                    "And ((TimeIn >= @FromDate) OR (@FromDate IS NULL) OR ((TimeIn IS NULL) AND (TimeOut >= @FromDate))) " +
                    "And ((TimeIn < @ToDate) OR (@ToDate IS NULL) OR ((TimeIn IS NULL) AND (TimeOut <= @ToDate))) " +
                    "Order By UserID asc, SortDateTime";

                // Each @-parameter is added once; SQL Server resolves both of its occurrences in
                // the text.
                SqlCommand lCMD = new SqlCommand(lSQL, con);

                //USER ID
                SqlParameter prm = new SqlParameter("@UserID", SqlDbType.NVarChar, 50);
                // A null user id becomes SQL NULL, so rows for every user are returned.
                if (pUserID == null) prm.Value = DBNull.Value; else prm.Value = pUserID;
                lCMD.Parameters.Add(prm);

                //Employee no
                prm = new SqlParameter("@EmpNo", SqlDbType.NVarChar, 50);
                // The employee-number fragment is matched with leading and trailing wildcards, not
                // as an exact value.
                if (pEmployeeNo == null) prm.Value = DBNull.Value; else prm.Value = pEmployeeNo;
                lCMD.Parameters.Add(prm);

                //first name
                prm = new SqlParameter("@FirstName", SqlDbType.NVarChar, 50);
                if (pFirstName == null) prm.Value = DBNull.Value; else prm.Value = pFirstName;
                lCMD.Parameters.Add(prm);

                //department ID
                prm = new SqlParameter("@DepartmentID", SqlDbType.Int);
                if (pDepartmentID == null) prm.Value = DBNull.Value; else prm.Value = pDepartmentID;
                lCMD.Parameters.Add(prm);

                //employee type ID
                prm = new SqlParameter("@EmpTypeID", SqlDbType.Int);
                if (pEmpTypeID == null) prm.Value = DBNull.Value; else prm.Value = pEmpTypeID;
                lCMD.Parameters.Add(prm);

                //employee group ID
                prm = new SqlParameter("@GroupID", SqlDbType.Int);
                // The group filter is compared with EmpGroupID; a null group id leaves every group
                // in.
                if (pGroupTypeID == null) prm.Value = DBNull.Value; else prm.Value = pGroupTypeID;
                lCMD.Parameters.Add(prm);

                //date from
                prm = new SqlParameter("@FromDate", SqlDbType.DateTime);
                // Compared with TimeIn, or with TimeOut for rows without a TimeIn, as an inclusive
                // lower bound.
                if (pFromDate == null) prm.Value = DBNull.Value; else prm.Value = pFromDate;
                lCMD.Parameters.Add(prm);

                //date to
                prm = new SqlParameter("@ToDate", SqlDbType.DateTime);
                // The upper bound applies to TimeIn with '<', or to TimeOut for rows without a
                // TimeIn.
                if (pToDate == null) prm.Value = DBNull.Value; else prm.Value = pToDate;
                lCMD.Parameters.Add(prm);

                SqlDataAdapter lAdapter = new SqlDataAdapter(lCMD);

                // Fill also brings back the computed RowDate and SortDateTime columns alongside
                // the stored ones.
                lAdapter.Fill(lDataset);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    // Failures go into pError under this method's name; the possibly empty set is
                    // still returned.
                    pError.SetErrorMessage("GetReportInOutDetailBySearchOptionsSQL exception: " + ex.Message);
                }
            }
            finally
            {
                // Closes the connection on success and on failure.
                con.Close();
            }

            return lDataset;
        }
        /// <summary>
        /// Oracle in/out detail query. It returns the same rows and computed columns as the SQL
        /// Server method, written in Oracle SQL.
        /// </summary>
        private static DataSet GetReportInOutDetailBySearchOptionsOracle(string pConnectionString, string pUserID,
            string pEmployeeNo, string pFirstName, int? pDepartmentID, int? pEmpTypeID,
            int? pGroupTypeID, DateTime? pFromDate, DateTime? pToDate, AccessError pError)
        {
            DataSet lDataset = new DataSet();

            OracleConnection con = new OracleConnection(pConnectionString);

            try
            {
                con.Open();

                // TRUNC(x, 'DD') cuts a timestamp to midnight of its day, which gives RowDate the
                // same value the DATEDIFF/DATEADD pair gives on SQL Server. Oracle names computed
                // columns with AS rather than "name =", and string joins use '||'.
                String lSQL = "Select distinct timeatt_report_InOutDetail.*, CASE WHEN TimeIn IS null THEN TRUNC(TimeOut, 'DD') Else TRUNC(TimeIn, 'DD') End AS RowDate, CASE WHEN TimeIn IS null THEN TimeOut Else TimeIn End AS SortDateTime " +
                    "From timeatt_report_InOutDetail left join access_user on access_user.User_ID = timeatt_report_InOutDetail.UserID left join access_user_dept on access_user.User_ID = access_user_dept.User_ID " +
                    "Where ((UserID = :UserID) OR (:UserID IS NULL)) " +
                    "And ((EmpNo like '%' || :EmpNo || '%') OR (:EmpNo IS NULL)) " +
                    "And ((UserFirstName like '%' || :FirstName || '%') OR (:FirstName IS NULL)) " +
                    "And ((Dept_ID = :DepartmentID) OR (:DepartmentID IS NULL)) " +
                    "And ((EmpTypeID = :EmpTypeID) OR (:EmpTypeID IS NULL)) " +
                    "And ((EmpGroupID = :GroupID) OR (:GroupID IS NULL)) " +
                    "And ((TimeIn >= :FromDate) OR (:FromDate IS NULL) OR ((TimeIn IS NULL) AND (TimeOut >= :FromDate))) " +
                    "And ((TimeIn < :ToDate) OR (:ToDate IS NULL) OR ((TimeIn IS NULL) AND (TimeOut <= :ToDate))) " +
                    "Order By UserID asc, SortDateTime";

                OracleCommand lCMD = new OracleCommand(lSQL, con);
                // Required here because :FromDate and :ToDate each occur three times in the query,
                // but each is added only once below.
                lCMD.BindByName = true;

                //USER ID
                OracleParameter prm = new OracleParameter("UserID", OracleDbType.NVarchar2, 50);
                // A null user id is sent as DBNull.Value, which Oracle receives as NULL, so the
                // user clause matches every row.
                if (pUserID == null) prm.Value = DBNull.Value; else prm.Value = pUserID;
                lCMD.Parameters.Add(prm);

                //Employee no
                prm = new OracleParameter("EmpNo", OracleDbType.NVarchar2, 50);
                if (pEmployeeNo == null) prm.Value = DBNull.Value; else prm.Value = pEmployeeNo;
                lCMD.Parameters.Add(prm);

                //first name
                prm = new OracleParameter("FirstName", OracleDbType.NVarchar2, 50);
                if (pFirstName == null) prm.Value = DBNull.Value; else prm.Value = pFirstName;
                lCMD.Parameters.Add(prm);

                //department ID
                prm = new OracleParameter("DepartmentID", OracleDbType.Int32);
                if (pDepartmentID == null) prm.Value = DBNull.Value; else prm.Value = pDepartmentID;
                lCMD.Parameters.Add(prm);

                //employee type ID
                prm = new OracleParameter("EmpTypeID", OracleDbType.Int32);
                if (pEmpTypeID == null) prm.Value = DBNull.Value; else prm.Value = pEmpTypeID;
                lCMD.Parameters.Add(prm);

                //employee group ID
                prm = new OracleParameter("GroupID", OracleDbType.Int32);
                if (pGroupTypeID == null) prm.Value = DBNull.Value; else prm.Value = pGroupTypeID;
                lCMD.Parameters.Add(prm);

                //date from
                prm = new OracleParameter("FromDate", OracleDbType.TimeStamp);
                // The TimeStamp value keeps hours and minutes, so the TimeIn and TimeOut
                // comparisons run to the minute rather than by whole day.
                if (pFromDate == null) prm.Value = DBNull.Value; else prm.Value = pFromDate;
                lCMD.Parameters.Add(prm);

                //date to
                prm = new OracleParameter("ToDate", OracleDbType.TimeStamp);
                if (pToDate == null) prm.Value = DBNull.Value; else prm.Value = pToDate;
                lCMD.Parameters.Add(prm);

                OracleDataAdapter lAdapter = new OracleDataAdapter(lCMD);

                // The computed RowDate and SortDateTime come back as ordinary columns of the
                // filled table.
                lAdapter.Fill(lDataset);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    // Oracle errors are reported through pError with this method's name instead of
                    // being thrown.
                    pError.SetErrorMessage("GetReportInOutDetailBySearchOptionsOracle exception: " + ex.Message);
                }
            }
            finally
            {
                con.Close();
            }

            return lDataset;
        }

        /// <summary>
        /// Builds the in/out attendance report over the same source table and filters as the in/out
        /// detail report. Only the provider queries differ: they add RowDate without SortDateTime
        /// and order each user's rows by day.
        /// </summary>
        public static DataSet GetReportInOutAttendanceBySearchOptions(string pUserID, string pEmployeeNo, 
            string pFirstName, int? pDepartmentID, int? pEmpTypeID, int? pGroupTypeID, 
            DateTime? pFromDate, DateTime? pToDate, AccessError pError)
        {
            DataSet lDataset = new DataSet();

            try
            {
                DATABASE_TYPE lDateBaseType = DATABASE_TYPE.SQLSERVER;
                string lDBConnstr = "";

                //get database connection setup
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref lDateBaseType, ref lDBConnstr, pError);
                // The early return leaves the DataSet empty when pError already reports a setup
                // failure.
                if (!pError.NoErrorStatus) return lDataset;

                // Dispatch by database type. Only SQL Server and Oracle produce rows.
                switch (lDateBaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        // Passes the filters straight through; all of them may be null.
                        lDataset = GetReportInOutAttendanceBySearchOptionsSQL(lDBConnstr, pUserID, pEmployeeNo, 
                            pFirstName, pDepartmentID, pEmpTypeID, pGroupTypeID, pFromDate, pToDate, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        lDataset = GetReportInOutAttendanceBySearchOptionsOracle(lDBConnstr, pUserID, pEmployeeNo, 
                            pFirstName, pDepartmentID, pEmpTypeID, pGroupTypeID, pFromDate, pToDate, pError);
                        break;
                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    // Exceptions from the setup lookup or the dispatch end up here and are
                    // recorded rather than rethrown.
                    pError.SetErrorMessage("GetReportInOutAttendanceBySearchOptions exception: " + ex.Message);
                }
            }

            return lDataset;
        }
        /// <summary>
        /// SQL Server attendance query. It reads timeatt_report_InOutDetail like the detail report
        /// but is ordered by calendar day instead of by exact time.
        /// </summary>
        private static DataSet GetReportInOutAttendanceBySearchOptionsSQL(string pConnectionString, string pUserID,
            string pEmployeeNo, string pFirstName, int? pDepartmentID, int? pEmpTypeID,
            int? pGroupTypeID, DateTime? pFromDate, DateTime? pToDate, AccessError pError)
        {
            DataSet lDataset = new DataSet();

            SqlConnection con = new SqlConnection(pConnectionString);

            try
            {
                con.Open();

                // RowDate is the midnight of TimeIn's day, or of TimeOut's day when TimeIn is
                // NULL. Ordering by UserID and then RowDate groups each user's punches by day, but
                // rows within one day have no further sort key, so their order within that day is
                // not fixed by this query. The date filters use the same TimeOut fallback as the
                // detail query.
                String lSQL = "Select distinct timeatt_report_InOutDetail.*, RowDate = CASE WHEN TimeIn IS null THEN DATEADD(HOUR, 0, DATEDIFF(DAY, 0, TimeOut)) Else DATEADD(HOUR, 0, DATEDIFF(DAY, 0, TimeIn)) End " +
                    "From timeatt_report_InOutDetail left join access_user on access_user.User_ID = timeatt_report_InOutDetail.UserID left join access_user_dept on access_user.User_ID = access_user_dept.User_ID " +
                    "Where ((UserID = @UserID) OR (@UserID IS NULL)) " +
                    "And ((EmpNo like '%'+ @EmpNo + '%') OR (@EmpNo IS NULL)) " +
                    "And ((UserFirstName like '%'+ @FirstName + '%') OR (@FirstName IS NULL)) " +
                    "And ((Dept_ID = @DepartmentID) OR (@DepartmentID IS NULL)) " +
                    "And ((EmpTypeID = @EmpTypeID) OR (@EmpTypeID IS NULL)) " +
                    "And ((EmpGroupID = @GroupID) OR (@GroupID IS NULL)) " +
                    "And ((TimeIn >= @FromDate) OR (@FromDate IS NULL) OR ((TimeIn IS NULL) AND (TimeOut >= @FromDate))) " +
                    "And ((TimeIn < @ToDate) OR (@ToDate IS NULL) OR ((TimeIn IS NULL) AND (TimeOut <= @ToDate))) " +
                    "Order By UserID asc, RowDate";

                // Parameters are added once each; the query text refers to each of them twice or
                // more.
                SqlCommand lCMD = new SqlCommand(lSQL, con);

                //USER ID
                SqlParameter prm = new SqlParameter("@UserID", SqlDbType.NVarChar, 50);
                // Sending DBNull.Value for a missing user id disables the user filter.
                if (pUserID == null) prm.Value = DBNull.Value; else prm.Value = pUserID;
                lCMD.Parameters.Add(prm);

                //Employee no
                prm = new SqlParameter("@EmpNo", SqlDbType.NVarChar, 50);
                if (pEmployeeNo == null) prm.Value = DBNull.Value; else prm.Value = pEmployeeNo;
                lCMD.Parameters.Add(prm);

                //first name
                prm = new SqlParameter("@FirstName", SqlDbType.NVarChar, 50);
                if (pFirstName == null) prm.Value = DBNull.Value; else prm.Value = pFirstName;
                lCMD.Parameters.Add(prm);

                //department ID
                prm = new SqlParameter("@DepartmentID", SqlDbType.Int);
                if (pDepartmentID == null) prm.Value = DBNull.Value; else prm.Value = pDepartmentID;
                lCMD.Parameters.Add(prm);

                //employee type ID
                prm = new SqlParameter("@EmpTypeID", SqlDbType.Int);
                if (pEmpTypeID == null) prm.Value = DBNull.Value; else prm.Value = pEmpTypeID;
                lCMD.Parameters.Add(prm);

                //employee group ID
                prm = new SqlParameter("@GroupID", SqlDbType.Int);
                if (pGroupTypeID == null) prm.Value = DBNull.Value; else prm.Value = pGroupTypeID;
                lCMD.Parameters.Add(prm);

                //date from
                prm = new SqlParameter("@FromDate", SqlDbType.DateTime);
                // Lower bound for TimeIn, or for TimeOut on rows without an in-punch.
                if (pFromDate == null) prm.Value = DBNull.Value; else prm.Value = pFromDate;
                lCMD.Parameters.Add(prm);

                //date to
                prm = new SqlParameter("@ToDate", SqlDbType.DateTime);
                if (pToDate == null) prm.Value = DBNull.Value; else prm.Value = pToDate;
                lCMD.Parameters.Add(prm);

                SqlDataAdapter lAdapter = new SqlDataAdapter(lCMD);

                // The returned table holds the stored detail columns plus RowDate.
                lAdapter.Fill(lDataset);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    // Errors are recorded with this method's name; the set is still returned.
                    pError.SetErrorMessage("GetReportInOutAttendanceBySearchOptionsSQL exception: " + ex.Message);
                }
            }
            finally
            {
                // Connection released on every path.
                con.Close();
            }

            return lDataset;
        }
        /// <summary>
        /// Oracle attendance query, equal in rows and ordering to the SQL Server method.
        /// </summary>
        private static DataSet GetReportInOutAttendanceBySearchOptionsOracle(string pConnectionString, string pUserID,
            string pEmployeeNo, string pFirstName, int? pDepartmentID, int? pEmpTypeID,
            int? pGroupTypeID, DateTime? pFromDate, DateTime? pToDate, AccessError pError)
        {
            DataSet lDataset = new DataSet();

            OracleConnection con = new OracleConnection(pConnectionString);

            try
            {
                con.Open();

                // RowDate is computed with TRUNC to the day, and rows are ordered by user and then
                // by that day.
                String lSQL = "Select distinct timeatt_report_InOutDetail.*, CASE WHEN TimeIn IS null THEN TRUNC(TimeOut, 'DD') Else TRUNC(TimeIn, 'DD') End AS RowDate " +
                    "From timeatt_report_InOutDetail left join access_user on access_user.User_ID = timeatt_report_InOutDetail.UserID left join access_user_dept on access_user.User_ID = access_user_dept.User_ID " +
                    "Where ((UserID = :UserID) OR (:UserID IS NULL)) " +
                    "And ((EmpNo like '%' || :EmpNo || '%') OR (:EmpNo IS NULL)) " +
                    "And ((UserFirstName like '%' || :FirstName || '%') OR (:FirstName IS NULL)) " +
                    "And ((Dept_ID = :DepartmentID) OR (:DepartmentID IS NULL)) " +
                    "And ((EmpTypeID = :EmpTypeID) OR (:EmpTypeID IS NULL)) " +
                    "And ((EmpGroupID = :GroupID) OR (:GroupID IS NULL)) " +
                    "And ((TimeIn >= :FromDate) OR (:FromDate IS NULL) OR ((TimeIn IS NULL) AND (TimeOut >= :FromDate))) " +
                    "And ((TimeIn < :ToDate) OR (:ToDate IS NULL) OR ((TimeIn IS NULL) AND (TimeOut <= :ToDate))) " +
                    "Order By UserID asc, RowDate";

                OracleCommand lCMD = new OracleCommand(lSQL, con);
                // Named binding lets the single :FromDate and :ToDate parameters serve all three
                // of their occurrences in the WHERE clause.
                lCMD.BindByName = true;

                //USER ID
                OracleParameter prm = new OracleParameter("UserID", OracleDbType.NVarchar2, 50);
                // A null user id becomes NULL on the Oracle side, so the user filter is off.
                if (pUserID == null) prm.Value = DBNull.Value; else prm.Value = pUserID;
                lCMD.Parameters.Add(prm);

                //Employee no
                prm = new OracleParameter("EmpNo", OracleDbType.NVarchar2, 50);
                if (pEmployeeNo == null) prm.Value = DBNull.Value; else prm.Value = pEmployeeNo;
                lCMD.Parameters.Add(prm);

                //first name
                prm = new OracleParameter("FirstName", OracleDbType.NVarchar2, 50);
                if (pFirstName == null) prm.Value = DBNull.Value; else prm.Value = pFirstName;
                lCMD.Parameters.Add(prm);

                //department ID
                prm = new OracleParameter("DepartmentID", OracleDbType.Int32);
                if (pDepartmentID == null) prm.Value = DBNull.Value; else prm.Value = pDepartmentID;
                lCMD.Parameters.Add(prm);

                //employee type ID
                prm = new OracleParameter("EmpTypeID", OracleDbType.Int32);
                if (pEmpTypeID == null) prm.Value = DBNull.Value; else prm.Value = pEmpTypeID;
                lCMD.Parameters.Add(prm);

                //employee group ID
                prm = new OracleParameter("GroupID", OracleDbType.Int32);
                if (pGroupTypeID == null) prm.Value = DBNull.Value; else prm.Value = pGroupTypeID;
                lCMD.Parameters.Add(prm);

                //date from
                prm = new OracleParameter("FromDate", OracleDbType.TimeStamp);
                if (pFromDate == null) prm.Value = DBNull.Value; else prm.Value = pFromDate;
                lCMD.Parameters.Add(prm);

                //date to
                prm = new OracleParameter("ToDate", OracleDbType.TimeStamp);
                if (pToDate == null) prm.Value = DBNull.Value; else prm.Value = pToDate;
                lCMD.Parameters.Add(prm);

                OracleDataAdapter lAdapter = new OracleDataAdapter(lCMD);

                // Fills a single table that includes the RowDate column.
                lAdapter.Fill(lDataset);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    // Failures are written to pError; the method does not throw.
                    pError.SetErrorMessage("GetReportInOutAttendanceBySearchOptionsOracle exception: " + ex.Message);
                }
            }
            finally
            {
                // Closes the Oracle connection whatever the outcome.
                con.Close();
            }

            return lDataset;
        }

        /// <summary>
        /// Builds the absent/present report, with one row per user per ReportDate. Besides the
        /// usual filters it takes eight flags. A non-null flag removes rows: pHolidaySelected drops
        /// dates listed as holidays, and each weekday flag drops rows for that weekday. Null flags
        /// remove nothing.
        /// </summary>
        public static DataSet GetReportAbsentPresentBySearchOptions(string pUserID, string pEmployeeNo,
            string pFirstName, int? pDepartmentID, int? pEmpTypeID, int? pGroupTypeID, DateTime? pFromDate, 
            DateTime? pToDate, int? pHolidaySelected, int? pMondaySelected, int? pTuesdaySelected, 
            int? pWednesdaySelected, int? pThursdaySelected, int? pFridaySelected, 
            int? pSaturdaySelected, int? pSundaySelected, AccessError pError)
        {
            DataSet lDataset = new DataSet();

            try
            {
                DATABASE_TYPE lDateBaseType = DATABASE_TYPE.SQLSERVER;
                string lDBConnstr = "";

                //get database connection setup
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref lDateBaseType, ref lDBConnstr, pError);
                // No query runs if the report database setup failed.
                if (!pError.NoErrorStatus) return lDataset;

                switch (lDateBaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        // The holiday flag and the seven weekday flags are forwarded as given;
                        // only whether each one is null matters further down.
                        lDataset = GetReportAbsentPresentBySearchOptionsSQL(lDBConnstr, pUserID, pEmployeeNo,
                            pFirstName, pDepartmentID, pEmpTypeID, pGroupTypeID, pFromDate, pToDate, pHolidaySelected,
                            pMondaySelected, pTuesdaySelected, pWednesdaySelected, pThursdaySelected, 
                            pFridaySelected, pSaturdaySelected, pSundaySelected, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        lDataset = GetReportAbsentPresentBySearchOptionsOracle(lDBConnstr, pUserID, pEmployeeNo,
                            pFirstName, pDepartmentID, pEmpTypeID, pGroupTypeID, pFromDate, pToDate, pHolidaySelected,
                            pMondaySelected, pTuesdaySelected, pWednesdaySelected, pThursdaySelected, 
                            pFridaySelected, pSaturdaySelected, pSundaySelected, pError);
                        break;
                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    // Exceptions during dispatch are recorded under this method's name.
                    pError.SetErrorMessage("GetReportAbsentPresentBySearchOptions exception: " + ex.Message);
                }
            }

            return lDataset;
        }
        /// <summary>
        /// SQL Server absent/present query over timeatt_report_AbsentPresent, filtered on
        /// ReportDate and ReportDay instead of punch or shift times.
        /// </summary>
        private static DataSet GetReportAbsentPresentBySearchOptionsSQL(string pConnectionString, string pUserID,
            string pEmployeeNo, string pFirstName, int? pDepartmentID, int? pEmpTypeID,
            int? pGroupTypeID, DateTime? pFromDate, DateTime? pToDate, int? pHolidaySelected, int? pMondaySelected, 
            int? pTuesdaySelected, int? pWednesdaySelected, int? pThursdaySelected, int? pFridaySelected, 
            int? pSaturdaySelected, int? pSundaySelected, AccessError pError)
        {
            DataSet lDataset = new DataSet();

            SqlConnection con = new SqlConnection(pConnectionString);

            try
            {
                con.Open();

                // The date range is half-open on ReportDate. The flag clauses invert the usual
                // pattern: a NULL flag makes the clause true, while any non-null flag keeps only
                // rows that fail the test. So a Holiday flag keeps only dates absent from
                // timeatt_holidays, and Saturday and Sunday flags of 1 with the others null leave
                // only Monday to Friday rows. ReportDay is lowercased before comparison, so
                // "Monday" and "MONDAY" are both caught by 'monday'.
                String lSQL = "Select distinct timeatt_report_AbsentPresent.* " +
                    "From timeatt_report_AbsentPresent left join access_user on access_user.User_ID = timeatt_report_AbsentPresent.UserID left join access_user_dept on access_user.User_ID = access_user_dept.User_ID " +
                    "Where ((UserID = @UserID) OR (@UserID IS NULL)) " +
                    "And ((EmpNo like '%'+ @EmpNo + '%') OR (@EmpNo IS NULL)) " +
                    "And ((UserFirstName like '%'+ @FirstName + '%') OR (@FirstName IS NULL)) " +
                    "And ((Dept_ID = @DepartmentID) OR (@DepartmentID IS NULL)) " +
                    "And ((EmpTypeID = @EmpTypeID) OR (@EmpTypeID IS NULL)) " +
                    "And ((EmpGroupID = @GroupID) OR (@GroupID IS NULL)) " +
                    "And ((ReportDate >= @FromDate) OR (@FromDate IS NULL)) " +
                    "And ((ReportDate < @ToDate) OR (@ToDate IS NULL)) " +
                    "And ((ReportDate not in (Select Hol_Date From timeatt_holidays)) OR (@HolidaySelected is null)) " +
                    "And ((LOWER(ReportDay) != 'monday') OR (@MondaySelected is null)) " +
                    "And ((LOWER(ReportDay) != 'tuesday') OR (@TuesdaySelected is null)) " +
                    "And ((LOWER(ReportDay) != 'wednesday') OR (@WednesdaySelected is null)) " +
                    "And ((LOWER(ReportDay) != 'thursday') OR (@ThursdaySelected is null)) " +
                    "And ((LOWER(ReportDay) != 'friday') OR (@FridaySelected is null)) " +
                    "And ((LOWER(ReportDay) != 'saturday') OR (@SaturdaySelected is null)) " +
                    "And ((LOWER(ReportDay) != 'sunday') OR (@SundaySelected is null)) " +
                    "Order By UserID asc, ReportDate";

                SqlCommand lCMD = new SqlCommand(lSQL, con);

                //USER ID
                SqlParameter prm = new SqlParameter("@UserID", SqlDbType.NVarChar, 50);
                if (pUserID == null) prm.Value = DBNull.Value; else prm.Value = pUserID;
                lCMD.Parameters.Add(prm);

                //Employee no
                prm = new SqlParameter("@EmpNo", SqlDbType.NVarChar, 50);
                if (pEmployeeNo == null) prm.Value = DBNull.Value; else prm.Value = pEmployeeNo;
                lCMD.Parameters.Add(prm);

                //first name
                prm = new SqlParameter("@FirstName", SqlDbType.NVarChar, 50);
                if (pFirstName == null) prm.Value = DBNull.Value; else prm.Value = pFirstName;
                lCMD.Parameters.Add(prm);

                //department ID
                prm = new SqlParameter("@DepartmentID", SqlDbType.Int);
                if (pDepartmentID == null) prm.Value = DBNull.Value; else prm.Value = pDepartmentID;
                lCMD.Parameters.Add(prm);

                //employee type ID
                prm = new SqlParameter("@EmpTypeID", SqlDbType.Int);
                if (pEmpTypeID == null) prm.Value = DBNull.Value; else prm.Value = pEmpTypeID;
                lCMD.Parameters.Add(prm);

                //employee group ID
                prm = new SqlParameter("@GroupID", SqlDbType.Int);
                if (pGroupTypeID == null) prm.Value = DBNull.Value; else prm.Value = pGroupTypeID;
                lCMD.Parameters.Add(prm);

                //date from
                prm = new SqlParameter("@FromDate", SqlDbType.DateTime);
                // Inclusive lower bound on ReportDate; a null value leaves earlier dates in.
                if (pFromDate == null) prm.Value = DBNull.Value; else prm.Value = pFromDate;
                lCMD.Parameters.Add(prm);

                //date to
                prm = new SqlParameter("@ToDate", SqlDbType.DateTime);
                // Exclusive upper bound: ReportDate must be strictly before this value.
                if (pToDate == null) prm.Value = DBNull.Value; else prm.Value = pToDate;
                lCMD.Parameters.Add(prm);

                //Holiday
                prm = new SqlParameter("@HolidaySelected", SqlDbType.Int);
                // Only null versus non-null matters here: 0 and 1 both turn on the holiday
                // exclusion, because the SQL tests the parameter only with IS NULL.
                if (pHolidaySelected == null) prm.Value = DBNull.Value; else prm.Value = pHolidaySelected;
                lCMD.Parameters.Add(prm);

                //Monday
                prm = new SqlParameter("@MondaySelected", SqlDbType.Int);
                // Any non-null value removes rows whose ReportDay is 'monday'; the same holds for
                // each of the day flags that follow.
                if (pMondaySelected == null) prm.Value = DBNull.Value; else prm.Value = pMondaySelected;
                lCMD.Parameters.Add(prm);

                //Tuesday
                prm = new SqlParameter("@TuesdaySelected", SqlDbType.Int);
                if (pTuesdaySelected == null) prm.Value = DBNull.Value; else prm.Value = pTuesdaySelected;
                lCMD.Parameters.Add(prm);

                //Wednesday
                prm = new SqlParameter("@WednesdaySelected", SqlDbType.Int);
                if (pWednesdaySelected == null) prm.Value = DBNull.Value; else prm.Value = pWednesdaySelected;
                lCMD.Parameters.Add(prm);

                //Thursday
                prm = new SqlParameter("@ThursdaySelected", SqlDbType.Int);
                if (pThursdaySelected == null) prm.Value = DBNull.Value; else prm.Value = pThursdaySelected;
                lCMD.Parameters.Add(prm);

                //Friday
                prm = new SqlParameter("@FridaySelected", SqlDbType.Int);
                if (pFridaySelected == null) prm.Value = DBNull.Value; else prm.Value = pFridaySelected;
                lCMD.Parameters.Add(prm);

                //Saturday
                prm = new SqlParameter("@SaturdaySelected", SqlDbType.Int);
                // Setting both this flag and the Sunday flag removes weekend rows from the report.
                if (pSaturdaySelected == null) prm.Value = DBNull.Value; else prm.Value = pSaturdaySelected;
                lCMD.Parameters.Add(prm);

                //Sunday
                prm = new SqlParameter("@SundaySelected", SqlDbType.Int);
                if (pSundaySelected == null) prm.Value = DBNull.Value; else prm.Value = pSundaySelected;
                lCMD.Parameters.Add(prm);

                SqlDataAdapter lAdapter = new SqlDataAdapter(lCMD);

                // Fills one table of daily rows ordered by user and then by ReportDate.
                lAdapter.Fill(lDataset);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    // Errors are recorded with this method's name; the set is still returned.
                    pError.SetErrorMessage("GetReportAbsentPresentBySearchOptionsSQL exception: " + ex.Message);
                }
            }
            finally
            {
                // Closes the connection after the fill or after an error.
                con.Close();
            }

            return lDataset;
        }
        /// <summary>
        /// Oracle absent/present query, equal in filters and ordering to the SQL Server method.
        /// </summary>
        private static DataSet GetReportAbsentPresentBySearchOptionsOracle(string pConnectionString, string pUserID,
            string pEmployeeNo, string pFirstName, int? pDepartmentID, int? pEmpTypeID,
            int? pGroupTypeID, DateTime? pFromDate, DateTime? pToDate, int? pHolidaySelected, int? pMondaySelected, 
            int? pTuesdaySelected, int? pWednesdaySelected, int? pThursdaySelected, int? pFridaySelected, 
            int? pSaturdaySelected, int? pSundaySelected, AccessError pError)
        {
            DataSet lDataset = new DataSet();

            OracleConnection con = new OracleConnection(pConnectionString);

            try
            {
                con.Open();

                // Same clauses as the SQL Server text, with ':' placeholders and '||' joins. The
                // weekday tests compare LOWER(ReportDay) with lowercase literals, as on SQL
                // Server.
                String lSQL = "Select distinct timeatt_report_AbsentPresent.* " +
                    "From timeatt_report_AbsentPresent left join access_user on access_user.User_ID = timeatt_report_AbsentPresent.UserID left join access_user_dept on access_user.User_ID = access_user_dept.User_ID " +
                    "Where ((UserID = :UserID) OR (:UserID IS NULL)) " +
                    "And ((EmpNo like '%' || :EmpNo || '%') OR (:EmpNo IS NULL)) " +
                    "And ((UserFirstName like '%' || :FirstName || '%') OR (:FirstName IS NULL)) " +
                    "And ((Dept_ID = :DepartmentID) OR (:DepartmentID IS NULL)) " +
                    "And ((EmpTypeID = :EmpTypeID) OR (:EmpTypeID IS NULL)) " +
                    "And ((EmpGroupID = :GroupID) OR (:GroupID IS NULL)) " +
                    "And ((ReportDate >= :FromDate) OR (:FromDate IS NULL)) " +
                    "And ((ReportDate < :ToDate) OR (:ToDate IS NULL)) " +
                    "And ((ReportDate not in (Select Hol_Date From timeatt_holidays)) OR (:HolidaySelected is null)) " +
                    "And ((LOWER(ReportDay) != 'monday') OR (:MondaySelected is null)) " +
                    "And ((LOWER(ReportDay) != 'tuesday') OR (:TuesdaySelected is null)) " +
                    "And ((LOWER(ReportDay) != 'wednesday') OR (:WednesdaySelected is null)) " +
                    "And ((LOWER(ReportDay) != 'thursday') OR (:ThursdaySelected is null)) " +
                    "And ((LOWER(ReportDay) != 'friday') OR (:FridaySelected is null)) " +
                    "And ((LOWER(ReportDay) != 'saturday') OR (:SaturdaySelected is null)) " +
                    "And ((LOWER(ReportDay) != 'sunday') OR (:SundaySelected is null)) " +
                    "Order By UserID asc, ReportDate";

                OracleCommand lCMD = new OracleCommand(lSQL, con);
                // Name binding matters here because every flag and filter placeholder appears in
                // the text but is added only once below.
                lCMD.BindByName = true;

                //USER ID
                OracleParameter prm = new OracleParameter("UserID", OracleDbType.NVarchar2, 50);
                // A missing user id is passed as NULL, so the user filter is off.
                if (pUserID == null) prm.Value = DBNull.Value; else prm.Value = pUserID;
                lCMD.Parameters.Add(prm);

                //Employee no
                prm = new OracleParameter("EmpNo", OracleDbType.NVarchar2, 50);
                if (pEmployeeNo == null) prm.Value = DBNull.Value; else prm.Value = pEmployeeNo;
                lCMD.Parameters.Add(prm);

                //first name
                prm = new OracleParameter("FirstName", OracleDbType.NVarchar2, 50);
                if (pFirstName == null) prm.Value = DBNull.Value; else prm.Value = pFirstName;
                lCMD.Parameters.Add(prm);

                //department ID
                prm = new OracleParameter("DepartmentID", OracleDbType.Int32);
                if (pDepartmentID == null) prm.Value = DBNull.Value; else prm.Value = pDepartmentID;
                lCMD.Parameters.Add(prm);

                //employee type ID
                prm = new OracleParameter("EmpTypeID", OracleDbType.Int32);
                if (pEmpTypeID == null) prm.Value = DBNull.Value; else prm.Value = pEmpTypeID;
                lCMD.Parameters.Add(prm);

                //employee group ID
                prm = new OracleParameter("GroupID", OracleDbType.Int32);
                if (pGroupTypeID == null) prm.Value = DBNull.Value; else prm.Value = pGroupTypeID;
                lCMD.Parameters.Add(prm);

                //date from
                prm = new OracleParameter("FromDate", OracleDbType.TimeStamp);
                // Inclusive lower bound on ReportDate, sent as an Oracle TIMESTAMP.
                if (pFromDate == null) prm.Value = DBNull.Value; else prm.Value = pFromDate;
                lCMD.Parameters.Add(prm);

                //date to
                prm = new OracleParameter("ToDate", OracleDbType.TimeStamp);
                if (pToDate == null) prm.Value = DBNull.Value; else prm.Value = pToDate;
                lCMD.Parameters.Add(prm);

                //Holiday
                prm = new OracleParameter("HolidaySelected", OracleDbType.Int32);
                // As on SQL Server, only whether this parameter is NULL matters, not the number it
                // carries.
                if (pHolidaySelected == null) prm.Value = DBNull.Value; else prm.Value = pHolidaySelected;
                lCMD.Parameters.Add(prm);

                //Monday
                prm = new OracleParameter("MondaySelected", OracleDbType.Int32);
                // A non-null value excludes 'monday' rows; null keeps them.
                if (pMondaySelected == null) prm.Value = DBNull.Value; else prm.Value = pMondaySelected;
                lCMD.Parameters.Add(prm);

                //Tuesday
                prm = new OracleParameter("TuesdaySelected", OracleDbType.Int32);
                if (pTuesdaySelected == null) prm.Value = DBNull.Value; else prm.Value = pTuesdaySelected;
                lCMD.Parameters.Add(prm);

                //Wednesday
                prm = new OracleParameter("WednesdaySelected", OracleDbType.Int32);
                if (pWednesdaySelected == null) prm.Value = DBNull.Value; else prm.Value = pWednesdaySelected;
                lCMD.Parameters.Add(prm);

                //Thursday
                prm = new OracleParameter("ThursdaySelected", OracleDbType.Int32);
                if (pThursdaySelected == null) prm.Value = DBNull.Value; else prm.Value = pThursdaySelected;
                lCMD.Parameters.Add(prm);

                //Friday
                prm = new OracleParameter("FridaySelected", OracleDbType.Int32);
                if (pFridaySelected == null) prm.Value = DBNull.Value; else prm.Value = pFridaySelected;
                lCMD.Parameters.Add(prm);

                //Saturday
                prm = new OracleParameter("SaturdaySelected", OracleDbType.Int32);
                if (pSaturdaySelected == null) prm.Value = DBNull.Value; else prm.Value = pSaturdaySelected;
                lCMD.Parameters.Add(prm);

                //Sunday
                prm = new OracleParameter("SundaySelected", OracleDbType.Int32);
                // A non-null Sunday flag removes rows whose lowercased ReportDay is 'sunday'.
                if (pSundaySelected == null) prm.Value = DBNull.Value; else prm.Value = pSundaySelected;
                lCMD.Parameters.Add(prm);

                OracleDataAdapter lAdapter = new OracleDataAdapter(lCMD);

                // The result table holds the filtered daily rows.
                lAdapter.Fill(lDataset);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    // Oracle failures are reported through pError under this method's name.
                    pError.SetErrorMessage("GetReportAbsentPresentBySearchOptionsOracle exception: " + ex.Message);
                }
            }
            finally
            {
                // The finally block closes the connection in every case.
                con.Close();
            }

            return lDataset;
        }

        /// <summary>
        /// Builds the late report from search options that include an optional shift. It follows
        /// the same dispatch, early-return and error-reporting pattern as the other public methods.
        /// </summary>
        public static DataSet GetReportLateBySearchOptions(string pUserID, string pEmployeeNo, 
            string pFirstName, int? pDepartmentID, int? pEmpTypeID, int? pGroupTypeID, 
            int? pShiftID, DateTime? pFromDate, DateTime? pToDate, AccessError pError)
        {
            DataSet lDataset = new DataSet();

            try
            {
                DATABASE_TYPE lDateBaseType = DATABASE_TYPE.SQLSERVER;
                string lDBConnstr = "";

                //get database connection setup
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref lDateBaseType, ref lDBConnstr, pError);
                // Returns the empty set without querying when the setup lookup has already
                // recorded an error.
                if (!pError.NoErrorStatus) return lDataset;

                // The database type chooses the provider query; unlisted types yield an empty set.
                switch (lDateBaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        // All ten search options are forwarded unchanged to the SQL Server query.
                        lDataset = GetReportLateBySearchOptionsSQL(lDBConnstr, pUserID, pEmployeeNo, pFirstName,
                            pDepartmentID, pEmpTypeID, pGroupTypeID, pShiftID, pFromDate, pToDate, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        lDataset = GetReportLateBySearchOptionsOracle(lDBConnstr, pUserID, pEmployeeNo, pFirstName,
                            pDepartmentID, pEmpTypeID, pGroupTypeID, pShiftID, pFromDate, pToDate, pError);
                        break;
                    case DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    // Exceptions are caught here and reported with this method's name.
                    pError.SetErrorMessage("GetReportLateBySearchOptions exception: " + ex.Message);
                }
            }

            return lDataset;
        }
        /// <summary>
        /// SQL Server late query over timeatt_report_FILO, filtered by user, employee, name,
        /// department, type, group and shift, and ranged on ShiftStartDateTime.
        /// </summary>
        private static DataSet GetReportLateBySearchOptionsSQL(string pConnectionString, string pUserID,
            string pEmployeeNo, string pFirstName, int? pDepartmentID, int? pEmpTypeID,
            int? pGroupTypeID, int? pShiftID, DateTime? pFromDate, DateTime? pToDate, AccessError pError)
        {
            DataSet lDataset = new DataSet();

            SqlConnection con = new SqlConnection(pConnectionString);

            try
            {
                con.Open();

                // A NULL parameter disables its clause and a value restricts the column. The shift
                // start must fall in [FromDate, ToDate), and rows are ordered by user, then shift,
                // then shift start time. DISTINCT collapses rows repeated by the department join.
                String lSQL = "Select distinct timeatt_report_FILO.* " +
                    "From timeatt_report_FILO left join access_user on access_user.User_ID = timeatt_report_FILO.UserID left join access_user_dept on access_user.User_ID = access_user_dept.User_ID " +
                    "Where ((UserID = @UserID) OR (@UserID IS NULL)) " +
                    "And ((EmpNo like '%'+ @EmpNo + '%') OR (@EmpNo IS NULL)) " +
                    "And ((UserFirstName like '%'+ @FirstName + '%') OR (@FirstName IS NULL)) " +
                    "And ((Dept_ID = @DepartmentID) OR (@DepartmentID IS NULL)) " +
                    "And ((EmpTypeID = @EmpTypeID) OR (@EmpTypeID IS NULL)) " +
                    "And ((EmpGroupID = @GroupID) OR (@GroupID IS NULL)) " +
                    "And ((ShiftID = @ShiftID) OR (@ShiftID IS NULL)) " +
                    "And ((ShiftStartDateTime >= @FromDate) OR (@FromDate IS NULL)) " +
                    "And ((ShiftStartDateTime < @ToDate) OR (@ToDate IS NULL)) " +
                    "Order By UserID asc, ShiftID, ShiftStartDateTime";

                // Command bound to the open connection; each @-parameter is added once below.
                SqlCommand lCMD = new SqlCommand(lSQL, con);

                //USER ID
                SqlParameter prm = new SqlParameter("@UserID", SqlDbType.NVarChar, 50);
                // DBNull.Value rather than C# null, so SQL Server receives NULL and ignores the
                // user filter.
                if (pUserID == null) prm.Value = DBNull.Value; else prm.Value = pUserID;
                lCMD.Parameters.Add(prm);

                //Employee no
                prm = new SqlParameter("@EmpNo", SqlDbType.NVarChar, 50);
                if (pEmployeeNo == null) prm.Value = DBNull.Value; else prm.Value = pEmployeeNo;
                lCMD.Parameters.Add(prm);

                //first name
                prm = new SqlParameter("@FirstName", SqlDbType.NVarChar, 50);
                if (pFirstName == null) prm.Value = DBNull.Value; else prm.Value = pFirstName;
                lCMD.Parameters.Add(prm);

                //department ID
                prm = new SqlParameter("@DepartmentID", SqlDbType.Int);
                if (pDepartmentID == null) prm.Value = DBNull.Value; else prm.Value = pDepartmentID;
                lCMD.Parameters.Add(prm);

                //employee type ID
                prm = new SqlParameter("@EmpTypeID", SqlDbType.Int);
                if (pEmpTypeID == null) prm.Value = DBNull.Value; else prm.Value = pEmpTypeID;
                lCMD.Parameters.Add(prm);

                //employee group ID
                prm = new SqlParameter("@GroupID", SqlDbType.Int);
                if (pGroupTypeID == null) prm.Value = DBNull.Value; else prm.Value = pGroupTypeID;
                lCMD.Parameters.Add(prm);

                //shift ID
                prm = new SqlParameter("@ShiftID", SqlDbType.Int);
                // When set, restricts rows to a single ShiftID; null keeps every shift.
                if (pShiftID == null) prm.Value = DBNull.Value; else prm.Value = pShiftID;
                lCMD.Parameters.Add(prm);

                //date from
                prm = new SqlParameter("@FromDate", SqlDbType.DateTime);
                // Inclusive start of the ShiftStartDateTime range.
                if (pFromDate == null) prm.Value = DBNull.Value; else prm.Value = pFromDate;
                lCMD.Parameters.Add(prm);

                //date to
                prm = new SqlParameter("@ToDate", SqlDbType.DateTime);
                // Exclusive end of the range, so midnight of the next day covers a whole final
                // day.
                if (pToDate == null) prm.Value = DBNull.Value; else prm.Value = pToDate;
                lCMD.Parameters.Add(prm);

                SqlDataAdapter lAdapter = new SqlDataAdapter(lCMD);

                // Fills one table ordered by user, shift and start time.
                lAdapter.Fill(lDataset);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    // Errors are written to pError under this method's name instead of being
                    // thrown.
                    pError.SetErrorMessage("GetReportLateBySearchOptionsSQL exception: " + ex.Message);
                }
            }
            finally
            {
                // Connection closed on success and on failure.
                con.Close();
            }

            return lDataset;
        }
        /// <summary>
        /// Oracle late query with the same filters and ordering as the SQL Server method.
        /// </summary>
        private static DataSet GetReportLateBySearchOptionsOracle(string pConnectionString, string pUserID,
            string pEmployeeNo, string pFirstName, int? pDepartmentID, int? pEmpTypeID,
            int? pGroupTypeID, int? pShiftID, DateTime? pFromDate, DateTime? pToDate, AccessError pError)
        {
            DataSet lDataset = new DataSet();

            OracleConnection con = new OracleConnection(pConnectionString);

            try
            {
                con.Open();

                // Each condition is written in Oracle syntax, with ':' placeholders and '||'
                // string joins around the '%' wildcards.
                String lSQL = "Select distinct timeatt_report_FILO.* " +
                    "From timeatt_report_FILO left join access_user on access_user.User_ID = timeatt_report_FILO.UserID left join access_user_dept on access_user.User_ID = access_user_dept.User_ID " +
                    "Where ((UserID = :UserID) OR (:UserID IS NULL)) " +
                    "And ((EmpNo like '%' || :EmpNo || '%') OR (:EmpNo IS NULL)) " +
                    "And ((UserFirstName like '%' || :FirstName || '%') OR (:FirstName IS NULL)) " +
                    "And ((Dept_ID = :DepartmentID) OR (:DepartmentID IS NULL)) " +
                    "And ((EmpTypeID = :EmpTypeID) OR (:EmpTypeID IS NULL)) " +
                    "And ((EmpGroupID = :GroupID) OR (:GroupID IS NULL)) " +
                    "And ((ShiftID = :ShiftID) OR (:ShiftID IS NULL)) " +
                    "And ((ShiftStartDateTime >= :FromDate) OR (:FromDate IS NULL)) " +
                    "And ((ShiftStartDateTime < :ToDate) OR (:ToDate IS NULL)) " +
                    "Order By UserID asc, ShiftID, ShiftStartDateTime";

                OracleCommand lCMD = new OracleCommand(lSQL, con);
                // Name binding lets each placeholder, which appears twice in the text, draw on the
                // single parameter added for it below.
                lCMD.BindByName = true;

                //USER ID
                OracleParameter prm = new OracleParameter("UserID", OracleDbType.NVarchar2, 50);
                // A null user id goes to Oracle as NULL, which matches every user.
                if (pUserID == null) prm.Value = DBNull.Value; else prm.Value = pUserID;
                lCMD.Parameters.Add(prm);

                //Employee no
                prm = new OracleParameter("EmpNo", OracleDbType.NVarchar2, 50);
                if (pEmployeeNo == null) prm.Value = DBNull.Value; else prm.Value = pEmployeeNo;
                lCMD.Parameters.Add(prm);

                //first name
                prm = new OracleParameter("FirstName", OracleDbType.NVarchar2, 50);
                if (pFirstName == null) prm.Value = DBNull.Value; else prm.Value = pFirstName;
                lCMD.Parameters.Add(prm);

                //department ID
                prm = new OracleParameter("DepartmentID", OracleDbType.Int32);
                if (pDepartmentID == null) prm.Value = DBNull.Value; else prm.Value = pDepartmentID;
                lCMD.Parameters.Add(prm);

                //employee type ID
                prm = new OracleParameter("EmpTypeID", OracleDbType.Int32);
                if (pEmpTypeID == null) prm.Value = DBNull.Value; else prm.Value = pEmpTypeID;
                lCMD.Parameters.Add(prm);

                //employee group ID
                prm = new OracleParameter("GroupID", OracleDbType.Int32);
                if (pGroupTypeID == null) prm.Value = DBNull.Value; else prm.Value = pGroupTypeID;
                lCMD.Parameters.Add(prm);

                //shift ID
                prm = new OracleParameter("ShiftID", OracleDbType.Int32);
                // A null shift id becomes NULL, so rows from all shifts are kept.
                if (pShiftID == null) prm.Value = DBNull.Value; else prm.Value = pShiftID;
                lCMD.Parameters.Add(prm);

                //date from
                prm = new OracleParameter("FromDate", OracleDbType.TimeStamp);
                // The TimeStamp lower bound on ShiftStartDateTime is inclusive.
                if (pFromDate == null) prm.Value = DBNull.Value; else prm.Value = pFromDate;
                lCMD.Parameters.Add(prm);

                //date to
                prm = new OracleParameter("ToDate", OracleDbType.TimeStamp);
                // The TimeStamp upper bound is exclusive.
                if (pToDate == null) prm.Value = DBNull.Value; else prm.Value = pToDate;
                lCMD.Parameters.Add(prm);

                OracleDataAdapter lAdapter = new OracleDataAdapter(lCMD);

                // Fills one table ordered by user, shift and shift start.
                lAdapter.Fill(lDataset);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    // Failures are recorded in pError with this method's name.
                    pError.SetErrorMessage("GetReportLateBySearchOptionsOracle exception: " + ex.Message);
                }
            }
            finally
            {
                // Releases the Oracle connection on every path.
                con.Close();
            }

            // Returns the filled set, or the empty one created at the start if Open or Fill threw.
            return lDataset;
        }
    }
}
