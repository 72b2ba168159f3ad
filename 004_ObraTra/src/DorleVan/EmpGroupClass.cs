/*
 * Reads and changes employee groups and their shift-schedule rows in the report database, choosing
 * SQL Server or Oracle code on each call. Every public method first asks
 * Account.ControlClass.GetDatabaseSetup for the report database type and connection string, stops
 * if pError then shows a failure, and otherwise calls the matching private SQL or Oracle method;
 * the SQLEXPRESS case does no database work. Each private method opens its own connection and
 * closes it in finally, so no connection or state is shared between calls. Failures are not thrown
 * to the caller but written to pError as a message prefixed with the failing method's name, and
 * the call returns false, a DataSet as it stood, or nothing.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Data.SqlClient;
using System.Runtime;
using System.Web;
using System.Web.SessionState;
using System.Data.Common;

using Oracle.DataAccess.Client;
namespace ObraTra.DorleVan
{
    /// <summary>
    /// Summary description for EmpGroupClass
    /// </summary>
    public class EmpGroupClass
    {
        /// <summary>
        /// Tells whether a group name is already used by a different group row. Returns true when
        /// timeatt_empgroup holds a row whose Emp_Group equals pGroupType and whose EmpGroup_ID
        /// differs from pGroupTypeID, so a group being renamed is not counted against its own
        /// current name. Example: with one row (ID 3, "Night"), calling with (3, "Night") returns
        /// false, and calling with (7, "Night") returns true. False is also returned on setup
        /// failure, on any exception and for SQLEXPRESS, so pError is the only way to tell "not
        /// found" from "not checked".
        /// </summary>
        public static bool IsGroupTypeExist(int pGroupTypeID, string pGroupType, Account.AccessError pError)
        {
            // False is the result on every early return and on every failure path, since only a
            // successful query sets it.
            bool isExist = false;
            try
            {
                // These starting values exist only so they can be passed by ref; GetDatabaseSetup
                // may replace both, and the switch below acts on whatever they hold afterwards.
                Account.DATABASE_TYPE databaseType = Account.DATABASE_TYPE.SQLSERVER;
                String connectionString = "";

                //Get the AccessManagerReport Database Login Information.
                Account.ControlClass.GetDatabaseSetup(Account.APPLICATON_DATABASE.REPORT, ref databaseType, ref connectionString, pError);
                // GetDatabaseSetup reports trouble through pError rather than a return value, so
                // its status decides whether any query runs at all.
                if (!pError.NoErrorStatus)
                    return isExist;

                //For MS SQL SERVER
                switch (databaseType)
                {
                    case Account.DATABASE_TYPE.SQLSERVER:
                        // The result of the SQL Server method becomes this method's result,
                        // including its false on failure.
                        isExist = IsGroupTypeExistSQL(connectionString, pGroupTypeID, pGroupType, pError);
                        break;
                    //For ORACLE SERVER
                    case Account.DATABASE_TYPE.ORACLE:
                        // Same contract as the SQL Server branch, with the query sent through the
                        // Oracle provider.
                        isExist = IsGroupTypeExistOracle(connectionString, pGroupTypeID, pGroupType, pError);
                        break;
                    //For SQLExpress
                    case Account.DATABASE_TYPE.SQLEXPRESS:
                        // SQLEXPRESS, and any type not listed since there is no default, leaves
                        // isExist false without a query.
                        break;
                }
            }
            catch (Exception ex)
            {
                // The private methods catch their own exceptions, so this handler sees only those
                // raised while reading the setup or choosing the branch.
                if (pError != null)
                    pError.SetErrorMessage("IsGroupTypeExist exception: " + ex.Message);
            }
            return isExist;
        }

        /// <summary>
        /// SQL Server form of the name check: fills a DataSet with the matching rows and reports
        /// whether the first table has any. The connection is opened inside try and closed in
        /// finally, so it is released whether the query succeeds or throws.
        /// </summary>
        private static bool IsGroupTypeExistSQL(string pConnectionString, int pGroupTypeID, string pGroupType, Account.AccessError pError)
        {
            bool isExist = false;
            //The SQL Connection
            System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(pConnectionString);
            try
            {
                //Open Connection
                connection.Open();

                // The inequality on EmpGroup_ID removes the caller's own row from the match, so
                // only other groups with the same name count; all columns are loaded although only
                // the row count is used.
                string query = "Select * From timeatt_empgroup Where Emp_Group = @GroupType And EmpGroup_ID != @GroupTypeID";
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(query, connection);

                // Both values are passed as parameters rather than pasted into the text; the name
                // is typed NVarChar with size 50.
                System.Data.SqlClient.SqlParameter sqlPara = new System.Data.SqlClient.SqlParameter("@GroupType", System.Data.SqlDbType.NVarChar, 50);
                sqlPara.Value = pGroupType;
                cmd.Parameters.Add(sqlPara);
                sqlPara = new System.Data.SqlClient.SqlParameter("@GroupTypeID", System.Data.SqlDbType.Int);
                sqlPara.Value = pGroupTypeID;
                cmd.Parameters.Add(sqlPara);

                DataSet ds = new DataSet();

                System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                da.Fill(ds);

                // Fill adds one table for this single SELECT even when it returns no rows, so
                // Tables[0] exists here; any row at all means another group already uses the name.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    isExist = true;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("IsGroupTypeExistSQL exception: " + ex.Message);
            }
            finally
            {
                //Close Connection
                connection.Close();
            }

            return isExist;
        }

        /// <summary>
        /// Oracle form of the name check with the same inputs, query and result rule as the SQL
        /// Server form.
        /// </summary>
        private static bool IsGroupTypeExistOracle(string pConnectionString, int pGroupTypeID, string pGroupType, Account.AccessError pError)
        {
            bool isExist = false;

            //The Oracle Connection
            Oracle.DataAccess.Client.OracleConnection connection = new Oracle.DataAccess.Client.OracleConnection(pConnectionString);
            try
            {
                //Open Connection
                connection.Open();

                // Parameters are added below in the order GroupType then GroupTypeID, the same
                // order as their markers here; this command leaves BindByName at its default, so
                // ODP.NET binds by position and that order matters.
                string query = "Select * From timeatt_empgroup Where Emp_Group = :GroupType And EmpGroup_ID != :GroupTypeID";
                OracleCommand cmd = new OracleCommand(query, connection);

                OracleParameter oraPara = new OracleParameter("GroupType", OracleDbType.NVarchar2, 50);
                oraPara.Value = pGroupType;
                cmd.Parameters.Add(oraPara);
                oraPara = new OracleParameter("GroupTypeID", OracleDbType.Int32);
                oraPara.Value = pGroupTypeID;
                cmd.Parameters.Add(oraPara);

                DataSet ds = new DataSet();

                OracleDataAdapter da = new OracleDataAdapter(cmd);
                da.Fill(ds);

                // As in the SQL Server form, one or more rows from another group means the name is
                // taken.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    isExist = true;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("IsGroupTypeExistOracle exception: " + ex.Message);
            }
            finally
            {
                //Close Connection
                connection.Close();
            }

            return isExist;
        }

        /// <summary>
        /// Returns every row of timeatt_empgroup, sorted ascending by Emp_Group. On setup failure,
        /// on exception, or for SQLEXPRESS the result is the DataSet created here, which has no
        /// tables, so reading Tables[0] needs a check of Tables.Count or pError first.
        /// </summary>
        public static DataSet GetAllEmpGroup(Account.AccessError pError)
        {
            // Created before any work so that every path, including early return and catch, hands
            // back a non-null DataSet.
            DataSet ds = new DataSet();
            try
            {
                Account.DATABASE_TYPE databaseType = Account.DATABASE_TYPE.SQLSERVER;
                String connectionString = "";

                //Get the AccessManagerReport Database Login Information.
                Account.ControlClass.GetDatabaseSetup(Account.APPLICATON_DATABASE.REPORT, ref databaseType, ref connectionString, pError);
                if (!pError.NoErrorStatus)
                    return ds;

                //For MS SQL SERVER
                switch (databaseType)
                {
                    case Account.DATABASE_TYPE.SQLSERVER:
                        // The DataSet built by the private method replaces the empty one, so what
                        // the caller gets is whatever that method filled.
                        ds = GetAllEmpGroupSQL(connectionString, pError);
                        break;
                    //For ORACLE SERVER
                    case Account.DATABASE_TYPE.ORACLE:
                        ds = GetAllEmpGroupOracle(connectionString, pError);
                        break;
                    //For SQLExpress
                    case Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetAllEmpGroup exception: " + ex.Message);
            }
            return ds;
        }

        /// <summary>
        /// SQL Server form of the full group list. If Open or Fill throws, the DataSet is returned
        /// as it stands, possibly with no tables, and the message goes to pError.
        /// </summary>
        private static DataSet GetAllEmpGroupSQL(string pConnectionString, Account.AccessError pError)
        {
            DataSet ds = new DataSet();

            //The SQL Connection
            System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(pConnectionString);
            try
            {
                //Open Connection
                connection.Open();

                // No parameters are needed; sorting by name in the query means callers receive
                // groups already ordered by Emp_Group.
                string query = "Select * From timeatt_empgroup Order By Emp_Group asc";
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(query, connection);

                System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                // Fill creates and loads a table in ds; the adapter opens nothing itself here
                // because the connection is already open.
                da.Fill(ds);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetAllEmpGroupSQL exception: " + ex.Message);
            }
            finally
            {
                //Close Connection
                connection.Close();
            }

            return ds;
        }

        /// <summary>
        /// Oracle form of the full group list, with the same empty-DataSet behaviour on failure as
        /// the SQL Server form.
        /// </summary>
        private static DataSet GetAllEmpGroupOracle(string pConnectionString, Account.AccessError pError)
        {
            DataSet ds = new DataSet();

            //The Oracle Connection
            Oracle.DataAccess.Client.OracleConnection connection = new Oracle.DataAccess.Client.OracleConnection(pConnectionString);
            try
            {
                //Open Connection
                connection.Open();

                // The text matches the SQL Server query exactly because it has no parameter
                // markers to differ.
                string query = "Select * From timeatt_empgroup Order By Emp_Group asc";
                OracleCommand cmd = new OracleCommand(query, connection);

                OracleDataAdapter da = new OracleDataAdapter(cmd);
                da.Fill(ds);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetAllEmpGroupOracle exception: " + ex.Message);
            }
            finally
            {
                //Close Connection
                connection.Close();
            }

            return ds;
        }

        /// <summary>
        /// Inserts one group row from a name and a description. This method does not call
        /// IsGroupTypeExist, so any check for a repeated name has to be run by the caller
        /// beforehand. Nothing is returned; success is known only from pError staying clear.
        /// </summary>
        public static void AddGroup(string pGroupName, string pDescription, Account.AccessError pError)
        {
            try
            {
                Account.DATABASE_TYPE databaseType = Account.DATABASE_TYPE.SQLSERVER;
                String connectionString = "";

                //Get the AccessManagerReport Database Login Information.
                Account.ControlClass.GetDatabaseSetup(Account.APPLICATON_DATABASE.REPORT, ref databaseType, ref connectionString, pError);
                // Stops before touching the database when the setup lookup has already recorded an
                // error.
                if (!pError.NoErrorStatus)
                    return;

                //For MS SQL SERVER
                switch (databaseType)
                {
                    case Account.DATABASE_TYPE.SQLSERVER:
                        AddGroupSQL(connectionString, pGroupName, pDescription, pError);
                        break;
                    //For ORACLE SERVER
                    case Account.DATABASE_TYPE.ORACLE:
                        AddGroupOracle(connectionString, pGroupName, pDescription, pError);
                        break;
                    //For SQLExpress
                    case Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("AddGroup exception: " + ex.Message);
            }
        }

        /// <summary>
        /// SQL Server insert of one group row. EmpGroup_ID is not in the column list, so its value
        /// is left for the database to supply.
        /// </summary>
        private static void AddGroupSQL(string pConnectionString, string pGroupName, string pDescription, Account.AccessError pError)
        {
            //The SQL Connection
            System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(pConnectionString);
            try
            {
                //Open Connection
                connection.Open();

                // Only name and description are written; both parameters below are typed NVarChar
                // with size 50.
                string query = "Insert into timeatt_empgroup (Emp_Group, Emp_Grp_Desc)Values(@GroupName, @Description)";
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(query, connection);

                System.Data.SqlClient.SqlParameter sqlPara = new System.Data.SqlClient.SqlParameter("@GroupName", System.Data.SqlDbType.NVarChar, 50);
                sqlPara.Value = pGroupName;
                cmd.Parameters.Add(sqlPara);
                sqlPara = new System.Data.SqlClient.SqlParameter("@Description", System.Data.SqlDbType.NVarChar, 50);
                sqlPara.Value = pDescription;
                cmd.Parameters.Add(sqlPara);

                // The affected-row count is not read, so success is judged only by the absence of
                // an exception.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("AddGroupSQL exception: " + ex.Message);
            }
            finally
            {
                //Close Connection
                connection.Close();
            }
        }

        /// <summary>
        /// Oracle insert of one group row with the same columns as the SQL Server form.
        /// </summary>
        private static void AddGroupOracle(string pConnectionString, string pGroupName, string pDescription, Account.AccessError pError)
        {
            //The Oracle Connection
            Oracle.DataAccess.Client.OracleConnection connection = new Oracle.DataAccess.Client.OracleConnection(pConnectionString);
            try
            {
                //Open Connection
                connection.Open();

                // GroupName is added before Description below, matching the marker order here,
                // which ODP.NET's default positional binding relies on.
                string query = "Insert into timeatt_empgroup (Emp_Group, Emp_Grp_Desc)Values(:GroupName, :Description)";
                OracleCommand cmd = new OracleCommand(query, connection);

                OracleParameter oraPara = new OracleParameter("GroupName", OracleDbType.NVarchar2, 50);
                oraPara.Value = pGroupName;
                cmd.Parameters.Add(oraPara);
                oraPara = new OracleParameter("Description", OracleDbType.NVarchar2, 50);
                oraPara.Value = pDescription;
                cmd.Parameters.Add(oraPara);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("AddGroupOracle exception: " + ex.Message);
            }
            finally
            {
                //Close Connection
                connection.Close();
            }
        }

        /// <summary>
        /// Changes the name and description of the group whose EmpGroup_ID equals pGroupID. If no
        /// row has that ID the update affects zero rows and no error is recorded in pError.
        /// </summary>
        public static void UpdateGroup(int pGroupID, string pGroupName, string pDescription, Account.AccessError pError)
        {
            try
            {
                Account.DATABASE_TYPE databaseType = Account.DATABASE_TYPE.SQLSERVER;
                String connectionString = "";

                //Get the AccessManagerReport Database Login Information.
                Account.ControlClass.GetDatabaseSetup(Account.APPLICATON_DATABASE.REPORT, ref databaseType, ref connectionString, pError);
                // A setup failure already in pError ends the call before any update is attempted.
                if (!pError.NoErrorStatus)
                    return;

                //For MS SQL SERVER
                switch (databaseType)
                {
                    case Account.DATABASE_TYPE.SQLSERVER:
                        UpdateGroupSQL(connectionString, pGroupID, pGroupName, pDescription, pError);
                        break;
                    //For ORACLE SERVER
                    case Account.DATABASE_TYPE.ORACLE:
                        UpdateGroupOracle(connectionString, pGroupID, pGroupName, pDescription, pError);
                        break;
                    //For SQLExpress
                    case Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("UpdateGroup exception: " + ex.Message);
            }
        }

        private static void UpdateGroupSQL(string pConnectionString, int pGroupID, string pGroupName, string pDescription, Account.AccessError pError)
        {
            //The SQL Connection
            System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(pConnectionString);
            try
            {
                //Open Connection
                connection.Open();

                // The Where clause limits the change to the single group ID; the name is not
                // checked against other groups here.
                string query = "Update timeatt_empgroup Set Emp_Group = @GroupName, Emp_Grp_Desc = @Description Where EmpGroup_ID = @GroupID";
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(query, connection);

                System.Data.SqlClient.SqlParameter sqlPara = new System.Data.SqlClient.SqlParameter("@GroupID", System.Data.SqlDbType.Int);
                sqlPara.Value = pGroupID;
                cmd.Parameters.Add(sqlPara);
                sqlPara = new System.Data.SqlClient.SqlParameter("@GroupName", System.Data.SqlDbType.NVarChar, 50);
                sqlPara.Value = pGroupName;
                cmd.Parameters.Add(sqlPara);
                sqlPara = new System.Data.SqlClient.SqlParameter("@Description", System.Data.SqlDbType.NVarChar, 50);
                sqlPara.Value = pDescription;
                cmd.Parameters.Add(sqlPara);

                // The number of rows updated is discarded, so an ID with no row passes silently.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("UpdateGroupSQL exception: " + ex.Message);
            }
            finally
            {
                //Close Connection
                connection.Close();
            }
        }

        /// <summary>
        /// Oracle update of one group; unlike the other Oracle commands here it turns on name
        /// binding, because its parameters are added out of marker order.
        /// </summary>
        private static void UpdateGroupOracle(string pConnectionString, int pGroupID, string pGroupName, string pDescription, Account.AccessError pError)
        {
            //The Oracle Connection
            Oracle.DataAccess.Client.OracleConnection connection = new Oracle.DataAccess.Client.OracleConnection(pConnectionString);
            try
            {
                //Open Connection
                connection.Open();

                string query = "Update timeatt_empgroup Set Emp_Group = :GroupName, Emp_Grp_Desc = :Description Where EmpGroup_ID = :GroupID";
                OracleCommand cmd = new OracleCommand(query, connection);
                // Needed because GroupID is added first but its marker comes last. With positional
                // binding, :GroupName would receive pGroupID, :Description would receive
                // pGroupName and :GroupID would receive pDescription, so the update would write
                // wrong values or fail.
                cmd.BindByName = true;

                OracleParameter oraPara = new OracleParameter("GroupID", OracleDbType.Int32);
                oraPara.Value = pGroupID;
                cmd.Parameters.Add(oraPara);
                oraPara = new OracleParameter("GroupName", OracleDbType.NVarchar2, 50);
                oraPara.Value = pGroupName;
                cmd.Parameters.Add(oraPara);
                oraPara = new OracleParameter("Description", OracleDbType.NVarchar2, 50);
                oraPara.Value = pDescription;
                cmd.Parameters.Add(oraPara);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("UpdateGroupOracle exception: " + ex.Message);
            }
            finally
            {
                //Close Connection
                connection.Close();
            }
        }

        /// <summary>
        /// Removes a group in two steps inside one transaction: employee rows in timeatt_useremp
        /// that point at the group lose that link, then the group row itself is deleted. Rows in
        /// timeatt_empgroup_sch are not touched here; DeleteShiftScheduleByGroupID handles that
        /// table as a separate call.
        /// </summary>
        public static void DeleteGroup(int pGroupID, Account.AccessError pError)
        {
            try
            {
                Account.DATABASE_TYPE databaseType = Account.DATABASE_TYPE.SQLSERVER;
                String connectionString = "";

                //Get the AccessManagerReport Database Login Information.
                Account.ControlClass.GetDatabaseSetup(Account.APPLICATON_DATABASE.REPORT, ref databaseType, ref connectionString, pError);
                // With a setup failure recorded, neither table is changed.
                if (!pError.NoErrorStatus)
                    return;

                //For MS SQL SERVER
                switch (databaseType)
                {
                    case Account.DATABASE_TYPE.SQLSERVER:
                        DeleteGroupSQL(connectionString, pGroupID, pError);
                        break;
                    //For ORACLE SERVER
                    case Account.DATABASE_TYPE.ORACLE:
                        DeleteGroupOracle(connectionString, pGroupID, pError);
                        break;
                    //For SQLExpress
                    case Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteGroup exception: " + ex.Message);
            }
        }

        /// <summary>
        /// SQL Server delete of a group with its employee links cleared first, both under one local
        /// transaction on a single connection.
        /// </summary>
        private static void DeleteGroupSQL(string pConnectionString, int pGroupID, Account.AccessError pError)
        {
            // Declared outside try so the catch can reach it; it stays null if Open fails before
            // BeginTransaction, in which case there is nothing to roll back.
            System.Data.SqlClient.SqlTransaction transaction = null;
            //The SQL Connection
            System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(pConnectionString);
            try
            {
                //Open Connection
                connection.Open();

                // Setting EmpGroup_ID to null on every employee row that uses the group leaves
                // those employees with no group instead of an ID that no longer has a group row.
                string query = "Update timeatt_useremp Set EmpGroup_ID = null where EmpGroup_ID = @GroupID";
                // The transaction is begun after Open and before any command runs, so both
                // statements below fall inside it.
                transaction = connection.BeginTransaction();
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(query, connection);
                // SqlClient requires a command on a connection with a pending local transaction to
                // carry that transaction, otherwise ExecuteNonQuery throws; the same command
                // object keeps it for the delete.
                cmd.Transaction = transaction;
                System.Data.SqlClient.SqlParameter sqlPara = new System.Data.SqlClient.SqlParameter("@GroupID", System.Data.SqlDbType.Int);
                sqlPara.Value = pGroupID;
                cmd.Parameters.Add(sqlPara);
                cmd.ExecuteNonQuery();

                // The command is reused with new text, so it still runs inside the transaction set
                // above.
                query = "Delete timeatt_empgroup Where EmpGroup_ID = @GroupID";
                cmd.CommandText = query;
                // Clearing first leaves exactly one @GroupID parameter for the new text instead of
                // stacking a second one beside the first.
                cmd.Parameters.Clear();
                sqlPara = new System.Data.SqlClient.SqlParameter("@GroupID", System.Data.SqlDbType.Int);
                sqlPara.Value = pGroupID;
                cmd.Parameters.Add(sqlPara);
                cmd.ExecuteNonQuery();

                // Commit runs only after both statements succeed; an exception from either goes to
                // the catch before this line, so neither change is kept.
                transaction.Commit();

            }
            catch (Exception ex)
            {
                // Rollback undoes the cleared links if the group delete failed after them; it is
                // skipped when the transaction was never started.
                if (transaction != null)
                    transaction.Rollback();

                if (pError != null)
                    pError.SetErrorMessage("DeleteGroupSQL exception: " + ex.Message);
            }
            finally
            {
                //Close Connection
                connection.Close();
            }
        }

        /// <summary>
        /// Oracle delete of a group with its employee links cleared first, both under one
        /// transaction on a single connection.
        /// </summary>
        private static void DeleteGroupOracle(string pConnectionString, int pGroupID, Account.AccessError pError)
        {
            // Kept outside try for the catch; it stays null if the connection fails to open, and
            // rollback is then skipped.
            Oracle.DataAccess.Client.OracleTransaction transaction = null;
            //The Oracle Connection
            Oracle.DataAccess.Client.OracleConnection connection = new Oracle.DataAccess.Client.OracleConnection(pConnectionString);
            try
            {
                //Open Connection
                connection.Open();

                // First step removes the group from every employee row that references it, before
                // the group row itself goes.
                string query = "Update timeatt_useremp Set EmpGroup_ID = null where EmpGroup_ID = :GroupID";
                transaction = connection.BeginTransaction();
                OracleCommand cmd = new OracleCommand(query, connection);
                // Attaches the command to the transaction begun above; the reused command keeps it
                // for the delete.
                cmd.Transaction = transaction;
                OracleParameter oraPara = new OracleParameter("GroupID", OracleDbType.Int32);
                oraPara.Value = pGroupID;
                cmd.Parameters.Add(oraPara);
                cmd.ExecuteNonQuery();

                query = "Delete timeatt_empgroup Where EmpGroup_ID = :GroupID";
                cmd.CommandText = query;
                // Clearing and re-adding gives the delete a single GroupID parameter for its one
                // marker.
                cmd.Parameters.Clear();
                oraPara = new OracleParameter("GroupID", OracleDbType.Int32);
                oraPara.Value = pGroupID;
                cmd.Parameters.Add(oraPara);
                cmd.ExecuteNonQuery();

                // Both statements become permanent together here; a failure in either reaches the
                // catch instead.
                transaction.Commit();

            }
            catch (Exception ex)
            {
                // Rolls back the employee updates if the group delete failed; skipped when no
                // transaction was started.
                if (transaction != null)
                    transaction.Rollback();

                if (pError != null)
                    pError.SetErrorMessage("DeleteGroupOracle exception: " + ex.Message);
            }
            finally
            {
                //Close Connection
                connection.Close();
            }
        }

        /// <summary>
        /// Deletes every shift-schedule row of one group from timeatt_empgroup_sch; a group with no
        /// such rows is not an error. The delete runs on its own connection without a transaction
        /// shared with AddShiftSchedule, so a sequence of delete and add calls is kept step by step
        /// rather than all at once.
        /// </summary>
        public static void DeleteShiftScheduleByGroupID(int pGroupID, Account.AccessError pError)
        {
            try
            {
                Account.DATABASE_TYPE databaseType = Account.DATABASE_TYPE.SQLSERVER;
                String connectionString = "";

                //Get the AccessManagerReport Database Login Information.
                Account.ControlClass.GetDatabaseSetup(Account.APPLICATON_DATABASE.REPORT, ref databaseType, ref connectionString, pError);
                // Nothing is deleted when the setup lookup has already failed.
                if (!pError.NoErrorStatus)
                    return;

                //For MS SQL SERVER
                switch (databaseType)
                {
                    case Account.DATABASE_TYPE.SQLSERVER:
                        DeleteShiftScheduleByGroupIDSQL(connectionString, pGroupID, pError);
                        break;
                    //For ORACLE SERVER
                    case Account.DATABASE_TYPE.ORACLE:
                        DeleteShiftScheduleByGroupIDOracle(connectionString, pGroupID, pError);
                        break;
                    //For SQLExpress
                    case Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteShiftScheduleByGroupID exception: " + ex.Message);
            }
        }

        /// <summary>
        /// SQL Server delete of all schedule rows for the group ID; the affected-row count is not
        /// read.
        /// </summary>
        private static void DeleteShiftScheduleByGroupIDSQL(string pConnectionString, int pGroupID, Account.AccessError pError)
        {
            //The SQL Connection
            System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(pConnectionString);
            try
            {
                //Open Connection
                connection.Open();

                // Only rows matching the group ID are removed; rows of other groups are untouched.
                string query = "Delete timeatt_empgroup_sch Where EmpGroup_ID = @GroupID";
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(query, connection);

                System.Data.SqlClient.SqlParameter sqlPara = new System.Data.SqlClient.SqlParameter("@GroupID", System.Data.SqlDbType.Int);
                sqlPara.Value = pGroupID;
                cmd.Parameters.Add(sqlPara);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteShiftScheduleByGroupIDSQL exception: " + ex.Message);
            }
            finally
            {
                //Close Connection
                connection.Close();
            }
        }

        /// <summary>
        /// Oracle delete of all schedule rows for the group ID, with the same effect as the SQL
        /// Server form.
        /// </summary>
        private static void DeleteShiftScheduleByGroupIDOracle(string pConnectionString, int pGroupID, Account.AccessError pError)
        {
            //The Oracle Connection
            Oracle.DataAccess.Client.OracleConnection connection = new Oracle.DataAccess.Client.OracleConnection(pConnectionString);
            try
            {
                //Open Connection
                connection.Open();

                // The single GroupID marker is bound from the one parameter added below.
                string query = "Delete timeatt_empgroup_sch Where EmpGroup_ID = :GroupID";
                OracleCommand cmd = new OracleCommand(query, connection);

                OracleParameter oraPara = new OracleParameter("GroupID", OracleDbType.Int32);
                oraPara.Value = pGroupID;
                cmd.Parameters.Add(oraPara);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteShiftScheduleByGroupIDOracle exception: " + ex.Message);
            }
            finally
            {
                //Close Connection
                connection.Close();
            }
        }

        /// <summary>
        /// Inserts one schedule row linking a group to a shift. No check is made here for an
        /// existing pair, so calling twice with the same IDs sends two inserts, and whether the
        /// second is accepted depends on the table.
        /// </summary>
        public static void AddShiftSchedule(int pGroupID, int pShiftID, Account.AccessError pError)
        {
            try
            {
                Account.DATABASE_TYPE databaseType = Account.DATABASE_TYPE.SQLSERVER;
                String connectionString = "";

                //Get the AccessManagerReport Database Login Information.
                Account.ControlClass.GetDatabaseSetup(Account.APPLICATON_DATABASE.REPORT, ref databaseType, ref connectionString, pError);
                // With a setup failure already in pError, no row is inserted.
                if (!pError.NoErrorStatus)
                    return;

                //For MS SQL SERVER
                switch (databaseType)
                {
                    case Account.DATABASE_TYPE.SQLSERVER:
                        AddShiftScheduleSQL(connectionString, pGroupID, pShiftID, pError);
                        break;
                    //For ORACLE SERVER
                    case Account.DATABASE_TYPE.ORACLE:
                        AddShiftScheduleOracle(connectionString, pGroupID, pShiftID, pError);
                        break;
                    //For SQLExpress
                    case Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("AddShiftSchedule exception: " + ex.Message);
            }
        }

        /// <summary>
        /// SQL Server insert of one (group, shift) schedule row from two integer parameters.
        /// </summary>
        private static void AddShiftScheduleSQL(string pConnectionString, int pGroupID, int pShiftID, Account.AccessError pError)
        {
            //The SQL Connection
            System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(pConnectionString);
            try
            {
                //Open Connection
                connection.Open();

                // The row holds only the two IDs; both are typed Int below.
                string query = "Insert into timeatt_empgroup_sch (EmpGroup_ID, Shift_ID)Values(@GroupID, @ShiftID)";
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(query, connection);

                System.Data.SqlClient.SqlParameter sqlPara = new System.Data.SqlClient.SqlParameter("@GroupID", System.Data.SqlDbType.Int);
                sqlPara.Value = pGroupID;
                cmd.Parameters.Add(sqlPara);
                sqlPara = new System.Data.SqlClient.SqlParameter("@ShiftID", System.Data.SqlDbType.Int);
                sqlPara.Value = pShiftID;
                cmd.Parameters.Add(sqlPara);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("AddShiftScheduleSQL exception: " + ex.Message);
            }
            finally
            {
                //Close Connection
                connection.Close();
            }
        }

        /// <summary>
        /// Oracle insert of one (group, shift) schedule row.
        /// </summary>
        private static void AddShiftScheduleOracle(string pConnectionString, int pGroupID, int pShiftID, Account.AccessError pError)
        {
            //The Oracle Connection
            Oracle.DataAccess.Client.OracleConnection connection = new Oracle.DataAccess.Client.OracleConnection(pConnectionString);
            try
            {
                //Open Connection
                connection.Open();

                // GroupID is added before ShiftID below, matching marker order for ODP.NET's
                // default positional binding.
                string query = "Insert into timeatt_empgroup_sch (EmpGroup_ID, Shift_ID)Values(:GroupID, :ShiftID)";
                OracleCommand cmd = new OracleCommand(query, connection);

                OracleParameter oraPara = new OracleParameter("GroupID", OracleDbType.Int32);
                oraPara.Value = pGroupID;
                cmd.Parameters.Add(oraPara);
                oraPara = new OracleParameter("ShiftID", OracleDbType.Int32);
                oraPara.Value = pShiftID;
                cmd.Parameters.Add(oraPara);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("AddShiftScheduleOracle exception: " + ex.Message);
            }
            finally
            {
                //Close Connection
                connection.Close();
            }
        }

        /// <summary>
        /// Returns the schedule rows for one group from timeatt_empgroup_sch. On setup failure, on
        /// exception or for SQLEXPRESS, the DataSet created here is returned with no tables, so
        /// callers check pError or Tables.Count before reading Tables[0].
        /// </summary>
        public static DataSet GetShiftScheduleByGroupID(int pGroupID, Account.AccessError pError)
        {
            // Pre-created so every exit path returns a non-null DataSet.
            DataSet ds = new DataSet();
            try
            {
                Account.DATABASE_TYPE databaseType = Account.DATABASE_TYPE.SQLSERVER;
                String connectionString = "";

                //Get the AccessManagerReport Database Login Information.
                Account.ControlClass.GetDatabaseSetup(Account.APPLICATON_DATABASE.REPORT, ref databaseType, ref connectionString, pError);
                if (!pError.NoErrorStatus)
                    return ds;

                //For MS SQL SERVER
                switch (databaseType)
                {
                    case Account.DATABASE_TYPE.SQLSERVER:
                        ds = GetShiftScheduleByGroupIDSQL(connectionString, pGroupID, pError);
                        break;
                    //For ORACLE SERVER
                    case Account.DATABASE_TYPE.ORACLE:
                        ds = GetShiftScheduleByGroupIDOracle(connectionString, pGroupID, pError);
                        break;
                    //For SQLExpress
                    case Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetShiftScheduleByGroupID exception: " + ex.Message);
            }
            return ds;
        }

        /// <summary>
        /// SQL Server read of one group's schedule rows; on failure the DataSet is returned as Fill
        /// left it, possibly with no tables.
        /// </summary>
        private static DataSet GetShiftScheduleByGroupIDSQL(string pConnectionString, int pGroupID, Account.AccessError pError)
        {
            DataSet ds = new DataSet();

            //The SQL Connection
            System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(pConnectionString);
            try
            {
                //Open Connection
                connection.Open();

                // All columns of the matching rows are returned, in no particular order since the
                // query has no Order By.
                string query = "Select * From timeatt_empgroup_sch where EmpGroup_ID = @GroupID ";
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(query, connection);

                System.Data.SqlClient.SqlParameter sqlPara = new System.Data.SqlClient.SqlParameter("@GroupID", System.Data.SqlDbType.Int);
                sqlPara.Value = pGroupID;
                cmd.Parameters.Add(sqlPara);

                System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                da.Fill(ds);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetShiftScheduleByGroupIDSQL exception: " + ex.Message);
            }
            finally
            {
                //Close Connection
                connection.Close();
            }

            return ds;
        }

        /// <summary>
        /// Oracle read of one group's schedule rows, with the same failure behaviour as the SQL
        /// Server form.
        /// </summary>
        private static DataSet GetShiftScheduleByGroupIDOracle(string pConnectionString, int pGroupID, Account.AccessError pError)
        {
            DataSet ds = new DataSet();

            //The Oracle Connection
            Oracle.DataAccess.Client.OracleConnection connection = new Oracle.DataAccess.Client.OracleConnection(pConnectionString);
            try
            {
                //Open Connection
                connection.Open();

                // The single GroupID marker is bound from the parameter added below.
                string query = "Select * From timeatt_empgroup_sch where EmpGroup_ID = :GroupID ";
                OracleCommand cmd = new OracleCommand(query, connection);

                OracleParameter oraPara = new OracleParameter("GroupID", OracleDbType.Int32);
                oraPara.Value = pGroupID;
                cmd.Parameters.Add(oraPara);

                OracleDataAdapter da = new OracleDataAdapter(cmd);
                da.Fill(ds);

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetShiftScheduleByGroupIDOracle exception: " + ex.Message);
            }
            finally
            {
                //Close Connection
                connection.Close();
            }

            return ds;
        }

        /// <summary>
        /// Tells whether any employee row in timeatt_useremp still carries the given group ID.
        /// Returns false on setup failure, on exception and for SQLEXPRESS, so pError tells those
        /// apart from "no employees linked". DeleteGroup does not call this; it clears such links
        /// itself.
        /// </summary>
        public static bool IsGroupLinkedToEmployee(int pGroupID, Account.AccessError pError)
        {
            // Stays false unless a branch below finds at least one linked employee row.
            bool isExist = false;
            try
            {
                Account.DATABASE_TYPE databaseType = Account.DATABASE_TYPE.SQLSERVER;
                String connectionString = "";

                //Get the AccessManagerReport Database Login Information.
                Account.ControlClass.GetDatabaseSetup(Account.APPLICATON_DATABASE.REPORT, ref databaseType, ref connectionString, pError);
                if (!pError.NoErrorStatus)
                    return isExist;

                //For MS SQL SERVER
                switch (databaseType)
                {
                    case Account.DATABASE_TYPE.SQLSERVER:
                        isExist = IsGroupLinkedToEmployeeSQL(connectionString, pGroupID, pError);
                        break;
                    //For ORACLE SERVER
                    case Account.DATABASE_TYPE.ORACLE:
                        isExist = IsGroupLinkedToEmployeeOracle(connectionString, pGroupID, pError);
                        break;
                    //For SQLExpress
                    case Account.DATABASE_TYPE.SQLEXPRESS:
                        break;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("IsGroupLinkedToEmployee exception: " + ex.Message);
            }
            return isExist;
        }

        /// <summary>
        /// SQL Server check for employee rows that reference the group, by loading them and testing
        /// whether any came back.
        /// </summary>
        private static bool IsGroupLinkedToEmployeeSQL(string pConnectionString, int pGroupID, Account.AccessError pError)
        {
            bool isExist = false;

            //The SQL Connection
            System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(pConnectionString);
            try
            {
                //Open Connection
                connection.Open();

                // The square brackets are SQL Server identifier quoting; the Oracle form uses the
                // bare table name.
                string query = "SELECT * FROM [timeatt_useremp] Where EmpGroup_ID = @GroupID";
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(query, connection);

                System.Data.SqlClient.SqlParameter sqlPara = new System.Data.SqlClient.SqlParameter("@GroupID", System.Data.SqlDbType.Int);
                sqlPara.Value = pGroupID;
                cmd.Parameters.Add(sqlPara);

                DataSet ds = new DataSet();

                System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                da.Fill(ds);

                // Fill adds the table even with zero rows, so Tables[0] is present; one row is
                // enough to report a link.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    isExist = true;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("IsGroupLinkedToEmployeeSQL exception: " + ex.Message);
            }
            finally
            {
                //Close Connection
                connection.Close();
            }

            return isExist;
        }

        /// <summary>
        /// Oracle check for employee rows that reference the group, returning true on any match.
        /// </summary>
        private static bool IsGroupLinkedToEmployeeOracle(string pConnectionString, int pGroupID, Account.AccessError pError)
        {
            bool isExist = false;

            //The Oracle Connection
            Oracle.DataAccess.Client.OracleConnection connection = new Oracle.DataAccess.Client.OracleConnection(pConnectionString);
            try
            {
                //Open Connection
                connection.Open();

                // Same filter as the SQL Server form, with the :GroupID marker bound from the one
                // parameter below.
                string query = "SELECT * FROM timeatt_useremp Where EmpGroup_ID = :GroupID";
                OracleCommand cmd = new OracleCommand(query, connection);

                OracleParameter oraPara = new OracleParameter("GroupID", OracleDbType.Int32);
                oraPara.Value = pGroupID;
                cmd.Parameters.Add(oraPara);

                DataSet ds = new DataSet();

                OracleDataAdapter da = new OracleDataAdapter(cmd);
                da.Fill(ds);

                // Any returned row means at least one employee is still linked to the group.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    isExist = true;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("IsGroupLinkedToEmployeeOracle exception: " + ex.Message);
            }
            finally
            {
                //Close Connection
                connection.Close();
            }

            return isExist;
        }
    }
}
