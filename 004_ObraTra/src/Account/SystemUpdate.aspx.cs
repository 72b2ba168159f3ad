/*
 * Runs a settings page that covers license file uploads, activation keys, the auto-sync flag, the
 * user's language, and the SMS and email notification accounts. Page_Load loads the localized
 * messages and the product key on every request, and on the first request it fills the lists and
 * reads the stored settings. A license upload goes from btnUpload_Click to one of two modal popups
 * and then to btnOKPassword_Click. Between those requests the uploaded file's path is kept in
 * LicenseClass.UploadedLicenseFileName. The SMS and email paths each look up the database
 * connection, then read or upsert one access_config row (id 3 or id 4) holding
 * "server,user,password" plus an enable flag, and mirror that flag into a shared comma-separated
 * text file.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using AjaxControlToolkit;
using System.Data.SqlClient;
using System.IO;
using AccessManagerCore;
using System.Net;

namespace ObraTra.Account
{
    /// <summary>
    /// Code-behind for the page. Every handler relies on Page_Load having already run
    /// LoadLangStrings in the same request, because the msg fields start out unset on each new page
    /// instance.
    /// </summary>
    public class SystemUpdate : System.Web.UI.Page
    {
        /// <summary>
        /// Localized message texts. LoadLangStrings sets them from the page's local resources on
        /// every request, so they are always in the culture that was active when the request began.
        /// </summary>
        private string msgFileNotSpecified;
        private string msgFileExtension;
        private string msgExistingFileError;
        private string msgExistingUpdateInfo;
        private string msgUploadedFileError;
        private string msgUploadedUpdateInfo;
        private string msgUpdateSuccess;
        private string msgAbortUpload;
        private string msgUpdateServer;
        private string msgEnabledAutoSync;
        private string msgDisabledAutoSync;
        private string msgIncorrectPassword;
        /// <summary>
        /// This initializer and the one on msgKeySuccess are replaced by LoadLangStrings on every
        /// request, so these literals are only seen before Page_Load runs.
        /// </summary>
        private string msgInvalidKey = "Invalid activation key.";
        private string msgSuccess;
        private string msgNoAMDB;
        private string msgDBNotExist;
        private string msgKeySuccess = "Activation key is submitted successfully.";

        /// <summary>
        /// Path of the shared four-field flag file that SaveGlobalsetting rewrites and readfile
        /// reads. It sits in the SMStexts folder that CheckSMSEmailFolder creates, under the same
        /// root that Data_App_path returns. Being static, it is computed once per application
        /// domain.
        /// </summary>
        private static string location = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\BelsaNix\AccessManager\SMStexts\interval.txt";

        /// <summary>
        /// Control fields that ASP.NET binds by ID to the controls declared in the page markup.
        /// Renaming one here requires the same change to the markup ID.
        /// </summary>
        protected Localize Localize1;
        protected MessageController ucMessageBox;
        protected Localize Localize2;
        protected Localize Localize3;
        protected FileUpload FileUploadControl;
        protected Button btnUpload;
        protected Button btnShowPopup;
        protected ModalPopupExtender mdlPopup;
        protected Panel pnlPopup;
        protected Label Label1;
        protected Label Label2;
        protected Button btnConfirm;
        protected Button btnCancel;
        protected Button btnShowPassword;
        protected ModalPopupExtender mdlPasswordPopup;
        protected Panel pnlPasswordPopup;
        protected Label Label3;
        protected Label lblInfo;
        protected Label Label4;
        protected TextBox txtPassword;
        protected Button btnOKPassword;
        protected Button btnCancelPassword;
        protected Label lblProduct;
        protected Label lblProductKey;
        protected Label lblKey;
        protected TextBox txtKey;
        protected Button btnSubmit;
        protected Localize Localize4;
        protected Label lblSelectAutoSync;
        protected DropDownList ddlSelectAutoSync;
        protected RequiredFieldValidator SelectMethodRequired;
        protected Button btnUpdateConfig;
        protected Localize Localize5;
        protected Label lblLanguage;
        protected DropDownList ddlLanguages;
        protected Button btnSetLanguage;
        protected Localize Localize6;
        protected CheckBox cbSMS;
        protected Label lblSMSAccount;
        protected Label lblSMS;
        protected DropDownList ddlSMS;
        protected Label lblSMSuser;
        protected TextBox txtSMSuser;
        protected Label lblSMSpw;
        protected TextBox txtSMSpw;
        protected Button btnSMSconnection;
        protected Localize Localize7;
        protected CheckBox cbEmail;
        protected Label lblEmailAccount;
        protected Label lblEmail;
        protected TextBox txtEmailServer;
        protected Label lblEmailuser;
        protected TextBox txtEmailuser;
        protected Label lblEmailpw;
        protected TextBox txtEmailpw;
        protected Button btnEmailconnection;

        /// <summary>
        /// Runs on every request before the click and change handlers, so the work here is shared
        /// by every button on the page.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Hides the message box and clears the popup info label, so text from an earlier
            // postback does not carry over unless a handler shows it again.
            ucMessageBox.Visible = false;
            lblInfo.Text = "";
            // Must run before any handler, because every handler builds its messages from the msg
            // fields this call fills.
            LoadLangStrings();
            // Both checkboxes are turned off on every request, including after LoadSMSsetting and
            // LoadEmailsetting have set their checked state.
            cbSMS.Enabled = false;
            cbEmail.Enabled = false;

            //Obtain Product Key
            AccessError accessErr = new AccessError();
            // If the product key can't be read, Page_Load returns before the first-load setup.
            // Returning only ends Page_Load, so a postback's event handler still runs afterward.
            string productKey = LicenseClass.GetProductKey(accessErr);

            if (!accessErr.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, accessErr.ErrorMessage);
                return;
            }
            else
                lblProductKey.Text = productKey;

            // Only on the first request. On postbacks, view state restores the list items, and
            // running LoadLanguages or LoadSMSServer again would add duplicate items.
            if (!IsPostBack)
            {
                // Creates the data folders first so that the SMStexts folder exists before
                // SaveGlobalsetting writes the flag file there.
                CheckSMSEmailFolder();
                LoadLanguages();
                LoadSMSServer();
                LoadAccessManagerConfig();
                LoadSMSsetting();
                LoadEmailsetting();
            }
        }

        //Load Access Management Configuration
        private void LoadAccessManagerConfig()
        {
            // Uses the shared nHibernateSession instance. The AppSettings wrapper is disposed in
            // the finally block, so it is released even when reading IsAutoSync throws.
            nHibernateSession nHS = nHibernateSession.Instance;
            AppSettings appSettings = new AppSettings(nHS);

            try
            {
                //Access Management - Auto Sync
                if (appSettings.IsAutoSync)
                    ddlSelectAutoSync.SelectedValue = "1";
                else
                    ddlSelectAutoSync.SelectedValue = "0";
            }
            catch (Exception ex)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadAccessManagerConfig exception: " + ex.Message);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "LoadAccessManagerConfig exception: " + ex.Message);
            }
            finally
            {
                appSettings.Dispose();
            }
        }

        /// <summary>
        /// First step of a license update. It validates and saves the upload, compares the
        /// update-log timestamps, and ends by showing one of two popups. The actual replacement or
        /// patch happens later, in btnOKPassword_Click.
        /// </summary>
        protected void btnUpload_Click(object sender, EventArgs e)
        {
            //Check if a file is selected for upload
            if (FileUploadControl.HasFile == false)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgFileNotSpecified);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgFileNotSpecified);
                return;
            }

            //Check if the selected file is a license file
            string filenameExtension = Path.GetExtension(FileUploadControl.FileName);

            if (filenameExtension != ".lc")
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgFileExtension);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgFileExtension);
                return;
            }

            //Check if incremental update is correct
            try
            {
                //Save uploaded file in temporary license folder
                String filename = Path.GetFileName(FileUploadControl.FileName);
                String uploadedLicenseFilename = LicenseClass.tempLicenseFolder + "\\" + filename;
                LicenseClass.UploadedLicenseFileName = uploadedLicenseFilename;

                // SaveAs needs the target folder to exist, so the folder is created first.
                if (!Directory.Exists(LicenseClass.tempLicenseFolder))
                    Directory.CreateDirectory(LicenseClass.tempLicenseFolder);

                FileUploadControl.SaveAs(uploadedLicenseFilename);

                AccessError accessError = new AccessError();
                // Reads the update log of the installed license. An error or an empty log stops
                // the upload with a message, and no popup is shown.
                DataSet ds = LicenseClass.GetLicenseUpdateLog(LicenseClass.licenseDatabaseFile, accessError);

                if (!accessError.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgExistingFileError + accessError.ErrorMessage);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgExistingFileError + accessError.ErrorMessage);
                    return;
                }

                if (ds.Tables[0].Rows.Count == 0)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgExistingUpdateInfo);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgExistingUpdateInfo);
                    return;
                }

                accessError = new AccessError();
                // Reads the update log from the just-saved uploaded file in the same way. It must
                // have at least one row for the timestamps to be compared.
                DataSet ds2 = LicenseClass.GetLicenseUpdateLog(uploadedLicenseFilename, accessError);

                if (!accessError.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgUploadedFileError + accessError.ErrorMessage);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgUploadedFileError + accessError.ErrorMessage);
                    return;
                }

                if (ds2.Tables[0].Rows.Count == 0)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgUploadedUpdateInfo);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgUploadedUpdateInfo);
                    return;
                }

                // Only the first row of each log is compared. DateTime.Parse uses the current
                // culture, and a value that won't parse throws into the catch below.
                DateTime existingTimestamp = DateTime.Parse(ds.Tables[0].Rows[0]["Timestamp"].ToString());
                DateTime uploadedTimestamp = DateTime.Parse(ds2.Tables[0].Rows[0]["Timestamp"].ToString());

                //Incremental update is incorrect
                if (existingTimestamp > uploadedTimestamp)
                {
                    mdlPopup.Show();
                    return;
                }
                else
                {
                    mdlPasswordPopup.Show();
                    return;
                }
            }
            catch (Exception ex)
            {
                // Catches file save, log read and timestamp parse failures, including a missing
                // Timestamp column.
                ucMessageBox.Show(MessageController.MessageType.Error, "Upload exception: " + ex.Message);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "Upload exception: " + ex.Message);
                return;
            }
        }

        /// <summary>
        /// Overwrites the installed license with the uploaded copy, then deletes the temporary
        /// file. If the copy throws, the delete is skipped and the temporary file stays in place.
        /// </summary>
        private void ReplaceLicenseFile()
        {
            try
            {
                String sourceFile = LicenseClass.UploadedLicenseFileName;
                String destFile = LicenseClass.licenseDatabaseFile;
                System.IO.File.Copy(sourceFile, destFile, true);
                System.IO.File.Delete(sourceFile);

                //To re-read license file
                Session["ApplicationPermission"] = null;

                ucMessageBox.Show(MessageController.MessageType.Success, msgUpdateSuccess);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgUpdateSuccess);
            }
            catch (Exception ex)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "ReplaceLicenseFile exception: " + ex.Message);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "ReplaceLicenseFile exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Final step of the upload. It runs after the password popup and uses the path that
        /// btnUpload_Click stored in LicenseClass.UploadedLicenseFileName.
        /// </summary>
        protected void btnOKPassword_Click(object sender, EventArgs e)
        {
            string password = txtPassword.Text;
            AccessError accessError = new AccessError();
            // Takes the part after the last backslash. For "C:\tmp\x.lc", pos is 6 and the result
            // is "x.lc". With no backslash, pos is -1 and Substring(0) returns the whole string.
            int pos = LicenseClass.UploadedLicenseFileName.LastIndexOf("\\");
            string uploadedFileName = LicenseClass.UploadedLicenseFileName.Substring(pos + 1);

            // The typed text must exactly match the logged-in password held in ControlClass. On a
            // mismatch the postback has closed the popup, so it is shown again with the error in
            // lblInfo.
            if (password != ControlClass.currentLoginPassword)
            {
                lblInfo.Text = msgIncorrectPassword;
                mdlPasswordPopup.Show();
                return;
            }

            // ToUpper makes the name check case-insensitive. Only a file with this exact name
            // replaces the installed license outright, and any other name goes on to the
            // incremental patch below.
            if (uploadedFileName.ToUpper() == "ACCESSMANAGER.LC")
            {
                ReplaceLicenseFile();
                return;
            }

            //Perform incremental update as the timestamp shows the correct order

            LicenseClass.PatchLicenseFile(accessError);

            ucMessageBox.Show(MessageController.MessageType.Success, msgUpdateSuccess);
            AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgUpdateSuccess);
            return;
        }

        /// <summary>
        /// Cancels from the password popup. It only reports the abort, and the temporary upload
        /// stays where btnUpload_Click saved it.
        /// </summary>
        protected void btnCancelPassword_Click(object sender, EventArgs e)
        {
            ucMessageBox.Show(MessageController.MessageType.Info, msgAbortUpload);
            AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgAbortUpload);
        }

        /// <summary>
        /// Confirming the older-timestamp warning moves the flow on to the password popup, the same
        /// step a correctly ordered upload reaches directly.
        /// </summary>
        protected void btnConfirm_Click(object sender, EventArgs e)
        {
            mdlPasswordPopup.Show();
        }

        /// <summary>
        /// Cancels from the older-timestamp warning. Like btnCancelPassword_Click, it only reports
        /// the abort.
        /// </summary>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            ucMessageBox.Show(MessageController.MessageType.Info, msgAbortUpload);
            AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgAbortUpload);
        }

        /// <summary>
        /// Writes the auto-sync choice back through AppSettings, using the same "1"/"0" mapping
        /// that LoadAccessManagerConfig reads. The wrapper is disposed in the finally block even on
        /// failure.
        /// </summary>
        protected void btnUpdateConfig_Click(object sender, EventArgs e)
        {
            nHibernateSession nHS = nHibernateSession.Instance;
            AppSettings appSettings = new AppSettings(nHS);

            try
            {
                string opt;

                //Access Management - Auto Sync
                if (ddlSelectAutoSync.SelectedValue == "1")
                {
                    appSettings.SetAutoSync(true, "AutoSync");
                    opt = msgEnabledAutoSync;
                }
                else
                {
                    appSettings.SetAutoSync(false, "AutoSync");
                    opt = msgDisabledAutoSync;
                }

                // The user sees the prefix followed by the enabled or disabled text, while the log
                // records only the prefix.
                ucMessageBox.Show(MessageController.MessageType.Success, msgUpdateServer + opt);
                AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, msgUpdateServer);
            }
            catch (Exception ex)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "btnUpdateConfig_Click exception: " + ex.Message);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "btnUpdateConfig_Click exception: " + ex.Message);
            }
            finally
            {
                appSettings.Dispose();
            }
        }

        /// <summary>
        /// Stores the chosen culture per user, updating the record if GetLocaleSetting finds one
        /// and saving a new one otherwise. It also sets the "Language" response cookie.
        /// </summary>
        protected void btnSetLanguage_Click(object sender, EventArgs e)
        {
            AccessError accErr = new AccessError();
            bool exists = false;

            //Check if the user has chosen a language before
            LocaleMap loc = LocaleClass.GetLocaleSetting(ControlClass.currentLoginName, ControlClass.currentLoginPassword, accErr);
            if (loc != null)
                exists = true;

            if (exists)
                LocaleClass.Update(ControlClass.currentLoginName, ControlClass.currentLoginPassword, ddlLanguages.SelectedValue.ToString(), accErr);
            else
                LocaleClass.Save(ControlClass.currentLoginName, ControlClass.currentLoginPassword, ddlLanguages.SelectedValue.ToString(), accErr);

            // The cookie reaches the browser with this response. The success text below was loaded
            // in Page_Load, so it is still in the previous language.
            Response.Cookies["Language"].Value = ddlLanguages.SelectedValue.ToString();

            ucMessageBox.Show(MessageController.MessageType.Success, msgSuccess);
        }

        /// <summary>
        /// Fills the three supported cultures and selects the user's stored one. This runs only on
        /// the first request, because added items persist in view state.
        /// </summary>
        private void LoadLanguages()
        {
            ddlLanguages.Items.Add(new ListItem("English (United States)", "en-US"));
            ddlLanguages.Items.Add(new ListItem("Chinese (Taiwan)", "zh-TW"));
            ddlLanguages.Items.Add(new ListItem("Croatian", "hr-HR"));

            AccessError accErr = new AccessError();
            // GetLocale's result must be one of the culture codes added above, since it selects
            // the list item by value.
            ddlLanguages.SelectedValue = LocaleClass.GetLocale(ControlClass.currentLoginName, ControlClass.currentLoginPassword, accErr);
            if (!accErr.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "LoadLanguages exception: " + accErr.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "LoadLanguages exception: " + accErr.ErrorMessage);
            }
        }

        /// <summary>
        /// Adds the available SMS servers into the object list
        /// </summary>
        private void LoadSMSServer()
        {
            ddlSMS.Items.Add(new ListItem("SMS.sg", "http://www.sms.sg/"));
        }

        /// <summary>
        /// GetLocalResourceObject reads the page's local resource file for the current UI culture.
        /// If a key is missing it returns null and ToString throws, which stops Page_Load.
        /// </summary>
        private void LoadLangStrings()
        {
            msgFileNotSpecified = GetLocalResourceObject("msgFileNotSpecified").ToString();
            msgFileExtension = GetLocalResourceObject("msgFileExtension").ToString();
            msgExistingFileError = GetLocalResourceObject("msgExistingFileError").ToString();
            msgExistingUpdateInfo = GetLocalResourceObject("msgExistingUpdateInfo").ToString();
            msgUploadedFileError = GetLocalResourceObject("msgUploadedFileError").ToString();
            msgUploadedUpdateInfo = GetLocalResourceObject("msgUploadedUpdateInfo").ToString();
            msgUpdateSuccess = GetLocalResourceObject("msgUpdateSuccess").ToString();
            msgAbortUpload = GetLocalResourceObject("msgAbortUpload").ToString();
            msgUpdateServer = GetLocalResourceObject("msgUpdateServer").ToString();
            msgEnabledAutoSync = GetLocalResourceObject("msgEnabledAutoSync").ToString();
            msgDisabledAutoSync = GetLocalResourceObject("msgDisabledAutoSync").ToString();
            msgIncorrectPassword = GetLocalResourceObject("msgIncorrectPassword").ToString();
            msgSuccess = GetLocalResourceObject("msgSuccess").ToString();
            msgNoAMDB = GetLocalResourceObject("msgNoAMDB").ToString();
            msgDBNotExist = GetLocalResourceObject("msgDBNotExist").ToString();
            msgKeySuccess = GetLocalResourceObject("msgKeySuccess").ToString();
            msgInvalidKey = GetLocalResourceObject("msgInvalidKey").ToString();
        }

        /// <summary>
        /// Displays the SMS settings
        /// </summary>
        private void LoadSMSsetting()
        {
            try
            {
                string dbType = "0";
                string DBServer = "";
                string DBDatabase = "";
                string DBUserName = "";
                string DBPassword = "";
                string dbServer;
                AccessError accessError = new AccessError();

                DataSet dbAccessManager = ControlClass.GetDatabaseSetupByApplicationID(APPLICATON_DATABASE.ACCESSMANAGER, accessError);
                if (!accessError.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "GetDatabaseSetupByApplicationID error: " + accessError.ErrorMessage);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "GetDatabaseSetupByApplicationID error: " + accessError.ErrorMessage);
                    return;
                }
                if (dbAccessManager.Tables[0].Rows.Count <= 0)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgNoAMDB);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgNoAMDB);
                    return;
                }

                // These fields come from the first row of the database setup. The numeric
                // DatabaseType is cast to DATABASE_TYPE, and Convert.ToInt32 throws if the value
                // isn't numeric.
                dbType = dbAccessManager.Tables[0].Rows[0]["DatabaseType"].ToString();
                DBServer = dbAccessManager.Tables[0].Rows[0]["DatabaseServer"].ToString();
                DBDatabase = dbAccessManager.Tables[0].Rows[0]["DatabaseName"].ToString();
                DBUserName = dbAccessManager.Tables[0].Rows[0]["DatabaseUser"].ToString();
                DBPassword = dbAccessManager.Tables[0].Rows[0]["DatabasePassword"].ToString();

                DATABASE_TYPE dType = (DATABASE_TYPE)Convert.ToInt32(dbType);
                switch (dType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        dbServer = getSMSsetting(DBServer, DBDatabase, DBUserName, DBPassword);
                        // getSMSsetting returns "error" when the database check fails, null when
                        // there is no id 3 row, and otherwise "descriptions,value".
                        if (dbServer != "error" && dbServer != null)
                        {
                            int sep = dbServer.LastIndexOf(',');
                            String[] Sms = dbServer.Substring(0, sep).Split(new char[] { ',' }, 3);
                            // A row inserted by SaveUpdateSQLenableSMSsetting has empty
                            // descriptions, so dbServer is ",0". Then sep is 0 and the prefix is
                            // "", which splits into one part, so the fields stay unfilled and only
                            // the flag is applied.
                            if (Sms.Length == 3)
                            {
                                ddlSMS.SelectedValue = Sms[0].ToString();
                                txtSMSuser.Text = Sms[1].ToString();
                                // The password goes in as a rendered value attribute rather than
                                // through Text, because a password-mode TextBox does not render
                                // its Text.
                                txtSMSpw.Attributes.Add("value", Sms[2].ToString());
                            }

                            if (dbServer.Substring(sep + 1) == "1") { cbSMS.Checked = true; ddlSMS.Enabled = true; txtSMSuser.Enabled = true; txtSMSpw.Enabled = true; }
                            else { cbSMS.Checked = false; ddlSMS.Enabled = false; txtSMSuser.Enabled = false; txtSMSpw.Enabled = false; }
                        }
                        else
                        {
                            txtSMSuser.Text = null;
                            txtSMSpw.Text = null;
                            // With no stored row, the inputs are cleared and the first, and only,
                            // gateway is selected.
                            ddlSMS.SelectedIndex = 0;
                            cbSMS.Checked = false;
                        }
                        break;
                    case DATABASE_TYPE.MYSQL:
                        break;
                    case DATABASE_TYPE.ORACLE:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Logs the failure and rethrows without using the message box, so the error
                // reaches the page's normal error handling.
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "LoadSMSsetting exception: " + ex.Message);
                throw ex;
            }
        }
        /// <summary>
        /// Makes sure the data root, its application sub-folder and that folder's SMStexts and
        /// Emailtexts children exist. The flag file at location lives in SMStexts.
        /// </summary>
        private void CheckSMSEmailFolder()
        {
            string folderPath = Data_App_path();
            if (!Directory.Exists(folderPath))
                Directory.CreateDirectory(folderPath);

            // Data_App_path ends with a backslash, so names can be appended directly. The branch
            // below creates both children at once when the application folder is new, and
            // otherwise creates each child only if it is missing.
            folderPath = folderPath + @"AccessManager\";
            string emailfolderpath = folderPath;
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
                folderPath = folderPath + @"SMStexts\";
                Directory.CreateDirectory(folderPath);
                emailfolderpath = emailfolderpath + @"Emailtexts\";
                Directory.CreateDirectory(emailfolderpath);
            }
            else
            {
                folderPath = folderPath + @"SMStexts\";
                if (!Directory.Exists(folderPath))
                    Directory.CreateDirectory(folderPath);

                emailfolderpath = emailfolderpath + @"Emailtexts\";
                if (!Directory.Exists(emailfolderpath))
                    Directory.CreateDirectory(emailfolderpath);
            }
        }
        /// <summary>
        /// Common application data folder plus a vendor folder with a trailing backslash. It must
        /// stay consistent with the prefix of location, which is built the same way.
        /// </summary>
        private static string Data_App_path()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\BelsaNix\";
        }
        /// <summary>
        /// Displays the email settings
        /// </summary>
        private void LoadEmailsetting()
        {
            try
            {
                string dbType = "0";
                string DBServer = "";
                string DBDatabase = "";
                string DBUserName = "";
                string DBPassword = "";
                string dbServer;
                AccessError accessError = new AccessError();

                DataSet dbAccessManager = ControlClass.GetDatabaseSetupByApplicationID(APPLICATON_DATABASE.ACCESSMANAGER, accessError);
                if (!accessError.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "GetDatabaseSetupByApplicationID error: " + accessError.ErrorMessage);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "GetDatabaseSetupByApplicationID error: " + accessError.ErrorMessage);
                    return;
                }
                if (dbAccessManager.Tables[0].Rows.Count <= 0)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgNoAMDB);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgNoAMDB);
                    return;
                }

                dbType = dbAccessManager.Tables[0].Rows[0]["DatabaseType"].ToString();
                DBServer = dbAccessManager.Tables[0].Rows[0]["DatabaseServer"].ToString();
                DBDatabase = dbAccessManager.Tables[0].Rows[0]["DatabaseName"].ToString();
                DBUserName = dbAccessManager.Tables[0].Rows[0]["DatabaseUser"].ToString();
                DBPassword = dbAccessManager.Tables[0].Rows[0]["DatabasePassword"].ToString();

                DATABASE_TYPE dType = (DATABASE_TYPE)Convert.ToInt32(dbType);
                switch (dType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        dbServer = getEmailsetting(DBServer, DBDatabase, DBUserName, DBPassword);
                        if (dbServer != "error" && dbServer != null)
                        {
                            // Same split as for SMS. For "smtp.host,ann,pw,0" the result is server
                            // "smtp.host", user "ann", password "pw" and flag "0", so the checkbox
                            // is cleared and the inputs are disabled.
                            int sep = dbServer.LastIndexOf(',');
                            String[] Email = dbServer.Substring(0, sep).Split(new char[] { ',' }, 3);
                            if (Email.Length == 3)
                            {
                                txtEmailServer.Text = Email[0].ToString();
                                txtEmailuser.Text = Email[1].ToString();
                                txtEmailpw.Attributes.Add("value", Email[2].ToString());
                            }

                            if (dbServer.Substring(sep + 1) == "1") { cbEmail.Checked = true; txtEmailServer.Enabled = true; txtEmailuser.Enabled = true; txtEmailpw.Enabled = true; }
                            else { cbEmail.Checked = false; txtEmailServer.Enabled = false; txtEmailuser.Enabled = false; txtEmailpw.Enabled = false; }
                        }
                        else
                        {
                            // With no stored row, or when the database check fails, the inputs and
                            // checkbox are reset to empty and off.
                            txtEmailuser.Text = null;
                            txtEmailpw.Text = null;
                            txtEmailServer.Text = null;
                            cbEmail.Checked = false;
                        }
                        break;
                    case DATABASE_TYPE.MYSQL:
                        break;
                    case DATABASE_TYPE.ORACLE:
                        break;
                }
            }
            catch (Exception ex)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "LoadEmailsetting exception: " + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Only toggles which SMS inputs can be edited, and clears the status label when the
        /// feature is turned off. Nothing is saved until btnSMSconnection_Click runs.
        /// </summary>
        protected void cbSMS_CheckedChanged(object sender, EventArgs e)
        {
            if (cbSMS.Checked) //enable this feature
            {
                ddlSMS.Enabled = true;
                txtSMSuser.Enabled = true;
                txtSMSpw.Enabled = true;
            }
            else //Disable this feature
            {
                ddlSMS.Enabled = false;
                txtSMSuser.Enabled = false;
                txtSMSpw.Enabled = false;
                lblSMSAccount.Text = null;
            }
        }

        /// <summary>
        /// When the feature is enabled, the credentials are checked against the gateway and saved
        /// only if the response body contains "OK". When it is disabled, only the off flag is
        /// stored. ControlClass.enableSMSsetting is updated to match the outcome.
        /// </summary>
        protected void btnSMSconnection_Click(object sender, EventArgs e)
        {
            string SMSserver = ddlSMS.SelectedValue;
            string SMSuser = txtSMSuser.Text;
            string SMSpw = txtSMSpw.Text;
            bool enablesms = cbSMS.Checked;
            int intenablesms;

            if (enablesms)
            {
                intenablesms = 1;
                if (SMSuser != "" && SMSpw != "")
                {
                    // Only the one listed gateway URL is handled. Any other selected value falls
                    // through with no save and no status text.
                    switch (SMSserver)
                    {
                        case "http://www.sms.sg/": // sms.sg server
                            {
                                string result = string.Format("{0}http/sendquery?user={1}&pwd={2}&option=sessid", SMSserver, SMSuser, SMSpw);
                                try
                                {
                                    HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(result);
                                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                                    StreamReader read = new StreamReader(response.GetResponseStream());
                                    var read1 = read.ReadToEnd();
                                    read.Close();
                                    response.Close();

                                    // Contains is a substring test, so any response body with "OK"
                                    // anywhere in it counts as success.
                                    if (read1.Contains("OK"))
                                    {
                                        SaveSMSsetting(SMSserver, SMSuser, SMSpw, intenablesms);
                                        lblSMSAccount.Text = "SMS setting saved";
                                        ControlClass.enableSMSsetting = true;
                                        return;
                                    }
                                    else
                                    {
                                        lblSMSAccount.Text = "User or Password failed";
                                        ControlClass.enableSMSsetting = false;
                                        return;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "btnSMSconnection_Click exception: " + ex.Message);
                                    // Network failures are logged and rethrown. GetResponse also
                                    // throws a WebException for HTTP error status codes.
                                    throw ex;
                                }
                            }
                    }
                }
                else
                    lblSMSAccount.Text = "User and password cannot be empty";
            }
            else  //disabled SMS feature
            {
                // Disabling saves without a credential check. SaveSMSsetting then updates only the
                // flag, so the stored server, user and password stay in the row.
                intenablesms = 0;
                SaveSMSsetting(SMSserver, SMSuser, SMSpw, intenablesms);
                lblSMSAccount.Text = "SMS setting saved";
                ControlClass.enableSMSsetting = false;
            }
        }

        /// <summary>
        /// Reads the id 3 row inside a transaction and returns "descriptions,value". It returns
        /// "error" if the database check fails or the database is missing, and null if there is no
        /// row.
        /// </summary>
        private string getSMSsetting(string DBServer, string DBDatabase, string DBUserName, string DBPassword)
        {
            AccessError accessError = new AccessError();

            string SMSConfig = null;
            // CheckSQLDatabaseExistence returns false both on error and when the database does not
            // exist. The error case sets "Abort" on the local error object, and the missing case
            // is logged at INFO. Either way the caller gets "error".
            bool flag = ControlClass.CheckSQLDatabaseExistence(DBServer, DBDatabase, DBUserName, DBPassword, accessError);
            if (!flag)
            {
                if (!accessError.NoErrorStatus)
                {
                    accessError.SetErrorMessage("Abort");
                    return "error";
                }
                AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, msgDBNotExist + ":[" + DBDatabase + "]");
                return "error";
            }

            string ConnectionString = "server=" + DBServer + ";database=" + DBDatabase + ";uid=" + DBUserName + ";pwd=" + DBPassword + ";";
            SqlConnection dbcon = new SqlConnection(ConnectionString);
            SqlTransaction t = null;
            try
            {
                dbcon.Open();
                t = dbcon.BeginTransaction();

                SqlDataReader reader = null;
                string sql = "Select * from " + DBDatabase + ".[dbo].[access_config] where id = 3";
                SqlCommand sqlcd = new SqlCommand(sql, dbcon);
                sqlcd.Transaction = t;

                reader = sqlcd.ExecuteReader();
                // If several rows had id 3, the loop would keep only the last one.
                while (reader.Read())
                {
                    SMSConfig = reader["descriptions"].ToString();
                    SMSConfig = SMSConfig + "," + reader["value"].ToString();
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "SaveUpdateSQLSMSsetting exception: " + ex.Message);
                throw ex;
            }
            finally
            {
                // The transaction only wraps a read, so committing in finally changes no data. It
                // ends the transaction before the connection closes.
                t.Commit();
                dbcon.Close();
            }
            return SMSConfig;
        }
        /// <summary>
        /// Routes an SMS save by database type and flag. A flag of 1 writes the full row and sets
        /// the file flag to "1", a flag of 0 writes only the value column and sets "0", and any
        /// other value writes nothing.
        /// </summary>
        private void SaveSMSsetting(string SMSserver, string SMSuser, string SMSpw, int enablesms)
        {
            try
            {
                string dbType = "0";
                string DBServer = "";
                string DBDatabase = "";
                string DBUserName = "";
                string DBPassword = "";
                AccessError accessError = new AccessError();

                DataSet dbAccessManager = ControlClass.GetDatabaseSetupByApplicationID(APPLICATON_DATABASE.ACCESSMANAGER, accessError);
                if (!accessError.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "GetDatabaseSetupByApplicationID error: " + accessError.ErrorMessage);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "GetDatabaseSetupByApplicationID error: " + accessError.ErrorMessage);
                    return;
                }
                if (dbAccessManager.Tables[0].Rows.Count <= 0)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgNoAMDB);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgNoAMDB);
                    return;
                }

                dbType = dbAccessManager.Tables[0].Rows[0]["DatabaseType"].ToString();
                DBServer = dbAccessManager.Tables[0].Rows[0]["DatabaseServer"].ToString();
                DBDatabase = dbAccessManager.Tables[0].Rows[0]["DatabaseName"].ToString();
                DBUserName = dbAccessManager.Tables[0].Rows[0]["DatabaseUser"].ToString();
                DBPassword = dbAccessManager.Tables[0].Rows[0]["DatabasePassword"].ToString();

                DATABASE_TYPE dType = (DATABASE_TYPE)Convert.ToInt32(dbType);
                switch (dType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        if (enablesms == 1)
                        {
                            SaveUpdateSQLSMSsetting(DBServer, DBDatabase, DBUserName, DBPassword, SMSserver, SMSuser, SMSpw, enablesms);
                            SaveGlobalsetting(true, configtype.sms);
                        }
                        else if (enablesms == 0)
                        {
                            SaveUpdateSQLenableSMSsetting(DBServer, DBDatabase, DBUserName, DBPassword, enablesms);
                            SaveGlobalsetting(false, configtype.sms);
                        }
                        break;
                    case DATABASE_TYPE.MYSQL:
                        break;
                    case DATABASE_TYPE.ORACLE:
                        break;
                }
            }
            catch (Exception ex)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "SaveSMSsetting exception: " + ex.Message);
                throw ex;
            }
        }
        /// <summary>
        /// Upserts the id 3 row with "server,user,password" and the flag. It checks for an existing
        /// row first, then runs an UPDATE or an INSERT through the same command and transaction.
        /// </summary>
        private void SaveUpdateSQLSMSsetting(string DBServer, string DBDatabase, string DBUserName, string DBPassword, string SMSserver, string SMSuser, string SMSpw, int enablesms)
        {
            AccessError accessError = new AccessError();
            bool flag = ControlClass.CheckSQLDatabaseExistence(DBServer, DBDatabase, DBUserName, DBPassword, accessError);
            if (!flag)
            {
                if (!accessError.NoErrorStatus)
                {
                    accessError.SetErrorMessage("Abort");
                    return;
                }
                AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, msgDBNotExist + ":[" + DBDatabase + "]");
                return;
            }

            string ConnectionString = "server=" + DBServer + ";database=" + DBDatabase + ";uid=" + DBUserName + ";pwd=" + DBPassword + ";";
            SqlConnection dbcon = new SqlConnection(ConnectionString);
            SqlTransaction t = null;
            try
            {
                dbcon.Open();
                t = dbcon.BeginTransaction();

                SqlDataReader reader = null;
                string sql = "Select * from " + DBDatabase + ".[dbo].[access_config] where id = 3";
                SqlCommand sqlcd = new SqlCommand(sql, dbcon);
                sqlcd.Transaction = t;

                reader = sqlcd.ExecuteReader();
                // The reader must be closed before the same connection can run the next command.
                if (reader.HasRows)
                {
                    reader.Close();
                    sql = "Update " + DBDatabase + ".[dbo].[access_config] Set descriptions=@descriptions,value=" + enablesms + " where id=3";
                    sqlcd.CommandText = sql;
                    sqlcd.Parameters.AddWithValue("@descriptions", SMSserver + "," + SMSuser + "," + SMSpw);
                    sqlcd.ExecuteNonQuery();
                }
                else
                {
                    reader.Close();
                    // The positional INSERT relies on the table's column order being id, value,
                    // descriptions.
                    sql = "Insert into " + DBDatabase + ".[dbo].[access_config] Values (3," + enablesms + ",@descriptions)";
                    sqlcd.CommandText = sql;
                    sqlcd.Parameters.AddWithValue("@descriptions", SMSserver + "," + SMSuser + "," + SMSpw);
                    sqlcd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "SaveUpdateSQLSMSsetting exception: " + ex.Message);
                throw ex;
            }
            finally
            {
                t.Commit();
                dbcon.Close();
            }
        }
        /// <summary>
        /// Writes only the flag to the id 3 row and keeps any stored credentials. If no row exists
        /// it inserts one with empty descriptions, which LoadSMSsetting later reads as ",0".
        /// </summary>
        private void SaveUpdateSQLenableSMSsetting(string DBServer, string DBDatabase, string DBUserName, string DBPassword, int enablesms)
        {
            AccessError accessError = new AccessError();
            bool flag = ControlClass.CheckSQLDatabaseExistence(DBServer, DBDatabase, DBUserName, DBPassword, accessError);
            if (!flag)
            {
                if (!accessError.NoErrorStatus)
                {
                    accessError.SetErrorMessage("Abort");
                    return;
                }
                AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, msgDBNotExist + ":[" + DBDatabase + "]");
                return;
            }

            string ConnectionString = "server=" + DBServer + ";database=" + DBDatabase + ";uid=" + DBUserName + ";pwd=" + DBPassword + ";";
            SqlConnection dbcon = new SqlConnection(ConnectionString);
            SqlTransaction t = null;
            try
            {
                dbcon.Open();
                t = dbcon.BeginTransaction();

                SqlDataReader reader = null;
                string sql = "Select * from " + DBDatabase + ".[dbo].[access_config] where id = 3";
                SqlCommand sqlcd = new SqlCommand(sql, dbcon);
                sqlcd.Transaction = t;

                reader = sqlcd.ExecuteReader();
                if (reader.HasRows)
                {
                    reader.Close();
                    sql = "Update " + DBDatabase + ".[dbo].[access_config] Set value=" + enablesms + " where id=3";
                    sqlcd.CommandText = sql;
                    sqlcd.ExecuteNonQuery();
                }
                else
                {
                    reader.Close();
                    sql = "Insert into " + DBDatabase + ".[dbo].[access_config] Values (3," + enablesms + ",'')";
                    sqlcd.CommandText = sql;
                    sqlcd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "SaveUpdateSQLenableSMSsetting exception: " + ex.Message);
                throw ex;
            }
            finally
            {
                t.Commit();
                dbcon.Close();
            }
        }

        /// <summary>
        /// Only toggles which email inputs can be edited, and clears the status label when the
        /// feature is turned off. Saving happens in btnEmailconnection_Click.
        /// </summary>
        protected void cbEmail_CheckedChanged(object sender, EventArgs e)
        {
            if (cbEmail.Checked) //enable this feature
            {
                txtEmailServer.Enabled = true;
                txtEmailuser.Enabled = true;
                txtEmailpw.Enabled = true;
            }
            else //Disable this feature
            {
                txtEmailServer.Enabled = false;
                txtEmailuser.Enabled = false;
                txtEmailpw.Enabled = false;
                lblEmailAccount.Text = null;
            }
        }

        /// <summary>
        /// When enabled, all three fields are required, and a test mail is sent from the account to
        /// itself before saving. When disabled, only the off flag is stored.
        /// ControlClass.enableEmailsetting is updated to match the outcome.
        /// </summary>
        protected void btnEmailconnection_Click(object sender, EventArgs e)
        {
            lblEmailAccount.Text = null;
            string Emailserver = txtEmailServer.Text;
            string Emailuser = txtEmailuser.Text;
            string Emailpw = txtEmailpw.Text;
            bool enableemail = cbEmail.Checked;
            int intenableemail = 0;

            if (enableemail)
            {
                intenableemail = 1;
                if (Emailserver != "" && Emailuser != "" && Emailpw != "")
                {
                    try
                    {
                        // SendMail catches its own exceptions and returns false, so the catch
                        // below sees only failures raised while saving.
                        bool flag = SendMail(Emailserver, Emailuser, Emailpw, Emailuser, "", "testing message");
                        if (flag)
                        {
                            SaveEmailsetting(Emailserver, Emailuser, Emailpw, intenableemail);
                            lblEmailAccount.Text = "Email setting saved";
                            ControlClass.enableEmailsetting = true;
                            return;
                        }
                        else
                        {
                            ControlClass.enableEmailsetting = false;
                            lblEmailAccount.Text = "Error logging in";
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "btnEmailconnection_Click exception: " + ex.Message);
                        throw ex;
                    }
                }
                else
                    lblEmailAccount.Text = "Email server, user and password cannot be empty.";
            }
            else  //disabled email feature
            {
                intenableemail = 0;
                // Disabling skips the test mail, and SaveEmailsetting then writes only the flag,
                // so the stored server and credentials remain.
                SaveEmailsetting(Emailserver, Emailuser, Emailpw, intenableemail);
                ControlClass.enableEmailsetting = false;
                lblEmailAccount.Text = "Email setting saved";
            }
        }

        /// <summary>
        /// Sends the email to the selected recipient
        /// </summary>
        private static bool SendMail(string server, string useraccount, string password, string to, string subject, string message)
        {
            try
            {
                NetworkCredential credential = new NetworkCredential(useraccount, password);
                System.Net.Mail.MailMessage mailMessage = new System.Net.Mail.MailMessage();
                mailMessage.From = new System.Net.Mail.MailAddress(useraccount);
                mailMessage.To.Add(new System.Net.Mail.MailAddress(to));
                mailMessage.Subject = subject;
                mailMessage.Body = message;
                mailMessage.IsBodyHtml = true;

                // Only the host is passed, so the port comes from the SmtpClient defaults, which
                // are the application's mail settings or 25. The connection uses SSL with the
                // given credentials rather than the process's default ones.
                System.Net.Mail.SmtpClient smtpClient = new System.Net.Mail.SmtpClient(server);
                smtpClient.EnableSsl = true;
                smtpClient.UseDefaultCredentials = false;
                smtpClient.Credentials = credential;
                smtpClient.Send(mailMessage);
                return true;
            }
            catch (Exception ex)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "SendMail exception: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Same as getSMSsetting but for the id 4 row. It returns "error", null, or
        /// "server,user,password,flag" for LoadEmailsetting to split.
        /// </summary>
        private string getEmailsetting(string DBServer, string DBDatabase, string DBUserName, string DBPassword)
        {
            AccessError accessError = new AccessError();

            string EmailConfig = null;
            bool flag = ControlClass.CheckSQLDatabaseExistence(DBServer, DBDatabase, DBUserName, DBPassword, accessError);
            if (!flag)
            {
                if (!accessError.NoErrorStatus)
                {
                    accessError.SetErrorMessage("Abort");
                    return "error";
                }
                AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, msgDBNotExist + ":[" + DBDatabase + "]");
                return "error";
            }

            string ConnectionString = "server=" + DBServer + ";database=" + DBDatabase + ";uid=" + DBUserName + ";pwd=" + DBPassword + ";";
            SqlConnection dbcon = new SqlConnection(ConnectionString);
            SqlTransaction t = null;
            try
            {
                dbcon.Open();
                t = dbcon.BeginTransaction();

                SqlDataReader reader = null;
                string sql = "Select * from " + DBDatabase + ".[dbo].[access_config] where id = 4";
                SqlCommand sqlcd = new SqlCommand(sql, dbcon);
                sqlcd.Transaction = t;

                reader = sqlcd.ExecuteReader();
                while (reader.Read())
                {
                    EmailConfig = reader["descriptions"].ToString();
                    EmailConfig = EmailConfig + "," + reader["value"].ToString();
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "getEmailsetting exception: " + ex.Message);
                throw ex;
            }
            finally
            {
                t.Commit();
                dbcon.Close();
            }
            return EmailConfig;
        }
        /// <summary>
        /// Mirrors SaveSMSsetting for email. A flag of 1 writes the full id 4 row and sets the
        /// file's email field to "1", a flag of 0 writes only the value column and sets "0", and
        /// other values write nothing.
        /// </summary>
        private void SaveEmailsetting(string Emailserver, string Emailuser, string Emailpw, int enableemail)
        {
            try
            {
                string dbType = "0";
                string DBServer = "";
                string DBDatabase = "";
                string DBUserName = "";
                string DBPassword = "";
                AccessError accessError = new AccessError();

                DataSet dbAccessManager = ControlClass.GetDatabaseSetupByApplicationID(APPLICATON_DATABASE.ACCESSMANAGER, accessError);
                if (!accessError.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "GetDatabaseSetupByApplicationID error: " + accessError.ErrorMessage);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "GetDatabaseSetupByApplicationID error: " + accessError.ErrorMessage);
                    return;
                }
                if (dbAccessManager.Tables[0].Rows.Count <= 0)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgNoAMDB);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgNoAMDB);
                    return;
                }

                dbType = dbAccessManager.Tables[0].Rows[0]["DatabaseType"].ToString();
                DBServer = dbAccessManager.Tables[0].Rows[0]["DatabaseServer"].ToString();
                DBDatabase = dbAccessManager.Tables[0].Rows[0]["DatabaseName"].ToString();
                DBUserName = dbAccessManager.Tables[0].Rows[0]["DatabaseUser"].ToString();
                DBPassword = dbAccessManager.Tables[0].Rows[0]["DatabasePassword"].ToString();

                DATABASE_TYPE dType = (DATABASE_TYPE)Convert.ToInt32(dbType);
                switch (dType)
                {
                    case DATABASE_TYPE.SQLSERVER:
                        if (enableemail == 1)
                        {
                            SaveUpdateSQLEmailsetting(DBServer, DBDatabase, DBUserName, DBPassword, Emailserver, Emailuser, Emailpw, enableemail);
                            SaveGlobalsetting(true, configtype.email);
                        }
                        else if (enableemail == 0)
                        {
                            SaveUpdateSQLenableEmailsetting(DBServer, DBDatabase, DBUserName, DBPassword, enableemail);
                            SaveGlobalsetting(false, configtype.email);
                        }
                        break;
                    case DATABASE_TYPE.MYSQL:
                        break;
                    case DATABASE_TYPE.ORACLE:
                        break;
                }
            }
            catch (Exception ex)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "SaveSMSsetting exception: " + ex.Message);
                throw ex;
            }
        }
        /// <summary>
        /// Upserts the id 4 row with "server,user,password" as the descriptions parameter and the
        /// flag in value, in the same way as SaveUpdateSQLSMSsetting.
        /// </summary>
        private void SaveUpdateSQLEmailsetting(string DBServer, string DBDatabase, string DBUserName, string DBPassword, string Emailserver, string Emailuser, string Emailpw, int enableemail)
        {
            AccessError accessError = new AccessError();
            bool flag = ControlClass.CheckSQLDatabaseExistence(DBServer, DBDatabase, DBUserName, DBPassword, accessError);
            if (!flag)
            {
                if (!accessError.NoErrorStatus)
                {
                    accessError.SetErrorMessage("Abort");
                    return;
                }
                AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, msgDBNotExist + ":[" + DBDatabase + "]");
                return;
            }

            string ConnectionString = "server=" + DBServer + ";database=" + DBDatabase + ";uid=" + DBUserName + ";pwd=" + DBPassword + ";";
            SqlConnection dbcon = new SqlConnection(ConnectionString);
            SqlTransaction t = null;
            try
            {
                dbcon.Open();
                t = dbcon.BeginTransaction();

                SqlDataReader reader = null;
                string sql = "Select * from " + DBDatabase + ".[dbo].[access_config] where id = 4";
                SqlCommand sqlcd = new SqlCommand(sql, dbcon);
                sqlcd.Transaction = t;

                reader = sqlcd.ExecuteReader();
                if (reader.HasRows)
                {
                    reader.Close();
                    sql = "Update " + DBDatabase + ".[dbo].[access_config] Set descriptions=@descriptions,value=" + enableemail + " where id=4";
                    sqlcd.CommandText = sql;
                    sqlcd.Parameters.AddWithValue("@descriptions", Emailserver + "," + Emailuser + "," + Emailpw);
                    sqlcd.ExecuteNonQuery();
                }
                else
                {
                    reader.Close();
                    // The positional INSERT relies on the column order id, value, descriptions, as
                    // in the SMS insert.
                    sql = "Insert into " + DBDatabase + ".[dbo].[access_config] Values (4," + enableemail + ",@descriptions)";
                    sqlcd.CommandText = sql;
                    sqlcd.Parameters.AddWithValue("@descriptions", Emailserver + "," + Emailuser + "," + Emailpw);
                    sqlcd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "SaveUpdateSQLEmailsetting exception: " + ex.Message);
                throw ex;
            }
            finally
            {
                t.Commit();
                dbcon.Close();
            }
        }
        /// <summary>
        /// Writes only the flag to the id 4 row. If the row is missing it inserts one with empty
        /// descriptions, which LoadEmailsetting reads as ",0" and shows as empty fields.
        /// </summary>
        private void SaveUpdateSQLenableEmailsetting(string DBServer, string DBDatabase, string DBUserName, string DBPassword, int enableemail)
        {
            AccessError accessError = new AccessError();
            bool flag = ControlClass.CheckSQLDatabaseExistence(DBServer, DBDatabase, DBUserName, DBPassword, accessError);
            if (!flag)
            {
                if (!accessError.NoErrorStatus)
                {
                    accessError.SetErrorMessage("Abort");
                    return;
                }
                AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, msgDBNotExist + ":[" + DBDatabase + "]");
                return;
            }

            string ConnectionString = "server=" + DBServer + ";database=" + DBDatabase + ";uid=" + DBUserName + ";pwd=" + DBPassword + ";";
            SqlConnection dbcon = new SqlConnection(ConnectionString);
            SqlTransaction t = null;
            try
            {
                dbcon.Open();
                t = dbcon.BeginTransaction();

                SqlDataReader reader = null;
                string sql = "Select * from " + DBDatabase + ".[dbo].[access_config] where id = 4";
                SqlCommand sqlcd = new SqlCommand(sql, dbcon);
                sqlcd.Transaction = t;

                reader = sqlcd.ExecuteReader();
                if (reader.HasRows)
                {
                    reader.Close();
                    sql = "Update " + DBDatabase + ".[dbo].[access_config] Set value=" + enableemail + " where id=4";
                    sqlcd.CommandText = sql;
                    sqlcd.ExecuteNonQuery();
                }
                else
                {
                    reader.Close();
                    sql = "Insert into " + DBDatabase + ".[dbo].[access_config] Values (4," + enableemail + ",'')";
                    sqlcd.CommandText = sql;
                    sqlcd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "SaveUpdateSQLenableEmailsetting exception: " + ex.Message);
                throw ex;
            }
            finally
            {
                t.Commit();
                dbcon.Close();
            }
        }

        /// <summary>
        /// Selects which field of the flag file SaveGlobalsetting changes: sms is the third field
        /// and email the fourth. The numeric values are not used as indexes.
        /// </summary>
        private enum configtype
        {
            sms = 1,
            email = 2,
        }
        /// <summary>
        /// Keeps the four-field comma file at location in step with the database flags. The first
        /// two fields are never changed here, and a new file starts them at "0".
        /// </summary>
        private void SaveGlobalsetting(bool enable, configtype type)
        {
            string disenable = null;
            if (enable)
                disenable = "1";
            else
                disenable = "0";

            switch (type)
            {
                case configtype.sms:
                    // A missing file is created with zeros except for the SMS field. For example,
                    // enabling SMS writes "0,0,1,0".
                    if (!File.Exists(location))
                    {
                        StreamWriter sw = null;
                        sw = File.CreateText(location);
                        sw.Write("0,0," + disenable + ",0");
                        sw.Close();
                        sw.Dispose();
                    }
                    else
                    {
                        string txtfile = readfile();
                        String[] split = txtfile.Split(',');
                        // The file is rewritten only if the field differs. For an existing
                        // "5,10,0,1", enabling SMS gives split[2] "0" ≠ "1", so the new text is
                        // "5,10,1,1". A file with fewer than four fields throws
                        // IndexOutOfRangeException.
                        if (split[2] != disenable)
                        {
                            // This StreamWriter constructor truncates the file, so the whole line
                            // is written again.
                            StreamWriter sw = new StreamWriter(location);
                            string newtxt = split[0].ToString() + "," + split[1].ToString() + "," + disenable + "," + split[3].ToString();
                            sw.Write(newtxt);
                            sw.Close();
                        }
                    }
                    break;
                case configtype.email:
                    // A missing file is created with only the email field set. For example,
                    // disabling email writes "0,0,0,0".
                    if (!File.Exists(location))
                    {
                        StreamWriter sw = null;
                        sw = File.CreateText(location);
                        sw.Write("0,0,0," + disenable);
                        sw.Close();
                        sw.Dispose();
                    }
                    else
                    {
                        string txtfile = readfile();
                        String[] split = txtfile.Split(',');
                        // Any trailing newline in the file stays in the last field. For
                        // "0,0,1,0\n", split[3] is "0\n", which never equals "0", so the line is
                        // rewritten without the newline.
                        if (split[3] != disenable)
                        {
                            StreamWriter sw = new StreamWriter(location);
                            string newtxt = split[0].ToString() + "," + split[1].ToString() + "," + split[2].ToString() + "," + disenable;
                            sw.Write(newtxt);
                            sw.Close();
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Returns the whole flag file as one string. The file must exist, which both callers'
        /// branches ensure.
        /// </summary>
        private string readfile()
        {
            StreamReader openfile = File.OpenText(location);
            String allinfo = openfile.ReadToEnd();
            openfile.Close();
            return allinfo;
        }

        /// <summary>
        /// Tries the entered text first as a full activation key and, if that is not valid, as a
        /// demo key. Each attempt is followed by reading the terminal and user counts, and an error
        /// from any step stops with a message.
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            AccessError accessErr = new AccessError();

            bool validKey = LicenseClass.ValidateAndSaveNewKey(txtKey.Text, accessErr,"systemupdate.aspx");
            if (!accessErr.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgInvalidKey + accessErr.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgInvalidKey + accessErr.ErrorMessage);
                return;
            }

            ActivationKeyObj keyobj = new ActivationKeyObj();
            accessErr = new AccessError();
            // The counts are read into keyobj whether or not the key was valid. They are shown
            // only on success.
            LicenseClass.GetLimitedTerminalAndUserCount(keyobj, accessErr);
            if (!accessErr.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "GetLimitedTerminalAndUserCount Exception:" + accessErr.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "GetLimitedTerminalAndUserCount Exception:" + accessErr.ErrorMessage);
                return;
            }
            if (validKey)
            {
                // Clearing this session entry makes later requests check the activation key again.
                Session["ValidActivationKey"] = null;
                ucMessageBox.Show(MessageController.MessageType.Success, "Activation key is submitted successfully with no of terminal: " + Convert.ToInt32(keyobj.tCount).ToString() + " and no of users: " + Convert.ToInt32(keyobj.uCount).ToString());
                txtKey.Text = "";
            }
            else
            {
                accessErr = new AccessError();
                // Reached only when the full key is not valid and no error occurred. The same text
                // is then tried as a demo key.
                validKey = LicenseClass.ValidateAndSaveNewDemoKey(txtKey.Text, accessErr, "systemupdate.aspx");
                if (!accessErr.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgInvalidKey + accessErr.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgInvalidKey + accessErr.ErrorMessage);
                    return;
                }

                keyobj = new ActivationKeyObj();
                accessErr = new AccessError();
                LicenseClass.GetLimitedTerminalAndUserCount(keyobj, accessErr);
                if (!accessErr.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "GetLimitedTerminalAndUserCount Exception:" + accessErr.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "GetLimitedTerminalAndUserCount Exception:" + accessErr.ErrorMessage);
                    return;
                }
                if (validKey)
                {
                    ucMessageBox.Show(MessageController.MessageType.Success, "Demo key is submitted successfully with no of terminal: " + Convert.ToInt32(keyobj.tCount).ToString() + " and no of users: " + Convert.ToInt32(keyobj.uCount).ToString());
                    txtKey.Text = "";
                }
                else
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgInvalidKey);
                }
                // Both session entries are cleared after the demo attempt whether or not it
                // succeeded, as long as no error returned earlier.
                Session["ValidActivationKey"] = null;
                Session["ValidDemoKey"] = null;
            }
        }
    }
}
