using System;
using System.Data;
using System.Data.SqlClient;

using ObraTra.Account;
using Oracle.DataAccess.Client;

namespace ObraTra.DorleVan
{
    /// <summary>
    /// Provides function related to Employee Type
    /// </summary>
    public class EmpTypeClass
    {
        /// <summary>
        /// This function checks whether this employee type already exist
        /// </summary>
        /// <param name="pEmployeeTypeID">Employee Type ID</param>
        /// <param name="pEmployeeType">Employee Type</param>
        /// <param name="pError">errror encountered</param>
        /// <returns>True employee type already exist</returns>
        public static bool IsEmployeeTypeExist(int pEmployeeTypeID, string pEmployeeType, AccessError pError)
        {
            // This returns false when setup fails, when the query throws, or when the database
            // type is SQLEXPRESS or unknown. Callers must check pError to tell "not taken" apart
            // from "could not check".
            bool retValue = false;

            try
            {
                DATABASE_TYPE DbType = DATABASE_TYPE.SQLSERVER;
                string DbConnectionString = "";

                // Work out the database type and connection setup
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref DbType, ref DbConnectionString, pError);

                // Check whether error is encountered
                if (!pError.NoErrorStatus)
                {
                    return retValue;
                }

                // Which kind of database type it is
                switch (DbType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        retValue = IsEmployeeTypeExistSQL(DbConnectionString, pEmployeeTypeID, pEmployeeType, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        retValue = IsEmployeeTypeExistOracle(DbConnectionString, pEmployeeTypeID, pEmployeeType, pError);
                        break;

                    // SQLEXPRESS falls through with no query, so the result stays false and pError
                    // stays unset.
                    case DATABASE_TYPE.SQLEXPRESS:
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // exception error message
                if (pError != null)
                {
                    pError.SetErrorMessage("IsEmployeeTypeExist exception: " + ex.Message);
                }
            }

            // return value
            return retValue;
        }

        /// <summary>
        /// This function checks whether this employee type already exist
        /// </summary>
        /// <param name="pConnectionString">Connection string to database</param>
        /// <param name="pEmployeeTypeID">Employee Type ID</param>
        /// <param name="pEmployeeType">Employee Type</param>
        /// <param name="pError">errror encountered</param>
        /// <returns>True employee type already exist</returns>
        private static bool IsEmployeeTypeExistSQL(string pConnectionString, int pEmployeeTypeID, string pEmployeeType,
                                                 AccessError pError)
        {
            bool retValue = false;

            SqlConnection thisConnection = new SqlConnection(pConnectionString);

            try
            {
                thisConnection.Open();

                // The row whose ID is pEmployeeTypeID is excluded, so renaming a category to its
                // own current name does not count as a clash. Pass an ID that matches no row, such
                // as 0 for a new category, to check every row.
                String selectString = "Select * From timeatt_emptype Where EmpTypeName = @EmpType And EmpTypeID != @EmpTypeID";

                SqlCommand cmd = new SqlCommand(selectString, thisConnection);

                // The value is sent as NVarChar(50), the same width that add and update use for
                // the name.
                SqlParameter param = new SqlParameter("@EmpType", SqlDbType.NVarChar, 50);
                param.Value = pEmployeeType;
                cmd.Parameters.Add(param);

                param = new SqlParameter("@EmpTypeID", SqlDbType.Int);
                param.Value = pEmployeeTypeID;
                cmd.Parameters.Add(param);

                DataSet returnDs = new DataSet();
                SqlDataAdapter adpt = new SqlDataAdapter(cmd);
                adpt.Fill(returnDs);

                // Whether the employee type exist
                if (returnDs.Tables[0].Rows.Count > 0)
                {
                    retValue = true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are turned into a message on pError and false is returned. Nothing is
                // thrown to the caller.
                if (pError != null)
                {
                    pError.SetErrorMessage("IsEmployeeTypeExistSQL exception: " + ex.Message);
                }
            }
            finally
            {
                // Close runs whether or not Open succeeded. Closing a connection that never opened
                // is allowed, so this finally block is harmless after a failed Open.
                thisConnection.Close();
            }

            return retValue;
        }

        /// <summary>
        /// This function checks whether this employee type already exist
        /// </summary>
        /// <param name="pConnectionString">Connection string to database</param>
        /// <param name="pEmployeeTypeID">Employee Type ID</param>
        /// <param name="pEmployeeType">Employee Type</param>
        /// <param name="pError">errror encountered</param>
        /// <returns>True employee type already exist</returns>
        private static bool IsEmployeeTypeExistOracle(String pConnectionString, int pEmployeeTypeID,
                                                   String pEmployeeType, AccessError pError)
        {
            bool retValue = false;

            OracleConnection thisConnection = new OracleConnection(pConnectionString);

            try
            {
                thisConnection.Open();

                // The ID is excluded in the same way as the SQL Server version. The parameters are
                // added in the order they appear in the text because Oracle binds by position by
                // default.
                String selectString = "Select * From timeatt_emptype Where EmpTypeName = :EmpType And EmpTypeID != :EmpTypeID";

                OracleCommand cmd = new OracleCommand(selectString, thisConnection);

                OracleParameter param = new OracleParameter("EmpType", OracleDbType.NVarchar2, 50);
                param.Value = pEmployeeType;
                cmd.Parameters.Add(param);

                param = new OracleParameter("EmpTypeID", OracleDbType.Int32);
                param.Value = pEmployeeTypeID;
                cmd.Parameters.Add(param);

                DataSet returnDs = new DataSet();
                OracleDataAdapter adpt = new OracleDataAdapter(cmd);
                adpt.Fill(returnDs);

                // Whether the employee type exist
                if (returnDs.Tables[0].Rows.Count > 0)
                {
                    retValue = true;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("IsEmployeeTypeExistOracle exception: " + ex.Message);
                }
            }
            finally
            {
                thisConnection.Close();
            }

            return retValue;
        }

        /// <summary>
        /// This function retrieves all employee type
        /// </summary>
        /// <param name="pError">error encountered</param>
        /// <returns>all the employee type</returns>
        public static DataSet GetAllEmpType(AccessError pError)
        {
            // An empty DataSet with no tables is returned when setup fails, the query throws, or
            // the database type is not handled. Callers should check Tables.Count before reading
            // Tables[0].
            DataSet retDS = new DataSet();

            try
            {
                DATABASE_TYPE DbType = DATABASE_TYPE.SQLSERVER;
                string DbConnectionString = "";

                // Work out the database type and connection setup
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref DbType, ref DbConnectionString, pError);

                // Check whether error is encountered
                if (!pError.NoErrorStatus)
                {
                    return retDS;
                }

                // Which kind of database type it is
                switch (DbType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        retDS = GetAllEmpTypeSQL(DbConnectionString, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        retDS = GetAllEmpTypeOracle(DbConnectionString, pError);
                        break;

                    case DATABASE_TYPE.SQLEXPRESS:
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // exception error message
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAllEmpType exception: " + ex.Message);
                }
            }

            // return value
            return retDS;
        }

        /// <summary>
        /// This function retrieves all employee type
        /// </summary>
        /// <param name="pConnectionString">connection string to database</param>
        /// <param name="pError">error encountered</param>
        /// <returns>all the employee type</returns>
        private static DataSet GetAllEmpTypeSQL(string pConnectionString, AccessError pError)
        {
            DataSet retDS = new DataSet();
            SqlConnection thisConnection = new SqlConnection(pConnectionString);

            try
            {
                thisConnection.Open();

                // Rows are sorted by name so callers receive categories in alphabetical order.
                String selectString = "Select * From timeatt_emptype Order By EmpTypeName asc";

                SqlCommand cmd = new SqlCommand(selectString, thisConnection);

                SqlDataAdapter adpt = new SqlDataAdapter(cmd);
                adpt.Fill(retDS);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAllEmpTypeSQL exception: " + ex.Message);
                }
            }
            finally
            {
                thisConnection.Close();
            }

            return retDS;
        }

        /// <summary>
        /// This function retrieves all employee type
        /// </summary>
        /// <param name="pConnectionString">connection string to database</param>
        /// <param name="pError">error encountered</param>
        /// <returns>all the employee type</returns>
        private static DataSet GetAllEmpTypeOracle(String pConnectionString, AccessError pError)
        {
            DataSet retDS = new DataSet();

            OracleConnection thisConnection = new OracleConnection(pConnectionString);

            try
            {
                thisConnection.Open();

                String selectString = "Select * From timeatt_emptype Order By EmpTypeName asc";

                OracleCommand cmd = new OracleCommand(selectString, thisConnection);

                OracleDataAdapter adpt = new OracleDataAdapter(cmd);
                adpt.Fill(retDS);
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("GetAllEmpTypeOracle exception: " + ex.Message);
                }
            }
            finally
            {
                thisConnection.Close();
            }

            return retDS;
        }

