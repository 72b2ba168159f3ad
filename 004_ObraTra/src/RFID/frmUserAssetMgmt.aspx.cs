/*
 * Serves a page where an operator lists users with the names of their assets and links or unlinks
 * one user and one asset, using the RFID web service for assets and UserClass for users. The list
 * buttons share state through Session: each handler writes the mode keys ("FindUser", "ShowUser"
 * and the search text), clears Session["ErrorMessage"], then calls UserGridView.DataBind().
 * GetUserView builds its rows from those same keys and leaves any failure text in
 * Session["ErrorMessage"], which the handler reads after the bind to pick an error or success
 * message. The keys must therefore be set before the bind, and the message is cleared again
 * afterwards. The associate and disassociate handlers skip the grid and work straight from
 * txtUserID2 and txtSelectedAsset2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using static ObraTra.RFID.WebService;
using ObraTra.Account;
using ObraTra.RFIDService;
using ObraTra.BelsaNixAccessManager;
using AccessManagerCore;

namespace ObraTra.RFID
{
    /// <summary>
    /// Code-behind for the user/asset page; it keeps no instance state of its own beyond the page
    /// controls, and every choice that must survive a postback lives in Session.
    /// </summary>
    public class frmUserAssetMgmt : System.Web.UI.Page
    {
        /// <summary>
        /// Shows the single error or success message produced by each button handler.
        /// </summary>
        protected MessageController ucMessageBox;
        protected Label lblSelectedAssetInUserView;
        protected TextBox txtSelectedAssetInUserView;
        protected Button btnShowUserForAsset;
        protected Label lblUserID;
        protected TextBox txtFindUserID;
        protected Button btnFindUser;
        protected Button btnShowAllUser;
        protected GridView UserGridView;
        protected ObjectDataSource dsUserView;
        /// <summary>
        /// These boxes feed only the associate and disassociate handlers; they are independent of
        /// the search boxes above.
        /// </summary>
        protected Label lblUserID2;
        protected TextBox txtUserID2;
        protected Label lblSelectedAsset2;
        protected TextBox txtSelectedAsset2;
        protected Button btnAssociateUserWithAsset;
        protected Button btnDisassociateUserWithAsset;

        /// <summary>
        /// Does nothing; every action happens in the button handlers below.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
 
        }

        /// <summary>
        /// Copies the service's tag-type array into a list. The list comes back empty when the
        /// service returns null or flags an error, and it is logged only when the error flag is
        /// set, so the caller never receives null.
        /// </summary>
        public List<TagType> GetAllTagTypes()
        {
            Error webServiceError = new Error();
            List<TagType> ret = new List<TagType>();
            // The Error object is passed by ref so the service can report failure through it
            // alongside the return value.
            TagType[] inputRet = RFIDWebService.GetAllTagTypes(ref webServiceError);
            if (inputRet != null && !webServiceError.HasError)
            {
                foreach (TagType tagType in inputRet)
                {
                    ret.Add(tagType);
                }
            }
			else if (webServiceError.HasError)
			{
				AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.GetAllTagTypes:GetAllTagTypes error: " + webServiceError.Message);
			}
            return ret;
        }

        /// <summary>
        /// Works like GetAllTagTypes but for tags: it returns an empty list on a null result or a
        /// flagged error, and never returns null.
        /// </summary>
        public List<Tag> GetAllUnregTags()
        {
            Error webServiceError = new Error();
            List<Tag> ret = new List<Tag>();
            Tag[] inputRet = RFIDWebService.GetAllUnregTags(ref webServiceError);
            if (inputRet != null && !webServiceError.HasError)
            {
                foreach (Tag tag in inputRet)
                {
                    ret.Add(tag);
                }
            }
			else if (webServiceError.HasError)
			{
				AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.GetAllUnregTags:GetAllUnregTags error: " + webServiceError.Message);
			}
            return ret;
        }

        /// <summary>
        /// Unlike the two methods above, it copies any non-null array even if the error flag is
        /// set, and it logs only when the array is null and the flag is set.
        /// </summary>
        public List<AccessPoint> GetAllRegAccessPoints()
        {
            Error webServiceError = new Error();
            List<AccessPoint> ret = new List<AccessPoint>();
            AccessPoint[] inputRet = RFIDWebService.GetAllRegAccessPoints(ref webServiceError);
            if (inputRet != null)
            {
                foreach (AccessPoint entity in inputRet)
                {
                    ret.Add(entity);
                }
            }
			else if (webServiceError.HasError)
			{
				AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.GetAllRegAccessPoints:GetAllRegAccessPoints error: " + webServiceError.Message);
			}
            return ret;
        }

        /// <summary>
        /// Chooses rows in a fixed order. FindUser true wins and yields at most one user; otherwise
        /// ShowUser selects "Selected Asset" or "All". Any failure stores a message in
        /// Session["ErrorMessage"] and returns the empty list instead of throwing.
        /// </summary>
        public List<UserView> GetUserView()
        {
            List<UserView> ret = new List<UserView>();
            if (Session["FindUser"] != null)
            {
                // The handlers store a bool here, so the conversion reads it back as true or
                // false.
                bool findUser = Convert.ToBoolean(Session["FindUser"]);
                if (findUser)
                {
                    string txtFindUserIDText = string.Empty;
                    if (Session["txtFindUserIDText"] != null)
                    {
                        txtFindUserIDText = Session["txtFindUserIDText"].ToString();
                    }
                    // btnFindUser_Click saves the search text only when the box is non-empty, so
                    // an emptied box reuses the previous search; this message appears only if no
                    // text was ever saved this session.
                    if (string.IsNullOrEmpty(txtFindUserIDText))
                    {
                        string errorMessage1 = "No user ID is specified!";
                        Session["ErrorMessage"] = errorMessage1;
                        return ret;
                    }
                    AccessError accErr = new AccessError();
                    UserMap user = UserClass.GetUserByUserID(txtFindUserIDText, accErr);
                    if (user == null)
                    {
                        string errorMessage1 = String.Format("User (\"{0}\") cannot be retrieved", txtFindUserIDText);
                        Session["ErrorMessage"] = errorMessage1;
						if (accErr.NoErrorStatus)
						{
							AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.GetUserView:GetUserByUserID error: " + accErr.ErrorMessage);
						}
                        return ret;
                    }
                    // The single found user becomes one row whose Assets column holds the
                    // comma-joined asset names.
                    UserView u = new UserView();
                    u.UserID = user.UserID;
                    u.FirstName = user.FirstName;
                    u.LastName = user.LastName;
                    u.Assets = GetUserAssets(u.UserID);
                    ret.Add(u);
                    return ret;
                }
            }
            // A missing or empty ShowUser falls back to "All", so a bind before any button has
            // been pressed lists every user.
            string showUser = string.Empty;
            if (Session["ShowUser"] != null)
            {
                showUser = Session["ShowUser"].ToString();
            }
            if (string.IsNullOrEmpty(showUser))
            {
                showUser = "All";
            }
            string txtSelectedAssetInUserViewText = string.Empty;
            if (Session["txtSelectedAssetInUserViewText"] != null)
            {
                txtSelectedAssetInUserViewText = Session["txtSelectedAssetInUserViewText"].ToString();
            }
            // As with the search text, the asset name is kept in Session only when non-empty, so
            // this fires only if no asset name has been saved yet.
            if (showUser == "Selected Asset" && string.IsNullOrEmpty(txtSelectedAssetInUserViewText))
            {
                string errorMessage1 = "Asset is not specified!";
                Session["ErrorMessage"] = errorMessage1;
                return ret;
            }
            if (showUser == "Selected Asset" && !string.IsNullOrEmpty(txtSelectedAssetInUserViewText))
            {
                Error webServiceError = new Error();
                // The asset is resolved by name first, because the user lookup below needs its
                // AssetID.
                Asset asset = RFIDWebService.GetAssetByName(txtSelectedAssetInUserViewText, ref webServiceError);
                if (asset == null)
                {
                    string errorMessage1 = String.Format("Asset (\"{0}\") cannot be retrieved!", txtSelectedAssetInUserViewText);
                    Session["ErrorMessage"] = errorMessage1;
					if (webServiceError.HasError)
					{
						AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.GetUserView:GetAssetByName error: " + webServiceError.Message);
					}
                    return ret;
                }
                // A fresh Error keeps a flag from the name lookup from being read as a failure of
                // the next call.
                webServiceError = new Error();
                string[] userIDs = RFIDWebService.GetUserIDsByAssetID(asset.AssetID, ref webServiceError);
                if (userIDs != null)
                {
                    // Users that cannot be resolved are skipped, so the list holds only the IDs
                    // that resolved to a UserMap.
                    foreach (string userID in userIDs)
                    {
                        AccessError accErr = new AccessError();
                        UserMap user = UserClass.GetUserByUserID(userID, accErr);
                        if (user != null && accErr.NoErrorStatus)
                        {
                            UserView u = new UserView();
                            u.UserID = user.UserID;
                            u.FirstName = user.FirstName;
                            u.LastName = user.LastName;
                            // Each row costs another service call. For an asset with 3 users that
                            // makes 1 GetUserIDsByAssetID call, 3 GetUserByUserID calls and 3
                            // GetAssetsByUserID calls.
                            u.Assets = GetUserAssets(u.UserID);
                            ret.Add(u);
                        }
						else if (webServiceError.HasError)
						{
							AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.GetUserView:GetUserByUserID error: " + webServiceError.Message);
						}
                    }
                }
				else if (webServiceError.HasError)
				{
					AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.GetUserView:GetUserIDsByAssetID error: " + webServiceError.Message);
				}
                return ret;
            }
            // Lists every user, again with one GetAssetsByUserID call per user to fill the Assets
            // column.
            if (showUser == "All")
            {
                Error webServiceError = new Error();
                AccessError accErr = new AccessError();
                List<UserMap> users = UserClass.GetAllUser(accErr);
                // A null list or a raised error status both count as failure, and no partial list
                // is returned.
                if (users == null || !accErr.NoErrorStatus)
                {
                    string errorMessage1 = "No user is retrieved";
                    Session["ErrorMessage"] = errorMessage1;
					if (accErr.NoErrorStatus)
					{
						AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.GetUserView:GetAllUser error: " + accErr.ErrorMessage);
					}
                    return ret;
                }
                foreach (UserMap user in users)
                {
                    UserView u = new UserView();
                    u.UserID = user.UserID;
                    u.FirstName = user.FirstName;
                    u.LastName = user.LastName;
                    u.Assets = GetUserAssets(u.UserID);
                    ret.Add(u);
                }
                return ret;
            }
            // Reached only when ShowUser holds some other string; the list is empty and no message
            // is set, so the handler reports "No user is retrieved!".
            return ret;
        }

        /// <summary>
        /// Joins the user's asset names with ", " for the grid's Assets column. A null or empty
        /// array and any service error all yield "", so a failed lookup looks the same as a user
        /// with no assets.
        /// </summary>
        protected string GetUserAssets(string userID)
        {
            Error webServiceError = new Error();
            Asset[] assets = RFIDWebService.GetAssetsByUserID(userID, ref webServiceError);
            string ret = string.Empty;
            if (assets == null)
            {
                return ret;
            }
            if (assets != null && assets.Count() == 0)
            {
                return ret;
            }
            // For assets "Cart" and "Scanner" the loop builds "Cart, Scanner, ", and the trim
            // below turns it into "Cart, Scanner".
            foreach (Asset asset in assets)
            {
                ret += asset.Name + ", ";
            }
            // After at least one asset the string ends in ", " and is at least 2 characters long,
            // so cutting 2 characters removes exactly that separator; a single empty name gives ",
            // ", which becomes "".
            if (ret.Length > 1)
            {
                ret = ret.Substring(0, ret.Length - 2);
            }
            return ret;
        }

        protected void btnFindUser_Click(object sender, EventArgs e)
        {
            // Setting FindUser makes GetUserView take its single-user branch on the bind below,
            // whatever ShowUser holds.
            Session["FindUser"] = true;
            if (!string.IsNullOrEmpty(txtFindUserID.Text))
            {
                Session["txtFindUserIDText"] = txtFindUserID.Text;
            }
            // Clearing first means any message found after the bind came from this bind alone.
            Session["ErrorMessage"] = string.Empty;
            UserGridView.DataBind();
            if (Session["ErrorMessage"] != null)
            {
                string errorMessage = Session["ErrorMessage"] as string;
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, errorMessage);
                }
                else
                {
                    // With no error the success text depends on the bound row count, so an empty
                    // result is still shown as a success message.
                    if (UserGridView.Rows.Count > 0)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Success, "User(s) have been successfully retrieved!");
                    }
                    else
                    {
                        ucMessageBox.Show(MessageController.MessageType.Success, "No user is retrieved!");
                    }
                }
            }
            // Cleared again so a later bind started elsewhere does not show this message.
            Session["ErrorMessage"] = string.Empty;
        }

        /// <summary>
        /// Links one user to one asset. Both boxes are required, the asset is resolved by name and
        /// the user by ID, and the pair is inserted only when UserAssetExists finds no record. The
        /// grid is not rebound here, so its Assets column keeps the old list until the next show or
        /// find.
        /// </summary>
        protected void btnAssociateUserWithAsset_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtUserID2.Text) || string.IsNullOrEmpty(txtSelectedAsset2.Text))
            {
                string message1 = "Asset or user is not specified!";
                ucMessageBox.Show(MessageController.MessageType.Error, message1);
                return;
            }
            Error webServiceError = new Error();
            Asset asset = RFIDWebService.GetAssetByName(txtSelectedAsset2.Text, ref webServiceError);
            if (asset == null)
            {
				if (webServiceError.HasError)
				{
					AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.btnAssociateUserWithAsset_Click:GetAssetByName error: " + webServiceError.Message);
				}
                string message1 = String.Format("Asset (\"{0}\") fails to be retrieved!", txtSelectedAsset2.Text);
                ucMessageBox.Show(MessageController.MessageType.Error, message1);
                return;
            }
            AccessError err = new AccessError();
            UserMap user = UserClass.GetUserByUserID(txtUserID2.Text, err);
            if (user == null)
            {
				if (webServiceError.HasError)
				{
					AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.btnAssociateUserWithAsset_Click:GetUserByUserID error: " + err.ErrorMessage);
				}
                string message1 = String.Format("User (\"{0}\") fails to be retrieved!", txtUserID2.Text);
                ucMessageBox.Show(MessageController.MessageType.Error, message1);
                return;
            }
            // A fresh Error is used so a flag left by GetAssetByName is not mistaken for a failure
            // of the existence check.
            webServiceError = new Error();
            UserAsset userAsset = new UserAsset();
            userAsset.AssetID = asset.AssetID;
            userAsset.UserID = user.UserID;
            // UserAssetExists returns the stored pairing or null, so a non-null result means the
            // link already exists and inserting again would duplicate it.
            UserAsset inputRet = RFIDWebService.UserAssetExists(userAsset, ref webServiceError);
            if (inputRet != null)
            {
				if (webServiceError.HasError)
				{
					AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.btnAssociateUserWithAsset_Click:UserAssetExists error: " + webServiceError.Message);
				}
                string message1 = String.Format("User and asset are already associated!");
                ucMessageBox.Show(MessageController.MessageType.Error, message1);
                return;
            }
            webServiceError = new Error();
            // A new UserAsset with the same two IDs is sent to the insert; its result is only a
            // success flag.
            inputRet = new UserAsset();
            inputRet.AssetID = asset.AssetID;
            inputRet.UserID = user.UserID;
            bool ret = RFIDWebService.InsertUserAsset(inputRet, ref webServiceError);
            if (!ret)
            {
				if (webServiceError.HasError)
				{
					AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.btnAssociateUserWithAsset_Click:InsertUserAsset error: " + webServiceError.Message);
				}
                string message1 = String.Format("User and asset association error!");
                ucMessageBox.Show(MessageController.MessageType.Error, message1);
                return;
            }
            string message = String.Format("User and asset is associated successfully!");
            ucMessageBox.Show(MessageController.MessageType.Success, message);
        }

        /// <summary>
        /// Mirrors the associate handler, but it requires the pairing to exist, and it deletes the
        /// record that UserAssetExists returned rather than one built from the two IDs.
        /// </summary>
        protected void btnDisassociateUserWithAsset_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtUserID2.Text) || string.IsNullOrEmpty(txtSelectedAsset2.Text))
            {
                string message1 = "Asset or user is not specified!";
                ucMessageBox.Show(MessageController.MessageType.Error, message1);
                return;
            }
            Error webServiceError = new Error();
            Asset asset = RFIDWebService.GetAssetByName(txtSelectedAsset2.Text, ref webServiceError);
            if (asset == null)
            {
				if (webServiceError.HasError)
				{
					AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.btnAssociateUserWithAsset_Click:GetAssetByName error: " + webServiceError.Message);
				}
                string message1 = String.Format("Asset (\"{0}\") fails to be retrieved!", txtSelectedAsset2.Text);
                ucMessageBox.Show(MessageController.MessageType.Error, message1);
                return;
            }
            AccessError err = new AccessError();
            UserMap user = UserClass.GetUserByUserID(txtUserID2.Text, err);
            if (user == null)
            {
				if (webServiceError.HasError)
				{
					AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.btnAssociateUserWithAsset_Click:GetUserByUserID error: " + err.ErrorMessage);
				}
                string message1 = String.Format("User (\"{0}\") fails to be retrieved!", txtUserID2.Text);
                ucMessageBox.Show(MessageController.MessageType.Error, message1);
                return;
            }
            webServiceError = new Error();
            UserAsset userAsset = new UserAsset();
            userAsset.AssetID = asset.AssetID;
            userAsset.UserID = user.UserID;
            UserAsset inputRet = RFIDWebService.UserAssetExists(userAsset, ref webServiceError);
            // A null result means there is no link to remove, so the handler stops before calling
            // DeleteUserAsset.
            if (inputRet == null)
            {
				if (webServiceError.HasError)
				{
					AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.btnAssociateUserWithAsset_Click:UserAssetExists error: " + webServiceError.Message);
				}
                string message1 = String.Format("User and asset are not associated in the first place!");
                ucMessageBox.Show(MessageController.MessageType.Error, message1);
                return;
            }
            webServiceError = new Error();
            // The record returned by the existence check is passed as is, so the delete acts on
            // the stored row the service returned.
            bool ret = RFIDWebService.DeleteUserAsset(inputRet, ref webServiceError);
            if (!ret)
            {
				if (webServiceError.HasError)
				{
					AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAssetMgmt.btnAssociateUserWithAsset_Click:InsertUserAsset error: " + webServiceError.Message);
				}
                string message1 = String.Format("User and asset disassociation error!");
                ucMessageBox.Show(MessageController.MessageType.Error, message1);
                return;
            }
            string message = String.Format("User and asset is disassociated successfully!");
            ucMessageBox.Show(MessageController.MessageType.Success, message);
        }

        protected void btnShowAllUser_Click(object sender, EventArgs e)
        {
            // Turning FindUser off is required here, otherwise a search made earlier would keep
            // GetUserView on the single-user branch.
            Session["FindUser"] = false;
            Session["ShowUser"] = "All";
            Session["ErrorMessage"] = string.Empty;
            UserGridView.DataBind();
            if (Session["ErrorMessage"] != null)
            {
                string errorMessage = Session["ErrorMessage"] as string;
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, errorMessage);
                }
                else
                {
                    if (UserGridView.Rows.Count > 0)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Success, "User(s) have been successfully retrieved!");
                    }
                    else
                    {
                        ucMessageBox.Show(MessageController.MessageType.Success, "No user is retrieved!");
                    }
                }
            }
            Session["ErrorMessage"] = string.Empty;
        }

        /// <summary>
        /// Lists the users linked to the asset named in txtSelectedAssetInUserView, reusing the
        /// session state and message flow of the other list buttons.
        /// </summary>
        protected void btnShowUserForAsset_Click(object sender, EventArgs e)
        {
            Session["FindUser"] = false;
            Session["ShowUser"] = "Selected Asset";
            // An empty box leaves the previously saved asset name in Session, so the last asset
            // shown is listed again.
            if (!string.IsNullOrEmpty(txtSelectedAssetInUserView.Text))
            {
                Session["txtSelectedAssetInUserViewText"] = txtSelectedAssetInUserView.Text;
            }
            Session["ErrorMessage"] = string.Empty;
            UserGridView.DataBind();
            if (Session["ErrorMessage"] != null)
            {
                string errorMessage = Session["ErrorMessage"] as string;
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, errorMessage);
                }
                else
                {
                    if (UserGridView.Rows.Count > 0)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Success, "User(s) have been successfully retrieved!");
                    }
                    else
                    {
                        ucMessageBox.Show(MessageController.MessageType.Success, "No user is retrieved!");
                    }
                }
            }
            Session["ErrorMessage"] = string.Empty;
        }
    }
}
