/*
 * Shows the stored terminal settings in a form and saves the edited values back. On the first
 * request the page fills the method and timezone lists, then loads the stored settings and selects
 * their values in those lists. The setup button checks the SNTP input, builds a new settings map
 * from the form plus a few fixed values, and saves it. Each core call reports failure through an
 * AccessError passed in and checked afterwards, and every outcome is both shown in the message box
 * and written to the log.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ObraTra.Account;
using AccessManagerCore;

namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmSystemSetup : System.Web.UI.Page
    {
        #region "UI Events Handler"
        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden on every request so that only a message raised during this request is shown.
            ucMessageBox.Visible = false;
            // Postbacks skip loading, so control state from the previous round trip is kept;
            // reloading here would overwrite the user's edits before btnSetup_Click reads them.
            if (!IsPostBack)
            {
                // The two lists are filled before LoadGeneralSettings so that the stored method
                // and timezone can be selected in them.
                LoadSelectMethod();
                LoadTimezone();
                LoadGeneralSettings();
            }
        }

        private void LoadSelectMethod()
        {
            // This is the only choice offered, so the method saved by btnSetup_Click is always
            // parsed from "0".
            ddlSelectMethod.Items.Add(new ListItem("Disabled", "0"));
        }

        private void LoadTimezone()
        {
            // The call fills err instead of throwing, so its status has to be checked before the
            // DataSet is used.
            AccessError err = new AccessError();
            DataSet ds = ControlClass.GetTimezone(err);
            if (!err.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, err.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, err.ErrorMessage);
                return;
            }

            //add "No Timezone" first row
            DataRow dr = ds.Tables[0].NewRow();
            // Adds a blank row at index 0, so the list starts with "No Timezone" and choosing it
            // saves an empty timezone.
            dr["ZoneName"] = "";
            dr["StandardName"] = "";
            dr["Description"] = "No Timezone";
            ds.Tables[0].Rows.InsertAt(dr, 0);

            // Each option shows the Description column and submits the ZoneName column.
            ddlTimezone.DataSource = ds.Tables[0].DefaultView;
            ddlTimezone.DataTextField = "Description";
            ddlTimezone.DataValueField = "ZoneName";
            ddlTimezone.DataBind();
        }

        private void LoadGeneralSettings()
        {
            AccessError err = new AccessError();
            TerminalSettingsMap terminalSettings = TerminalClass.GetTerminalSettings(err);
            if (!err.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, err.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, err.ErrorMessage);
                return;
            }

            // A null result leaves every field as the markup set it.
            if (terminalSettings != null)
            {
                txtTerminalGroup.Text               = terminalSettings.Terminal_Group;
                ddlSelectMethod.SelectedValue       = terminalSettings.apb_method.ToString();
                ddlTimezone.SelectedValue           = terminalSettings.timezone.ToString();
                // Only the value 1 ticks the box; any other value leaves it as it is.
                if (terminalSettings.sntp_enable == 1)
                    chkSNTPServer.Checked           = true;
                txtSNTPServer.Text                  = terminalSettings.sntp_server;
                txtMagicString.Attributes.Add("value", terminalSettings.magic_str);
                txtServerIPAddress.Text             = terminalSettings.agent_server_ip;
                txtServerPort.Text                  = terminalSettings.agent_port.ToString();
                txtEndPoint.Text                    = terminalSettings.agent_end_point;
            }
        }

        protected void btnSetup_Click(Object sender, EventArgs e)
        {
            // The untrimmed text is compared, so whitespace alone passes this check and is then
            // trimmed to an empty server.
            if ((chkSNTPServer.Checked) && (txtSNTPServer.Text == ""))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "SNTP Server cannot be empty when it is enabled");
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "SNTP Server cannot be empty when it is enabled");
                return;
            }

            string group            = txtTerminalGroup.Text.Trim();
            int method              = Int32.Parse(ddlSelectMethod.SelectedValue);
            // Level, server type and access IP are fixed values and do not come from the form.
            string level            = "Normal";
            string timezone         = ddlTimezone.SelectedValue.ToString();
            int sntp_enable         = 0;
            if (chkSNTPServer.Checked)
                sntp_enable = 1;
            string sntp_server      = txtSNTPServer.Text.Trim();
            string magic_string     = txtMagicString.Text.Trim();
            int server_type         = 1;
            string agent_ip         = txtServerIPAddress.Text.Trim();
            int agent_port          = Int32.Parse(txtServerPort.Text);
            string end_point        = txtEndPoint.Text.Trim();
            string access_ip        = "";

            TerminalSettingsMap terminalSettings    = new TerminalSettingsMap();
            terminalSettings.Terminal_Group         = group;
            terminalSettings.apb_method             = method;
            terminalSettings.apb_level              = level;
            terminalSettings.timezone               = timezone;
            terminalSettings.sntp_enable            = sntp_enable;
            terminalSettings.sntp_server            = sntp_server;
            terminalSettings.magic_str              = magic_string;
            terminalSettings.agent_server_type      = server_type;
            terminalSettings.agent_server_ip        = agent_ip;
            terminalSettings.agent_port             = agent_port;
            terminalSettings.agent_end_point        = end_point;
            terminalSettings.access_server_ip       = access_ip;

            AccessError err = new AccessError();
            TerminalClass.SetupTerminalSettings(terminalSettings, err);
            if (!err.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, err.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, err.ErrorMessage);
                return;
            }
            else
            {
                // Keeps the field showing the string that was just saved after this postback.
                txtMagicString.Attributes["value"] = magic_string;
                ucMessageBox.Show(MessageController.MessageType.Success, "Terminal settings are updated successfully");
                AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, "Terminal settings are updated successfully");
            }
        }
        #endregion
    }
}
