/*
 * Runs SqlClient against a StandInServer backed by a temporary file, and checks that parameters,
 * identities, T-SQL functions, errors and transactions come back as SqlClient expects. xUnit
 * builds a new instance for each test, so each test gets its own file and server, and Dispose
 * stops the server before deleting the file.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using SqlServerStandIn;
using Xunit;

namespace Tests
{
    public class SqlServerStandInTests : IDisposable
    {
        /// <summary>
        /// The new GUID in the name keeps each test instance on its own database file.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N") + ".sqlite");
        readonly StandInServer server;
        readonly string connectionString;

        public SqlServerStandInTests()
        {
            // 0 is passed as the port, so the connection string below takes the port from
            // server.Port after Start, not from this argument.
            server = new StandInServer(0, file);
            server.Start();
            // Pooling=false makes each Close end the physical connection, so no pooled connection
            // is left open to the server that Dispose stops.
            connectionString = "server=127.0.0.1," + server.Port + ";database=reporting;uid=sa;pwd=any;Pooling=false";
        }

        public void Dispose()
        {
            server.Stop();
            File.Delete(file);
        }

        [Fact]
        public void ParameterisedInsertIsReadBackThroughSqlClient()
        {
            using (var connection = new SqlConnection(connectionString))
            {
                connection.Open();
                new SqlCommand("CREATE TABLE dbo.timeatt_holidays (Hol_ID int IDENTITY(1,1) NOT NULL PRIMARY KEY, " +
                               "Hol_Date datetime NULL, Description nvarchar(100) NULL, Annual_Holiday bit NULL)", connection).ExecuteNonQuery();

                var insert = new SqlCommand("Insert into timeatt_holidays (Hol_Date, Description, Annual_Holiday)" +
                                            "Values(@Date, @Description, @Annual) SET @ID = SCOPE_IDENTITY()", connection);
                insert.Parameters.Add("@Date", SqlDbType.DateTime).Value = new DateTime(2024, 12, 25);
                insert.Parameters.Add("@Description", SqlDbType.NVarChar, 100).Value = "Christmas";
                insert.Parameters.Add("@Annual", SqlDbType.Bit).Value = true;
                // The output parameter receives SCOPE_IDENTITY(); as the first row of a table with
                // IDENTITY(1,1), that is 1.
                var id = insert.Parameters.Add("@ID", SqlDbType.Int);
                id.Direction = ParameterDirection.Output;
                // Only the inserted row is counted, not the SET, so the result is 1.
                Assert.Equal(1, insert.ExecuteNonQuery());
                Assert.Equal(1, (int)id.Value);

                // Style 103 formats the date as day/month/year with slashes, so the label is the
                // description, a space, then that date; DATEADD moves the date one day forward.
                var select = new SqlCommand("SELECT TOP 1 Hol_ID, Label = Description + ' ' + convert(varchar(10), Hol_Date, 103), " +
                                            "Annual_Holiday, DATEADD(DAY, 1, Hol_Date) AS NextDay FROM [dbo].[timeatt_holidays] " +
                                            "WHERE Hol_Date >= @From AND ISNULL(Description, '') like '%' + @Text + '%'", connection);
                // The '%' + @Text + '%' makes LIKE a substring match, and ISNULL gives a null
                // description an empty string to compare.
                select.Parameters.AddWithValue("@From", new DateTime(2024, 1, 1));
                select.Parameters.AddWithValue("@Text", "Christ");
                using (var reader = select.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal(1, reader.GetInt32(0));
                    Assert.Equal("Christmas 25/12/2024", reader.GetString(1));
                    Assert.True(reader.GetBoolean(2));
                    Assert.Equal(new DateTime(2024, 12, 26), reader.GetDateTime(3));
                    Assert.False(reader.Read());
                }
            }
        }

        [Fact]
        public void MissingStoredProcedureAndRolledBackWorkReachTheCaller()
        {
            using (var connection = new SqlConnection(connectionString))
            {
                connection.Open();
                var procedure = new SqlCommand("SP_CreateViews", connection) { CommandType = CommandType.StoredProcedure };
                procedure.Parameters.AddWithValue("@DatabaseName", "AccessManager");
                // 2812 is the error number SqlClient reports for a stored procedure that cannot be
                // found.
                var error = Assert.Throws<SqlException>(() => procedure.ExecuteNonQuery());
                Assert.Equal(2812, error.Number);
                Assert.Contains("Could not find stored procedure 'SP_CreateViews'.", error.Message);

                new SqlCommand("CREATE TABLE timeatt_leaveType (Leave_TypeID int IDENTITY(1,1), Leave_Type nvarchar(50))", connection).ExecuteNonQuery();
                var transaction = connection.BeginTransaction();
                var insert = new SqlCommand("Insert into timeatt_leaveType (Leave_Type) Values(@TypeName)", connection, transaction);
                insert.Parameters.AddWithValue("@TypeName", "Annual");
                insert.ExecuteNonQuery();
                // The count below runs on the connection outside the transaction, and the
                // rolled-back insert leaves it at 0.
                transaction.Rollback();
                Assert.Equal(0, (int)new SqlCommand("Select count(*) From timeatt_leaveType", connection).ExecuteScalar());
            }
        }
    }
}
