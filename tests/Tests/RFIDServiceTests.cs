using System;
using System.IO;
using RFIDWebService;
using Xunit;

namespace Tests
{
    // Calls the RFID web service stand-in's class directly: the RFID pages of 004 that would call it
    // through the client proxy don't compile yet.
    public class RFIDServiceTests
    {
        [Fact]
        public void AReaderRegisteredToAZoneIsListedWithIt()
        {
            string database = Path.Combine(Path.GetTempPath(), "rfid-test-" + Guid.NewGuid().ToString("N") + ".sqlite");
            try
            {
                RFIDService service = new RFIDService(database);
                Error error = null;
                Assert.True(service.InsertZone(new Zone { Name = "Lab", Description = "Ground floor" }, ref error));
                // A reader that reports in is known, but unregistered.
                Assert.True(service.ProcessPayload("00:11:22:33:44:55", "127.0.0.5", "1001,1", ref error));
                AccessPoint reader = Assert.Single(service.GetAllUnregAccessPoints(ref error));

                reader.Name = "Door reader";
                reader.Zone = service.GetZoneByName("Lab", ref error);
                Assert.True(service.RegisterAccessPoint(reader, ref error));

                AccessPoint listed = Assert.Single(service.GetAllRegAccessPoints(ref error));
                Assert.Equal("Door reader", listed.Name);
                Assert.Equal("Lab", listed.Zone.Name);
                Assert.Empty(service.GetAllUnregAccessPoints(ref error));
                Assert.False(service.InsertZone(new Zone { Name = "Lab" }, ref error));
                Assert.True(error.HasError);
            }
            finally
            {
                File.Delete(database);
            }
        }
    }
}
