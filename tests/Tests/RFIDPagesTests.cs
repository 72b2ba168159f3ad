using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using ObraTra.RFIDService;
using Xunit;

namespace Tests
{
    // The RFID pages of 004 through their service proxy, against the RFID web service stand-in served
    // over HTTP from a copy of stubs/RFIDWebService/src on its own SQLite file.
    [Collection("Pages")]
    public class RFIDPagesTests
    {
        static string rfidDatabase, rfidUrl;
        readonly PagesFixture app;

        public RFIDPagesTests(PagesFixture app)
        {
            this.app = app;
            if (rfidDatabase != null) return;
            rfidDatabase = Path.Combine(app.Folder, "rfid.sqlite");
            // The copy runs on rfidDatabase instead of its relative run/rfid.sqlite, and it gets
            // an AccessManagerDatabase setting naming the pages' file, where the user–asset test
            // adds its users.
            PageHost service = PageHost.Serve(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../stubs/RFIDWebService/src"),
                Path.Combine(app.Folder, "rfid"), "../../../run/rfid.sqlite", rfidDatabase,
                "<appSettings>", "<appSettings><add key=\"AccessManagerDatabase\" value=\"" + app.Database + "\" />");
            rfidUrl = PageHost.Listen(service) + "RFIDService.asmx";
            // From here on the pages' own proxy calls this address, so this needs the URL that
            // Listen returned.
            app.Host.UseRFIDService(rfidUrl);
        }

        // Rows of the stand-in's SQLite file.
        DataTable Rfid(string sql, params object[] values) { return PagesFixture.Sqlite(rfidDatabase, sql, values); }

        // The service as a reader or the test's setup calls it: the pages' own proxy over HTTP.
        static RFIDService Service() { return new RFIDService { Url = rfidUrl }; }

        Browser AddZone(string name)
        {
            return app.Browser().Get("/RFID/frmZoneMgmt.aspx").Click("btnAddNewZone", "txtZoneName", name, "txtZoneDesc", name + " floor");
        }

        Browser AddAsset(string name)
        {
            return app.Browser().Get("/RFID/frmAssetMgmt.aspx").Click("btnAddAsset", "txtNewAssetName", name, "txtNewAssetDesc", name + " desc");
        }

        // A registered tag (no page adds tags or tag types; a reader's tag stays unregistered).
        static Tag AddTag(int number, string name)
        {
            // The service calls take the Error by ref and return a success flag; each insert is
            // asserted true so that a refused one stops the test here.
            Error error = null;
            RFIDService service = Service();
            Assert.True(service.InsertTagType(new TagType { Description = name + " type" }, ref error));
            // The tag type is fetched back by its description, which is unique per tag name here,
            // so the tag refers to the stored type with its ID.
            Assert.True(service.InsertTag(new Tag { TagNumber = number, Name = name, Enabled = true, TagType = service.GetTagTypeByDesc(name + " type", ref error) }, ref error));
            // The tag is read back by number so the caller gets the stored TagID, which the
            // alert-rule tests choose in ddlTagName.
            return service.GetTagByTagNumber(number, ref error);
        }

        [Fact]
        public void ZoneIsCreatedAndListed()
        {
            Browser page = AddZone("R13 Lab");
            Assert.Contains("Zone is added successfully.", page.Text);
            Assert.Contains("R13 Lab floor", page.Text);
            Assert.Equal("R13 Lab floor", Rfid("SELECT Description FROM Zone WHERE Name = @p0", "R13 Lab").Rows[0][0]);
        }

        [Fact]
        public void ReaderReportingInIsRegisteredToAZone()
        {
            AddZone("R13 Hall");
            Error error = null;
            // A reader reports in with a new MAC address and an empty payload; the access-point
            // page then lists that address among the unregistered ones.
            Assert.True(Service().ProcessPayload("13:00:00:00:00:01", "127.0.0.13", "", ref error));
            Browser page = app.Browser().Get("/RFID/frmAccessPointMgmt.aspx");
            Assert.Contains("13:00:00:00:00:01", page.Html);

            // The zone drop-down's values are ZoneIDs, so the ID is read from the file instead of
            // choosing the zone by name.
            string zoneID = Rfid("SELECT ZoneID FROM Zone WHERE Name = @p0", "R13 Hall").Rows[0][0].ToString();
            page.Click("btnRegisterAccessPoint", "ddlUnregMacAddress", "13:00:00:00:00:01", "txtAccessPointName", "R13 Door", "ddlZoneName2", zoneID);
            Assert.Contains("Mac address (\"13:00:00:00:00:01\") is registered successfully.", page.Text);
            Assert.Contains("R13 Door", page.Text);
            DataRow row = Rfid("SELECT Name, Registered, ZoneID FROM AccessPoint WHERE MacAddress = @p0", "13:00:00:00:00:01").Rows[0];
            // SQLite integers come back as Int64, hence 1L for Registered and the parsed ZoneID as
            // a long.
            Assert.Equal(new object[] { "R13 Door", 1L, long.Parse(zoneID) }, row.ItemArray);
        }

