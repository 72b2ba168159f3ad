/*
 * Code-behind for a page with two tabs that show RFID tags and pending alerts, each in a grid that
 * a timer refreshes. Page_Load turns both timers on, and each tick rebinds only the grid on the
 * active tab: tab 0 for tags, tab 1 for alerts. GetTagView and GetAllPendingAlert are public,
 * list-returning methods suited to data binding. They call RFIDWebService and flatten its tags,
 * alerts, assets and users into TagView and AlertInfo rows. Session values pick between a
 * single-tag search and the full tag list, and failures are reported through
 * Session["ErrorMessage"] and the application log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObraTra.Account;
using static ObraTra.RFID.WebService;
using AjaxControlToolkit;
using System.Drawing;
using System.Web.UI.WebControls.WebParts;
using ObraTra.RFIDService;
using System.Security.Cryptography.X509Certificates;

namespace ObraTra.RFID
{
    public partial class frmAlert : System.Web.UI.Page
    {
        /// <summary>
        /// Runs on every request, postbacks included, so both timers are switched back on each time
        /// the page or an update panel posts.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            TimerPollAlert.Enabled = true;
            TimerPollTag.Enabled = true;
        }

        /// <summary>
        /// Rebinds the alert grid only while the alert tab (index 1) is showing, which avoids
        /// service calls for a hidden grid. Any exception from binding is swallowed, so a failed
        /// refresh leaves the old rows in place.
        /// </summary>
        protected void AlertTimerTick(object sender, EventArgs e)
        {
            try
            {
                if (tbContainerAlertPage.ActiveTabIndex == 1)
                {
                    AlertGridView.DataBind();
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// The same pattern as the alert tick, for the tag grid on tab 0.
        /// </summary>
        protected void TagTimerTick(object sender, EventArgs e)
        {
            try
            {
                if (tbContainerAlertPage.ActiveTabIndex == 0)
                {
                    TagGridView.DataBind();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds one AlertInfo per pending alert, calling the service again for each rule's tag
        /// assets and for each asset's users. If the service returns null or reports an error, the
        /// list comes back empty, and only the error case is logged.
        /// </summary>
        public List<AlertInfo> GetAllPendingAlert()
        {
            RFIDService.Error error = new RFIDService.Error();
            List<AlertInfo> alerts = new List<AlertInfo>();
            RFIDService.Alert[] ralets = RFIDWebService.GetPendingAlerts(ref error);
            if (ralets != null && !error.HasError)
            {
                foreach (var ralert in ralets)
                {
                    AlertInfo info = new AlertInfo();
                    info.AlertID = ralert.AlertID;
                    info.Users = string.Empty;
                    if (ralert.AlertRule != null)
                    {
                        info.AlertRule = ralert.AlertRule.Name;
                        // Only "TG" alerts get a unit suffix. When the rule's unit is anything
                        // other than "Celsius", the stored values are read as Celsius and
                        // converted to Fahrenheit. For example, "30" gives 30*9/5+32 = 86, shown
                        // as "86°F". A value that fails to parse becomes 0 and shows as "32°F".
                        if (ralert.AlertRule.AlertType != null && ralert.AlertRule.AlertType.AlertTypeID == "TG")
                        {
                            if (ralert.AlertRule.UnitOfMeasure != "Celsius")
                            {
                                float val = 0F;
                                float orgVal = 0F;
                                float.TryParse(ralert.ConstraintValue, out orgVal);
                                val = (orgVal * 9)/5 + 32;
                                info.Constraint = val.ToString() + "°F";
                                // orgVal is reused here, and TryParse overwrites it even on
                                // failure, so the constraint value never carries over into the
                                // exceeded value.
                                float.TryParse(ralert.ExceededValue, out orgVal);
                                val = (orgVal * 9) / 5 + 32;
                                info.ExceededValue = val.ToString() + "°F";
                            }
                            else
                            {
                                info.Constraint = ralert.ConstraintValue + "°c";
                                info.ExceededValue = ralert.ExceededValue + "°c";
                            }
                        }
                        else
                        {
                            // Non-"TG" types keep the raw constraint and leave ExceededValue
                            // unset, so the fallback after this block fills it.
                            info.Constraint = ralert.ConstraintValue;
                        }
                        if (ralert.AlertRule.AlertType != null)
                        {
                            info.AlertType = ralert.AlertRule.AlertType.Description;
                        }
                        else
                        {
                            info.AlertType = string.Empty;
                        }
                        if (ralert.AlertRule.Tag != null)
                        {
                            info.Tag = ralert.AlertRule.Tag.Name;
                            // A fresh Error for the asset lookup. The same instance is then passed
                            // to every per-asset user lookup and is not checked afterward.
                            error = new RFIDService.Error();
                            RFIDService.Asset[] rassets = RFIDWebService.GetAssetsByTagID(ralert.AlertRule.Tag.TagID, ref error);
                            // When the tag has no assets, Asset is not assigned here and Users
                            // stays empty.
                            if (rassets != null && rassets.Count() > 0)
                            {
                                info.Asset = string.Empty;
                                // A set, so a user linked to several assets of the same tag is
                                // listed once.
                                HashSet<string> users = new HashSet<string>();
                                foreach (var rasset in rassets)
                                {
                                    info.Asset = info.Asset + rasset.Name + ",";
                                    string[] userIDs = RFIDWebService.GetUserIDsByAssetID(rasset.AssetID, ref error);
                                    if (userIDs != null && userIDs.Count() > 0)
                                    {
                                        foreach (var userID in userIDs)
                                        {
                                            users.Add(userID);
                                        }
                                    }
                                }
                                // Each user is tagged with login state, for example
                                // "u1(IN),u2(OUT)". Every entry ends with a comma, which is
                                // trimmed below.
                                foreach (var user in users)
                                {
                                    if (RFIDWebService.IsUserLoggedIn(user))
                                    {
                                        info.Users = info.Users + user + "(IN),";
                                    }
                                    else
                                    {
                                        info.Users = info.Users + user + "(OUT),";
                                    }
                                }
                                // Drops the trailing comma left by the loops. The length check
                                // skips the trim when nothing was appended.
                                if (info.Users.Length > 0)
                                {
                                    info.Users = info.Users.Substring(0, info.Users.Length - 1);
                                }
                                if (info.Asset.Length > 0)
                                {
                                    info.Asset = info.Asset.Substring(0, info.Asset.Length - 1);
                                }
                            }
                        }
                        else
                        {
                            info.Tag = string.Empty;
                            info.Asset = string.Empty;
                        }
                    }
                    else
                    {
                        // A missing rule yields blank text fields. Asset is not assigned on this
                        // path, and Users stays empty.
                        info.AlertRule = string.Empty;
                        info.AlertType = string.Empty;
                        info.Constraint = string.Empty;
                        info.Tag = string.Empty;
                    }
                    // Falls back to the raw exceeded value whenever the "TG" branch did not set a
                    // formatted one.
                    if (string.IsNullOrEmpty(info.ExceededValue))
                    {
                        info.ExceededValue = ralert.ExceededValue;
                    }
                    info.FirstTime = ralert.FirstTriggeredTime;
                    info.LastTime = ralert.LastTriggeredTime;
                    alerts.Add(info);
                }
            }
            else if (error.HasError)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAlert.GetAllPendingAlert:GetPendingAlerts error: " + error.Message);
            }
            return alerts;
        }

        /// <summary>
        /// Re-fetches the alert by ID, then passes that object to CloseAlert. Returns true only
        /// when CloseAlert succeeds with no error reported. Only a failed fetch is logged.
        /// </summary>
        public bool DeactivateAlert(int alertID)
        {
            RFIDService.Error error = new RFIDService.Error();
            RFIDService.Alert ralet = RFIDWebService.GetPendingAlert(alertID, ref error);
            if (ralet != null && !error.HasError)
            {
                // A new Error so a flag from the fetch cannot be mistaken for a CloseAlert
                // failure.
                error = new RFIDService.Error();
                bool isSuccess = RFIDWebService.CloseAlert(ralet, ref error);
                if (isSuccess && !error.HasError)
                {
                    return true;
                }
            }
            else if (error.HasError)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAlert.DeactivateAlert:GetPendingAlert error: " + error.Message);
            }
            return false;
        }

        /// <summary>
        /// Copies the alert ID shown in the row's first cell into dsPendingAlerts' "alertID" delete
        /// parameter before the delete runs. This relies on the first grid column displaying the ID
        /// as plain text.
        /// </summary>
        protected void AlertGridView_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            string alertIDString = AlertGridView.Rows[e.RowIndex].Cells[0].Text;
            dsPendingAlerts.DeleteParameters["alertID"].DefaultValue = alertIDString;
        }

        protected void TagGridView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header, footer and pager rows carry no TagView, so only data rows are inspected.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                TagView tag = e.Row.DataItem as TagView;
                if (tag.HasAlert)
                {
                    e.Row.BackColor = Color.Pink;
                }
            }
        }

        /// <summary>
        /// Has two modes. When Session["FindTag"] converts to true, it returns at most one tag,
        /// matched by the name in Session["txtFindTagNameText"]. Otherwise it returns every enabled
        /// tag. A FindTag value that cannot be converted is treated as false, which falls through
        /// to the full list. Every failure path stores a message in Session["ErrorMessage"] and
        /// returns the empty list.
        /// </summary>
        public List<TagView> GetTagView()
        {
            List<TagView> tags = new List<TagView>();
            if (Session["FindTag"] != null)
            {
                bool canFindTag = false;
                try
                {
                    canFindTag = Convert.ToBoolean(Session["FindTag"]);
                }
                catch (Exception)
                {
                }
                if (canFindTag)
                {
                    string tagName = string.Empty;
                    if (Session["txtFindTagNameText"] != null)
                    {
                        tagName = Session["txtFindTagNameText"].ToString();
                    }
                    if (string.IsNullOrEmpty(tagName))
                    {
                        string outStr = "No tag name is specified!";
                        Session["ErrorMessage"] = outStr;
                        return tags;
                    }
                    else
                    {
                        RFIDService.Error error = new RFIDService.Error();
                        // In search mode the found tag is shown whether or not it is enabled,
                        // unlike the full listing below.
                        RFIDService.Tag rtag = RFIDWebService.GetTagByName(tagName, ref error);
                        if (rtag == null)
                        {
                            string outStr = string.Format("Tag (\"{0}\") cannot be retrieved", tagName);
                            Session["ErrorMessage"] = outStr;
                            if (error.HasError)
                            {
                                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmTagMgmt.GetTagView:GetTagByName error: " + error.Message);
                            }
                            return tags;
                        }
                        else
                        {
                            error = new RFIDService.Error();
                            RFIDService.Asset[] assets = RFIDWebService.GetAssetsByTagID(rtag.TagID, ref error);
                            string assetName = string.Empty;
                            // When a tag has several assets, only the first asset's name is shown.
                            // When it has none, the name is an empty string.
                            if (assets != null && assets.Count() > 0)
                            {
                                assetName = assets[0].Name;
                            }
                            TagView view = new TagView();
                            FillTagView(view, rtag, assetName);
                            tags.Add(view);
                            return tags;
                        }
                    }
                }
            }
            RFIDService.Error error1 = new RFIDService.Error();
            RFIDService.Tag[] rtags = RFIDWebService.GetAllTags(ref error1);
            if (rtags == null)
            {
                string outStr = "No tag is retrieved";
                Session["ErrorMessage"] = outStr;
                if (error1.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmTagMgmt.GetTagView:GetAllRegTags error: " + error1.Message);
                }
                return tags;
            }
            // Keeps enabled tags only. Ordering descending on the boolean puts tags with a pending
            // alert first, and ties are sorted by name.
            foreach (var rtag in rtags.Where(tag1 => tag1.Enabled).OrderByDescending(tag1 => tag1.PendingAlert).ThenBy(tag1 => tag1.Name))
            {
                // A fresh Error per tag. Asset lookup errors are not checked, so a failed lookup
                // just leaves the asset name blank.
                error1 = new RFIDService.Error();
                RFIDService.Asset[] assets = RFIDWebService.GetAssetsByTagID(rtag.TagID, ref error1);
                string assetName = string.Empty;
                if (assets != null && assets.Count() > 0)
                {
                    assetName = assets[0].Name;
                }
                TagView view = new TagView();
                FillTagView(view, rtag, assetName);
                tags.Add(view);
            }
            return tags;
        }

        /// <summary>
        /// Copies service tag fields into the grid row model. "None" stands in for a missing tag
        /// type, and the last-online time is formatted to the second.
        /// </summary>
        private void FillTagView(TagView tagView, RFIDService.Tag tag, string asset)
        {
            tagView.Name = tag.Name;
            tagView.Description = tag.Description;
            if (tag.TagType != null)
            {
                tagView.Type = tag.TagType.Description;
            }
            else
            {
                tagView.Type = "None";
            }
            tagView.Time = string.Format("{0:yyyy-MM-dd HH:mm:ss}", tag.LastOnlineTime);
            tagView.Enabled = tag.Enabled;
            tagView.TagID = tag.TagID;
            tagView.Asset = asset;
            tagView.AssetTag = tag.AssetTag;
            tagView.TagNumber = tag.TagNumber;
            // The no-alert icon is the default and is swapped below when the tag has a pending
            // alert. HasAlert also drives the pink row colour in TagGridView_RowDataBound.
            tagView.AlertImageUrl = "~/Images/RFID/NoAlert.png";
            tagView.HasAlert = tag.PendingAlert;
            if (tagView.HasAlert)
            {
                tagView.AlertImageUrl = "~/Images/RFID/Alert.png";
            }
        }

        protected void tbContainerAlertPage_ActiveTabChanged(object sender, EventArgs e)
        {

        }
    }
}
