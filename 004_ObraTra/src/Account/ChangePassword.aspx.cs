/*
 * Handles the password-change form. On a button click it checks the typed old password against the
 * one held for the current login, then checks that the new password matches its confirmation, then
 * asks ControlClass to store the new password. It reports each outcome through the message box.
 * Message texts come from the page's local resources, which are loaded on every Page_Load before
 * the click handler runs. AccessError carries the result of the update back from ControlClass.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Oracle.DataAccess.Client;
using System.Data.Sql;
using System.Data.SqlClient;
using ObraTra;

using System.Web.Configuration;   
 

namespace ObraTra.Account
{
    public partial class ChangePassword : System.Web.UI.Page
    {
        /// <summary>
        /// Filled by LoadLangStrings on each request; the click handler reads them, so they stay
        /// null until Page_Load has run.
        /// </summary>
        string msgNoMatchOldPswd, msgNoMatchNewPswd, msgChangePswdSuccess;

        protected void Page_Load(object sender, EventArgs e)
        {
            LoadLangStrings();
        }

        protected void btnChangePassword_Click(object sender, EventArgs e)
        {
            // All three inputs are trimmed, so spaces typed before or after the text are ignored
            // both in the comparisons and in the stored password.
            string oldPassword = txtOldPassword.Text.Trim();
            string newPassword = txtNewPassword.Text.Trim();
            string confirmPassword = txtConfirmPassword.Text.Trim();

            if (ControlClass.currentLoginPassword != oldPassword)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgNoMatchOldPswd);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgNoMatchOldPswd);
                return;
            }

            if (newPassword != confirmPassword)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgNoMatchNewPswd);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgNoMatchNewPswd);
                return;
            }

            AccessError error = new AccessError();
            // A failure is seen only if the update clears the flag on this object through
            // SetErrorMessage; otherwise the success message follows.
            ControlClass.UpdateAccountPasswordByLogin(ControlClass.currentLoginName, newPassword, error);

            if (error.NoErrorStatus != true)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Password change error: " + error.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "Password change error: " + error.ErrorMessage);
                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, msgChangePswdSuccess);
        }   

        private void LoadLangStrings()
        {
            msgNoMatchOldPswd = this.GetLocalResourceObject("msgNoMatchOldPswd").ToString();
            msgNoMatchNewPswd = this.GetLocalResourceObject("msgNoMatchNewPswd").ToString();
            msgChangePswdSuccess = this.GetLocalResourceObject("msgChangePswdSuccess").ToString();
        }
    }

    public class AccessError
    {
        private string _errorMessage = "";
        /// <summary>
        /// Starts true and only SetErrorMessage clears it, so assigning ErrorMessage directly
        /// leaves NoErrorStatus reporting no error.
        /// </summary>
        private bool _status = true;

        public AccessError() { }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }

        public bool NoErrorStatus
        {
            get { return _status; }
        }

        public void SetErrorMessage(string pErrorMessage)
        {
            _status = false;
            _errorMessage = pErrorMessage;
        }
    }
}