        [Fact]
        public void TagIsListedEditedAndDeleted()
        {
            AddTag(13001, "R13 Badge");
            // The name search narrows the grid to this tag, so row index 0 below is this tag's
            // row.
            Browser page = app.Browser().Get("/RFID/frmTagMgmt.aspx").Click("btnFindTagName", "txtFindTagName", "R13 Badge");
            Assert.Contains("13001 R13 Badge", page.Text);
            Assert.Contains("R13 Badge type", page.Text);

            // Browser methods change and return the same object, so page follows every postback.
            // Edit$0 opens the first row for editing. TagGridView$ctl02 is that row after the
            // header; ctl01 in it takes the new description, the null for ctl02 unchecks the
            // Enabled box (read as 0 below), and posting back ctl04 saves the row.
            page.PostBack("TagGridView", "Edit$0").PostBack("TagGridView$ctl02$ctl04", "", "TagGridView$ctl02$ctl01", "Worn at the gate", "TagGridView$ctl02$ctl02", null);
            Assert.Contains("Tag is updated successfully!", page.Text);
            Assert.Contains("Worn at the gate", page.Text);
            Assert.Equal(new object[] { "Worn at the gate", 0L }, Rfid("SELECT Description, Enabled FROM Tag WHERE TagNumber = 13001").Rows[0].ItemArray);

            // The grid is still filtered, so Delete$0 removes the same tag, and its row leaves the
            // file entirely.
            page.PostBack("TagGridView", "Delete$0");
            Assert.Contains("Tag is deleted successfully!", page.Text);
            Assert.Empty(Rfid("SELECT * FROM Tag WHERE TagNumber = 13001").Rows);
        }

        [Fact]
        public void AssetIsAddedAndLinkedToATag()
        {
            AddTag(13002, "R13 Crate tag");
            Browser page = AddAsset("R13 Crate");
            Assert.Contains("Asset is added!", page.Text);
            page.Click("btnAssociateAssetWithTag", "txtSelectedAsset", "R13 Crate", "txtSelectedTag", "R13 Crate tag");
            Assert.Contains("Tag and asset is associated successfully!", page.Text);
            page.Click("btnFindAsset", "txtFindAssetName", "R13 Crate");
            Assert.Contains("R13 Crate desc R13 Crate tag", page.Text);
            Assert.Single(Rfid("SELECT * FROM TagAsset ta JOIN Asset a ON a.AssetID = ta.AssetID JOIN Tag t ON t.TagID = ta.TagID WHERE a.Name = @p0 AND t.TagNumber = 13002", "R13 Crate").Rows);
        }

        [Fact]
        public void UserIsLinkedToAnAssetAndListedWithIt()
        {
            // Users go into the pages' database, not the RFID file. INSERT OR IGNORE skips a row
            // that a constraint of access_user would refuse, instead of failing. The last name
            // repeats the ID, which is why the listing reads "R13001 Rita R13001".
            foreach (string user in new[] { "R13001", "R13002" })
                app.Query("INSERT OR IGNORE INTO access_user (User_ID, User_FirstName, User_LastName, User_active) VALUES (@p0, 'Rita', @p0, 1)", user);
            AddAsset("R13 Laptop");
            Browser page = app.Browser().Get("/RFID/frmUserAssetMgmt.aspx")
                .Click("btnAssociateUserWithAsset", "txtUserID2", "R13001", "txtSelectedAsset2", "R13 Laptop");
            Assert.Contains("User and asset is associated successfully!", page.Text);
            Assert.Equal("R13001", Rfid("SELECT ua.UserID FROM UserAsset ua JOIN Asset a ON a.AssetID = ua.AssetID WHERE a.Name = @p0", "R13 Laptop").Rows[0][0]);

            // Only the asset's users are listed.
            page.Click("btnShowUserForAsset", "txtSelectedAssetInUserView", "R13 Laptop");
            Assert.Contains("User(s) have been successfully retrieved!", page.Text);
            Assert.Contains("R13001 Rita R13001 R13 Laptop", page.Text);
            // R13002 exists with the same first name but was never linked to the laptop.
            Assert.DoesNotContain("R13002", page.Text);
        }

        [Fact]
        public void AlertRuleIsAddedForATag()
        {
            AddZone("R13 Store");
            Tag tag = AddTag(13003, "R13 Box tag");
            // rdoListAlertType posts back on change; choosing OZ sets the form up for that type,
            // whose ddlConstraint offers zones by name.
            Browser page = app.Browser().Get("/RFID/frmAlertRuleMgmt.aspx").PostBack("rdoListAlertType", "", "rdoListAlertType", "OZ");
            page.Click("btnAddAlertRule", "txtAlertRuleName", "R13 Box left", "ddlConstraint", "R13 Store", "ddlTagName", tag.TagID.ToString());
            Assert.Contains("Alert Rule is added successfully!", page.Text);
            // The zone constraint is stored as the zone's name, and TagID comes back from SQLite
            // as an Int64.
            Assert.Equal(new object[] { "OZ", (long)tag.TagID, "R13 Store", 1L },
                Rfid("SELECT AlertTypeID, TagID, ConstraintValue, Enabled FROM AlertRule WHERE Name = @p0", "R13 Box left").Rows[0].ItemArray);
        }

