/*
 * Builds attendance report tables from access event logs for SQL Server or Oracle, using the
 * DatabaseType passed to the constructor. Each public report method opens one connection from the
 * given connection string and builds SQL text whose placeholders and date arithmetic differ per
 * database. It binds parameters made by the Get...Parameter helpers, fills DataSets through
 * GetDbAdaptor, and reshapes the results into a new DataSet whose single table is named retTable.
 * The FILO and late reports run several queries per user per day, while the absent/present and
 * in/out detail reports walk days or log rows in order and then sort with the private comparison
 * methods. Exceptions inside each report's query work are caught and written to the AccessError
 * argument, and the partly built DataSet is still returned. The only state shared between calls is
 * _DatabaseType, which is set once and read by every helper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using Oracle.DataAccess.Client;
using System.Data.Common;
using System.Data.OleDb;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using BlowfishNET;
using ObraTra.Account;

namespace ObraTra.BelsaNixReport {
	/// <summary>
	/// Holds no connection, command or result between calls. Each report method creates, uses and
	/// closes its own connection, so one instance can serve many calls in sequence, provided the
	/// connection strings passed in suit the provider chosen by _DatabaseType.
	/// </summary>
	public class StoredProcedures
	{
		/// <summary>
		/// Chooses the ADO.NET provider. The factory helpers have cases only for SQLSERVER,
		/// SQLSERVER_EXPRESS and ORACLE, so MYSQL makes them return null and makes PrefixParamName
		/// return an empty string.
		/// </summary>
		public enum DatabaseType : int
		{
			SQLSERVER			= 0, 
			/// <summary>
			/// Treated exactly like SQLSERVER by every switch and every dialect test in this class.
			/// </summary>
			SQLSERVER_EXPRESS	= 1,	
			/// <summary>
			/// Oracle queries here put dates into the SQL text as to_timestamp literals built with
			/// String.Format instead of binding date parameters, and they join strings with ||
			/// instead of +.
			/// </summary>
			ORACLE				= 2,		
			MYSQL				= 3
		};

		/// <summary>
		/// Name parts cached per user ID by the FILO and late reports. The loading loops store
		/// string.Empty for DBNull columns, and a failed TryGetValue leaves all three fields null;
		/// both cases become DBNull in the output row.
		/// </summary>
		private struct NameStruct
		{
			public string FirstName;
			public string OtherName;
			public string LastName;
		};
		
		/// <summary>
		/// Set only by the constructor. Every factory helper and every dialect branch reads it, so
		/// it must agree with the kind of connection string handed to the report methods.
		/// </summary>
		private DatabaseType _DatabaseType;

		/// <summary>
		/// No check is made on the value; an undefined enum value falls through every switch the
		/// same way MYSQL does.
		/// </summary>
		public StoredProcedures(DatabaseType databaseType)
		{
			_DatabaseType = databaseType;
		}
		
		/// <summary>
		/// Gives the same value that the other methods read directly from the field.
		/// </summary>
		private DatabaseType GetDatabaseType()
		{
			return _DatabaseType;
		}
		
		/// <summary>
		/// Returns one table, retTable, holding roll-call rows from access_report_rollcall,
		/// filtered by department, by a UserID substring and by an EventID that must match ignoring
		/// case. Any filter that is null or empty is left out of the WHERE clause. Only UserID,
		/// User_FirstName, User_LastName, LocalTimestamp and EventID are copied, so the other
		/// declared columns stay DBNull. On failure the message goes to pError and the rows copied
		/// so far are returned.
		/// </summary>
		public DataSet GetReportRollCallBySearchOptionsGeneric(string pConnectionString, 
				string pUserID, Int32? pDepartmentID, string pEventID, AccessError pError)
		{   
			DataSet retDataSet = new DataSet();
			
			/* Prepare the data table for the return data */
			DataTable retTable = retDataSet.Tables.Add("retTable");
			// The schema is declared before any database work, so callers get the same columns
			// even when the connection fails or the query finds nothing.
			retTable.Columns.Add("UserID", System.Type.GetType("System.String"));
			retTable.Columns.Add("Department", System.Type.GetType("System.String"));
			retTable.Columns.Add("Timestamps", System.Type.GetType("System.DateTime"));
			retTable.Columns.Add("EventID", System.Type.GetType("System.String"));
			retTable.Columns.Add("TerminalSN", System.Type.GetType("System.String"));
			retTable.Columns.Add("AccessMethod", System.Type.GetType("System.String"));
			retTable.Columns.Add("Remarks", System.Type.GetType("System.String"));
			retTable.Columns.Add("TerminalIP", System.Type.GetType("System.String"));
			retTable.Columns.Add("RecLogTimestamp", System.Type.GetType("System.DateTime"));
			retTable.Columns.Add("RecLogFromIP", System.Type.GetType("System.String"));
			retTable.Columns.Add("LocalTimestamp", System.Type.GetType("System.DateTime"));
			retTable.Columns.Add("User_ID", System.Type.GetType("System.String"));
            retTable.Columns.Add("User_FirstName", System.Type.GetType("System.String"));
            retTable.Columns.Add("User_OtherName", System.Type.GetType("System.String"));
            retTable.Columns.Add("User_LastName", System.Type.GetType("System.String"));			
			retTable.Columns.Add("User_Password", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_CardSN", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_AdminLevel", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_FP_Lvl", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_Message", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_Expirydate", System.Type.GetType("System.DateTime"));	
			retTable.Columns.Add("User_FpGroupID", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_active", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_autoMatch", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_useFP", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_usePass", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_useCard", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("USER_FPSIZE", System.Type.GetType("System.Int32"));
			
			// Declared outside the try so the finally block can close it. It stays null when
			// GetDbConnection throws or returns null, and the finally block then has nothing to
			// close.
			DbConnection pDbConnection = null;
			try
			{
				// GetDbConnection picks SqlConnection or OracleConnection from _DatabaseType. For
				// a type with no case it returns null, the Open call below throws, and the catch
				// turns that into an error message.
				pDbConnection = GetDbConnection(pConnectionString);
				pDbConnection.Open();

				DbCommand pDbCommand = GetDbCommand();
				pDbCommand.Connection = pDbConnection;
				
				// Prepare the stored procedure parameters
				string pDepartmentIDParamName = PrefixParamName("pDepartmentID");
				// PrefixParamName gives the placeholder as it must appear in the SQL text,
				// "@pEventID" for SQL Server or ":pEventID" for Oracle. The parameter objects
				// below are made from the bare names, and GetStringParameter adds the same "@" for
				// SQL Server so that the two match.
				string pEventIDParamName = PrefixParamName("pEventID");
				string pUserIDParamName = PrefixParamName("pUserID");
				
				// Prepare the text query
				string strSQLQuery = 
					"Select distinct access_report_rollcall.*, access_user.User_FirstName, ";
			    strSQLQuery += "access_user.User_LastName, access_user.User_OtherName ";
				strSQLQuery += "From access_report_rollcall ";
				// The left joins keep roll-call rows whose UserID has no access_user row. For such
				// rows the name columns come back DBNull.
				strSQLQuery += "Left Join access_user on access_user.User_ID = access_report_rollcall.UserID ";
				// Joining access_user_dept gives a user in several departments several rows.
				// DISTINCT folds them back into one because no department column is selected. The
				// join is needed only for the Dept_ID filter.
				strSQLQuery += "Left Join access_user_dept on access_user.User_ID = access_user_dept.User_ID ";
				
				// Records whether a WHERE has already been written, so each later filter starts
				// with "Where" if it is the first and with "And" otherwise.
				bool	foundCondition = false;
				
				if (pDepartmentID != null)
				{
					// A department filter drops users with no access_user_dept row, because the
					// left join leaves Dept_ID NULL for them and NULL never equals the bound
					// value.
					strSQLQuery += "Where (Dept_ID = " + pDepartmentIDParamName + ") ";
					foundCondition = true;
				}
				
                // Only the user filter needs a dialect branch, since SQL Server concatenates
                // strings with + and Oracle with ||.
                if ((_DatabaseType == DatabaseType.SQLSERVER)
                       || (_DatabaseType == DatabaseType.SQLSERVER_EXPRESS))
                {
                    if (!String.IsNullOrEmpty(pUserID))
                    {
                        if (foundCondition == true)
                            strSQLQuery += "And (access_report_rollcall.UserID LIKE '%'+" + pUserIDParamName + "+'%')  ";
                        else
                        {
                            // Wrapping the bound value in % turns this into a substring match. For
                            // example, pUserID "12" matches the IDs 12, 312 and 1205, and any % or
                            // _ typed by the caller acts as a LIKE wildcard.
                            strSQLQuery += "Where (access_report_rollcall.UserID LIKE '%'+" + pUserIDParamName + "+'%')  ";
                            foundCondition = true;
                        }
                    }
                }
                else if (_DatabaseType == DatabaseType.ORACLE)
                {
                    if (!String.IsNullOrEmpty(pUserID))
                    {
                        if (foundCondition == true)
                            strSQLQuery += "And (access_report_rollcall.UserID LIKE '%'||" + pUserIDParamName + "||'%')  ";
                        else
                        {
                            strSQLQuery += "Where (access_report_rollcall.UserID LIKE '%'||" + pUserIDParamName + "||'%')  ";
                            foundCondition = true;
                        }
                    }
                }

				// Both sides are lowered, so stored values "IN", "In" and "in" all match a
				// pEventID of "in". No wildcard is added, so the whole event ID must match.
				if (!String.IsNullOrEmpty(pEventID))
				{
					if (foundCondition == true)
						strSQLQuery += "And (LOWER(access_report_rollcall.EventID) = LOWER(" + pEventIDParamName + ")) ";
					else
						strSQLQuery += "Where (LOWER(access_report_rollcall.EventID) = LOWER(" + pEventIDParamName + ")) ";
				}

				// Sorting in SQL fixes the report order, because rows are appended to retTable in
				// exactly the order the adapter returns them.
				strSQLQuery += "Order By EventID, UserID, LocalTimestamp ";
				
				pDbCommand.CommandType = CommandType.Text;
				// The statement is plain text assembled above, and the adapter runs it as it is.
				pDbCommand.CommandText = strSQLQuery;
					
				DbParameter pDbParam = null;
				
				// Parameters are added only for filters that were written into the text, and in
				// the same order as their placeholders appear. This keeps ODP.NET's default
				// positional binding in line with the SQL.
				if (pDepartmentID != null)
				{	
					pDbParam = GetIntParameter("pDepartmentID");
					pDbParam.Value = pDepartmentID;
					pDbCommand.Parameters.Add(pDbParam);
				}
				
				// Uses the same IsNullOrEmpty test as the text builder, so the placeholder and its
				// parameter are always present together or absent together.
				if (!String.IsNullOrEmpty(pUserID))
				{	
					// The string size is fixed at 50 characters for both providers.
					pDbParam = GetStringParameter("pUserID", 50);
					pDbParam.Value = pUserID;
					pDbCommand.Parameters.Add(pDbParam);
				}

				if (!String.IsNullOrEmpty(pEventID))
				{	
					pDbParam = GetStringParameter("pEventID", 50);
					pDbParam.Value = pEventID;
					pDbCommand.Parameters.Add(pDbParam);
				}
				
				// execute the stored procedure	
				DataAdapter pDbDataAdapter = GetDbAdaptor(pDbCommand);
				DataSet pDataSet = new DataSet();
				pDbDataAdapter.Fill(pDataSet);
				
				// These checks let an empty result fall through, so the method returns the bare
				// schema with no rows.
				if (pDataSet.Tables.Count > 0)
				{
					DataTable pDataTable = pDataSet.Tables[0];
					
					if (pDataTable.Rows.Count > 0)
					{
						foreach (DataRow temp in pDataTable.Rows)
						{
							/* read row */
							DataRow newRow = retTable.NewRow();
							// Values are copied column by column into the declared schema; any
							// column not assigned here keeps the DBNull that NewRow gives it.
							newRow["UserID"] = temp["UserID"];
                            newRow["User_FirstName"] = temp["User_FirstName"];
                            newRow["User_LastName"] = temp["User_LastName"];
							newRow["LocalTimestamp"] = temp["LocalTimestamp"];							
							newRow["EventID"] = temp["EventID"];		
							
							/* add new row to retDataTable */				
							retTable.Rows.Add(newRow);
						}
					}/* end if (pDataTable.Rows.Count > 0) */
				}/* end if (pDataSet.Tables.Count > 0) */
			}
			catch (Exception exp)
			{
				// The error is recorded, not thrown. Callers must check pError, because the
				// DataSet comes back either way, possibly with only some of its rows.
				if (pError != null)
					pError.SetErrorMessage("GetReportRollCallBySearchOptionsGeneric exception: " + exp.Message);
			}
			finally
			{
				// Closing in finally releases the connection on both the success path and the
				// failure path.
				if (pDbConnection != null)
					pDbConnection.Close();
			}
			
			return retDataSet;
		}

		/// <summary>
		/// Builds one first-in/last-out row for every user and every calendar day from pFromDate
		/// through pToDate. It lists users from access_event_logs, then runs separate queries for
		/// each user-day: first 'in', optional overnight 'out' and 'in', last 'out', and any later
		/// 'in'. From these it derives paid seconds and early/late seconds against pStartTime and
		/// pEndTime. Rows go into tempTable first, then are filtered by the department and
		/// blank-day rules and joined with names into retTable. For pIncludeOvernight and
		/// pIncludeBlankDate only null versus non-null matters, so even 0 turns the option on.
		/// </summary>
		public DataSet GetReportFILOBySearchOptionsGeneric(string pConnectionString, string pUserID, 
				Int32? pDepartmentID, DateTime? pFromDate, DateTime? pToDate, Int32? pIncludeOvernight, 
				Int32? pIncludeBlankDate, DateTime? pStartTime, DateTime? pEndTime, AccessError pError)
		{
			DataSet retDataSet = new DataSet();
			
			/* Prepare the data table for the return data */
			DataTable retTable = retDataSet.Tables.Add("retTable");
			// HourToPay and the four early/late columns hold seconds, not hours or minutes, as the
			// TotalSeconds casts further down show.
			retTable.Columns.Add("UserID", System.Type.GetType("System.String"));
			retTable.Columns.Add("LogDate", System.Type.GetType("System.DateTime"));
			retTable.Columns.Add("LogDay", System.Type.GetType("System.String"));
			retTable.Columns.Add("FirstTimeIN", System.Type.GetType("System.DateTime"));
			retTable.Columns.Add("LastTimeOUT", System.Type.GetType("System.DateTime"));
			retTable.Columns.Add("HourToPay", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("TimeInEarly", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("TimeInLate", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("TimeOutEarly", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("TimeOutLate", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_FirstName", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_LastName", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_OtherName", System.Type.GetType("System.String"));
			
			/* Cannot have empty DateTime fields */
			if (pFromDate == null || pToDate == null)
				return retDataSet;
			
			// tempTable holds one row per user per day before filtering. tempDataSet is disposed
			// in the finally block whether or not the work succeeds.
			DataSet tempDataSet = new DataSet();
			DataTable tempTable = tempDataSet.Tables.Add("tempFILOReport");
			tempTable.Columns.Add("UserID", System.Type.GetType("System.String"));
			tempTable.Columns.Add("LogDate", System.Type.GetType("System.DateTime"));
			tempTable.Columns.Add("LogDay", System.Type.GetType("System.String"));
			tempTable.Columns.Add("FirstTimeIN", System.Type.GetType("System.DateTime"));
			tempTable.Columns.Add("LastTimeOUT", System.Type.GetType("System.DateTime"));
			tempTable.Columns.Add("HourToPay", System.Type.GetType("System.Int32"));
			tempTable.Columns.Add("TimeInEarly", System.Type.GetType("System.Int32"));
			tempTable.Columns.Add("TimeInLate", System.Type.GetType("System.Int32"));
			tempTable.Columns.Add("TimeOutEarly", System.Type.GetType("System.Int32"));
			tempTable.Columns.Add("TimeOutLate", System.Type.GetType("System.Int32"));
			
			DbConnection pDbConnection = null;
			try
			{
				pDbConnection = GetDbConnection(pConnectionString);
				pDbConnection.Open();

				// Both values were checked non-null above, so GetValueOrDefault returns the
				// caller's dates here, with any time of day they carry.
				DateTime tempFromDate = pFromDate.GetValueOrDefault();
				DateTime tempToDate = pToDate.GetValueOrDefault();
	
				/* query for UserID first */
				DbCommand pDbCommand = GetDbCommand();
				pDbCommand.Connection = pDbConnection;
				
				// Prepare the stored procedure parameters
				string pUserIDParamName = PrefixParamName("pUserID");
				
				// Prepare the text query
				string strSQLQuery = 
					"Select USERID ";
				strSQLQuery += "From access_event_logs ";
				
				// The user list always leaves out the literal user 'UNKNOWN USER' in any letter
				// case. With a pUserID it also keeps only IDs containing that text; for example
				// "7" keeps 7, 17 and 70.
				if ((_DatabaseType == DatabaseType.SQLSERVER)
                       || (_DatabaseType == DatabaseType.SQLSERVER_EXPRESS))
                {
                    if (String.IsNullOrEmpty(pUserID))
                        strSQLQuery += "Where (LOWER(access_event_logs.USERID) != LOWER('UNKNOWN USER')) ";
                    else
                        strSQLQuery += "Where (UserID LIKE '%'+" + pUserIDParamName + "+'%' ) " +
 					        "And (LOWER(access_event_logs.USERID) != LOWER('UNKNOWN USER')) ";
                }
                else if (_DatabaseType == DatabaseType.ORACLE)
                {
                    if (String.IsNullOrEmpty(pUserID))
                        strSQLQuery += "Where (LOWER(access_event_logs.USERID) != LOWER('UNKNOWN USER')) ";
                    else
                        strSQLQuery += "Where (UserID LIKE '%'||" + pUserIDParamName + "||'%' ) " +
 					        "And (LOWER(access_event_logs.USERID) != LOWER('UNKNOWN USER')) ";
                }
				
				// GROUP BY gives one row per distinct user ID, and that set drives the day loop
				// below. The query has no date filter, so a user with no events in the range still
				// gets a row for every day.
				strSQLQuery += "Group By USERID ";
				strSQLQuery += "Order By USERID ";
				
				pDbCommand.CommandType = CommandType.Text;
				pDbCommand.CommandText = strSQLQuery;
				
				DbParameter pDbParam = null;
				
				// The parameter exists only when the LIKE placeholder was written into the text
				// above.
				if (!String.IsNullOrEmpty(pUserID))
				{	
					pDbParam = GetStringParameter("pUserID", 50);
					pDbParam.Value = pUserID;
					pDbCommand.Parameters.Add(pDbParam);
				}
								
				// execute the stored procedure
				DataAdapter pDbDataAdapter = GetDbAdaptor(pDbCommand);				
				DataSet pUserIDDataSet = new DataSet();
				pDbDataAdapter.Fill(pUserIDDataSet);
				
				if (pUserIDDataSet.Tables.Count > 0)
				{
					DataTable pUserIDDataTable = pUserIDDataSet.Tables[0];
					
					if (pUserIDDataTable.Rows.Count > 0)
					{
						/* loop through userid n look for each unique log date from */
						/* FromDate-ToDate */
						foreach (DataRow userIDRow in pUserIDDataTable.Rows)
						{
							// A NULL USERID becomes an empty string and is later bound as DBNull.
							// Since USERID = NULL never matches in SQL, such a user gets only
							// empty days.
							string userID = string.Empty;
							if (userIDRow["USERID"] != DBNull.Value)
								userID = userIDRow["USERID"].ToString();

							DateTime loopFromDateTime = tempFromDate;
							// Adding one day before subtracting makes the range include pToDate
							// itself.
							DateTime loopToDateTime = tempToDate.AddDays(1);
                            TimeSpan ts = loopToDateTime - loopFromDateTime;

                            // The cast truncates. From 00:00 on day D to 00:00 on day D+2 the span
                            // is 3.0 days, giving three rows; a pFromDate of 08:00 on day D gives
                            // 2.67 and only two rows. Any pToDate earlier than pFromDate gives a
                            // span under one day and no rows.
                            int TotalDays = (int)ts.TotalDays;
							
							/* UserID, LogDate loop here */
							for (int i = 0; i < TotalDays; ++i)
							{
								/* SQL to find FirstIN */
								DateTime? firstInDateTime = null, lastOutDateTime = null;
								
								// Every query in the day loop gets a new command on the shared
								// open connection and is disposed after Fill, so no parameters
								// carry over from one query to the next.
								pDbCommand = GetDbCommand();
								pDbCommand.Connection = pDbConnection;
				
								// Prepare the stored procedure parameters
								pUserIDParamName = PrefixParamName("UserID");
								string loopFromDate1ParamName = PrefixParamName("LoopFromDate1");
								string loopFromDate2ParamName = PrefixParamName("LoopFromDate2");
				
								// Prepare the text query
								strSQLQuery = 
									"Select MIN(access_event_logs.LOCALTIMESTAMP) AS FirstIN ";
								strSQLQuery += "From access_event_logs ";
                                
                                // The first-in window runs from loopFromDateTime up to and
                                // including exactly one day later. An 'in' stamped at the next
                                // midnight therefore counts for both this day and the next.
                                if ((_DatabaseType == DatabaseType.SQLSERVER)
                                    || (_DatabaseType == DatabaseType.SQLSERVER_EXPRESS))
                                {
                                    strSQLQuery += "Where access_event_logs.LOCALTIMESTAMP >= " + loopFromDate1ParamName + " ";
                                    strSQLQuery += "And access_event_logs.LOCALTIMESTAMP <= DATEADD(DAY, 1, " + loopFromDate2ParamName + ") ";
                                }
                                else if (_DatabaseType == DatabaseType.ORACLE)
                                {
                                    // Oracle gets the date as a formatted to_timestamp literal,
                                    // and Oracle's + 1 adds one day. The .NET format and the
                                    // Oracle mask must describe the same layout: year, month, day
                                    // and 24-hour time.
                                    strSQLQuery += String.Format("Where access_event_logs.LOCALTIMESTAMP >= to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') ", loopFromDateTime);
                                    strSQLQuery += String.Format("And access_event_logs.LOCALTIMESTAMP <= to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') + 1 ", loopFromDateTime);
                                }
								
								// Only events whose lowered ID is exactly 'in' count toward the
								// first-in time; events with any other ID never feed these times.
								strSQLQuery += "And LOWER(access_event_logs.EVENTID) = 'in' ";
								strSQLQuery += "And access_event_logs.USERID = " + pUserIDParamName + " ";
				
								pDbCommand.CommandType = CommandType.Text;
								pDbCommand.CommandText = strSQLQuery;
				
								// Parameters list
								pDbParam = GetStringParameter("UserID", 50);
								if (String.IsNullOrEmpty(userID))
									pDbParam.Value = DBNull.Value;
								else
									pDbParam.Value = userID;

								pDbCommand.Parameters.Add(pDbParam);

                                // Date parameters are bound only for SQL Server, because the
                                // Oracle text already carries the date literals. For Oracle the
                                // command has just the UserID parameter, which matches its single
                                // placeholder.
                                if (_DatabaseType != DatabaseType.ORACLE)
                                {
								    pDbParam = GetDateTimeParameter("LoopFromDate1");
								    pDbParam.Value = loopFromDateTime;
								    pDbCommand.Parameters.Add(pDbParam);

								    pDbParam = GetDateTimeParameter("LoopFromDate2");
								    pDbParam.Value = loopFromDateTime;
								    pDbCommand.Parameters.Add(pDbParam);
                                }

								// execute the stored procedure
								DataAdapter pDbDataAdapter2 = GetDbAdaptor(pDbCommand);				
								DataSet pFirstInDataSet = new DataSet();
								pDbDataAdapter2.Fill(pFirstInDataSet);
								
								if (pFirstInDataSet.Tables.Count > 0)
								{
									DataTable pFirstInDataTable = pFirstInDataSet.Tables[0];
									
									if (pFirstInDataTable.Rows.Count > 0)
									{
										// MIN without GROUP BY returns exactly one row, holding
										// NULL when the user has no 'in' that day. A NULL leaves
										// firstInDateTime null.
										foreach (DataRow firstInRow in pFirstInDataTable.Rows)
										{
											string firstIn = string.Empty;
											if (firstInRow["FirstIN"] != DBNull.Value)
												firstIn = firstInRow["FirstIN"].ToString();

											// The value is turned into text and parsed back in the
											// current culture. The default text form has no
											// fractional seconds, so the time kept is in whole
											// seconds.
											if (!string.IsNullOrEmpty(firstIn))
												firstInDateTime = Convert.ToDateTime(firstIn);
										}
									}/* end if (pFirstInDataTable.Rows.Count > 0) */
								}/* end if (pFirstInDataSet.Tables.Count > 0) */
								
								pFirstInDataSet.Dispose();
								pDbDataAdapter2.Dispose();
								pDbCommand.Dispose();
								
								/* SQL to find overnightOUT */
								DateTime? overnightOutDateTime = null, overnightInDateTime = null;
								
								// With overnight handling on, an 'out' on the following day may
								// end this day's shift in place of a same-day 'out'. The next
								// three queries decide which one applies.
								if (pIncludeOvernight != null)
								{
									/* SQL to find overnightOUT */
									pDbCommand = GetDbCommand();
									pDbCommand.Connection = pDbConnection;
			
									// Prepare the stored procedure parameters
									pUserIDParamName = PrefixParamName("UserID");
									loopFromDate1ParamName = PrefixParamName("LoopFromDate1");
									loopFromDate2ParamName = PrefixParamName("LoopFromDate2");

									// Prepare the text query
									strSQLQuery = 
										"Select MIN(access_event_logs.LOCALTIMESTAMP) AS OvernightOUT ";
									strSQLQuery += "From access_event_logs ";

                                    if ((_DatabaseType == DatabaseType.SQLSERVER)
                                        || (_DatabaseType == DatabaseType.SQLSERVER_EXPRESS))
                                    {
                                        // OvernightOUT is the earliest 'out' from loopFromDateTime
                                        // plus one day through plus two days, both ends inclusive.
                                        // For a loop date of 00:00 on day D, that means D+1 00:00
                                        // to D+2 00:00.
                                        strSQLQuery += "Where access_event_logs.LOCALTIMESTAMP >= DATEADD(DAY, 1, " + loopFromDate1ParamName + ") ";
                                        strSQLQuery += "And access_event_logs.LOCALTIMESTAMP <= DATEADD(DAY, 2, " + loopFromDate2ParamName + ") ";
                                    }
                                    else if (_DatabaseType == DatabaseType.ORACLE)
                                    {
                                        strSQLQuery += String.Format("Where access_event_logs.LOCALTIMESTAMP >= to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') + 1 ", loopFromDateTime);
                                        strSQLQuery += String.Format("And access_event_logs.LOCALTIMESTAMP <= to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') + 2 ", loopFromDateTime);
                                    }
									
									strSQLQuery += "And LOWER(access_event_logs.EVENTID) = 'out' ";
									strSQLQuery += "And access_event_logs.USERID = " + pUserIDParamName + " ";
				
									pDbCommand.CommandType = CommandType.Text;
									pDbCommand.CommandText = strSQLQuery;

                                    // SqlClient binds by name, so adding the date parameters
                                    // before UserID does not matter. For Oracle only the UserID
                                    // parameter is added, matching its one placeholder.
                                    if (_DatabaseType != DatabaseType.ORACLE)
                                    {
								        // Parameters list
								        pDbParam = GetDateTimeParameter("LoopFromDate1");
								        pDbParam.Value = loopFromDateTime;
								        pDbCommand.Parameters.Add(pDbParam);

								        pDbParam = GetDateTimeParameter("LoopFromDate2");
								        pDbParam.Value = loopFromDateTime;
								        pDbCommand.Parameters.Add(pDbParam);
                                    }

                                    pDbParam = GetStringParameter("UserID", 50);
                                    if (String.IsNullOrEmpty(userID))
                                        pDbParam.Value = DBNull.Value;
                                    else
                                        pDbParam.Value = userID;
                                    pDbCommand.Parameters.Add(pDbParam);

									// execute the stored procedure
									DataAdapter pDbDataAdapter4 = GetDbAdaptor(pDbCommand);				
									DataSet pOvernightOutDataSet = new DataSet();
									pDbDataAdapter4.Fill(pOvernightOutDataSet);
									
									if (pOvernightOutDataSet.Tables.Count > 0)
									{
										DataTable pOvernightOutDataTable = pOvernightOutDataSet.Tables[0];
										
										if (pOvernightOutDataTable.Rows.Count > 0)
										{
											foreach (DataRow overnightOutRow in pOvernightOutDataTable.Rows)
											{
												string overnightOut = string.Empty;
												if (overnightOutRow["OvernightOUT"] != DBNull.Value)
													overnightOut = overnightOutRow["OvernightOUT"].ToString();

												if (!string.IsNullOrEmpty(overnightOut))
													overnightOutDateTime = Convert.ToDateTime(overnightOut);
											}
										}/* end if (pOvernightOutDataTable.Rows.Count > 0) */
									}/* end if (pOvernightOutDataSet.Tables.Count > 0) */
									
									pOvernightOutDataSet.Dispose();
									pDbDataAdapter4.Dispose();
									pDbCommand.Dispose();

									/* SQL to find overnightIN */
									if (overnightOutDateTime != null)
									{
										pDbCommand = GetDbCommand();
										pDbCommand.Connection = pDbConnection;
				
										// Prepare the stored procedure parameters
										pUserIDParamName = PrefixParamName("UserID");
										// loopFromDate1ParamName still holds the name set for the
										// overnight-out query, and LoopFromDate1 is bound again
										// below for this query.
										string overnightOutParamName = PrefixParamName("overnightOUT");

										// Prepare the text query
										strSQLQuery = 
											"Select access_event_logs.LOCALTIMESTAMP AS OvernightIN ";
										strSQLQuery += "From access_event_logs ";

                                        if ((_DatabaseType == DatabaseType.SQLSERVER)
                                            || (_DatabaseType == DatabaseType.SQLSERVER_EXPRESS))
                                        {
                                            // The window runs from the start of the next day up
                                            // to, but not including, the overnight 'out'. An 'in'
                                            // found here makes the code fall back to the same-day
                                            // last 'out' below instead of the next-day 'out'.
                                            strSQLQuery += "Where access_event_logs.LOCALTIMESTAMP >= DATEADD(DAY, 1, " + loopFromDate1ParamName + ") ";
                                            strSQLQuery += "And access_event_logs.LOCALTIMESTAMP < " + overnightOutParamName + " ";
                                        }
                                        else if (_DatabaseType == DatabaseType.ORACLE)
                                        {
                                            strSQLQuery += String.Format("Where access_event_logs.LOCALTIMESTAMP >= to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') + 1 ", loopFromDateTime);
                                            strSQLQuery += String.Format("And access_event_logs.LOCALTIMESTAMP < to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') ", overnightOutDateTime);
                                        }
										
										strSQLQuery += "And LOWER(access_event_logs.EVENTID) = 'in' ";
										strSQLQuery += "And access_event_logs.USERID = " + pUserIDParamName + " ";
				
										pDbCommand.CommandType = CommandType.Text;
										pDbCommand.CommandText = strSQLQuery;
					
                                        if (_DatabaseType != DatabaseType.ORACLE)
                                        {
                                            // Parameters list
										    pDbParam = GetDateTimeParameter("LoopFromDate1");
										    pDbParam.Value = loopFromDateTime;
										    pDbCommand.Parameters.Add(pDbParam);

										    pDbParam = GetDateTimeParameter("overnightOUT");
                                            // Inside this block overnightOutDateTime is known to
                                            // be non-null, so the bound value is always the
                                            // overnight 'out'.
                                            if (overnightOutDateTime == null)
											    pDbParam.Value = DBNull.Value;
                                            else
											    pDbParam.Value = overnightOutDateTime;
										    pDbCommand.Parameters.Add(pDbParam);
                                        }

                                        pDbParam = GetStringParameter("UserID", 50);
                                        if (String.IsNullOrEmpty(userID))
                                            pDbParam.Value = DBNull.Value;
                                        else
                                            pDbParam.Value = userID;
                                        pDbCommand.Parameters.Add(pDbParam);

										// execute the stored procedure
										DataAdapter pDbDataAdapter5 = GetDbAdaptor(pDbCommand);				
										DataSet pOvernightInDataSet = new DataSet();
										pDbDataAdapter5.Fill(pOvernightInDataSet);
										
										// This is a plain SELECT, not an aggregate, so zero rows
										// really means no overnight 'in'. In that case the
										// overnight 'out' becomes the day's last out, and the
										// same-day LastOUT query below is skipped. When rows
										// exist, only the first is read.
										if (pOvernightInDataSet.Tables.Count > 0 && pOvernightInDataSet.Tables[0].Rows.Count > 0)
										{
											DataRow overnightInRow = pOvernightInDataSet.Tables[0].Rows[0];
											string overnightIn = string.Empty;
											if (overnightInRow["OvernightIN"] != DBNull.Value)
												overnightIn = overnightInRow["OvernightIN"].ToString();

											if (!string.IsNullOrEmpty(overnightIn))
												overnightInDateTime = Convert.ToDateTime(overnightIn);
										}
										else
											lastOutDateTime = overnightOutDateTime.GetValueOrDefault();
										
										pOvernightInDataSet.Dispose();
										pDbDataAdapter5.Dispose();
										pDbCommand.Dispose();
									}/* end if (overnightOutDateTime != null) */	
								}/* end if (pIncludeOvernight != null) */

								/* SQL to find LastOUT */
								if ((pIncludeOvernight == null) ||
									(pIncludeOvernight != null && overnightInDateTime != null) ||
									(pIncludeOvernight != null && overnightOutDateTime == null))
								{
									// Reached when overnight handling is off, when an overnight
									// 'in' was found, or when no overnight 'out' exists. Only an
									// overnight 'out' with no 'in' before it skips this step,
									// because lastOutDateTime is already set in that case.
									pDbCommand = GetDbCommand();
									pDbCommand.Connection = pDbConnection;
			
									// Prepare the stored procedure parameters
									pUserIDParamName = PrefixParamName("UserID");
									loopFromDate1ParamName = PrefixParamName("LoopFromDate1");
									loopFromDate2ParamName = PrefixParamName("LoopFromDate2");

									// Prepare the text query
									strSQLQuery = 
										"Select MAX(access_event_logs.LOCALTIMESTAMP) AS LastOUT ";
									strSQLQuery += "From access_event_logs ";

                                    if ((_DatabaseType == DatabaseType.SQLSERVER)
                                        || (_DatabaseType == DatabaseType.SQLSERVER_EXPRESS))
                                    {
                                        // Uses the same one-day window as the first-in query,
                                        // inclusive at both ends, but takes the MAX over 'out'
                                        // events.
                                        strSQLQuery += "Where access_event_logs.LOCALTIMESTAMP >= " + loopFromDate1ParamName + " ";
                                        strSQLQuery += "And access_event_logs.LOCALTIMESTAMP <= DATEADD(DAY, 1, " + loopFromDate2ParamName + ") ";
                                    }
                                    else if (_DatabaseType == DatabaseType.ORACLE)
                                    {
                                        
                                        strSQLQuery += String.Format("Where access_event_logs.LOCALTIMESTAMP >= to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') ", loopFromDateTime);
                                        strSQLQuery += String.Format("And access_event_logs.LOCALTIMESTAMP <= to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') + 1", loopFromDateTime);
                                    }
									
									strSQLQuery += "And LOWER(access_event_logs.EVENTID) = 'out' ";
									strSQLQuery += "And access_event_logs.USERID = " + pUserIDParamName + " ";
				
									pDbCommand.CommandType = CommandType.Text;
									pDbCommand.CommandText = strSQLQuery;
				
                                    if (_DatabaseType != DatabaseType.ORACLE)
                                    {
                                        // Parameters list
										pDbParam = GetDateTimeParameter("LoopFromDate1");
										pDbParam.Value = loopFromDateTime;
										pDbCommand.Parameters.Add(pDbParam);

										pDbParam = GetDateTimeParameter("LoopFromDate2");
										pDbParam.Value = loopFromDateTime;
										pDbCommand.Parameters.Add(pDbParam);
                                    }

                                    pDbParam = GetStringParameter("UserID", 50);
                                    if (String.IsNullOrEmpty(userID))
                                        pDbParam.Value = DBNull.Value;
                                    else
                                        pDbParam.Value = userID;
                                    pDbCommand.Parameters.Add(pDbParam);

									// execute the stored procedure
									DataAdapter pDbDataAdapter3 = GetDbAdaptor(pDbCommand);				
									DataSet pLastOutDataSet = new DataSet();
									pDbDataAdapter3.Fill(pLastOutDataSet);
									
									// MAX always returns one row, so the else branch runs only
									// when the result has no table or no row. It then copies the
									// overnight 'out', which is DateTime.MinValue when none was
									// found.
									if (pLastOutDataSet.Tables.Count > 0 && pLastOutDataSet.Tables[0].Rows.Count > 0)
									{
										foreach (DataRow lastOutRow in pLastOutDataSet.Tables[0].Rows)
										{
											string lastOut = string.Empty;
											if (lastOutRow["LastOUT"] != DBNull.Value)
												lastOut = lastOutRow["LastOUT"].ToString();

											// A NULL MAX, meaning no 'out' that day, leaves
											// lastOutDateTime null, because nothing set it before
											// this block.
											if (!string.IsNullOrEmpty(lastOut))
												lastOutDateTime = Convert.ToDateTime(lastOut);
										}
									}
									else
										lastOutDateTime = overnightOutDateTime.GetValueOrDefault();
									
									pLastOutDataSet.Dispose();
									pDbDataAdapter3.Dispose();
									pDbCommand.Dispose();
									
									/* SQL to find lastIN */
									if (lastOutDateTime != null)
									{
										pDbCommand = GetDbCommand();
										pDbCommand.Connection = pDbConnection;
				
										// Prepare the stored procedure parameters
										pUserIDParamName = PrefixParamName("UserID");
										string lastOutParamName = PrefixParamName("LastOUT");
										string loopFromDateParamName = PrefixParamName("LoopFromDate");

										// Prepare the text query
										strSQLQuery = 
											"Select access_event_logs.LOCALTIMESTAMP AS LastIN ";
										strSQLQuery += "From access_event_logs ";
                                        
                                        if ((_DatabaseType == DatabaseType.SQLSERVER)
                                            || (_DatabaseType == DatabaseType.SQLSERVER_EXPRESS))
                                        {
                                            // The window is strictly after the last 'out' and runs
                                            // up to one day past loopFromDateTime, inclusive.
                                            strSQLQuery += "Where access_event_logs.LOCALTIMESTAMP > " + lastOutParamName + " ";
                                            strSQLQuery += "And access_event_logs.LOCALTIMESTAMP <= DATEADD(DAY, 1, " + loopFromDateParamName + ") ";
                                        }
                                        else if (_DatabaseType == DatabaseType.ORACLE)
                                        {
                                            strSQLQuery += String.Format("Where access_event_logs.LOCALTIMESTAMP > to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') ", lastOutDateTime);
                                            strSQLQuery += String.Format("And access_event_logs.LOCALTIMESTAMP <= to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') + 1 ", loopFromDateTime);
                                        }
										
										strSQLQuery += "And LOWER(access_event_logs.EVENTID) = 'in' ";
										strSQLQuery += "And access_event_logs.USERID = " + pUserIDParamName + " ";
				
										pDbCommand.CommandType = CommandType.Text;
										pDbCommand.CommandText = strSQLQuery;
				
                                        if (_DatabaseType != DatabaseType.ORACLE)
                                        {
                                            // Parameters list
										    pDbParam = GetDateTimeParameter("LastOUT");
                                            // lastOutDateTime is non-null inside this block, so
                                            // the bound value is always the last 'out'.
                                            if (lastOutDateTime == null)
											    pDbParam.Value = DBNull.Value;
                                            else
											    pDbParam.Value = lastOutDateTime;
										    pDbCommand.Parameters.Add(pDbParam);

										    pDbParam = GetDateTimeParameter("LoopFromDate");
										    pDbParam.Value = loopFromDateTime;
										    pDbCommand.Parameters.Add(pDbParam);
                                        }

                                        pDbParam = GetStringParameter("UserID", 50);
                                        if (String.IsNullOrEmpty(userID))
                                            pDbParam.Value = DBNull.Value;
                                        else
                                            pDbParam.Value = userID;
                                        pDbCommand.Parameters.Add(pDbParam);

										// execute the stored procedure
										DataAdapter pDbDataAdapter6 = GetDbAdaptor(pDbCommand);				
										DataSet pLastInDataSet = new DataSet();
										pDbDataAdapter6.Fill(pLastInDataSet);
										
										if (pLastInDataSet.Tables.Count > 0)
										{
											DataTable pLastInDataTable = pLastInDataSet.Tables[0];
											
											// Any returned row at all clears the last out. For
											// example, an 'out' at 17:00 followed by an 'in' at
											// 19:00 leaves LastTimeOUT DBNull and HourToPay 0 for
											// that day.
											if (pLastInDataTable.Rows.Count > 0)
											{
												foreach (DataRow lastInRow in pLastInDataTable.Rows)
												{
													string lastIn = string.Empty;
													if (lastInRow["LastIN"] != DBNull.Value)
														lastIn = lastInRow["LastIN"].ToString();

													if (!string.IsNullOrEmpty(lastIn))
														Convert.ToDateTime(lastIn);
												}

												/* an 'IN' after the last 'OUT' leaves no last out time */
												lastOutDateTime = null;
											}
										}/* end if (pLastInDataSet.Tables.Count > 0) */
										
										pLastInDataSet.Dispose();
										pDbDataAdapter6.Dispose();
										pDbCommand.Dispose();
									}/* end if (lastOutDateTime != null) */
								}/* end if (pIncludeOvernight == null || overnight == true) */
								
								// All five figures stay 0 unless both a first in and a last out
								// exist, so a day recorded on only one side reports no paid time.
								int hoursToPay = 0;
								int timeInEarly = 0;
								int timeInLate = 0;
								int timeOutEarly = 0;
								int timeOutLate = 0;
								if (firstInDateTime != null && lastOutDateTime != null)
								{
									// Paid time is last out minus first in, in whole seconds
									// truncated by the cast. For example, 08:30 to 17:45 gives
									// 33300; with an overnight 'out', 22:00 to 06:00 the next day
									// gives 28800.
									TimeSpan tempTS = lastOutDateTime.GetValueOrDefault() - firstInDateTime.GetValueOrDefault();
									hoursToPay = (int) tempTS.TotalSeconds;
									
									// The early/late figures need both template times. Only their
									// time of day is used, placed on the date of the first in.
									if (pStartTime != null && pEndTime != null)
									{
										/* TimeIn Early/Late */
										DateTime fromDTemp = firstInDateTime.GetValueOrDefault();
										DateTime templateStartTimeDTemp = pStartTime.GetValueOrDefault();
										DateTime templateEndTimeDTemp = pEndTime.GetValueOrDefault();
										DateTime templateStartTimeDT = new DateTime(fromDTemp.Year, fromDTemp.Month, fromDTemp.Day, templateStartTimeDTemp.Hour, templateStartTimeDTemp.Minute, templateStartTimeDTemp.Second);
										DateTime templateEndTimeDT = new DateTime(fromDTemp.Year, fromDTemp.Month, fromDTemp.Day, templateEndTimeDTemp.Hour, templateEndTimeDTemp.Minute, templateEndTimeDTemp.Second);
										// Exactly one of timeInEarly and timeInLate is set, and
										// arriving exactly at the template start counts as 0
										// seconds early. With a 09:00 start, an 08:45 first in
										// gives timeInEarly 900 and a 09:10 first in gives
										// timeInLate 600.
										if (templateStartTimeDT >= fromDTemp)
										{
											TimeSpan tempTS1 = templateStartTimeDT - firstInDateTime.GetValueOrDefault();
											timeInEarly = (int) tempTS1.TotalSeconds;
										}
										else
										{
											TimeSpan tempTS1 = firstInDateTime.GetValueOrDefault() - templateStartTimeDT;
											timeInLate = (int) tempTS1.TotalSeconds;
										}

										/* TimeOut Early/Late */
										if (pIncludeOvernight != null)
											templateEndTimeDT = templateEndTimeDT.AddDays(1);

										// With overnight handling on, the end template was moved
										// one day later, whatever day the last out fell on. An end
										// of 18:00 then makes a same-day 'out' at 17:00 count
										// 90000 seconds early. Without the flag, an 'out' at 18:20
										// against 18:00 gives timeOutLate 1200.
										if (templateEndTimeDT >= lastOutDateTime)
										{
											TimeSpan tempTS2 = templateEndTimeDT - lastOutDateTime.GetValueOrDefault();
											timeOutEarly = (int) tempTS2.TotalSeconds;
										}
										else
										{
											TimeSpan tempTS2 = lastOutDateTime.GetValueOrDefault() - templateEndTimeDT;
											timeOutLate = (int) tempTS2.TotalSeconds;
										}
									}/* end if (pStartTime != null && pEndTime != null) */
								}/* end if (firstInDateTime != null && lastOutDateTime != null) */
								
								/* read row */
								DataRow newRow = tempTable.NewRow();
								// An empty userID is stored as DBNull, so the later ToString on
								// this column gives an empty string again.
								if (!string.IsNullOrEmpty(userID))
									newRow["UserID"] = userID;
								else
									newRow["UserID"] = DBNull.Value;
								// LogDate keeps whatever time of day pFromDate had, since the loop
								// only adds whole days to it.
								newRow["LogDate"] = loopFromDateTime;
								// "ddd" gives the current culture's abbreviated day name, such as
								// "Mon" in English cultures.
								newRow["LogDay"] = string.Format("{0:ddd}", loopFromDateTime);
								if (firstInDateTime != null)
									newRow["FirstTimeIN"] = firstInDateTime;
								else
									newRow["FirstTimeIN"] = DBNull.Value;
								if (lastOutDateTime != null)
									newRow["LastTimeOUT"] = lastOutDateTime;
								else
									newRow["LastTimeOUT"] = DBNull.Value;
								newRow["HourToPay"] = hoursToPay;
								newRow["TimeInEarly"] = timeInEarly;
								newRow["TimeInLate"] = timeInLate;
								newRow["TimeOutEarly"] = timeOutEarly;
								newRow["TimeOutLate"] = timeOutLate;
						
								/* add new row to tempTable */
								tempTable.Rows.Add(newRow);
							
								/* update new loopFromTime for next loop */
								loopFromDateTime = loopFromDateTime.AddDays(1);
							}/* end for (int i = 0; i < TotalDays; ++i) */
						}/* end foreach (DataRow userIDRow in pUserIDDataTable.Rows) */
					}/* end if (pUserIDDataTable.Rows.Count > 0) */
				}/* end if (pUserIDDataSet.Tables.Count > 0) */	
				
				/* get the list of all user first and last names */
				string tempString = "select * from access_user_dept";
				// The department links and the user names are each loaded once, after the day
				// loop, and looked up in memory instead of being queried once per row.
				DbCommand pDbCommand3 = GetDbCommand();
				pDbCommand3.Connection = pDbConnection;
				pDbCommand3.CommandType = CommandType.Text;
				pDbCommand3.CommandText = tempString;
				DataAdapter pDeptDbDataAdapter = GetDbAdaptor(pDbCommand3);
				DataSet pDataSet3 = new DataSet();
				// The whole access_user_dept table stays in pDataSet3 for the DataTable.Select
				// test in the copy loops below.
				pDeptDbDataAdapter.Fill(pDataSet3);
				pDeptDbDataAdapter.Dispose();
				pDbCommand3.Dispose();
				
				tempString = "select * from access_user";
				DbCommand pDbCommand2 = GetDbCommand();
				pDbCommand2.Connection = pDbConnection;
				pDbCommand2.CommandType = CommandType.Text;
				pDbCommand2.CommandText = tempString;
				DataAdapter pUserDbDataAdapter = GetDbAdaptor(pDbCommand2);
				DataSet pDataSet2 = new DataSet();
				pUserDbDataAdapter.Fill(pDataSet2);

				// Keyed by the USER_ID text. Add throws on a repeated key, which ends the report
				// through the outer catch with retTable still empty, because rows are copied into
				// it only afterwards.
				Dictionary<string, NameStruct> DictUserID = new Dictionary<string, NameStruct>();
				
				if (pDataSet2.Tables.Count > 0)
				{
					if (pDataSet2.Tables[0].Rows.Count > 0)
					{
						foreach (DataRow r in pDataSet2.Tables[0].Rows)
						{
							NameStruct n = new NameStruct();
							
							if (r["User_FirstName"] != DBNull.Value)
								n.FirstName = r["User_FirstName"].ToString();
							else
								n.FirstName = string.Empty;
							
							if (r["User_OtherName"] != DBNull.Value)
								n.OtherName = r["User_OtherName"].ToString();
							else
								n.OtherName = string.Empty;

							if (r["User_LastName"] != DBNull.Value)
								n.LastName = r["User_LastName"].ToString();
							else
								n.LastName = string.Empty;
							
							DictUserID.Add(r["USER_ID"].ToString(), n);
						}
					}
				}/* end if (pDataSet2.Tables.Count > 0) */

				// The names now live in the dictionary, so the fetched DataSet and its adapter can
				// be released before the copy loops.
				pDataSet2.Dispose();
				pUserDbDataAdapter.Dispose();
				pDbCommand2.Dispose();

				/* copy over tempTable data into retTable */
				if (pIncludeBlankDate == null)
				{
					/* exclude empty rows ! */
					foreach (DataRow pRow in tempTable.Rows)
					{
						// When blank dates are not requested, a day with neither a first in nor a
						// last out is dropped. A day with only one of the two is kept.
						if (pRow["FirstTimeIN"] == DBNull.Value && pRow["LastTimeOUT"] == DBNull.Value)
							continue;
				
						string userID = pRow["UserID"].ToString();
						// Single quotes in the ID are doubled so the ID stays one string literal
						// in the filter expression. When pDepartmentID is null nothing follows
						// Dept_ID=, Select throws, the catch sets false, and the null test below
						// still keeps the row.
						string m = string.Format("User_ID='{0}' AND Dept_ID={1}", userID.Replace("'", "''"), pDepartmentID);
				
						bool IsFoundGoodMatch = false;
						try {
							// Select runs against the in-memory access_user_dept rows; any match
							// means the user is linked to pDepartmentID.
							DataRow[] drFoundRow = pDataSet3.Tables[0].Select(m);
							if (drFoundRow.Length > 0)
								IsFoundGoodMatch = true;
						}
						catch {
							IsFoundGoodMatch = false;
						}

						// With no department filter every row passes; with one, only rows of users
						// linked to that department pass.
						if (pDepartmentID == null || (pDepartmentID != null && IsFoundGoodMatch == true))
						{
							DataRow newRow = retTable.NewRow();
							if (!string.IsNullOrEmpty(userID))
								newRow["UserID"] = userID;
							else
								newRow["UserID"] = DBNull.Value;
							newRow["LogDate"] = pRow["LogDate"];
							newRow["LogDay"] = pRow["LogDay"];
							newRow["FirstTimeIN"] = pRow["FirstTimeIN"];
							newRow["LastTimeOUT"] = pRow["LastTimeOUT"];
							newRow["HourToPay"] = pRow["HourToPay"];
							newRow["TimeInEarly"] = pRow["TimeInEarly"];
							newRow["TimeInLate"] = pRow["TimeInLate"];
							newRow["TimeOutEarly"] = pRow["TimeOutEarly"];
							newRow["TimeOutLate"] = pRow["TimeOutLate"];

							// A user ID missing from access_user gets blank names.
							NameStruct tempNS;
							DictUserID.TryGetValue(userID, out tempNS);
							if (!string.IsNullOrEmpty(tempNS.FirstName))
								newRow["User_FirstName"] = tempNS.FirstName;
							else
								newRow["User_FirstName"] = DBNull.Value;
						
							if (!string.IsNullOrEmpty(tempNS.OtherName))
								newRow["User_OtherName"] = tempNS.OtherName;
							else
								newRow["User_OtherName"] = DBNull.Value;

							if (!string.IsNullOrEmpty(tempNS.LastName))
								newRow["User_LastName"] = tempNS.LastName;
							else
								newRow["User_LastName"] = DBNull.Value;

							/* add new row to retDataTable */							
							retTable.Rows.Add(newRow);
						}/* end if */
					}/* end foreach */
				}
				else
				{
					/* include empty rows! */
					foreach (DataRow temp in tempTable.Rows)
					{
						// Uses the same department test and copying as the branch above, but keeps
						// days with no in and no out; those show DBNull times and zero figures.
						string userID = temp["UserID"].ToString();
						string m = string.Format("User_ID='{0}' AND Dept_ID={1}", userID.Replace("'", "''"), pDepartmentID);
				
						bool IsFoundGoodMatch = false;
						try {
							DataRow[] drFoundRow = pDataSet3.Tables[0].Select(m);
							if (drFoundRow.Length > 0)
								IsFoundGoodMatch = true;
						}
						catch {
							IsFoundGoodMatch = false;
						}
						
						if (pDepartmentID == null || (pDepartmentID != null && IsFoundGoodMatch == true))
						{
							DataRow newRow = retTable.NewRow();
							if (!string.IsNullOrEmpty(userID))
								newRow["UserID"] = userID;
							else
								newRow["UserID"] = DBNull.Value;
							newRow["LogDate"] = temp["LogDate"];
							newRow["LogDay"] = temp["LogDay"];
							newRow["FirstTimeIN"] = temp["FirstTimeIN"];
							newRow["LastTimeOUT"] = temp["LastTimeOUT"];
							newRow["HourToPay"] = temp["HourToPay"];
							newRow["TimeInEarly"] = temp["TimeInEarly"];
							newRow["TimeInLate"] = temp["TimeInLate"];
							newRow["TimeOutEarly"] = temp["TimeOutEarly"];
							newRow["TimeOutLate"] = temp["TimeOutLate"];

							NameStruct tempNS;
							DictUserID.TryGetValue(userID, out tempNS);
							if (!string.IsNullOrEmpty(tempNS.FirstName))
								newRow["User_FirstName"] = tempNS.FirstName;
							else
								newRow["User_FirstName"] = DBNull.Value;
							
							if (!string.IsNullOrEmpty(tempNS.OtherName))
								newRow["User_OtherName"] = tempNS.OtherName;
							else
								newRow["User_OtherName"] = DBNull.Value;

							if (!string.IsNullOrEmpty(tempNS.LastName))
								newRow["User_LastName"] = tempNS.LastName;
							else
								newRow["User_LastName"] = DBNull.Value;

							/* add new row to retDataTable */							
							retTable.Rows.Add(newRow);
						} /* end if () */
					}/* end foreach */
				}
			}
			catch (Exception exp)
			{
				// The failure is only recorded; rows already copied into retTable stay and are
				// returned.
				if (pError != null)
					pError.SetErrorMessage("GetReportFILOBySearchOptionsGeneric exception: " + exp.Message);
			}
			finally
			{
				if (pDbConnection != null)
					pDbConnection.Close();

				// tempDataSet was created before the try, so it is always non-null here and is
				// disposed on every path after the date check.
				if (tempDataSet != null)
					tempDataSet.Dispose();
			}
			
			return retDataSet;
		}

        /// <summary>
        /// Produces the same columns and follows the same queries, filters and arithmetic as
        /// GetReportFILOBySearchOptionsGeneric, step by step. The late and early figures it reports
        /// are the TimeInEarly, TimeInLate, TimeOutEarly and TimeOutLate columns filled by that
        /// shared logic, all in seconds.
        /// </summary>
        public DataSet GetReportLateBySearchOptionsGeneric(string pConnectionString, string pUserID, 
				Int32? pDepartmentID, DateTime? pFromDate, DateTime? pToDate, Int32? pIncludeOvernight, 
				Int32? pIncludeBlankDate, DateTime? pStartTime, DateTime? pEndTime, AccessError pError)
		{
			DataSet retDataSet = new DataSet();
			
			/* Prepare the data table for the return data */
			DataTable retTable = retDataSet.Tables.Add("retTable");
			// As in the FILO report, the numeric columns hold seconds and the three name columns
			// are filled from access_user in the copy step.
			retTable.Columns.Add("UserID", System.Type.GetType("System.String"));
			retTable.Columns.Add("LogDate", System.Type.GetType("System.DateTime"));
			retTable.Columns.Add("LogDay", System.Type.GetType("System.String"));
			retTable.Columns.Add("FirstTimeIN", System.Type.GetType("System.DateTime"));
			retTable.Columns.Add("LastTimeOUT", System.Type.GetType("System.DateTime"));
			retTable.Columns.Add("HourToPay", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("TimeInEarly", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("TimeInLate", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("TimeOutEarly", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("TimeOutLate", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_FirstName", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_LastName", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_OtherName", System.Type.GetType("System.String"));
			
			/* Cannot have empty DateTime fields */
			if (pFromDate == null || pToDate == null)
				return retDataSet;
			
			// Reached only when both dates are set. tempTable gathers one row per user and day
			// before the department and blank-day filters.
			DataSet tempDataSet = new DataSet();
			DataTable tempTable = tempDataSet.Tables.Add("tempFILOReport");
			tempTable.Columns.Add("UserID", System.Type.GetType("System.String"));
			tempTable.Columns.Add("LogDate", System.Type.GetType("System.DateTime"));
			tempTable.Columns.Add("LogDay", System.Type.GetType("System.String"));
			tempTable.Columns.Add("FirstTimeIN", System.Type.GetType("System.DateTime"));
			tempTable.Columns.Add("LastTimeOUT", System.Type.GetType("System.DateTime"));
			tempTable.Columns.Add("HourToPay", System.Type.GetType("System.Int32"));
			tempTable.Columns.Add("TimeInEarly", System.Type.GetType("System.Int32"));
			tempTable.Columns.Add("TimeInLate", System.Type.GetType("System.Int32"));
			tempTable.Columns.Add("TimeOutEarly", System.Type.GetType("System.Int32"));
			tempTable.Columns.Add("TimeOutLate", System.Type.GetType("System.Int32"));
			
			DbConnection pDbConnection = null;
			try
			{
				pDbConnection = GetDbConnection(pConnectionString);
				pDbConnection.Open();

				// Both dates are non-null here. Their time of day is kept and carried into every
				// loop date.
				DateTime tempFromDate = pFromDate.GetValueOrDefault();
				DateTime tempToDate = pToDate.GetValueOrDefault();
	
				/* query for UserID first */
				DbCommand pDbCommand = GetDbCommand();
				pDbCommand.Connection = pDbConnection;
				
				// Prepare the stored procedure parameters
				string pUserIDParamName = PrefixParamName("pUserID");
				
				// Prepare the text query
				string strSQLQuery = 
					"Select USERID ";
				strSQLQuery += "From access_event_logs ";
				
                // Users are listed with no date filter, leaving out 'UNKNOWN USER' in any case.
                // With pUserID "A1" the list keeps IDs such as A1, A10 and BA1.
                if ((_DatabaseType == DatabaseType.SQLSERVER)
                       || (_DatabaseType == DatabaseType.SQLSERVER_EXPRESS))
                {
                    if (String.IsNullOrEmpty(pUserID))
                        strSQLQuery += "Where (LOWER(access_event_logs.USERID) != LOWER('UNKNOWN USER')) ";
                    else
                        strSQLQuery += "Where (UserID LIKE '%'+" + pUserIDParamName + "+'%' ) " +
 					        "And (LOWER(access_event_logs.USERID) != LOWER('UNKNOWN USER')) ";
                }
                else if (_DatabaseType == DatabaseType.ORACLE)
                {
                    if (String.IsNullOrEmpty(pUserID))
                        strSQLQuery += "Where (LOWER(access_event_logs.USERID) != LOWER('UNKNOWN USER')) ";
                    else
                        strSQLQuery += "Where (UserID LIKE '%'||" + pUserIDParamName + "||'%' ) " +
 					        "And (LOWER(access_event_logs.USERID) != LOWER('UNKNOWN USER')) ";
                }
                
				// One row per distinct user ID, visited in ascending ID order by the loop below.
				strSQLQuery += "Group By USERID ";
				strSQLQuery += "Order By USERID ";
				
				pDbCommand.CommandType = CommandType.Text;
				pDbCommand.CommandText = strSQLQuery;
				
				DbParameter pDbParam = null;
				
				// The parameter is added only when the LIKE placeholder exists in the text.
				if (!String.IsNullOrEmpty(pUserID))
				{	
					pDbParam = GetStringParameter("pUserID", 50);
					pDbParam.Value = pUserID;
					pDbCommand.Parameters.Add(pDbParam);
				}
								
				// execute the stored procedure
				DataAdapter pDbDataAdapter = GetDbAdaptor(pDbCommand);				
				DataSet pUserIDDataSet = new DataSet();
				pDbDataAdapter.Fill(pUserIDDataSet);
				
				if (pUserIDDataSet.Tables.Count > 0)
				{
					DataTable pUserIDDataTable = pUserIDDataSet.Tables[0];
					
					if (pUserIDDataTable.Rows.Count > 0)
					{
						/* loop through userid n look for each unique log date from */
						/* FromDate-ToDate */
						foreach (DataRow userIDRow in pUserIDDataTable.Rows)
						{
							string userID = string.Empty;
							// A NULL USERID becomes empty, is bound as DBNull, and matches no
							// event, so that user's days are all blank.
							if (userIDRow["USERID"] != DBNull.Value)
								userID = userIDRow["USERID"].ToString();

							DateTime loopFromDateTime = tempFromDate;
							DateTime loopToDateTime = tempToDate.AddDays(1);
                            TimeSpan ts = loopToDateTime - loopFromDateTime;

                            // From 00:00 on day D to 00:00 on day D+6 the span after adding a day
                            // is 7.0, so each user gets seven daily rows. A pToDate earlier than
                            // pFromDate yields no rows.
                            int TotalDays = (int)ts.TotalDays;
							
							/* UserID, LogDate loop here */
							for (int i = 0; i < TotalDays; ++i)
							{
								/* SQL to find FirstIN */
								DateTime? firstInDateTime = null, lastOutDateTime = null;
								
								// A new command is created for each query and disposed after its
								// Fill; all of them share the one open connection.
								pDbCommand = GetDbCommand();
								pDbCommand.Connection = pDbConnection;
				
								// Prepare the stored procedure parameters
								pUserIDParamName = PrefixParamName("UserID");
								string loopFromDate1ParamName = PrefixParamName("LoopFromDate1");
								string loopFromDate2ParamName = PrefixParamName("LoopFromDate2");
				
								// Prepare the text query
								strSQLQuery = 
									"Select MIN(access_event_logs.LOCALTIMESTAMP) AS FirstIN ";
								strSQLQuery += "From access_event_logs ";
                                
                                // Covers loopFromDateTime through exactly one day later, both ends
                                // included, taking the earliest 'in'.
                                if ((_DatabaseType == DatabaseType.SQLSERVER)
                                    || (_DatabaseType == DatabaseType.SQLSERVER_EXPRESS))
                                {
                                    strSQLQuery += "Where access_event_logs.LOCALTIMESTAMP >= " + loopFromDate1ParamName + " ";
                                    strSQLQuery += "And access_event_logs.LOCALTIMESTAMP <= DATEADD(DAY, 1, " + loopFromDate2ParamName + ") ";
                                }
                                else if (_DatabaseType == DatabaseType.ORACLE)
                                {
                                    strSQLQuery += String.Format("Where access_event_logs.LOCALTIMESTAMP >= to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') ", loopFromDateTime);
                                    strSQLQuery += String.Format("And access_event_logs.LOCALTIMESTAMP <= to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') + 1 ", loopFromDateTime);
                                }
								
								strSQLQuery += "And LOWER(access_event_logs.EVENTID) = 'in' ";
								strSQLQuery += "And access_event_logs.USERID = " + pUserIDParamName + " ";
				
								pDbCommand.CommandType = CommandType.Text;
								pDbCommand.CommandText = strSQLQuery;
				
								// Parameters list
								pDbParam = GetStringParameter("UserID", 50);
								if (String.IsNullOrEmpty(userID))
									pDbParam.Value = DBNull.Value;
								else
									pDbParam.Value = userID;

								pDbCommand.Parameters.Add(pDbParam);

                                // Only SQL Server binds dates; the Oracle text has them inline,
                                // leaving UserID as its only parameter.
                                if (_DatabaseType != DatabaseType.ORACLE)
                                {
								    pDbParam = GetDateTimeParameter("LoopFromDate1");
								    pDbParam.Value = loopFromDateTime;
								    pDbCommand.Parameters.Add(pDbParam);

								    pDbParam = GetDateTimeParameter("LoopFromDate2");
								    pDbParam.Value = loopFromDateTime;
								    pDbCommand.Parameters.Add(pDbParam);
                                }

								// execute the stored procedure
								DataAdapter pDbDataAdapter2 = GetDbAdaptor(pDbCommand);				
								DataSet pFirstInDataSet = new DataSet();
								pDbDataAdapter2.Fill(pFirstInDataSet);
								
								if (pFirstInDataSet.Tables.Count > 0)
								{
									DataTable pFirstInDataTable = pFirstInDataSet.Tables[0];
									
									if (pFirstInDataTable.Rows.Count > 0)
									{
										// The aggregate yields one row; a NULL there, meaning no
										// 'in' on the day, leaves firstInDateTime null and all
										// figures at 0.
										foreach (DataRow firstInRow in pFirstInDataTable.Rows)
										{
											string firstIn = string.Empty;
											if (firstInRow["FirstIN"] != DBNull.Value)
												firstIn = firstInRow["FirstIN"].ToString();

											if (!string.IsNullOrEmpty(firstIn))
												firstInDateTime = Convert.ToDateTime(firstIn);
										}
									}/* end if (pFirstInDataTable.Rows.Count > 0) */
								}/* end if (pFirstInDataSet.Tables.Count > 0) */
								
								pFirstInDataSet.Dispose();
								pDbDataAdapter2.Dispose();
								pDbCommand.Dispose();
								
								/* SQL to find overnightOUT */
								DateTime? overnightOutDateTime = null, overnightInDateTime = null;
								
								// Any non-null pIncludeOvernight turns on the search for a
								// next-day 'out' that may close this day's shift.
								if (pIncludeOvernight != null)
								{
									/* SQL to find overnightOUT */
									pDbCommand = GetDbCommand();
									pDbCommand.Connection = pDbConnection;
			
									// Prepare the stored procedure parameters
									pUserIDParamName = PrefixParamName("UserID");
									loopFromDate1ParamName = PrefixParamName("LoopFromDate1");
									loopFromDate2ParamName = PrefixParamName("LoopFromDate2");

									// Prepare the text query
									strSQLQuery = 
										"Select MIN(access_event_logs.LOCALTIMESTAMP) AS OvernightOUT ";
									strSQLQuery += "From access_event_logs ";

                                    if ((_DatabaseType == DatabaseType.SQLSERVER)
                                        || (_DatabaseType == DatabaseType.SQLSERVER_EXPRESS))
                                    {
                                        // For a loop date of 00:00 on day D, this searches 'out'
                                        // events from D+1 00:00 through D+2 00:00 and keeps the
                                        // earliest.
                                        strSQLQuery += "Where access_event_logs.LOCALTIMESTAMP >= DATEADD(DAY, 1, " + loopFromDate1ParamName + ") ";
                                        strSQLQuery += "And access_event_logs.LOCALTIMESTAMP <= DATEADD(DAY, 2, " + loopFromDate2ParamName + ") ";
                                    }
                                    else if (_DatabaseType == DatabaseType.ORACLE)
                                    {
                                        strSQLQuery += String.Format("Where access_event_logs.LOCALTIMESTAMP >= to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') + 1 ", loopFromDateTime);
                                        strSQLQuery += String.Format("And access_event_logs.LOCALTIMESTAMP <= to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') + 2 ", loopFromDateTime);
                                    }
									
									strSQLQuery += "And LOWER(access_event_logs.EVENTID) = 'out' ";
									strSQLQuery += "And access_event_logs.USERID = " + pUserIDParamName + " ";
				
									pDbCommand.CommandType = CommandType.Text;
									pDbCommand.CommandText = strSQLQuery;

                                    if (_DatabaseType != DatabaseType.ORACLE)
                                    {
								        // Parameters list
								        pDbParam = GetDateTimeParameter("LoopFromDate1");
								        pDbParam.Value = loopFromDateTime;
								        pDbCommand.Parameters.Add(pDbParam);

								        pDbParam = GetDateTimeParameter("LoopFromDate2");
								        pDbParam.Value = loopFromDateTime;
								        pDbCommand.Parameters.Add(pDbParam);
                                    }

                                    pDbParam = GetStringParameter("UserID", 50);
                                    if (String.IsNullOrEmpty(userID))
                                        pDbParam.Value = DBNull.Value;
                                    else
                                        pDbParam.Value = userID;
                                    pDbCommand.Parameters.Add(pDbParam);

									// execute the stored procedure
									DataAdapter pDbDataAdapter4 = GetDbAdaptor(pDbCommand);				
									DataSet pOvernightOutDataSet = new DataSet();
									pDbDataAdapter4.Fill(pOvernightOutDataSet);
									
									if (pOvernightOutDataSet.Tables.Count > 0)
									{
										DataTable pOvernightOutDataTable = pOvernightOutDataSet.Tables[0];
										
										if (pOvernightOutDataTable.Rows.Count > 0)
										{
											foreach (DataRow overnightOutRow in pOvernightOutDataTable.Rows)
											{
												string overnightOut = string.Empty;
												if (overnightOutRow["OvernightOUT"] != DBNull.Value)
													overnightOut = overnightOutRow["OvernightOUT"].ToString();

												if (!string.IsNullOrEmpty(overnightOut))
													overnightOutDateTime = Convert.ToDateTime(overnightOut);
											}
										}/* end if (pOvernightOutDataTable.Rows.Count > 0) */
									}/* end if (pOvernightOutDataSet.Tables.Count > 0) */
									
									pOvernightOutDataSet.Dispose();
									pDbDataAdapter4.Dispose();
									pDbCommand.Dispose();

									/* SQL to find overnightIN */
									if (overnightOutDateTime != null)
									{
										// Runs only when an overnight 'out' was found, because
										// that 'out' bounds the search for an earlier 'in'.
										pDbCommand = GetDbCommand();
										pDbCommand.Connection = pDbConnection;
				
										// Prepare the stored procedure parameters
										pUserIDParamName = PrefixParamName("UserID");
										string overnightOutParamName = PrefixParamName("overnightOUT");

										// Prepare the text query
										strSQLQuery = 
											"Select access_event_logs.LOCALTIMESTAMP AS OvernightIN ";
										strSQLQuery += "From access_event_logs ";

                                        if ((_DatabaseType == DatabaseType.SQLSERVER)
                                            || (_DatabaseType == DatabaseType.SQLSERVER_EXPRESS))
                                        {
                                            // An 'in' between the start of the next day and the
                                            // overnight 'out' means that 'out' is not used, and
                                            // the same-day LastOUT query runs instead.
                                            strSQLQuery += "Where access_event_logs.LOCALTIMESTAMP >= DATEADD(DAY, 1, " + loopFromDate1ParamName + ") ";
                                            strSQLQuery += "And access_event_logs.LOCALTIMESTAMP < " + overnightOutParamName + " ";
                                        }
                                        else if (_DatabaseType == DatabaseType.ORACLE)
                                        {
                                            strSQLQuery += String.Format("Where access_event_logs.LOCALTIMESTAMP >= to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') + 1 ", loopFromDateTime);
                                            strSQLQuery += String.Format("And access_event_logs.LOCALTIMESTAMP < to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') ", overnightOutDateTime);
                                        }
										
										strSQLQuery += "And LOWER(access_event_logs.EVENTID) = 'in' ";
										strSQLQuery += "And access_event_logs.USERID = " + pUserIDParamName + " ";
				
										pDbCommand.CommandType = CommandType.Text;
										pDbCommand.CommandText = strSQLQuery;
					
                                        if (_DatabaseType != DatabaseType.ORACLE)
                                        {
                                            // Parameters list
										    pDbParam = GetDateTimeParameter("LoopFromDate1");
										    pDbParam.Value = loopFromDateTime;
										    pDbCommand.Parameters.Add(pDbParam);

										    pDbParam = GetDateTimeParameter("overnightOUT");
                                            if (overnightOutDateTime == null)
											    pDbParam.Value = DBNull.Value;
                                            else
											    pDbParam.Value = overnightOutDateTime;
										    pDbCommand.Parameters.Add(pDbParam);
                                        }

                                        pDbParam = GetStringParameter("UserID", 50);
                                        if (String.IsNullOrEmpty(userID))
                                            pDbParam.Value = DBNull.Value;
                                        else
                                            pDbParam.Value = userID;
                                        pDbCommand.Parameters.Add(pDbParam);

										// execute the stored procedure
										DataAdapter pDbDataAdapter5 = GetDbAdaptor(pDbCommand);				
										DataSet pOvernightInDataSet = new DataSet();
										pDbDataAdapter5.Fill(pOvernightInDataSet);
										
										// With no such 'in', the overnight 'out' becomes the last
										// out. For example, in at 22:00 on D and out at 06:00 on
										// D+1 gives LastTimeOUT 06:00 on D+1 and HourToPay 28800.
										if (pOvernightInDataSet.Tables.Count > 0 && pOvernightInDataSet.Tables[0].Rows.Count > 0)
										{
											DataRow overnightInRow = pOvernightInDataSet.Tables[0].Rows[0];
											string overnightIn = string.Empty;
											if (overnightInRow["OvernightIN"] != DBNull.Value)
												overnightIn = overnightInRow["OvernightIN"].ToString();

											if (!string.IsNullOrEmpty(overnightIn))
												overnightInDateTime = Convert.ToDateTime(overnightIn);
										}
										else
											lastOutDateTime = overnightOutDateTime.GetValueOrDefault();
										
										pOvernightInDataSet.Dispose();
										pDbDataAdapter5.Dispose();
										pDbCommand.Dispose();
									}/* end if (overnightOutDateTime != null) */	
								}/* end if (pIncludeOvernight != null) */

								/* SQL to find LastOUT */
								if ((pIncludeOvernight == null) ||
									(pIncludeOvernight != null && overnightInDateTime != null) ||
									(pIncludeOvernight != null && overnightOutDateTime == null))
								{
									// Skipped only when an overnight 'out' was found with no 'in'
									// before it, since the last out is then already known.
									pDbCommand = GetDbCommand();
									pDbCommand.Connection = pDbConnection;
			
									// Prepare the stored procedure parameters
									pUserIDParamName = PrefixParamName("UserID");
									loopFromDate1ParamName = PrefixParamName("LoopFromDate1");
									loopFromDate2ParamName = PrefixParamName("LoopFromDate2");

									// Prepare the text query
									strSQLQuery = 
										"Select MAX(access_event_logs.LOCALTIMESTAMP) AS LastOUT ";
									strSQLQuery += "From access_event_logs ";

                                    if ((_DatabaseType == DatabaseType.SQLSERVER)
                                        || (_DatabaseType == DatabaseType.SQLSERVER_EXPRESS))
                                    {
                                        strSQLQuery += "Where access_event_logs.LOCALTIMESTAMP >= " + loopFromDate1ParamName + " ";
                                        strSQLQuery += "And access_event_logs.LOCALTIMESTAMP <= DATEADD(DAY, 1, " + loopFromDate2ParamName + ") ";
                                    }
                                    else if (_DatabaseType == DatabaseType.ORACLE)
                                    {
                                        
                                        strSQLQuery += String.Format("Where access_event_logs.LOCALTIMESTAMP >= to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') ", loopFromDateTime);
                                        strSQLQuery += String.Format("And access_event_logs.LOCALTIMESTAMP <= to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') + 1", loopFromDateTime);
                                    }
									
									strSQLQuery += "And LOWER(access_event_logs.EVENTID) = 'out' ";
									strSQLQuery += "And access_event_logs.USERID = " + pUserIDParamName + " ";
				
									pDbCommand.CommandType = CommandType.Text;
									pDbCommand.CommandText = strSQLQuery;
				
                                    if (_DatabaseType != DatabaseType.ORACLE)
                                    {
                                        // Parameters list
										pDbParam = GetDateTimeParameter("LoopFromDate1");
										pDbParam.Value = loopFromDateTime;
										pDbCommand.Parameters.Add(pDbParam);

										pDbParam = GetDateTimeParameter("LoopFromDate2");
										pDbParam.Value = loopFromDateTime;
										pDbCommand.Parameters.Add(pDbParam);
                                    }

                                    pDbParam = GetStringParameter("UserID", 50);
                                    if (String.IsNullOrEmpty(userID))
                                        pDbParam.Value = DBNull.Value;
                                    else
                                        pDbParam.Value = userID;
                                    pDbCommand.Parameters.Add(pDbParam);

									// execute the stored procedure
									DataAdapter pDbDataAdapter3 = GetDbAdaptor(pDbCommand);				
									DataSet pLastOutDataSet = new DataSet();
									pDbDataAdapter3.Fill(pLastOutDataSet);
									
									// MAX gives one row even with no match, so the else branch
									// needs an empty result; it copies the overnight 'out' or,
									// when there is none, DateTime.MinValue.
									if (pLastOutDataSet.Tables.Count > 0 && pLastOutDataSet.Tables[0].Rows.Count > 0)
									{
										foreach (DataRow lastOutRow in pLastOutDataSet.Tables[0].Rows)
										{
											string lastOut = string.Empty;
											if (lastOutRow["LastOUT"] != DBNull.Value)
												lastOut = lastOutRow["LastOUT"].ToString();

											if (!string.IsNullOrEmpty(lastOut))
												lastOutDateTime = Convert.ToDateTime(lastOut);
										}
									}
									else
										lastOutDateTime = overnightOutDateTime.GetValueOrDefault();
									
									pLastOutDataSet.Dispose();
									pDbDataAdapter3.Dispose();
									pDbCommand.Dispose();
									
									/* SQL to find lastIN */
									if (lastOutDateTime != null)
									{
										// Looks for an 'in' after the chosen last 'out' within one
										// day of the loop date; finding one clears the last out.
										pDbCommand = GetDbCommand();
										pDbCommand.Connection = pDbConnection;
				
										// Prepare the stored procedure parameters
										pUserIDParamName = PrefixParamName("UserID");
										string lastOutParamName = PrefixParamName("LastOUT");
										string loopFromDateParamName = PrefixParamName("LoopFromDate");

										// Prepare the text query
										strSQLQuery = 
											"Select access_event_logs.LOCALTIMESTAMP AS LastIN ";
										strSQLQuery += "From access_event_logs ";
                                        
                                        if ((_DatabaseType == DatabaseType.SQLSERVER)
                                            || (_DatabaseType == DatabaseType.SQLSERVER_EXPRESS))
                                        {
                                            strSQLQuery += "Where access_event_logs.LOCALTIMESTAMP > " + lastOutParamName + " ";
                                            strSQLQuery += "And access_event_logs.LOCALTIMESTAMP <= DATEADD(DAY, 1, " + loopFromDateParamName + ") ";
                                        }
                                        else if (_DatabaseType == DatabaseType.ORACLE)
                                        {
                                            strSQLQuery += String.Format("Where access_event_logs.LOCALTIMESTAMP > to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') ", lastOutDateTime);
                                            strSQLQuery += String.Format("And access_event_logs.LOCALTIMESTAMP <= to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') + 1 ", loopFromDateTime);
                                        }
										
										strSQLQuery += "And LOWER(access_event_logs.EVENTID) = 'in' ";
										strSQLQuery += "And access_event_logs.USERID = " + pUserIDParamName + " ";
				
										pDbCommand.CommandType = CommandType.Text;
										pDbCommand.CommandText = strSQLQuery;
				
                                        if (_DatabaseType != DatabaseType.ORACLE)
                                        {
                                            // Parameters list
										    pDbParam = GetDateTimeParameter("LastOUT");
                                            if (lastOutDateTime == null)
											    pDbParam.Value = DBNull.Value;
                                            else
											    pDbParam.Value = lastOutDateTime;
										    pDbCommand.Parameters.Add(pDbParam);

										    pDbParam = GetDateTimeParameter("LoopFromDate");
										    pDbParam.Value = loopFromDateTime;
										    pDbCommand.Parameters.Add(pDbParam);
                                        }

                                        pDbParam = GetStringParameter("UserID", 50);
                                        if (String.IsNullOrEmpty(userID))
                                            pDbParam.Value = DBNull.Value;
                                        else
                                            pDbParam.Value = userID;
                                        pDbCommand.Parameters.Add(pDbParam);

										// execute the stored procedure
										DataAdapter pDbDataAdapter6 = GetDbAdaptor(pDbCommand);				
										DataSet pLastInDataSet = new DataSet();
										pDbDataAdapter6.Fill(pLastInDataSet);
										
										if (pLastInDataSet.Tables.Count > 0)
										{
											DataTable pLastInDataTable = pLastInDataSet.Tables[0];
											
											// Any row clears the last out; for example, out at
											// 16:00 and back in at 16:30 leaves the day without a
											// LastTimeOUT and HourToPay 0.
											if (pLastInDataTable.Rows.Count > 0)
											{
												foreach (DataRow lastInRow in pLastInDataTable.Rows)
												{
													string lastIn = string.Empty;
													if (lastInRow["LastIN"] != DBNull.Value)
														lastIn = lastInRow["LastIN"].ToString();

													if (!string.IsNullOrEmpty(lastIn))
														Convert.ToDateTime(lastIn);
												}

												/* an 'IN' after the last 'OUT' leaves no last out time */
												lastOutDateTime = null;
											}
										}/* end if (pLastInDataSet.Tables.Count > 0) */
										
										pLastInDataSet.Dispose();
										pDbDataAdapter6.Dispose();
										pDbCommand.Dispose();
									}/* end if (lastOutDateTime != null) */
								}/* end if (pIncludeOvernight == null || overnight == true) */
								
								int hoursToPay = 0;
								int timeInEarly = 0;
								int timeInLate = 0;
								int timeOutEarly = 0;
								int timeOutLate = 0;
								// Figures are computed only when both ends of the day are known;
								// otherwise all five stay 0.
								if (firstInDateTime != null && lastOutDateTime != null)
								{
									// For example, a first in at 07:55 and a last out at 16:05
									// give 29400 seconds.
									TimeSpan tempTS = lastOutDateTime.GetValueOrDefault() - firstInDateTime.GetValueOrDefault();
									hoursToPay = (int) tempTS.TotalSeconds;
									
									if (pStartTime != null && pEndTime != null)
									{
										/* TimeIn Early/Late */
										DateTime fromDTemp = firstInDateTime.GetValueOrDefault();
										DateTime templateStartTimeDTemp = pStartTime.GetValueOrDefault();
										DateTime templateEndTimeDTemp = pEndTime.GetValueOrDefault();
										DateTime templateStartTimeDT = new DateTime(fromDTemp.Year, fromDTemp.Month, fromDTemp.Day, templateStartTimeDTemp.Hour, templateStartTimeDTemp.Minute, templateStartTimeDTemp.Second);
										DateTime templateEndTimeDT = new DateTime(fromDTemp.Year, fromDTemp.Month, fromDTemp.Day, templateEndTimeDTemp.Hour, templateEndTimeDTemp.Minute, templateEndTimeDTemp.Second);
										// With an 08:00 template start, a 07:55 first in gives
										// timeInEarly 300, and an 08:20 first in gives timeInLate
										// 1200.
										if (templateStartTimeDT >= fromDTemp)
										{
											TimeSpan tempTS1 = templateStartTimeDT - firstInDateTime.GetValueOrDefault();
											timeInEarly = (int) tempTS1.TotalSeconds;
										}
										else
										{
											TimeSpan tempTS1 = firstInDateTime.GetValueOrDefault() - templateStartTimeDT;
											timeInLate = (int) tempTS1.TotalSeconds;
										}

										/* TimeOut Early/Late */
										if (pIncludeOvernight != null)
											templateEndTimeDT = templateEndTimeDT.AddDays(1);

										// With a 17:00 template end and no overnight flag, an out
										// at 16:05 gives timeOutEarly 3300. With the flag set, the
										// end is 17:00 on the next day, so the same out counts
										// 89700 seconds early.
										if (templateEndTimeDT >= lastOutDateTime)
										{
											TimeSpan tempTS2 = templateEndTimeDT - lastOutDateTime.GetValueOrDefault();
											timeOutEarly = (int) tempTS2.TotalSeconds;
										}
										else
										{
											TimeSpan tempTS2 = lastOutDateTime.GetValueOrDefault() - templateEndTimeDT;
											timeOutLate = (int) tempTS2.TotalSeconds;
										}
									}/* end if (pStartTime != null && pEndTime != null) */
								}/* end if (firstInDateTime != null && lastOutDateTime != null) */
								
								/* read row */
								DataRow newRow = tempTable.NewRow();
								if (!string.IsNullOrEmpty(userID))
									newRow["UserID"] = userID;
								else
									newRow["UserID"] = DBNull.Value;
								newRow["LogDate"] = loopFromDateTime;
								// The abbreviated day name follows the current culture.
								newRow["LogDay"] = string.Format("{0:ddd}", loopFromDateTime);
								if (firstInDateTime != null)
									newRow["FirstTimeIN"] = firstInDateTime;
								else
									newRow["FirstTimeIN"] = DBNull.Value;
								if (lastOutDateTime != null)
									newRow["LastTimeOUT"] = lastOutDateTime;
								else
									newRow["LastTimeOUT"] = DBNull.Value;
								newRow["HourToPay"] = hoursToPay;
								newRow["TimeInEarly"] = timeInEarly;
								newRow["TimeInLate"] = timeInLate;
								newRow["TimeOutEarly"] = timeOutEarly;
								newRow["TimeOutLate"] = timeOutLate;
						
								/* add new row to tempTable */
								tempTable.Rows.Add(newRow);
							
								/* update new loopFromTime for next loop */
								loopFromDateTime = loopFromDateTime.AddDays(1);
							}/* end for (int i = 0; i < TotalDays; ++i) */
						}/* end foreach (DataRow userIDRow in pUserIDDataTable.Rows) */
					}/* end if (pUserIDDataTable.Rows.Count > 0) */
				}/* end if (pUserIDDataSet.Tables.Count > 0) */	
				
				/* get the list of all user first and last names */
				string tempString = "select * from access_user_dept";
				// Department links and names are fetched once after all user-days are built.
				DbCommand pDbCommand3 = GetDbCommand();
				pDbCommand3.Connection = pDbConnection;
				pDbCommand3.CommandType = CommandType.Text;
				pDbCommand3.CommandText = tempString;
				DataAdapter pDeptDbDataAdapter = GetDbAdaptor(pDbCommand3);
				DataSet pDataSet3 = new DataSet();
				pDeptDbDataAdapter.Fill(pDataSet3);
				pDeptDbDataAdapter.Dispose();
				pDbCommand3.Dispose();
				
				tempString = "select * from access_user";
				DbCommand pDbCommand2 = GetDbCommand();
				pDbCommand2.Connection = pDbConnection;
				pDbCommand2.CommandType = CommandType.Text;
				pDbCommand2.CommandText = tempString;
				DataAdapter pUserDbDataAdapter = GetDbAdaptor(pDbCommand2);
				DataSet pDataSet2 = new DataSet();
				pUserDbDataAdapter.Fill(pDataSet2);

				Dictionary<string, NameStruct> DictUserID = new Dictionary<string, NameStruct>();
				
				if (pDataSet2.Tables.Count > 0)
				{
					if (pDataSet2.Tables[0].Rows.Count > 0)
					{
						foreach (DataRow r in pDataSet2.Tables[0].Rows)
						{
							NameStruct n = new NameStruct();
							
							if (r["User_FirstName"] != DBNull.Value)
								n.FirstName = r["User_FirstName"].ToString();
							else
								n.FirstName = string.Empty;
							
							if (r["User_OtherName"] != DBNull.Value)
								n.OtherName = r["User_OtherName"].ToString();
							else
								n.OtherName = string.Empty;

							if (r["User_LastName"] != DBNull.Value)
								n.LastName = r["User_LastName"].ToString();
							else
								n.LastName = string.Empty;
							
							// A repeated USER_ID makes Add throw, and the outer catch then returns
							// retTable with no rows.
							DictUserID.Add(r["USER_ID"].ToString(), n);
						}
					}
				}/* end if (pDataSet2.Tables.Count > 0) */

				pDataSet2.Dispose();
				pUserDbDataAdapter.Dispose();
				pDbCommand2.Dispose();

				/* copy over tempTable data into retTable */
				if (pIncludeBlankDate == null)
				{
					/* exclude empty rows ! */
					foreach (DataRow pRow in tempTable.Rows)
					{
						// Without pIncludeBlankDate, days with neither time are dropped; days with
						// only one of the two are kept.
						if (pRow["FirstTimeIN"] == DBNull.Value && pRow["LastTimeOUT"] == DBNull.Value)
							continue;
				
						string userID = pRow["UserID"].ToString();
						// Single quotes are doubled for the filter expression; a null
						// pDepartmentID leaves Dept_ID= with no value, Select throws, and the null
						// test below still passes the row.
						string m = string.Format("User_ID='{0}' AND Dept_ID={1}", userID.Replace("'", "''"), pDepartmentID);
				
						bool IsFoundGoodMatch = false;
						try {
							DataRow[] drFoundRow = pDataSet3.Tables[0].Select(m);
							if (drFoundRow.Length > 0)
								IsFoundGoodMatch = true;
						}
						catch {
							IsFoundGoodMatch = false;
						}

						// Rows pass when there is no department filter or when access_user_dept
						// links the user to that department.
						if (pDepartmentID == null || (pDepartmentID != null && IsFoundGoodMatch == true))
						{
							DataRow newRow = retTable.NewRow();
							if (!string.IsNullOrEmpty(userID))
								newRow["UserID"] = userID;
							else
								newRow["UserID"] = DBNull.Value;
							newRow["LogDate"] = pRow["LogDate"];
							newRow["LogDay"] = pRow["LogDay"];
							newRow["FirstTimeIN"] = pRow["FirstTimeIN"];
							newRow["LastTimeOUT"] = pRow["LastTimeOUT"];
							newRow["HourToPay"] = pRow["HourToPay"];
							newRow["TimeInEarly"] = pRow["TimeInEarly"];
							newRow["TimeInLate"] = pRow["TimeInLate"];
							newRow["TimeOutEarly"] = pRow["TimeOutEarly"];
							newRow["TimeOutLate"] = pRow["TimeOutLate"];

							// A user ID with no access_user row gets blank names.
							NameStruct tempNS;
							DictUserID.TryGetValue(userID, out tempNS);
							if (!string.IsNullOrEmpty(tempNS.FirstName))
								newRow["User_FirstName"] = tempNS.FirstName;
							else
								newRow["User_FirstName"] = DBNull.Value;
						
							if (!string.IsNullOrEmpty(tempNS.OtherName))
								newRow["User_OtherName"] = tempNS.OtherName;
							else
								newRow["User_OtherName"] = DBNull.Value;

							if (!string.IsNullOrEmpty(tempNS.LastName))
								newRow["User_LastName"] = tempNS.LastName;
							else
								newRow["User_LastName"] = DBNull.Value;

							/* add new row to retDataTable */							
							retTable.Rows.Add(newRow);
						}/* end if */
					}/* end foreach */
				}
				else
				{
					/* include empty rows! */
					foreach (DataRow temp in tempTable.Rows)
					{
						// Keeps every user-day, including blank ones, applying only the department
						// test.
						string userID = temp["UserID"].ToString();
						string m = string.Format("User_ID='{0}' AND Dept_ID={1}", userID.Replace("'", "''"), pDepartmentID);
				
						bool IsFoundGoodMatch = false;
						try {
							DataRow[] drFoundRow = pDataSet3.Tables[0].Select(m);
							if (drFoundRow.Length > 0)
								IsFoundGoodMatch = true;
						}
						catch {
							IsFoundGoodMatch = false;
						}
						
						if (pDepartmentID == null || (pDepartmentID != null && IsFoundGoodMatch == true))
						{
							DataRow newRow = retTable.NewRow();
							if (!string.IsNullOrEmpty(userID))
								newRow["UserID"] = userID;
							else
								newRow["UserID"] = DBNull.Value;
							newRow["LogDate"] = temp["LogDate"];
							newRow["LogDay"] = temp["LogDay"];
							newRow["FirstTimeIN"] = temp["FirstTimeIN"];
							newRow["LastTimeOUT"] = temp["LastTimeOUT"];
							newRow["HourToPay"] = temp["HourToPay"];
							newRow["TimeInEarly"] = temp["TimeInEarly"];
							newRow["TimeInLate"] = temp["TimeInLate"];
							newRow["TimeOutEarly"] = temp["TimeOutEarly"];
							newRow["TimeOutLate"] = temp["TimeOutLate"];

							NameStruct tempNS;
							DictUserID.TryGetValue(userID, out tempNS);
							if (!string.IsNullOrEmpty(tempNS.FirstName))
								newRow["User_FirstName"] = tempNS.FirstName;
							else
								newRow["User_FirstName"] = DBNull.Value;
							
							if (!string.IsNullOrEmpty(tempNS.OtherName))
								newRow["User_OtherName"] = tempNS.OtherName;
							else
								newRow["User_OtherName"] = DBNull.Value;

							if (!string.IsNullOrEmpty(tempNS.LastName))
								newRow["User_LastName"] = tempNS.LastName;
							else
								newRow["User_LastName"] = DBNull.Value;

							/* add new row to retDataTable */							
							retTable.Rows.Add(newRow);
						} /* end if () */
					}/* end foreach */
				}
			}
			catch (Exception exp)
			{
				// The message is recorded in pError when one is given; the partly filled DataSet
				// is still returned.
				if (pError != null)
					pError.SetErrorMessage("GetReportFILOBySearchOptionsGeneric exception: " + exp.Message);
			}
			finally
			{
				if (pDbConnection != null)
					pDbConnection.Close();

				if (tempDataSet != null)
					tempDataSet.Dispose();
			}
			
			return retDataSet;
		}


		/// <summary>
		/// For every user with events, walks each calendar day from pFromDate through pToDate and
		/// writes a row marking it Present, Absent, Holiday or Holiday(Present); days whose
		/// selection flag equals 1 are skipped. Each kept row gets PivotValue, its slot 1 to 7
		/// within a page of seven kept days, and PivotValue2, the page number. After all
		/// access_user columns are joined in, the rows are sorted by user, date, page and slot.
		/// Null dates are not rejected up front; a null pFromDate makes the day loop do nothing.
		/// </summary>
		public DataSet GetReportAbsentPresentBySearchOptionsGeneric(string pConnectionString, 
			string pUserID, Int32? pDepartmentID, DateTime? pFromDate, DateTime? pToDate, 
			Int32? pHolidaySelected, Int32? pMondaySelected, Int32? pTuesdaySelected, 
			Int32? pWednesdaySelected, Int32? pThursdaySelected, Int32? pFridaySelected, 
			Int32? pSaturdaySelected, Int32? pSundaySelected, AccessError pError)
		{
			DataSet retDataSet = new DataSet();
			
			/* Prepare the data table for the return data */
			DataTable retTable = retDataSet.Tables.Add("retTable");
			retTable.Columns.Add("UserID", System.Type.GetType("System.String"));
			retTable.Columns.Add("LogDate", System.Type.GetType("System.DateTime"));
			retTable.Columns.Add("LogDay", System.Type.GetType("System.String"));
			retTable.Columns.Add("Status", System.Type.GetType("System.String"));
			retTable.Columns.Add("PivotValue", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("PivotValue2", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_ID", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_FirstName", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_OtherName", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_LastName", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_Password", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_CardSN", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_AdminLevel", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_FP_Lvl", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_Message", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_Expirydate", System.Type.GetType("System.DateTime"));	
			retTable.Columns.Add("User_FpGroupID", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_active", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_autoMatch", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_useFP", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_usePass", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_useCard", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("USER_FPSIZE", System.Type.GetType("System.Int32"));
			
			// tempTable holds the status rows before user columns are joined and before sorting.
			DataSet tempDataSet = new DataSet();
			DataTable tempTable = tempDataSet.Tables.Add("tempFILOReport");
			tempTable.Columns.Add("UserID", System.Type.GetType("System.String"));
			tempTable.Columns.Add("LogDate", System.Type.GetType("System.DateTime"));
			tempTable.Columns.Add("LogDay", System.Type.GetType("System.String"));
			tempTable.Columns.Add("Status", System.Type.GetType("System.String"));
			tempTable.Columns.Add("PivotValue", System.Type.GetType("System.Int32"));
			tempTable.Columns.Add("PivotValue2", System.Type.GetType("System.Int32"));

			DbConnection pDbConnection = null;
			try
			{
				pDbConnection = GetDbConnection(pConnectionString);
				pDbConnection.Open();

				DateTime temp1 = pFromDate.GetValueOrDefault();
				DateTime temp2 = pToDate.GetValueOrDefault();
	
				/* query for UserID first */
				DbCommand pDbCommand = GetDbCommand();
				pDbCommand.Connection = pDbConnection;

				// Prepare the stored procedure parameters
				string pUserIDParamName = PrefixParamName("pUserID");
				string pDepartmentIDParamName = PrefixParamName("pDepartmentID");
				string pStartDateTimeParamName1 = PrefixParamName("pStartDateTime1");
				string pStartDateTimeParamName2 = PrefixParamName("pStartDateTime2");
				string pEndDateTimeParamName1 = PrefixParamName("pEndDateTime1");
				string pEndDateTimeParamName2 = PrefixParamName("pEndDateTime2");
				string userIDFromDatabase = null;

				// Prepare the text query
				string strSQLQuery = "Select distinct access_event_logs.USERID ";
				strSQLQuery += "From access_event_logs ";
				// Users come from event log rows joined to departments. The department filter is
				// applied in SQL, but there is no date filter, so a user with no events in the
				// range is still listed and marked Absent on every kept day.
				strSQLQuery += "Left Join access_user on access_user.User_ID = access_event_logs.USERID ";
				strSQLQuery += "Left Join access_user_dept on access_user.User_ID = access_user_dept.User_ID ";
				
				bool	foundCondition = false;
				
				if (pDepartmentID != null)
				{
					// Users with no access_user_dept row drop out under a department filter,
					// because their left-joined Dept_ID is NULL.
					strSQLQuery += "Where (Dept_ID = " + pDepartmentIDParamName + ") ";
					foundCondition = true;
				}
				
				if ((_DatabaseType == DatabaseType.SQLSERVER)
                       || (_DatabaseType == DatabaseType.SQLSERVER_EXPRESS))
                {
                    if (!String.IsNullOrEmpty(pUserID))
                    {
                        if (foundCondition == true)
                            strSQLQuery += "And (access_event_logs.USERID LIKE '%'+" + pUserIDParamName + "+'%') ";
                        else
                        {
                            // The bound value is wrapped in % on both sides, making this a
                            // substring match on the user ID.
                            strSQLQuery += "Where (access_event_logs.USERID LIKE '%'+" + pUserIDParamName + "+'%') ";
                            foundCondition = true;
                        }
                    }
                }
                else if (_DatabaseType == DatabaseType.ORACLE)
                {
                    if (!String.IsNullOrEmpty(pUserID))
                    {
                        if (foundCondition == true)
                            strSQLQuery += "And (access_event_logs.USERID LIKE '%'||" + pUserIDParamName + "||'%') ";
                        else
                        {
                            strSQLQuery += "Where (access_event_logs.USERID LIKE '%'||" + pUserIDParamName + "||'%') ";
                            foundCondition = true;
                        }
                    }
                }
				
				// The 'UNKNOWN USER' exclusion is always the last condition, so it uses "And"
				// whenever an earlier filter was written.
				if (foundCondition == true)
					strSQLQuery += "And (LOWER(access_event_logs.USERID) " +
               			" != LOWER('UNKNOWN USER')) ";
				else
					strSQLQuery += "Where (LOWER(access_event_logs.USERID) " + 
						" != LOWER('UNKNOWN USER')) ";
				
				// This fixes only the visiting order; the final order comes from the sort at the
				// end.
				strSQLQuery += "Order by access_event_logs.USERID ";
				
				pDbCommand.CommandType = CommandType.Text;
				pDbCommand.CommandText = strSQLQuery;
				
				DbParameter pDbParam = null;
				
				// Parameters follow the placeholder order, department before user, which Oracle's
				// positional binding needs.
				if (pDepartmentID != null)
				{	
					pDbParam = GetIntParameter("pDepartmentID");
					pDbParam.Value = pDepartmentID;
					pDbCommand.Parameters.Add(pDbParam);
				}
				
				if (!String.IsNullOrEmpty(pUserID))
				{	
					pDbParam = GetStringParameter("pUserID", 50);
					pDbParam.Value = pUserID;
					pDbCommand.Parameters.Add(pDbParam);
				}
				
				// execute the stored procedure
				DataAdapter pDbDataAdapter = GetDbAdaptor(pDbCommand);				
				DataSet pUserIDDataSet = new DataSet();
				pDbDataAdapter.Fill(pUserIDDataSet);
				
				if (pUserIDDataSet.Tables.Count > 0)
				{
					/* loop through userid n look for each unique log date from */
					/* FromDate-ToDate */
					foreach (DataRow userIDRow in pUserIDDataSet.Tables[0].Rows)
					{
						// Prepare the stored procedure parameters
						userIDFromDatabase = userIDRow["UserID"].ToString();

						// The loop variables start fresh for every user, so slots and pages
						// restart at 1 for each user.
						DateTime? loopStartDateTime = null;
						// The end is pToDate plus one day, keeping any time of day. From 00:00 on
						// day D to 00:00 on day D+2 the loop visits D, D+1 and D+2. A null pToDate
						// puts the end one day after DateTime.MinValue, so the loop does not run.
						DateTime? loopEndDateTime = pToDate.GetValueOrDefault().AddDays(1);
						loopStartDateTime = pFromDate;
						
						int startPivotValue = 0, pageValue = 0;

						// Seven kept days make a page. pivotValue runs from 1 to 7, and once it
						// reaches 8 the next day resets it to 1 and starts a new page. Eight
						// consecutive kept days therefore get slot/page 1/1 through 7/1, then 1/2.
						int maxPivotValue = 8;
						int pivotValue = maxPivotValue;
						
						while ((loopStartDateTime != null) && (loopEndDateTime != null) && 
							(loopStartDateTime < loopEndDateTime))
						{
							if (pivotValue == maxPivotValue)
							{
								/* reset days counter */
								pivotValue = 1;

								/* increment page counter */
								if (pageValue >= 5000000)
									pageValue = 0;
								// The page number wraps from 5000000 back to 1, so it cannot
								// overflow even for very long ranges.
								pageValue++;
							}
							
							// "dddd" gives the current culture's full day name. The branches below
							// compare it with English names and replace it with a short form such
							// as "Mon" for kept days.
							string loopStartDateTimeWkDay = string.Format("{0:dddd}", loopStartDateTime);
							string status = string.Empty;
							Int32? holidayID = null;
							
							/* Find out if it is a HOLIDAY for this day */
							pDbCommand = GetDbCommand();
							pDbCommand.Connection = pDbConnection;
							
							// Prepare the text query
							string loopStartDateTimeParamName = PrefixParamName("LoopStartDateTime");
							strSQLQuery = 
								"Select holidayID ";
							strSQLQuery += "From access_holiday ";
							
							if ((_DatabaseType == DatabaseType.SQLSERVER)
                                || (_DatabaseType == DatabaseType.SQLSERVER_EXPRESS))
                            {
                                // The holiday date is rebuilt as text from the iyear, imonth and
                                // iday columns and converted to datetime. Equality with the
                                // parameter means only a loop date with no time of day can match.
                                strSQLQuery += "Where CONVERT(datetime, convert(varchar,access_holiday.iyear) + '-' + convert(varchar,access_holiday.imonth) + '-' + convert(varchar,access_holiday.iday) ) = " + loopStartDateTimeParamName + " ";
                            }
                            else if (_DatabaseType == DatabaseType.ORACLE)
                            {
                                // The Oracle literal formats only the date part, so any time of
                                // day on the loop date does not affect the match.
                                strSQLQuery += String.Format("Where to_timestamp(to_char(iyear) || '/' || to_char(imonth) || '/' || to_char(iday), 'yyyy/mm/dd') = to_timestamp('{0:yyyy/MM/dd}', 'yyyy/mm/dd') ", loopStartDateTime);
                            }
							
							pDbCommand.CommandType = CommandType.Text;
							pDbCommand.CommandText = strSQLQuery;
				
                            if (_DatabaseType != DatabaseType.ORACLE)
                            {
							    pDbParam = GetDateTimeParameter("LoopStartDateTime");
							    if (loopStartDateTime == null)
								    pDbParam.Value = DBNull.Value;
							    else
								    pDbParam.Value = loopStartDateTime;
							    pDbCommand.Parameters.Add(pDbParam);
                            }

							// execute the stored procedure
							DataAdapter pDbDataAdapter2 = GetDbAdaptor(pDbCommand);				
							DataSet pHolidayDataSet = new DataSet();
							pDbDataAdapter2.Fill(pHolidayDataSet);
				
							if (pHolidayDataSet.Tables.Count > 0)
							{
								// Only the first matching holiday row is read; any match marks the
								// day as a holiday.
								if (pHolidayDataSet.Tables[0].Rows.Count > 0)
									holidayID = Convert.ToInt32(pHolidayDataSet.Tables[0].Rows[0]["holidayID"].ToString());
							}
							
							pHolidayDataSet.Dispose();
							pDbDataAdapter2.Dispose();
							pDbCommand.Dispose();

							/* Find the SELECTED CRITERIA checkboxes */
							int selectedWeekDay = 1;
							// selectedWeekDay 1 means the day is kept. A holiday is labelled
							// "Holiday" and dropped when pHolidaySelected is 1; otherwise it still
							// goes through the weekday test.
							if (holidayID != null)
							{
								status = "Holiday";
								
								if (pHolidaySelected == 1 && pHolidaySelected != null)
									selectedWeekDay = 0;
							}
							
							if (selectedWeekDay == 1)
							{
								if (loopStartDateTimeWkDay.ToLower() == "monday")
								{
									// A weekday flag of exactly 1 drops the day. Null or any other
									// value keeps it, records the current slot in startPivotValue
									// and advances the slot.
									if (pMondaySelected == 1 && pMondaySelected != null)
										selectedWeekDay = 0;
									else
									{
										startPivotValue = pivotValue;
										pivotValue++;
										loopStartDateTimeWkDay = "Mon";
									}
								}
								else if (loopStartDateTimeWkDay.ToLower() == "tuesday")
								{
									if (pTuesdaySelected == 1 && pTuesdaySelected != null)
										selectedWeekDay = 0;
									else
									{
										startPivotValue = pivotValue;
										pivotValue++;
										loopStartDateTimeWkDay = "Tue";
									}
								}
								else if (loopStartDateTimeWkDay.ToLower() == "wednesday")
								{
									if (pWednesdaySelected == 1 && pWednesdaySelected != null)
										selectedWeekDay = 0;
									else
									{
										startPivotValue = pivotValue;
										pivotValue++;
										loopStartDateTimeWkDay = "Wed";
									}
								}
								else if (loopStartDateTimeWkDay.ToLower() == "thursday")
								{
									if (pThursdaySelected == 1 && pThursdaySelected != null)
										selectedWeekDay = 0;
									else
									{
										startPivotValue = pivotValue;
										pivotValue++;
										// Thursday gets the four-letter form "Thur", while the
										// other days use three letters.
										loopStartDateTimeWkDay = "Thur";
									}
								}
								else if (loopStartDateTimeWkDay.ToLower() == "friday")
								{
									if (pFridaySelected == 1 && pFridaySelected != null)
										selectedWeekDay = 0;
									else
									{
										startPivotValue = pivotValue;
										pivotValue++;
										loopStartDateTimeWkDay = "Fri";
									}
								}
								else if (loopStartDateTimeWkDay.ToLower() == "saturday")
								{
									if (pSaturdaySelected == 1 && pSaturdaySelected != null)
										selectedWeekDay = 0;
									else
									{
										startPivotValue = pivotValue;
										pivotValue++;
										loopStartDateTimeWkDay = "Sat";
									}
								}
								else if (loopStartDateTimeWkDay.ToLower() == "sunday")
								{
									if (pSundaySelected == 1 && pSundaySelected != null)
										selectedWeekDay = 0;
									else
									{
										startPivotValue = pivotValue;
										pivotValue++;
										loopStartDateTimeWkDay = "Sun";
									}
								}
							}
							
							// Only kept days reach the presence query and get a row, so dropped
							// days leave no gap in the slot numbering.
							if (selectedWeekDay == 1)
							{
								/* check if the UserID has a log entry for the current loopFrom date */
								Int32? userHasLogEntryForThisDay = null;
								
								pDbCommand = GetDbCommand();
								pDbCommand.Connection = pDbConnection;
							
								// Prepare the text query
								loopStartDateTimeParamName = PrefixParamName("LoopStartDateTime1");
								string loopStartDateTime2ParamName = PrefixParamName("LoopStartDateTime2");
								pUserIDParamName = PrefixParamName("LogUserID");
								
								strSQLQuery = 
									"Select id ";
								strSQLQuery += "From access_event_logs ";
								// A day counts as Present when the user has at least one 'in'
								// event within the half-open day [loop date, loop date plus one
								// day). 'out' events alone do not make a day Present.
								strSQLQuery += "Where LOWER(EVENTID) = 'in' And USERID = " + pUserIDParamName + " ";
								
                                if ((_DatabaseType == DatabaseType.SQLSERVER)
                                    || (_DatabaseType == DatabaseType.SQLSERVER_EXPRESS))
                                {
                                    strSQLQuery += "And LOCALTIMESTAMP >= " + loopStartDateTimeParamName + " And LOCALTIMESTAMP < DATEADD(DAY, 1, " + loopStartDateTime2ParamName + ") ";
                                }
                                else if (_DatabaseType == DatabaseType.ORACLE)
                                {
                                    // The Oracle branch applies the same half-open day window,
                                    // with both bounds formatted from loopStartDateTime.
                                    strSQLQuery += String.Format("And LOCALTIMESTAMP >= to_timestamp('{0:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') And LOCALTIMESTAMP < to_timestamp('{1:yyyy/MM/dd HH:mm:ss}', 'yyyy/mm/dd hh24:mi:ss') + 1 ", loopStartDateTime, loopStartDateTime);
                                }
							
								pDbCommand.CommandType = CommandType.Text;
								pDbCommand.CommandText = strSQLQuery;
							
								// For Oracle this is the only bound parameter, matching the single
								// :LogUserID placeholder.
								pDbParam = GetStringParameter("LogUserID", 50);
								if (userIDFromDatabase == null)
									pDbParam.Value = DBNull.Value;
								else
									pDbParam.Value = userIDFromDatabase;
								pDbCommand.Parameters.Add(pDbParam);

                                if (_DatabaseType != DatabaseType.ORACLE)
                                {
								    pDbParam = GetDateTimeParameter("LoopStartDateTime1");
								    if (loopStartDateTime == null)
									    pDbParam.Value = DBNull.Value;
								    else
									    pDbParam.Value = loopStartDateTime;
								    pDbCommand.Parameters.Add(pDbParam);

								    pDbParam = GetDateTimeParameter("LoopStartDateTime2");
								    if (loopStartDateTime == null)
									    pDbParam.Value = DBNull.Value;
								    else
									    pDbParam.Value = loopStartDateTime;
								    pDbCommand.Parameters.Add(pDbParam);
                                }

								// execute the stored procedure
								DataAdapter pDbDataAdapter3 = GetDbAdaptor(pDbCommand);				
								DataSet pLogDataSet = new DataSet();
								pDbDataAdapter3.Fill(pLogDataSet);
				
								if (pLogDataSet.Tables.Count > 0)
								{
									// Only the first row's id is read, to mark the day;
									// Convert.ToInt32 on its text requires a numeric id.
									if (pLogDataSet.Tables[0].Rows.Count > 0)
										userHasLogEntryForThisDay = Convert.ToInt32(pLogDataSet.Tables[0].Rows[0]["id"].ToString());
								}

								pLogDataSet.Dispose();
								pDbDataAdapter3.Dispose();
								pDbCommand.Dispose();

								// A holiday with an 'in' becomes "Holiday(Present)" and a plain
								// day with an 'in' becomes "Present". Without an 'in', a holiday
								// stays "Holiday" and any other day becomes "Absent".
								if (userHasLogEntryForThisDay != null)
								{
									if (status.Length > 0)
										status = status + "(Present)";
									else
										status = "Present";
								}
								else
								{
									if (status.ToLower() != "holiday")	
										status = "Absent";
								}

								DataRow newRow = tempTable.NewRow();
								if (!string.IsNullOrEmpty(userIDFromDatabase))
									newRow["UserID"] = userIDFromDatabase;
								else
									newRow["UserID"] = DBNull.Value;
								// LogDate keeps only the date part, dropping any time carried in
								// from pFromDate.
								newRow["LogDate"] = (new DateTime(loopStartDateTime.GetValueOrDefault().Year, loopStartDateTime.GetValueOrDefault().Month, loopStartDateTime.GetValueOrDefault().Day));
								if (!string.IsNullOrEmpty(loopStartDateTimeWkDay))
									newRow["LogDay"] = loopStartDateTimeWkDay;
								else
									newRow["LogDay"] = DBNull.Value;
								if (!string.IsNullOrEmpty(status))
									newRow["Status"] = status;
								else
									newRow["Status"] = DBNull.Value;
								// startPivotValue is the slot assigned when this day passed the
								// weekday test; PivotValue2 is the page it falls on.
								newRow["PivotValue"] = startPivotValue;
								newRow["PivotValue2"] = pageValue;
						
								/* add new row to tempTable */
								tempTable.Rows.Add(newRow);
							}
							
							/* Update LoopStartDateTime for next loop */
							loopStartDateTime = loopStartDateTime.GetValueOrDefault().AddDays(1);
						}/* end while ((loopStartTime != null) && (loopEndTime != null) && (loopStartTime < loopEndTime)) */
					}/* end foreach (DataRow userIDRow in pUserIDDataSet.Rows) */
				}/* end if (pUserIDDataSet.Tables.Count > 0) */
				
				/* copy over tempTable data into retTable */
				/* get the list of all user first and last names */
				string tempString = "select * from access_user";
				// All access_user rows are loaded once and indexed by USER_ID, so each output row
				// copies its user's columns without another query. Users not in access_user keep
				// DBNull in every User_ column.
				DbCommand pDbCommand2 = GetDbCommand();
				pDbCommand2.Connection = pDbConnection;
				pDbCommand2.CommandType = CommandType.Text;
				pDbCommand2.CommandText = tempString;
				DataAdapter pDbDataAdapter5 = GetDbAdaptor(pDbCommand2);
				DataSet pDataSet5 = new DataSet();
				pDbDataAdapter5.Fill(pDataSet5);

				/* populate dictionary */
				Dictionary<string, DataRow> DictUserID = new Dictionary<string, DataRow>();
				
				if (pDataSet5.Tables.Count > 0)
				{
					if (pDataSet5.Tables[0].Rows.Count > 0)
					{
						foreach (DataRow r in pDataSet5.Tables[0].Rows)
						{
							// Add throws on a repeated USER_ID. The outer catch then records the
							// error, and retTable comes back empty because it is filled only after
							// sorting.
							DictUserID.Add(r["USER_ID"].ToString(), r);
						}
					}
				}

				pDataSet5.Dispose();
				pDbDataAdapter5.Dispose();
				pDbCommand2.Dispose();


				// Rows are made with retTable.NewRow but held in a list so they can be sorted
				// before being attached; each detached row is added exactly once.
				List<DataRow> listRow = new List<DataRow>();

				foreach (DataRow pRow in tempTable.Rows)
				{
					string userID = pRow["UserID"].ToString();

					DataRow newRow = retTable.NewRow();
					if (!string.IsNullOrEmpty(userID))
						newRow["UserID"] = userID;
					else
						newRow["UserID"] = DBNull.Value;
					newRow["LogDate"] = pRow["LogDate"];
					newRow["LogDay"] = pRow["LogDay"];
					newRow["Status"] = pRow["Status"];
					newRow["PivotValue"] = pRow["PivotValue"];
					newRow["PivotValue2"] = pRow["PivotValue2"];

					DataRow userRow = null;
					// TryGetValue leaves userRow null for an unknown ID, and the user columns are
					// then left as DBNull.
					DictUserID.TryGetValue(userID, out userRow);
					if (userRow != null)
					{
						newRow["User_ID"] = userRow["User_ID"];
						newRow["User_FirstName"] = userRow["User_FirstName"];
						newRow["User_OtherName"] = userRow["User_OtherName"];
						newRow["User_LastName"] = userRow["User_LastName"];
						newRow["User_Password"] = userRow["User_Password"];
						newRow["User_CardSN"] = userRow["User_CardSN"];
						newRow["User_AdminLevel"] = userRow["User_AdminLevel"];
						newRow["User_FP_Lvl"] = userRow["User_FP_Lvl"];	
						newRow["User_Message"] = userRow["User_Message"];
						newRow["User_Expirydate"] = userRow["User_Expirydate"];
						newRow["User_FpGroupID"] = userRow["User_FpGroupID"];
						newRow["User_active"] = userRow["User_active"];
						newRow["User_autoMatch"] = userRow["User_autoMatch"];
						newRow["User_useFP"] = userRow["User_useFP"];
						newRow["User_usePass"] = userRow["User_usePass"];
						newRow["User_useCard"] = userRow["User_useCard"];
						newRow["USER_FPSIZE"] = userRow["USER_FPSIZE"];
					}

					listRow.Add(newRow);
				}

				// Compare_GenerateAbsentPresentReport orders by UserID length, then UserID text,
				// then LogDate, PivotValue2 and PivotValue.
				listRow.Sort(Compare_GenerateAbsentPresentReport);

				foreach (DataRow lr in listRow)
				{
					retTable.Rows.Add(lr);
				}

				// The rows are attached to retTable by now, so clearing the list does not affect
				// the result.
				listRow.Clear();
			}
			catch (Exception exp)
			{
				if (pError != null)
					pError.SetErrorMessage("GetReportAbsentPresentBySearchOptionsGeneric exception: " + exp.Message);
			}
			finally
			{
				if (pDbConnection != null)
					pDbConnection.Close();

				// tempDataSet is built before the try, so it is disposed here on every path.
				if (tempDataSet != null)
					tempDataSet.Dispose();
			}
			
			return retDataSet;
		}

		/// <summary>
		/// Pairs each 'in' event with the next 'out' of the same user into one row with TotalTime
		/// in seconds, and writes unmatched 'in' or 'out' events as rows with the other side empty.
		/// The events come from one query ordered by user and timestamp, filtered by department, by
		/// a UserID substring and by the date range; pFromDate or pToDate may be null to leave that
		/// bound open. PivotValue numbers consecutive written rows that share a day name, from 0.
		/// The rows are then joined with access_user and sorted by UserID and LogDate.
		/// </summary>
		public DataSet GetReportInOutDetailBySearchOptionsGeneric(string pConnectionString, 
					string pUserID, Int32? pDepartmentID, DateTime? pFromDate, 
					DateTime? pToDate, AccessError pError)
		{
			DataSet retDataSet = new DataSet();
			
			/* Prepare the data table for the return data */
			DataTable retTable = retDataSet.Tables.Add("retTable");
			retTable.Columns.Add("UserID", System.Type.GetType("System.String"));
			retTable.Columns.Add("LogDate", System.Type.GetType("System.DateTime"));
			retTable.Columns.Add("LogDay", System.Type.GetType("System.String"));
			retTable.Columns.Add("TimeIN", System.Type.GetType("System.DateTime"));
			retTable.Columns.Add("TimeOUT", System.Type.GetType("System.DateTime"));
			retTable.Columns.Add("TotalTime", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("RemarkTimeIn", System.Type.GetType("System.String"));
			retTable.Columns.Add("RemarkTimeOut", System.Type.GetType("System.String"));
			retTable.Columns.Add("TerminalIPTimeIn", System.Type.GetType("System.String"));
			retTable.Columns.Add("TerminalIPTimeOut", System.Type.GetType("System.String"));
			retTable.Columns.Add("TerminalSNTimeIn", System.Type.GetType("System.String"));
			retTable.Columns.Add("TerminalSNTimeOut", System.Type.GetType("System.String"));
			retTable.Columns.Add("PivotValue", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_ID", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_FirstName", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_OtherName", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_LastName", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_Password", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_CardSN", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_AdminLevel", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_FP_Lvl", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_Message", System.Type.GetType("System.String"));
			retTable.Columns.Add("User_Expirydate", System.Type.GetType("System.DateTime"));	
			retTable.Columns.Add("User_FpGroupID", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_active", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_autoMatch", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_useFP", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_usePass", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("User_useCard", System.Type.GetType("System.Int32"));
			retTable.Columns.Add("USER_FPSIZE", System.Type.GetType("System.Int32"));

			// tempTable collects the paired and unpaired rows in event order before user columns
			// are joined.
			DataSet tempDataSet = new DataSet();
			DataTable tempTable = tempDataSet.Tables.Add("tempFILOReport");
			tempTable.Columns.Add("UserID", System.Type.GetType("System.String"));
			tempTable.Columns.Add("LogDate", System.Type.GetType("System.DateTime"));
			tempTable.Columns.Add("LogDay", System.Type.GetType("System.String"));
			tempTable.Columns.Add("TimeIN", System.Type.GetType("System.DateTime"));
			tempTable.Columns.Add("TimeOUT", System.Type.GetType("System.DateTime"));
			tempTable.Columns.Add("TotalTime", System.Type.GetType("System.Int32"));
			tempTable.Columns.Add("RemarkTimeIn", System.Type.GetType("System.String"));
			tempTable.Columns.Add("RemarkTimeOut", System.Type.GetType("System.String"));
			tempTable.Columns.Add("TerminalIPTimeIn", System.Type.GetType("System.String"));
			tempTable.Columns.Add("TerminalIPTimeOut", System.Type.GetType("System.String"));
			tempTable.Columns.Add("TerminalSNTimeIn", System.Type.GetType("System.String"));
			tempTable.Columns.Add("TerminalSNTimeOut", System.Type.GetType("System.String"));
			tempTable.Columns.Add("PivotValue", System.Type.GetType("System.Int32"));
			
			DbConnection pDbConnection = null;
			try
			{
				pDbConnection = GetDbConnection(pConnectionString);
				pDbConnection.Open();

				DateTime tempFromDate = pFromDate.GetValueOrDefault();
				DateTime tempToDate = pToDate.GetValueOrDefault();
					
				DbCommand pDbCommand = GetDbCommand();
				pDbCommand.Connection = pDbConnection;
				
				// Prepare the stored procedure parameters
				string pUserIDParamName = PrefixParamName("pUserID");
				string pDepartmentIDParamName = PrefixParamName("pDepartmentID");
				string pStartDateTimeParamName1 = PrefixParamName("pStartDateTime1");
				string pStartDateTimeParamName2 = PrefixParamName("pStartDateTime2");
				string pEndDateTimeParamName1 = PrefixParamName("pEndDateTime1");
				string pEndDateTimeParamName2 = PrefixParamName("pEndDateTime2");				

				// Prepare the text query
				string strSQLQuery = 
					"Select distinct access_event_logs.USERID, access_event_logs.EVENTID, ";
				strSQLQuery += "access_event_logs.TERMINALSN, access_event_logs.TERMINALIP, ";
				
				if ((_DatabaseType == DatabaseType.SQLSERVER)
                    || (_DatabaseType == DatabaseType.SQLSERVER_EXPRESS))
                {
				    // Datename(dw, …) gives the weekday name in the server session's language; it
				    // becomes LogDay and drives the per-day counter.
				    strSQLQuery += "access_event_logs.REMARKS, access_event_logs.LOCALTIMESTAMP, Datename(dw,access_event_logs.LOCALTIMESTAMP) AS WkDay ";
                }
                else if (_DatabaseType == DatabaseType.ORACLE)
                {
				    // TO_CHAR with 'DAY' returns the upper-case name padded with blanks to a fixed
				    // width, so LogDay from Oracle differs in form from SQL Server's.
				    strSQLQuery += "access_event_logs.REMARKS, access_event_logs.LOCALTIMESTAMP, TO_CHAR(access_event_logs.LOCALTIMESTAMP, 'DAY') AS WkDay ";
				}
				
				strSQLQuery += "From access_event_logs ";
				strSQLQuery += "Left Join access_user on access_user.User_ID = access_event_logs.USERID ";
				strSQLQuery += "Left Join access_user_dept on access_user.User_ID = access_user_dept.User_ID ";
				
				bool	foundCondition = false;
				
				if (pDepartmentID != null)
				{
					strSQLQuery += "Where (Dept_ID = " + pDepartmentIDParamName + ") ";
					foundCondition = true;
				}
				
				if ((_DatabaseType == DatabaseType.SQLSERVER)
                       || (_DatabaseType == DatabaseType.SQLSERVER_EXPRESS))
                {
                    if (!String.IsNullOrEmpty(pUserID))
                    {
                        if (foundCondition == true)
                            strSQLQuery += "And (access_event_logs.USERID LIKE '%'+" + pUserIDParamName + "+'%') ";
                        else
                        {
                            strSQLQuery += "Where (access_event_logs.USERID LIKE '%'+" + pUserIDParamName + "+'%') ";
                            foundCondition = true;
                        }
                    }

                    // A null pFromDate binds DBNull to both start parameters, so the IS NULL test
                    // makes the start bound always true. The end bound works the same way and,
                    // through DATEADD, includes the whole of the pToDate day.
                    if (foundCondition == true)
                        strSQLQuery += "And ((access_event_logs.LOCALTIMESTAMP >= " + pStartDateTimeParamName1 + " ) OR (" + pStartDateTimeParamName2 + " IS NULL)) ";
                    else
                    {
                        strSQLQuery += "Where ((access_event_logs.LOCALTIMESTAMP >= " + pStartDateTimeParamName1 + " ) OR (" + pStartDateTimeParamName2 + " IS NULL)) ";
                        foundCondition = true;
                    }

                    if (foundCondition == true)
                        strSQLQuery += "And ((access_event_logs.LOCALTIMESTAMP < DATEADD(day, 1, " + pEndDateTimeParamName1 + ") ) OR (" + pEndDateTimeParamName2 + " IS NULL)) ";
                    else
                    {
                        strSQLQuery += "Where ((access_event_logs.LOCALTIMESTAMP < DATEADD(day, 1, " + pEndDateTimeParamName1 + ") ) OR (" + pEndDateTimeParamName2 + " IS NULL)) ";
                        foundCondition = true;
                    }
                }
                else if (_DatabaseType == DatabaseType.ORACLE)
                {
                    if (!String.IsNullOrEmpty(pUserID))
                    {
                        if (foundCondition == true)
                            strSQLQuery += "AND (access_event_logs.USERID LIKE '%'||" + pUserIDParamName + "||'%') ";
                        else
                        {
                            strSQLQuery += "Where (access_event_logs.USERID LIKE '%'||" + pUserIDParamName + "||'%') ";
                            foundCondition = true;
                        }
                    }

                    // Oracle leaves a bound out entirely when its date is null, instead of testing
                    // for NULL in SQL.
                    if (pFromDate != null)
                    {
                        if (foundCondition == true)
                            strSQLQuery += String.Format("And access_event_logs.LOCALTIMESTAMP >= to_timestamp('{0:yyyy/MM/dd HH/mm/ss}', 'yyyy/mm/dd hh24/mi/ss') ", pFromDate);
                        else
                        {
                            strSQLQuery += String.Format("Where access_event_logs.LOCALTIMESTAMP >= to_timestamp('{0:yyyy/MM/dd HH/mm/ss}', 'yyyy/mm/dd hh24/mi/ss') ", pFromDate);
                            foundCondition = true;
                        }
                    }
                    
                    if (pToDate != null)
                    {
                        if (foundCondition == true)
                            strSQLQuery += String.Format("And access_event_logs.LOCALTIMESTAMP < to_timestamp('{0:yyyy/MM/dd HH/mm/ss}', 'yyyy/mm/dd hh24/mi/ss') + 1 ", pToDate);
                        else
                        {
                            strSQLQuery += String.Format("Where access_event_logs.LOCALTIMESTAMP < to_timestamp('{0:yyyy/MM/dd HH/mm/ss}', 'yyyy/mm/dd hh24/mi/ss') + 1 ", pToDate);
                            foundCondition = true;
                        }
                    }
                }
				
				if (foundCondition == true)
					strSQLQuery += "And (LOWER(access_event_logs.USERID) " + 
						"!= LOWER('UNKNOWN USER')) ";
				else
					strSQLQuery += "Where (LOWER(access_event_logs.USERID) " +
             			"!= LOWER('UNKNOWN USER')) ";
				
				// The pairing loop below depends on this order: each user's events arrive together
				// and in time order.
				strSQLQuery += "Order by access_event_logs.USERID, access_event_logs.LOCALTIMESTAMP ";
				
				pDbCommand.CommandType = CommandType.Text;
				pDbCommand.CommandText = strSQLQuery;
				
				DbParameter pDbParam = null;
				
				// Department and user parameters follow the order of their placeholders, which
				// Oracle's positional binding needs.
				if (pDepartmentID != null)
				{	
					pDbParam = GetIntParameter("pDepartmentID");
					pDbParam.Value = pDepartmentID;
					pDbCommand.Parameters.Add(pDbParam);
				}
				
				if (!String.IsNullOrEmpty(pUserID))
				{	
					pDbParam = GetStringParameter("pUserID", 50);
					pDbParam.Value = pUserID;
					pDbCommand.Parameters.Add(pDbParam);
				}
				
                // All four date parameters are bound, even when null, because the SQL Server text
                // always names them.
                if (_DatabaseType != DatabaseType.ORACLE)
                {
				    pDbParam = GetDateTimeParameter("pStartDateTime1");
				    if (pFromDate == null)
					    pDbParam.Value = DBNull.Value;
				    else
					    pDbParam.Value = pFromDate;
				    pDbCommand.Parameters.Add(pDbParam);

				    pDbParam = GetDateTimeParameter("pStartDateTime2");
				    if (pFromDate == null)
					    pDbParam.Value = DBNull.Value;
				    else
					    pDbParam.Value = pFromDate;
				    pDbCommand.Parameters.Add(pDbParam);

				    pDbParam = GetDateTimeParameter("pEndDateTime1");
				    if (pToDate == null)
					    pDbParam.Value = DBNull.Value;
				    else
					    pDbParam.Value = pToDate;
				    pDbCommand.Parameters.Add(pDbParam);

				    pDbParam = GetDateTimeParameter("pEndDateTime2");
				    if (pToDate == null)
					    pDbParam.Value = DBNull.Value;
				    else
					    pDbParam.Value = pToDate;
				    pDbCommand.Parameters.Add(pDbParam);
                }

				// execute the stored procedure
				DataAdapter pDbDataAdapter = GetDbAdaptor(pDbCommand);
				DataSet pDataSetLog = new DataSet();
				pDbDataAdapter.Fill(pDataSetLog);
				
				if (pDataSetLog.Tables.Count > 0)
				{
					// These variables carry state across rows: the pending 'in' and its details,
					// the previous row's user, the day name of the last written row, and the
					// counters.
					string currentUserID = null;
					string currentLogDay = null;
					DateTime? currentTimeIN = null;
					string currentRemarkIn = null;
					string currentTerminalIPIN = null;
					string currentTerminalSNIN = null;
					// Starting empty means the first row never counts as a change of user.
					string lastUserID = string.Empty;
					string lastLogDay = null;
					// outLogRowCounter 1 means an 'out' arriving now has no 'in' to pair with and
					// gets a row of its own. It is 1 at the start and after each change of user.
					int outLogRowCounter = 1;
					int inLogRowCounter = 0;	//1 if an 'IN' event waits for its 'OUT' event
					// pCounter is written as PivotValue. It restarts at 0 whenever the day name of
					// the row being written differs from the last written row's, and otherwise
					// goes up by one; two in/out pairs on a Monday get 0 and 1, and the first
					// Tuesday row gets 0. Only names are compared, not dates.
					int pCounter = 0;
					string lastEventID = string.Empty;
					DateTime? localTS = null;

					foreach (DataRow pRow in pDataSetLog.Tables[0].Rows)
					{
                        /* READ VARIABLES */
                        string userID = string.Empty;
                        if (pRow["UserID"] != DBNull.Value)
                            userID = pRow["UserID"].ToString();

                        string eventID = string.Empty;
                        if (pRow["EVENTID"] != DBNull.Value)
                            eventID = pRow["EVENTID"].ToString();
                        string terminalSN = string.Empty;
                        if (pRow["TERMINALSN"] != DBNull.Value)
                            terminalSN = pRow["TERMINALSN"].ToString();
                        string terminalIP = string.Empty;
                        if (pRow["TERMINALIP"] != DBNull.Value)
                            terminalIP = pRow["TERMINALIP"].ToString();

                        string accessMethod = string.Empty;
                        if (pRow["REMARKS"] != DBNull.Value)
                            accessMethod = pRow["REMARKS"].ToString();

                        // When LOCALTIMESTAMP is DBNull, localTS keeps the value from the previous
                        // row.
                        if (pRow["LOCALTIMESTAMP"] != DBNull.Value)
                        {
                            string tempLocalTS = pRow["LOCALTIMESTAMP"].ToString();
                            if (!string.IsNullOrEmpty(tempLocalTS))
                                localTS = Convert.ToDateTime(tempLocalTS);
                            else
                                localTS = null;
                        }

                        string wkDay = null;
                        if (pRow["WkDay"] != DBNull.Value)
                            wkDay = pRow["WkDay"].ToString();

                        // Remembers the lowered event of every row, whether 'in', 'out' or
                        // anything else. After the loop it decides whether a pending 'in' still
                        // has to be written.
                        lastEventID = eventID.ToLower();

                        /* write the pending 'IN' row and reset counters for each different userID */
                        if (lastUserID != string.Empty && lastUserID != userID)
                        {
                            // On a change of user, an 'in' still waiting for its 'out' is written
                            // on its own, so the next user's 'out' can never close it.
                            if (inLogRowCounter == 1)
                            {
                                /* check if last row had the same logday as
                                   current row, if so just increment counter
                                   else reset counter to 0 */
                                if (lastLogDay != currentLogDay)
                                    pCounter = 0;
                                else
                                    pCounter++;

                                lastLogDay = currentLogDay;

                                DataRow newRow = tempTable.NewRow();
                                if (!string.IsNullOrEmpty(currentUserID))
                                    newRow["UserID"] = currentUserID;
                                else
                                    newRow["UserID"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(currentLogDay))
                                    newRow["LogDay"] = currentLogDay;
                                else
                                    newRow["LogDay"] = DBNull.Value;
                                if (currentTimeIN != null)
                                    newRow["TimeIN"] = currentTimeIN;
                                else
                                    newRow["TimeIN"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(currentRemarkIn))
                                    newRow["RemarkTimeIn"] = currentRemarkIn;
                                else
                                    newRow["RemarkTimeIn"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(currentTerminalIPIN))
                                    newRow["TerminalIPTimeIn"] = currentTerminalIPIN;
                                else
                                    newRow["TerminalIPTimeIn"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(currentTerminalSNIN))
                                    newRow["TerminalSNTimeIn"] = currentTerminalSNIN;
                                else
                                    newRow["TerminalSNTimeIn"] = DBNull.Value;
                                newRow["PivotValue"] = pCounter;
                                // A flushed 'in' is dated by its own timestamp, with the time
                                // dropped.
                                newRow["LogDate"] = (new DateTime(currentTimeIN.GetValueOrDefault().Year, currentTimeIN.GetValueOrDefault().Month, currentTimeIN.GetValueOrDefault().Day));

                                /* add new row to retDataTable */
                                tempTable.Rows.Add(newRow);
                            }/* end if (inLogRowCounter == 1) */

                            // Resets the state so the new user's first 'out', if it comes before
                            // any 'in', is written alone and the counter starts from 0.
                            outLogRowCounter = 1;
                            inLogRowCounter = 0;
                            pCounter = 0;
                            lastLogDay = string.Empty;
                        }/* end if (lastUserID != string.Empty && lastUserID != userID) */

                        // An 'in' arriving while another is pending flushes the older one as an
                        // in-only row. For example, in at 08:00, in at 08:05 and out at 17:00
                        // yield an in-only row at 08:00 and a pair from 08:05 to 17:00 worth 32100
                        // seconds.
                        if (eventID.ToLower() == "in")
                        {
                            /* 
                             * either it is the last row
                             * or just the next row is an 'IN' event
                             * in this case i need to add a row with empty
                             * timeOut n remark and go to the next.
                             * 'IN' event becomes next find 'OUT' event TIME
                             */

                            if (inLogRowCounter == 1)
                            {
                                /* check if last row had the same logday as
                                   current row, if so just increment counter
                                   else reset counter to 0 */
                                if (lastLogDay != currentLogDay)
                                    pCounter = 0;
                                else
                                    pCounter++;

                                lastLogDay = currentLogDay;

                                DataRow newRow = tempTable.NewRow();
                                if (!string.IsNullOrEmpty(currentUserID))
                                    newRow["UserID"] = currentUserID;
                                else
                                    newRow["UserID"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(currentLogDay))
                                    newRow["LogDay"] = currentLogDay;
                                else
                                    newRow["LogDay"] = DBNull.Value;
                                if (currentTimeIN != null)
                                    newRow["TimeIN"] = currentTimeIN;
                                else
                                    newRow["TimeIN"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(currentRemarkIn))
                                    newRow["RemarkTimeIn"] = currentRemarkIn;
                                else
                                    newRow["RemarkTimeIn"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(currentTerminalIPIN))
                                    newRow["TerminalIPTimeIn"] = currentTerminalIPIN;
                                else
                                    newRow["TerminalIPTimeIn"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(currentTerminalSNIN))
                                    newRow["TerminalSNTimeIn"] = currentTerminalSNIN;
                                else
                                    newRow["TerminalSNTimeIn"] = DBNull.Value;
                                newRow["PivotValue"] = pCounter;
                                newRow["LogDate"] = (new DateTime(currentTimeIN.GetValueOrDefault().Year, currentTimeIN.GetValueOrDefault().Month, currentTimeIN.GetValueOrDefault().Day));

                                /* add new row to retDataTable */
                                tempTable.Rows.Add(newRow);
                            }/* end if (inLogRowCounter == 1) */

                            /* save 'IN' variables */
                            currentUserID = userID;
                            // The 'in' is held rather than written until an 'out', another 'in', a
                            // new user or the end of the data decides its row.
                            currentLogDay = wkDay;
                            currentTimeIN = localTS;
                            currentRemarkIn = accessMethod;
                            currentTerminalIPIN = terminalIP;
                            currentTerminalSNIN = terminalSN;

                            /* reset counter */
                            inLogRowCounter = 1;
                            outLogRowCounter = 0;
                        } /* end if (evenID == 'IN') */
                        else if (eventID.ToLower() == "out")
                        {
                            /* either it is the first row
                             * or preceded by an 'OUT' event,
                             * in either evenent the 'OUT' event
                             * gets put in a new row with an empty TimeIN */
                            if (outLogRowCounter == 1)
                            {
                                /* check if last row had the same logday as
                                   current row, if so just increment counter
                                   else reset counter to 0 */
                                if (lastLogDay != wkDay)
                                    pCounter = 0;
                                else
                                    pCounter++;

                                // This branch and the final else write the same out-only row. This
                                // one also clears outLogRowCounter, so a further lone 'out' goes
                                // to the final else.
                                lastLogDay = wkDay;

                                DataRow newRow = tempTable.NewRow();
                                if (!string.IsNullOrEmpty(userID))
                                    newRow["UserID"] = userID;
                                else
                                    newRow["UserID"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(wkDay))
                                    newRow["LogDay"] = wkDay;
                                else
                                    newRow["LogDay"] = DBNull.Value;
                                if (localTS != null)
                                    newRow["TimeOUT"] = localTS;
                                else
                                    newRow["TimeOUT"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(accessMethod))
                                    newRow["RemarkTimeOut"] = accessMethod;
                                else
                                    newRow["RemarkTimeOut"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(terminalIP))
                                    newRow["TerminalIPTimeOut"] = terminalIP;
                                else
                                    newRow["TerminalIPTimeOut"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(terminalSN))
                                    newRow["TerminalSNTimeOut"] = terminalSN;
                                else
                                    newRow["TerminalSNTimeOut"] = DBNull.Value;
                                newRow["PivotValue"] = pCounter;
                                // An out-only row is dated by its own timestamp.
                                newRow["LogDate"] = (new DateTime(localTS.GetValueOrDefault().Year, localTS.GetValueOrDefault().Month, localTS.GetValueOrDefault().Day));

                                /* add new row to retDataTable */
                                tempTable.Rows.Add(newRow);

                                outLogRowCounter = 0;
                            }/* end if (outLogRowCounter == 1) */
                            else if (inLogRowCounter == 1)
                            {
                                /* check if last row had the same logday as
                                   current row, if so just increment counter
                                   else reset counter to 0 */
                                if (lastLogDay != currentLogDay)
                                    pCounter = 0;
                                else
                                    pCounter++;

                                // A pending 'in' and this 'out' make one row. Its LogDay, LogDate
                                // and counter follow the 'in', so a shift from 22:00 to 06:00 is
                                // filed under the day it started.
                                lastLogDay = currentLogDay;

                                DataRow newRow = tempTable.NewRow();
                                if (!string.IsNullOrEmpty(userID))
                                    newRow["UserID"] = userID;
                                else
                                    newRow["UserID"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(currentLogDay))
                                    newRow["LogDay"] = currentLogDay;
                                else
                                    newRow["LogDay"] = DBNull.Value;
                                if (currentTimeIN != null)
                                    newRow["TimeIN"] = currentTimeIN;
                                else
                                    newRow["TimeIN"] = DBNull.Value;
                                if (localTS != null)
                                    newRow["TimeOUT"] = localTS;
                                else
                                    newRow["TimeOUT"] = DBNull.Value;
                                // TotalTime is the out time minus the in time in seconds, stored
                                // from a double into the Int32 column; 08:00 to 12:30 gives 16200.
                                // Because rows arrive in time order within a user, the difference
                                // is never negative.
                                TimeSpan ts = localTS.GetValueOrDefault() - currentTimeIN.GetValueOrDefault();
                                newRow["TotalTime"] = ts.TotalSeconds;
                                if (!string.IsNullOrEmpty(currentRemarkIn))
                                    newRow["RemarkTimeIn"] = currentRemarkIn;
                                else
                                    newRow["RemarkTimeIn"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(accessMethod))
                                    newRow["RemarkTimeOut"] = accessMethod;
                                else
                                    newRow["RemarkTimeOut"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(currentTerminalIPIN))
                                    newRow["TerminalIPTimeIn"] = currentTerminalIPIN;
                                else
                                    newRow["TerminalIPTimeIn"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(terminalIP))
                                    newRow["TerminalIPTimeOut"] = terminalIP;
                                else
                                    newRow["TerminalIPTimeOut"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(currentTerminalSNIN))
                                    newRow["TerminalSNTimeIn"] = currentTerminalSNIN;
                                else
                                    newRow["TerminalSNTimeIn"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(terminalSN))
                                    newRow["TerminalSNTimeOut"] = terminalSN;
                                else
                                    newRow["TerminalSNTimeOut"] = DBNull.Value;
                                newRow["PivotValue"] = pCounter;
                                newRow["LogDate"] = (new DateTime(currentTimeIN.GetValueOrDefault().Year, currentTimeIN.GetValueOrDefault().Month, currentTimeIN.GetValueOrDefault().Day));

                                /* add new row to retDataTable */
                                tempTable.Rows.Add(newRow);

                                // Clears the pending 'in'. outLogRowCounter is already 0, so an
                                // 'out' right after this one falls to the else branch as an
                                // out-only row.
                                inLogRowCounter = 0;
                            }
                            else
                            {
                                /* check if last row had the same logday as
                                   current row, if so just increment counter
                                   else reset counter to 0 */
                                if (lastLogDay != wkDay)
                                    pCounter = 0;
                                else
                                    pCounter++;

                                // Counts this out-only row against the day name of the last
                                // written row, the same way as the branches above.
                                lastLogDay = wkDay;

                                DataRow newRow = tempTable.NewRow();
                                if (!string.IsNullOrEmpty(userID))
                                    newRow["UserID"] = userID;
                                else
                                    newRow["UserID"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(wkDay))
                                    newRow["LogDay"] = wkDay;
                                else
                                    newRow["LogDay"] = DBNull.Value;
                                if (localTS != null)
                                    newRow["TimeOUT"] = localTS;
                                else
                                    newRow["TimeOUT"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(accessMethod))
                                    newRow["RemarkTimeOut"] = accessMethod;
                                else
                                    newRow["RemarkTimeOut"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(terminalIP))
                                    newRow["TerminalIPTimeOut"] = terminalIP;
                                else
                                    newRow["TerminalIPTimeOut"] = DBNull.Value;
                                if (!string.IsNullOrEmpty(terminalSN))
                                    newRow["TerminalSNTimeOut"] = terminalSN;
                                else
                                    newRow["TerminalSNTimeOut"] = DBNull.Value;
                                newRow["PivotValue"] = pCounter;
                                newRow["LogDate"] = (new DateTime(localTS.GetValueOrDefault().Year, localTS.GetValueOrDefault().Month, localTS.GetValueOrDefault().Day));

                                /* add new row to retDataTable */
                                tempTable.Rows.Add(newRow);
                            }
                        }/* end if (eventID == 'OUT') */
                        // Updated after the user-change test, so the test always compares against
                        // the previous row's user.
                        lastUserID = userID;
					}/* end foreach (DataRow pRow in pDataSetLog.Tables[0].Rows) */

					/* add last row if lastEventID = 'IN' event */
					if (lastEventID == "in")
					{
						/* check if last row had the same logday as
						   current row, if so just increment counter
						   else reset counter to 0 */
						if (lastLogDay != currentLogDay)
							pCounter = 0;
						else
							pCounter++;

						// After the loop only the last row's event is known. If it was an 'in',
						// that 'in' is still pending and is written here as an in-only row. With
						// no rows at all, lastEventID is empty and nothing is added.
						lastLogDay = currentLogDay;

						DataRow newRow = tempTable.NewRow();
						if (!string.IsNullOrEmpty(currentUserID))
							newRow["UserID"] = currentUserID;
						else
							newRow["UserID"] = DBNull.Value;
						if (!string.IsNullOrEmpty(currentLogDay))
							newRow["LogDay"] = currentLogDay;
						else
							newRow["LogDay"] = DBNull.Value;
						if (currentTimeIN != null)
							newRow["TimeIN"] = currentTimeIN;
						else
							newRow["TimeIN"] = DBNull.Value;
						if (!string.IsNullOrEmpty(currentRemarkIn))
							newRow["RemarkTimeIn"] = currentRemarkIn;
						else
							newRow["RemarkTimeIn"] = DBNull.Value;
						if (!string.IsNullOrEmpty(currentTerminalIPIN))
							newRow["TerminalIPTimeIn"] = currentTerminalIPIN;
						else
							newRow["TerminalIPTimeIn"] = DBNull.Value;
						if (!string.IsNullOrEmpty(currentTerminalSNIN))
							newRow["TerminalSNTimeIn"] = currentTerminalSNIN;
						else
							newRow["TerminalSNTimeIn"] = DBNull.Value;
						newRow["PivotValue"] = pCounter;
						newRow["LogDate"] = (new DateTime(currentTimeIN.GetValueOrDefault().Year, currentTimeIN.GetValueOrDefault().Month, currentTimeIN.GetValueOrDefault().Day));

						/* add new row to retDataTable */
						tempTable.Rows.Add(newRow);
					}

					/* get the list of all user first and last names */
					string tempString = "select * from access_user";
					// User details are fetched once and looked up per row through the dictionary
					// below.
					DbCommand pDbCommand2 = GetDbCommand();
					pDbCommand2.Connection = pDbConnection;
					pDbCommand2.CommandType = CommandType.Text;
					pDbCommand2.CommandText = tempString;
					DataAdapter pDbDataAdapter2 = GetDbAdaptor(pDbCommand2);
					DataSet pDataSet2 = new DataSet();
					pDbDataAdapter2.Fill(pDataSet2);

					/* populate dictionary */
					Dictionary<string, DataRow> DictUserID = new Dictionary<string, DataRow>();
					
					if (pDataSet2.Tables.Count > 0)
					{
						if (pDataSet2.Tables[0].Rows.Count > 0)
						{
							foreach (DataRow r in pDataSet2.Tables[0].Rows)
							{
								// A repeated USER_ID makes Add throw; the outer catch then returns
								// retTable empty, since rows are attached only after sorting.
								DictUserID.Add(r["USER_ID"].ToString(), r);
							}
						}
					}

					pDataSet2.Dispose();
					pDbDataAdapter2.Dispose();
					pDbCommand2.Dispose();


					List<DataRow> listRow = new List<DataRow>();

					/* copy over tempTable data into retTable */
					foreach (DataRow pRow in tempTable.Rows)
					{
						// A DBNull UserID becomes empty, finds no user in the dictionary, and
						// stays DBNull in the output.
						string userID = string.Empty;
						if (pRow["UserID"] != DBNull.Value)
							userID = pRow["UserID"].ToString();
						
						DataRow newRow = retTable.NewRow();
						if (!string.IsNullOrEmpty(userID))
							newRow["UserID"] = userID;
						else
							newRow["UserID"] = DBNull.Value;
						newRow["LogDate"] = pRow["LogDate"];
						newRow["LogDay"] = pRow["LogDay"];
						newRow["TimeIN"] = pRow["TimeIN"];
						newRow["TimeOUT"] = pRow["TimeOUT"];
						newRow["TotalTime"] = pRow["TotalTime"];
						newRow["RemarkTimeIn"] = pRow["RemarkTimeIn"];
						newRow["RemarkTimeOut"] = pRow["RemarkTimeOut"];
						newRow["TerminalIPTimeIn"] = pRow["TerminalIPTimeIn"];
						newRow["TerminalIPTimeOut"] = pRow["TerminalIPTimeOut"];
						newRow["TerminalSNTimeIn"] = pRow["TerminalSNTimeIn"];
						newRow["TerminalSNTimeOut"] = pRow["TerminalSNTimeOut"];
						newRow["PivotValue"] = pRow["PivotValue"];

						DataRow userRow = null;
						DictUserID.TryGetValue(userID, out userRow);
						if (userRow != null)
						{
							newRow["User_ID"] = userRow["User_ID"];
							newRow["User_FirstName"] = userRow["User_FirstName"];
							newRow["User_OtherName"] = userRow["User_OtherName"];
							newRow["User_LastName"] = userRow["User_LastName"];
							newRow["User_Password"] = userRow["User_Password"];
							newRow["User_CardSN"] = userRow["User_CardSN"];
							newRow["User_AdminLevel"] = userRow["User_AdminLevel"];
							newRow["User_FP_Lvl"] = userRow["User_FP_Lvl"];	
							newRow["User_Message"] = userRow["User_Message"];
							newRow["User_Expirydate"] = userRow["User_Expirydate"];
							newRow["User_FpGroupID"] = userRow["User_FpGroupID"];
							newRow["User_active"] = userRow["User_active"];
							newRow["User_autoMatch"] = userRow["User_autoMatch"];
							newRow["User_useFP"] = userRow["User_useFP"];
							newRow["User_usePass"] = userRow["User_usePass"];
							newRow["User_useCard"] = userRow["User_useCard"];
							newRow["USER_FPSIZE"] = userRow["USER_FPSIZE"];
						}

						listRow.Add(newRow);
					}


					// Compare_GenerateInOutDetailReport orders by UserID length, then UserID text,
					// then LogDate. No key beyond LogDate is compared.
					listRow.Sort(Compare_GenerateInOutDetailReport);

					foreach (DataRow lr in listRow)
					{
						/* add new row to retDataTable */							
						retTable.Rows.Add(lr);
					}

					listRow.Clear();
				} /* end if (pDataSetLog.Tables.Count > 0) */
			}
			catch (Exception exp)
			{
				if (pError != null)
					pError.SetErrorMessage("GetReportInOutDetailBySearchOptionsGeneric exception: " + exp.Message);
			}
			finally
			{
				if (pDbConnection != null)
					pDbConnection.Close();

				if (tempDataSet != null)
					tempDataSet.Dispose();
			}
			return retDataSet;
		}


        /// <summary>
        /// Orders rows by user ID so that shorter IDs come first and IDs of equal length compare as
        /// text. For numeric IDs this matches numeric order, for example "9" before "10" and "100"
        /// after "99". Ties go on to the LogDate comparison.
        /// </summary>
        private static int Compare_GenerateInOutDetailReport(DataRow x, DataRow y)
        {
			if (x["UserID"] == null)
			{
				if (y["UserID"] == null)
					return 0;
				else
					return -1;
			}
			else if (y["UserID"] == null)
				return 1;

			// A DBNull UserID turns into an empty string here and, with length 0, sorts before
			// every other ID.
			int lenResult = x["UserID"].ToString().Length.CompareTo(y["UserID"].ToString().Length);
			if (lenResult != 0) 
				return lenResult;

			// String.CompareTo uses the current culture; it only decides between IDs of the same
			// length.
			int result = x["UserID"].ToString().CompareTo(y["UserID"].ToString());
			if (result == 0) 
				return Compare_GenerateInOutDetailReport_LogDate(x, y);
			else
				return result;
        }

		/// <summary>
		/// Breaks UserID ties by date only; rows of the same user on the same date compare as
		/// equal.
		/// </summary>
		private static int Compare_GenerateInOutDetailReport_LogDate(DataRow x, DataRow y)
        {
			if (x["LogDate"] == null)
			{
				if (y["LogDate"] == null)
					return 0;
				else
					return -1;
			}
			else if (y["LogDate"] == null)
				return 1;

			// When y's LogDate is DBNull its text is empty and the rows compare as equal.
			// Otherwise x's LogDate must hold a date, since Convert.ToDateTime is applied to it
			// directly.
			if (!string.IsNullOrEmpty(y["LogDate"].ToString()))
			{
				return Convert.ToDateTime(x["LogDate"]).CompareTo(Convert.ToDateTime(y["LogDate"].ToString()));
			}

			return 0;
        }

		/// <summary>
		/// Uses the same ID ordering as the in/out comparison, but ties continue through LogDate,
		/// then PivotValue2 (the page), then PivotValue (the slot).
		/// </summary>
		private static int Compare_GenerateAbsentPresentReport(DataRow x, DataRow y)
        {
			if (x["UserID"] == null)
			{
				if (y["UserID"] == null)
					return 0;
				else
					return -1;
			}
			else if (y["UserID"] == null)
				return 1;

			int lenResult = x["UserID"].ToString().Length.CompareTo(y["UserID"].ToString().Length);
			if (lenResult != 0) 
				return lenResult;

			int result = x["UserID"].ToString().CompareTo(y["UserID"].ToString());
			if (result == 0) 
				return Compare_GenerateAbsentPresentReport_LogDate(x, y);
			else
				return result;
        }

		private static int Compare_GenerateAbsentPresentReport_LogDate(DataRow x, DataRow y)
        {
			if (x["LogDate"] == null)
			{
				if (y["LogDate"] == null)
					return 0;
				else
					return -1;
			}
			else if (y["LogDate"] == null)
				return 1;

			if (!string.IsNullOrEmpty(y["LogDate"].ToString()))
			{
				// Equal dates go on to the page number, so a user's rows for one date are ordered
				// by page and slot.
				int result = Convert.ToDateTime(x["LogDate"]).CompareTo(Convert.ToDateTime(y["LogDate"].ToString()));
				if (result == 0)
					return Compare_GenerateAbsentPresentReport_PivotValue2(x, y);
				else
					return result;
			}

			return 0;
        }

		/// <summary>
		/// Used only after both user and date are equal; Convert.ToInt32 needs a number in both
		/// rows.
		/// </summary>
		private static int Compare_GenerateAbsentPresentReport_PivotValue2(DataRow x, DataRow y)
        {
			if (x["PivotValue2"] == null)
			{
				if (y["PivotValue2"] == null)
					return 0;
				else
					return -1;
			}
			else if (y["PivotValue2"] == null)
				return 1;

			int result = System.Convert.ToInt32(x["PivotValue2"]).CompareTo(Convert.ToInt32(y["PivotValue2"]));
			if (result == 0)
				return Compare_GenerateAbsentPresentReport_PivotValue(x, y);
			else
				return result;
        }

		private static int Compare_GenerateAbsentPresentReport_PivotValue(DataRow x, DataRow y)
        {
			if (x["PivotValue"] == null)
			{
				if (y["PivotValue"] == null)
					return 0;
				else
					return -1;
			}
			else if (y["PivotValue"] == null)
				return 1;

			// This is the last key; rows equal here have no defined order after List.Sort.
			return System.Convert.ToInt32(x["PivotValue"]).CompareTo(Convert.ToInt32(y["PivotValue"]));
        }




		/// <summary>
		/// Builds a provider-specific Int32 parameter. The SQL Server name gets the same "@" that
		/// PrefixParamName puts into the SQL text, while the Oracle name is given without the ":"
		/// used in the text. Returns null for any database type without a case.
		/// </summary>
		public DbParameter GetIntParameter(string  paramName)
		{
			DbParameter retParam = null;
			
			switch(_DatabaseType)
			{
				case DatabaseType.SQLSERVER:			
				case DatabaseType.SQLSERVER_EXPRESS:
					retParam = new SqlParameter("@" + paramName, SqlDbType.Int);
					break;
				case DatabaseType.ORACLE:
					retParam = new OracleParameter(paramName, OracleDbType.Int32);					
					break;
			}
			
			return retParam;
		}
		
		/// <summary>
		/// nLen sets the parameter's Size; every caller in this class passes 50.
		/// </summary>
		public DbParameter GetStringParameter(string paramName, int nLen)
		{
			DbParameter retParam = null;
			
			switch(_DatabaseType)
			{
				case DatabaseType.SQLSERVER:			
				case DatabaseType.SQLSERVER_EXPRESS:
					retParam = new SqlParameter("@" + paramName,SqlDbType.NVarChar,nLen);
					break;
				case DatabaseType.ORACLE:
					retParam = new OracleParameter(paramName, OracleDbType.NVarchar2, nLen);					
					break;
			}
			
			return retParam;
		}
		
		public DbParameter GetDateTimeParameter(string paramName)
		{
			DbParameter retParam = null;
			
			switch(_DatabaseType)
			{
				case DatabaseType.SQLSERVER:			
				case DatabaseType.SQLSERVER_EXPRESS:
					// SqlDbType.DateTime cannot hold values as early as DateTime.MinValue and
					// stores time only to about a three-hundredth of a second.
					retParam = new SqlParameter("@" + paramName, SqlDbType.DateTime);
					break;
				case DatabaseType.ORACLE:
					// Oracle gets TimeStamp, although the Oracle paths in this class put dates
					// into the SQL text instead of binding them.
					retParam = new OracleParameter(paramName, OracleDbType.TimeStamp);					
					break;
			}
			
			return retParam;
		}
		
		public string PrefixParamName(string paramName)
		{
			string retString = string.Empty;
			
			switch(_DatabaseType)
			{
				case DatabaseType.SQLSERVER:			
				case DatabaseType.SQLSERVER_EXPRESS:
					retString = "@" + paramName;
					break;
				case DatabaseType.ORACLE:
					retString = ":" + paramName;
					break;
			}
			
			return retString;			
		}
		
		/// <summary>
		/// Creates the connection but does not open it; each report opens it and closes it in its
		/// own finally block.
		/// </summary>
		public DbConnection GetDbConnection (string connStr)
		{
			DbConnection dbConn = null;

            switch (_DatabaseType)
            {
                case DatabaseType.SQLSERVER:
                case DatabaseType.SQLSERVER_EXPRESS:
                    dbConn = new SqlConnection(connStr);
                    break;
                case DatabaseType.ORACLE:
                    dbConn = new OracleConnection(connStr);
                    break;
            }

			return dbConn;
		}

		/// <summary>
		/// The command has no connection yet; every caller assigns the open report connection
		/// before running it. Returns null for types without a case.
		/// </summary>
		public DbCommand GetDbCommand ()
		{
			DbCommand dbCmd = null;
			
			switch (_DatabaseType)
            {
                case DatabaseType.SQLSERVER:
                case DatabaseType.SQLSERVER_EXPRESS:
                    dbCmd = new SqlCommand();
                    break;
                case DatabaseType.ORACLE:
                    dbCmd = new OracleCommand();
                    break;
                default :
                    break;
            }
			
			return dbCmd;
		}
		
		/// <summary>
		/// The as-casts give null for a command from the other provider, so the command must come
		/// from GetDbCommand under the same _DatabaseType.
		/// </summary>
		public DataAdapter GetDbAdaptor(DbCommand command)
		{
			DataAdapter dbAdaptor = null;
			
			switch (_DatabaseType)
            {
                case DatabaseType.SQLSERVER:
                case DatabaseType.SQLSERVER_EXPRESS:
                    dbAdaptor = new SqlDataAdapter(command as SqlCommand);
                    break;
                case DatabaseType.ORACLE:
                    dbAdaptor = new OracleDataAdapter(command as OracleCommand);
                    break;
			}
			
			return dbAdaptor;
		}

    }// end of class StoredProcedures

};/* end of namespace ObraTra.BelsaNixReport */
