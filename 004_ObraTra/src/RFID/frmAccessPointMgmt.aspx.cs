/*
 * Runs a page for managing RFID access points through calls to a remote RFID web service. An
 * unregistered access point, chosen by MAC address, gets a name and a zone and is registered. A
 * registered one is picked from a second list, which fills the detail fields; its network
 * settings, zone, enabled flag and antenna pairing are then written back with an update. Each
 * handler checks the selections, fetches the current access point by MAC address, changes it and
 * sends it back, reporting through a shared message box that Page_Load hides on every request.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using ObraTra.Account;
using ObraTra.BelsaNixAccessManager;

using AccessManagerCore;

namespace ObraTra.RFID
{
    public partial class frmAccessPointMgmt : System.Web.UI.Page
    {
        /// <summary>
        /// On first load the detail fields are filled for whichever registered access point starts
        /// out selected. The message box is hidden on every request, and because postback event
        /// handlers run after Page_Load, a handler's Show call still displays its message.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                RefreshTerminalGridView();
            }

            ucMessageBox.Visible = false;
        }

        /// <summary>
        /// Copies the service's array of unregistered access points into a list; a null array gives
        /// an empty list, and the error is logged only when the service flagged one.
        /// </summary>
        public List<RFIDService.AccessPoint> GetAllUnregAccessPoints()
        {
            RFIDService.Error error = new RFIDService.Error();

            List<RFIDService.AccessPoint> accessPointList = new List<RFIDService.AccessPoint>();
            RFIDService.AccessPoint[] regAccessPoints = WebService.RFIDWebService.GetAllUnregAccessPoints(ref error);
            if (null != regAccessPoints)
            {
                foreach (RFIDService.AccessPoint tAccessPoint in regAccessPoints)
                {
                    accessPointList.Add(tAccessPoint);
                }
            }
            else if (error.HasError)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.GetAllUnregAccessPoints:GetAllUnregAccessPoints error: " + error.Message);
            }

            return accessPointList;
        }

        /// <summary>
        /// Same pattern as GetAllUnregAccessPoints, for registered access points.
        /// </summary>
        public List<RFIDService.AccessPoint> GetAllRegAccessPoints()
        {
            RFIDService.Error error = new RFIDService.Error();

            List<RFIDService.AccessPoint> accessPointList = new List<RFIDService.AccessPoint>();
            RFIDService.AccessPoint[] regAccessPoints = WebService.RFIDWebService.GetAllRegAccessPoints(ref error);
            if (null != regAccessPoints)
            {
                foreach (RFIDService.AccessPoint tAccessPoint in regAccessPoints)
                {
                    accessPointList.Add(tAccessPoint);
                }
            }
            else if (error.HasError)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.GetAllRegAccessPoints:GetAllRegAccessPoints error: " + error.Message);
            }

            return accessPointList;
        }

        /// <summary>
        /// Delegates to TerminalClass, asking for terminals sorted by the TerminalID column in
        /// ascending order.
        /// </summary>
        public List<TerminalMap> GetAllTerminals()
        {
            AccessError error = new AccessError();

            return TerminalClass.GetAllTerminals("TerminalID", "asc", error);
        }

        public List<RFIDService.Zone> GetAllZones()
        {
            RFIDService.Error error = new RFIDService.Error();

            List<RFIDService.Zone> zoneList = new List<RFIDService.Zone>();
            // Unlike the access point calls, this one takes the error as an out parameter, so the
            // service supplies the error object checked below.
            RFIDService.Zone[] zones = WebService.RFIDWebService.GetAllZones(out error);
            if (null != zones)
            {
                foreach (RFIDService.Zone tZone in zones)
                {
                    zoneList.Add(tZone);
                }
            }
            else if (error.HasError)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.GetAllZones:GetAllZones error: " + error.Message);
            }

            return zoneList;
        }

        /// <summary>
        /// Registers the selected unregistered MAC address after three checks: a MAC is selected,
        /// the name is not empty and a zone is selected; each failed check shows an error and
        /// stops.
        /// </summary>
        protected void btnRegisterAccessPoint_Click(object sender, EventArgs e)
        {
            if (null == ddlUnregMacAddress.SelectedItem)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "No unregistered Mac address is selected!");
                return;
            }

            if (string.IsNullOrEmpty(txtAccessPointName.Text))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "No new Access Point name is specified!");
                return;
            }

            // A missing selection or an empty selected text is rejected here.
            if ((null == ddlZoneName2.SelectedItem) || string.IsNullOrEmpty(ddlZoneName2.SelectedItem.Text))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "No zone is specified!");
                return;
            }
            
            RFIDService.Error error = new RFIDService.Error();
            // A null result is reported as the MAC being not found or already registered; the
            // service's error, if any, is logged but not shown.
            RFIDService.AccessPoint tAccessPoint = WebService.RFIDWebService.GetAccessPointByMacAddr(ddlUnregMacAddress.SelectedValue.ToString(), ref error);
            if (null == tAccessPoint)
            {
                string messageText = String.Format("Mac address (\"{0}\") is not found or is already registered.", ddlUnregMacAddress.SelectedValue.ToString());
                ucMessageBox.Show(MessageController.MessageType.Error, messageText);
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.btnRegisterAccessPoint_Click:GetAccessPointByMacAddr error: " + error.Message);
                }
                return;
            }

            error = new RFIDService.Error();
            tAccessPoint.Name = txtAccessPointName.Text;
            // The zone is looked up by its display text, not by the dropdown value.
            RFIDService.Zone tZone = WebService.RFIDWebService.GetZoneByName(ddlZoneName2.SelectedItem.Text, out error);            
            tAccessPoint.Zone = tZone;

            // A fresh error object means the outcome is judged only on what RegisterAccessPoint
            // reports.
            error = new RFIDService.Error();
            bool bRegistered = WebService.RFIDWebService.RegisterAccessPoint(tAccessPoint, ref error);
            if (bRegistered)
            {
                // Both lists are bound again, and the registered list is cleared first so it holds
                // only what the bind produces.
                ddlUnregMacAddress.DataBind();

                ddlRegAccessPoint.Items.Clear();
                ddlRegAccessPoint.DataBind();
                txtAccessPointName.Text = string.Empty;

                // Selects the new access point by matching its MAC against item values, defaulting
                // to the first item; with values A, B, C and a new MAC of C, the loop stops at
                // index 2.
                int iCount = 0;
                if (ddlRegAccessPoint.Items.Count > 0)
                {
                    ddlRegAccessPoint.SelectedIndex = 0;
                }

                foreach (ListItem tmpListItem in ddlRegAccessPoint.Items)
                {
                    if (tmpListItem.Value == tAccessPoint.MacAddress)
                    {
                        ddlRegAccessPoint.SelectedIndex = iCount;
                        break;
                    }
                    iCount ++;
                }

                // Loads the detail fields for the item just selected.
                RefreshTerminalGridView();

                string messageText = String.Format("Mac address (\"{0}\") is registered successfully.", tAccessPoint.MacAddress);
                ucMessageBox.Show(MessageController.MessageType.Success, messageText);
            }
            else
            {
                // The service message is appended directly after the sentence and is also logged.
                string messageText = String.Format("Mac address (\"{0}\") fails to register.", ddlUnregMacAddress.SelectedValue.ToString());
                if (error.HasError)
                {
                    messageText += error.Message;
                }
                ucMessageBox.Show(MessageController.MessageType.Error, messageText);
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.btnRegisterAccessPoint_Click:RegisterAccessPoint error: " + error.Message);
                }
            }
        }

        /// <summary>
        /// Writes the edited details of the selected registered access point back to the service.
        /// The zone is resolved first; then the current record is fetched by MAC address, its
        /// fields are overwritten from the form, and it is sent with UpdateAccessPoint.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            if (null == ddlRegAccessPoint.SelectedItem)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "No Access Point is selected!");
                return;
            }

            // get Zone
            RFIDService.Zone tZone = null;
            // The selected value is read as a numeric zone ID. An empty value, a non-numeric value
            // or an exception from the service leaves tZone null, and the access point is then
            // saved with no zone.
            if ((null != ddlZoneName.SelectedValue) && !string.IsNullOrEmpty(ddlZoneName.SelectedValue))
            {
                RFIDService.Error tempError = new RFIDService.Error();
                try
                {
                    int zoneId = Convert.ToInt32(ddlZoneName.SelectedValue);
                    tZone = WebService.RFIDWebService.GetZoneByID(zoneId, out tempError);
                }
                catch (Exception)
                {
                }
                if (tempError.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.btnUpdate_Click:GetZoneByID error: " + tempError.Message);
                }                
            }

            // get Access Point
            RFIDService.Error error = new RFIDService.Error();
            RFIDService.AccessPoint tAccessPoint = WebService.RFIDWebService.GetAccessPointByMacAddr(ddlRegAccessPoint.SelectedValue.ToString(), ref error);
            if (null == tAccessPoint)
            {
                string messageText = String.Format("Access Point (\"{0}\") is not found.", ddlRegAccessPoint.SelectedItem.Text);
                ucMessageBox.Show(MessageController.MessageType.Error, messageText);
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.btnUpdate_Click:GetAccessPointByMacAddr error: " + error.Message);
                }
                return;
            }
            
            // update access point details
            tAccessPoint.IPAddress = txtIPAddress.Text;
            tAccessPoint.ServerIP = txtServerIP.Text;
            tAccessPoint.SubnetMask = txtSubnetMask.Text;
            tAccessPoint.Gateway = txtGateway.Text;
            // The Enabled checkbox drives the Registered flag, so unchecking it sets Registered to
            // false.
            tAccessPoint.Registered = chkEnabled.Checked;
            tAccessPoint.Zone = tZone;

            // buildings -> directional antenna
            tAccessPoint.Directional = chkDirectional.Checked;
            byte inAntenna;
            // Antenna numbers are 1-based, one more than the dropdown index: index 0 gives in 1
            // and out 2, and index 1 gives in 2 and out 1. For any later index only InAntenna
            // changes, and OutAntenna keeps the value fetched from the service.
            if (null != ddlInsideRoomAnt.SelectedItem)
            {
                inAntenna = (byte)(ddlInsideRoomAnt.SelectedIndex + 1);
                tAccessPoint.InAntenna = inAntenna;
                if (inAntenna == 1)
                {
                    tAccessPoint.OutAntenna = 2;
                }
                else if (inAntenna == 2)
                {
                    tAccessPoint.OutAntenna = 1;
                }
                
            }
            else
            {
                // With nothing selected, the pair falls back to in 1 and out 2.
                tAccessPoint.InAntenna = 1;
                tAccessPoint.OutAntenna = 2;
            }

            error = new RFIDService.Error();
            bool bUpdated = WebService.RFIDWebService.UpdateAccessPoint(tAccessPoint, ref error);      
            // Success needs both a true result and no error flagged by the service.
            if (bUpdated && !error.HasError)
            {
                RefreshTerminalGridView();

                string messageText = String.Format("Access Point (\"{0}\") is updated!", tAccessPoint.Name);
                ucMessageBox.Show(MessageController.MessageType.Success, messageText);
            }
            else
            {
                string messageText = String.Format("Access Point (\"{0}\") is not updated!", tAccessPoint.Name);
                if (error.HasError)
                {
                    messageText += error.Message;
                }
                ucMessageBox.Show(MessageController.MessageType.Error, messageText);
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.btnUpdate_Click:UpdateAccessPoint error: " + error.Message);
                }
            }
        }

        /// <summary>
        /// Fills the detail fields from the access point chosen in the registered list.
        /// RefreshTerminalGridView calls it directly after first load, after registration and
        /// update, and from the DataBound handler.
        /// </summary>
        protected void ddlRegAccessPoint_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (null == ddlRegAccessPoint.SelectedItem)
            {
                return;
            }

            // An item with empty text clears the fields and resets the zone to its first entry;
            // the directional checkbox and antenna controls keep their state.
            if (ddlRegAccessPoint.SelectedItem.Text == string.Empty)
            {
                txtGateway.Text = string.Empty;
                txtIPAddress.Text = string.Empty;
                txtServerIP.Text = string.Empty;
                txtSubnetMask.Text = string.Empty;
                txtHardwareVersion.Text = string.Empty;
                txtProtocolVersion.Text = string.Empty;
                txtFirmwareVersion.Text = string.Empty;
                txtLastOnlineTime.Text = string.Empty;
                chkEnabled.Checked = false;
                if (ddlZoneName.Items.Count > 0)
                {
                    ddlZoneName.SelectedIndex = 0;
                }
                ucMessageBox.Visible = false;
                return;
            }

            RFIDService.Error error = new RFIDService.Error();
            RFIDService.AccessPoint tAccessPoint = WebService.RFIDWebService.GetAccessPointByMacAddr(ddlRegAccessPoint.SelectedValue.ToString(), ref error);
            // When the lookup fails, the fields keep their previous values and nothing is shown to
            // the user; only a flagged error is logged.
            if (null == tAccessPoint)
            {
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.ddlRegAccessPoint_SelectedIndexChanged:GetAccessPointByMacAddr error: " + error.Message);
                }
                return;
            }

            // The zone is matched by display text, while btnUpdate_Click reads the selected value
            // as a zone ID, so each zone item's text and value must refer to the same zone.
            // Without a match, the current selection stays.
            if (null != tAccessPoint.Zone)
            {
                for (int iCount=0; iCount < ddlZoneName.Items.Count; iCount++)
                {
                    ListItem tTmpItem = ddlZoneName.Items[iCount];
                    if ((null != tTmpItem) && (tAccessPoint.Zone.Name == tTmpItem.Text))
                    {
                        ddlZoneName.SelectedIndex = iCount;
                        break;
                    }
                } 
            }
            else if (ddlZoneName.Items.Count > 0)
            {
                ddlZoneName.SelectedIndex = 0;
            }

            txtGateway.Text = tAccessPoint.Gateway;
            txtIPAddress.Text = tAccessPoint.IPAddress;
            txtServerIP.Text = tAccessPoint.ServerIP;
            txtSubnetMask.Text = tAccessPoint.SubnetMask;
            txtHardwareVersion.Text = tAccessPoint.HardwareVersion.ToString();
            txtProtocolVersion.Text = tAccessPoint.ProtocolVersion.ToString();
            txtFirmwareVersion.Text = tAccessPoint.FirmwareVersion.ToString();
            // Formatted as year-month-day with 24-hour time to the second.
            txtLastOnlineTime.Text = string.Format("{0:yyyy-MM-dd HH:mm:ss}", tAccessPoint.LastOnlineTime);
            chkEnabled.Checked = tAccessPoint.Registered;
            chkDirectional.Checked = tAccessPoint.Directional;
            // Converts the stored 1-based antenna number to a 0-based index, so InAntenna 2
            // selects the second item; the outside label takes the text of the item at OutAntenna
            // minus one.
            ddlInsideRoomAnt.SelectedIndex = ((int)(tAccessPoint.InAntenna) - 1);
            lblOutsideRoomAnt.Text = ddlInsideRoomAnt.Items[(int)(tAccessPoint.OutAntenna) - 1].Text;
            ucMessageBox.Visible = false;
        }

        /// <summary>
        /// Reloads the detail fields so they match whichever item is selected after the list binds.
        /// </summary>
        protected void ddlRegAccessPoint_DataBound(object sender, EventArgs e)
        {
            RefreshTerminalGridView();
        }

        /// <summary>
        /// Only re-runs the selection handler of the registered list, which reloads the detail
        /// fields; it does no grid work of its own.
        /// </summary>
        private void RefreshTerminalGridView()
        {
            EventArgs e = new EventArgs();
            ddlRegAccessPoint_SelectedIndexChanged(this, e);
        }

        /// <summary>
        /// Shows the other of the first two antenna items as the outside antenna, mirroring the
        /// in/out pairing that btnUpdate_Click saves. With fewer than two items, or a selection
        /// past the second, the label stays unchanged.
        /// </summary>
        protected void ddlInsideRoomAnt_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (null != ddlInsideRoomAnt.SelectedItem)
            {
                if (ddlInsideRoomAnt.Items.Count > 1)
                {
                    if(ddlInsideRoomAnt.SelectedIndex == 0)
                        lblOutsideRoomAnt.Text = ddlInsideRoomAnt.Items[1].Text;
                    else if (ddlInsideRoomAnt.SelectedIndex == 1)
                        lblOutsideRoomAnt.Text = ddlInsideRoomAnt.Items[0].Text;
                }
            }
        }

        /// <summary>
        /// Enables the inside and outside antenna controls only while the directional box is
        /// checked.
        /// </summary>
        protected void chkDirectional_CheckedChanged(object sender, EventArgs e)
        {
            if (chkDirectional.Checked == true)
            {
                lblOutsideRoom.Enabled = true;
                lblOutsideRoomAnt.Enabled = true;
                lblInsideRoom.Enabled = true;
                ddlInsideRoomAnt.Enabled = true;
            }
            else
            {
                lblOutsideRoom.Enabled = false;
                lblOutsideRoomAnt.Enabled = false;
                lblInsideRoom.Enabled = false;
                ddlInsideRoomAnt.Enabled = false;
            }
        }
    }
}
