/*
 * Reads and changes leave types and employee leave records in the REPORT database, on either SQL
 * Server or Oracle. Each public method first calls ControlClass.GetDatabaseSetup to get the
 * database type and connection string, then passes its arguments to a private twin suffixed SQL or
 * Oracle, which runs the same statement in that provider's parameter syntax. Every call opens and
 * closes its own connection, and no state is kept between calls. Exceptions do not leave these
 * methods: each one is caught and passed to pError.SetErrorMessage, so callers must check pError
 * after every call rather than rely on the return value alone.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Oracle.DataAccess.Client;

namespace ObraTra.DorleVan
{
    /// <summary>
    /// Holds only static methods and no fields. When a statement changes in one provider method,
    /// its twin must be changed to match, because the public method picks between them at run time.
    /// </summary>
    public class LeaveClass
    {
        #region Common
        /// <summary>
        /// Returns true when some row other than pLeaveTypeID already uses the name pLeaveType, so
        /// a rename does not clash with the type's own current name. It returns false when setup
        /// fails, when a query throws, and when the database type has no branch, so false on its
        /// own does not mean the name is free.
        /// </summary>
        public static bool IsLeaveTypeExist(Int32 pLeaveTypeID, String pLeaveType, ObraTra.Account.AccessError pError)
        {
            Boolean hasData = false;

            try
            {
                //Get Database Setup
                ObraTra.Account.DATABASE_TYPE dbType = ObraTra.Account.DATABASE_TYPE.SQLSERVER;
                // Both locals are initialized only because C# requires ref arguments to be
                // definitely assigned. GetDatabaseSetup overwrites them with the REPORT database's
                // type and connection string.
                String dbConnStr = "";

                //Get Database Setup
                ObraTra.Account.ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.REPORT, 
                                                                     ref dbType,
                                                                     ref dbConnStr,
                                                                     pError);
                // pError is read here without a null check, so callers must pass a non-null
                // AccessError. The null checks in the catch blocks do not cover this line.
                if (pError.NoErrorStatus == false) return hasData;

                // Only SQLSERVER and ORACLE reach a query. SQLEXPRESS and any other value leave
                // hasData at false and record no error.
                switch (dbType)
                {
                    case ObraTra.Account.DATABASE_TYPE.SQLSERVER:
                        hasData = IsLeaveTypeExistSQL(dbConnStr, pLeaveTypeID, pLeaveType, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.ORACLE:
                        hasData = IsLeaveTypeExistOracle(dbConnStr, pLeaveTypeID, pLeaveType, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }

            }
            catch (Exception e)
            {
                // The exception is swallowed here. Callers learn of it only through pError, and
                // the method still returns hasData.
                if (pError != null)
                {
                    pError.SetErrorMessage("IsLeaveTypeExist exception: " + e.Message);
                }
            }
            return hasData;
        }

        /// <summary>
        /// Example: if the table holds ID 3 named "Sick", then pLeaveType "Sick" with pLeaveTypeID
        /// 3 excludes that row and returns false, while pLeaveTypeID 5 matches it and returns true.
        /// For a new type, any ID not present in the table makes the exclusion have no effect.
        /// </summary>
        private static bool IsLeaveTypeExistSQL(String pConnectionString, Int32 pLeaveTypeID, String pLeaveType, ObraTra.Account.AccessError pError)
        {
            Boolean hasData = false;

            // The connection is created outside the try so that the finally block can always reach
            // it. Close does not throw on a connection that never opened, which covers an Open
            // failure.
            SqlConnection rstConnection = new SqlConnection(pConnectionString);

            try
            {
                rstConnection.Open();
                //Get Leave record
                String strSQL = "Select * From timeatt_leaveType Where Leave_Type = @LeaveType And Leave_TypeID != @LeaveTypeID";

                SqlCommand rstCommand = new SqlCommand(strSQL, rstConnection);

                SqlParameter pmLeaveType = new SqlParameter("@LeaveType", SqlDbType.NVarChar, 50);
                pmLeaveType.Value = pLeaveType;
                rstCommand.Parameters.Add(pmLeaveType);

                SqlParameter pmLeaveTypeID = new SqlParameter("@LeaveTypeID", SqlDbType.Int);
                pmLeaveTypeID.Value = pLeaveTypeID;
                rstCommand.Parameters.Add(pmLeaveTypeID);

                DataSet ds = new DataSet();
                SqlDataAdapter sda = new SqlDataAdapter(rstCommand);
                sda.Fill(ds);

                // Only the row count is used, and the selected columns are discarded. Fill adds
                // Tables[0] even for a query that returns zero rows, so the index exists whenever
                // Fill completed.
                if (ds.Tables[0].Rows.Count > 0) hasData = true;
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("IsLeaveTypeExistSQL exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }

            return (hasData);
        }

        /// <summary>
        /// ODP.NET binds by position unless BindByName is set, which this command does not do. The
        /// parameters are therefore added in the same order as the placeholders in the text:
        /// LeaveType, then LeaveTypeID. Swapping the two Add calls would put the name into the ID
        /// comparison.
        /// </summary>
        private static bool IsLeaveTypeExistOracle(String pConnectionString, Int32 pLeaveTypeID, String pLeaveType, ObraTra.Account.AccessError pError)
        {
            Boolean hasData = false;

            OracleConnection rstConnection = new OracleConnection(pConnectionString);

            try
            {
                rstConnection.Open();

                //Get Leave record
                String strSQL = "Select * From timeatt_leaveType Where Leave_Type = :LeaveType And Leave_TypeID != :LeaveTypeID";

                OracleCommand rstCommand = new OracleCommand(strSQL, rstConnection);

                // Oracle parameter names are given without the colon that marks the placeholder in
                // the SQL text.
                OracleParameter pmLeaveType = new OracleParameter("LeaveType", OracleDbType.NVarchar2, 50);
                pmLeaveType.Value = pLeaveType;
                rstCommand.Parameters.Add(pmLeaveType);

                OracleParameter pmLeaveTypeID = new OracleParameter("LeaveTypeID", OracleDbType.Int32);
                pmLeaveTypeID.Value = pLeaveTypeID;
                rstCommand.Parameters.Add(pmLeaveTypeID);

                DataSet ds = new DataSet();
                OracleDataAdapter sda = new OracleDataAdapter(rstCommand);
                sda.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0) hasData = true;
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("IsLeaveTypeExistOracle exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }

            return (hasData);
        }

        /// <summary>
        /// Returns every leave type row, ordered by ascending Leave_TypeID. If setup fails, a query
        /// throws or the type has no branch, the result is a DataSet with no tables. In that case
        /// reading Tables[0] throws, so check pError first.
        /// </summary>
        public static DataSet GetAllLeaveType(ObraTra.Account.AccessError pError)
        {
            DataSet ds = new DataSet();

            try
            {
                //Get Database Setup
                ObraTra.Account.DATABASE_TYPE dbType = ObraTra.Account.DATABASE_TYPE.SQLSERVER;
                String dbConnStr = "";

                //Get Database Setup
                ObraTra.Account.ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.REPORT,
                                                                     ref dbType,
                                                                     ref dbConnStr,
                                                                     pError);
                // The DataSet returned here is the empty one created above, not null.
                if (pError.NoErrorStatus == false) return ds;

                switch (dbType)
                {
                    case ObraTra.Account.DATABASE_TYPE.SQLSERVER:
                        ds = GetAllLeaveTypeSQL(dbConnStr, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.ORACLE:
                        ds = GetAllLeaveTypeOracle(dbConnStr, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }

            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAllLeaveType exception: " + e.Message);
                }
            }

            return (ds);
        }

        /// <summary>
        /// The square brackets are SQL Server identifier quoting and do not change which table is
        /// read. The Oracle twin uses the plain name.
        /// </summary>
        private static DataSet GetAllLeaveTypeSQL(String pConnectionString, ObraTra.Account.AccessError pError)
        {
            DataSet ds = new DataSet();

            SqlConnection rstConnection = new SqlConnection(pConnectionString);

            try
            {
                rstConnection.Open();
                //Get Leave record
                String strSQL = "SELECT * FROM [timeatt_leaveType] Order By Leave_TypeID asc";

                SqlCommand rstCommand = new SqlCommand(strSQL, rstConnection);

                SqlDataAdapter sda = new SqlDataAdapter(rstCommand);
                sda.Fill(ds);
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAllLeaveTypeSQL exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
            return (ds);
        }

        /// <summary>
        /// Same as the SQL Server version. If Fill fails partway, ds is returned as filled so far,
        /// and the failure is shown only in pError.
        /// </summary>
        private static DataSet GetAllLeaveTypeOracle(String pConnectionString, ObraTra.Account.AccessError pError)
        {
            DataSet ds = new DataSet();

            OracleConnection rstConnection = new OracleConnection(pConnectionString);

            try
            {
                rstConnection.Open();
                //Get Leave record
                String strSQL = "SELECT * FROM timeatt_leaveType Order By Leave_TypeID asc";

                OracleCommand rstCommand = new OracleCommand(strSQL, rstConnection);

                OracleDataAdapter sda = new OracleDataAdapter(rstCommand);
                sda.Fill(ds);
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAllLeaveTypeOracle exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
            return (ds);
        }

        #endregion

        #region Employee Leave
        /// <summary>
        /// Returns one row per timeatt_empLeave record, combined with the user's names, employee
        /// entitlement and balance, group, employee type and leave type name. Ordering is by user
        /// ID. Like GetAllLeaveType, it returns a DataSet with no tables on any failure.
        /// </summary>
        public static DataSet GetAllEmployeeLeave(ObraTra.Account.AccessError pError)
        {
            DataSet ds = new DataSet();

            try
            {
                //Get Database Setup
                ObraTra.Account.DATABASE_TYPE dbType = ObraTra.Account.DATABASE_TYPE.SQLSERVER;
                String dbConnStr = "";

                //Get Database Setup
                ObraTra.Account.ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.REPORT,
                                                                     ref dbType,
                                                                     ref dbConnStr,
                                                                     pError);
                if (pError.NoErrorStatus == false) return ds;

                switch (dbType)
                {
                    case ObraTra.Account.DATABASE_TYPE.SQLSERVER:
                        ds = GetAllEmployeeLeaveSQL(dbConnStr, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.ORACLE:
                        ds = GetAllEmployeeLeaveOracle(dbConnStr, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }

            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAllEmployeeLeave exception: " + e.Message);
                }
            }

            return (ds);
        }

        private static DataSet GetAllEmployeeLeaveSQL(String pConnectionString, ObraTra.Account.AccessError pError)
        {
            DataSet ds = new DataSet();

            SqlConnection rstConnection = new SqlConnection(pConnectionString);

            try
            {
                rstConnection.Open();
                //Get Leave record
                String strSQL =
              "Select empl.*," +
              " usr.User_ID" +
              " ,usr.User_FirstName" +
              " ,usr.User_OtherName" +
              " ,usr.User_LastName" +
              " ,timeatt_useremp.Emp_Leave_entitle" +
              " ,timeatt_useremp.Emp_Leave_bal" +
              " ,timeatt_useremp.EmpGroup_ID" +
              " ,taeg.Emp_Group" +
              " ,timeatt_useremp.Emp_Type" +
              " ,timeatt_useremp.EmpNo" +
              " ,emtp.Emptypename EmpTp_Nm" +
              " ,timeatt_leaveType.Description" +
              " ,timeatt_leaveType.Leave_Type as LeaveTypeName" +
              " FROM dbo.timeatt_empLeave empl" +
              " left join dbo.timeatt_leaveType on timeatt_leaveType.Leave_TypeID = empl.Leave_Type" +
              " left join dbo.access_user usr on usr.User_ID = empl.User_ID" +
              " left join timeatt_useremp on timeatt_useremp.User_ID = empl.User_ID" +
              " left join dbo.timeatt_empgroup taeg on taeg.EmpGroup_ID = timeatt_useremp.EmpGroup_ID" +
              " left join dbo.timeatt_emptype emtp on emtp.Emptypeid = timeatt_useremp.Emp_Type" +
              " Order By usr.User_ID asc";

                // Left joins keep every leave row, even one whose user, employee, group or type
                // record is missing; the joined columns are then null. empl.* already contains
                // User_ID, so User_ID appears twice in the result and Fill names the second copy
                // User_ID1. The leave type's name is aliased LeaveTypeName because empl.* already
                // holds a Leave_Type column with the type ID. SQL Server sorts null usr.User_ID
                // first in ascending order.
                SqlCommand rstCommand = new SqlCommand(strSQL, rstConnection);

                SqlDataAdapter sda = new SqlDataAdapter(rstCommand);
                sda.Fill(ds);
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAllEmployeeLeaveSQL exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
            return (ds);
        }

        /// <summary>
        /// Uses the same query text as the SQL Server version, so changes must be kept in step.
        /// Oracle sorts null usr.User_ID last in ascending order, so rows without a user fall at
        /// the end here.
        /// </summary>
        private static DataSet GetAllEmployeeLeaveOracle(String pConnectionString, ObraTra.Account.AccessError pError)
        {
            DataSet ds = new DataSet();

            OracleConnection rstConnection = new OracleConnection(pConnectionString);

            try
            {
                rstConnection.Open();

                String strSQL =
"Select empl.*," +
" usr.User_ID" +
" ,usr.User_FirstName" +
" ,usr.User_OtherName" +
" ,usr.User_LastName" +
" ,timeatt_useremp.Emp_Leave_entitle" +
" ,timeatt_useremp.Emp_Leave_bal" +
" ,timeatt_useremp.EmpGroup_ID" +
" ,taeg.Emp_Group" +
" ,timeatt_useremp.Emp_Type" +
" ,timeatt_useremp.EmpNo" +
" ,emtp.Emptypename EmpTp_Nm" +
" ,timeatt_leaveType.Description" +
" ,timeatt_leaveType.Leave_Type as LeaveTypeName" +
" FROM dbo.timeatt_empLeave empl" +
" left join dbo.timeatt_leaveType on timeatt_leaveType.Leave_TypeID = empl.Leave_Type" +
" left join dbo.access_user usr on usr.User_ID = empl.User_ID" +
" left join timeatt_useremp on timeatt_useremp.User_ID = empl.User_ID" +
" left join dbo.timeatt_empgroup taeg on taeg.EmpGroup_ID = timeatt_useremp.EmpGroup_ID" +
" left join dbo.timeatt_emptype emtp on emtp.Emptypeid = timeatt_useremp.Emp_Type" +
" Order By usr.User_ID asc";

                OracleCommand rstCommand = new OracleCommand(strSQL, rstConnection);

                OracleDataAdapter sda = new OracleDataAdapter(rstCommand);
                sda.Fill(ds);
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAllEmployeeLeaveOracle exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
            return (ds);
        }

        /// <summary>
        /// Inserts one leave row for one user and one date, with no check for an existing row on
        /// that date. IsEmployeeLeaveDuplicate is the separate check for that. On success nothing
        /// is returned; failures appear only in pError.
        /// </summary>
        public static void AddEmployeeLeave(String pUserID, DateTime pLeaveDate, Int32 pLeaveType, ObraTra.Account.AccessError pError)
        {
            try
            {
                //Get Database Setup
                ObraTra.Account.DATABASE_TYPE dbType = ObraTra.Account.DATABASE_TYPE.SQLSERVER;
                String dbConnStr = "";

                //Get Database Setup
                ObraTra.Account.ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.REPORT,
                                                                     ref dbType,
                                                                     ref dbConnStr,
                                                                     pError);
                if (pError.NoErrorStatus == false) return;

                switch (dbType)
                {
                    case ObraTra.Account.DATABASE_TYPE.SQLSERVER:
                        AddEmployeeLeaveSQL(dbConnStr, pUserID, pLeaveDate, pLeaveType, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.ORACLE:
                        AddEmployeeLeaveOracle(dbConnStr, pUserID, pLeaveDate, pLeaveType, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }

            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("AddEmployeeLeave exception: " + e.Message);
                }
            }
        }

        private static void AddEmployeeLeaveSQL(String pConnectionString, String pUserID, DateTime pLeaveDate, Int32 pLeaveType, ObraTra.Account.AccessError pError)
        {
            SqlConnection rstConnection = new SqlConnection(pConnectionString);

            try
            {
                rstConnection.Open();

                // The column list names only User_ID, Leave_Date and Leave_Type. Any other column
                // of timeatt_empLeave gets whatever the database supplies when those three are
                // inserted.
                String strSQL = "Insert into timeatt_empLeave (User_ID, Leave_Date, Leave_Type)Values(@UserID, @LeaveDate, @LeaveType)";
                SqlCommand rstCommand = new SqlCommand(strSQL, rstConnection);

                SqlParameter pmUserID = new SqlParameter("@UserID", SqlDbType.NVarChar, 50);
                pmUserID.Value = pUserID;
                rstCommand.Parameters.Add(pmUserID);

                // The DateTime is sent through a date-typed parameter, so no text conversion
                // takes place.
                SqlParameter pmLeaveDate = new SqlParameter("@LeaveDate", SqlDbType.DateTime);
                pmLeaveDate.Value = pLeaveDate;
                rstCommand.Parameters.Add(pmLeaveDate);

                SqlParameter pmLeaveType = new SqlParameter("@LeaveType", SqlDbType.Int);
                pmLeaveType.Value = pLeaveType;
                rstCommand.Parameters.Add(pmLeaveType);

                rstCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("AddEmployeeLeaveSQL exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
        }

        /// <summary>
        /// With positional binding in effect, the Add calls below follow the placeholder order
        /// UserID, LeaveDate, LeaveType. Any reordering must be made in both places.
        /// </summary>
        private static void AddEmployeeLeaveOracle(String pConnectionString, String pUserID, DateTime pLeaveDate, Int32 pLeaveType, ObraTra.Account.AccessError pError)
        {
            OracleConnection rstConnection = new OracleConnection(pConnectionString);

            try
            {
                rstConnection.Open();

                String strSQL = "Insert into timeatt_empLeave (User_ID, Leave_Date, Leave_Type)Values(:UserID, :LeaveDate, :LeaveType)";
                OracleCommand rstCommand = new OracleCommand(strSQL, rstConnection);

                OracleParameter pmUserID = new OracleParameter("UserID", OracleDbType.NVarchar2, 50);
                pmUserID.Value = pUserID;
                rstCommand.Parameters.Add(pmUserID);

                // As in the SQL Server version, the date goes through a date-typed parameter and
                // is not converted to text.
                OracleParameter pmLeaveDate = new OracleParameter("LeaveDate", OracleDbType.TimeStamp);
                pmLeaveDate.Value = pLeaveDate;
                rstCommand.Parameters.Add(pmLeaveDate);

                OracleParameter pmLeaveType = new OracleParameter("LeaveType", OracleDbType.Int32);
                pmLeaveType.Value = pLeaveType;
                rstCommand.Parameters.Add(pmLeaveType);

                rstCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("AddEmployeeLeaveOracle exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
        }

        /// <summary>
        /// Sets Status on the absent/present report row that matches the user and date. If no row
        /// matches, nothing changes and no error is recorded, because the count of affected rows is
        /// not checked.
        /// </summary>
        public static void UpdateAbsentReportForLeave(String pUserID, DateTime pLeaveDate, String pStatus, ObraTra.Account.AccessError pError)
        {
            try
            {
                //Get Database Setup
                ObraTra.Account.DATABASE_TYPE dbType = ObraTra.Account.DATABASE_TYPE.SQLSERVER;
                String dbConnStr = "";

                //Get Database Setup
                ObraTra.Account.ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.REPORT,
                                                                     ref dbType,
                                                                     ref dbConnStr,
                                                                     pError);
                if (pError.NoErrorStatus == false) return;

                switch (dbType)
                {
                    case ObraTra.Account.DATABASE_TYPE.SQLSERVER:
                        UpdateAbsentReportForLeaveSQL(dbConnStr, pUserID, pLeaveDate, pStatus, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.ORACLE:
                        UpdateAbsentReportForLeaveOracle(dbConnStr, pUserID, pLeaveDate, pStatus, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }

            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateAbsentReportForLeave exception: " + e.Message);
                }
            }
        }

        private static void UpdateAbsentReportForLeaveSQL(String pConnectionString, String pUserID, DateTime pLeaveDate, String pStatus, ObraTra.Account.AccessError pError)
        {
            SqlConnection rstConnection = new SqlConnection(pConnectionString);

            try
            {
                rstConnection.Open();

                // ReportDate is compared for exact equality with the full DateTime, time part
                // included. A pLeaveDate carrying a time of day matches only a row stored with
                // that same time. SqlClient binds by name, so the parameters may be added in any
                // order.
                String strSQL = "Update timeatt_report_AbsentPresent Set Status = @Status Where ReportDate = @LeaveDate and UserID = @UserID";
                SqlCommand rstCommand = new SqlCommand(strSQL, rstConnection);

                SqlParameter pmUserID = new SqlParameter("@UserID", SqlDbType.NVarChar, 50);
                pmUserID.Value = pUserID;
                rstCommand.Parameters.Add(pmUserID);

                // SqlDbType.DateTime covers only the SQL Server datetime range. A value below it,
                // such as DateTime.MinValue, makes ExecuteNonQuery throw, and the error goes to
                // pError.
                SqlParameter pmLeaveDate = new SqlParameter("@LeaveDate", SqlDbType.DateTime);
                pmLeaveDate.Value = pLeaveDate;
                rstCommand.Parameters.Add(pmLeaveDate);

                SqlParameter pmStatus = new SqlParameter("@Status", SqlDbType.NVarChar, 50);
                pmStatus.Value = pStatus;
                rstCommand.Parameters.Add(pmStatus);

                rstCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateAbsentReportForLeaveSQL exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
        }

        private static void UpdateAbsentReportForLeaveOracle(String pConnectionString, String pUserID, DateTime pLeaveDate, String pStatus, ObraTra.Account.AccessError pError)
        {
            OracleConnection rstConnection = new OracleConnection(pConnectionString);

            try
            {
                rstConnection.Open();

                String strSQL = "Update timeatt_report_AbsentPresent Set Status = :Status Where ReportDate = :LeaveDate and UserID = :UserID";
                OracleCommand rstCommand = new OracleCommand(strSQL, rstConnection);
                // BindByName is needed here because the parameters are added as UserID, LeaveDate,
                // Status, the reverse of the placeholder order in the text. Positional binding
                // would put the user ID into Status.
                rstCommand.BindByName = true;

                OracleParameter pmUserID = new OracleParameter("UserID", OracleDbType.NVarchar2, 50);
                pmUserID.Value = pUserID;
                rstCommand.Parameters.Add(pmUserID);

                OracleParameter pmLeaveDate = new OracleParameter("LeaveDate", OracleDbType.TimeStamp);
                pmLeaveDate.Value = pLeaveDate;
                rstCommand.Parameters.Add(pmLeaveDate);

                OracleParameter pmStatus = new OracleParameter("Status", OracleDbType.NVarchar2, 50);
                pmStatus.Value = pStatus;
                rstCommand.Parameters.Add(pmStatus);

                rstCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateAbsentReportForLeaveOracle exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
        }

        /// <summary>
        /// Returns true when the user already has leave rows with Leave_Date inside the range, both
        /// ends included, and sets pDuplicateCount to the number of those rows. pDuplicateCount is
        /// left unchanged on setup failure, on an exception, and for database types without a
        /// branch, so callers should set it before calling.
        /// </summary>
        public static Boolean IsEmployeeLeaveDuplicate(String pUserID, DateTime pFromDate, DateTime pToDate, ref Int32 pDuplicateCount, ObraTra.Account.AccessError pError)
        {
            Boolean hasData = false;

            try
            {
                //Get Database Setup
                ObraTra.Account.DATABASE_TYPE dbType = ObraTra.Account.DATABASE_TYPE.SQLSERVER;
                String dbConnStr = "";

                //Get Database Setup
                ObraTra.Account.ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.REPORT,
                                                                     ref dbType,
                                                                     ref dbConnStr,
                                                                     pError);
                // Returns false rather than hasData so that a setup failure cannot report a
                // duplicate. pDuplicateCount is not touched on this path.
                if (pError.NoErrorStatus == false) return (false);

                switch (dbType)
                {
                    case ObraTra.Account.DATABASE_TYPE.SQLSERVER:
                        hasData = IsEmployeeLeaveDuplicateSQL(dbConnStr, pUserID, pFromDate, pToDate, ref pDuplicateCount, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.ORACLE:
                        hasData = IsEmployeeLeaveDuplicateOracle(dbConnStr, pUserID, pFromDate, pToDate, ref pDuplicateCount, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }

            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("IsEmployeeLeaveDuplicate exception: " + e.Message);
                }
            }
            return (hasData);
        }


        private static Boolean IsEmployeeLeaveDuplicateSQL(String pConnectionString, String pUserID, DateTime pFromDate, DateTime pToDate, ref Int32 pDuplicateCount, ObraTra.Account.AccessError pError)
        {
            Boolean hasData = false;

            SqlConnection rstConnection = new SqlConnection(pConnectionString);

            try
            {
                rstConnection.Open();
                //Get Leave record
                String strSQL = "SELECT * FROM [timeatt_empLeave] Where User_ID = @UserID And Leave_Date >= @FromLeaveDate And Leave_Date <= @ToLeaveDate";

                SqlCommand rstCommand = new SqlCommand(strSQL, rstConnection);

                SqlParameter pmUserID = new SqlParameter("@UserID", SqlDbType.NVarChar, 50);
                pmUserID.Value = pUserID;
                rstCommand.Parameters.Add(pmUserID);

                SqlParameter pmFromLeaveDate = new SqlParameter("@FromLeaveDate", SqlDbType.DateTime);
                pmFromLeaveDate.Value = pFromDate;
                rstCommand.Parameters.Add(pmFromLeaveDate);

                SqlParameter pmToLeaveDate = new SqlParameter("@ToLeaveDate", SqlDbType.DateTime);
                pmToLeaveDate.Value = pToDate;
                rstCommand.Parameters.Add(pmToLeaveDate);

                DataSet ds = new DataSet();
                SqlDataAdapter sda = new SqlDataAdapter(rstCommand);
                sda.Fill(ds);

                // Example: if the user has rows on days 1, 2 and 5 of a month and the range is day
                // 1 to day 3 at midnight, two rows match. hasData becomes true and pDuplicateCount
                // becomes 2. With no match the count is set to 0 explicitly.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    hasData = true;
                    pDuplicateCount = ds.Tables[0].Rows.Count;
                }
                else
                {
                    pDuplicateCount = 0;
                }
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("IsEmployeeLeaveDuplicateSQL exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }

            return (hasData);
        }

        /// <summary>
        /// Same check as the SQL Server version. The Add calls follow the placeholder order UserID,
        /// FromLeaveDate, ToLeaveDate because this command binds by position.
        /// </summary>
        private static Boolean IsEmployeeLeaveDuplicateOracle(String pConnectionString, String pUserID, DateTime pFromDate, DateTime pToDate, ref Int32 pDuplicateCount, ObraTra.Account.AccessError pError)
        {
            Boolean hasData = false;

            OracleConnection rstConnection = new OracleConnection(pConnectionString);

            try
            {
                rstConnection.Open();
                //Get Leave record
                String strSQL = "SELECT * FROM timeatt_empLeave Where User_ID = :UserID And Leave_Date >= :FromLeaveDate And Leave_Date <= :ToLeaveDate";

                OracleCommand rstCommand = new OracleCommand(strSQL, rstConnection);

                OracleParameter pmUserID = new OracleParameter("UserID", OracleDbType.NVarchar2, 50);
                pmUserID.Value = pUserID;
                rstCommand.Parameters.Add(pmUserID);

                OracleParameter pmFromLeaveDate = new OracleParameter("FromLeaveDate", OracleDbType.TimeStamp);
                pmFromLeaveDate.Value = pFromDate;
                rstCommand.Parameters.Add(pmFromLeaveDate);

                OracleParameter pmToLeaveDate = new OracleParameter("ToLeaveDate", OracleDbType.TimeStamp);
                pmToLeaveDate.Value = pToDate;
                rstCommand.Parameters.Add(pmToLeaveDate);

                DataSet ds = new DataSet();
                OracleDataAdapter sda = new OracleDataAdapter(rstCommand);
                sda.Fill(ds);

                // The counting is the same as in the SQL Server twin. Rows are fetched in full
                // only so they can be counted.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    hasData = true;
                    pDuplicateCount = ds.Tables[0].Rows.Count;
                }
                else
                {
                    pDuplicateCount = 0;
                }
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("IsEmployeeLeaveDuplicateOracle exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }

            return (hasData);
        }

        /// <summary>
        /// Deletes all of the user's leave rows with Leave_Date from pFromDate to pToDate, both
        /// ends included. The number of rows removed is not returned, and a range that matches
        /// nothing is not an error.
        /// </summary>
        public static void DeleteEmployeeLeaveByDateRange(String pUserID, DateTime pFromDate, DateTime pToDate, ObraTra.Account.AccessError pError)
        {
            try
            {
                //Get Database Setup
                ObraTra.Account.DATABASE_TYPE dbType = ObraTra.Account.DATABASE_TYPE.SQLSERVER;
                String dbConnStr = "";

                //Get Database Setup
                ObraTra.Account.ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.REPORT,
                                                                     ref dbType,
                                                                     ref dbConnStr,
                                                                     pError);
                if (pError.NoErrorStatus == false) return;

                switch (dbType)
                {
                    case ObraTra.Account.DATABASE_TYPE.SQLSERVER:
                        DeleteEmployeeLeaveByDateRangeSQL(dbConnStr, pUserID, pFromDate, pToDate, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.ORACLE:
                        DeleteEmployeeLeaveByDateRangeOracle(dbConnStr, pUserID, pFromDate, pToDate, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }

            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteEmployeeLeaveByDateRange exception: " + e.Message);
                }
            }
        }

        private static void DeleteEmployeeLeaveByDateRangeSQL(String pConnectionString, String pUserID, DateTime pFromDate, DateTime pToDate, ObraTra.Account.AccessError pError)
        {
            SqlConnection rstConnection = new SqlConnection(pConnectionString);

            try
            {
                rstConnection.Open();

                // DELETE without FROM is accepted by both SQL Server and Oracle. The range uses >=
                // and <=, matching IsEmployeeLeaveDuplicate, so the rows that check counts are the
                // ones this statement removes.
                String strSQL = "Delete timeatt_empLeave Where User_ID = @UserID And Leave_Date >= @FromLeaveDate And Leave_Date <= @ToLeaveDate";
                SqlCommand rstCommand = new SqlCommand(strSQL, rstConnection);

                SqlParameter pmUserID = new SqlParameter("@UserID", SqlDbType.NVarChar, 50);
                pmUserID.Value = pUserID;
                rstCommand.Parameters.Add(pmUserID);

                SqlParameter pmFromLeaveDate = new SqlParameter("@FromLeaveDate", SqlDbType.DateTime);
                pmFromLeaveDate.Value = pFromDate;
                rstCommand.Parameters.Add(pmFromLeaveDate);

                SqlParameter pmToLeaveDate = new SqlParameter("@ToLeaveDate", SqlDbType.DateTime);
                pmToLeaveDate.Value = pToDate;
                rstCommand.Parameters.Add(pmToLeaveDate);

                rstCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteEmployeeLeaveByDateRangeSQL exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
        }

        private static void DeleteEmployeeLeaveByDateRangeOracle(String pConnectionString, String pUserID, DateTime pFromDate, DateTime pToDate, ObraTra.Account.AccessError pError)
        {
            OracleConnection rstConnection = new OracleConnection(pConnectionString);

            try
            {
                rstConnection.Open();

                // The placeholders are bound by position, so the Add calls keep the order UserID,
                // FromLeaveDate, ToLeaveDate.
                String strSQL = "Delete timeatt_empLeave Where User_ID = :UserID And Leave_Date >= :FromLeaveDate And Leave_Date <= :ToLeaveDate";
                OracleCommand rstCommand = new OracleCommand(strSQL, rstConnection);

                OracleParameter pmUserID = new OracleParameter("UserID", OracleDbType.NVarchar2, 50);
                pmUserID.Value = pUserID;
                rstCommand.Parameters.Add(pmUserID);

                OracleParameter pmFromLeaveDate = new OracleParameter("FromLeaveDate", OracleDbType.TimeStamp);
                pmFromLeaveDate.Value = pFromDate;
                rstCommand.Parameters.Add(pmFromLeaveDate);

                OracleParameter pmToLeaveDate = new OracleParameter("ToLeaveDate", OracleDbType.TimeStamp);
                pmToLeaveDate.Value = pToDate;
                rstCommand.Parameters.Add(pmToLeaveDate);

                rstCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteEmployeeLeaveByDateRangeOracle exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
        }

        /// <summary>
        /// Searches leave rows with four optional filters; a null argument means no filter on that
        /// field. Example: pUserID null, pLeaveType 2, pMonth 3 and pYear null returns type-2 leave
        /// taken in March of any year, for all users. If every argument is null, every leave row is
        /// returned.
        /// </summary>
        public static DataSet GetEmployeeLeaveBySearchOption(String pUserID, Nullable<Int32> pLeaveType, Nullable<Int32> pMonth, Nullable<Int32> pYear, ObraTra.Account.AccessError pError)
        {
            DataSet ds = new DataSet();

            try
            {
                //Get Database Setup
                ObraTra.Account.DATABASE_TYPE dbType = ObraTra.Account.DATABASE_TYPE.SQLSERVER;
                String dbConnStr = "";

                //Get Database Setup
                ObraTra.Account.ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.REPORT,
                                                                     ref dbType,
                                                                     ref dbConnStr,
                                                                     pError);
                if (pError.NoErrorStatus == false) return ds;

                switch (dbType)
                {
                    case ObraTra.Account.DATABASE_TYPE.SQLSERVER:
                        ds = GetEmployeeLeaveBySearchOptionSQL(dbConnStr, pUserID, pLeaveType, pMonth, pYear, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.ORACLE:
                        ds = GetEmployeeLeaveBySearchOptionOracle(dbConnStr, pUserID, pLeaveType, pMonth, pYear, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }

            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetEmployeeLeaveBySearchOptions exception: " + e.Message);
                }
            }

            return (ds);
        }

        /// <summary>
        /// Builds the same joined rows as GetAllEmployeeLeaveSQL, without the Description column,
        /// and orders them by user and then leave date.
        /// </summary>
        private static DataSet GetEmployeeLeaveBySearchOptionSQL(String pConnectionString, String pUserID, Nullable<Int32> pLeaveType, Nullable<Int32> pMonth, Nullable<Int32> pYear,
                                                                 ObraTra.Account.AccessError pError)
        {
            DataSet ds = new DataSet();

            SqlConnection rstConnection = new SqlConnection(pConnectionString);

            try
            {
                rstConnection.Open();
                //Get Leave record
                String strSQL =
"Select empl.*," +
" usr.User_ID" +
" ,usr.User_FirstName" +
" ,usr.User_OtherName" +
" ,usr.User_LastName" +
" ,timeatt_useremp.Emp_Leave_entitle" +
" ,timeatt_useremp.Emp_Leave_bal" +
" ,timeatt_useremp.EmpGroup_ID" +
" ,taeg.Emp_Group" +
" ,timeatt_useremp.Emp_Type" +
" ,timeatt_useremp.EmpNo" +
" ,emtp.Emptypename EmpTp_Nm" +
" ,timeatt_leaveType.Leave_Type as LeaveTypeName" +
" FROM dbo.timeatt_empLeave empl" +
" left join dbo.timeatt_leaveType on timeatt_leaveType.Leave_TypeID = empl.Leave_Type" +
" left join dbo.access_user usr on usr.User_ID = empl.User_ID" +
" left join timeatt_useremp on timeatt_useremp.User_ID = empl.User_ID" +
" left join dbo.timeatt_empgroup taeg on taeg.EmpGroup_ID = timeatt_useremp.EmpGroup_ID" +
" left join dbo.timeatt_emptype emtp on emtp.Emptypeid = timeatt_useremp.Emp_Type" +
" Where ((usr.User_ID = @UserID) OR (@UserID IS NULL))" +
" And ((timeatt_leaveType.Leave_TypeID = @LeaveType) OR (@LeaveType IS NULL))" +
" And ((Month(Leave_Date) = @Month) OR (@Month IS NULL))" +
" And ((Year(Leave_Date) = @Year) OR (@Year IS NULL))" +
" Order By usr.User_ID asc, Leave_Date asc";


                // In each condition of the form (column = @p) OR (@p IS NULL), a NULL parameter
                // makes the condition true for every row. The user and type filters test the
                // joined columns usr.User_ID and timeatt_leaveType.Leave_TypeID. Once such a
                // filter is set, leave rows whose user or type has no match in the joined table
                // drop out. Month() and Year() take the calendar month and year from Leave_Date.
                SqlCommand rstCommand = new SqlCommand(strSQL, rstConnection);

                SqlParameter pmUserID = new SqlParameter("@UserID", SqlDbType.NVarChar, 50);
                // A parameter whose Value is C# null is not sent as SQL NULL, so DBNull.Value is
                // required for the IS NULL test to see a null.
                if (pUserID == null)
                    pmUserID.Value = DBNull.Value;
                else
                    pmUserID.Value = pUserID;
                rstCommand.Parameters.Add(pmUserID);

                SqlParameter pmLeaveType = new SqlParameter("@LeaveType", SqlDbType.Int);
                // When pLeaveType has a value, assigning the nullable boxes the underlying Int32,
                // so the parameter receives a plain integer.
                if (!pLeaveType.HasValue)
                    pmLeaveType.Value = DBNull.Value;
                else
                    pmLeaveType.Value = pLeaveType;
                rstCommand.Parameters.Add(pmLeaveType);

                SqlParameter pmMonth = new SqlParameter("@Month", SqlDbType.Int);
                if (!pMonth.HasValue)
                    pmMonth.Value = DBNull.Value;
                else
                    pmMonth.Value = pMonth;
                rstCommand.Parameters.Add(pmMonth);

                SqlParameter pmYear = new SqlParameter("@Year", SqlDbType.Int);
                if (!pYear.HasValue)
                    pmYear.Value = DBNull.Value;
                else
                    pmYear.Value = pYear;
                rstCommand.Parameters.Add(pmYear);

                SqlDataAdapter sda = new SqlDataAdapter(rstCommand);
                sda.Fill(ds);
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetEmployeeLeaveBySearchOptionSQL exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
            return (ds);
        }

        private static DataSet GetEmployeeLeaveBySearchOptionOracle(String pConnectionString, String pUserID, Nullable<Int32> pLeaveType, Nullable<Int32> pMonth, Nullable<Int32> pYear,
                                                                                  ObraTra.Account.AccessError pError)
        {
            DataSet ds = new DataSet();

            OracleConnection rstConnection = new OracleConnection(pConnectionString);

            try
            {
                rstConnection.Open();

// TO_CHAR with 'MM' yields two-digit text. Oracle converts text to a number when comparing it with
// a number, so a March date gives '03', which matches a :Month of 3. 'YYYY' works the same way for
// :Year. The rest of the text must stay in step with the SQL Server copy.
String strSQL =
"Select empl.*," +
" usr.User_ID" +
" ,usr.User_FirstName" +
" ,usr.User_OtherName" +
" ,usr.User_LastName" +
" ,timeatt_useremp.Emp_Leave_entitle" +
" ,timeatt_useremp.Emp_Leave_bal" +
" ,timeatt_useremp.EmpGroup_ID" +
" ,taeg.Emp_Group" +
" ,timeatt_useremp.Emp_Type" +
" ,timeatt_useremp.EmpNo" +
" ,emtp.Emptypename EmpTp_Nm" +
" ,timeatt_leaveType.Leave_Type as LeaveTypeName" +
" FROM dbo.timeatt_empLeave empl" +
" left join dbo.timeatt_leaveType on timeatt_leaveType.Leave_TypeID = empl.Leave_Type" +
" left join dbo.access_user usr on usr.User_ID = empl.User_ID" +
" left join timeatt_useremp on timeatt_useremp.User_ID = empl.User_ID" +
" left join dbo.timeatt_empgroup taeg on taeg.EmpGroup_ID = timeatt_useremp.EmpGroup_ID" +
" left join dbo.timeatt_emptype emtp on emtp.Emptypeid = timeatt_useremp.Emp_Type" +
" Where ((usr.User_ID = :UserID) OR (:UserID IS NULL))" +
" And ((timeatt_leaveType.Leave_TypeID = :LeaveType) OR (:LeaveType IS NULL))" +
" And ((TO_CHAR(Leave_Date,'MM') = :Month) OR (:Month IS NULL))" +
" And ((TO_CHAR(Leave_Date,'YYYY') = :Year) OR (:Year IS NULL))" +
" Order By usr.User_ID asc, Leave_Date asc";


                OracleCommand rstCommand = new OracleCommand(strSQL, rstConnection);
                // Each placeholder appears twice in the WHERE clause. Binding by name lets the
                // four parameters below fill all eight places; positional binding would need eight
                // parameters in text order.
                rstCommand.BindByName = true;

                OracleParameter pmUserID = new OracleParameter("UserID", OracleDbType.NVarchar2, 50);
                if (pUserID == null)
                    pmUserID.Value = DBNull.Value;
                else
                    pmUserID.Value = pUserID;
                rstCommand.Parameters.Add(pmUserID);

                OracleParameter pmLeaveType = new OracleParameter("LeaveType", OracleDbType.Int32);
                if (!pLeaveType.HasValue)
                    pmLeaveType.Value = DBNull.Value;
                else
                    pmLeaveType.Value = pLeaveType;
                rstCommand.Parameters.Add(pmLeaveType);

                OracleParameter pmMonth = new OracleParameter("Month", OracleDbType.Int32);
                if (!pMonth.HasValue)
                    pmMonth.Value = DBNull.Value;
                else
                    pmMonth.Value = pMonth;
                rstCommand.Parameters.Add(pmMonth);

                OracleParameter pmYear = new OracleParameter("Year", OracleDbType.Int32);
                if (!pYear.HasValue)
                    pmYear.Value = DBNull.Value;
                else
                    pmYear.Value = pYear;
                rstCommand.Parameters.Add(pmYear);

                OracleDataAdapter sda = new OracleDataAdapter(rstCommand);
                sda.Fill(ds);
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetEmployeeLeaveBySearchOptionOracle exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
            return (ds);
        }

        /// <summary>
        /// Deletes every leave row whose SID is in pSIDList, in one statement. Each item is sent as
        /// its ToString() text. An empty list yields "in ()", which is not valid SQL; the execute
        /// then throws and the error is recorded in pError.
        /// </summary>
        public static void DeleteEmployeeLeaveBySIDBatch(ArrayList pSIDList, ObraTra.Account.AccessError pError)
        {
            try
            {
                //Get Database Setup
                ObraTra.Account.DATABASE_TYPE dbType = ObraTra.Account.DATABASE_TYPE.SQLSERVER;
                String dbConnStr = "";

                //Get Database Setup
                ObraTra.Account.ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.REPORT,
                                                                     ref dbType,
                                                                     ref dbConnStr,
                                                                     pError);
                if (pError.NoErrorStatus == false) return;

                switch (dbType)
                {
                    case ObraTra.Account.DATABASE_TYPE.SQLSERVER:
                        DeleteEmployeeLeaveBySIDBatchSQL(dbConnStr, pSIDList, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.ORACLE:
                        DeleteEmployeeLeaveBySIDBatchOracle(dbConnStr, pSIDList, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }

            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteEmployeeLeaveBySIDBatch exception: " + e.Message);
                }
            }
        }

        private static void DeleteEmployeeLeaveBySIDBatchSQL(String pConnectionString, ArrayList pSIDList, ObraTra.Account.AccessError pError)
        {
            SqlConnection rstConnection = new SqlConnection(pConnectionString);

            try
            {
                rstConnection.Open();

                SqlCommand rstCommand = new SqlCommand();
                rstCommand.Connection = rstConnection;

                String stringSIDList = "";
                Boolean stringFirstItem = true;
                Int32 sidIndex = 0;
                // The loop gives each value its own placeholder, so the SQL text contains only the
                // generated names and never the values. Example: three items produce
                // "@SID0,@SID1,@SID2", and @SID0 holds the first item's text.
                foreach (Object infoData in pSIDList)
                {
                    String sidParamName = "@SID" + sidIndex.ToString();
                    // The first-item flag keeps a comma from starting the list. Every later name
                    // is added after a comma.
                    if (stringFirstItem)
                    {
                        stringSIDList = sidParamName;
                        stringFirstItem = false;
                    }
                    else
                    {
                        stringSIDList = stringSIDList + "," + sidParamName;
                    }
                    // AddWithValue infers the parameter type from the string, so each SID is sent
                    // as Unicode text. SQL Server accepts at most 2100 parameters in one request,
                    // so a longer list makes the execute throw.
                    rstCommand.Parameters.AddWithValue(sidParamName, infoData.ToString());
                    sidIndex++;
                }

                String strSQL = "Delete timeatt_empLeave  Where SID in (" + stringSIDList + ")";
                rstCommand.CommandText = strSQL;
                // The number of rows deleted is discarded. SIDs that match no row are not
                // reported.
                rstCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteEmployeeLeaveBySIDBatchSQL exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
        }

        /// <summary>
        /// Same batching as the SQL Server twin. The placeholder carries the colon, while the
        /// parameter name does not.
        /// </summary>
        private static void DeleteEmployeeLeaveBySIDBatchOracle(String pConnectionString, ArrayList pSIDList, ObraTra.Account.AccessError pError)
        {
            OracleConnection rstConnection = new OracleConnection(pConnectionString);

            try
            {
                rstConnection.Open();

                OracleCommand rstCommand = new OracleCommand();
                rstCommand.Connection = rstConnection;

                String stringSIDList = "";
                Boolean stringFirstItem = true;
                Int32 sidIndex = 0;
                foreach (Object infoData in pSIDList)
                {
                    String sidParamName = "SID" + sidIndex.ToString();
                    if (stringFirstItem)
                    {
                        stringSIDList = ":" + sidParamName;
                        stringFirstItem = false;
                    }
                    else
                    {
                        stringSIDList = stringSIDList + ",:" + sidParamName;
                    }
                    // This command binds by position, so values pair with placeholders by the
                    // order of Add calls, which the loop keeps equal to the text order. The
                    // two-argument constructor infers the parameter type from the string value.
                    rstCommand.Parameters.Add(new OracleParameter(sidParamName, infoData.ToString()));
                    sidIndex++;
                }

                String strSQL = "Delete timeatt_empLeave  Where SID in (" + stringSIDList + ")";
                rstCommand.CommandText = strSQL;
                rstCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteEmployeeLeaveBySIDBatchOracle exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
        }
        #endregion

        #region Leave Type
        /// <summary>
        /// Inserts a new leave type with the given name and description. Nothing here checks
        /// whether the name is taken; IsLeaveTypeExist is the separate check for that.
        /// </summary>
        public static void AddLeaveType(String pTypeName, String pDescription, ObraTra.Account.AccessError pError)
        {
            try
            {
                //Get Database Setup
                ObraTra.Account.DATABASE_TYPE dbType = ObraTra.Account.DATABASE_TYPE.SQLSERVER;
                String dbConnStr = "";

                //Get Database Setup
                ObraTra.Account.ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.REPORT,
                                                                     ref dbType,
                                                                     ref dbConnStr,
                                                                     pError);
                if (pError.NoErrorStatus == false) return;

                switch (dbType)
                {
                    case ObraTra.Account.DATABASE_TYPE.SQLSERVER:
                        AddLeaveTypeSQL(dbConnStr, pTypeName, pDescription, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.ORACLE:
                        AddLeaveTypeOracle(dbConnStr, pTypeName, pDescription, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }

            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("AddLeaveType exception: " + e.Message);
                }
            }
        }

        private static void AddLeaveTypeSQL(String pConnectionString, String pTypeName, String pDescription, ObraTra.Account.AccessError pError)
        {
            SqlConnection rstConnection = new SqlConnection(pConnectionString);

            try
            {
                rstConnection.Open();

                // Only Leave_Type and Description are supplied. Leave_TypeID is not set here, and
                // UpdateLeaveType and DeleteLeaveType later find the row by that column.
                String strSQL = "Insert into timeatt_leaveType (Leave_Type, Description)Values(@TypeName, @Description)";
                SqlCommand rstCommand = new SqlCommand(strSQL, rstConnection);

                SqlParameter pmTypeName = new SqlParameter("@TypeName", SqlDbType.NVarChar, 50);
                pmTypeName.Value = pTypeName;
                rstCommand.Parameters.Add(pmTypeName);

                SqlParameter pmDescription = new SqlParameter("@Description", SqlDbType.NVarChar, 50);
                pmDescription.Value = pDescription;
                rstCommand.Parameters.Add(pmDescription);

                rstCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("AddLeaveTypeSQL exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
        }

        private static void AddLeaveTypeOracle(String pConnectionString, String pTypeName, String pDescription, ObraTra.Account.AccessError pError)
        {
            OracleConnection rstConnection = new OracleConnection(pConnectionString);

            try
            {
                rstConnection.Open();

                // The placeholder order matches the order of the Add calls below, as positional
                // binding requires.
                String strSQL = "Insert into timeatt_leaveType (Leave_Type, Description)Values(:TypeName, :Description)";
                OracleCommand rstCommand = new OracleCommand(strSQL, rstConnection);

                OracleParameter pmTypeName = new OracleParameter("TypeName", OracleDbType.NVarchar2, 50);
                pmTypeName.Value = pTypeName;
                rstCommand.Parameters.Add(pmTypeName);

                OracleParameter pmDescription = new OracleParameter("Description", OracleDbType.NVarchar2, 50);
                pmDescription.Value = pDescription;
                rstCommand.Parameters.Add(pmDescription);

                rstCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("AddLeaveTypeOracle exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
        }

        /// <summary>
        /// Replaces both the name and the description of the leave type with ID pTypeID. If no row
        /// has that ID, nothing changes and no error is recorded.
        /// </summary>
        public static void UpdateLeaveType(Int32 pTypeID, String pTypeName, String pDescription, ObraTra.Account.AccessError pError)
        {
            try
            {
                //Get Database Setup
                ObraTra.Account.DATABASE_TYPE dbType = ObraTra.Account.DATABASE_TYPE.SQLSERVER;
                String dbConnStr = "";

                //Get Database Setup
                ObraTra.Account.ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.REPORT,
                                                                     ref dbType,
                                                                     ref dbConnStr,
                                                                     pError);
                if (pError.NoErrorStatus == false) return;

                switch (dbType)
                {
                    case ObraTra.Account.DATABASE_TYPE.SQLSERVER:
                        UpdateLeaveTypeSQL(dbConnStr, pTypeID, pTypeName, pDescription, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.ORACLE:
                        UpdateLeaveTypeOracle(dbConnStr, pTypeID, pTypeName, pDescription, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }

            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateLeaveType exception: " + e.Message);
                }
            }
        }

        private static void UpdateLeaveTypeSQL(String pConnectionString, Int32 pTypeID, String pTypeName, String pDescription, ObraTra.Account.AccessError pError)
        {
            SqlConnection rstConnection = new SqlConnection(pConnectionString);

            try
            {
                rstConnection.Open();

                // TypeID is added first although it appears last in the text. This works because
                // SqlClient binds parameters by name.
                String strSQL = "Update timeatt_leaveType Set Leave_Type = @TypeName, Description = @Description Where Leave_TypeID = @TypeID";
                SqlCommand rstCommand = new SqlCommand(strSQL, rstConnection);

                SqlParameter pmTypeID = new SqlParameter("@TypeID", SqlDbType.Int);
                pmTypeID.Value = pTypeID;
                rstCommand.Parameters.Add(pmTypeID);

                SqlParameter pmTypeName = new SqlParameter("@TypeName", SqlDbType.NVarChar, 50);
                pmTypeName.Value = pTypeName;
                rstCommand.Parameters.Add(pmTypeName);

                SqlParameter pmDescription = new SqlParameter("@Description", SqlDbType.NVarChar, 50);
                pmDescription.Value = pDescription;
                rstCommand.Parameters.Add(pmDescription);

                rstCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateLeaveTypeSQL exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
        }

        private static void UpdateLeaveTypeOracle(String pConnectionString, Int32 pTypeID, String pTypeName, String pDescription, ObraTra.Account.AccessError pError)
        {
            OracleConnection rstConnection = new OracleConnection(pConnectionString);

            try
            {
                rstConnection.Open();

                String strSQL = "Update timeatt_leaveType Set Leave_Type = :TypeName, Description = :Description Where Leave_TypeID = :TypeID";
                OracleCommand rstCommand = new OracleCommand(strSQL, rstConnection);
                // BindByName is needed because TypeID is added first but its placeholder comes
                // last in the text. Positional binding would put the ID into Leave_Type and shift
                // the other two values.
                rstCommand.BindByName = true;

                OracleParameter pmTypeID = new OracleParameter("TypeID", OracleDbType.Int32);
                pmTypeID.Value = pTypeID;
                rstCommand.Parameters.Add(pmTypeID);

                OracleParameter pmTypeName = new OracleParameter("TypeName", OracleDbType.NVarchar2, 50);
                pmTypeName.Value = pTypeName;
                rstCommand.Parameters.Add(pmTypeName);

                OracleParameter pmDescription = new OracleParameter("Description", OracleDbType.NVarchar2, 50);
                pmDescription.Value = pDescription;
                rstCommand.Parameters.Add(pmDescription);

                rstCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateLeaveTypeSQL exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
        }

        /// <summary>
        /// Removes the leave type with ID pTypeID. Leave rows that still refer to the ID are not
        /// checked here; if the delete succeeds, the leave queries in this class return such rows
        /// with a null LeaveTypeName through their left joins.
        /// </summary>
        public static void DeleteLeaveType(Int32 pTypeID, ObraTra.Account.AccessError pError)
        {
            try
            {
                //Get Database Setup
                ObraTra.Account.DATABASE_TYPE dbType = ObraTra.Account.DATABASE_TYPE.SQLSERVER;
                String dbConnStr = "";

                //Get Database Setup
                ObraTra.Account.ControlClass.GetDatabaseSetup(ObraTra.Account.APPLICATON_DATABASE.REPORT,
                                                                     ref dbType,
                                                                     ref dbConnStr,
                                                                     pError);
                if (pError.NoErrorStatus == false) return;

                switch (dbType)
                {
                    case ObraTra.Account.DATABASE_TYPE.SQLSERVER:
                        DeleteLeaveTypeSQL(dbConnStr, pTypeID, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.ORACLE:
                        DeleteLeaveTypeOracle(dbConnStr, pTypeID, pError);
                        break;
                    case ObraTra.Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }

            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteLeaveType exception: " + e.Message);
                }
            }
        }

        private static void DeleteLeaveTypeSQL(String pConnectionString, Int32 pTypeID, ObraTra.Account.AccessError pError)
        {
            SqlConnection rstConnection = new SqlConnection(pConnectionString);

            try
            {
                rstConnection.Open();

                // An ID that matches no row deletes nothing, and no error is recorded.
                String strSQL = "Delete timeatt_leaveType Where Leave_TypeID = @TypeID";
                SqlCommand rstCommand = new SqlCommand(strSQL, rstConnection);

                SqlParameter pmTypeID = new SqlParameter("@TypeID", SqlDbType.Int);
                pmTypeID.Value = pTypeID;
                rstCommand.Parameters.Add(pmTypeID);

                rstCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteLeaveTypeSQL exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
        }

        private static void DeleteLeaveTypeOracle(String pConnectionString, Int32 pTypeID, ObraTra.Account.AccessError pError)
        {
            OracleConnection rstConnection = new OracleConnection(pConnectionString);

            try
            {
                rstConnection.Open();

                // With a single placeholder, positional binding cannot mismatch, so BindByName is
                // not needed here.
                String strSQL = "Delete timeatt_leaveType Where Leave_TypeID = :TypeID";
                OracleCommand rstCommand = new OracleCommand(strSQL, rstConnection);

                OracleParameter pmTypeID = new OracleParameter("TypeID", OracleDbType.Int32);
                pmTypeID.Value = pTypeID;
                rstCommand.Parameters.Add(pmTypeID);

                rstCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteLeaveTypeOracle exception: " + e.Message);
                }
            }
            finally
            {
                rstConnection.Close();
            }
        }
        #endregion
    }
}
