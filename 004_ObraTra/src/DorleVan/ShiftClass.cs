/*
 * Stores and reads shift definitions for a time-attendance database: the shift row, its optional
 * break, its time-rounding rules, and its per-day and overtime pay rates. Each public method is a
 * dispatcher. It asks ControlClass.GetDatabaseSetup for the REPORT database's type and connection
 * string, then hands the call to a private SQL Server twin or Oracle twin that runs the matching
 * statement in that provider's dialect. The twins open their own connection and close it in
 * finally. Exceptions are caught and recorded on the shared AccessError through SetErrorMessage,
 * and the method returns false, 1, an empty DataSet or nothing. AddShift and UpdateShift wrap
 * their multi-table writes in one transaction. GetNextShiftDayID and DeleteOvertimeShiftRate grow
 * and shrink a run of overtime slot numbers: negative for early overtime, positive otherwise.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Oracle.DataAccess.Client;
using ObraTra.Account;

namespace ObraTra.DorleVan
{
    /// <summary>
    /// All members are static and the class holds no fields, so every call stands alone and
    /// concurrent callers only meet in the database itself.
    /// </summary>
    public class ShiftClass
    {
        /// <summary>
        /// Returns true when at least one row of timeatt_empgroup_sch carries this Shift_ID. A
        /// setup failure, an unmatched database type or a query error also return false, so a
        /// caller deciding whether a shift may be removed must check pError to tell "not attached"
        /// from "could not check".
        /// </summary>
        public static bool IsShiftAttached(int pShiftID, AccessError pError)
        {
            // Default answer; only a successful query that finds a row changes it.
            bool vRetVal = false;

            try
            {
                // Starting values passed by ref to GetDatabaseSetup; the switch below acts on
                // whatever that call leaves in them.
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                // Every dispatcher in this class reads the same REPORT entry, so all shift, break,
                // round and rate tables are expected in one database of one type.
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                // Setup problems are reported through pError by GetDatabaseSetup, so this only
                // stops early and adds no message of its own. With a null pError the call ends up
                // in the catch below, which then records nothing, and the result is simply false.
                if (!pError.NoErrorStatus)
                    return false;


                // Only the two listed database types are handled; any other value leaves vRetVal
                // at false and writes no error.
                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        vRetVal = IsShiftAttachedSQL(vConnectionString, pShiftID, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        vRetVal = IsShiftAttachedOracle(vConnectionString, pShiftID, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                // The null test matters because this catch can also receive the exception raised
                // when pError itself is null.
                if (pError != null)
                    pError.SetErrorMessage("IsShiftAttached exception: " + ex.Message);
            }

            return vRetVal;
        }

        /// <summary>
        /// Decides by filling a DataSet with the full matching rows and testing the row count, so
        /// one link or many give the same true.
        /// </summary>
        private static bool IsShiftAttachedSQL(string pConnectionString, int pShiftID, AccessError pError)
        {
            bool vRetVal = false;
            // Created outside the try, so a malformed connection string throws from the
            // constructor straight to IsShiftAttached's catch and is reported under that method's
            // name.
            SqlConnection vCon = new SqlConnection(pConnectionString);


            try
            {
                vCon.Open();

                // The shift ID is bound as a typed parameter, not pasted into the text, so the
                // statement text is identical for every ID.
                string vSQLstmt = "SELECT * FROM [timeatt_empgroup_sch] Where Shift_ID = @ShiftID ";


                SqlCommand vCommand = new SqlCommand(vSQLstmt, vCon);

                SqlParameter sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                sqlParam.Value = pShiftID;
                vCommand.Parameters.Add(sqlParam);


                DataSet ds = new DataSet();
                SqlDataAdapter da = new SqlDataAdapter(vCommand);
                // Fill leaves an already open connection open, so the finally block below is what
                // releases it.
                da.Fill(ds);

                // For a SELECT, Fill adds a table even when no rows match, so Tables[0] exists
                // whenever Fill returned normally and zero rows means "not attached".
                if (ds.Tables[0].Rows.Count > 0)
                {
                    vRetVal = true;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("IsShiftAttachedSQL exception: " + ex.Message);
            }
            finally
            {
                // Runs on success and on failure; closing a connection whose Open failed does no
                // harm, so every path ends with the connection released.
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Oracle twin of IsShiftAttachedSQL with the same true-on-any-row rule; the placeholder
        /// carries a colon while the parameter name does not.
        /// </summary>
        private static bool IsShiftAttachedOracle(string pConnectionString, int pShiftID, AccessError pError)
        {
            bool vRetVal = false;
            OracleConnection vCon = new OracleConnection(pConnectionString);

            try
            {
                vCon.Open();

                // Unbracketed table name because square-bracket quoting is SQL Server syntax.
                string vSQLstmt = "SELECT * FROM timeatt_empgroup_sch Where Shift_ID = :ShiftID ";

                OracleCommand vCommand = new OracleCommand(vSQLstmt, vCon);

                // A single parameter, so the positional binding OracleCommand uses by default
                // cannot pair it with the wrong placeholder.
                OracleParameter vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                vOracleParam.Value = pShiftID;
                vCommand.Parameters.Add(vOracleParam);


                DataSet ds = new DataSet();
                OracleDataAdapter da = new OracleDataAdapter(vCommand);
                da.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    vRetVal = true;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("IsShiftAttachedOracle exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Answers whether a different shift already uses pShiftName. The row whose Shift_ID equals
        /// pShiftID is left out, so saving shift 7 under its own current name is not a duplicate,
        /// while a new shift passes an ID that matches no row and is checked against every name.
        /// Errors return false, the same as "no duplicate".
        /// </summary>
        public static bool IsShiftNameDuplicate(int pShiftID, string pShiftName, AccessError pError)
        {
            bool vRetVal = false;

            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                // Same setup step as the other dispatchers; a failure here returns false, which
                // reads like "name is free" unless pError is checked.
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                if (!pError.NoErrorStatus)
                    return false;


                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        vRetVal = IsShiftNameDuplicateSQL(vConnectionString, pShiftID, pShiftName, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        vRetVal = IsShiftNameDuplicateOracle(vConnectionString, pShiftID, pShiftName, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("IsShiftNameDuplicate exception: " + ex.Message);
            }

            return vRetVal;
        }

        /// <summary>
        /// SQL Server check behind IsShiftNameDuplicate; any returned row counts as a clash.
        /// </summary>
        private static bool IsShiftNameDuplicateSQL(string pConnectionString, int pShiftID, string pShiftName, AccessError pError)
        {
            bool vRetVal = false;
            SqlConnection vCon = new SqlConnection(pConnectionString);

            try
            {
                vCon.Open();

                // Two conditions: equal name and different ID. With shifts {3: 'Day', 7: 'Night'},
                // name 'Day' with ID 7 finds row 3 and returns true, while 'Day' with ID 3 finds
                // nothing and returns false. Whether 'day' matches 'Day' is left to the column's
                // collation.
                string vSQLstmt = "SELECT * FROM [timeatt_shifts] Where Shift_Name = @ShiftName And Shift_ID != @ShiftID ";

                SqlCommand vCommand = new SqlCommand(vSQLstmt, vCon);

                // Declared NVarChar with size 100, the same as AddShift and UpdateShift use when
                // writing Shift_Name, so the comparison sees text of the same shape the writers
                // store.
                SqlParameter sqlParam = new SqlParameter("@ShiftName", SqlDbType.NVarChar,100);
                sqlParam.Value = pShiftName;
                vCommand.Parameters.Add(sqlParam);

                // The variable is reused for the second parameter; the first one stays held by the
                // command's collection.
                sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                sqlParam.Value = pShiftID;
                vCommand.Parameters.Add(sqlParam);

                DataSet ds = new DataSet();
                SqlDataAdapter da = new SqlDataAdapter(vCommand);
                da.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    vRetVal = true;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("IsShiftNameDuplicateSQL exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Oracle twin of IsShiftNameDuplicateSQL with the same exclusion of the caller's own ID.
        /// </summary>
        private static bool IsShiftNameDuplicateOracle(string pConnectionString, int pShiftID, string pShiftName, AccessError pError)
        {
            bool vRetVal = false;
            OracleConnection vCon = new OracleConnection(pConnectionString);

            try
            {
                vCon.Open();

                // Oracle accepts != as well as SQL Server does, so the condition reads the same in
                // both twins.
                string vSQLstmt = "SELECT * FROM timeatt_shifts Where Shift_Name = :ShiftName And Shift_ID != :ShiftID ";

                OracleCommand vCommand = new OracleCommand(vSQLstmt, vCon);

                // Parameters are added in the order their placeholders appear, name first and ID
                // second, which positional binding needs.
                OracleParameter vOracleParam = new OracleParameter("ShiftName", OracleDbType.NVarchar2,100);
                vOracleParam.Value = pShiftName;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                vOracleParam.Value = pShiftID;
                vCommand.Parameters.Add(vOracleParam);

                DataSet ds = new DataSet();
                OracleDataAdapter da = new OracleDataAdapter(vCommand);
                da.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    vRetVal = true;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("IsShiftNameDuplicateOracle exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Creates one shift together with its optional break and its rounding rules. The private
        /// twin inserts the shift, takes the new key and writes the dependent rows with it before
        /// committing. Nothing is returned: callers learn of failure only through pError, and the
        /// twin rolls back whatever it had written.
        /// </summary>
        public static void AddShift(ShiftObject pShiftObj, ShiftBreakObject pShiftBreakObj, ShiftTimeRoundObject[] pShiftTimeRoundObjectList, AccessError pError)
        {
            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                // Setup failure returns with nothing written, so no connection or transaction is
                // ever opened in that case.
                if (!pError.NoErrorStatus)
                    return;


                // Any type other than the two cases falls through silently, writing nothing and
                // recording no error.
                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        AddShiftSQL(vConnectionString, pShiftObj, pShiftBreakObj, pShiftTimeRoundObjectList, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        AddShiftOracle(vConnectionString, pShiftObj, pShiftBreakObj, pShiftTimeRoundObjectList, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("AddShift exception: " + ex.Message);
            }

        }

        /// <summary>
        /// Writes up to three tables in one SqlTransaction. It inserts timeatt_shifts once,
        /// timeatt_shifts_break once when a break is given, and timeatt_shifts_round once per
        /// enabled rounding entry. Any exception rolls all of them back, so a failed call leaves
        /// none of these rows behind.
        /// </summary>
        private static void AddShiftSQL(string pConnectionString, ShiftObject pShiftObj, ShiftBreakObject pShiftBreakObj, ShiftTimeRoundObject[] pShiftTimeRoundObjectList, AccessError pError)
        {
            // Stays null until BeginTransaction succeeds, which lets the catch tell whether there
            // is anything to roll back; a failed Open reaches the catch with vTran still null.
            SqlTransaction vTran = null;
            SqlConnection vCon = new SqlConnection(pConnectionString);


            try
            {
                // The connection must be open before BeginTransaction, which needs a live
                // connection.
                vCon.Open();

                // Begun before the first insert; every statement below has to run inside it.
                vTran = vCon.BeginTransaction();

                // Two statements in one batch: the insert, then SCOPE_IDENTITY() copied into the
                // output parameter. SCOPE_IDENTITY returns the identity made by this insert in
                // this scope, so rows added at the same time by other sessions or by triggers
                // cannot change the key read back.
                string vSQLstmt = "Insert into timeatt_shifts (Shift_Name, Shift_Start, Shift_End, Shift_Mon, Shift_Tue, Shift_Wed, Shift_Thur, Shift_Fri, "
                    + "Shift_Sat, Shift_Sun, Shift_Hol, Start_Grace, End_Grace ) "
                    + "Values(@ShiftName, @StartDateTime, @EndDateTime, @Monday, @Tuesday, @Wednesday, @Thursday, @Friday, @Saturday, @Sunday, @Holiday, @StartGrace, @EndGrace) "
                    + "SET @ShiftID = SCOPE_IDENTITY()";


                SqlCommand vCommand = new SqlCommand(vSQLstmt, vCon);
                // SqlClient refuses to run a command on a connection with a pending local
                // transaction unless the command is enlisted in it. The same command object is
                // reused for every later statement, so this one assignment covers the break and
                // round inserts too.
                vCommand.Transaction = vTran;

                // The name is sent with a declared size of 100, matching the size
                // IsShiftNameDuplicate uses to compare names.
                SqlParameter sqlParam = new SqlParameter("@ShiftName", SqlDbType.NVarChar, 100);
                sqlParam.Value = pShiftObj.ShiftName;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@StartDateTime", SqlDbType.DateTime);
                sqlParam.Value = pShiftObj.StartDateTime;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@EndDateTime", SqlDbType.DateTime);
                sqlParam.Value = pShiftObj.EndDateTime;
                vCommand.Parameters.Add(sqlParam);

                // The seven weekday flags and the holiday flag are each sent as Bit, one on/off
                // value per day in the shift row.
                sqlParam = new SqlParameter("@Monday", SqlDbType.Bit);
                sqlParam.Value = pShiftObj.Monday;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@Tuesday", SqlDbType.Bit);
                sqlParam.Value = pShiftObj.Tuesday;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@Wednesday", SqlDbType.Bit);
                sqlParam.Value = pShiftObj.Wednesday;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@Thursday", SqlDbType.Bit);
                sqlParam.Value = pShiftObj.Thursday;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@Friday", SqlDbType.Bit);
                sqlParam.Value = pShiftObj.Friday;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@Saturday", SqlDbType.Bit);
                sqlParam.Value = pShiftObj.Saturday;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@Sunday", SqlDbType.Bit);
                sqlParam.Value = pShiftObj.Sunday;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@Holiday", SqlDbType.Bit);
                sqlParam.Value = pShiftObj.Holiday;
                vCommand.Parameters.Add(sqlParam);

                // Grace values are plain integers passed through as given; this layer checks
                // neither their range nor their unit.
                sqlParam = new SqlParameter("@StartGrace", SqlDbType.Int);
                sqlParam.Value = pShiftObj.StartGrace;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@EndGrace", SqlDbType.Int);
                sqlParam.Value = pShiftObj.EndGrace;
                vCommand.Parameters.Add(sqlParam);

                // Output-only parameter that receives the SET at the end of the batch; without it
                // the batch's @ShiftID would have no declaration.
                sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                sqlParam.Direction = ParameterDirection.Output;
                vCommand.Parameters.Add(sqlParam);

                // Runs the insert and the SET together; afterwards sqlParam still points at the
                // @ShiftID output parameter, which now holds the new key.
                vCommand.ExecuteNonQuery();

                // The cast works because the parameter is declared Int, so the value comes back as
                // an int. This ID becomes the Shift_ID of every break and round row written below.
                int vShiftID = (int)sqlParam.Value;

                //insert break
                if (pShiftBreakObj != null)
                {
                    // Only runs when a break object is passed; a shift saved with a null break
                    // simply has no row in timeatt_shifts_break.
                    vSQLstmt = "Insert into timeatt_shifts_break (Shift_ID, Break_StartDT, Break_EndDT, Break_Length )"
                        + "Values(@ShiftID, @StartDateTime, @EndDateTime, @BreakLength)";

                    // Clearing is required before reuse: otherwise the fourteen shift-insert
                    // parameters, including the output @ShiftID, would travel with the break
                    // insert and clash with its own @ShiftID.
                    vCommand.Parameters.Clear();
                    vCommand.CommandText = vSQLstmt;

                    // The break row is tied to the shift through the key read back from the batch
                    // above, not through any value in pShiftObj.
                    sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                    sqlParam.Value = vShiftID;
                    vCommand.Parameters.Add(sqlParam);

                    sqlParam = new SqlParameter("@StartDateTime", SqlDbType.DateTime);
                    sqlParam.Value = pShiftBreakObj.StartDateTime;
                    vCommand.Parameters.Add(sqlParam);

                    sqlParam = new SqlParameter("@EndDateTime", SqlDbType.DateTime);
                    sqlParam.Value = pShiftBreakObj.EndDateTime;
                    vCommand.Parameters.Add(sqlParam);

                    sqlParam = new SqlParameter("@BreakLength", SqlDbType.Int);
                    sqlParam.Value = pShiftBreakObj.BreakLength;
                    vCommand.Parameters.Add(sqlParam);

                    vCommand.ExecuteNonQuery();
                }

                //insert time round
                vSQLstmt = "Insert into timeatt_shifts_round (Round_ID, Shift_ID, Round_FromDT, Round_ToDT, Mid_Point, Round_Type, Round_Amount )"
                    + "Values(@RoundID, @ShiftID, @FromDateTime, @ToDateTime, @MidPoint, @RoundType, @Amount)";
                // The round statement text is set before the loop and reassigned on each pass,
                // because on the first pass CommandText may still hold the break insert. A null
                // list throws here, which rolls back the shift and break already inserted; an
                // empty list yields a shift with no rounding rows.
                foreach (ShiftTimeRoundObject vShiftTimeRoundObj in pShiftTimeRoundObjectList)
                {
                    // Disabled entries are skipped, so only active rounding rules get rows. Each
                    // stored row keeps the caller's RoundID, which UpdateShift later pairs with
                    // Shift_ID to find the same row again.
                    if (!vShiftTimeRoundObj.Disabled) //check if it is disabled
                    {
                        // Cleared on every pass so each insert carries exactly its own seven
                        // parameters.
                        vCommand.Parameters.Clear();
                        vCommand.CommandText = vSQLstmt;

                        // RoundID comes from the caller rather than from the database, so two
                        // entries with the same RoundID in one list produce two rows with the same
                        // pair of keys unless a table constraint refuses the second.
                        sqlParam = new SqlParameter("@RoundID", SqlDbType.Int);
                        sqlParam.Value = vShiftTimeRoundObj.RoundID;
                        vCommand.Parameters.Add(sqlParam);

                        // Every round row of this call shares the key read back from the shift
                        // insert.
                        sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                        sqlParam.Value = vShiftID;
                        vCommand.Parameters.Add(sqlParam);

                        sqlParam = new SqlParameter("@FromDateTime", SqlDbType.DateTime);
                        sqlParam.Value = vShiftTimeRoundObj.FromDateTime;
                        vCommand.Parameters.Add(sqlParam);

                        sqlParam = new SqlParameter("@ToDateTime", SqlDbType.DateTime);
                        sqlParam.Value = vShiftTimeRoundObj.ToDateTime;
                        vCommand.Parameters.Add(sqlParam);

                        sqlParam = new SqlParameter("@MidPoint", SqlDbType.Int);
                        sqlParam.Value = vShiftTimeRoundObj.MidPoint;
                        vCommand.Parameters.Add(sqlParam);

                        sqlParam = new SqlParameter("@RoundType", SqlDbType.Int);
                        sqlParam.Value = vShiftTimeRoundObj.RoundType;
                        vCommand.Parameters.Add(sqlParam);

                        sqlParam = new SqlParameter("@Amount", SqlDbType.Int);
                        sqlParam.Value = vShiftTimeRoundObj.Amount;
                        vCommand.Parameters.Add(sqlParam);

                        // Executed inside the shared transaction, so a failure on, say, the third
                        // rounding entry also undoes the shift, the break and the first two
                        // entries.
                        vCommand.ExecuteNonQuery();
                    }
                }

                // Commit is the last step, so the shift, its break and its rounds become permanent
                // together.
                vTran.Commit();
            }
            catch (Exception ex)
            {
                // The message is recorded before the rollback, so it survives even if Rollback
                // itself throws; such an exception leaves this method and is caught by AddShift.
                if (pError != null)
                    pError.SetErrorMessage("AddShiftSQL exception: " + ex.Message);

                // Non-null only once BeginTransaction returned; before that there is nothing to
                // undo.
                if (vTran != null)
                    vTran.Rollback();

            }
            finally
            {
                // Closing here also ends any transaction that is still pending on the connection.
                vCon.Close();
            }
        }

        /// <summary>
        /// Oracle twin of AddShiftSQL with the same three steps and the same rollback on error; day
        /// flags are bound as Int32 and dates as Date instead of Bit and DateTime.
        /// </summary>
        private static void AddShiftOracle(string pConnectionString, ShiftObject pShiftObj, ShiftBreakObject pShiftBreakObj, ShiftTimeRoundObject[] pShiftTimeRoundObjectList, AccessError pError)
        {
            OracleTransaction vTran = null;
            // Constructed outside the try, like the SQL twin's connection, so a constructor
            // failure is reported by AddShift rather than here.
            OracleConnection vCon = new OracleConnection(pConnectionString);


            try
            {
                vCon.Open();

                // Everything below runs inside this transaction, which is committed at the end or
                // rolled back in the catch.
                vTran = vCon.BeginTransaction();

                string vSQLstmt = "Insert into timeatt_shifts (Shift_Name, Shift_Start, Shift_End, Shift_Mon, Shift_Tue, Shift_Wed, Shift_Thur, Shift_Fri, "
                    + "Shift_Sat, Shift_Sun, Shift_Hol, Start_Grace, End_Grace ) "
                    + "Values(:ShiftName, :StartDateTime, :EndDateTime, :Monday, :Tuesday, :Wednesday, :Thursday, :Friday, :Saturday, :Sunday, :Holiday, :StartGrace, :EndGrace) "
                    + "SET :ShiftID = <the_sequence_you_created>.CURRVAL";


                OracleCommand vCommand = new OracleCommand(vSQLstmt, vCon);
                // Set once on the command that is reused for the break and round inserts, so all
                // of them join the same transaction.
                vCommand.Transaction = vTran;

                // Parameters are appended in the order of the column list because this command
                // keeps OracleCommand's default positional binding.
                OracleParameter vOracleParam = new OracleParameter("ShiftName", OracleDbType.NVarchar2,100);
                vOracleParam.Value = pShiftObj.ShiftName;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("StartDateTime", OracleDbType.Date);
                vOracleParam.Value = pShiftObj.StartDateTime;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("EndDateTime", OracleDbType.Date);
                vOracleParam.Value = pShiftObj.EndDateTime;
                vCommand.Parameters.Add(vOracleParam);

                // The day flags are bool values sent through Int32 parameters, since Oracle has no
                // bit column type.
                vOracleParam = new OracleParameter("Monday", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.Monday;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("Tuesday", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.Tuesday;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("Wednesday", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.Wednesday;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("Thursday", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.Thursday;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("Friday", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.Friday;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("Saturday", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.Saturday;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("Sunday", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.Sunday;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("Holiday", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.Holiday;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("StartGrace", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.StartGrace;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("EndGrace", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.EndGrace;
                vCommand.Parameters.Add(vOracleParam);

                // Declared as output, mirroring the SQL twin's key read-back.
                vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                vOracleParam.Direction = ParameterDirection.Output;
                vCommand.Parameters.Add(vOracleParam);

                vCommand.ExecuteNonQuery();

                int vShiftID = (int)vOracleParam.Value;

                //insert break
                if (pShiftBreakObj != null)
                {
                    // The same break insert as the SQL twin with colon placeholders, run only when
                    // a break object is passed.
                    vSQLstmt = "Insert into timeatt_shifts_break (Shift_ID, Break_StartDT, Break_EndDT, Break_Length )"
                        + "Values(:ShiftID, :StartDateTime, :EndDateTime, :BreakLength)";

                    // Cleared so the shift insert's parameters do not shift the positions of the
                    // four break parameters.
                    vCommand.Parameters.Clear();
                    vCommand.CommandText = vSQLstmt;

                    // Added first because :ShiftID is the first placeholder, keeping the
                    // positional order intact.
                    vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                    vOracleParam.Value = vShiftID;
                    vCommand.Parameters.Add(vOracleParam);

                    vOracleParam = new OracleParameter("StartDateTime", OracleDbType.Date);
                    vOracleParam.Value = pShiftBreakObj.StartDateTime;
                    vCommand.Parameters.Add(vOracleParam);

                    vOracleParam = new OracleParameter("EndDateTime", OracleDbType.Date);
                    vOracleParam.Value = pShiftBreakObj.EndDateTime;
                    vCommand.Parameters.Add(vOracleParam);

                    vOracleParam = new OracleParameter("BreakLength", OracleDbType.Int32);
                    vOracleParam.Value = pShiftBreakObj.BreakLength;
                    vCommand.Parameters.Add(vOracleParam);

                    vCommand.ExecuteNonQuery();
                }

                //insert time round
                vSQLstmt = "Insert into timeatt_shifts_round (Round_ID, Shift_ID, Round_FromDT, Round_ToDT, Mid_Point, Round_Type, Round_Amount )"
                    + "Values(:RoundID, :ShiftID, :FromDateTime, :ToDateTime, :MidPoint, :RoundType, :Amount)";
                // Same loop rule as the SQL twin: disabled entries are skipped and each stored row
                // carries the caller's RoundID and the new shift's ID.
                foreach (ShiftTimeRoundObject vShiftTimeRoundObj in pShiftTimeRoundObjectList)
                {
                    if (!vShiftTimeRoundObj.Disabled) //check if it is disabled
                    {
                        vCommand.Parameters.Clear();
                        vCommand.CommandText = vSQLstmt;

                        // Added in placeholder order, RoundID first, to suit positional binding.
                        vOracleParam = new OracleParameter("RoundID", OracleDbType.Int32);
                        vOracleParam.Value = vShiftTimeRoundObj.RoundID;
                        vCommand.Parameters.Add(vOracleParam);

                        vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                        vOracleParam.Value = vShiftID;
                        vCommand.Parameters.Add(vOracleParam);

                        vOracleParam = new OracleParameter("FromDateTime", OracleDbType.Date);
                        vOracleParam.Value = vShiftTimeRoundObj.FromDateTime;
                        vCommand.Parameters.Add(vOracleParam);

                        vOracleParam = new OracleParameter("ToDateTime", OracleDbType.Date);
                        vOracleParam.Value = vShiftTimeRoundObj.ToDateTime;
                        vCommand.Parameters.Add(vOracleParam);

                        vOracleParam = new OracleParameter("MidPoint", OracleDbType.Int32);
                        vOracleParam.Value = vShiftTimeRoundObj.MidPoint;
                        vCommand.Parameters.Add(vOracleParam);

                        vOracleParam = new OracleParameter("RoundType", OracleDbType.Int32);
                        vOracleParam.Value = vShiftTimeRoundObj.RoundType;
                        vCommand.Parameters.Add(vOracleParam);

                        vOracleParam = new OracleParameter("Amount", OracleDbType.Int32);
                        vOracleParam.Value = vShiftTimeRoundObj.Amount;
                        vCommand.Parameters.Add(vOracleParam);

                        vCommand.ExecuteNonQuery();
                    }
                }

                // Commit makes the shift, break and rounds permanent together, as in the SQL twin.
                vTran.Commit();
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("AddShiftOracle exception: " + ex.Message);

                // Rolls back only once the transaction has begun; an Open failure leaves vTran
                // null.
                if (vTran != null)
                    vTran.Rollback();

            }
            finally
            {
                // Releases the connection on every path.
                vCon.Close();
            }

                     
        }

        /// <summary>
        /// Returns every shift row, all columns, sorted by name. On failure the DataSet comes back
        /// with no tables at all, so callers reading Tables[0] must check pError or Tables.Count
        /// first.
        /// </summary>
        public static DataSet GetAllShifts(AccessError pError)
        {
            // Created up front so every path, the early return included, hands back a non-null
            // DataSet.
            DataSet vRetVal = new DataSet();

            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                if (!pError.NoErrorStatus)
                    return vRetVal;


                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        vRetVal = GetAllShiftsSQL(vConnectionString, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        vRetVal = GetAllShiftsOracle(vConnectionString, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetAllShifts exception: " + ex.Message);
            }

            return vRetVal;
        }

        /// <summary>
        /// Fixed text with no parameters; the server sorts by Shift_Name ascending, so the rows
        /// arrive already in display order.
        /// </summary>
        private static DataSet GetAllShiftsSQL(string pConnectionString, AccessError pError)
        {
            DataSet vRetVal = new DataSet();
            SqlConnection vCon = new SqlConnection(pConnectionString);

            try
            {
                vCon.Open();

                // SELECT * returns whatever columns timeatt_shifts has, so adding a column to the
                // table adds it to this result too.
                string vSQLstmt = "SELECT * FROM [timeatt_shifts] Order By Shift_Name asc";

                SqlCommand vCommand = new SqlCommand(vSQLstmt, vCon);

                SqlDataAdapter da = new SqlDataAdapter(vCommand);
                // Fill adds its table, named Table, to vRetVal; callers reach it as Tables[0].
                da.Fill(vRetVal);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetAllShiftsSQL exception: " + ex.Message);
            }
            finally
            {
                // Runs whether or not Fill succeeded.
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Oracle twin of GetAllShiftsSQL, running the same query without bracket quoting.
        /// </summary>
        private static DataSet GetAllShiftsOracle(string pConnectionString, AccessError pError)
        {
            DataSet vRetVal = new DataSet();
            OracleConnection vCon = new OracleConnection(pConnectionString);

            try
            {
                vCon.Open();

                // The same ascending name order as the SQL twin, so either database yields rows in
                // the same sequence for names that sort alike.
                string vSQLstmt = "SELECT * FROM timeatt_shifts Order By Shift_Name asc";

                OracleCommand vCommand = new OracleCommand(vSQLstmt, vCon);

                OracleDataAdapter da = new OracleDataAdapter(vCommand);
                da.Fill(vRetVal);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetAllShiftsOracle exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Fetches the shift row with this ID. A missing ID gives a table with zero rows, while a
        /// failure gives a DataSet with no tables.
        /// </summary>
        public static DataSet GetShiftByShiftID(int pShiftID, AccessError pError)
        {
            // Stays empty, with no tables, if setup fails or the database type matches neither
            // case.
            DataSet vRetVal = new DataSet();

            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                if (!pError.NoErrorStatus)
                    return vRetVal;


                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        vRetVal = GetShiftByShiftIDSQL(vConnectionString, pShiftID, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        vRetVal = GetShiftByShiftIDOracle(vConnectionString, pShiftID, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetShiftByShiftID exception: " + ex.Message);
            }

            return vRetVal;
        }

        /// <summary>
        /// SQL Server lookup of one shift by ID, returning every column of the matching row.
        /// </summary>
        private static DataSet GetShiftByShiftIDSQL(string pConnectionString, int pShiftID, AccessError pError)
        {
            DataSet vRetVal = new DataSet();
            SqlConnection vCon = new SqlConnection(pConnectionString);
            try
            {
                vCon.Open();

                // Filters by ID alone; callers read the shift's fields from the first row when
                // there is one.
                string vSQLstmt = "SELECT * FROM [timeatt_shifts] Where Shift_ID = @ShiftID";

                SqlCommand vCommand = new SqlCommand(vSQLstmt, vCon);

                SqlParameter sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                sqlParam.Value = pShiftID;
                vCommand.Parameters.Add(sqlParam);


                // Uses the parameterised command as the adapter's select command, so the bound ID
                // travels with it.
                SqlDataAdapter da = new SqlDataAdapter(vCommand);
                da.Fill(vRetVal);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetShiftByShiftIDSQL exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Oracle twin of GetShiftByShiftIDSQL with a colon placeholder.
        /// </summary>
        private static DataSet GetShiftByShiftIDOracle(string pConnectionString, int pShiftID, AccessError pError)
        {
            DataSet vRetVal = new DataSet();
            OracleConnection vCon = new OracleConnection(pConnectionString);

            try
            {
                vCon.Open();

                string vSQLstmt = "SELECT * FROM timeatt_shifts Where Shift_ID = :ShiftID";

                OracleCommand vCommand = new OracleCommand(vSQLstmt, vCon);

                // One parameter, so positional binding pairs it with the only placeholder.
                OracleParameter vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                vOracleParam.Value = pShiftID;
                vCommand.Parameters.Add(vOracleParam);


                OracleDataAdapter da = new OracleDataAdapter(vCommand);
                da.Fill(vRetVal);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetShiftByShiftIDOracle exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Returns the break rows of one shift. AddShift writes at most one, and UpdateShift
        /// updates in place or inserts only when none exists, so a shift written through this class
        /// has zero or one break row.
        /// </summary>
        public static DataSet GetBreakShiftByShiftID(int pShiftID, AccessError pError)
        {
            DataSet vRetVal = new DataSet();

            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                if (!pError.NoErrorStatus)
                    return vRetVal;


                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        vRetVal = GetBreakShiftByShiftIDSQL(vConnectionString, pShiftID, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        vRetVal = GetBreakShiftByShiftIDOracle(vConnectionString, pShiftID, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetBreakShiftByShiftID exception: " + ex.Message);
            }

            return vRetVal;
        }

        /// <summary>
        /// SQL Server read of timeatt_shifts_break for one Shift_ID.
        /// </summary>
        private static DataSet GetBreakShiftByShiftIDSQL(string pConnectionString, int pShiftID, AccessError pError)
        {
            DataSet vRetVal = new DataSet();
            SqlConnection vCon = new SqlConnection(pConnectionString);
            try
            {
                vCon.Open();

                // An empty table means the shift has no break, which is how a shift saved with a
                // null break object looks.
                string vSQLstmt = "SELECT * FROM [timeatt_shifts_break] Where Shift_ID = @ShiftID";

                SqlCommand vCommand = new SqlCommand(vSQLstmt, vCon);

                SqlParameter sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                sqlParam.Value = pShiftID;
                vCommand.Parameters.Add(sqlParam);


                SqlDataAdapter da = new SqlDataAdapter(vCommand);
                da.Fill(vRetVal);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetBreakShiftByShiftIDSQL exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Oracle twin of GetBreakShiftByShiftIDSQL.
        /// </summary>
        private static DataSet GetBreakShiftByShiftIDOracle(string pConnectionString, int pShiftID, AccessError pError)
        {
            DataSet vRetVal = new DataSet();
            OracleConnection vCon = new OracleConnection(pConnectionString);

            try
            {
                vCon.Open();

                // Same single-key filter as the SQL twin.
                string vSQLstmt = "SELECT * FROM timeatt_shifts_break Where Shift_ID = :ShiftID";

                OracleCommand vCommand = new OracleCommand(vSQLstmt, vCon);

                OracleParameter vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                vOracleParam.Value = pShiftID;
                vCommand.Parameters.Add(vOracleParam);


                OracleDataAdapter da = new OracleDataAdapter(vCommand);
                da.Fill(vRetVal);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetBreakShiftByShiftIDOracle exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Returns every rounding row stored for the shift, one per enabled RoundID the caller
        /// saved. Disabled entries have no rows, because AddShift skips them and UpdateShift
        /// deletes them.
        /// </summary>
        public static DataSet GetTimeRoundShiftByShiftID(int pShiftID, AccessError pError)
        {
            DataSet vRetVal = new DataSet();

            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                if (!pError.NoErrorStatus)
                    return vRetVal;


                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        vRetVal = GetTimeRoundShiftByShiftIDSQL(vConnectionString, pShiftID, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        vRetVal = GetTimeRoundShiftByShiftIDOracle(vConnectionString, pShiftID, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetTimeRoundShiftByShiftID exception: " + ex.Message);
            }

            return vRetVal;
        }

        private static DataSet GetTimeRoundShiftByShiftIDSQL(string pConnectionString, int pShiftID, AccessError pError)
        {
            DataSet vRetVal = new DataSet();
            SqlConnection vCon = new SqlConnection(pConnectionString);
            try
            {
                vCon.Open();

                // No ordering is requested, so callers that need the rounds in RoundID order have
                // to sort the table themselves.
                string vSQLstmt = "SELECT * FROM [timeatt_shifts_round] Where Shift_ID = @ShiftID";

                SqlCommand vCommand = new SqlCommand(vSQLstmt, vCon);

                SqlParameter sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                sqlParam.Value = pShiftID;
                vCommand.Parameters.Add(sqlParam);


                SqlDataAdapter da = new SqlDataAdapter(vCommand);
                da.Fill(vRetVal);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetTimeRoundShiftByShiftIDSQL exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Oracle twin of GetTimeRoundShiftByShiftIDSQL.
        /// </summary>
        private static DataSet GetTimeRoundShiftByShiftIDOracle(string pConnectionString, int pShiftID, AccessError pError)
        {
            DataSet vRetVal = new DataSet();
            OracleConnection vCon = new OracleConnection(pConnectionString);

            try
            {
                vCon.Open();

                string vSQLstmt = "SELECT * FROM timeatt_shifts_round Where Shift_ID = :ShiftID";

                OracleCommand vCommand = new OracleCommand(vSQLstmt, vCon);

                OracleParameter vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                vOracleParam.Value = pShiftID;
                vCommand.Parameters.Add(vOracleParam);


                OracleDataAdapter da = new OracleDataAdapter(vCommand);
                da.Fill(vRetVal);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetTimeRoundShiftByShiftIDOracle exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Brings an existing shift, identified by pShiftObj.ShiftID, in line with the passed
        /// objects in one transaction. It overwrites the shift row and makes the break row match
        /// pShiftBreakObj: update, insert, or delete when it is null. For each rounding entry it
        /// deletes, updates or inserts by RoundID. Rounding rows whose RoundID is absent from the
        /// list are left untouched.
        /// </summary>
        public static void UpdateShift(ShiftObject pShiftObj, ShiftBreakObject pShiftBreakObj, ShiftTimeRoundObject[] pShiftTimeRoundObjectList, AccessError pError)
        {
            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                // Setup failure returns with nothing changed, so the stored shift keeps its
                // previous state.
                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                if (!pError.NoErrorStatus)
                    return;


                // An unmatched database type changes nothing and records no error.
                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        UpdateShiftSQL(vConnectionString, pShiftObj, pShiftBreakObj, pShiftTimeRoundObjectList, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        UpdateShiftOracle(vConnectionString, pShiftObj, pShiftBreakObj, pShiftTimeRoundObjectList, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("UpdateShift exception: " + ex.Message);
            }

        }

        /// <summary>
        /// Each step chooses between update and insert by first selecting the existing row inside
        /// the same transaction, so the choice sees this transaction's own earlier writes.
        /// </summary>
        private static void UpdateShiftSQL(string pConnectionString, ShiftObject pShiftObj, ShiftBreakObject pShiftBreakObj, ShiftTimeRoundObject[] pShiftTimeRoundObjectList, AccessError pError)
        {
            // Null until BeginTransaction succeeds, which tells the catch whether a rollback is
            // possible.
            SqlTransaction vTran = null;
            SqlConnection vCon = new SqlConnection(pConnectionString);


            try
            {
                vCon.Open();

                // Opened before the shift update so the shift, break and round changes commit or
                // roll back together.
                vTran = vCon.BeginTransaction();

                //update shift
                string vSQLstmt = "Update timeatt_shifts Set Shift_Name = @ShiftName, Shift_Start = @StartDateTime, Shift_End = @EndDateTime, Shift_Mon = @Monday,"
                    + " Shift_Tue = @Tuesday, Shift_Wed = @Wednesday, Shift_Thur = @Thursday, Shift_Fri = @Friday, "
                    + "Shift_Sat = @Saturday, Shift_Sun = @Sunday, Shift_Hol = @Holiday, Start_Grace = @StartGrace, End_Grace = @EndGrace "
                    + "Where Shift_ID = @ShiftID";


                // The UPDATE overwrites all thirteen data columns from pShiftObj, so fields the
                // caller did not fill are written back as whatever the object holds. An ID that
                // matches no row updates nothing without raising an error.
                SqlCommand vCommand = new SqlCommand(vSQLstmt, vCon);
                // Enlisting the command is required while the transaction is pending, and it
                // carries over to every reuse of this command below.
                vCommand.Transaction = vTran;

                SqlParameter sqlParam = new SqlParameter("@ShiftName", SqlDbType.NVarChar, 100);
                sqlParam.Value = pShiftObj.ShiftName;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@StartDateTime", SqlDbType.DateTime);
                sqlParam.Value = pShiftObj.StartDateTime;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@EndDateTime", SqlDbType.DateTime);
                sqlParam.Value = pShiftObj.EndDateTime;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@Monday", SqlDbType.Bit);
                sqlParam.Value = pShiftObj.Monday;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@Tuesday", SqlDbType.Bit);
                sqlParam.Value = pShiftObj.Tuesday;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@Wednesday", SqlDbType.Bit);
                sqlParam.Value = pShiftObj.Wednesday;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@Thursday", SqlDbType.Bit);
                sqlParam.Value = pShiftObj.Thursday;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@Friday", SqlDbType.Bit);
                sqlParam.Value = pShiftObj.Friday;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@Saturday", SqlDbType.Bit);
                sqlParam.Value = pShiftObj.Saturday;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@Sunday", SqlDbType.Bit);
                sqlParam.Value = pShiftObj.Sunday;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@Holiday", SqlDbType.Bit);
                sqlParam.Value = pShiftObj.Holiday;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@StartGrace", SqlDbType.Int);
                sqlParam.Value = pShiftObj.StartGrace;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@EndGrace", SqlDbType.Int);
                sqlParam.Value = pShiftObj.EndGrace;
                vCommand.Parameters.Add(sqlParam);

                // Unlike AddShift, @ShiftID is an input here and comes from the object, since the
                // row already exists.
                sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                sqlParam.Value = pShiftObj.ShiftID;
                vCommand.Parameters.Add(sqlParam);

                vCommand.ExecuteNonQuery();

                //update break
                if (pShiftBreakObj != null)
                {
                    //check if record exists
                    vSQLstmt = "Select * from timeatt_shifts_break Where Shift_ID = @ShiftID";

                    // Clearing removes the fourteen shift-update parameters before the break
                    // lookup reuses the command.
                    vCommand.Parameters.Clear();
                    vCommand.CommandText = vSQLstmt;

                    sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                    sqlParam.Value = pShiftObj.ShiftID;
                    vCommand.Parameters.Add(sqlParam);

                    // A fresh DataSet, so the row count tested next reflects only this lookup.
                    DataSet ds = new DataSet();
                    // Building the adapter on vCommand keeps its Transaction setting; an adapter
                    // with a separate command lacking the transaction would be refused while the
                    // transaction is pending.
                    SqlDataAdapter da = new SqlDataAdapter(vCommand);
                    da.Fill(ds);

                    // Any existing break row means update. The UPDATE matches on Shift_ID only, so
                    // every break row of the shift receives the same values.
                    if (ds.Tables[0].Rows.Count > 0) //update
                    {
                        // Rewrites the start, end and length but keeps the Shift_ID link as it is.
                        vSQLstmt = "Update timeatt_shifts_break Set Break_StartDT = @StartDateTime, Break_EndDT = @EndDateTime, Break_Length = @BreakLength "
                                    + "Where Shift_ID = @ShiftID";

                        vCommand.Parameters.Clear();
                        vCommand.CommandText = vSQLstmt;

                        sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                        sqlParam.Value = pShiftObj.ShiftID;
                        vCommand.Parameters.Add(sqlParam);

                        sqlParam = new SqlParameter("@StartDateTime", SqlDbType.DateTime);
                        sqlParam.Value = pShiftBreakObj.StartDateTime;
                        vCommand.Parameters.Add(sqlParam);

                        sqlParam = new SqlParameter("@EndDateTime", SqlDbType.DateTime);
                        sqlParam.Value = pShiftBreakObj.EndDateTime;
                        vCommand.Parameters.Add(sqlParam);

                        sqlParam = new SqlParameter("@BreakLength", SqlDbType.Int);
                        sqlParam.Value = pShiftBreakObj.BreakLength;
                        vCommand.Parameters.Add(sqlParam);

                        vCommand.ExecuteNonQuery();
                    }
                    else // insert
                    {
                        // Reached when the shift had no break before, for example a shift first
                        // saved without one that is now given a break.
                        vSQLstmt = "Insert into timeatt_shifts_break (Shift_ID, Break_StartDT, Break_EndDT, Break_Length )"
                            + "Values(@ShiftID, @StartDateTime, @EndDateTime, @BreakLength)";

                        vCommand.Parameters.Clear();
                        vCommand.CommandText = vSQLstmt;

                        sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                        sqlParam.Value = pShiftObj.ShiftID;
                        vCommand.Parameters.Add(sqlParam);

                        sqlParam = new SqlParameter("@StartDateTime", SqlDbType.DateTime);
                        sqlParam.Value = pShiftBreakObj.StartDateTime;
                        vCommand.Parameters.Add(sqlParam);

                        sqlParam = new SqlParameter("@EndDateTime", SqlDbType.DateTime);
                        sqlParam.Value = pShiftBreakObj.EndDateTime;
                        vCommand.Parameters.Add(sqlParam);

                        sqlParam = new SqlParameter("@BreakLength", SqlDbType.Int);
                        sqlParam.Value = pShiftBreakObj.BreakLength;
                        vCommand.Parameters.Add(sqlParam);

                        vCommand.ExecuteNonQuery();
                    }

                }
                else //delete if exists
                {
                    // No break object means the shift should have none: any break row is deleted,
                    // and when there is none the DELETE simply affects nothing.
                    vSQLstmt = "Delete timeatt_shifts_break Where Shift_ID = @ShiftID";
                    vCommand.Parameters.Clear();
                    vCommand.CommandText = vSQLstmt;

                    sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                    sqlParam.Value = pShiftObj.ShiftID;
                    vCommand.Parameters.Add(sqlParam);

                    vCommand.ExecuteNonQuery();
                }

                //update time round
                foreach (ShiftTimeRoundObject vShiftTimeRoundObj in pShiftTimeRoundObjectList)
                {
                    // The delete is keyed by both Shift_ID and RoundID, so other shifts' rows with
                    // the same RoundID are untouched; a disabled entry that was never stored
                    // deletes nothing.
                    if (vShiftTimeRoundObj.Disabled) //delete if it is disabled
                    {
                        // The DELETE without FROM is T-SQL shorthand accepted by SQL Server.
                        vSQLstmt = "Delete timeatt_shifts_round Where Shift_ID = @ShiftID and Round_ID = @RoundID";

                        vCommand.Parameters.Clear();
                        vCommand.CommandText = vSQLstmt;

                        sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                        sqlParam.Value = pShiftObj.ShiftID;
                        vCommand.Parameters.Add(sqlParam);

                        sqlParam = new SqlParameter("@RoundID", SqlDbType.Int);
                        sqlParam.Value = vShiftTimeRoundObj.RoundID;
                        vCommand.Parameters.Add(sqlParam);

                        vCommand.ExecuteNonQuery();
                    }
                    else //update or add
                    {
                        // Existence check on the pair (Shift_ID, RoundID); its answer picks
                        // between the UPDATE and the INSERT below.
                        vSQLstmt = "Select * from timeatt_shifts_round Where Shift_ID = @ShiftID and Round_ID = @RoundID";

                        vCommand.Parameters.Clear();
                        vCommand.CommandText = vSQLstmt;

                        sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                        sqlParam.Value = pShiftObj.ShiftID;
                        vCommand.Parameters.Add(sqlParam);

                        sqlParam = new SqlParameter("@RoundID", SqlDbType.Int);
                        sqlParam.Value = vShiftTimeRoundObj.RoundID;
                        vCommand.Parameters.Add(sqlParam);

                        // A new DataSet per entry, so the row count tested below belongs to this
                        // RoundID only.
                        DataSet ds = new DataSet();
                        SqlDataAdapter da = new SqlDataAdapter(vCommand);
                        da.Fill(ds);

                        // Example: stored RoundIDs {1, 2} and a list holding 1 disabled, 2 enabled
                        // and 3 enabled. RoundID 1 is deleted above, 2 is updated here, and 3 is
                        // inserted in the else branch.
                        if (ds.Tables[0].Rows.Count > 0) //update
                        {
                            // The parameters are added in a different order from the placeholders,
                            // which works because SqlClient binds parameters by name.
                            vSQLstmt = "Update timeatt_shifts_round Set Round_FromDT = @FromDateTime, Round_ToDT = @ToDateTime, Mid_Point = @MidPoint, "
                                + "Round_Type = @RoundType, Round_Amount = @Amount Where Round_ID = @RoundID and Shift_ID = @ShiftID";

                            vCommand.Parameters.Clear();
                            vCommand.CommandText = vSQLstmt;

                            sqlParam = new SqlParameter("@RoundID", SqlDbType.Int);
                            sqlParam.Value = vShiftTimeRoundObj.RoundID;
                            vCommand.Parameters.Add(sqlParam);

                            sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                            sqlParam.Value = pShiftObj.ShiftID;
                            vCommand.Parameters.Add(sqlParam);

                            sqlParam = new SqlParameter("@FromDateTime", SqlDbType.DateTime);
                            sqlParam.Value = vShiftTimeRoundObj.FromDateTime;
                            vCommand.Parameters.Add(sqlParam);

                            sqlParam = new SqlParameter("@ToDateTime", SqlDbType.DateTime);
                            sqlParam.Value = vShiftTimeRoundObj.ToDateTime;
                            vCommand.Parameters.Add(sqlParam);

                            sqlParam = new SqlParameter("@MidPoint", SqlDbType.Int);
                            sqlParam.Value = vShiftTimeRoundObj.MidPoint;
                            vCommand.Parameters.Add(sqlParam);

                            sqlParam = new SqlParameter("@RoundType", SqlDbType.Int);
                            sqlParam.Value = vShiftTimeRoundObj.RoundType;
                            vCommand.Parameters.Add(sqlParam);

                            sqlParam = new SqlParameter("@Amount", SqlDbType.Int);
                            sqlParam.Value = vShiftTimeRoundObj.Amount;
                            vCommand.Parameters.Add(sqlParam);

                            vCommand.ExecuteNonQuery();
                        }
                        else //insert
                        {
                            // New rounding entries get rows keyed by the caller's RoundID and the
                            // existing Shift_ID, the same pair the lookup above searched for.
                            vSQLstmt = "Insert into timeatt_shifts_round (Round_ID, Shift_ID, Round_FromDT, Round_ToDT, Mid_Point, Round_Type, Round_Amount )"
                                    + "Values(@RoundID, @ShiftID, @FromDateTime, @ToDateTime, @MidPoint, @RoundType, @Amount)";


                            vCommand.Parameters.Clear();
                            vCommand.CommandText = vSQLstmt;

                            sqlParam = new SqlParameter("@RoundID", SqlDbType.Int);
                            sqlParam.Value = vShiftTimeRoundObj.RoundID;
                            vCommand.Parameters.Add(sqlParam);

                            sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                            sqlParam.Value = pShiftObj.ShiftID;
                            vCommand.Parameters.Add(sqlParam);

                            sqlParam = new SqlParameter("@FromDateTime", SqlDbType.DateTime);
                            sqlParam.Value = vShiftTimeRoundObj.FromDateTime;
                            vCommand.Parameters.Add(sqlParam);

                            sqlParam = new SqlParameter("@ToDateTime", SqlDbType.DateTime);
                            sqlParam.Value = vShiftTimeRoundObj.ToDateTime;
                            vCommand.Parameters.Add(sqlParam);

                            sqlParam = new SqlParameter("@MidPoint", SqlDbType.Int);
                            sqlParam.Value = vShiftTimeRoundObj.MidPoint;
                            vCommand.Parameters.Add(sqlParam);

                            sqlParam = new SqlParameter("@RoundType", SqlDbType.Int);
                            sqlParam.Value = vShiftTimeRoundObj.RoundType;
                            vCommand.Parameters.Add(sqlParam);

                            sqlParam = new SqlParameter("@Amount", SqlDbType.Int);
                            sqlParam.Value = vShiftTimeRoundObj.Amount;
                            vCommand.Parameters.Add(sqlParam);

                            vCommand.ExecuteNonQuery();
                        }
                    }
                }

                // Committed only after the shift, the break and every rounding entry are
                // processed; one failing entry undoes the whole update.
                vTran.Commit();
            }
            catch (Exception ex)
            {
                // The message is written before the rollback, so it is kept even if the rollback
                // itself throws and leaves this method.
                if (pError != null)
                    pError.SetErrorMessage("UpdateShiftSQL exception: " + ex.Message);

                // Skipped when the failure came before BeginTransaction, for example in Open.
                if (vTran != null)
                    vTran.Rollback();

            }
            finally
            {
                // Also ends any transaction still pending on the connection.
                vCon.Close();
            }
        }

        /// <summary>
        /// Oracle twin of UpdateShiftSQL with the same update, upsert and delete rules.
        /// </summary>
        private static void UpdateShiftOracle(string pConnectionString, ShiftObject pShiftObj, ShiftBreakObject pShiftBreakObj, ShiftTimeRoundObject[] pShiftTimeRoundObjectList, AccessError pError)
        {
            OracleTransaction vTran = null;
            OracleConnection vCon = new OracleConnection(pConnectionString);


            try
            {
                vCon.Open();

                // The shift update, the break step and every round step below share this one
                // transaction.
                vTran = vCon.BeginTransaction();

                //update shift
                string vSQLstmt = "Update timeatt_shifts Set Shift_Name = :ShiftName, Shift_Start = :StartDateTime, Shift_End = :EndDateTime, Shift_Mon = :Monday,"
                    + " Shift_Tue = :Tuesday, Shift_Wed = :Wednesday, Shift_Thur = :Thursday, Shift_Fri = :Friday, "
                    + "Shift_Sat = :Saturday, Shift_Sun = :Sunday, Shift_Hol = :Holiday, Start_Grace = :StartGrace, End_Grace = :EndGrace "
                    + "Where Shift_ID = :ShiftID";


                OracleCommand vCommand = new OracleCommand(vSQLstmt, vCon);
                // Binds parameters by name instead of by position, the OracleCommand default. The
                // command is reused for every later statement here, so the setting also covers the
                // break UPDATE and round UPDATE, whose parameters are added in a different order
                // from their placeholders; positional binding would pair those values with the
                // wrong placeholders.
                vCommand.BindByName = true;
                // Enlists the reused command, so the lookups and writes below run inside the
                // transaction.
                vCommand.Transaction = vTran;

                OracleParameter vOracleParam = new OracleParameter("ShiftName", OracleDbType.NVarchar2, 100);
                vOracleParam.Value = pShiftObj.ShiftName;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("StartDateTime", OracleDbType.Date);
                vOracleParam.Value = pShiftObj.StartDateTime;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("EndDateTime", OracleDbType.Date);
                vOracleParam.Value = pShiftObj.EndDateTime;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("Monday", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.Monday;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("Tuesday", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.Tuesday;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("Wednesday", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.Wednesday;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("Thursday", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.Thursday;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("Friday", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.Friday;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("Saturday", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.Saturday;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("Sunday", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.Sunday;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("Holiday", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.Holiday;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("StartGrace", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.StartGrace;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("EndGrace", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.EndGrace;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                vOracleParam.Value = pShiftObj.ShiftID;
                vCommand.Parameters.Add(vOracleParam);

                vCommand.ExecuteNonQuery();

                //update break
                if (pShiftBreakObj != null)
                {
                    //check if record exists
                    vSQLstmt = "Select * from timeatt_shifts_break Where Shift_ID = :ShiftID";

                    vCommand.Parameters.Clear();
                    vCommand.CommandText = vSQLstmt;

                    // Rebuilt after Clear; with name binding its position in the collection does
                    // not matter.
                    vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                    vOracleParam.Value = pShiftObj.ShiftID;
                    vCommand.Parameters.Add(vOracleParam);

                    // The adapter is built on the transaction's command, as in the SQL twin, so
                    // the lookup runs inside the open transaction.
                    DataSet ds = new DataSet();
                    OracleDataAdapter da = new OracleDataAdapter(vCommand);
                    da.Fill(ds);

                    // Same rule as the SQL twin: any existing break row means update, none means
                    // insert.
                    if (ds.Tables[0].Rows.Count > 0) //update
                    {
                        vSQLstmt = "Update timeatt_shifts_break Set Break_StartDT = :StartDateTime, Break_EndDT = :EndDateTime, Break_Length = :BreakLength "
                                    + "Where Shift_ID = :ShiftID";

                        vCommand.Parameters.Clear();
                        vCommand.CommandText = vSQLstmt;

                        vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                        vOracleParam.Value = pShiftObj.ShiftID;
                        vCommand.Parameters.Add(vOracleParam);

                        vOracleParam = new OracleParameter("StartDateTime", OracleDbType.Date);
                        vOracleParam.Value = pShiftBreakObj.StartDateTime;
                        vCommand.Parameters.Add(vOracleParam);

                        vOracleParam = new OracleParameter("EndDateTime", OracleDbType.Date);
                        vOracleParam.Value = pShiftBreakObj.EndDateTime;
                        vCommand.Parameters.Add(vOracleParam);

                        vOracleParam = new OracleParameter("BreakLength", OracleDbType.Int32);
                        vOracleParam.Value = pShiftBreakObj.BreakLength;
                        vCommand.Parameters.Add(vOracleParam);

                        vCommand.ExecuteNonQuery();
                    }
                    else // insert
                    {
                        vSQLstmt = "Insert into timeatt_shifts_break (Shift_ID, Break_StartDT, Break_EndDT, Break_Length )"
                            + "Values(:ShiftID, :StartDateTime, :EndDateTime, :BreakLength)";

                        vCommand.Parameters.Clear();
                        vCommand.CommandText = vSQLstmt;

                        vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                        vOracleParam.Value = pShiftObj.ShiftID;
                        vCommand.Parameters.Add(vOracleParam);

                        vOracleParam = new OracleParameter("StartDateTime", OracleDbType.Date);
                        vOracleParam.Value = pShiftBreakObj.StartDateTime;
                        vCommand.Parameters.Add(vOracleParam);

                        vOracleParam = new OracleParameter("EndDateTime", OracleDbType.Date);
                        vOracleParam.Value = pShiftBreakObj.EndDateTime;
                        vCommand.Parameters.Add(vOracleParam);

                        vOracleParam = new OracleParameter("BreakLength", OracleDbType.Int32);
                        vOracleParam.Value = pShiftBreakObj.BreakLength;
                        vCommand.Parameters.Add(vOracleParam);

                        vCommand.ExecuteNonQuery();
                    }

                }
                else //delete if exists
                {
                    // A null break object removes any stored break, the same as in the SQL twin.
                    vSQLstmt = "Delete timeatt_shifts_break Where Shift_ID = :ShiftID";
                    vCommand.Parameters.Clear();
                    vCommand.CommandText = vSQLstmt;

                    vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                    vOracleParam.Value = pShiftObj.ShiftID;
                    vCommand.Parameters.Add(vOracleParam);

                    vCommand.ExecuteNonQuery();
                }

                //update time round
                foreach (ShiftTimeRoundObject vShiftTimeRoundObj in pShiftTimeRoundObjectList)
                {
                    // Disabled entries delete their row by the (Shift_ID, RoundID) pair.
                    if (vShiftTimeRoundObj.Disabled) //delete if it is disabled
                    {
                        vSQLstmt = "Delete timeatt_shifts_round Where Shift_ID = :ShiftID and Round_ID = :RoundID";

                        vCommand.Parameters.Clear();
                        vCommand.CommandText = vSQLstmt;

                        vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                        vOracleParam.Value = pShiftObj.ShiftID;
                        vCommand.Parameters.Add(vOracleParam);

                        vOracleParam = new OracleParameter("RoundID", OracleDbType.Int32);
                        vOracleParam.Value = vShiftTimeRoundObj.RoundID;
                        vCommand.Parameters.Add(vOracleParam);

                        vCommand.ExecuteNonQuery();
                    }
                    else //update or add
                    {
                        // Lookup that decides between update and insert for this RoundID.
                        vSQLstmt = "Select * from timeatt_shifts_round Where Shift_ID = :ShiftID and Round_ID = :RoundID";

                        vCommand.Parameters.Clear();
                        vCommand.CommandText = vSQLstmt;

                        vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                        vOracleParam.Value = pShiftObj.ShiftID;
                        vCommand.Parameters.Add(vOracleParam);

                        vOracleParam = new OracleParameter("RoundID", OracleDbType.Int32);
                        vOracleParam.Value = vShiftTimeRoundObj.RoundID;
                        vCommand.Parameters.Add(vOracleParam);

                        DataSet ds = new DataSet();
                        OracleDataAdapter da = new OracleDataAdapter(vCommand);
                        da.Fill(ds);

                        // A row found means update; otherwise the entry is new and is inserted.
                        if (ds.Tables[0].Rows.Count > 0) //update
                        {
                            // The placeholder order differs from the order the parameters are
                            // added below; BindByName set above keeps them paired correctly.
                            vSQLstmt = "Update timeatt_shifts_round Set Round_FromDT = :FromDateTime, Round_ToDT = :ToDateTime, Mid_Point = :MidPoint, "
                                + "Round_Type = :RoundType, Round_Amount = :Amount Where Round_ID = :RoundID and Shift_ID = :ShiftID";

                            vCommand.Parameters.Clear();
                            vCommand.CommandText = vSQLstmt;

                            vOracleParam = new OracleParameter("RoundID", OracleDbType.Int32);
                            vOracleParam.Value = vShiftTimeRoundObj.RoundID;
                            vCommand.Parameters.Add(vOracleParam);

                            vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                            vOracleParam.Value = pShiftObj.ShiftID;
                            vCommand.Parameters.Add(vOracleParam);

                            vOracleParam = new OracleParameter("FromDateTime", OracleDbType.Date);
                            vOracleParam.Value = vShiftTimeRoundObj.FromDateTime;
                            vCommand.Parameters.Add(vOracleParam);

                            vOracleParam = new OracleParameter("ToDateTime", OracleDbType.Date);
                            vOracleParam.Value = vShiftTimeRoundObj.ToDateTime;
                            vCommand.Parameters.Add(vOracleParam);

                            vOracleParam = new OracleParameter("MidPoint", OracleDbType.Int32);
                            vOracleParam.Value = vShiftTimeRoundObj.MidPoint;
                            vCommand.Parameters.Add(vOracleParam);

                            vOracleParam = new OracleParameter("RoundType", OracleDbType.Int32);
                            vOracleParam.Value = vShiftTimeRoundObj.RoundType;
                            vCommand.Parameters.Add(vOracleParam);

                            vOracleParam = new OracleParameter("Amount", OracleDbType.Int32);
                            vOracleParam.Value = vShiftTimeRoundObj.Amount;
                            vCommand.Parameters.Add(vOracleParam);

                            vCommand.ExecuteNonQuery();
                        }
                        else //insert
                        {
                            vSQLstmt = "Insert into timeatt_shifts_round (Round_ID, Shift_ID, Round_FromDT, Round_ToDT, Mid_Point, Round_Type, Round_Amount )"
                                    + "Values(:RoundID, :ShiftID, :FromDateTime, :ToDateTime, :MidPoint, :RoundType, :Amount)";

                            vCommand.Parameters.Clear();
                            vCommand.CommandText = vSQLstmt;

                            vOracleParam = new OracleParameter("RoundID", OracleDbType.Int32);
                            vOracleParam.Value = vShiftTimeRoundObj.RoundID;
                            vCommand.Parameters.Add(vOracleParam);

                            vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                            vOracleParam.Value = pShiftObj.ShiftID;
                            vCommand.Parameters.Add(vOracleParam);

                            vOracleParam = new OracleParameter("FromDateTime", OracleDbType.Date);
                            vOracleParam.Value = vShiftTimeRoundObj.FromDateTime;
                            vCommand.Parameters.Add(vOracleParam);

                            vOracleParam = new OracleParameter("ToDateTime", OracleDbType.Date);
                            vOracleParam.Value = vShiftTimeRoundObj.ToDateTime;
                            vCommand.Parameters.Add(vOracleParam);

                            vOracleParam = new OracleParameter("MidPoint", OracleDbType.Int32);
                            vOracleParam.Value = vShiftTimeRoundObj.MidPoint;
                            vCommand.Parameters.Add(vOracleParam);

                            vOracleParam = new OracleParameter("RoundType", OracleDbType.Int32);
                            vOracleParam.Value = vShiftTimeRoundObj.RoundType;
                            vCommand.Parameters.Add(vOracleParam);

                            vOracleParam = new OracleParameter("Amount", OracleDbType.Int32);
                            vOracleParam.Value = vShiftTimeRoundObj.Amount;
                            vCommand.Parameters.Add(vOracleParam);

                            vCommand.ExecuteNonQuery();
                        }
                    }
                }

                // Commits only after every step has run, so a failure anywhere leaves the stored
                // shift as it was.
                vTran.Commit();
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("UpdateShiftSQL exception: " + ex.Message);

                if (vTran != null)
                    vTran.Rollback();

            }
            finally
            {
                vCon.Close();
            }

        }

        /// <summary>
        /// Deletes every shift whose ID is in the list with one DELETE on timeatt_shifts, with no
        /// transaction; the single statement either runs or fails as a whole. Errors come back only
        /// through pError.
        /// </summary>
        public static void DeleteShiftByShiftIDBatch(System.Collections.ArrayList pShiftIDList, AccessError pError)
        {
            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                // Setup failure returns with no rows deleted.
                if (!pError.NoErrorStatus)
                    return;


                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        DeleteShiftByShiftIDBatchSQL(vConnectionString, pShiftIDList, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        DeleteShiftByShiftIDBatchOracle(vConnectionString, pShiftIDList, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteShiftByShiftIDBatch exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds one parameter per list item and an IN list naming them, so any number of IDs fit
        /// into one statement while the values stay out of the SQL text.
        /// </summary>
        private static void DeleteShiftByShiftIDBatchSQL(string pConnectionString, System.Collections.ArrayList pShiftIDList, AccessError pError)
        {
            // Built outside the try, so a bad connection string surfaces in the dispatcher's
            // catch.
            SqlConnection vCon = new SqlConnection(pConnectionString);

            try
            {
                vCon.Open();

                SqlCommand vCommand = new SqlCommand();
                vCommand.Connection = vCon;

                // Collects the parameter names in list order, separated by commas.
                string vTempShiftIDString = "";
                bool vFirstTimeLoop = true;
                int vParamIndex = 0;
                foreach (object vShiftID in pShiftIDList)
                {
                    // Names are numbered from 0, so the list [5, 9, 12] yields @ShiftID0,
                    // @ShiftID1 and @ShiftID2, and the statement ends in
                    // (@ShiftID0,@ShiftID1,@ShiftID2).
                    string vParamName = "@ShiftID" + vParamIndex;
                    vParamIndex++;

                    // Each value is sent as its ToString text, so AddWithValue types the parameter
                    // as a string and the server converts it when comparing with Shift_ID. A null
                    // element throws on ToString and aborts the whole delete.
                    vCommand.Parameters.AddWithValue(vParamName, vShiftID.ToString());

                    // The first name goes in bare and later ones get a leading comma, so no stray
                    // comma is left at either end.
                    if (vFirstTimeLoop)
                    {
                        vTempShiftIDString = vParamName;
                        vFirstTimeLoop = false;
                    }
                    else
                        vTempShiftIDString = vTempShiftIDString + "," + vParamName;
                }

                // An empty list leaves the parentheses empty; the server rejects that statement
                // and the error reaches pError. Lists larger than SQL Server's limit of 2100
                // parameters per request fail the same way.
                string vSQLstmt = "Delete timeatt_shifts  Where Shift_ID in (" + vTempShiftIDString + ")";

                vCommand.CommandText = vSQLstmt;

                vCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteShiftByShiftIDBatchSQL exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

        }

        /// <summary>
        /// Oracle twin of DeleteShiftByShiftIDBatchSQL, building :ShiftID0, :ShiftID1 and so on in
        /// the same way.
        /// </summary>
        private static void DeleteShiftByShiftIDBatchOracle(string pConnectionString, System.Collections.ArrayList pShiftIDList, AccessError pError)
        {
            OracleConnection vCon = new OracleConnection(pConnectionString);

            try
            {
                vCon.Open();

                OracleCommand vCommand = new OracleCommand();
                vCommand.Connection = vCon;

                string vTempShiftIDString = "";
                bool vFirstTimeLoop = true;
                int vParamIndex = 0;
                foreach (object vShiftID in pShiftIDList)
                {
                    // Parameter names carry no colon; the colon is added only where the name is
                    // written into the SQL text.
                    string vParamName = "ShiftID" + vParamIndex;
                    vParamIndex++;

                    // Parameters are created from a name and a string value and added in the same
                    // order as their names appear in the IN list, which suits positional binding.
                    vCommand.Parameters.Add(new OracleParameter(vParamName, vShiftID.ToString()));

                    if (vFirstTimeLoop)
                    {
                        // The first entry is written as ':ShiftID0' and later ones are appended
                        // with ',:', giving for example (:ShiftID0,:ShiftID1).
                        vTempShiftIDString = ":" + vParamName;
                        vFirstTimeLoop = false;
                    }
                    else
                        vTempShiftIDString = vTempShiftIDString + ",:" + vParamName;
                }

                // As in the SQL twin, an empty list produces empty parentheses and the database
                // rejects the statement.
                string vSQLstmt = "Delete timeatt_shifts  Where Shift_ID in (" + vTempShiftIDString + ")";

                vCommand.CommandText = vSQLstmt;

                vCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteShiftByShiftIDBatchOracle exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

        }

        /// <summary>
        /// Returns two columns per shift, Shift_ID and a label named FormattedShiftName that joins
        /// the name with the start and end times, sorted by Shift_Name.
        /// </summary>
        public static DataSet GetAllShiftsForDropDownList(AccessError pError)
        {
            // Empty, with no tables, when setup fails.
            DataSet vRetVal = new DataSet();

            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                if (!pError.NoErrorStatus)
                    return vRetVal;


                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        vRetVal = GetAllShiftsForDropDownListSQL(vConnectionString, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        vRetVal = GetAllShiftsForDropDownListOracle(vConnectionString, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetAllShiftsForDropDownList exception: " + ex.Message);
            }

            return vRetVal;
        }

        /// <summary>
        /// SQL Server version of the label query; the times are cut to hours and minutes.
        /// </summary>
        private static DataSet GetAllShiftsForDropDownListSQL(string pConnectionString, AccessError pError)
        {
            DataSet vRetVal = new DataSet();
            SqlConnection vCon = new SqlConnection(pConnectionString);

            try
            {
                vCon.Open();

                // convert(varchar(5), x, 108) takes the hh:mi:ss text of style 108 and keeps five
                // characters, hh:mi, so a shift named Day running 08:30 to 17:00 becomes 'Day [
                // 08:30 -> 17:00 ]'. With SQL Server's default null handling, a null name, start
                // or end makes the whole label null.
                string vSQLstmt = "SELECT Shift_ID, Shift_Name + ' [ ' + convert(varchar(5),Shift_Start, 108) + ' -> ' + convert(varchar(5),Shift_End, 108) + ' ]' AS FormattedShiftName "
                    + "FROM [timeatt_shifts] Order By Shift_Name asc";

                SqlCommand vCommand = new SqlCommand(vSQLstmt, vCon);

                SqlDataAdapter da = new SqlDataAdapter(vCommand);
                da.Fill(vRetVal);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetAllShiftsForDropDownListSQL exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Oracle twin of the label query.
        /// </summary>
        private static DataSet GetAllShiftsForDropDownListOracle(string pConnectionString, AccessError pError)
        {
            DataSet vRetVal = new DataSet();
            OracleConnection vCon = new OracleConnection(pConnectionString);

            try
            {
                vCon.Open();

                // TO_CHAR without a format model renders dates in the session's NLS_DATE_FORMAT,
                // so the label's time part follows the Oracle session settings rather than a fixed
                // hh:mi. Oracle's || treats a null as empty text instead of nulling the whole
                // label.
                string vSQLstmt = "SELECT Shift_ID, Shift_Name || ' [ ' || TO_CHAR(Shift_Start) || ' -> ' || TO_CHAR(Shift_End) || ' ]' AS FormattedShiftName "
                    + "FROM timeatt_shifts Order By Shift_Name asc";

                OracleCommand vCommand = new OracleCommand(vSQLstmt, vCon);

                OracleDataAdapter da = new OracleDataAdapter(vCommand);
                da.Fill(vRetVal);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetAllShiftsForDropDownListOracle exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Inserts one pay-rate row for a shift, rate type, category and day slot. No existence
        /// check is made here; IsShiftRateExist tests the same four keys.
        /// </summary>
        public static void AddShiftRate(int pShiftID, int pRateTypeID, string pRateTypeString, string pShiftDayID, RateCategory pRateCategory, double pShiftRate, int pDuration, AccessError pError)
        {
            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                if (!pError.NoErrorStatus)
                    return;


                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        AddShiftRateSQL(vConnectionString, pShiftID, pRateTypeID, pRateTypeString, pShiftDayID, pRateCategory, pShiftRate, pDuration, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        AddShiftRateOracle(vConnectionString, pShiftID, pRateTypeID, pRateTypeString, pShiftDayID, pRateCategory, pShiftRate, pDuration, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("AddShiftRate exception: " + ex.Message);
            }
        }

        /// <summary>
        /// SQL Server insert of one rate row. pShiftDayID is the slot text, for example '3', which
        /// the rate queries label Wednesday when RateCategory is 1, or '-2', the second
        /// early-overtime slot GetNextShiftDayID hands out.
        /// </summary>
        private static void AddShiftRateSQL(string pConnectionString, int pShiftID, int pRateTypeID, string pRateTypeString, string pShiftDayID, RateCategory pRateCategory, double pShiftRate, int pDuration, AccessError pError)
        {
            SqlConnection vCon = new SqlConnection(pConnectionString);


            try
            {
                vCon.Open();

                // Seven columns, seven parameters, one row per call; the connection runs without a
                // transaction because this is a single statement.
                string vSQLstmt = "Insert into timeatt_shifts_rate (Shift_ID, Rate_Type_ID, Rate_Type, Order_Sh_Day_ID, RateCategory, Shift_Rate, Duration)"
                    + "Values(@ShiftID, @RateTypeID, @RateTypeString, @ShiftDayID, @RateCategory, @ShiftRate, @Duration)";


                SqlCommand vCommand = new SqlCommand(vSQLstmt, vCon);

                SqlParameter sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                sqlParam.Value = pShiftID;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@RateTypeID", SqlDbType.Int);
                sqlParam.Value = pRateTypeID;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@RateTypeString", SqlDbType.NVarChar, 100);
                sqlParam.Value = pRateTypeString;
                vCommand.Parameters.Add(sqlParam);

                // The slot text is declared with a size of four characters, enough for values such
                // as '7' or '-12'.
                sqlParam = new SqlParameter("@ShiftDayID", SqlDbType.NVarChar, 4);
                sqlParam.Value = pShiftDayID;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@RateCategory", SqlDbType.Int);
                // The enum is stored by its integer value; the rate queries compare RateCategory
                // with 1 to tell day rates from overtime.
                sqlParam.Value = (int)pRateCategory;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@ShiftRate", SqlDbType.Decimal);
                sqlParam.Value = pShiftRate;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@Duration", SqlDbType.Int);
                sqlParam.Value = pDuration;
                vCommand.Parameters.Add(sqlParam);

                vCommand.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("AddShiftRateSQL exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }
        }

        /// <summary>
        /// Oracle twin of AddShiftRateSQL; the rate is bound as Double here instead of Decimal.
        /// </summary>
        private static void AddShiftRateOracle(string pConnectionString, int pShiftID, int pRateTypeID, string pRateTypeString, string pShiftDayID, RateCategory pRateCategory, double pShiftRate, int pDuration, AccessError pError)
        {
            OracleConnection vCon = new OracleConnection(pConnectionString);


            try
            {
                vCon.Open();

                // Placeholders follow the column order, and the parameters below are added in that
                // same order for positional binding.
                string vSQLstmt = "Insert into timeatt_shifts_rate (Shift_ID, Rate_Type_ID, Rate_Type, Order_Sh_Day_ID, RateCategory, Shift_Rate, Duration)"
                    + "Values(:ShiftID, :RateTypeID, :RateTypeString, :ShiftDayID, :RateCategory, :ShiftRate, :Duration)";


                OracleCommand vCommand = new OracleCommand(vSQLstmt, vCon);

                OracleParameter vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                vOracleParam.Value = pShiftID;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("RateTypeID", OracleDbType.Int32);
                vOracleParam.Value = pRateTypeID;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("RateTypeString", OracleDbType.NVarchar2, 100);
                vOracleParam.Value = pRateTypeString;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("ShiftDayID", OracleDbType.NVarchar2, 4);
                vOracleParam.Value = pShiftDayID;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("RateCategory", OracleDbType.Int32);
                vOracleParam.Value = (int)pRateCategory;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("ShiftRate", OracleDbType.Double);
                vOracleParam.Value = pShiftRate;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("Duration", OracleDbType.Int32);
                vOracleParam.Value = pDuration;
                vCommand.Parameters.Add(vOracleParam);

                vCommand.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("AddShiftRateOracle exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }
        }

        /// <summary>
        /// Removes every rate row of one shift, rate type and category across all day slots; the
        /// five-argument overload further down narrows this to one slot.
        /// </summary>
        public static void DeleteShiftRate(int pShiftID, int pRateTypeID, RateCategory pRateCategory, AccessError pError)
        {
            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                if (!pError.NoErrorStatus)
                    return;


                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        DeleteShiftRateSQL(vConnectionString, pShiftID, pRateTypeID, pRateCategory, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        DeleteShiftRateOracle(vConnectionString, pShiftID, pRateTypeID, pRateCategory, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteShiftRate exception: " + ex.Message);
            }
        }

        /// <summary>
        /// SQL Server delete on three keys.
        /// </summary>
        private static void DeleteShiftRateSQL(string pConnectionString, int pShiftID, int pRateTypeID, RateCategory pRateCategory, AccessError pError)
        {
            SqlConnection vCon = new SqlConnection(pConnectionString);

            try
            {
                vCon.Open();

                // Example: with slots '0' to '7' stored for shift 4, type 2 and category 1, all
                // eight rows are deleted in one statement.
                string vSQLstmt = "Delete timeatt_shifts_rate Where Shift_ID = @ShiftID And Rate_Type_ID = @RateTypeID And RateCategory = @RateCategory";
                SqlCommand vCommand = new SqlCommand(vSQLstmt, vCon);

                SqlParameter sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                sqlParam.Value = pShiftID;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@RateTypeID", SqlDbType.Int);
                sqlParam.Value = pRateTypeID;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@RateCategory", SqlDbType.Int);
                sqlParam.Value = (int)pRateCategory;
                vCommand.Parameters.Add(sqlParam);

                vCommand.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteShiftRateSQL exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }
        }

        /// <summary>
        /// Oracle twin of DeleteShiftRateSQL.
        /// </summary>
        private static void DeleteShiftRateOracle(string pConnectionString, int pShiftID, int pRateTypeID, RateCategory pRateCategory, AccessError pError)
        {
            OracleConnection vCon = new OracleConnection(pConnectionString);

            try
            {
                vCon.Open();

                // Three placeholders in the same order the parameters are added below.
                string vSQLstmt = "Delete timeatt_shifts_rate Where Shift_ID = :ShiftID And Rate_Type_ID = :RateTypeID And RateCategory = :RateCategory";
                OracleCommand vCommand = new OracleCommand(vSQLstmt, vCon);

                OracleParameter vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                vOracleParam.Value = pShiftID;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("RateTypeID", OracleDbType.Int32);
                vOracleParam.Value = pRateTypeID;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("RateCategory", OracleDbType.Int32);
                vOracleParam.Value = (int)pRateCategory;
                vCommand.Parameters.Add(vOracleParam);

                vCommand.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteShiftRateOracle exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }
        }

        /// <summary>
        /// Returns the matching rate rows with two computed columns added: WkDay, a day name or
        /// 'OT', and Rate_Type_Nm, the rate type's name from timeatt_misctype.
        /// </summary>
        public static DataSet GetShiftRate(int pShiftID, int pRateTypeID, RateCategory pRateCategory, AccessError pError)
        {
            DataSet vRetVal = new DataSet();

            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                if (!pError.NoErrorStatus)
                    return vRetVal;


                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        vRetVal = GetShiftRateSQL(vConnectionString, pShiftID, pRateTypeID, pRateCategory, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        vRetVal = GetShiftRateOracle(vConnectionString, pShiftID, pRateTypeID, pRateCategory, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetShiftRate exception: " + ex.Message);
            }

            return vRetVal;
        }

        /// <summary>
        /// SQL Server query joining the rate table to the shift and rate-type tables for display.
        /// </summary>
        private static DataSet GetShiftRateSQL(string pConnectionString, int pShiftID, int pRateTypeID, RateCategory pRateCategory, AccessError pError)
        {
            DataSet vRetVal = new DataSet();
            SqlConnection vCon = new SqlConnection(pConnectionString);

            try
            {
                vCon.Open();

                // WkDay: when RateCategory is 1, slot 0 maps to Sunday, 1 to Monday and so on
                // through 6 Saturday, 7 maps to Holiday, and any other slot to an empty string;
                // any other category gives 'OT'. So category 1 with slot '3' shows Wednesday, and
                // category 2 with slot '-1' shows OT. The inner joins drop rate rows whose shift
                // or rate type has no match, and the rate table is named with database and schema,
                // so it is read from that database whatever the connection's default is.
                string vSQLstmt = "SELECT sr.* ,sh.Shift_Name  , (case sr.RateCategory when '1' then (Case sr.Order_sh_day_id " +
                    "when '0' then 'Sunday' " +
                    "when '1'" +
                    "then 'Monday' "+
                    "when '2'" +
                    "then 'Tuesday' " +
                    "when '3'" +
                    "then 'Wednesday' " +
                    "when '4'" +
                    "then 'Thursday' " +
		            "when '5'" +
		            "then 'Friday' "+
                    "when '6'" +
                    "then 'Saturday' "+
                    "when '7'" +
                    "then 'Holiday' "+
                    "else '' " +
                    "end) "+
                    "else 'OT' " +
                    "end) " +

                    "as WkDay " +
                    ",rt.Misc_Type as Rate_Type_Nm " +

                    "FROM [belsanix_reporting].[dbo].[timeatt_shifts_rate] sr " +
                    "inner join dbo.timeatt_shifts sh " +
                    "on sr.Shift_ID = sh.Shift_ID " +
                    "inner join (select * from dbo.timeatt_misctype where Misc_ID = 'rtp') rt " +
                    "on rt.Misc_TypeID = sr.Rate_Type_ID " +
                    "Where sr.Shift_ID = @ShiftID And Rate_Type_ID = @RateTypeID And RateCategory = @RateCategory";

                SqlCommand vCommand = new SqlCommand(vSQLstmt, vCon);

                SqlParameter sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                sqlParam.Value = pShiftID;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@RateTypeID", SqlDbType.Int);
                sqlParam.Value = pRateTypeID;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@RateCategory", SqlDbType.Int);
                sqlParam.Value = (int)pRateCategory;
                vCommand.Parameters.Add(sqlParam);

                SqlDataAdapter da = new SqlDataAdapter(vCommand);
                da.Fill(vRetVal);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetShiftRateSQL exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Oracle twin of GetShiftRateSQL, building the same WkDay and Rate_Type_Nm columns.
        /// </summary>
        private static DataSet GetShiftRateOracle(string pConnectionString, int pShiftID, int pRateTypeID, RateCategory pRateCategory, AccessError pError)
        {
            DataSet vRetVal = new DataSet();
            OracleConnection vCon = new OracleConnection(pConnectionString);

            try
            {
                vCon.Open();

                string vSQLstmt = "SELECT sr.* ,sh.Shift_Name  , (case sr.RateCategory when '1' then (Case sr.Order_sh_day_id " +
                    "when '0' then 'Sunday' " +
                    "when '1'" +
                    "then 'Monday' " +
                    "when '2'" +
                    "then 'Tuesday' " +
                    "when '3'" +
                    "then 'Wednesday' " +
                    "when '4'" +
                    "then 'Thursday' " +
                    "when '5'" +
                    "then 'Friday' " +
                    "when '6'" +
                    "then 'Saturday' " +
                    "when '7'" +
                    "then 'Holiday' " +
                    "else '' " +
                    "end) " +
                    "else 'OT' " +
                    "end) " +

                    "as WkDay " +
                    ",rt.Misc_Type as Rate_Type_Nm " +

                    "FROM belsanix_reporting.timeatt_shifts_rate sr " +
                    "inner join dbo.timeatt_shifts sh " +
                    "on sr.Shift_ID = sh.Shift_ID " +
                    "inner join (select * from dbo.timeatt_misctype where Misc_ID = 'rtp') rt " +
                    "on rt.Misc_TypeID = sr.Rate_Type_ID " +
                    "Where sr.Shift_ID = :ShiftID And Rate_Type_ID = :RateTypeID And RateCategory = :RateCategory";

                OracleCommand vCommand = new OracleCommand(vSQLstmt, vCon);

                OracleParameter vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                vOracleParam.Value = pShiftID;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("RateTypeID", OracleDbType.Int32);
                vOracleParam.Value = pRateTypeID;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("RateCategory", OracleDbType.Int32);
                vOracleParam.Value = (int)pRateCategory;
                vCommand.Parameters.Add(vOracleParam);

                OracleDataAdapter da = new OracleDataAdapter(vCommand);
                da.Fill(vRetVal);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetShiftRateOracle exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Overload that also matches Order_Sh_Day_ID, so it removes only the rows of one day slot;
        /// it dispatches to the private overloads that take the extra pShiftDayID.
        /// </summary>
        public static void DeleteShiftRate(int pShiftID, int pRateTypeID, RateCategory pRateCategory, string pShiftDayID, AccessError pError)
        {
            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                if (!pError.NoErrorStatus)
                    return;


                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        DeleteShiftRateSQL(vConnectionString, pShiftID, pRateTypeID, pRateCategory, pShiftDayID, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        DeleteShiftRateOracle(vConnectionString, pShiftID, pRateTypeID, pRateCategory, pShiftDayID, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteShiftRate(2) exception: " + ex.Message);
            }
        }

        /// <summary>
        /// SQL Server delete on four keys.
        /// </summary>
        private static void DeleteShiftRateSQL(string pConnectionString, int pShiftID, int pRateTypeID, RateCategory pRateCategory, string pShiftDayID, AccessError pError)
        {
            SqlConnection vCon = new SqlConnection(pConnectionString);

            try
            {
                vCon.Open();

                // The slot is compared as text, bound as NVarChar of size 4, like the value
                // AddShiftRate stores.
                string vSQLstmt = "Delete timeatt_shifts_rate Where Shift_ID = @ShiftID And Rate_Type_ID = @RateTypeID And RateCategory = @RateCategory And Order_Sh_Day_ID = @ShiftDayID";

                SqlCommand vCommand = new SqlCommand(vSQLstmt, vCon);

                SqlParameter sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                sqlParam.Value = pShiftID;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@RateTypeID", SqlDbType.Int);
                sqlParam.Value = pRateTypeID;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@RateCategory", SqlDbType.Int);
                sqlParam.Value = (int)pRateCategory;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@ShiftDayID", SqlDbType.NVarChar, 4);
                sqlParam.Value = pShiftDayID;
                vCommand.Parameters.Add(sqlParam);

                vCommand.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteShiftRateSQL(2) exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }
        }

        /// <summary>
        /// Oracle twin of the four-key delete.
        /// </summary>
        private static void DeleteShiftRateOracle(string pConnectionString, int pShiftID, int pRateTypeID, RateCategory pRateCategory, string pShiftDayID, AccessError pError)
        {
            OracleConnection vCon = new OracleConnection(pConnectionString);

            try
            {
                vCon.Open();

                // Four placeholders, matched by position to the four parameters added below in the
                // same order.
                string vSQLstmt = "Delete timeatt_shifts_rate Where Shift_ID = :ShiftID And Rate_Type_ID = :RateTypeID And RateCategory = :RateCategory And Order_Sh_Day_ID = :ShiftDayID";

                OracleCommand vCommand = new OracleCommand(vSQLstmt, vCon);

                OracleParameter vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                vOracleParam.Value = pShiftID;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("RateTypeID", OracleDbType.Int32);
                vOracleParam.Value = pRateTypeID;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("RateCategory", OracleDbType.Int32);
                vOracleParam.Value = (int)pRateCategory;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("ShiftDayID", OracleDbType.NVarchar2, 4);
                vOracleParam.Value = pShiftDayID;
                vCommand.Parameters.Add(vOracleParam);

                vCommand.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteShiftRateOracle(2) exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }
        }

        /// <summary>
        /// True when a rate row already exists for the same shift, rate type, category and slot,
        /// the four values AddShiftRate writes. Failures also read as false.
        /// </summary>
        public static bool IsShiftRateExist(int pShiftID, int pRateTypeID, RateCategory pRateCategory, string pShiftDayID, AccessError pError)
        {
            bool vRetVal = false;

            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                if (!pError.NoErrorStatus)
                    return false;


                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        vRetVal = IsShiftRateExistSQL(vConnectionString, pShiftID, pRateTypeID, pRateCategory, pShiftDayID, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        vRetVal = IsShiftRateExistOracle(vConnectionString, pShiftID, pRateTypeID, pRateCategory, pShiftDayID, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("IsShiftRateExist exception: " + ex.Message);
            }

            return vRetVal;
        }

        /// <summary>
        /// SQL Server check on four keys.
        /// </summary>
        private static bool IsShiftRateExistSQL(string pConnectionString, int pShiftID, int pRateTypeID, RateCategory pRateCategory, string pShiftDayID, AccessError pError)
        {
            bool vRetVal = false;
            SqlConnection vCon = new SqlConnection(pConnectionString);

            try
            {
                vCon.Open();

                string vSQLstmt = "SELECT * FROM [timeatt_shifts_rate] Where Shift_ID = @ShiftID And Rate_Type_ID = @RateTypeID And RateCategory = @RateCategory And Order_Sh_Day_ID = @ShiftDayID";

                SqlCommand vCommand = new SqlCommand(vSQLstmt, vCon);

                SqlParameter sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                sqlParam.Value = pShiftID;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@RateTypeID", SqlDbType.Int);
                sqlParam.Value = pRateTypeID;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@RateCategory", SqlDbType.Int);
                sqlParam.Value = (int)pRateCategory;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@ShiftDayID", SqlDbType.NVarChar, 4);
                sqlParam.Value = pShiftDayID;
                vCommand.Parameters.Add(sqlParam);

                DataSet ds = new DataSet();
                SqlDataAdapter da = new SqlDataAdapter(vCommand);
                da.Fill(ds);

                // Any matching row counts; duplicate rows for the same keys still give just true.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    vRetVal = true;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("IsShiftRateExistSQL exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Oracle twin of IsShiftRateExistSQL.
        /// </summary>
        private static bool IsShiftRateExistOracle(string pConnectionString, int pShiftID, int pRateTypeID, RateCategory pRateCategory, string pShiftDayID, AccessError pError)
        {
            bool vRetVal = false;
            OracleConnection vCon = new OracleConnection(pConnectionString);

            try
            {
                vCon.Open();

                // The same four-key filter as the SQL twin, in placeholder order matching the
                // parameters below.
                string vSQLstmt = "SELECT * FROM timeatt_shifts_rate Where Shift_ID = :ShiftID And Rate_Type_ID = :RateTypeID And RateCategory = :RateCategory And Order_Sh_Day_ID = :ShiftDayID";

                OracleCommand vCommand = new OracleCommand(vSQLstmt, vCon);

                OracleParameter vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                vOracleParam.Value = pShiftID;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("RateTypeID", OracleDbType.Int32);
                vOracleParam.Value = pRateTypeID;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("RateCategory", OracleDbType.Int32);
                vOracleParam.Value = (int)pRateCategory;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("ShiftDayID", OracleDbType.NVarchar2, 4);
                vOracleParam.Value = pShiftDayID;
                vCommand.Parameters.Add(vOracleParam);

                DataSet ds = new DataSet();
                OracleDataAdapter da = new OracleDataAdapter(vCommand);
                da.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    vRetVal = true;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("IsShiftRateExistOracle exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Deletes rate rows by their SID column in one statement, building its parameter list the
        /// same way DeleteShiftByShiftIDBatch does.
        /// </summary>
        public static void DeleteRateBySIDBatch(System.Collections.ArrayList pSIDList, AccessError pError)
        {
            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                if (!pError.NoErrorStatus)
                    return;


                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        DeleteRateBySIDBatchSQL(vConnectionString, pSIDList, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        DeleteRateBySIDBatchOracle(vConnectionString, pSIDList, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteRateBySIDBatch exception: " + ex.Message);
            }
        }

        /// <summary>
        /// SQL Server delete by SID list.
        /// </summary>
        private static void DeleteRateBySIDBatchSQL(string pConnectionString, System.Collections.ArrayList pSIDList, AccessError pError)
        {
            SqlConnection vCon = new SqlConnection(pConnectionString);

            try
            {
                vCon.Open();

                SqlCommand vCommand = new SqlCommand();
                vCommand.Connection = vCon;

                string vTempSIDString = "";
                bool vFirstTimeLoop = true;
                int vParamIndex = 0;
                // A null element in the list throws on ToString below and aborts the whole delete.
                foreach (object vSID in pSIDList)
                {
                    // Example: SIDs [11, 14] produce @SID0 and @SID1, and the statement becomes
                    // Delete timeatt_shifts_rate Where SID in (@SID0,@SID1).
                    string vParamName = "@SID" + vParamIndex;
                    vParamIndex++;

                    // Values go as string parameters, and the server converts them for the
                    // comparison with SID.
                    vCommand.Parameters.AddWithValue(vParamName, vSID.ToString());

                    if (vFirstTimeLoop)
                    {
                        vTempSIDString = vParamName;
                        vFirstTimeLoop = false;
                    }
                    else
                        vTempSIDString = vTempSIDString + "," + vParamName;
                }

                // An empty list gives empty parentheses, which the server rejects; the error is
                // written to pError and nothing is deleted.
                string vSQLstmt = "Delete timeatt_shifts_rate  Where SID in (" + vTempSIDString + ")";

                vCommand.CommandText = vSQLstmt;

                vCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteRateBySIDBatchSQL exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

        }

        /// <summary>
        /// Oracle twin of DeleteRateBySIDBatchSQL.
        /// </summary>
        private static void DeleteRateBySIDBatchOracle(string pConnectionString, System.Collections.ArrayList pSIDList, AccessError pError)
        {
            OracleConnection vCon = new OracleConnection(pConnectionString);

            try
            {
                vCon.Open();

                OracleCommand vCommand = new OracleCommand();
                vCommand.Connection = vCon;

                string vTempSIDString = "";
                bool vFirstTimeLoop = true;
                int vParamIndex = 0;
                foreach (object vSID in pSIDList)
                {
                    // Named SID0, SID1 and so on without a colon; the colon is added only in the
                    // SQL text.
                    string vParamName = "SID" + vParamIndex;
                    vParamIndex++;

                    vCommand.Parameters.Add(new OracleParameter(vParamName, vSID.ToString()));

                    if (vFirstTimeLoop)
                    {
                        vTempSIDString = ":" + vParamName;
                        vFirstTimeLoop = false;
                    }
                    else
                        vTempSIDString = vTempSIDString + ",:" + vParamName;
                }

                // The same empty-list behaviour as the SQL twin: nothing is deleted and an error
                // is recorded.
                string vSQLstmt = "Delete timeatt_shifts_rate  Where SID in (" + vTempSIDString + ")";

                vCommand.CommandText = vSQLstmt;

                vCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteRateBySIDBatchOracle exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

        }

        /// <summary>
        /// Lists the timeatt_misctype rows whose Misc_ID is 'rtp', ordered by Misc_TypeID. These
        /// are the rows the rate queries join to produce Rate_Type_Nm, and their Misc_TypeID is
        /// matched against Rate_Type_ID.
        /// </summary>
        public static DataSet GetShiftRateType(AccessError pError)
        {
            DataSet vRetVal = new DataSet();

            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                if (!pError.NoErrorStatus)
                    return vRetVal;


                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        vRetVal = GetShiftRateTypeSQL(vConnectionString, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        vRetVal = GetShiftRateTypeOracle(vConnectionString, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetShiftRateType exception: " + ex.Message);
            }

            return vRetVal;
        }

        /// <summary>
        /// SQL Server read with a fixed literal filter and no parameters.
        /// </summary>
        private static DataSet GetShiftRateTypeSQL(string pConnectionString, AccessError pError)
        {
            DataSet vRetVal = new DataSet();
            SqlConnection vCon = new SqlConnection(pConnectionString);

            try
            {
                vCon.Open();

                // The literal filter is the same one the rate queries use in their join.
                string vSQLstmt = "SELECT * FROM [timeatt_misctype] Where Misc_ID = 'rtp' Order By Misc_TypeID asc";

                SqlCommand vCommand = new SqlCommand(vSQLstmt, vCon);

                SqlDataAdapter da = new SqlDataAdapter(vCommand);
                da.Fill(vRetVal);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetShiftRateTypeSQL exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Oracle twin of GetShiftRateTypeSQL.
        /// </summary>
        private static DataSet GetShiftRateTypeOracle(string pConnectionString, AccessError pError)
        {
            DataSet vRetVal = new DataSet();
            OracleConnection vCon = new OracleConnection(pConnectionString);

            try
            {
                vCon.Open();

                // Same literal filter and ordering as the SQL twin.
                string vSQLstmt = "SELECT * FROM timeatt_misctype Where Misc_ID = 'rtp' Order By Misc_TypeID asc";

                OracleCommand vCommand = new OracleCommand(vSQLstmt, vCon);

                OracleDataAdapter da = new OracleDataAdapter(vCommand);
                da.Fill(vRetVal);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetShiftRateTypeOracle exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Computes the next free overtime slot for a shift, rate type and category. Early overtime
        /// counts downward from -1 and other overtime upward from 1, each continuing from the
        /// outermost slot already stored.
        /// </summary>
        public static int GetNextShiftDayID(bool pIsEarlyOvertime, int pShiftID, int pRateTypeID, RateCategory pRateCategory, AccessError pError)
        {
            // Starts at 1, so a setup failure returns 1 even when early overtime was asked for.
            int vRetVal = 1;

            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                if (!pError.NoErrorStatus)
                    return vRetVal;


                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        vRetVal = GetNextShiftDayIDSQL(vConnectionString, pIsEarlyOvertime, pShiftID, pRateTypeID, pRateCategory, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        vRetVal = GetNextShiftDayIDOracle(vConnectionString, pIsEarlyOvertime, pShiftID, pRateTypeID, pRateCategory, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetNextShiftDayID exception: " + ex.Message);
            }

            return vRetVal;
        }

        /// <summary>
        /// Reads one aggregate, MIN for early overtime and MAX otherwise, over the slot text
        /// converted to int, and derives the next slot from it.
        /// </summary>
        private static int GetNextShiftDayIDSQL(string pConnectionString, bool pIsEarlyOvertime, int pShiftID, int pRateTypeID, RateCategory pRateCategory, AccessError pError)
        {
            int vRetVal = 1;
            SqlConnection vCon = new SqlConnection(pConnectionString);

            try
            {
                vCon.Open();

                string vSQLstmt = "";

                // The direction picks the aggregate: early overtime looks at the lowest slot,
                // other overtime at the highest.
                if (pIsEarlyOvertime)
                {
                    // Every stored Order_Sh_Day_ID for these keys must convert to int, or the
                    // query fails and the default 1 is returned.
                    vSQLstmt = "SELECT Min(Convert(int,Order_Sh_Day_ID)) As LastDayID FROM [timeatt_shifts_rate] Where Shift_ID = @ShiftID And Rate_Type_ID = @RateTypeID And RateCategory = @RateCategory";
                }
                else
                {
                    // Converting before MAX makes the comparison numeric, so slot '10' outranks
                    // '9', which a text comparison would not.
                    vSQLstmt = "SELECT Max(Convert(int,Order_Sh_Day_ID)) As LastDayID FROM [timeatt_shifts_rate] Where Shift_ID = @ShiftID And Rate_Type_ID = @RateTypeID And RateCategory = @RateCategory";
                }

                SqlCommand vCommand = new SqlCommand(vSQLstmt, vCon);

                SqlParameter sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                sqlParam.Value = pShiftID;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@RateTypeID", SqlDbType.Int);
                sqlParam.Value = pRateTypeID;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@RateCategory", SqlDbType.Int);
                sqlParam.Value = (int)pRateCategory;
                vCommand.Parameters.Add(sqlParam);

                DataSet ds = new DataSet();
                SqlDataAdapter da = new SqlDataAdapter(vCommand);
                // An aggregate without GROUP BY returns exactly one row even when nothing matches,
                // so Rows[0] is always present; LastDayID is then DBNull, which ToString turns
                // into an empty string.
                da.Fill(ds);

                // No slots stored yet: early overtime begins at -1 and other overtime at 1.
                if (ds.Tables[0].Rows[0]["LastDayID"].ToString() == "") //empty
                {
                    if (pIsEarlyOvertime)
                    {
                        vRetVal = -1;
                    }
                    else
                    {
                        vRetVal = 1;
                    }
                }
                else
                {
                    if (pIsEarlyOvertime)
                    {
                        // A minimum of zero or above means no negative slot exists yet, for
                        // example when only slots 1 and 2 are stored.
                        if (int.Parse(ds.Tables[0].Rows[0]["LastDayID"].ToString()) >= 0)
                        {
                            // reset count to -1
                            vRetVal = -1;
                        }
                        else
                        {
                            // Otherwise one step further down: a minimum of -3 gives -4.
                            vRetVal = int.Parse(ds.Tables[0].Rows[0]["LastDayID"].ToString()) - 1;
                        }
                    }
                    else
                    {
                        // A maximum of zero or below means no positive slot exists yet, for
                        // example when only -1 and -2 are stored.
                        if (int.Parse(ds.Tables[0].Rows[0]["LastDayID"].ToString()) <= 0)
                        {
                            //reset count to 1
                            vRetVal = 1;
                        }
                        else
                        {
                            // One step further up: a maximum of 3 gives 4.
                            vRetVal = int.Parse(ds.Tables[0].Rows[0]["LastDayID"].ToString()) + 1;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors, including slot text that int.Parse rejects, leave vRetVal at 1 whatever
                // the direction.
                if (pError != null)
                    pError.SetErrorMessage("GetNextShiftDayIDSQL exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Oracle twin of GetNextShiftDayIDSQL, with to_number in place of Convert and the same
        /// slot arithmetic.
        /// </summary>
        private static int GetNextShiftDayIDOracle(string pConnectionString, bool pIsEarlyOvertime, int pShiftID, int pRateTypeID, RateCategory pRateCategory, AccessError pError)
        {
            int vRetVal = 1;
            OracleConnection vCon = new OracleConnection(pConnectionString);

            try
            {
                vCon.Open();

                string vSQLstmt = "";

                // MIN for early overtime, MAX otherwise, as in the SQL twin.
                if (pIsEarlyOvertime)
                {
                    vSQLstmt = "SELECT Min(to_number(Order_Sh_Day_ID, '99999999')) As LastDayID FROM timeatt_shifts_rate Where Shift_ID = :ShiftID And Rate_Type_ID = :RateTypeID And RateCategory = :RateCategory";
                }
                else
                {
                    vSQLstmt = "SELECT Max(to_number(Order_Sh_Day_ID, '99999999')) As LastDayID FROM timeatt_shifts_rate Where Shift_ID = :ShiftID And Rate_Type_ID = :RateTypeID And RateCategory = :RateCategory";
                }

                OracleCommand vCommand = new OracleCommand(vSQLstmt, vCon);

                OracleParameter vOracleParam = new OracleParameter(":ShiftID", OracleDbType.Int32);
                vOracleParam.Value = pShiftID;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter(":RateTypeID", OracleDbType.Int32);
                vOracleParam.Value = pRateTypeID;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter(":RateCategory", OracleDbType.Int32);
                vOracleParam.Value = (int)pRateCategory;
                vCommand.Parameters.Add(vOracleParam);

                DataSet ds = new DataSet();
                OracleDataAdapter da = new OracleDataAdapter(vCommand);
                da.Fill(ds);

                // The same empty and reset rules as the SQL twin; Oracle's aggregate without GROUP
                // BY also returns one row when nothing matches.
                if (ds.Tables[0].Rows[0]["LastDayID"].ToString() == "") //empty
                {
                    if (pIsEarlyOvertime)
                    {
                        vRetVal = -1;
                    }
                    else
                    {
                        vRetVal = 1;
                    }
                }
                else
                {
                    if (pIsEarlyOvertime)
                    {
                        if (int.Parse(ds.Tables[0].Rows[0]["LastDayID"].ToString()) >= 0)
                        {
                            // reset count to -1
                            vRetVal = -1;
                        }
                        else
                        {
                            vRetVal = int.Parse(ds.Tables[0].Rows[0]["LastDayID"].ToString()) - 1;
                        }
                    }
                    else
                    {
                        if (int.Parse(ds.Tables[0].Rows[0]["LastDayID"].ToString()) <= 0)
                        {
                            //reset count to 1
                            vRetVal = 1;
                        }
                        else
                        {
                            vRetVal = int.Parse(ds.Tables[0].Rows[0]["LastDayID"].ToString()) + 1;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetNextShiftDayIDOracle exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Returns the overtime rows of one side: slots below zero when pIsEarlyOvertime is set and
        /// above zero otherwise, with the same WkDay and Rate_Type_Nm columns as GetShiftRate. Slot
        /// 0 belongs to neither side.
        /// </summary>
        public static DataSet GetOvertimeShiftRate(int pShiftID, int pRateTypeID, RateCategory pRateCategory, bool pIsEarlyOvertime, AccessError pError)
        {
            DataSet vRetVal = new DataSet();

            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                if (!pError.NoErrorStatus)
                    return vRetVal;


                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        vRetVal = GetOvertimeShiftRateSQL(vConnectionString, pShiftID, pRateTypeID, pRateCategory, pIsEarlyOvertime, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        vRetVal = GetOvertimeShiftRateOracle(vConnectionString, pShiftID, pRateTypeID, pRateCategory, pIsEarlyOvertime, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetOvertimeShiftRate exception: " + ex.Message);
            }

            return vRetVal;
        }

        /// <summary>
        /// SQL Server version, choosing one of two statements that differ only in the sign filter
        /// on the slot.
        /// </summary>
        private static DataSet GetOvertimeShiftRateSQL(string pConnectionString, int pShiftID, int pRateTypeID, RateCategory pRateCategory,bool pIsEarlyOvertime, AccessError pError)
        {
            DataSet vRetVal = new DataSet();
            SqlConnection vCon = new SqlConnection(pConnectionString);

            try
            {
                vCon.Open();

                string vSQLstmt = "";

                // The flag chooses the side; both statements share the joins and computed columns
                // of GetShiftRateSQL.
                if (pIsEarlyOvertime)
                {
                    // Early side: keeps only negative slots, the ones GetNextShiftDayID hands out
                    // from -1 downward.
                    vSQLstmt = "SELECT sr.* ,sh.Shift_Name  , (case sr.RateCategory when '1' then (Case sr.Order_sh_day_id " +
                    "when '0' then 'Sunday' " +
                    "when '1'" +
                    "then 'Monday' " +
                    "when '2'" +
                    "then 'Tuesday' " +
                    "when '3'" +
                    "then 'Wednesday' " +
                    "when '4'" +
                    "then 'Thursday' " +
                    "when '5'" +
                    "then 'Friday' " +
                    "when '6'" +
                    "then 'Saturday' " +
                    "when '7'" +
                    "then 'Holiday' " +
                    "else '' " +
                    "end) " +
                    "else 'OT' " +
                    "end) " +

                    "as WkDay " +
                    ",rt.Misc_Type as Rate_Type_Nm " +

                    "FROM [belsanix_reporting].[dbo].[timeatt_shifts_rate] sr " +
                    "inner join dbo.timeatt_shifts sh " +
                    "on sr.Shift_ID = sh.Shift_ID " +
                    "inner join (select * from dbo.timeatt_misctype where Misc_ID = 'rtp') rt " +
                    "on rt.Misc_TypeID = sr.Rate_Type_ID " +
                    "Where sr.Shift_ID = @ShiftID And Rate_Type_ID = @RateTypeID And RateCategory = @RateCategory And Order_Sh_Day_ID < 0 Order By Order_Sh_Day_ID asc";
                }
                else
                {
                    // Later side: keeps only positive slots, numbered from 1 upward by
                    // GetNextShiftDayID.
                    vSQLstmt = "SELECT sr.* ,sh.Shift_Name  , (case sr.RateCategory when '1' then (Case sr.Order_sh_day_id " +
                   "when '0' then 'Sunday' " +
                   "when '1'" +
                   "then 'Monday' " +
                   "when '2'" +
                   "then 'Tuesday' " +
                   "when '3'" +
                   "then 'Wednesday' " +
                   "when '4'" +
                   "then 'Thursday' " +
                   "when '5'" +
                   "then 'Friday' " +
                   "when '6'" +
                   "then 'Saturday' " +
                   "when '7'" +
                   "then 'Holiday' " +
                   "else '' " +
                   "end) " +
                   "else 'OT' " +
                   "end) " +

                   "as WkDay " +
                   ",rt.Misc_Type as Rate_Type_Nm " +

                   "FROM [belsanix_reporting].[dbo].[timeatt_shifts_rate] sr " +
                   "inner join dbo.timeatt_shifts sh " +
                   "on sr.Shift_ID = sh.Shift_ID " +
                   "inner join (select * from dbo.timeatt_misctype where Misc_ID = 'rtp') rt " +
                   "on rt.Misc_TypeID = sr.Rate_Type_ID " +
                   "Where sr.Shift_ID = @ShiftID And Rate_Type_ID = @RateTypeID And RateCategory = @RateCategory And Order_Sh_Day_ID > 0 Order By Order_Sh_Day_ID asc";
                }
                    
                // Both branches use the same three parameters, so one binding block serves either
                // statement.
                SqlCommand vCommand = new SqlCommand(vSQLstmt, vCon);

                SqlParameter sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                sqlParam.Value = pShiftID;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@RateTypeID", SqlDbType.Int);
                sqlParam.Value = pRateTypeID;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@RateCategory", SqlDbType.Int);
                sqlParam.Value = (int)pRateCategory;
                vCommand.Parameters.Add(sqlParam);

                SqlDataAdapter da = new SqlDataAdapter(vCommand);
                da.Fill(vRetVal);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetShiftRateSQL exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Oracle twin of GetOvertimeShiftRateSQL, with colon placeholders and the same two sign
        /// filters.
        /// </summary>
        private static DataSet GetOvertimeShiftRateOracle(string pConnectionString, int pShiftID, int pRateTypeID, RateCategory pRateCategory, bool pIsEarlyOvertime, AccessError pError)
        {
            DataSet vRetVal = new DataSet();
            OracleConnection vCon = new OracleConnection(pConnectionString);

            try
            {
                vCon.Open();

                string vSQLstmt = "";

                if (pIsEarlyOvertime)
                {
                    vSQLstmt = "SELECT sr.* ,sh.Shift_Name  , (case sr.RateCategory when '1' then (Case sr.Order_sh_day_id " +
                    "when '0' then 'Sunday' " +
                    "when '1'" +
                    "then 'Monday' " +
                    "when '2'" +
                    "then 'Tuesday' " +
                    "when '3'" +
                    "then 'Wednesday' " +
                    "when '4'" +
                    "then 'Thursday' " +
                    "when '5'" +
                    "then 'Friday' " +
                    "when '6'" +
                    "then 'Saturday' " +
                    "when '7'" +
                    "then 'Holiday' " +
                    "else '' " +
                    "end) " +
                    "else 'OT' " +
                    "end) " +

                    "as WkDay " +
                    ",rt.Misc_Type as Rate_Type_Nm " +

                    "FROM belsanix_reporting.timeatt_shifts_rate sr " +
                    "inner join dbo.timeatt_shifts sh " +
                    "on sr.Shift_ID = sh.Shift_ID " +
                    "inner join (select * from dbo.timeatt_misctype where Misc_ID = 'rtp') rt " +
                    "on rt.Misc_TypeID = sr.Rate_Type_ID " +
                    "Where sr.Shift_ID = :ShiftID And Rate_Type_ID = :RateTypeID And RateCategory = :RateCategory And Order_Sh_Day_ID < 0 Order By Order_Sh_Day_ID asc";
                }
                else
                {
                    vSQLstmt = "SELECT sr.* ,sh.Shift_Name  , (case sr.RateCategory when '1' then (Case sr.Order_sh_day_id " +
                   "when '0' then 'Sunday' " +
                   "when '1'" +
                   "then 'Monday' " +
                   "when '2'" +
                   "then 'Tuesday' " +
                   "when '3'" +
                   "then 'Wednesday' " +
                   "when '4'" +
                   "then 'Thursday' " +
                   "when '5'" +
                   "then 'Friday' " +
                   "when '6'" +
                   "then 'Saturday' " +
                   "when '7'" +
                   "then 'Holiday' " +
                   "else '' " +
                   "end) " +
                   "else 'OT' " +
                   "end) " +

                   "as WkDay " +
                   ",rt.Misc_Type as Rate_Type_Nm " +

                   "FROM belsanix_reporting.timeatt_shifts_rate sr " +
                   "inner join dbo.timeatt_shifts sh " +
                   "on sr.Shift_ID = sh.Shift_ID " +
                   "inner join (select * from dbo.timeatt_misctype where Misc_ID = 'rtp') rt " +
                   "on rt.Misc_TypeID = sr.Rate_Type_ID " +
                   "Where sr.Shift_ID = :ShiftID And Rate_Type_ID = :RateTypeID And RateCategory = :RateCategory And Order_Sh_Day_ID > 0 Order By Order_Sh_Day_ID asc";
                }

                OracleCommand vCommand = new OracleCommand(vSQLstmt, vCon);

                OracleParameter vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                vOracleParam.Value = pShiftID;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("RateTypeID", OracleDbType.Int32);
                vOracleParam.Value = pRateTypeID;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("RateCategory", OracleDbType.Int32);
                vOracleParam.Value = (int)pRateCategory;
                vCommand.Parameters.Add(vOracleParam);

                OracleDataAdapter da = new OracleDataAdapter(vCommand);
                da.Fill(vRetVal);
            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("GetShiftRateOracle exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }

            return vRetVal;
        }

        /// <summary>
        /// Removes the outermost overtime slot of one side, the one GetNextShiftDayID last stepped
        /// from, so the next call to GetNextShiftDayID hands the same number out again. Example:
        /// late slots 1, 2 and 3 are stored; this deletes 3, and the next late slot is again 3.
        /// </summary>
        public static void DeleteOvertimeShiftRate(int pShiftID, int pRateTypeID, RateCategory pRateCategory, bool pIsEarlyOvertime, AccessError pError)
        {
            try
            {
                DATABASE_TYPE vDatabaseType = DATABASE_TYPE.SQLSERVER;
                string vConnectionString = "";

                ControlClass.GetDatabaseSetup(APPLICATON_DATABASE.REPORT, ref vDatabaseType, ref vConnectionString, pError);
                if (!pError.NoErrorStatus)
                    return;


                switch (vDatabaseType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        DeleteOvertimeShiftRateSQL(vConnectionString, pShiftID, pRateTypeID, pRateCategory, pIsEarlyOvertime, pError);
                        break;

                    case DATABASE_TYPE.ORACLE:
                        DeleteOvertimeShiftRateOracle(vConnectionString, pShiftID, pRateTypeID, pRateCategory, pIsEarlyOvertime, pError);
                        break;
                }

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteOvertimeShiftRate exception: " + ex.Message);
            }
        }

        /// <summary>
        /// SQL Server version: one DELETE whose subquery finds the slot to remove.
        /// </summary>
        private static void DeleteOvertimeShiftRateSQL(string pConnectionString, int pShiftID, int pRateTypeID, RateCategory pRateCategory, bool pIsEarlyOvertime, AccessError pError)
        {
            SqlConnection vCon = new SqlConnection(pConnectionString);

            try
            {
                vCon.Open();

                string vSQLstmt = "";

                // The flag picks MIN for early overtime and MAX otherwise, the same choice
                // GetNextShiftDayID makes.
                if (pIsEarlyOvertime)
                {
                    // The subquery finds the lowest slot for the same three keys and the outer
                    // DELETE removes the rows holding it; with early slots -1, -2 and -3 that is
                    // -3. The parameters appear twice in the text but are added once, which
                    // SqlClient accepts because it binds by name.
                    vSQLstmt = "Delete [timeatt_shifts_rate] Where Shift_ID = @ShiftID And Rate_Type_ID = @RateTypeID And RateCategory = @RateCategory And Order_Sh_Day_ID = (SELECT Min(Convert(int,Order_Sh_Day_ID)) As LastDayID "
                                + " FROM [timeatt_shifts_rate]   Where Shift_ID = @ShiftID And Rate_Type_ID = @RateTypeID And RateCategory = @RateCategory)";
                }
                else
                {
                    // MAX picks the highest slot, so with late slots 1, 2 and 3 this deletes 3.
                    vSQLstmt = "Delete [timeatt_shifts_rate] Where Shift_ID = @ShiftID And Rate_Type_ID = @RateTypeID And RateCategory = @RateCategory And Order_Sh_Day_ID = (SELECT Max(Convert(int,Order_Sh_Day_ID)) As LastDayID "
                               + " FROM [timeatt_shifts_rate]   Where Shift_ID = @ShiftID And Rate_Type_ID = @RateTypeID And RateCategory = @RateCategory)";
                }

                SqlCommand vCommand = new SqlCommand(vSQLstmt, vCon);

                SqlParameter sqlParam = new SqlParameter("@ShiftID", SqlDbType.Int);
                sqlParam.Value = pShiftID;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@RateTypeID", SqlDbType.Int);
                sqlParam.Value = pRateTypeID;
                vCommand.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter("@RateCategory", SqlDbType.Int);
                sqlParam.Value = (int)pRateCategory;
                vCommand.Parameters.Add(sqlParam);

                vCommand.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteOvertimeShiftRateSQL exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }
        }

        /// <summary>
        /// Oracle twin with the same MIN or MAX subquery.
        /// </summary>
        private static void DeleteOvertimeShiftRateOracle(string pConnectionString, int pShiftID, int pRateTypeID, RateCategory pRateCategory, bool pIsEarlyOvertime, AccessError pError)
        {
            OracleConnection vCon = new OracleConnection(pConnectionString);

            try
            {
                vCon.Open();

                string vSQLstmt = "";

                if (pIsEarlyOvertime)
                {
                    vSQLstmt = "Delete timeatt_shifts_rate Where Shift_ID = :ShiftID And Rate_Type_ID = :RateTypeID And RateCategory = :RateCategory And Order_Sh_Day_ID = (SELECT Min(to_number(Order_Sh_Day_ID, '99999999')) As LastDayID "
                                + " FROM timeatt_shifts_rate   Where Shift_ID = :ShiftID And Rate_Type_ID = :RateTypeID And RateCategory = :RateCategory)";
                }
                else
                {
                    vSQLstmt = "Delete timeatt_shifts_rate Where Shift_ID = :ShiftID And Rate_Type_ID = :RateTypeID And RateCategory = :RateCategory And Order_Sh_Day_ID = (SELECT Max(to_number(Order_Sh_Day_ID, '99999999')) As LastDayID "
                               + " FROM timeatt_shifts_rate   Where Shift_ID = :ShiftID And Rate_Type_ID = :RateTypeID And RateCategory = :RateCategory)";
                }

                OracleCommand vCommand = new OracleCommand(vSQLstmt, vCon);

                OracleParameter vOracleParam = new OracleParameter("ShiftID", OracleDbType.Int32);
                vOracleParam.Value = pShiftID;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("RateTypeID", OracleDbType.Int32);
                vOracleParam.Value = pRateTypeID;
                vCommand.Parameters.Add(vOracleParam);

                vOracleParam = new OracleParameter("RateCategory", OracleDbType.Int32);
                vOracleParam.Value = (int)pRateCategory;
                vCommand.Parameters.Add(vOracleParam);

                vCommand.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                if (pError != null)
                    pError.SetErrorMessage("DeleteOvertimeShiftRateSQL exception: " + ex.Message);
            }
            finally
            {
                vCon.Close();
            }
        }
           
    }
}
