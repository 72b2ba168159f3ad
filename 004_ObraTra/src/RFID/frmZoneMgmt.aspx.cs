/*
 * Manages RFID zones on a web page: creating zones, linking terminals to them, searching or
 * listing them in a grid, and editing or deleting them, all through the RFID web service, with
 * terminal records taken from TerminalClass. The public list methods build the rows and drop-down
 * items that get bound, while the button and grid handlers check input, call the service, rebind
 * ZoneGridView and report the outcome in ucMessageBox or, inside the edit popup,
 * PopupMessageController. State passes between calls through Session. Search mode and text go from
 * btnFindZone_Click to GetZoneView, and the row ID from ZoneGridView_RowUpdating goes to
 * UpdateZone. Success flags go from DeleteZone and UpdateZone to the RowDeleted and RowUpdated
 * handlers, and ErrorMessage is written during binding and read back after DataBind. Service
 * errors are written to the log under "ControlPanel".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AccessManagerCore;
using ObraTra.Account;
using ObraTra.BelsaNixAccessManager;

namespace ObraTra.RFID
{
    public partial class frmZoneMgmt : System.Web.UI.Page
    {
        /// <summary>
        /// Hides the message box at the start of every request, so a message is visible only on the
        /// request whose handler calls Show.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            ucMessageBox.Visible = false;
        }

      

        /// <summary>
        /// Returns the terminals that have no zone yet. Terminals come from TerminalClass sorted by
        /// TerminalID ascending, and for each one the RFID service is asked for that terminal's
        /// zones, one call per terminal.
        /// </summary>
        public List<TerminalMap> GetAllTerminals()
        {
            AccessError accessError = new ObraTra.Account.AccessError();
            List<TerminalMap> terminalList = TerminalClass.GetAllTerminals("TerminalID", "asc", accessError);
            List<TerminalMap> terminalMapList = new System.Collections.Generic.List<AccessManagerCore.TerminalMap>();
            foreach (TerminalMap item in terminalList)
            {
                RFIDService.Error error = new ObraTra.RFIDService.Error();
                List<RFIDService.Zone> zoneList = new List<ObraTra.RFIDService.Zone>();
                RFIDService.Zone[] zones = WebService.RFIDWebService.GetZonesByTerminalID(item.TerminalID, out error);
                // A terminal is kept only when the reply is a non-null empty array with no error
                // flag. For example, [] keeps it, a one-zone array drops it, and a null reply
                // drops it as well, so a failing service yields an empty list.
                if (zones != null && zones.Count() <= 0 && !error.HasError)
                {
                    terminalMapList.Add(item);
                }
            }

            return terminalMapList;
        }

        /// <summary>
        /// Turns the unassigned terminals into Terminal objects with a combined label. For example,
        /// ID "T01" and name "Gate" give TerminalIDName "T01/Gate".
        /// </summary>
        public List<Terminal> GetAllTerminals2()
        {
            List<TerminalMap> terminalList = GetAllTerminals();
            List<Terminal> newTerminalList = new List<Terminal>();

            foreach (TerminalMap item in terminalList)
            {
                Terminal terminal = new Terminal()
                {   TerminalID = item.TerminalID,
                    TerminalName = item.TerminalName,
                    TerminalIDName = item.TerminalID + "/" + item.TerminalName
                };

                newTerminalList.Add(terminal);
            }

            return newTerminalList;
        }

        /// <summary>
        /// Copies every zone from the service into a list. On a null reply it logs the error if one
        /// is flagged and returns an empty list, so the caller never receives null.
        /// </summary>
        public List<ObraTra.RFIDService.Zone> GetAllZones()
        {
            ObraTra.RFIDService.Error error = new ObraTra.RFIDService.Error();
            List<ObraTra.RFIDService.Zone> zoneList = new List<ObraTra.RFIDService.Zone>();
            ObraTra.RFIDService.Zone[] zones = WebService.RFIDWebService.GetAllZones(out error);
            if (zones != null)
            {
                foreach (ObraTra.RFIDService.Zone item in zones)
                {
                    zoneList.Add(item);
                }
            }
            else
            {
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.GetAllZones:GetAllZones error: " + error.Message);
                }
            }

            return zoneList;
        }

        /// <summary>
        /// Creates a zone from the two text boxes. Both fields must be non-empty, and a duplicate
        /// check through ZoneExists runs before the insert.
        /// </summary>
        protected void btnAddNewZone_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtZoneName.Text) || string.IsNullOrEmpty(txtZoneDesc.Text))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "No new zone name or description is specified!");
                return;
            }

            ObraTra.RFIDService.Error error = new ObraTra.RFIDService.Error();
            ObraTra.RFIDService.Zone zone = new ObraTra.RFIDService.Zone();
            zone.Name = txtZoneName.Text;
            zone.Description = txtZoneDesc.Text;
            ObraTra.RFIDService.Zone returnZone = WebService.RFIDWebService.ZoneExists(zone, out error);
            // Any non-null reply counts as an existing zone and stops the insert. A null reply
            // goes on to InsertZone even when the check flagged an error, because that error is
            // only logged inside this branch.
            if (returnZone != null)
            {
                string content = string.Format("Zone with this name (\"{0}\") is already exists.", txtZoneName.Text);
                ucMessageBox.Show(MessageController.MessageType.Error, content);
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.btnAddNewZone_Click:ZoneExists error: " + error.Message);
                }

                return;
            }

            // Starts a fresh Error object so that a flag left by ZoneExists cannot be mistaken for
            // an insert failure.
            error = new ObraTra.RFIDService.Error();
            bool success = WebService.RFIDWebService.InsertZone(zone, out error);
            if (success)
            {
                // On success the zone drop-down is emptied, given a blank first item and rebound
                // so the new zone can be picked, and the grid is rebound to show it.
                ddlAllZones.Items.Clear();
                ddlAllZones.Items.Add(new ListItem("", ""));
                ddlAllZones.DataBind();
                ZoneGridView.DataBind();

                string content = string.Format("Zone is added successfully.", txtZoneName.Text);
                ucMessageBox.Show(MessageController.MessageType.Success, content);
            }
            else
            {
                // The service's message is appended to the user text only when the error flag is
                // set. A plain false return shows just the fixed text.
                string errorMsg = "Zone is not added. ";
                if (error.HasError)
                {
                    errorMsg += error.Message;
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.btnAddNewZone_Click:InsertZone error: " + error.Message);
                }

                ucMessageBox.Show(MessageController.MessageType.Error, errorMsg);
            }
        }

        /// <summary>
        /// Links the terminal picked in ddlTerminalID to the zone picked in ddlAllZones. The zone
        /// is found by its drop-down text through GetZoneByName, and its ZoneID comes from that
        /// reply.
        /// </summary>
        protected void btnAddTerminal_Click(object sender, EventArgs e)
        {
            if (ddlAllZones.SelectedItem == null)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "No zone is selected!");
                return;
            }

            if (ddlTerminalID.SelectedItem == null)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "No terminal ID is selected is specified!");
                return;
            }

            ObraTra.RFIDService.Error error = new ObraTra.RFIDService.Error();
            ObraTra.RFIDService.Zone zone = new ObraTra.RFIDService.Zone();
            zone.Name = ddlAllZones.SelectedItem.Text;
            zone.Description = txtZoneDesc.Text;

            // Turns search mode off, so the grid binding that follows lists all zones through
            // GetZoneView instead of one search result.
            Session["FindZone"] = false;

            string content;

            error = new ObraTra.RFIDService.Error();
            ObraTra.RFIDService.Zone returnZone = WebService.RFIDWebService.GetZoneByName(zone.Name, out error);
            if (returnZone == null)
            {
                content = string.Format("New zone with this name (\"{0}\") cannot be retrieved to associated with terminal.", txtZoneName.Text);
                ucMessageBox.Show(MessageController.MessageType.Error, content);
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.btnAddTerminal_Click:GetZoneByName error: " + error.Message);
                }

                return;
            }

            // An empty selected value, such as a blank item, skips the link step without showing
            // any message.
            if (!string.IsNullOrEmpty(ddlTerminalID.SelectedValue.ToString()))
            {
                AccessError accessError = new ObraTra.Account.AccessError();
                TerminalMap terminalInfo = TerminalClass.GetTerminalByTerminalID(ddlTerminalID.SelectedValue.ToString(), accessError);
                // The terminal counts as found only when TerminalClass returns it and reports no
                // error. Otherwise the not-found branch shows the selected ID.
                if (terminalInfo != null && accessError.NoErrorStatus)
                {
                    error = new ObraTra.RFIDService.Error();
                    ObraTra.RFIDService.TerminalZone terminalZone = new ObraTra.RFIDService.TerminalZone();
                    terminalZone.TerminalID = terminalInfo.TerminalID;
                    terminalZone.ZoneID = returnZone.ZoneID;
                    bool result = WebService.RFIDWebService.InsertTerminalZone(terminalZone, out error);
                    // Failure is either a false return or an error flag. The grid is rebound after
                    // both outcomes so the table shows the stored state.
                    if (!result || error.HasError)
                    {
                        string errorMsg = "Terminal is not added. ";
                        if (error.HasError)
                        {
                            errorMsg += error.Message;
                        }

                        ucMessageBox.Show(MessageController.MessageType.Error, errorMsg);
                        if (error.HasError)
                        {
                            AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.btnAddTerminal_Click:InsertTerminalZone error: " + error.Message);
                        }
                    }
                    else
                    {
                        content = string.Format("Zone is added successfully.", txtZoneName.Text);
                        ucMessageBox.Show(MessageController.MessageType.Success, content);
                    }

                    ZoneGridView.DataBind();
                }
                else
                {
                    string errorMsg = string.Format("Terminal ID (\"{0}\") is not found.", ddlTerminalID.SelectedValue.ToString());
                    if (error.HasError)
                    {
                        errorMsg += error.Message;
                    }

                    ucMessageBox.Show(MessageController.MessageType.Error, errorMsg);
                    // Only the TerminalClass error is logged here, and only when its status
                    // reports one.
                    if (!accessError.NoErrorStatus)
                    {
                        AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.btnAddTerminal_Click:GetTerminalByTerminalID error: " + accessError.ErrorMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the terminal IDs linked to a zone as Terminal objects that have only TerminalID
        /// set. A zoneID of -1 returns an empty list without a service call, and a null reply
        /// returns an empty list after logging any flagged error.
        /// </summary>
        public List<Terminal> GetTerminalIDsByZoneID(int zoneID)
        {
            ObraTra.RFIDService.Error error = new ObraTra.RFIDService.Error();
            List<Terminal> terminalList = new List<Terminal>();
            if (zoneID == -1)
            {
                return terminalList;
            }

            string[] terminalIDs = WebService.RFIDWebService.GetTerminalIDsByZoneID(zoneID, out error);
            if (terminalIDs != null)
            {
                foreach (string terminalID in terminalIDs)
                {
                    Terminal terminal = new Terminal();
                    terminal.TerminalID = terminalID;
                    terminalList.Add(terminal);
                }
            }
            else
            {
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.GetTerminalIDsByZoneID:GetTerminalIDsByZoneID error: " + error.Message);
                }
            }

            return terminalList;
        }

        /// <summary>
        /// Removes one terminal-zone link. The record that TerminalZoneExists returns is the one
        /// passed to DeleteTerminalZone, not the object built here. The method returns false when
        /// no link is found or the lookup flags an error, and otherwise returns
        /// DeleteTerminalZone's result.
        /// </summary>
        public bool DeleteTerminalID(string terminalID, int zoneID)
        {
            ObraTra.RFIDService.Error error = new ObraTra.RFIDService.Error();
            ObraTra.RFIDService.TerminalZone terminalZone = new ObraTra.RFIDService.TerminalZone();
            terminalZone.TerminalID = terminalID;
            terminalZone.ZoneID = zoneID;
            ObraTra.RFIDService.TerminalZone returnTerminalZone = WebService.RFIDWebService.TerminalZoneExists(terminalZone, out error);
            bool result = false;
            if (returnTerminalZone != null && !error.HasError)
            {
                error = new ObraTra.RFIDService.Error();
                result = WebService.RFIDWebService.DeleteTerminalZone(returnTerminalZone, out error);
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.DeleteTerminalID:DeleteTerminalZone error: " + error.Message);
                }
            }
            else
            {
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.DeleteTerminalID:TerminalZoneExists error: " + error.Message);
                }
            }

            return result;
        }

        protected void ZoneGridView_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // Stores the first cell, the zone ID, in session. UpdateZone receives only name and
            // description and reads the ID back from "ZoneIDUpdate".
            Session["ZoneIDUpdate"] = ZoneGridView.Rows[e.RowIndex].Cells[0].Text;
        }

        protected void ZoneGridView_RowUpdated(object sender, GridViewUpdatedEventArgs e)
        {
            // Reads the flag that UpdateZone writes. If the flag is missing,
            // Convert.ToBoolean(null) gives false, so the failure text is shown.
            bool success = Convert.ToBoolean(Session["ZoneGridView_RowUpdated_Success"]);
            if (success)
            {
                ucMessageBox.Show(MessageController.MessageType.Success, "Zone is updated successfully!");
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Zone fails to be updated!");
            }

            ZoneGridView.DataBind();
        }

        protected void ZoneGridView_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Places the row's first cell, the zone ID, into the data source's zoneID delete
            // parameter.
            dsZoneView.DeleteParameters["zoneID"].DefaultValue = ZoneGridView.Rows[e.RowIndex].Cells[0].Text;
        }

        protected void ZoneGridView_RowDeleted(object sender, GridViewDeletedEventArgs e)
        {
            // Reads the flag that DeleteZone writes. The grid is rebound only after a successful
            // delete.
            bool success = Convert.ToBoolean(Session["ZoneGridView_RowDeleted_Success"]);
            if (success)
            {
                ZoneGridView.DataBind();
                ucMessageBox.Show(MessageController.MessageType.Success, "Zone is deleted successfully!");
                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Error, "Zone fails to be deleted!");
        }

        /// <summary>
        /// Builds the grid rows. When FindZone is true it returns at most one row, for the zone
        /// named in txtFindZoneText. When the flag is false or unset it lists every zone. Problems
        /// are reported by writing Session["ErrorMessage"], which the find and show-all handlers
        /// read after DataBind, and an empty list is returned in those cases.
        /// </summary>
        public List<ZoneView> GetZoneView()
        {
            List<ZoneView> zoneViewList = new List<ZoneView>();
            
            if (Session["FindZone"] != null)
            {
                bool findZoneSession = Convert.ToBoolean(Session["FindZone"]);
                if (findZoneSession)
                {
                    String txtSearch = string.Empty;
                    if (Session["txtFindZoneText"] != null)
                    {
                        txtSearch = Session["txtFindZoneText"].ToString();
                    }

                    // For example, with FindZone true and no saved search text, the list comes
                    // back empty with "No zone name is specified!" and the service is not called.
                    if (string.IsNullOrEmpty(txtSearch))
                    {
                        string errorMsg = "No zone name is specified!";
                        Session["ErrorMessage"] = errorMsg;
                        return zoneViewList;
                    }
                    //RFID call to get zone by name
                    ObraTra.RFIDService.Error error = new ObraTra.RFIDService.Error();
                    ObraTra.RFIDService.Zone returnZone = WebService.RFIDWebService.GetZoneByName(txtSearch, out error);
                    if (returnZone == null)
                    {
                        string errorMsg = string.Format("Zone (\"{0}\") cannot be retrieved", txtSearch);
                        Session["ErrorMessage"] = errorMsg;
                        if (error.HasError)
                        {
                            AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.GetZoneView:GetZoneByName error: " + error.Message);
                        }

                        return zoneViewList;
                    }

                    ZoneView zoneView = new ZoneView();
                    zoneView.ZoneID = returnZone.ZoneID;
                    zoneView.Name = returnZone.Name;
                    zoneView.Description = returnZone.Description;

                    error = new ObraTra.RFIDService.Error();
                    string[] terminalIDs = WebService.RFIDWebService.GetTerminalIDsByZoneID(returnZone.ZoneID, out error);
                    // Only the first linked terminal ID is shown. A zone with no terminal, or
                    // whose lookup fails, keeps TerminalID at its default.
                    if (terminalIDs != null && terminalIDs.Count() > 0)
                    {
                        zoneView.TerminalID = terminalIDs[0];
                    }

                    zoneViewList.Add(zoneView);

                    return zoneViewList;
                }
            }

            // Listing mode: a null reply from GetAllZones sets the "No zone is retrieved" error,
            // while an empty array gives an empty list with no error text.
            ObraTra.RFIDService.Error allError = new ObraTra.RFIDService.Error();
            ObraTra.RFIDService.Zone[] returnZoneArray = WebService.RFIDWebService.GetAllZones(out allError);
            if (returnZoneArray == null)
            {
                string errorMsg = "No zone is retrieved";
                Session["ErrorMessage"] = errorMsg;
                if (allError.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.GetZoneView:GetAllZone error: " + allError.Message);
                }

                return zoneViewList;
            }

            foreach (ObraTra.RFIDService.Zone item in returnZoneArray)
            {
                ZoneView zoneView = new ZoneView();
                zoneView.ZoneID = item.ZoneID;
                zoneView.Name = item.Name;
                zoneView.Description = item.Description;

                // Makes one service call per zone. A failure here only leaves that row's
                // TerminalID unset and is not logged.
                RFIDService.Error error = new ObraTra.RFIDService.Error();
                string[] terminalIDs = WebService.RFIDWebService.GetTerminalIDsByZoneID(item.ZoneID, out error);
                if (terminalIDs != null && terminalIDs.Count() > 0)
                {
                    zoneView.TerminalID = terminalIDs[0];
                }

                zoneViewList.Add(zoneView);
            }
            
            return zoneViewList;
        }

        /// <summary>
        /// Turns search mode on and rebinds the grid. ErrorMessage is cleared before DataBind, so
        /// any text found afterwards comes from this binding. Without error text, the grid's row
        /// count decides between the two success messages.
        /// </summary>
        protected void btnFindZone_Click(object sender, EventArgs e)
        {
            Session["FindZone"] = true;
            Session["ShowAllZones"] = false;
            // A blank search box leaves the previous search text in session, so the earlier name
            // is searched again. With no saved text, GetZoneView reports that no name was given.
            if (!string.IsNullOrEmpty(txtFindZone.Text))
            {
                Session["txtFindZoneText"] = txtFindZone.Text;
            }

            Session["ErrorMessage"] = string.Empty;

            ZoneGridView.DataBind();
            if (Session["ErrorMessage"] != null)
            {
                string content = Session["ErrorMessage"] as string;
                if (!string.IsNullOrEmpty(content))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, content);
                }
                else
                {
                    if (ZoneGridView.Rows.Count > 0)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Success, "Zone(s) have been successfully retrieved!");
                    }
                    else
                    {
                        ucMessageBox.Show(MessageController.MessageType.Success, "No zone is retrieved!");
                    }
                }
            }

            // Clearing the text after reporting keeps this binding's error from being shown again
            // by a later request.
            Session["ErrorMessage"] = string.Empty;
        }

        protected void btnShowAllZones_Click(object sender, EventArgs e)
        {
            // Follows the same sequence as btnFindZone_Click, but with search mode off, so
            // GetZoneView lists every zone and the search text is not used.
            Session["FindZone"] = false;
            Session["ShowAllZones"] = true;
            Session["ErrorMessage"] = string.Empty;
            
            ZoneGridView.DataBind();
            if (Session["ErrorMessage"] != null)
            {
                string content = Session["ErrorMessage"] as string;
                if (!string.IsNullOrEmpty(content))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, content);
                }
                else
                {
                    if (ZoneGridView.Rows.Count > 0)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Success, "Zone(s) have been successfully retrieved!");
                    }
                    else
                    {
                        ucMessageBox.Show(MessageController.MessageType.Success, "No zone is retrieved!");
                    }
                }
            }

            Session["ErrorMessage"] = string.Empty;
        }

        /// <summary>
        /// Deletes the zone with the given ID after fetching it with GetZoneByID. The success flag
        /// is reset to false first, so any early exit is reported as a failure by
        /// ZoneGridView_RowDeleted. The flag becomes true only when DeleteZone returns true with no
        /// error. Errors go to ErrorMessage and the log.
        /// </summary>
        public bool DeleteZone(int zoneID)
        {
            Session["ZoneGridView_RowDeleted_Success"] = false;
            ObraTra.RFIDService.Error error = new ObraTra.RFIDService.Error();
            ObraTra.RFIDService.Zone returnZone = WebService.RFIDWebService.GetZoneByID(zoneID, out error);
            if (returnZone != null && !error.HasError)
            {
                error = new ObraTra.RFIDService.Error();
                bool result = WebService.RFIDWebService.DeleteZone(returnZone, out error);
                if (result && !error.HasError)
                {
                    Session["ZoneGridView_RowDeleted_Success"] = true;
                    return true;
                }
                
                if (error.HasError)
                {
                    Session["ErrorMessage"] = "frmZoneMgmt.DeleteZone error:" + error.Message;
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.DeleteZone:DeleteAsset error: " + error.Message);
                }
            }
            else
            {
                if (error.HasError)
                {
                    Session["ErrorMessage"] = "frmZoneMgmt.DeleteZone error:" + error.Message;
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.DeleteZone:GetZoneByID error: " + error.Message);
                }
            }

            return false;
        }

        /// <summary>
        /// Updates the zone whose ID ZoneGridView_RowUpdating stored, using the name and
        /// description passed in. The success flag is reset first. A missing or non-numeric ID
        /// stops before any service call; for example, "abc" makes the conversion throw, so the
        /// error text is set and false is returned.
        /// </summary>
        public bool UpdateZone(string Name, string Description)
        {
            Session["ZoneGridView_RowUpdated_Success"] = false;
            ObraTra.RFIDService.Error error = new ObraTra.RFIDService.Error();
            int zoneID = -1;
            if (Session["ZoneIDUpdate"] != null)
            {
                try
                {
                    zoneID = Convert.ToInt32(Session["ZoneIDUpdate"]);
                }
                catch (System.Exception)
                {
                    Session["ErrorMessage"] = "frmZoneMgmt.UpdateZone error: Cannot convert to integer";
                    return false;
                }
            }
            else
            {
                Session["ErrorMessage"] = "frmZoneMgmt.UpdateZone error: ZoneIDUpdate is null";
                return false;
            }

            // Fetches the stored zone and changes only Name and Description, so all its other
            // fields are sent back to UpdateZone exactly as they were fetched.
            ObraTra.RFIDService.Zone returnZone = WebService.RFIDWebService.GetZoneByID(zoneID, out error);
            if (returnZone != null && !error.HasError)
            {
                error = new ObraTra.RFIDService.Error();
                returnZone.Name = Name;
                returnZone.Description = Description;
                bool result = WebService.RFIDWebService.UpdateZone(returnZone, out error);
                if (result && !error.HasError)
                {
                    Session["ZoneGridView_RowUpdated_Success"] = true;
                    return true;
                }
                else
                {
                    if (error.HasError)
                    {
                        Session["ErrorMessage"] = "frmZoneMgmt.UpdateZone error:" + error.Message;
                        AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.UpdateZone:UpdateZone error: " + error.Message);
                    }
                }
            }
            else
            {
                if (error.HasError)
                {
                    Session["ErrorMessage"] = "frmZoneMgmt.UpdateZone error:" + error.Message;
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.UpdateZone:GetZoneByID error: " + error.Message);
                }
            }

            return false;
        }

        /// <summary>
        /// Saves the edit popup. Name and description must be non-empty, and the zone ID text must
        /// convert to an integer, otherwise a generic failure appears in the popup. The zone is
        /// then fetched, changed and updated in the same way as in UpdateZone, after which its
        /// terminal link may be swapped.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtPopName.Text) || string.IsNullOrEmpty(txtPopDesc.Text))
            {
                PopupMessageController.Show(MessageController.MessageType.Error, "Zone name or description is not specified!");
                return;
            }

            RFIDService.Error error = new ObraTra.RFIDService.Error();
            int zoneID = -1;
            if (!string.IsNullOrEmpty(txtPopZoneID.Text))
            {
                try
                {
                    zoneID = Convert.ToInt32(txtPopZoneID.Text);
                }
                catch (System.Exception)
                {
                    PopupMessageController.Show(MessageController.MessageType.Error, "Zone fails to be updated!");
                    return;
                }
            }
            else
            {
                PopupMessageController.Show(MessageController.MessageType.Error, "Zone fails to be updated!");
                return;
            }    
            
            RFIDService.Zone returnZone = WebService.RFIDWebService.GetZoneByID(zoneID, out error);
            if (returnZone != null && !error.HasError)
            {
                error = new ObraTra.RFIDService.Error();
                returnZone.Name = txtPopName.Text;
                returnZone.Description = txtPopDesc.Text;
                bool result = WebService.RFIDWebService.UpdateZone(returnZone, out error);
                if (result && !error.HasError)
                {
                    PopupMessageController.Show(MessageController.MessageType.Success, "Zone is updated successfully!");

                    // Update for associated terminalID
                    error = new ObraTra.RFIDService.Error();
                    string[] returnTerminalIDs = WebService.RFIDWebService.GetTerminalIDsByZoneID(returnZone.ZoneID, out error);
                    // The terminal step runs only when the zone already has a terminal and the
                    // first one differs from a non-blank popup selection. Results of the terminal
                    // calls are not reported.
                    if (returnTerminalIDs != null && returnTerminalIDs.Count() > 0 && !string.IsNullOrEmpty(ddlPopTerminal.SelectedItem.Text) && returnTerminalIDs[0] != ddlPopTerminal.SelectedItem.Text)
                    {
                        // The old link is deleted only if TerminalZoneExists finds it, and the new
                        // one is inserted only after that delete succeeds. For example, a zone
                        // linked to T01 with T02 picked loses (zone, T01) and gains (zone, T02).
                        RFIDService.TerminalZone terminalZone = new ObraTra.RFIDService.TerminalZone();
                        terminalZone.ZoneID = returnZone.ZoneID;
                        terminalZone.TerminalID = returnTerminalIDs[0];
                        error = new ObraTra.RFIDService.Error();
                        RFIDService.TerminalZone returnTerminalZone = WebService.RFIDWebService.TerminalZoneExists(terminalZone, out error);
                        if (returnTerminalZone != null && !error.HasError)
                        {
                            error = new ObraTra.RFIDService.Error();
                            result = WebService.RFIDWebService.DeleteTerminalZone(returnTerminalZone, out error);
                            if (result && !error.HasError)
                            {
                                error = new ObraTra.RFIDService.Error();
                                RFIDService.TerminalZone addTerminalZone = new ObraTra.RFIDService.TerminalZone();
                                addTerminalZone.ZoneID = returnZone.ZoneID;
                                addTerminalZone.TerminalID = ddlPopTerminal.SelectedItem.Text;
                                WebService.RFIDWebService.InsertTerminalZone(addTerminalZone, out error);
                            }
                        }
                    }
                    ZoneGridView.DataBind();

                    return;
                }
                else
                {
                    // On the error-flag path the popup shows a generic failure and the service
                    // message goes to the log.
                    if (error.HasError)
                    {
                        PopupMessageController.Show(MessageController.MessageType.Error, "Zone fails to be updated!");
                        AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.UpdateZone:UpdateZone error: " + error.Message);
                        return;
                    }
                }
            }
            else
            {
                if (error.HasError)
                {
                    PopupMessageController.Show(MessageController.MessageType.Error, "Zone fails to be updated!");
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmZoneMgmt.UpdateZone:GetZoneByID error: " + error.Message);
                }
            }
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fills the edit popup from the chosen row, whose cells 0 to 3 hold zone ID, name,
        /// description and terminal ID. Name and description are HTML-decoded because grid cells
        /// hold encoded text. The modal popup is then opened.
        /// </summary>
        protected void ZoneGridView_RowSelecting(object sender, GridViewSelectEventArgs e)
        {
            this.txtPopZoneID.Text = ZoneGridView.Rows[e.NewSelectedIndex].Cells[0].Text;
            this.txtPopName.Text = HttpUtility.HtmlDecode(ZoneGridView.Rows[e.NewSelectedIndex].Cells[1].Text);
            this.txtPopDesc.Text = HttpUtility.HtmlDecode(ZoneGridView.Rows[e.NewSelectedIndex].Cells[2].Text);
            // A GridView renders an empty cell as "&nbsp;", so that text is turned back into an
            // empty description.
            if (ZoneGridView.Rows[e.NewSelectedIndex].Cells[2].Text == "&nbsp;")
            {
                this.txtPopDesc.Text = string.Empty;
            }

            // The terminal cell gets the same blank-cell handling, so a zone with no terminal
            // gives an empty terminalID.
            string terminalID = ZoneGridView.Rows[e.NewSelectedIndex].Cells[3].Text;
            if (terminalID == "&nbsp;")
            {
                terminalID = string.Empty;
            }
            // Terminals without a zone are offered, plus the row's own terminal. A blank first
            // entry lets nothing be selected.
            List<TerminalMap> terminalList = GetAllTerminals();
            // For example, with unassigned terminal T03 and row terminal T01, the items become "",
            // "T03", "T01" and T01 is selected. If there are no unassigned terminals and the row
            // has no terminal, the drop-down keeps its earlier items.
            if (terminalList != null && (terminalList.Count > 0 || !string.IsNullOrEmpty(terminalID)))
            {
                ddlPopTerminal.Items.Clear();
                ddlPopTerminal.Items.Add("");
                foreach (TerminalMap item in terminalList)
                {
                    ddlPopTerminal.Items.Add(item.TerminalID);
                }
                if (!string.IsNullOrEmpty(terminalID))
                {
                    ddlPopTerminal.Items.Add(terminalID);
                }
                // The first item whose text matches wins. An empty terminalID matches the blank
                // item at index 0.
                for (int i = 0; i < ddlPopTerminal.Items.Count; i++)
                {
                    if (terminalID == ddlPopTerminal.Items[i].Text)
                    {
                        ddlPopTerminal.SelectedIndex = i;
                        break;
                    }
                }
            }

            // Hides the popup's message control before the popup opens, so a message from an
            // earlier popup save is not shown again.
            PopupMessageController.Visible = false;
            mdlPopup.Show();
        }
      
    }
}