        // A temperature rule's details show its Fahrenheit value, and Update keeps the unit.
        [Fact]
        public void TemperatureRuleIsUpdatedInItsUnit()
        {
            Tag tag = AddTag(13005, "R13 Oven tag");
            // TG is the temperature type in these tests; after this postback the form has
            // txtTemperature and its unit list.
            Browser page = app.Browser().Get("/RFID/frmAlertRuleMgmt.aspx").PostBack("rdoListAlertType", "", "rdoListAlertType", "TG");
            page.Click("btnAddAlertRule", "txtAlertRuleName", "R13 Too hot", "txtTemperature", "50", "rdoListTemperatureUnit", "Fahrenheit", "ddlTagName", tag.TagID.ToString());
            // The rule list is filtered by tag through an auto-postback drop-down, then Select$0
            // opens the first rule's details, where the constraint box shows 50, the value in the
            // unit it was entered in.
            page.PostBack("ddlShowRuleForTag", "", "ddlShowRuleForTag", tag.TagID.ToString()).PostBack("AlertRuleGridView", "Select$0");
            Assert.Matches("value=\"50\"[^>]*txtPopConstraint", page.Html);
            page.Click("btnUpdate", "txtPopConstraint", "59");
            Assert.Contains("R13 Too hot R13 Oven tag Temperature Greater 59°F", page.Text);
            // The rule keeps Fahrenheit as its unit while ConstraintValue holds 15, which is 59°F
            // in Celsius: (59 − 32) × 5 / 9 = 15.
            Assert.Equal(new object[] { "15", "Fahrenheit" }, Rfid("SELECT ConstraintValue, UnitOfMeasure FROM AlertRule WHERE Name = @p0", "R13 Too hot").Rows[0].ItemArray);
        }

        [Fact]
        public void PendingAlertIsClosed()
        {
            Error error = null;
            RFIDService service = Service();
            Assert.True(service.InsertAlertRule(new AlertRule { Name = "R13 Too warm", AlertType = service.GetAlertTypeByID("TG", ref error),
                Tag = AddTag(13004, "R13 Fridge tag"), ConstraintValue = "8", UnitOfMeasure = "Celsius", Enabled = true }, ref error));
            // Raised as the service raises it when a reading passes the rule.
            Assert.True(service.InsertAlert(new Alert { AlertRule = service.GetAlertRuleByName("R13 Too warm", ref error), ConstraintValue = "8",
                ExceededValue = "11", FirstTriggeredTime = DateTime.Now, LastTriggeredTime = DateTime.Now }, ref error));
            // The alert just inserted has the highest AlertID, because the tests of the Pages
            // collection run one at a time.
            long alertID = (long)Rfid("SELECT MAX(AlertID) FROM Alert").Rows[0][0];
            // Its grid row index is the number of older alerts still open; with two, it is
            // Delete$2. This holds while the grid lists only open alerts in ascending AlertID
            // order.
            int row = Rfid("SELECT * FROM Alert WHERE Closed = 0 AND AlertID < @p0", alertID).Rows.Count;

            Browser page = app.Browser().Get("/RFID/frmAlert.aspx");
            Assert.Contains("R13 Too warm Temperature Greater R13 Fridge tag", page.Text);
            Assert.Contains("8°c 11°c", page.Text);
            page.PostBack("AlertGridView", "Delete$" + row);
            Assert.DoesNotContain("R13 Too warm", page.Text);
            // Closing sets Closed to 1 and keeps the row; the listing, which showed the rule
            // before, no longer does.
            Assert.Equal(1L, Rfid("SELECT Closed FROM Alert WHERE AlertID = @p0", alertID).Rows[0][0]);
        }

        [Fact]
        public void EmptyOrTakenNamesAreRefused()
        {
            AddZone("R13 Twice");
            Assert.Contains("Zone with this name (\"R13 Twice\") is already exists.", AddZone("R13 Twice").Text);
            Assert.Single(Rfid("SELECT * FROM Zone WHERE Name = @p0", "R13 Twice").Rows);

            Browser page = app.Browser().Get("/RFID/frmZoneMgmt.aspx").Click("btnAddNewZone", "txtZoneName", "", "txtZoneDesc", "R13 nameless");
            Assert.Contains("No new zone name or description is specified!", page.Text);
            Assert.Empty(Rfid("SELECT * FROM Zone WHERE Description = @p0", "R13 nameless").Rows);

            page = app.Browser().Get("/RFID/frmAssetMgmt.aspx").Click("btnAddAsset", "txtNewAssetName", "", "txtNewAssetDesc", "R13 nameless");
            Assert.Contains("Asset name or description is not specified!", page.Text);
            Assert.Empty(Rfid("SELECT * FROM Asset WHERE Description = @p0", "R13 nameless").Rows);
        }
    }
}
