using System.Text;
using AccessManagerWebAPI;
using BlowfishNET;
using Xunit;

namespace Tests
{
    // No first-commit code over the SQL Server Compact replacement can be reached from a test yet (004's
    // AppLogClass and ControlClass are still out of the build), so both tests go through BlowfishCFB's
    // first-commit caller, the Web API's Utility.Decrypt.
    public class BlowfishCFBTests
    {
        [Fact]
        public void MessageEncryptedWithThePassphraseDecryptsBackThroughUtility()
        {
            // 22 bytes: two whole Blowfish blocks and a short last one.
            byte[] magic = Encoding.UTF8.GetBytes("tz-magic");
            byte[] message = Encoding.UTF8.GetBytes("door 3 opened, card 77");
            byte[] encrypted = new byte[message.Length];
            new BlowfishCFB(magic, 0, magic.Length).Encrypt(message, 0, encrypted, 0, message.Length);

            Assert.NotEqual(message, encrypted);
            Assert.Equal("door 3 opened, card 77", Utility.Decrypt("tz-magic", encrypted));
        }

        [Fact]
        public void StandardBlowfishOutputDecrypts()
        {
            // Published Blowfish vector: key of eight zero bytes turns eight zero bytes into
            // 4EF997456198DD78; with the zero IV that is also the first CFB block.
            byte[] encrypted = { 0x4E, 0xF9, 0x97, 0x45, 0x61, 0x98, 0xDD, 0x78 };

            Assert.Equal(new string('\0', 8), Utility.Decrypt(new string('\0', 8), encrypted));
        }
    }
}
