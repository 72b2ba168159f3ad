using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

namespace Tests
{
    // The RFID pages of 004 through their service proxy, against the RFID web service stand-in served
    // over HTTP from a copy of stubs/RFIDWebService/src on its own SQLite file.
    [Collection("Pages")]
    public class RFIDPagesTests
    {
        static string rfidDatabase;
        readonly PagesFixture app;

        public RFIDPagesTests(PagesFixture app)
        {
            this.app = app;
            if (rfidDatabase != null) return;
            rfidDatabase = Path.Combine(app.Folder, "rfid.sqlite");
            PageHost service = PageHost.Serve(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../stubs/RFIDWebService/src"),
                Path.Combine(app.Folder, "rfid"), "../../../run/rfid.sqlite", rfidDatabase,
                "<appSettings>", "<appSettings><add key=\"AccessManagerDatabase\" value=\"" + app.Database + "\" />");
            app.Host.UseRFIDService(PageHost.Listen(service) + "RFIDService.asmx");
        }

        // Rows of the stand-in's SQLite file.
        DataTable Rfid(string sql, params object[] values)
        {
            using (var connection = new SqliteConnection("Data Source=" + rfidDatabase))
            using (var command = new SqliteCommand(sql, connection))
            {
                connection.Open();
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
                var table = new DataTable();
                using (var reader = command.ExecuteReader()) table.Load(reader);
                return table;
            }
        }

        [Fact]
        public void ZoneIsCreatedAndListed()
        {
            Browser page = app.Browser().Get("/RFID/frmZoneMgmt.aspx")
                .Click("btnAddNewZone", "txtZoneName", "R13 Lab", "txtZoneDesc", "R13 ground floor");
            Assert.Contains("Zone is added successfully.", page.Text);
            Assert.Contains("R13 ground floor", page.Text);
            Assert.Equal("R13 ground floor", Rfid("SELECT Description FROM Zone WHERE Name = @p0", "R13 Lab").Rows[0][0]);
        }
    }
}
