/*
 * Backs an asset management page: it lists assets, finds one by name, adds, edits and deletes
 * assets, and links or unlinks assets and tags. All of this goes through calls on
 * WebService.RFIDWebService, which report failure through a ref Error object. GetAssetView builds
 * the asset rows from session keys that the button handlers set before rebinding AssetGridView.
 * The handlers clear Session["ErrorMessage"], call DataBind, then read that key back to choose an
 * error or success message, so code that runs during binding reports problems by writing that key.
 * Row update and delete take the asset ID from cell 0 of the row and return their outcome through
 * the AssetGridView_RowUpdated_Success and AssetGridView_RowDeleted_Success session flags, which
 * the RowUpdated and RowDeleted handlers read. Selecting a row copies its cells into a modal
 * popup, whose Update button saves the fields and can move the asset's tag association.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObraTra.RFIDService;
using ObraTra.Account;

/// <summary>
/// Asset management
/// </summary>
namespace ObraTra.RFID
{
    public partial class frmAssetMgmt : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Copies the service's tag types into a list. It never returns null: when the service
        /// returns null or flags an error, the list comes back empty. The failure is logged only
        /// when the error flag is set.
        /// </summary>
        public List<TagType> GetAllTagTypes()
        {
            Error error = new Error();
            List<TagType> rs = new List<TagType>();
            TagType[] r = WebService.RFIDWebService.GetAllTagTypes(ref error);
            if (r != null && !error.HasError)
            {
                foreach (TagType t in r)
                {
                    rs.Add(t);
                }
               
            }
            else if (error.HasError)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.GetAllTagTypes:GetAllTagTypes error: " + error.Message);
            }
            return rs;
        }

        /// <summary>
        /// Follows the same pattern as GetAllTagTypes for unregistered tags. A null result with no
        /// error flag gives an empty list and writes no log entry.
        /// </summary>
        public List<Tag> GetAllUnregTags()
        {
            Error error = new Error();
            List<Tag> rs = new List<Tag>();
            Tag[] r = WebService.RFIDWebService.GetAllUnregTags(ref error);
            if (r != null && !error.HasError)
            {
                foreach (Tag t in r)
                {
                    rs.Add(t);
                }
                
            }
            else if (error.HasError)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.GetAllUnregTags:GetAllUnregTags error: " + error.Message);
            }
            return rs;
        }

        /// <summary>
        /// Unlike the two methods above, a non-null array is used even when the error flag is set.
        /// A log entry is written only when the array is null and an error was flagged.
        /// </summary>
        public List<AccessPoint> GetAllRegAccessPoints()
        {
            Error error = new Error();
            List<AccessPoint> rs = new List<AccessPoint>();
            AccessPoint[] r = WebService.RFIDWebService.GetAllRegAccessPoints(ref error);
            if (r != null)
            {
                foreach (AccessPoint ap in r)
                {
                    rs.Add(ap);
                }
            }
            else if (error.HasError)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.GetAllRegAccessPoints:GetAllRegAccessPoints error: " + error.Message);
            }
            return rs;
        }

        /// <summary>
        /// Picks one of four queries from session state, in this order: a name search when
        /// FindAsset is true, then the ShowAsset mode ("Selected Tag", "Selected User" or "All").
        /// Each asset is turned into a row by FillAssetView. On a failure it writes
        /// Session["ErrorMessage"] and returns the list it has so far, which is always empty at
        /// those points. For example, FindAsset false, ShowAsset "Selected Tag" and tag text "T1"
        /// leads to GetTagByName("T1"), then GetAssetsByTagID with that tag's TagID.
        /// </summary>
        public List<AssetView> GetAssetView()
        {
            List<AssetView> assetViews = new List<AssetView>();
            // The name search wins over any ShowAsset value, so btnShowAllAsset must set FindAsset
            // to false before the mode is used.
            if (Session["FindAsset"] != null)
            {
                bool FindAsset = Convert.ToBoolean(Session["FindAsset"]);
                if (FindAsset == true)
                {
                    string name = string.Empty;
                    if (Session["txtFindAssetNameText"] != null)
                    {
                        name = Session["txtFindAssetNameText"].ToString();
                    }
                    // A blank search name yields an empty list plus a message; the service is not
                    // called.
                    if (string.IsNullOrEmpty(name) == true)
                    {
                        string er = "No asset name is specified!";
                        Session["ErrorMessage"] = er;
                        return assetViews;
                    }
                    else
                    {
                        Error error = new Error();
                        Asset asset = WebService.RFIDWebService.GetAssetByName(name, ref error);
                        // A name lookup returns at most one asset, so this branch yields zero or
                        // one row.
                        if (asset == null)
                        {
                            string er = string.Format("Asset (\"{0}\") cannot be retrieved", name);
                            Session["ErrorMessage"] = er;
                            if (error.HasError)
                            {
                                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.GetAssetView:GetAssetByName error: " + error.Message);
                            }
                            return assetViews;
                        }
                        else
                        {
                            AssetView assetView = new AssetView();
                            FillAssetView(assetView, asset);
                            assetViews.Add(assetView);
                            return assetViews;
                        }
                    }
                }
            }
            // A missing or empty ShowAsset value falls back to listing all assets.
            string show = string.Empty;
            if (Session["ShowAsset"] != null)
            {
                show = Session["ShowAsset"].ToString();
            }
            if (string.IsNullOrEmpty(show) == true)
            {
                show = "All";
            }

            string tag = string.Empty;
            if (Session["txtSelectedTagInAssetViewText"] != null)
            {
                tag = Session["txtSelectedTagInAssetViewText"].ToString();
            }
            // "Selected Tag" needs the tag text. Without it, the list stays empty and a message is
            // set.
            if (show == "Selected Tag" && string.IsNullOrEmpty(tag) == true)
            {
                string er = "Tag is not specified!";
                Session["ErrorMessage"] = er;
                return assetViews;
            }
            else if (show == "Selected Tag" && !string.IsNullOrEmpty(tag))
            {
                Error error = new Error();
                Tag t = WebService.RFIDWebService.GetTagByName(tag, ref error);
                if (t == null)
                {
                    string er = string.Format("Tag (\"{0}\") cannot be retrieved!", tag);
                    Session["ErrorMessage"] = er;
                    if (error.HasError)
                    {
                        AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.GetAssetView:GetTagByName error: " + error.Message);
                    }
                    return assetViews;
                }
                else
                {
                    // A fresh Error is created so that the flag left by the tag lookup is not read
                    // as a failure of this call.
                    error = new Error();
                    Asset[] assets = WebService.RFIDWebService.GetAssetsByTagID(t.TagID, ref error);
                    // A null result gives an empty list with no ErrorMessage, so the caller
                    // reports "No asset is retrieved" rather than an error.
                    if (assets != null)
                    {
                        foreach (Asset asset in assets)
                        {
                            AssetView assetView = new AssetView();
                            FillAssetView(assetView, asset);
                            assetViews.Add(assetView);
                        }
                    }
                    else if (error.HasError)
                    {
                        AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.GetAssetView:GetAssetsByTagID error: " + error.Message);
                    }
                    return assetViews;
                }

            }
            else
            {
                // The user text is read only after the tag branches are ruled out, and it matters
                // only in "Selected User" mode.
                string user = string.Empty;
                if (Session["txtSelectedUserInAssetViewText"] != null)
                {
                    user = Session["txtSelectedUserInAssetViewText"].ToString();
                }
                if (show == "Selected User" && string.IsNullOrEmpty(user) == true)
                {
                    string er = "User ID is not specified!";
                    Session["ErrorMessage"] = er;
                    return assetViews;
                }
                else
                {
                    if (show == "Selected User" && !string.IsNullOrEmpty(user))
                    {
                        Error error = new Error();
                        Asset[] assets = WebService.RFIDWebService.GetAssetsByUserID(user, ref error);
                        if (assets != null)
                        {
                            foreach (Asset asset in assets)
                            {
                                AssetView assetView = new AssetView();
                                FillAssetView(assetView, asset);
                                assetViews.Add(assetView);
                            }
                        }
                        else if (error.HasError)
                        {
                            AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.GetAssetView:GetAssetsByUserID error: " + error.Message);
                        }
                        return assetViews;
                    }
                    else
                    {
                        if (show == "All")
                        {
                            Error error = new Error();
                            Asset[] assets = WebService.RFIDWebService.GetAllAssets(ref error);
                            // Only a null array counts as a failure here. An empty array returns
                            // an empty list without setting any message.
                            if (assets == null)
                            {
                                string er = "No asset is retrieved";
                                Session["ErrorMessage"] = er;
                                if (error.HasError)
                                {
                                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.GetAssetView:GetAllAssets error: " + error.Message);
                                }
                                return assetViews;
                            }
                            else
                            {
                                foreach (Asset asset in assets)
                                {
                                    AssetView assetView = new AssetView();
                                    FillAssetView(assetView, asset);
                                    assetViews.Add(assetView);
                                }
                                return assetViews;
                            }

                        }
                        else
                        {
                            // Any ShowAsset value other than the three modes above yields an empty
                            // list and no message.
                            return assetViews;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills one display row from an asset. Two more service calls are made per asset: one for
        /// its tags and one for its user IDs. Their Error objects are not inspected, so a failed
        /// lookup leaves the Tag or Users text empty.
        /// </summary>
        private void FillAssetView(AssetView assetView, Asset asset)
        {
            assetView.AssetID = asset.AssetID;
            assetView.Name = asset.Name;
            assetView.Description = asset.Description;
            assetView.Active = asset.Active;
            Error error = new Error();
            Tag[] tags = WebService.RFIDWebService.GetTagsByAssetID(asset.AssetID, ref error);
            // Only the first tag is shown. An asset with several tags displays only the name of
            // tags[0].
            if (tags != null && tags.Count() > 0)
            {
                assetView.Tag = tags[0].Name;
            }
            else
            {
                assetView.Tag = string.Empty;
            }
            error = new Error();
            string[] users = WebService.RFIDWebService.GetUserIDsByAssetID(asset.AssetID, ref error);
            // Users starts empty so that the += below does not build on a previous value.
            assetView.Users = string.Empty;
            if (users != null && users.Count() > 0)
            {
                foreach ( string user in users)
                {
                    assetView.Users += user + ",";
                }
                if (assetView.Users.Length > 0)
                {
                    // Drops the trailing comma. For example, ["u1","u2"] builds "u1,u2," and
                    // becomes "u1,u2".
                    assetView.Users = assetView.Users.Substring(0, assetView.Users.Length - 1);
                }
            }
        }

        /// <summary>
        /// Starts a name search: it sets FindAsset, rebinds the grid, then chooses a message from
        /// what the binding left in ErrorMessage and from the grid's row count.
        /// </summary>
        protected void btnFindAsset_Click(object sender, EventArgs e)
        {
            Session["FindAsset"] = true;
            // An empty box leaves the previously stored search name in place.
            if (!string.IsNullOrEmpty(txtFindAssetName.Text))
            {
                Session["txtFindAssetNameText"] = txtFindAssetName.Text;
            }
            // Cleared before binding so that a message left by an earlier request is not shown as
            // this search's result.
            Session["ErrorMessage"] = string.Empty;
            AssetGridView.DataBind();
            if (Session["ErrorMessage"] != null)
            {
                string er = Session["ErrorMessage"] as string;
                if (!string.IsNullOrEmpty(er))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, er);
                }
                else
                {
                    // With no error, the row count decides between the found and the nothing-found
                    // message. Both are shown as Success.
                    if (AssetGridView.Rows.Count > 0)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Success, "Asset(s) have been successfully retrieved!");
                    }
                    else
                    {
                        ucMessageBox.Show(MessageController.MessageType.Success, "No asset is retrieved!");
                    }
                }
            }
            // Cleared again so that the next binding starts without this message.
            Session["ErrorMessage"] = string.Empty;

        }

        /// <summary>
        /// Deletes in two steps: it fetches the asset by ID, then passes that object to the delete
        /// call. It returns true only when the delete reports success with no error flag. The
        /// outcome is also stored in the session flag that AssetGridView_RowDeleted reads.
        /// </summary>
        public bool DeleteAsset(int assetID)
        {
            // Set to false first, so every exit path other than full success leaves the flag false
            // for the RowDeleted handler.
            Session["AssetGridView_RowDeleted_Success"] = false;
            Error error = new Error();
            Asset asset = WebService.RFIDWebService.GetAssetByID(assetID, ref error);
            if (asset != null && !error.HasError)
            {
                error = new Error();
                bool r = WebService.RFIDWebService.DeleteAsset(asset, ref error);
                if (r && !error.HasError)
                {
                    Session["AssetGridView_RowDeleted_Success"] = true;
                    return true;
                }
                else if (error.HasError)
                {
                    Session["ErrorMessage"] = "frmAssetMgmt.DeleteAsset error:" + error.Message;
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.DeleteAsset:DeleteAsset error: " + error.Message);
                }
            }
            else if (error.HasError)
            {
                Session["ErrorMessage"] = "frmAssetMgmt.DeleteAsset error:" + error.Message;
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.DeleteAsset:GetAssetByID error: " + error.Message);
            }
            return false;
        }

        /// <summary>
        /// Changes only Name and Description of the asset fetched by the ID that
        /// AssetGridView_RowUpdating stored in the session; Active and the other fields keep their
        /// fetched values. The outcome goes both to the return value and to the
        /// AssetGridView_RowUpdated_Success flag.
        /// </summary>
        public bool UpdateAsset(string Name, string Description)
        {
            // Starts as false so that the early returns for a missing or non-numeric ID also read
            // as failure.
            Session["AssetGridView_RowUpdated_Success"] = false;
            Error error = new Error();
            int assetID = -1;
            // The cell text is converted to an integer. Text that is not a number, such as
            // "&nbsp;", throws and is reported as a conversion error.
            if (Session["AssetIDUpdate"] != null)
            {
                try
                {
                    // For example, a stored cell text of "42" converts to 42.
                    assetID = Convert.ToInt32(Session["AssetIDUpdate"]);
                }
                catch (Exception)
                {
                    Session["ErrorMessage"] = "frmAssetMgmt.UpdateAsset error: Cannot convert to integer";
                    return false;
                }
            }
            else
            {
                Session["ErrorMessage"] = "frmAssetMgmt.UpdateAsset error: AssetIDUpdate is null";
                return false;
            }
            Asset asset = WebService.RFIDWebService.GetAssetByID(assetID, ref error);
            if (asset != null && !error.HasError)
            {
                error = new Error();
                asset.Name = Name;
                asset.Description = Description;
                bool r = WebService.RFIDWebService.UpdateAsset(asset, ref error);
                if (r && !error.HasError)
                {
                    Session["AssetGridView_RowUpdated_Success"] = true;
                    return true;
                }
                else if (error.HasError)
                {
                    Session["ErrorMessage"] = "frmAssetMgmt.UpdateAsset error:" + error.Message;
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.UpdateAsset:UpdateAsset error: " + error.Message);
                }
            }
            else if (error.HasError)
            {
                Session["ErrorMessage"] = "frmAssetMgmt.UpdateAsset error:" + error.Message;
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.UpdateAsset:GetAssetByID error: " + error.Message);

            }
            return false;

        }

        /// <summary>
        /// Stores the row's first cell text for UpdateAsset. It is kept as text and converted to a
        /// number there.
        /// </summary>
        protected void AssetGridView_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            Session["AssetIDUpdate"] = AssetGridView.Rows[e.RowIndex].Cells[0].Text;
        }

        /// <summary>
        /// Shows the outcome from the session flag, then rebinds so the grid shows the stored
        /// values. A missing flag converts to false and is shown as a failure.
        /// </summary>
        protected void AssetGridView_RowUpdated(object sender, GridViewUpdatedEventArgs e)
        {
                bool success = Convert.ToBoolean(Session["AssetGridView_RowUpdated_Success"]);
                if (success)
                {
                    ucMessageBox.Show(MessageController.MessageType.Success, "Asset is updated successfully!");
                }
                else
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "Asset fails to be updated!");
                }
                AssetGridView.DataBind();
        }

        /// <summary>
        /// Copies the row's first cell text into the data source's assetID delete parameter before
        /// the delete runs.
        /// </summary>
        protected void AssetGridView_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            dsAssetView.DeleteParameters["assetID"].DefaultValue = AssetGridView.Rows[e.RowIndex].Cells[0].Text;
        }

        /// <summary>
        /// Rebinds only on success; after a failure the grid is left as it is and only the error is
        /// shown.
        /// </summary>
        protected void AssetGridView_RowDeleted(object sender, GridViewDeletedEventArgs e)
        {
            bool success = Convert.ToBoolean(Session["AssetGridView_RowDeleted_Success"]);
            if (success)
            {
                AssetGridView.DataBind();
                ucMessageBox.Show(MessageController.MessageType.Success, "Asset is deleted successfully!");
                return;
            }
            ucMessageBox.Show(MessageController.MessageType.Error, "Asset fails to be deleted!");

        }

        /// <summary>
        /// Links the asset and the tag named in the two text boxes. Both are looked up by name, an
        /// existing link is refused, and then a new link record is inserted. Each failed step logs
        /// the error when one is flagged, shows a message and stops.
        /// </summary>
        protected void btnAssociateAssetWithTag_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtSelectedAsset.Text)
                || string.IsNullOrEmpty(txtSelectedTag.Text))
            {
                string er = "Asset or tag is not specified!";
                ucMessageBox.Show(MessageController.MessageType.Error, er);
                return;
            }
            Error error = new Error();
            Asset asset = WebService.RFIDWebService.GetAssetByName(txtSelectedAsset.Text, ref error);
            if (asset == null)
            {
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.btnAssociateAssetWithTag_Click:GetAssetByName error: " + error.Message);
                }
                string er = string.Format("Asset (\"{0}\") fails to be retrieved!", txtSelectedAsset.Text);
                ucMessageBox.Show(MessageController.MessageType.Error, er);
                return;
            }
            error = new Error();
            Tag tag = WebService.RFIDWebService.GetTagByName(txtSelectedTag.Text, ref error);
            if (tag == null)
            {
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.btnAssociateAssetWithTag_Click:GetTagByName error: " + error.Message);
                }
                string er = string.Format("Tag (\"{0}\") fails to be retrieved", txtSelectedTag.Text);
                ucMessageBox.Show(MessageController.MessageType.Error, er);
                return;
            }
            error = new Error();
            TagAsset tagAsset = new TagAsset();
            tagAsset.AssetID = asset.AssetID;
            tagAsset.TagID = tag.TagID;
            // A non-null result means the pair is already linked. An error flagged by this check
            // is logged, but the same already-linked message is shown.
            TagAsset existTagAsset = WebService.RFIDWebService.TagAssetExists(tagAsset, ref error);
            if (existTagAsset != null)
            {
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.btnAssociateAssetWithTag_Click:TagAssetExists error: " + error.Message);
                }
                string er = string.Format("Tag and asset are already associated!");
                ucMessageBox.Show(MessageController.MessageType.Error, er);
                return;
            }
            error = new Error();
            // A new TagAsset holding only the two IDs is sent to the insert.
            tagAsset = new TagAsset();
            tagAsset.AssetID = asset.AssetID;
            tagAsset.TagID = tag.TagID;
            bool r = WebService.RFIDWebService.InsertTagAsset(tagAsset, ref error);
            if (!r)
            {
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.btnAssociateAssetWithTag_Click:InsertTagAsset error: " + error.Message);
                }
                string er = string.Format("Tag and asset association error!");
                ucMessageBox.Show(MessageController.MessageType.Error, er);
                return;
            }
            string s = string.Format("Tag and asset is associated successfully!");
            ucMessageBox.Show(MessageController.MessageType.Success, s);
        }

        /// <summary>
        /// Mirrors btnAssociateAssetWithTag_Click, but it requires the link to exist and then
        /// removes it.
        /// </summary>
        protected void btnDisassociateAssetWithTag_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtSelectedAsset.Text)
                || string.IsNullOrEmpty(txtSelectedTag.Text))
            {
                string er = "Asset or tag is not specified!";
                ucMessageBox.Show(MessageController.MessageType.Error, er);
                return;
            }
            Error error = new Error();
            Asset asset = WebService.RFIDWebService.GetAssetByName(txtSelectedAsset.Text, ref error);
            if (asset == null)
            {
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.btnDisassociateAssetWithTag_Click:GetAssetByName error: " + error.Message);
                }
                string er = string.Format("Asset (\"{0}\") fails to be retrieved", txtSelectedAsset.Text);
                ucMessageBox.Show(MessageController.MessageType.Error, er);
                return;
            }
            error = new Error();
            Tag tag = WebService.RFIDWebService.GetTagByName(txtSelectedTag.Text, ref error);
            if (tag == null)
            {
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.btnDisassociateAssetWithTag_Click:GetTagByName error: " + error.Message);
                }
                string er = string.Format("Tag (\"{0}\") fails to be retrieved!", txtSelectedTag.Text);
                ucMessageBox.Show(MessageController.MessageType.Error, er);
                return;
            }
            error = new Error();
            TagAsset tagAsset = new TagAsset();
            tagAsset.AssetID = asset.AssetID;
            tagAsset.TagID = tag.TagID;
            // A null result is treated as "not linked", whether or not the check itself flagged an
            // error.
            TagAsset existTagAsset = WebService.RFIDWebService.TagAssetExists(tagAsset, ref error);
            if (existTagAsset == null)
            {
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.btnDisassociateAssetWithTag_Click:TagAssetExists error: " + error.Message);
                }
                string er = string.Format("Tag and asset are not associated in the first place!");
                ucMessageBox.Show(MessageController.MessageType.Error, er);
                return;
            }
            error = new Error();
            // Deletes the record returned by the existence check, not the two-ID object built
            // above.
            bool r = WebService.RFIDWebService.DeleteTagAsset(existTagAsset, ref error);
            if (!r)
            {
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.btnDisassociateAssetWithTag_Click:DeleteTagAsset error: " + error.Message);
                }
                string er = string.Format("Tag and asset disassociation error!");
                ucMessageBox.Show(MessageController.MessageType.Error, er);
                return;
            }
            string s = string.Format("Tag and asset is disassociated successfully!");
            ucMessageBox.Show(MessageController.MessageType.Success, s);
        }

        /// <summary>
        /// Adds a new active asset after checking that one matching it does not already exist. Both
        /// the name and the description are required.
        /// </summary>
        protected void btnAddAsset_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtNewAssetName.Text)
                || string.IsNullOrEmpty(txtNewAssetDesc.Text))
            {
                string er = "Asset name or description is not specified!";
                ucMessageBox.Show(MessageController.MessageType.Error, er);
                return;
            }
            Error error = new Error();
            Asset newAsset = new Asset();
            newAsset.Name = txtNewAssetName.Text;
            newAsset.Description = txtNewAssetDesc.Text;
            // A new asset starts with no zone, the current local time as LastOnlineTime, and
            // Active set to true.
            newAsset.Zone = null;
            newAsset.LastOnlineTime = DateTime.Now;
            newAsset.Active = true;
            Asset asset = WebService.RFIDWebService.AssetExists(newAsset, ref error);

            // Any non-null result is reported as a duplicate name. The error flag of the existence
            // check is not inspected.
            if (asset != null)
            {
                string er = "Asset with this name is already exists!";
                ucMessageBox.Show(MessageController.MessageType.Error, er);
                return;
            }
            error = new Error();
            bool r = WebService.RFIDWebService.InsertAsset(newAsset, ref error);
            if (r && !error.HasError)
            {
                string er = "Asset is added!";
                ucMessageBox.Show(MessageController.MessageType.Success, er);
                return;
            }
            else
            {
                string er = "Asset fails to be added!";
                if (error.HasError)
                {
                    // The service message is appended directly after "Asset fails to be added!"
                    // with no separator.
                    er += error.Message;
                }
                ucMessageBox.Show(MessageController.MessageType.Error, er);
                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.btnAddAsset_Click:InsertAsset error: " + error.Message);
                }
            }
        }

        /// <summary>
        /// Switches the grid to the full list: it turns off the name search and sets the mode to
        /// "All", then reports the result the same way btnFindAsset_Click does.
        /// </summary>
        protected void btnShowAllAsset_Click(object sender, EventArgs e)
        {

            Session["FindAsset"] = false;
            Session["ShowAsset"] = "All";
            Session["ErrorMessage"] = string.Empty;
            AssetGridView.DataBind();
            if (Session["ErrorMessage"] != null)
            {
                string er = Session["ErrorMessage"] as string;
                if (!string.IsNullOrEmpty(er))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, er);
                }
                else
                {
                    if (AssetGridView.Rows.Count > 0)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Success, "Asset(s) have been successfully retrieved!");
                    }
                    else
                    {
                        ucMessageBox.Show(MessageController.MessageType.Success, "No asset is retrieved!");
                    }
                }
            }
            Session["ErrorMessage"] = string.Empty;
        }


        /// <summary>
        /// Saves the popup: it updates the name, description and active flag of the asset whose ID
        /// is in the popup. On success it also reconciles the asset's first tag with the tag chosen
        /// in ddlPopTag, then rebinds the grid. Messages go to the popup's own message control.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtPopName.Text)
                || string.IsNullOrEmpty(txtPopDesc.Text))
            {
                PopupMessageController.Show(MessageController.MessageType.Error, "Asset name or description is not specified!");
                return;
            }
            Error error = new Error();
            int assetID = -1;
            // The ID box is filled from the selected row's first cell. Empty or non-numeric text
            // stops the save with a generic failure message.
            if (!string.IsNullOrEmpty(txtPopAssetID.Text))
            {
                try
                {
                    assetID = Convert.ToInt32(txtPopAssetID.Text);
                }
                catch (Exception)
                {
                    PopupMessageController.Show(MessageController.MessageType.Error, "Asset fails to be updated!");
                    return;
                }
            }
            else
            {
                PopupMessageController.Show(MessageController.MessageType.Error, "Asset fails to be updated!");
                return;
            }
                Asset asset = WebService.RFIDWebService.GetAssetByID(assetID, ref error);
            if (asset != null && !error.HasError)
            {
                error = new Error();
                asset.Name = txtPopName.Text;
                asset.Description = txtPopDesc.Text;
                // Unlike UpdateAsset, this path also writes Active, taken from the popup checkbox.
                asset.Active = chkPopActive.Checked;
                bool r = WebService.RFIDWebService.UpdateAsset(asset, ref error);
                if (r && !error.HasError)
                {
                    // Success is shown before the tag step. Failures while changing the tag are
                    // not reported; that step's results are not checked.
                    PopupMessageController.Show(MessageController.MessageType.Success, "Asset is updated successfully!");
                    error = new Error();
                    Tag[] tags = WebService.RFIDWebService.GetTagsByAssetID(asset.AssetID, ref error);
                    // Only tags[0] is compared with the drop-down, matching the single tag that
                    // FillAssetView shows.
                    if (tags != null && tags.Count() > 0)
                    {
                        // For example, an asset linked to "A" with "B" selected: the A link is
                        // found and deleted, "B" is looked up by name, and a new link to B is
                        // inserted. If the names already match, nothing changes.
                        if (ddlPopTag.SelectedItem != null && tags[0].Name != ddlPopTag.SelectedItem.Text)
                        {
                            TagAsset ta = new TagAsset();
                            ta.AssetID = asset.AssetID;
                            ta.TagID = tags[0].TagID;
                            error = new Error();
                            TagAsset existTagAsset = WebService.RFIDWebService.TagAssetExists(ta, ref error);
                            if (existTagAsset != null && !error.HasError)
                            {
                                error = new Error();
                                r = WebService.RFIDWebService.DeleteTagAsset(existTagAsset, ref error);
                                if (r && !error.HasError)
                                {
                                    error = new Error();
                                    Tag newTag = WebService.RFIDWebService.GetTagByName(ddlPopTag.SelectedItem.Text, ref error);
                                    if (newTag != null && !error.HasError)
                                    {
                                        error = new Error();
                                        TagAsset newTA = new TagAsset();
                                        newTA.AssetID = asset.AssetID;
                                        newTA.TagID = newTag.TagID;
                                        WebService.RFIDWebService.InsertTagAsset(newTA, ref error);
                                    }
                                }
                            }
                        }
                    }
                    else if (ddlPopTag.SelectedItem != null && ddlPopTag.SelectedItem.Text != "")
                    {
                        // The asset has no tag, and a non-blank item is selected, so a link to
                        // that tag is inserted. The blank first item adds nothing.
                        error = new Error();
                        Tag newTag = WebService.RFIDWebService.GetTagByName(ddlPopTag.SelectedItem.Text, ref error);
                        if (newTag != null && !error.HasError)
                        {
                            error = new Error();
                            TagAsset newTA = new TagAsset();
                            newTA.AssetID = asset.AssetID;
                            newTA.TagID = newTag.TagID;
                            WebService.RFIDWebService.InsertTagAsset(newTA, ref error);
                        }
                    }
                    // Rebinds so the grid shows the new values and tag.
                    AssetGridView.DataBind();
                    return;
                }
                else if (error.HasError)
                {
                    PopupMessageController.Show(MessageController.MessageType.Error, "Asset fails to be updated!");
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.UpdateAsset:UpdateAsset error: " + error.Message);
                    return;
                }
            }
            else if (error.HasError)
            {
                PopupMessageController.Show(MessageController.MessageType.Error, "Asset fails to be updated!");
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.UpdateAsset:GetAssetByID error: " + error.Message);
                return;
            }

        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Prepares the edit popup from the row being selected. Cells 0 to 4 are taken as ID, name,
        /// description, active checkbox and tag name, and the tag drop-down is rebuilt before the
        /// modal is shown.
        /// </summary>
        protected void AssetGridView_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            this.txtPopAssetID.Text = AssetGridView.Rows[e.NewSelectedIndex].Cells[0].Text;
            // The grid cells hold HTML-encoded text, so name and description are decoded before
            // being placed in editable boxes.
            this.txtPopName.Text = HttpUtility.HtmlDecode(AssetGridView.Rows[e.NewSelectedIndex].Cells[1].Text);
            this.txtPopDesc.Text = HttpUtility.HtmlDecode(AssetGridView.Rows[e.NewSelectedIndex].Cells[2].Text);
            // The active column's checkbox is expected as the first control in cell 3. When it is
            // not a CheckBox, the popup checkbox keeps its previous state.
            CheckBox chkActive = AssetGridView.Rows[e.NewSelectedIndex].Cells[3].Controls[0] as CheckBox;
            if (chkActive != null)
            {
                chkPopActive.Checked = chkActive.Checked;
            }
            // A GridView renders an empty cell as "&nbsp;". It is cleared so that text is not
            // saved as a description. Cells[4] is compared as it stands, so an untagged row
            // matches the blank item only if its text is empty.
            if (AssetGridView.Rows[e.NewSelectedIndex].Cells[2].Text == "&nbsp;")
            {
                txtPopDesc.Text = string.Empty;
            }
            int assetID = -1;
            int.TryParse(txtPopAssetID.Text, out assetID);
            Error error = new Error();
            // The drop-down is rebuilt from all registered tags only when the call returns at
            // least one tag.
            Tag[] tags = WebService.RFIDWebService.GetAllRegTags(ref error);
            if (tags != null && tags.Count() > 0)
            {
                ddlPopTag.Items.Clear();
                // The blank first item, with value "-1", lets the popup show "no tag" and is what
                // btnUpdate_Click treats as no selection.
                ddlPopTag.Items.Add(new ListItem("", "-1"));
                foreach (Tag tag in tags)
                {
                    ddlPopTag.Items.Add(new ListItem(tag.Name, tag.TagID.ToString()));
                }
                string associatedTag = HttpUtility.HtmlDecode(AssetGridView.Rows[e.NewSelectedIndex].Cells[4].Text);
                // Selects the first item whose text equals the row's tag name. When nothing
                // matches, the selection is left as the list's default.
                for (int i = 0; i < ddlPopTag.Items.Count; i++)
                {
                    if (associatedTag == ddlPopTag.Items[i].Text)
                    {
                        ddlPopTag.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
            {
                // With no tags returned, the items from an earlier selection stay in the list, and
                // the first of them is selected.
                if (ddlPopTag.Items.Count > 0)
                {
                    ddlPopTag.SelectedIndex = 0;
                }
            }
     
            // Hides any message left from an earlier popup save before the modal opens.
            PopupMessageController.Visible = false;
            mdlPopup.Show();
            
        }

    }
}
