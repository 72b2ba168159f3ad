/*
 * Prepares the application's working files on page load and then runs a set of upgrades. Each
 * Setup method creates its target folder if it is missing and uses CopyDB to copy a bundled source
 * file into place when the destination file is absent, so files already in place are not
 * overwritten. The upgrade methods then call LicenseClass and DBScriptClass to convert license
 * keys and to bring the configuration database up to a schema version. Every step catches its own
 * exceptions, so one failure does not stop the steps after it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using ObraTra;
using ObraTra.Account;


namespace ObraTra
{
    public partial class _Default : System.Web.UI.Page
    {
        /// <summary>
        /// Runs on every request to the page, postbacks included; the setup steps can repeat
        /// because they skip existing files. Setup comes first so that files the upgrades may use
        /// are already copied.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            SetupAppLogDatabase();
            SetupControlDatabase();
            SetupLicenseDatabase();
            SetupAppSettingsFile();
            SetupInnovatricsLicense();
            SetupActivateKeyDatabase();

            UpgradeToActivationKey();
            UpgradeKeyFormat();
            UpgradeSqlCeDBVersion();
        }

        private void SetupAppLogDatabase()
        {
            // There are three cases: if the folder is missing, it is created and the file copied;
            // if the folder exists but the file is missing, the file is copied; if both exist,
            // nothing happens. The setup methods below repeat this pattern.
            try
            {
                if (Directory.Exists(AppLogClass.commonFolder) == false)
                {
                    Directory.CreateDirectory(AppLogClass.commonFolder);
                    CopyDB(AppLogClass.source_logDatabaseFile, AppLogClass.logDatabaseFile);
                }
                else if (File.Exists(AppLogClass.logDatabaseFile) == false)
                    CopyDB(AppLogClass.source_logDatabaseFile, AppLogClass.logDatabaseFile);
            }
            catch(Exception ex)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "SetupAppLogDatabase exception: " + ex.Message);
            }
        }

        private void SetupControlDatabase()
        {
            try
            {
                if (Directory.Exists(ControlClass.commonFolder) == false)
                {
                    Directory.CreateDirectory(ControlClass.commonFolder);
                    CopyDB(ControlClass.sourceControlDatabaseFile, ControlClass.controlDatabaseFile);
                }
                else if (File.Exists(ControlClass.controlDatabaseFile) == false)
                    CopyDB(ControlClass.sourceControlDatabaseFile, ControlClass.controlDatabaseFile);
            }
            catch (Exception ex)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "SetupControlDatabase exception: " + ex.Message);
            }
        }

        private void SetupLicenseDatabase()
        {
            try
            {
                if (Directory.Exists(LicenseClass.commonFolder) == false)
                {
                    Directory.CreateDirectory(LicenseClass.commonFolder);
                    CopyDB(LicenseClass.sourceLicenseDatabaseFile, LicenseClass.licenseDatabaseFile);
                }
                else if (File.Exists(LicenseClass.licenseDatabaseFile) == false)
                    CopyDB(LicenseClass.sourceLicenseDatabaseFile, LicenseClass.licenseDatabaseFile);
            }
            catch (Exception ex)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "SetupLicenseDatabase exception: " + ex.Message);
            }
        }

        private void SetupAppSettingsFile()
        {
            try
            {
                // Shares its folder with SetupControlDatabase, so after that earlier call the
                // folder normally exists and only the file check decides whether to copy.
                if (Directory.Exists(ControlClass.commonFolder) == false)
                {
                    Directory.CreateDirectory(ControlClass.commonFolder);
                    CopyDB(ControlClass.sourceAppSettingsFile, ControlClass.AppSettingsFile);
                }
                else if (File.Exists(ControlClass.AppSettingsFile) == false)
                    CopyDB(ControlClass.sourceAppSettingsFile, ControlClass.AppSettingsFile);
            }
            catch (Exception ex)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "SetupControlDatabase exception: " + ex.Message);
            }
        }        

        private void SetupInnovatricsLicense()
        {
            try
            {
                // Uses its own license folder, separate from LicenseClass.commonFolder, so this
                // folder is created independently of the license database folder.
                if (Directory.Exists(LicenseClass.InnovatricsFolder) == false)
                {
                    Directory.CreateDirectory(LicenseClass.InnovatricsFolder);                 
                    CopyDB(LicenseClass.InnovatricssourceLicense, LicenseClass.InnovatricsLicense);
                }
                else if (File.Exists(LicenseClass.InnovatricsLicense) == false)
                    CopyDB(LicenseClass.InnovatricssourceLicense, LicenseClass.InnovatricsLicense);
            }
            catch (Exception ex)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "SetupLicenseDatabase exception: " + ex.Message);
            }
        }

        private void SetupActivateKeyDatabase()
        {
            try
            {
                if (Directory.Exists(ControlClass.commonFolder) == false)
                {
                    Directory.CreateDirectory(ControlClass.commonFolder);                    
                    CopyDB(LicenseClass.sourceLicenseKeyDatabaseFile, LicenseClass.desLicenseKeyDatabaseFile);
                }
                else if (File.Exists(LicenseClass.desLicenseKeyDatabaseFile) == false)
                    CopyDB(LicenseClass.sourceLicenseKeyDatabaseFile, LicenseClass.desLicenseKeyDatabaseFile);
            }
            catch (Exception ex)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "SetupActivateKeyDatabase exception: " + ex.Message);
            }
        }

        private void CopyDB(string source, string destination)
        {
            try
            {
                // A missing source is skipped without a log entry, which leaves the destination
                // absent; the copy is tried again on the next load because the callers check the
                // destination each time.
                if (File.Exists(source))
                {
                    // Overwrite is true, but callers only reach here when the destination is
                    // absent, so an existing file is not replaced in normal use.
                    File.Copy(source, destination, true);
                }
            }     
            catch (Exception ex)
            {
                // Because CopyDB catches its own errors, a failed copy is logged here and never
                // reaches the caller's catch block.
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "CopyDB exception: " + ex.Message);
            }
        }

        private void UpgradeToActivationKey()
        {
            try
            {
                // Each call gets a fresh ActivationKeyObj and AccessError, so no data or failure
                // flag from the first call carries into the second.
                ActivationKeyObj obj = new ActivationKeyObj();
                AccessError error = new AccessError();
                LicenseClass.UpgradeToActivationKey(obj, error);

                obj = new ActivationKeyObj();
                error = new AccessError();
                LicenseClass.UpgradeToDemoKey(obj, error);
            }
            catch (Exception ex)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "UpgradeToActivationKey exception: " + ex.Message);
            }
        }

        private void UpgradeKeyFormat()
        {
            try
            {
                // The three key kinds are upgraded one after another, each with its own
                // AccessError so that a failure flag from one does not carry into the next.
                AccessError error = new AccessError();
                LicenseClass.UpgradeKeyFormat(ACCESS_KEY.MAIN, error);

                error = new AccessError();
                LicenseClass.UpgradeKeyFormat(ACCESS_KEY.DEMO, error);

                error = new AccessError();
                LicenseClass.UpgradeKeyFormat(ACCESS_KEY.RFID, error);
            }
            catch (Exception ex)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.EXCEPTION, "UpgradeKeyFormat exception: " + ex.Message);
            }
        }

        private void UpgradeSqlCeDBVersion()
        {
            AccessError error = new AccessError();
            try
            {
                int currentVersion = 0;
                currentVersion = AppLogClass.GetCurrentSqlCeVersion();

                // Any version other than 6 runs the upgrade scripts with the current version as
                // the starting point. For example, a database reporting 4 passes 4 to
                // RunSQLCeUpgradeScripts, and so does one reporting a higher number.
                if (currentVersion != 6)
                {
                    string connectionString =AppLogClass.GetControlConnectionString();
                    DBScriptClass.RunSQLCeUpgradeScripts(connectionString, "AccessManager_Config", currentVersion, error);
                }
            }
            catch (Exception ex)
            {
                // Exceptions here are recorded on the local AccessError rather than written to the
                // application log.
                if(error != null)
                    error.SetErrorMessage(ex.Message);
            }

        }

    }
}
