/*
 * Lists RFID tags from the RFID web service in a grid, either every tag or one tag looked up by a
 * saved name, and lets the user edit or delete a tag. Each row is built from a Tag plus the name
 * of the first asset linked to it. The button handlers set Session flags, bind the grid, and then
 * read back Session["ErrorMessage"], which the row-producing method fills when a service call
 * fails. The grid row events store the row's tag number in Session or in the data source before
 * UpdateTag and DeleteTag run. Those two methods report their result through Session success
 * flags, which the RowUpdated and RowDeleted handlers read. Selecting a row fills a modal popup,
 * and its Update button saves the tag directly through the service.
 */
using ObraTra.Account;
using ObraTra.RFIDService;

using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;

namespace ObraTra.RFID
{
    /// <summary>
    /// Code-behind page for tag management. State that must survive between the search, binding and
    /// edit steps is kept in Session, not in fields of this class.
    /// </summary>
    public class frmTagMgmt : System.Web.UI.Page
    {
        /// <summary>
        /// Message area on the main page for search, update and delete results. The popup has its
        /// own PopupMessageController, so popup results are shown inside the dialog.
        /// </summary>
        protected MessageController ucMessageBox;
        protected Label lblFindTagName;
        protected TextBox txtFindTagName;
        protected Button btnFindTagName;
        protected Button btnShowAll;
        protected GridView TagGridView;
        protected ObjectDataSource dsTagView;
        protected Button btnHidden;
        /// <summary>
        /// Modal dialog opened by TagGridView_RowSelecting after the edit fields are filled.
        /// btnUpdate_Click saves what it holds.
        /// </summary>
        protected AjaxControlToolkit.ModalPopupExtender mdlPopup;
        protected Panel pnlPopup;
        protected MessageController PopupMessageController;
        protected Label lblPopTagID;
        protected TextBox txtPopTagID;
        protected Label lblPopName;
        protected TextBox txtPopName;
        protected Label lblPopDesc;
        protected TextBox txtPopDesc;
        protected Label lblPopType;
        protected TextBox txtPopType;
        protected Label lblPopEnabled;
        protected CheckBox chkPopEnabled;
        protected Label lblPopAsset;
        /// <summary>
        /// Asset choices in the popup. Item text is the asset name and item value is the asset ID
        /// as text. When assets exist, the first item is a blank entry with value "-1".
        /// </summary>
        protected DropDownList ddlPopAsset;
        protected Button btnUpdate;
        protected Button btnCancel;

        /// <summary>
        /// No setup runs here. Search mode and messages are driven by the Session keys that the
        /// handlers below set.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #region Button And GridView Event