        /// <summary>
        /// This function saves new employee type
        /// </summary>
        /// <param name="pTypeName">employee type name</param>
        /// <param name="pDescription">description on employee type</param>
        /// <param name="pError">error encountered</param>
        public static void AddEmployeeType(string pTypeName, string pDescription, AccessError pError)
        {
            // This method returns nothing. Success is shown only by pError staying clean, and on
            // SQLEXPRESS or an unknown type nothing is written and no error is set.
            try
            {
                DATABASE_TYPE DbType = DATABASE_TYPE.SQLSERVER;
                string DbConnectionString = "";

                // Work out the database type and connection setup
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref DbType, ref DbConnectionString, pError);

                // Check whether error is encountered
                if (!pError.NoErrorStatus)
                {
                    return;
                }

                // Which kind of database type it is
                switch (DbType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        AddEmployeeTypeSQL(DbConnectionString, pTypeName, pDescription, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        AddEmployeeTypeOracle(DbConnectionString, pTypeName, pDescription, pError);
                        break;

                    case DATABASE_TYPE.SQLEXPRESS:
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // exception error message
                if (pError != null)
                {
                    pError.SetErrorMessage("AddEmployeeType exception: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// This functions saves new employee type
        /// </summary>
        /// <param name="pConnectionString">connection string for database</param>
        /// <param name="pTypeName">type name</param>
        /// <param name="pDescription">description</param>
        /// <param name="pError">error encountered</param>
        private static void AddEmployeeTypeSQL(string pConnectionString, string pTypeName, string pDescription,
                                             AccessError pError)
        {
            SqlConnection thisConnection = new SqlConnection(pConnectionString);

            try
            {
                thisConnection.Open();

                // EmpTypeID is not supplied, so the database must generate it. This method does
                // not check for duplicate names; callers are expected to call IsEmployeeTypeExist
                // first.
                String selectString = "Insert into timeatt_emptype (EmpTypeName, EmpTypeDesc)" +
                                      "Values(@TypeName, @Description)";

                SqlCommand cmd = new SqlCommand(selectString, thisConnection);

                SqlParameter param = new SqlParameter("@TypeName", SqlDbType.NVarChar, 50);
                param.Value = pTypeName;
                cmd.Parameters.Add(param);

                param = new SqlParameter("@Description", SqlDbType.NVarChar, 50);
                param.Value = pDescription;
                cmd.Parameters.Add(param);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("AddEmployeeTypeSQL exception: " + ex.Message);
                }
            }
            finally
            {
                thisConnection.Close();
            }
        }

        /// <summary>
        /// This function saves new employee type
        /// </summary>
        /// <param name="pConnectionString">Connection string to database</param>
        /// <param name="pTypeName">type name</param>
        /// <param name="pDescription">type description</param>
        /// <param name="pError">error encountered</param>
        private static void AddEmployeeTypeOracle(String pConnectionString, string pTypeName, string pDescription,
                                                AccessError pError)
        {
            OracleConnection thisConnection = new OracleConnection(pConnectionString);

            try
            {
                thisConnection.Open();

                // Name and description are bound in the order they appear in the text, which
                // matters under Oracle's default positional binding.
                String selectString = "Insert into timeatt_emptype (EmpTypeName, EmpTypeDesc)" +
                                      "Values(:TypeName, :Description)";

                OracleCommand cmd = new OracleCommand(selectString, thisConnection);

                OracleParameter param = new OracleParameter("TypeName", OracleDbType.NVarchar2, 50);
                param.Value = pTypeName;
                cmd.Parameters.Add(param);

                param = new OracleParameter("Description", OracleDbType.NVarchar2, 50);
                param.Value = pDescription;
                cmd.Parameters.Add(param);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("AddEmployeeTypeOracle exception: " + ex.Message);
                }
            }
            finally
            {
                thisConnection.Close();
            }
        }

        /// <summary>
        /// This function updates employee type
        /// </summary>
        /// <param name="pTypeID">Type ID</param>
        /// <param name="pTypeName">Type name</param>
        /// <param name="pDescription">Type description</param>
        /// <param name="pError">error encountered</param>
        public static void UpdateEmployeeType(int pTypeID, string pTypeName, string pDescription, AccessError pError)
        {
            // As with adding, no error is raised when the database type has no handler, so the
            // call becomes a silent no-op.
            try
            {
                DATABASE_TYPE DbType = DATABASE_TYPE.SQLSERVER;
                string DbConnectionString = "";

                // Work out the database type and connection setup
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref DbType, ref DbConnectionString, pError);

                // Check whether error is encountered
                if (!pError.NoErrorStatus)
                {
                    return;
                }

                // Which kind of database type it is
                switch (DbType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        UpdateEmployeeTypeSQL(DbConnectionString, pTypeID, pTypeName, pDescription, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        UpdateEmployeeTypeOracle(DbConnectionString, pTypeID, pTypeName, pDescription, pError);
                        break;

                    case DATABASE_TYPE.SQLEXPRESS:
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // exception error message
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateEmployeeType exception: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// This function updates the employye type
        /// </summary>
        /// <param name="pConnectionString">connection string to database</param>
        /// <param name="pTypeID">Employee Type ID</param>
        /// <param name="pTypeName">Type name</param>
        /// <param name="pDescription">Type description</param>
        /// <param name="pError">error encountered</param>
        private static void UpdateEmployeeTypeSQL(string pConnectionString, int pTypeID, string pTypeName,
                                                string pDescription, AccessError pError)
        {
            SqlConnection thisConnection = new SqlConnection(pConnectionString);

            try
            {
                thisConnection.Open();

                // An ID that matches no row updates nothing and raises no error. Name uniqueness
                // is not enforced here.
                String selectString = "Update timeatt_emptype Set EmpTypeName = @TypeName, EmpTypeDesc = @Description" +
                                      " Where EmpTypeID = @TypeID";

                SqlCommand cmd = new SqlCommand(selectString, thisConnection);

                SqlParameter param = new SqlParameter("@TypeID", SqlDbType.Int);
                param.Value = pTypeID;
                cmd.Parameters.Add(param);

                param = new SqlParameter("@TypeName", SqlDbType.NVarChar, 50);
                param.Value = pTypeName;
                cmd.Parameters.Add(param);

                param = new SqlParameter("@Description", SqlDbType.NVarChar, 50);
                param.Value = pDescription;
                cmd.Parameters.Add(param);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateEmployeeTypeSQL exception: " + ex.Message);
                }
            }
            finally
            {
                thisConnection.Close();
            }
        }

        /// <summary>
        /// This function updates the employye type
        /// </summary>
        /// <param name="pConnectionString">connection string to database</param>
        /// <param name="pTypeID">Employee Type ID</param>
        /// <param name="pTypeName">Type name</param>
        /// <param name="pDescription">Type description</param>
        /// <param name="pError">error encountered</param>
        private static void UpdateEmployeeTypeOracle(String pConnectionString, int pTypeID, string pTypeName,
                                                   string pDescription, AccessError pError)
        {
            OracleConnection thisConnection = new OracleConnection(pConnectionString);

            try
            {
                thisConnection.Open();

                String selectString = "Update timeatt_emptype Set EmpTypeName = :TypeName, EmpTypeDesc = :Description" +
                                      " Where EmpTypeID = :TypeID";

                OracleCommand cmd = new OracleCommand(selectString, thisConnection);
                cmd.BindByName = true;

                // TypeID is added first but appears last in the statement. Binding by name is
                // turned on above, so the values are matched by name, not by position, and this
                // order does not affect which value goes where.
                OracleParameter param = new OracleParameter("TypeID", OracleDbType.Int32);
                param.Value = pTypeID;
                cmd.Parameters.Add(param);

                param = new OracleParameter("TypeName", OracleDbType.NVarchar2, 50);
                param.Value = pTypeName;
                cmd.Parameters.Add(param);

                param = new OracleParameter("Description", OracleDbType.NVarchar2, 50);
                param.Value = pDescription;
                cmd.Parameters.Add(param);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("UpdateEmployeeTypeOracle exception: " + ex.Message);
                }
            }
            finally
            {
                thisConnection.Close();
            }
        }

        /// <summary>
        /// This function deletes the employee type
        /// </summary>
        /// <param name="pTypeID">Employee Type ID</param>
        /// <param name="pError">error encountered</param>
        public static void DeleteEmployeeType(int pTypeID, AccessError pError)
        {
            // The delete always unlinks employees rather than refusing. Callers that want to block
            // deleting a category in use must call IsTypeLinkedToEmployee themselves.
            try
            {
                DATABASE_TYPE DbType = DATABASE_TYPE.SQLSERVER;
                string DbConnectionString = "";

                // Work out the database type and connection setup
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref DbType, ref DbConnectionString, pError);

                // Check whether error is encountered
                if (!pError.NoErrorStatus)
                {
                    return;
                }

                // Which kind of database type it is
                switch (DbType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        DeleteEmployeeTypeSQL(DbConnectionString, pTypeID, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        DeleteEmployeeTypeOracle(DbConnectionString, pTypeID, pError);
                        break;

                    case DATABASE_TYPE.SQLEXPRESS:
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // exception error message
                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteEmployeeType exception: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// This function deletes the employye type
        /// </summary>
        /// <param name="pConnectionString">connection string to database</param>
        /// <param name="pTypeID">Employee Type ID</param>
        /// <param name="pError">error encountered</param>
        private static void DeleteEmployeeTypeSQL(string pConnectionString, int pTypeID, AccessError pError)
        {
            SqlTransaction myTrans = null;
            SqlConnection thisConnection = new SqlConnection(pConnectionString);

            try
            {
                thisConnection.Open();

                String selectString;

                // Staff rows are cleared before the category row is removed, so no employee is
                // left pointing at a category that no longer exists. Both statements share one
                // transaction, so a failure in either leaves both tables as they were.
                selectString = "Update timeatt_useremp Set Emp_Type = null where Emp_Type = @TypeID";

                // The transaction starts only after Open succeeds. If Open throws, myTrans is
                // still null and the catch block skips the rollback.
                myTrans = thisConnection.BeginTransaction();
                SqlCommand cmd = new SqlCommand(selectString, thisConnection);
                cmd.Transaction = myTrans;

                SqlParameter param = new SqlParameter("@TypeID", SqlDbType.Int);
                param.Value = pTypeID;
                cmd.Parameters.Add(param);

                cmd.ExecuteNonQuery();

                // The same command object is reused for the second statement, so it keeps the
                // transaction set above. The parameters are cleared and re-added because the old
                // @TypeID would otherwise still be attached alongside the new one.
                selectString = "Delete timeatt_emptype Where EmpTypeID = @TypeID";
                cmd.CommandText = selectString;
                cmd.Parameters.Clear();

                param = new SqlParameter("@TypeID", SqlDbType.Int);
                param.Value = pTypeID;
                cmd.Parameters.Add(param);

                cmd.ExecuteNonQuery();

                // Nothing is kept until this commit. Deleting an ID that matches no rows still
                // commits, with zero rows changed in both tables.
                myTrans.Commit();
            }

            catch (Exception ex)
            {
                // myTrans is null only when Open or BeginTransaction failed, and in that case
                // there is nothing to roll back.
                if (myTrans != null)
                {
                    myTrans.Rollback();
                }

                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteEmployeeTypeSQL exception: " + ex.Message);
                }
            }
            finally
            {
                thisConnection.Close();
            }
        }

        /// <summary>
        /// This function deletes the employye type
        /// </summary>
        /// <param name="pConnectionString">connection string to database</param>
        /// <param name="pTypeID">Employee Type ID</param>
        /// <param name="pError">error encountered</param>
        private static void DeleteEmployeeTypeOracle(String pConnectionString, int pTypeID, AccessError pError)
        {
            OracleTransaction myTrans = null;
            OracleConnection thisConnection = new OracleConnection(pConnectionString);

            try
            {
                thisConnection.Open();

                String selectString;

                // This mirrors the SQL Server delete. Employees are unlinked first and the
                // category is then removed, both within one transaction that commits or rolls back
                // as a unit.
                selectString = "Update timeatt_useremp Set Emp_Type = null where Emp_Type = :TypeID";

                myTrans = thisConnection.BeginTransaction();
                OracleCommand cmd = new OracleCommand(selectString, thisConnection);
                cmd.Transaction = myTrans;

                OracleParameter param = new OracleParameter("TypeID", OracleDbType.Int32);
                param.Value = pTypeID;
                cmd.Parameters.Add(param);

                cmd.ExecuteNonQuery();

                // The command keeps the transaction from above. Clearing and re-adding the
                // parameter matters because Oracle parameters bind by position by default, so a
                // stale one would shift the binding.
                selectString = "Delete timeatt_emptype Where EmpTypeID = :TypeID";
                cmd.CommandText = selectString;
                cmd.Parameters.Clear();

                param = new OracleParameter("TypeID", OracleDbType.Int32);
                param.Value = pTypeID;
                cmd.Parameters.Add(param);

                cmd.ExecuteNonQuery();

                myTrans.Commit();
            }

            catch (Exception ex)
            {
                if (myTrans != null)
                {
                    // This rolls back the employee unlink together with the delete, so staff keep
                    // their category if the delete fails.
                    myTrans.Rollback();
                }

                if (pError != null)
                {
                    pError.SetErrorMessage("DeleteEmployeeTypeOracle exception: " + ex.Message);
                }
            }
            finally
            {
                thisConnection.Close();
            }
        }

        /// <summary>
        /// This function checks whether this employee type already linked to an employee
        /// </summary>
        /// <param name="pTypeID">Type ID</param>
        /// <param name="pError">error encountered</param>
        /// <returns>True if linked</returns>
        public static bool IsTypeLinkedToEmployee(int pTypeID, AccessError pError)
        {
            // This returns false on setup failure, on an exception, or on an unhandled database
            // type, so a false result must be read together with pError before deleting.
            bool retValue = false;

            try
            {
                DATABASE_TYPE DbType = DATABASE_TYPE.SQLSERVER;
                string DbConnectionString = "";

                // Work out the database type and connection setup
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref DbType, ref DbConnectionString, pError);

                // Check whether error is encountered
                if (!pError.NoErrorStatus)
                {
                    return retValue;
                }

                // Which kind of database type it is
                switch (DbType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        retValue = IsTypeLinkedToEmployeeSQL(DbConnectionString, pTypeID, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        retValue = IsTypeLinkedToEmployeeOracle(DbConnectionString, pTypeID, pError);
                        break;

                    case DATABASE_TYPE.SQLEXPRESS:
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // exception error message
                if (pError != null)
                {
                    pError.SetErrorMessage("IsTypeLinkedToEmployee exception: " + ex.Message);
                }
            }

            // return value
            return retValue;
        }

        /// <summary>
        /// This function checks whether this employee type already linked to an employee
        /// </summary>
        /// <param name="pConnectionString">connection string to database</param>
        /// <param name="pTypeID">Employee Type ID</param>
        /// <param name="pError">error encountered</param>
        /// <returns>True if linked</returns>
        private static bool IsTypeLinkedToEmployeeSQL(string pConnectionString, int pTypeID, AccessError pError)
        {
            bool retValue = false;

            SqlConnection thisConnection = new SqlConnection(pConnectionString);

            try
            {
                thisConnection.Open();

                // Every matching employee row is fetched only to test whether the count is greater
                // than zero.
                String selectString = "SELECT * FROM [timeatt_useremp] Where Emp_Type = @TypeID";

                SqlCommand cmd = new SqlCommand(selectString, thisConnection);
                SqlParameter param = new SqlParameter("@TypeID", SqlDbType.Int);
                param.Value = pTypeID;
                cmd.Parameters.Add(param);

                DataSet returnDs = new DataSet();
                SqlDataAdapter adpt = new SqlDataAdapter(cmd);
                adpt.Fill(returnDs);

                // Whether the employee type is linked
                if (returnDs.Tables[0].Rows.Count > 0)
                {
                    retValue = true;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("IsTypeLinkedToEmployeeSQL exception: " + ex.Message);
                }
            }
            finally
            {
                thisConnection.Close();
            }

            return retValue;
        }

        /// <summary>
        /// This function checks whether this employee type already linked to an employee
        /// </summary>
        /// <param name="pConnectionString">connection string to database</param>
        /// <param name="pTypeID">Employee Type ID</param>
        /// <param name="pError">error encountered</param>
        /// <returns>True if linked</returns>
        private static bool IsTypeLinkedToEmployeeOracle(String pConnectionString, int pTypeID, AccessError pError)
        {
            bool retValue = false;

            OracleConnection thisConnection = new OracleConnection(pConnectionString);

            try
            {
                thisConnection.Open();

                // The Oracle query has the same meaning as the SQL Server query; the table name is
                // simply written without the square brackets that only SQL Server uses.
                String selectString = "SELECT * FROM timeatt_useremp Where Emp_Type = :TypeID";

                OracleCommand cmd = new OracleCommand(selectString, thisConnection);
                OracleParameter param = new OracleParameter("TypeID", OracleDbType.Int32);
                param.Value = pTypeID;
                cmd.Parameters.Add(param);

                DataSet returnDs = new DataSet();
                OracleDataAdapter adpt = new OracleDataAdapter(cmd);
                adpt.Fill(returnDs);

                // Whether the employee type is linked
                if (returnDs.Tables[0].Rows.Count > 0)
                {
                    retValue = true;
                }
            }
            catch (Exception ex)
            {
                if (pError != null)
                {
                    pError.SetErrorMessage("IsTypeLinkedToEmployeeOracle exception: " + ex.Message);
                }
            }
            finally
            {
                thisConnection.Close();
            }

            return retValue;
        }
    }
}
