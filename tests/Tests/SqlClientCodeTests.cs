/*
 * Runs the code's SqlClient-based classes for leave types, shifts and reports against
 * StandInServer, which answers System.Data.SqlClient on a SQLite file built from the schema
 * embedded in AccessManagerCore. The constructor builds that file with the sqlite3 tool and starts
 * the server on a free port. It then points ControlClass.controlDatabaseFile at a private copy of
 * the configuration file and rewrites that copy's two database setup rows to the server. Dispose
 * stops the server, restores the old path and deletes the folder. xUnit makes a new instance for
 * each test, so each test starts on an empty database.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using ObraTra.Account;
using ObraTra.DorleVan;
using SqlServerStandIn;
using Xunit;

namespace Tests
{
    // 004's raw SqlClient classes run through the SQL Server stand-in: the database setup rows of a copy of
    // the configuration file (data/AccessManager_Config) point at the stand-in, which runs on a SQLite file
    // made from the shared schema. ControlClass.controlDatabaseFile is process-wide, so this runs alone.
    [CollectionDefinition("SqlClientCode", DisableParallelization = true)]
    public class SqlClientCodeCollection { }

    [Collection("SqlClientCode")]
    public class SqlClientCodeTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance gives every test its own folder, database and configuration
        /// copy.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "sqlclient-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The field initializer runs before the constructor body changes the path, so Dispose can
        /// put the old value back.
        /// </summary>
        readonly string previousConfig = ControlClass.controlDatabaseFile;
        readonly StandInServer server;

        public SqlClientCodeTests()
        {
            Directory.CreateDirectory(folder);
            string database = Path.Combine(folder, "AccessManager.sqlite");
            // Process.Start looks up sqlite3 by name, so the tool must be on the PATH. The schema
            // is then fed to it on standard input.
            var sqlite = Process.Start(new ProcessStartInfo("sqlite3", "\"" + database + "\"") { RedirectStandardInput = true, UseShellExecute = false });
            using (var schema = typeof(AccessManagerCore.nHibernateSession).Assembly.GetManifestResourceStream("AccessManagerCore.Schema.AccessManager.sql"))
                schema.CopyTo(sqlite.StandardInput.BaseStream);
            // Closing standard input ends sqlite3's input, so it exits once the schema has run.
            // The exit code then shows whether the schema loaded.
            sqlite.StandardInput.Close();
            sqlite.WaitForExit();
            Assert.Equal(0, sqlite.ExitCode);

            // Port 0 lets the server take any free port. server.Port, read below, is the port it
            // actually bound.
            server = new StandInServer(0, database);
            server.Start();

            // The path has to point at the copy before File.Copy and the updates below, or the
            // updates would rewrite the configuration file under the source folder.
            ControlClass.controlDatabaseFile = Path.Combine(folder, "AccessManager_Config");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../004_ObraTra/src/data/AccessManager_Config"), ControlClass.controlDatabaseFile);
            var error = new AccessError();
            // The server is given as "host,port", the form SqlClient uses for a port. Both updates
            // share one AccessError, checked once after the second.
            ControlClass.UpdateDatabaseSetupByApplicationID(APPLICATON_DATABASE.ACCESSMANAGER, "0", "127.0.0.1," + server.Port, "AccessManager", "sa", "standin", error);
            ControlClass.UpdateDatabaseSetupByApplicationID(APPLICATON_DATABASE.REPORT, "0", "127.0.0.1," + server.Port, "AccessReport", "sa", "standin", error);
            Assert.True(error.NoErrorStatus, error.ErrorMessage);
        }

        public void Dispose()
        {
            server.Stop();
            ControlClass.controlDatabaseFile = previousConfig;
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SavedLeaveTypeIsFoundByName()
        {
            var error = new AccessError();
            LeaveClass.AddLeaveType("Annual", "Paid annual leave", error);
            // -1 is passed as the ID of the leave type to check against, and "Annual" must be
            // found by its name alone.
            Assert.True(LeaveClass.IsLeaveTypeExist(-1, "Annual", error));
            Assert.False(LeaveClass.IsLeaveTypeExist(-1, "Sick", error));
            Assert.True(error.NoErrorStatus, error.ErrorMessage);
        }

        [Fact]
        public void SavedShiftIsReadBack()
        {
            var error = new AccessError();
            var shift = new ShiftObject
            {
                ShiftName = "Morning", StartDateTime = new DateTime(2024, 1, 1, 8, 0, 0), EndDateTime = new DateTime(2024, 1, 1, 16, 30, 0),
                Monday = true, Friday = true, StartGrace = 5, EndGrace = 10
            };
            var round = new ShiftTimeRoundObject
            {
                RoundID = 1, FromDateTime = new DateTime(2024, 1, 1, 7, 45, 0), ToDateTime = new DateTime(2024, 1, 1, 8, 15, 0), MidPoint = 8, RoundType = 1, Amount = 15
            };
            ShiftClass.AddShift(shift, new ShiftBreakObject { StartDateTime = new DateTime(2024, 1, 1, 12, 0, 0), EndDateTime = new DateTime(2024, 1, 1, 12, 30, 0), BreakLength = 30 },
                                new[] { round }, error);
            Assert.True(error.NoErrorStatus, error.ErrorMessage);

            // The database is new for this test, so the first listed shift is the one just added.
            DataRow listed = ShiftClass.GetAllShifts(error).Tables[0].Rows[0];
            int shiftID = Convert.ToInt32(listed["Shift_ID"]);
            DataRow row = ShiftClass.GetShiftByShiftID(shiftID, error).Tables[0].Rows[0];
            Assert.Equal("Morning", row["Shift_Name"]);
            Assert.Equal(new DateTime(2024, 1, 1, 16, 30, 0), Convert.ToDateTime(row["Shift_End"]));
            Assert.True(Convert.ToBoolean(row["Shift_Fri"]));
            Assert.False(Convert.ToBoolean(row["Shift_Tue"]));
            Assert.Equal(10, Convert.ToInt32(row["End_Grace"]));
            Assert.Equal(30, Convert.ToInt32(ShiftClass.GetBreakShiftByShiftID(shiftID, error).Tables[0].Rows[0]["Break_Length"]));
            Assert.Equal(15, Convert.ToInt32(ShiftClass.GetTimeRoundShiftByShiftID(shiftID, error).Tables[0].Rows[0]["Round_Amount"]));
            Assert.True(error.NoErrorStatus, error.ErrorMessage);
        }

        [Fact]
        public void SqlServerOnlyProcedureReachesTheErrorPath()
        {
            var error = new AccessError();
            DataSet report = ObraTra.BelsaNixAccessManager.ReportClass.GetReportAutoInOutDetailBySearchOptions(
                null, null, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), null, null, null, error);
            Assert.False(error.NoErrorStatus);
            Assert.Contains("Could not find stored procedure 'SP_GenerateAutoInOutReport'.", error.ErrorMessage);
            // On the error path the method returns a DataSet with no tables rather than null.
            Assert.Equal(0, report.Tables.Count);
        }

        // The first in/last out and late reports as built for SQL Server Express: a user with no access_user row
        // is listed, and times are measured against the template's hours on the report day, whatever its date.
        [Fact]
        public void FirstInLastOutReportMeasuresTheDayAgainstTheTemplateHours()
        {
            // With pooling off, disposing the connection closes it outright instead of keeping it
            // open in the pool.
            string connection = "server=127.0.0.1," + server.Port + ";database=AccessManager;uid=sa;pwd=standin;Pooling=false";
            using (var sql = new System.Data.SqlClient.SqlConnection(connection))
            {
                sql.Open();
                // GONE1 has logs but no access_user row, and the reports must still list it.
                new System.Data.SqlClient.SqlCommand("INSERT INTO access_event_logs (USERID, EVENTID, TERMINALSN, TIMESTAMPS, LOCALTIMESTAMP) VALUES " +
                    "('GONE1', 'IN', 'T1', '2026-04-06 09:20:00', '2026-04-06 09:20:00'), ('GONE1', 'OUT', 'T1', '2026-04-06 17:05:00', '2026-04-06 17:05:00')", sql).ExecuteNonQuery();
            }
            var error = new AccessError();
            var procedures = new ObraTra.BelsaNixReport.StoredProcedures(ObraTra.BelsaNixReport.StoredProcedures.DatabaseType.SQLSERVER_EXPRESS);
            // The template hours fall on a later date than the report day. Only their times of day
            // count: 09:00 to 17:00. The same array, with its one AccessError, serves both calls.
            object[] search = { connection, null, null, new DateTime(2026, 4, 6), new DateTime(2026, 4, 6), null, null, new DateTime(2030, 1, 1, 9, 0, 0), new DateTime(2030, 1, 1, 17, 0, 0), error };
            foreach (string generic in new[] { "GetReportFILOBySearchOptionsGeneric", "GetReportLateBySearchOptionsGeneric" })
            {
                // The methods are found by name at run time and called with the same arguments.
                DataSet report = (DataSet)procedures.GetType().GetMethod(generic).Invoke(procedures, search);
                Assert.True(error.NoErrorStatus, error.ErrorMessage);
                DataRow row = report.Tables[0].Rows[0];
                // In at 09:20 against 09:00 is 1200 seconds late, and out at 17:05 against 17:00
                // is 300 seconds late. Both early values are 0.
                Assert.Equal("GONE1 0 1200 0 300", string.Join(" ", row["UserID"], row["TimeInEarly"], row["TimeInLate"], row["TimeOutEarly"], row["TimeOutLate"]));
            }
        }
    }
}
