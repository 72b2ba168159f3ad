/*
 * Code-behind for a page that lists terminal groups in a grid backed by an ObjectDataSource and
 * lets the user edit or delete one in a modal popup. Sorting state lives in Session as one
 * "expression direction" string, written by the Sorting handler and read by the Selecting handler
 * on the next bind. Each data-source call gets a fresh AccessError kept in _error, which the
 * matching Selected or Deleted handler reads to show the result. Selecting a row fills the popup's
 * lists and then the group's settings; the update button builds a settings object from the popup
 * and saves it. All rendered HTML passes through Localize before it is written out.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using AccessManagerCore;
using ObraTra.BelsaNixAccessManager;
using AjaxControlToolkit;
using System.Text.RegularExpressions;

namespace ObraTra.Account
{
    public partial class EditServerSetup : System.Web.UI.Page
    {
        /// <summary>
        /// Replaced before each select and delete, so the Selected and Deleted handlers see only
        /// that operation's error.
        /// </summary>
        private AccessError _error = new AccessError();
        private string msgCannotFindTerminalGroup = string.Empty;
        private string msgRemoveExistingTerminal = string.Empty;
        private string msgDeleteServer = string.Empty;
        private string msgPopupTerminal = string.Empty;       
        private string msgPopupServer = string.Empty;
        private string msgDelete = string.Empty;
        private string msgUpdate = string.Empty;


        /// <summary>
        /// Static, so one copy is shared by every request of this page; each Page_Load overwrites
        /// it with the resource text of the current request.
        /// </summary>
        public static string msgUpdateTerminalGroup = string.Empty;
        public static string msgLength = string.Empty;
        public static string msgExist = string.Empty;

        /// <summary>
        /// Renders the page into a buffer first so the finished HTML can be rewritten by Localize
        /// before it reaches the response.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            HtmlTextWriter htw = new HtmlTextWriter(sw);

            base.Render(htw);
            writer.Write(Localize(sb.ToString()));
        }

        private string Localize(string html)
        {
            // Matches Localize( followed by any characters other than ) and then the closing
            // parenthesis. Every match, whatever its argument, is replaced with the same msg
            // resource: Localize(Title) and Localize(Help) both become that one string.
            Regex regex = new Regex(@"Localize\(([^\))]*)\)", RegexOptions.Singleline | RegexOptions.Compiled);
            MatchCollection matchCollection = regex.Matches(html);

            foreach (Match match in matchCollection)
            {
                html = html.Replace(match.Value, GetLocalResourceObject("msg").ToString());
            }

            return html;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden on every request, so a message shows only in the postback whose handler calls
            // Show.
            ucMessageBox.Visible = false;
            PopupMessageController.Visible = false;
            // Runs on every request, postbacks included, because the message fields are instance
            // fields that start empty each time.
            LoadLangStrings();
        }

        /// <summary>
        /// Fills the popup from one group's stored settings; a lookup error or a missing group
        /// shows and logs a message and leaves the controls unchanged.
        /// </summary>
        private void LoadGeneralSettings(string pTerminalGroup)
        {
            AccessError err = new AccessError();
            TerminalSettingsMap termSetting;

            termSetting = TerminalClass.GetTerminalSettingByTerminalGroup(pTerminalGroup, err);
            if (!err.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, err.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, err.ErrorMessage);
                return;
            }

            if (termSetting != null)
            {
                txtTerminalGroup.Text = termSetting.Terminal_Group;
                // Setting SelectedValue needs an item with that value, which is why
                // gvServerList_RowCommand loads both lists before calling this method.
                ddlSelectMethod.SelectedValue = termSetting.apb_method.ToString();
                ddlTimezone.SelectedValue = termSetting.timezone.ToString();

                // The box is checked only when sntp_enable is 1 and cleared otherwise.
                chkSNTPServer.Checked = (termSetting.sntp_enable == 1);
                txtSNTPServer.Text = termSetting.sntp_server;
                
                // Written as a raw value attribute instead of through Text; btnUpdate_Click reads
                // the posted value back through Text.
                txtMagicString.Attributes.Add("value",termSetting.magic_str);
                txtServerIPAddress.Text = termSetting.access_server_ip;
                txtAgentIPAddress.Text = termSetting.agent_server_ip;
                txtServerPort.Text = termSetting.agent_port.ToString();
                txtEndPoint.Text = termSetting.agent_end_point;
                txtEndPoint.Enabled = false;
                // Serves as the hidden key: btnUpdate_Click parses it to tell the update which
                // group ID to change.
                lblTermGrpID.Text = termSetting.Terminal_GroupID.ToString();
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgCannotFindTerminalGroup + "[" + pTerminalGroup + "]");
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgCannotFindTerminalGroup + "[" + pTerminalGroup + "]");
            }
            
        }

        /// <summary>
        /// Offers only the Disabled entry with value 0, the same label ConvertSelectMethod gives to
        /// 0.
        /// </summary>
        private void LoadSelectMethod()
        {
            ddlSelectMethod.Items.Clear();
            ddlSelectMethod.Items.Add(new ListItem("Disabled", "0"));            
        }

        /// <summary>
        /// Binds the timezone list from ControlClass.GetTimezone, showing Description and using
        /// StandardName as the value.
        /// </summary>
        private void LoadTimezone()
        {
            AccessError err = new AccessError();
            DataSet dsTimezone = ControlClass.GetTimezone(err);
            if (!err.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, err.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, err.ErrorMessage);
                return;
            }
                        
            ddlTimezone.Items.Clear();
            
            //Add no timezone
            DataRow row = dsTimezone.Tables[0].NewRow();
            // Inserted at index 0 with an empty StandardName, so No Timezone is the first entry
            // and a stored empty timezone selects it.
            row["ZoneName"] ="";
            row["StandardName"] = "";
            row["Description"] = "No Timezone";
            dsTimezone.Tables[0].Rows.InsertAt(row, 0);

            ddlTimezone.DataSource = dsTimezone.Tables[0].DefaultView;
            ddlTimezone.DataTextField = "Description";
            ddlTimezone.DataValueField = "StandardName";
                        
            ddlTimezone.DataBind();
        }

        protected void objDataSourceServerList_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            // The session value holds expression and direction separated by a space, such as
            // "Terminal_Group asc"; when it is absent, the default is applied and stored for later
            // requests.
            if (Session["SortExpressionAndDirection1"] == null)
            {
                e.InputParameters["pSortExpression"] = "Terminal_Group";
                e.InputParameters["pSortDirection"] = "asc";
                Session["SortExpressionAndDirection1"] = "Terminal_Group asc";
            }
            else
            {
                string[] SortExpressionName = Session["SortExpressionAndDirection1"].ToString().Trim().Split(new Char[] { ' ' });
                e.InputParameters["pSortExpression"] = SortExpressionName[0];
                e.InputParameters["pSortDirection"] = SortExpressionName[1];
            }

            //clear error message first
            _error = new AccessError();
            // The same AccessError instance goes to the data method and stays in _error, so
            // objDataSourceServerList_Selected can read what the select recorded.
            e.InputParameters["pError"] = _error;          
        }

        protected void objDataSourceServerList_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Maps 0, 1 and 2 to display labels; any other value gives an empty string.
        /// </summary>
        protected string ConvertSelectMethod(int pSelectMethod)
        {
            string sNodeType = "";

            switch (pSelectMethod)
            {
                case 0:
                    sNodeType = "Disabled";
                    break;
                case 1:
                    sNodeType = "Auto IN/OUT";
                    break;
                case 2:
                    sNodeType = "Reject Repeated Event";
                    break;                
                default:
                    break;
            }
            return sNodeType;
        }

        protected void gvServerList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // CommandArgument carries the row index, used to find that row's labels.
            if (e.CommandName == "Select1")
            {
                int index = System.Convert.ToInt32(e.CommandArgument);
                string sTerminalGroup;
                Label lblTerminalGroup = (Label)gvServerList.Rows[index].FindControl("lblTerminalGroup");
                Label lblID = (Label)gvServerList.Rows[index].FindControl("lblID");
                txtTerminalGroup.Enabled = false;

                sTerminalGroup = lblTerminalGroup.Text;
                
                // Both lists are filled before LoadGeneralSettings so it can select the stored
                // values in them.
                LoadSelectMethod();
                LoadTimezone();
                LoadGeneralSettings(sTerminalGroup);

                AccessError err = new AccessError();         
                Boolean isAttached = TerminalClass.IsTerminalGroupAttached(System.Convert.ToInt32(lblID.Text),err);
                
                if (!err.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, err.ErrorMessage);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, err.ErrorMessage);
                    return;
                }

                // An attached group only triggers a warning here and the popup still opens for
                // editing, whereas deletion of an attached group is refused.
                if (isAttached)
                {
                    PopupMessageController.Show(MessageController.MessageType.Warning, msgPopupTerminal + "[" + lblTerminalGroup.Text + "]");
                }

                txtServerIPAddress.Enabled = false;
                
                txtTerminalGroup.Enabled = true;
                
                ddlSelectMethod.Enabled = true;
                ddlTimezone.Enabled = true;
                chkSNTPServer.Enabled = true;
                txtSNTPServer.Enabled = true;
                txtMagicString.Enabled = true;
                txtServerPort.Enabled = true;
                btnPopupUpdate.Visible = true;
                txtAgentIPAddress.Enabled = true;
                mdlPopup.Show();
            }
        }

        protected void gvServerList_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Default used when no sort has been stored yet.
            if (Session["SortExpressionAndDirection1"] == null)
                Session["SortExpressionAndDirection1"] = "TerminalGroup asc";
            
            string[] SortExpressionName = Session["SortExpressionAndDirection1"].ToString().Trim().Split(new Char[] { ' ' });
            // Clicking the current column flips the direction, and any other column starts
            // ascending. With "Terminal_Group asc" stored, clicking Terminal_Group stores
            // "Terminal_Group desc", and clicking timezone stores "timezone asc".
            if (e.SortExpression == SortExpressionName[0])
            {
                if (SortExpressionName[1] == "asc")
                {
                    Session["SortExpressionAndDirection1"] = e.SortExpression + " " + "desc";
                }
                else
                {
                    Session["SortExpressionAndDirection1"] = e.SortExpression + " " + "asc";
                }
            }
            else
            {
                Session["SortExpressionAndDirection1"] = e.SortExpression + " " + "asc";
            }

            // Rebinding makes objDataSourceServerList_Selecting read the new session value;
            // cancelling keeps the grid's own sorting from running as well.
            gvServerList.DataBind();
            e.Cancel = true;
        }

        protected void gvServerList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            Label lblID = (Label)gvServerList.Rows[e.RowIndex].FindControl("lblID");
            Label lblTerminalGroup = (Label)gvServerList.Rows[e.RowIndex].FindControl("lblTerminalGroup");

            AccessError err = new AccessError();          
            Boolean isAttached = TerminalClass.IsTerminalGroupAttached(System.Convert.ToInt32(lblID.Text), err);

            if (!err.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, err.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, err.ErrorMessage);
                e.Cancel = true;
                return;
            }

            // Groups still attached to terminals cannot be deleted; cancelling here keeps the data
            // source delete from running.
            if (isAttached)
            {
                ucMessageBox.Show(MessageController.MessageType.Warning, msgRemoveExistingTerminal + "[" + lblTerminalGroup.Text + "] " + msgDelete);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgRemoveExistingTerminal + "[" + lblTerminalGroup.Text + "] " + msgDelete);
                e.Cancel = true;
                return;
            }
             
            // Sets the group name that the data source's delete method receives through its
            // pTerminalGroup parameter.
            objDataSourceServerList.DeleteParameters["pTerminalGroup"].DefaultValue = lblTerminalGroup.Text;
            AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, "Deleting terminal group - ID:[" + lblTerminalGroup.Text + "]");

        }

        protected void objDataSourceServerList_Deleting(object sender, ObjectDataSourceMethodEventArgs e)
        {
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
            // Drops the Terminal_Group entry from the inputs, so the group to delete arrives only
            // through the pTerminalGroup value set in gvServerList_RowDeleting.
            e.InputParameters.Remove("Terminal_Group");  
        }

        protected void objDataSourceServerList_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, _error.ErrorMessage);
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Success, msgDeleteServer);
                AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, msgDeleteServer);
            }
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {

            // An enabled SNTP server needs a server name; the popup is shown again with the error
            // so the user can correct it.
            if (chkSNTPServer.Checked && txtSNTPServer.Text == "")
            {
                PopupMessageController.Show(MessageController.MessageType.Error, msgPopupServer);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR,msgPopupServer);
                mdlPopup.Show();
                return;
            }


            string sTerminalGroup = txtTerminalGroup.Text.Trim();
            // int.Parse throws on text that is not a whole number, here and for the port below.
            int nSelectMethod = int.Parse(ddlSelectMethod.SelectedValue);
            // The APB level and server type are fixed values, not read from the form.
            string sApbLevel = "Normal";
            string sTimezone = ddlTimezone.SelectedValue.ToString();
            int nSNTPEnable = 0;
            if (chkSNTPServer.Checked)
                nSNTPEnable = 1;
            string sSNTPServer = txtSNTPServer.Text.Trim();
            string sMagicString = txtMagicString.Text.Trim();
            int nServerType = 1; //PC S/W
            string sServerIPAddr = txtServerIPAddress.Text.Trim();
            string sAgentIPAddr = txtAgentIPAddress.Text.Trim();
            int nServerPort = int.Parse(txtServerPort.Text);
            string sEndPoint = txtEndPoint.Text.Trim();
            //hidden field
            int nTermGrp = System.Convert.ToInt32(lblTermGrpID.Text.Trim());

            TerminalSettingsMap termMap = new TerminalSettingsMap();
            termMap.Terminal_GroupID = nTermGrp;
            termMap.Terminal_Group = sTerminalGroup;
            termMap.apb_method = nSelectMethod;
            termMap.apb_level = sApbLevel;
            termMap.timezone = sTimezone;
            termMap.sntp_enable = nSNTPEnable;
            termMap.sntp_server = sSNTPServer;
            termMap.magic_str = sMagicString;
            termMap.agent_server_type = nServerType;
            termMap.agent_server_ip = sAgentIPAddr;
            termMap.agent_port = nServerPort;
            termMap.agent_end_point = sEndPoint;
            termMap.access_server_ip = sServerIPAddr;

            AccessError err = new AccessError();            
            TerminalClass.UpdateTerminalSettings(termMap, err);

            // On failure the popup reopens with the error so the edits stay visible; on success
            // the grid is rebound to show the saved values.
            if (!err.NoErrorStatus)
            {
                PopupMessageController.Show(MessageController.MessageType.Error, err.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, err.ErrorMessage);
                mdlPopup.Show();
                return;
            }
       
            ucMessageBox.Show(MessageController.MessageType.Success, msgUpdateTerminalGroup + "[" + sTerminalGroup + "] " + msgUpdate);
            AppLogClass.WriteLog("ControlPanel", LogLevel.INFO, msgUpdateTerminalGroup + "[" + sTerminalGroup + "] " + msgUpdate);

            gvServerList.DataBind();
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Loads watermarks and message texts from the page's local resources for the current
        /// culture.
        /// </summary>
        private void LoadLangStrings()
        {
            TextBoxWatermarkExtender1.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender1").ToString();
            TextBoxWatermarkExtender2.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender2").ToString();
            TextBoxWatermarkExtender3.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender3").ToString();
            TextBoxWatermarkExtender5.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender5").ToString();
            TextBoxWatermarkExtender6.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender6").ToString();

            msgCannotFindTerminalGroup = GetLocalResourceObject("msgCannotFindTerminalGroup").ToString();
            msgRemoveExistingTerminal = GetLocalResourceObject("msgRemoveExistingTerminal").ToString();
            msgDeleteServer = GetLocalResourceObject("msgDeleteServer").ToString();
            msgUpdateTerminalGroup = GetLocalResourceObject("msgUpdateTerminalGroup").ToString();
            msgPopupTerminal = GetLocalResourceObject("msgPopupTerminal").ToString();
            msgPopupServer = GetLocalResourceObject("msgPopupServer").ToString();
            msgDelete = GetLocalResourceObject("msgDelete").ToString();
            msgUpdate = GetLocalResourceObject("msgUpdate").ToString();
            msgLength = GetLocalResourceObject("msgLength").ToString();
            msgExist = GetLocalResourceObject("msgExist").ToString();

        }


    }
}
