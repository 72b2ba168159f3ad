/*
 * Tests the control panel's account and licence calls on private copies of three data files. The
 * constructor copies the files into a fresh temporary folder and points the static paths of
 * ControlClass and LicenseClass at them. Dispose puts the old paths back and removes the folder.
 * Failures come back through an AccessError object rather than as exceptions, so every check reads
 * NoErrorStatus and shows ErrorMessage.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using ObraTra.Account;
using Xunit;

namespace Tests
{
    // The control panel's jobs through the classes its pages call (Login, LicenseKey, ChangePassword, Register,
    // AssignPermission), on copies of the shipped data files. The tries begin behind the licence check: no key
    // is made, and the check itself is shown refusing. The file paths are process-wide, so this runs alone.
    [Collection("SqlClientCode")]
    public class ControlPanelTests : IDisposable
    {
        /// <summary>
        /// A new Guid per test-class instance gives each test its own folder, so changes such as a
        /// new password never carry over.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "controlpanel-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so these hold the paths as they were
        /// before this test changed them.
        /// </summary>
        readonly string previousConfig = ControlClass.controlDatabaseFile, previousLicence = LicenseClass.licenseDatabaseFile,
                        previousKeys = LicenseClass.licenseKeyDatabaseFile;

        public ControlPanelTests()
        {
            Directory.CreateDirectory(folder);
            // The source data is found relative to the test's output folder, three levels up.
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../004_ObraTra/src/data");
            foreach (string name in new[] { "AccessManager_Config", "AccessManager.lc", "AccessManager_ac" })
                File.Copy(Path.Combine(data, name), Path.Combine(folder, name));
            ControlClass.controlDatabaseFile = Path.Combine(folder, "AccessManager_Config");
            LicenseClass.licenseDatabaseFile = Path.Combine(folder, "AccessManager.lc");
            LicenseClass.licenseKeyDatabaseFile = Path.Combine(folder, "AccessManager_ac");
        }

        public void Dispose()
        {
            ControlClass.controlDatabaseFile = previousConfig;
            LicenseClass.licenseDatabaseFile = previousLicence;
            LicenseClass.licenseKeyDatabaseFile = previousKeys;
            // Recursive delete, since the copied files stay inside the folder.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void WithNoKeyTheLicenceCheckRefusesMadeUpAndEmptyKeys()
        {
            var error = new AccessError();
            string expiry = "";
            var status = ACTIVATION_STATUS.NONE;
            Assert.False(LicenseClass.ValidateActivationKey(ref expiry, ref status, error));
            // The product key is expected to be exactly 32 hexadecimal characters.
            Assert.Matches("^[0-9A-Fa-f]{32}$", LicenseClass.GetProductKey(new AccessError()));
            // A key that looks well formed is still refused, as is the empty one below.
            Assert.False(LicenseClass.ValidateAndSaveNewKey("3F9839A7BF69C9102331F0BD901FDF41", new AccessError(), "licensekey.aspx"));
            Assert.False(LicenseClass.ValidateAndSaveNewKey("", new AccessError(), "licensekey.aspx"));
            // After the refused keys the check still fails, so neither attempt saved anything.
            Assert.False(LicenseClass.ValidateActivationKey(ref expiry, ref status, new AccessError()));
        }

        [Fact]
        public void AdministratorLogsInAndChangesThePassword()
        {
            var error = new AccessError();
            // The shipped login admin/admin gives permission rows. An empty table, as checked
            // after the password change, means the login was refused.
            DataTable admin = ControlClass.GetPermissionByUserLogin("admin", "admin", error).Tables[0];
            Assert.True(admin.Rows.Count > 0, error.ErrorMessage);
            Assert.Equal("1", admin.Rows[0]["Activate"].ToString());

            // The call returns nothing, so success is read only from the error object.
            ControlClass.UpdateAccountPasswordByLogin("admin", "n3w-secret", error);
            Assert.True(error.NoErrorStatus, error.ErrorMessage);
            Assert.Empty(ControlClass.GetPermissionByUserLogin("admin", "admin", error).Tables[0].Rows);
            Assert.NotEmpty(ControlClass.GetPermissionByUserLogin("admin", "n3w-secret", error).Tables[0].Rows);
        }

        [Fact]
        public void RegisteredAccountIsGivenAPermission()
        {
            var error = new AccessError();
            ControlClass.AddAccount("Operator One", "op1", "pw1", 0, -1, 1, error);
            Assert.True(error.NoErrorStatus, error.ErrorMessage);
            Assert.True(ControlClass.IsAccountLoginExist("op1", error));

            // The new account's ID is found by its login; Single fails if "op1" is absent or
            // appears twice.
            int accountID = ControlClass.GetAccount(error).Tables[0].Rows.Cast<DataRow>()
                .Where(r => r["AccountLogin"].ToString() == "op1").Select(r => Convert.ToInt32(r["AccountID"])).Single();
            // Uses the first permission listed for the application "Access Manager".
            int permissionID = Convert.ToInt32(ControlClass.GetAllPermissionByApplicationName("Access Manager", error).Tables[0].Rows[0]["PermissionID"]);
            ControlClass.AddPermissionByAccountID(accountID, permissionID, error);

            Assert.True(error.NoErrorStatus, error.ErrorMessage);
            Assert.Contains(ControlClass.GetAllPermissionByAccountID(accountID, error).Tables[0].Rows.Cast<DataRow>(),
                r => Convert.ToInt32(r["PermissionID"]) == permissionID);
            // The permission must also show up through a login with the new account's own
            // password.
            Assert.Contains(ControlClass.GetPermissionByUserLogin("op1", "pw1", error).Tables[0].Rows.Cast<DataRow>(),
                r => r["PermissionID"].ToString() == permissionID.ToString());
        }
    }
}