        /// <summary>
        /// Switches the grid to single-tag search and rebinds it. The typed name is saved only when
        /// it is not empty. A blank search therefore reuses the name already in
        /// Session["txtFindTagNameText"], or reaches the "No tag name is specified!" branch if no
        /// name was ever saved.
        /// </summary>
        protected void btnFindTagName_Click(object sender, EventArgs e)
        {
            Session["FindTag"] = true;

            if (!String.IsNullOrEmpty(txtFindTagName.Text))
            {
                Session["txtFindTagNameText"] = txtFindTagName.Text;
            }

            // Cleared before binding, so any text found afterwards was written by GetTagView
            // during this DataBind.
            Session["ErrorMessage"] = String.Empty;
            TagGridView.DataBind();

            // An empty message means the lookup worked, and the row count picks the success text.
            // For example, zero rows still shows "No tag is retrieved!" as a Success message, not
            // as an error.
            if (Session["ErrorMessage"] != null)
            {
                string errorMessage = Session["ErrorMessage"] as string;

                if (!String.IsNullOrEmpty(errorMessage))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, errorMessage);
                }
                else
                {
                    if (TagGridView.Rows.Count > 0)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Success, "Tag(s) have been successfully retrieved!");
                    }
                    else
                    {
                        ucMessageBox.Show(MessageController.MessageType.Success, "No tag is retrieved!");
                    }
                }
            }

            // Cleared again so the next action starts without a message left over from this one.
            Session["ErrorMessage"] = String.Empty;
        }

        /// <summary>
        /// Builds the grid rows. When Session["FindTag"] is true, it returns at most one row for
        /// the saved name; otherwise it returns a row for every tag. Service failures that come
        /// back as null results are reported by putting text in Session["ErrorMessage"] and
        /// returning an empty list.
        /// </summary>
        public List<TagView> GetTagView()
        {
            List<TagView> tagViewList = new List<TagView>();

            //Find Tag By Tag Name
            if (Session["FindTag"] != null)
            {
                bool bFind = false;

                // A value that cannot be read as a bool leaves bFind false, and the method falls
                // through to listing all tags.
                try
                {
                    bFind = Convert.ToBoolean(Session["FindTag"]);
                }
                catch (System.Exception)
                {
                }

                if (bFind)
                {
                    string strTagName = string.Empty;

                    if (Session["txtFindTagNameText"] != null)
                    {
                        strTagName = Session["txtFindTagNameText"].ToString();
                    }

                    // Returns before calling the service when no name is known. The caller then
                    // shows this text as an error.
                    if (String.IsNullOrEmpty(strTagName))
                    {
                        string strNoTagNameSpecified = "No tag name is specified!";
                        Session["ErrorMessage"] = strNoTagNameSpecified;
                        return tagViewList;
                    }


                    Error err = new Error();

                    Tag tag = WebService.RFIDWebService.GetTagByName(strTagName, ref err);

                    // A null tag covers both "not found" and a service failure. The user sees the
                    // same text in both cases, and only a reported error is logged.
                    if (tag == null)
                    {
                        string strGetTagByNameErr = string.Format("Tag (\"{0}\") cannot be retrieved", strTagName);
                        Session["ErrorMessage"] = strGetTagByNameErr;

                        if (err.HasError)
                        {
                            AppLogClass.WriteLog(
                            "ControlPanel",
                            LogLevel.ERROR,
                            "frmTagMgmt.GetTagView:GetTagByName error: " + err.Message);
                        }

                        return tagViewList;
                    }

                    // A fresh Error object for each call keeps one call's failure from being read
                    // as the next call's.
                    err = new Error();

                    // The asset lookup's error is not checked. A null or empty result just leaves
                    // the Asset column blank.
                    Asset[] assetArray = WebService.RFIDWebService.GetAssetsByTagID(tag.TagID, ref err);

                    string assetName = string.Empty;

                    // Only the first linked asset is shown. For example, a tag linked to assets A
                    // and B shows A.
                    if (assetArray != null && assetArray.Count() > 0)
                    {
                        assetName = assetArray[0].Name;
                    }

                    TagView tagView = new TagView();
                    FillTagView(tagView, tag, assetName);
                    tagViewList.Add(tagView);

                    return tagViewList;
                }
            }

            //Find All Tags
            Error regError = new Error();

            // A null array is the only failure case here. An empty array gives an empty list with
            // no error text, so the caller shows "No tag is retrieved!" as a success.
            Tag[] regTagArray = WebService.RFIDWebService.GetAllTags(ref regError);

            if (regTagArray == null)
            {
                string strGetAllRegTagsErr = "No tag is retrieved";
                Session["ErrorMessage"] = strGetAllRegTagsErr;

                if (regError.HasError)
                {
                    AppLogClass.WriteLog(
                    "ControlPanel",
                    LogLevel.ERROR,
                    "frmTagMgmt.GetTagView:GetAllRegTags error: " + regError.Message);
                }

                return tagViewList;
            }

            // Makes one asset lookup per tag, so listing N tags costs one GetAllTags call plus N
            // GetAssetsByTagID calls.
            foreach (Tag tempTag in regTagArray)
            {
                regError = new Error();

                Asset[] tempAssetArray = WebService.RFIDWebService.GetAssetsByTagID(tempTag.TagID, ref regError);

                string tempAssetName = string.Empty;

                if (tempAssetArray != null && tempAssetArray.Count() > 0)
                {
                    tempAssetName = tempAssetArray[0].Name;
                }

                TagView tempTagView = new TagView();
                FillTagView(tempTagView, tempTag, tempAssetName);
                tagViewList.Add(tempTagView);
            }

            return tagViewList;
        }

        /// <summary>
        /// Copies a tag's display fields into a row object. The asset name is passed in because it
        /// comes from a separate lookup made by the caller.
        /// </summary>
        private void FillTagView(
            TagView tagView,
            Tag tag,
            string asset
            )
        {
            tagView.Name = tag.Name;
            tagView.Description = tag.Description;

            // A tag without a type shows the text "None" instead of an empty column.
            if (tag.TagType != null)
            {
                tagView.Type = tag.TagType.Description;
            }
            else
            {
                tagView.Type = "None";
            }

            tagView.TagNumber = tag.TagNumber;
            // Formats the last-online time as year-first, 24-hour text with seconds.
            tagView.Time = string.Format("{0:yyyy-MM-dd HH:mm:ss}", tag.LastOnlineTime);
            tagView.Enabled = tag.Enabled;
            tagView.TagID = tag.TagID;

            //get the asset from tag asset table and asset table
            tagView.Asset = asset;

            tagView.AssetTag = tag.AssetTag;
        }

        /// <summary>
        /// Runs before the data source update. UpdateTag reads the tag number back from
        /// Session["TagNumberUpdate"], so it has to be stored here first. Cell 0 holds the tag
        /// number as text.
        /// </summary>
        protected void TagGridView_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            Session["TagNumberUpdate"] = TagGridView.Rows[e.RowIndex].Cells[0].Text;
        }

        protected void TagGridView_RowUpdated(object sender, GridViewUpdatedEventArgs e)
        {
            // Reads the flag that UpdateTag set. UpdateTag resets it to false at its start, so any
            // early return there counts as a failure. A missing key converts to false.
            bool ViewerUpdatedSuccess = Convert.ToBoolean(Session["TagGridView_RowUpdated_Success"]);

            if (ViewerUpdatedSuccess)
            {
                ucMessageBox.Show(MessageController.MessageType.Success, "Tag is updated successfully!");
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Tag fails to be updated!");
            }

            //Refresh the GridView
            TagGridView.DataBind();
        }

        protected void TagGridView_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Puts the row's tag number, taken from cell 0, into the data source's tagNumber
            // delete parameter, which has the same name as DeleteTag's argument.
            dsTagView.DeleteParameters["tagNumber"].DefaultValue = TagGridView.Rows[e.RowIndex].Cells[0].Text;
        }

        protected void TagGridView_RowDeleted(object sender, GridViewDeletedEventArgs e)
        {
            // A missing flag converts to false, so the error text is shown. The grid is rebound
            // only when the delete succeeded.
            bool ViewerDeletedSuccess = Convert.ToBoolean(Session["TagGridView_RowDeleted_Success"]);

            if (ViewerDeletedSuccess)
            {
                //Refresh the GridView
                TagGridView.DataBind();

                ucMessageBox.Show(MessageController.MessageType.Success, "Tag is deleted successfully!");
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Tag fails to be deleted!");
            }
        }

        /// <summary>
        /// Looks the tag up by number and then deletes it. It succeeds only when DeleteTag returns
        /// true and reports no error; only then is the Session flag set to true.
        /// </summary>
        public bool DeleteTag(int tagNumber)
        {
            // Reset first so that an earlier success is never read by TagGridView_RowDeleted after
            // this call fails or returns early.
            Session["TagGridView_RowDeleted_Success"] = false;

            Error err = new Error();
            Tag tag = WebService.RFIDWebService.GetTagByTagNumber(tagNumber, ref err);

            if (tag != null && !err.HasError)
            {
                err = new Error();
                bool deleteSuccess = WebService.RFIDWebService.DeleteTag(tag, ref err);

                if (deleteSuccess && !err.HasError)
                {
                    Session["TagGridView_RowDeleted_Success"] = true;
                    return true;
                }

                if (err.HasError)
                {
                    Session["ErrorMessage"] = "frmTagMgmt.DeleteTag error:" + err.Message;

                    AppLogClass.WriteLog(
                    "ControlPanel",
                    LogLevel.ERROR,
                    "frmAssetMgmt.DeleteTag:DeleteTag error: " + err.Message);
                }
            }
            else
            {
                // A tag that is not found, with no error reported, returns false without writing
                // any message.
                if (err.HasError)
                {
                    Session["ErrorMessage"] = "frmTagMgmt.DeleteTag error:" + err.Message;

                    AppLogClass.WriteLog(
                    "ControlPanel",
                    LogLevel.ERROR,
                    "frmTagMgmt.DeleteTag:GetTagByID error: " + err.Message);
                }
            }

            return false;
        }

        /// <summary>
        /// Applies the edited name, description and enabled state to the tag whose number
        /// TagGridView_RowUpdating stored. It moves the tag's asset link when the chosen asset
        /// differs, then saves the tag.
        /// </summary>
        public bool UpdateTag(
            string Name,
            string Description,
            bool Enabled,
            string Asset
            )
        {
            Session["TagGridView_RowUpdated_Success"] = false;

            Error err = new Error();
            int tagID = -1;

            // Without the stored number the method cannot tell which tag to change, so it fails
            // early and writes a message.
            if (Session["TagNumberUpdate"] != null)
            {
                try
                {
                    tagID = Convert.ToInt32(Session["TagNumberUpdate"]);
                }
                catch (System.Exception)
                {
                    Session["ErrorMessage"] = "frmAssetMgmt.UpdateTag error: Cannot convert to integer";
                    return false;
                }
            }
            else
            {
                Session["ErrorMessage"] = "frmAssetMgmt.UpdateTag error: TagNumberUpdate is null";
                return false;
            }

            Tag tag = WebService.RFIDWebService.GetTagByTagNumber(tagID, ref err);

            if (tag != null && !err.HasError)
            {
                err = new Error();

                tag.Name = Name;
                tag.Description = Description;
                tag.Enabled = Enabled;

                //find the asset from tag asset table 
                err = new Error();
                Asset[] assetArray = WebService.RFIDWebService.GetAssetsByTagID(tag.TagID, ref err);

                // Decides whether the asset link must change. When links already exist, the choice
                // is kept if it equals the first linked asset's name. When there are no links, a
                // change is needed only if a name was given; for example, an empty choice on an
                // unlinked tag leaves it unlinked.
                bool doesAssetNeedReplacing = true;
                string assetName = Asset;

                if (assetArray != null && assetArray.Count() > 0)
                {
                    foreach (Asset tagAsset in assetArray)
                    {
                        if (assetName == assetArray[0].Name)
                        {
                            doesAssetNeedReplacing = false;
                            break;
                        }
                    }
                }
                else
                {
                    doesAssetNeedReplacing = !String.IsNullOrEmpty(assetName);
                }

                if (doesAssetNeedReplacing)
                {
                    err = new Error();

                    // Every existing link is removed before the new one is added, so the new link
                    // is not added next to the old ones. The ?? operator turns a null array into
                    // an empty loop. Errors from the deletes are not checked.
                    foreach (Asset prevAsset in assetArray ?? new Asset[0])
                    {
                        TagAsset prevTagAsset = new TagAsset();
                        prevTagAsset.AssetID = prevAsset.AssetID;
                        prevTagAsset.TagID = tag.TagID;

                        err = new Error();
                        WebService.RFIDWebService.DeleteTagAsset(prevTagAsset, ref err);
                    }

                    err = new Error();
                    // If the name matches no asset, the old links stay removed and only a message
                    // is recorded. The tag fields are still saved below.
                    Asset tagAssetNext = WebService.RFIDWebService.GetAssetByName(assetName, ref err);

                    if (tagAssetNext != null)
                    {
                        TagAsset nextTagAsset = new TagAsset();
                        nextTagAsset.AssetID = tagAssetNext.AssetID;
                        nextTagAsset.TagID = tag.TagID;

                        err = new Error();
                        WebService.RFIDWebService.InsertTagAsset(nextTagAsset, ref err);
                    }
                    else
                    {
                        string strNoAssetWithName = string.Format("No asset with this name (\"{0}\") exists", assetName);
                        Session["ErrorMessage"] = strNoAssetWithName;

                        AppLogClass.WriteLog(
                        "ControlPanel",
                        LogLevel.ERROR,
                        "frmTagMgmt.UpdateTag:GetAssetByName error: " + strNoAssetWithName);
                    }
                }

                // The tag is saved whether or not the asset step worked.
                bool updateSuccess = WebService.RFIDWebService.UpdateTag(tag, ref err);

                if (updateSuccess && !err.HasError)
                {
                    Session["TagGridView_RowUpdated_Success"] = true;
                    return true;
                }

                if (err.HasError)
                {
                    Session["ErrorMessage"] = "frmTagMgmt.UpdateTag error:" + err.Message;

                    AppLogClass.WriteLog(
                    "ControlPanel",
                    LogLevel.ERROR,
                    "frmTagMgmt.UpdateTag:UpdateTag error: " + err.Message);
                }
            }
            else
            {
                if (err.HasError)
                {
                    Session["ErrorMessage"] = "frmTagMgmt.UpdateTag error:" + err.Message;

                    AppLogClass.WriteLog(
                    "ControlPanel",
                    LogLevel.ERROR,
                    "frmTagMgmt.UpdateTag:GetTagByID error: " + err.Message);
                }
            }

            return false;
        }

        /// <summary>
        /// Parses the tag number from cell 0 and looks the tag up. A value that is not a number, or
        /// a tag that is not found, ends the handler without any message; only a reported service
        /// error is logged. On success it just hides the main message box.
        /// </summary>
        protected void TagGridView_SelectedIndexChanged(object sender, EventArgs e)
        {
            GridViewRow row = TagGridView.SelectedRow;
            int tempTagID = -1;

            try
            {
                tempTagID = Convert.ToInt32(row.Cells[0].Text);
            }
            catch (System.Exception)
            {
                return;
            }

            if (tempTagID == -1)
            {
                return;
            }

            Error err = new Error();
            Tag tag = WebService.RFIDWebService.GetTagByTagNumber(tempTagID, ref err);

            if (tag == null)
            {
                if (err.HasError)
                {
                    AppLogClass.WriteLog(
                    "ControlPanel",
                    LogLevel.ERROR,
                    "frmTagMgmt.TagGridView_SelectedIndexChanged:GetTagByID error: " + err.Message);
                }

                return;
            }

            ucMessageBox.Visible = false;
        }

        /// <summary>
        /// Uses the same bind-and-report steps as the search button, but sets FindTag to false so
        /// GetTagView lists every tag. The saved search name is kept, so a later blank search
        /// reuses it.
        /// </summary>
        protected void btnShowAllTag_Click(object sender, EventArgs e)
        {
            Session["FindTag"] = false;
            Session["ErrorMessage"] = String.Empty;
            TagGridView.DataBind();

            if (Session["ErrorMessage"] != null)
            {
                string errorMessage = Session["ErrorMessage"] as string;

                if (!String.IsNullOrEmpty(errorMessage))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, errorMessage);
                }
                else
                {
                    if (TagGridView.Rows.Count > 0)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Success, "Tag(s) have been successfully retrieved!");
                    }
                    else
                    {
                        ucMessageBox.Show(MessageController.MessageType.Success, "No tag is retrieved!");
                    }
                }
            }

            Session["ErrorMessage"] = String.Empty;
        }
        #endregion

        /// <summary>
        /// Rebinds on each tick. Whatever search mode is in Session stays in effect, so a
        /// single-tag search keeps showing just that tag.
        /// </summary>
        protected void TimerTick(object sender, EventArgs e)
        {
            TagGridView.DataBind();
        }


        /// <summary>
        /// Gives data rows whose view reports an alert a pink background. Header and footer rows
        /// are skipped by the row-type check.
        /// </summary>
        protected void TagGridView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                TagView tagView = e.Row.DataItem as TagView;

                if (tagView.HasAlert)
                {
                    e.Row.BackColor = System.Drawing.Color.Pink;
                }
            }
        }

        protected void TagGridView_RowEditing(object sender, GridViewEditEventArgs e)
        {

        }

        protected void TagGridView_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {

        }
        
        /// <summary>
        /// Saves the popup fields straight through the service, without the data source or
        /// Session["TagNumberUpdate"]. The tag number comes from txtPopTagID, which
        /// TagGridView_RowSelecting filled. Results appear in the popup's own message box.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            Session["TagGridView_RowUpdated_Success"] = false;

            Error err = new Error();
            int tagID = -1;

            // A missing or non-numeric tag number stops here with the generic failure text.
            if (!String.IsNullOrEmpty(txtPopTagID.Text))
            {
                try
                {
                    tagID = Convert.ToInt32(txtPopTagID.Text);
                }
                catch (System.Exception)
                {
                    PopupMessageController.Show(MessageController.MessageType.Error, "Tag fails to be updated!");
                    return;
                }
            }
            else
            {
                PopupMessageController.Show(MessageController.MessageType.Error, "Tag fails to be updated!");
                return;
            }
           
            Tag tag = WebService.RFIDWebService.GetTagByTagNumber(tagID, ref err);

            if (tag != null && !err.HasError)
            {
                err = new Error();

                tag.Name = txtPopName.Text;
                tag.Description = txtPopDesc.Text;
                tag.Enabled = chkPopEnabled.Checked;

                //find the asset from tag asset table 
                err = new Error();
                Asset[] assetArray = WebService.RFIDWebService.GetAssetsByTagID(tag.TagID, ref err);

                bool doesAssetNeedReplacing = true;

                // When no item is selected, the asset links are left untouched and only the tag
                // fields are saved. This happens, for example, when the list was cleared because
                // no assets exist.
                if (ddlPopAsset.SelectedItem != null)
                {
                    string assetName = ddlPopAsset.SelectedItem.Text;

                    // The blank first item means "no asset". Each current link is confirmed with
                    // TagAssetExists, and the link that call returns is deleted.
                    if (String.IsNullOrEmpty(assetName) && assetArray != null)
                    {
                        foreach (Asset currAsset in assetArray)
                        {
                            TagAsset tagAssetCurr = new TagAsset();
                            tagAssetCurr.AssetID = currAsset.AssetID;
                            tagAssetCurr.TagID = tag.TagID;

                            err = new Error();
                            TagAsset tagAssetRes = WebService.RFIDWebService.TagAssetExists(tagAssetCurr, ref err);

                            err = new Error();
                            WebService.RFIDWebService.DeleteTagAsset(tagAssetRes, ref err);
                        }
                    }

                    if (assetArray != null && assetArray.Count() > 0)
                    {
                        foreach (Asset tempAsset in assetArray)
                        {
                            if (assetName == assetArray[0].Name)
                            {
                                doesAssetNeedReplacing = false;
                                break;
                            }
                        }
                    }

                    if (doesAssetNeedReplacing)
                    {
                        err = new Error();

                        if (assetArray != null)
                        {
                            foreach (Asset prevAsset in assetArray)
                            {
                                TagAsset prevTagAsset = new TagAsset();
                                prevTagAsset.AssetID = prevAsset.AssetID;
                                prevTagAsset.TagID = tag.TagID;

                                err = new Error();
                                // Existing links are removed in the same two steps as above before
                                // the chosen asset is linked.
                                TagAsset tagAssetPrevRes = WebService.RFIDWebService.TagAssetExists(prevTagAsset, ref err);

                                err = new Error();
                                WebService.RFIDWebService.DeleteTagAsset(tagAssetPrevRes, ref err);
                            }
                        }

                        err = new Error();
                        // If the name matches no asset, the tag is left without the new link and
                        // only Session["ErrorMessage"] is written; this handler does not display
                        // that text.
                        Asset tagAssetNext = WebService.RFIDWebService.GetAssetByName(assetName, ref err);

                        if (tagAssetNext != null)
                        {
                            TagAsset nextTagAsset = new TagAsset();
                            nextTagAsset.AssetID = tagAssetNext.AssetID;
                            nextTagAsset.TagID = tag.TagID;

                            err = new Error();
                            WebService.RFIDWebService.InsertTagAsset(nextTagAsset, ref err);
                        }
                        else
                        {
                            string strNoAssetWithName = string.Format("No asset with this name (\"{0}\") exists", assetName);
                            Session["ErrorMessage"] = strNoAssetWithName;

                            AppLogClass.WriteLog(
                            "ControlPanel",
                            LogLevel.ERROR,
                            "frmTagMgmt.UpdateTag:GetAssetByName error: " + strNoAssetWithName);
                        }
                    }
                }

                // The tag is saved even when the asset step failed.
                bool updateSuccess = WebService.RFIDWebService.UpdateTag(tag, ref err);

                // On success the grid is rebound so the row shows the saved values.
                if (updateSuccess && !err.HasError)
                {
                    PopupMessageController.Show(MessageController.MessageType.Success, "Tag is updated successfully!");

                    //Refresh the GridView
                    TagGridView.DataBind();
                    return;
                }

                if (err.HasError)
                {
                    PopupMessageController.Show(MessageController.MessageType.Error, "Tag fails to be updated!");

                    AppLogClass.WriteLog(
                    "ControlPanel",
                    LogLevel.ERROR,
                    "frmTagMgmt.UpdateTag:UpdateTag error: " + err.Message);

                    return;
                }
            }
            else
            {
                // If the tag is not found and no error is reported, the popup gets no message at
                // all.
                if (err.HasError)
                {
                    PopupMessageController.Show(MessageController.MessageType.Error, "Tag fails to be updated!");

                    AppLogClass.WriteLog(
                    "ControlPanel",
                    LogLevel.ERROR,
                    "frmTagMgmt.UpdateTag:GetTagByID error: " + err.Message);
                }
            }

            return;
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Copies the clicked row into the popup. Cells 0 to 5 hold the number, name, description,
        /// type, enabled check box and asset name. Name and description are HTML-decoded because
        /// bound fields render their text encoded.
        /// </summary>
        protected void TagGridView_RowSelecting(object sender, GridViewSelectEventArgs e)
        {
            txtPopTagID.Text = TagGridView.Rows[e.NewSelectedIndex].Cells[0].Text;
            txtPopName.Text = HttpUtility.HtmlDecode(TagGridView.Rows[e.NewSelectedIndex].Cells[1].Text);
            txtPopDesc.Text = HttpUtility.HtmlDecode(TagGridView.Rows[e.NewSelectedIndex].Cells[2].Text);

            // A bound field renders an empty cell as "&nbsp;", so without this check the edit box
            // would show that literal text and saving would write it back as the description.
            if (txtPopDesc.Text == HttpUtility.HtmlDecode("&nbsp;"))
            {
                txtPopDesc.Text = string.Empty;
            }

            txtPopType.Text = TagGridView.Rows[e.NewSelectedIndex].Cells[3].Text;

            // The enabled column is read from the first control in cell 4. If that control is not
            // a CheckBox, the popup keeps its previous checked state.
            CheckBox enabledCheckBoxTemp = TagGridView.Rows[e.NewSelectedIndex].Cells[4].Controls[0] as CheckBox;

            if (enabledCheckBoxTemp != null)
            {
                chkPopEnabled.Checked = enabledCheckBoxTemp.Checked;
            }

            Error err = new Error();

            //fill the asset combo box
            Asset[] assetArray = WebService.RFIDWebService.GetAllAssets(ref err);

            // Rebuilds the asset list on every selection. The blank first item stays selected when
            // the row's asset name matches no item; for example, an empty Asset cell decodes to a
            // non-breaking space, which equals no asset name.
            if (assetArray != null && assetArray.Count() > 0)
            {
                ddlPopAsset.Items.Clear();
                
                ddlPopAsset.Items.Add(new ListItem("", "-1"));

                foreach (ObraTra.RFIDService.Asset tempAsset in assetArray)
                {
                    ddlPopAsset.Items.Add(new ListItem(tempAsset.Name, tempAsset.AssetID.ToString()));
                }

                string assetName = HttpUtility.HtmlDecode(TagGridView.Rows[e.NewSelectedIndex].Cells[5].Text);

                ddlPopAsset.SelectedIndex = 0;

                for (int i = 0; i < ddlPopAsset.Items.Count; i++)
                {
                    if (assetName == ddlPopAsset.Items[i].Text)
                    {
                        ddlPopAsset.SelectedIndex = i;

                        break;
                    }
                }
            }
            else
            {
                // With no assets the list is empty, so SelectedItem is null in btnUpdate_Click and
                // the asset links are left unchanged.
                ddlPopAsset.Items.Clear();
            }

            // Hides any message left from a previous save before the dialog opens.
            PopupMessageController.Visible = false;

            mdlPopup.Show();
        }

        protected void TagGridView_SelectedIndexChanged1(object sender, EventArgs e)
        {

        }

    }
}
