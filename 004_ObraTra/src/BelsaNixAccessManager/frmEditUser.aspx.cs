/*
 * Administers user accounts. A sortable, filterable grid lists users through an ObjectDataSource,
 * and selecting a row fills a modal popup with the user's details, contact settings, expiry,
 * department and group memberships and photo. The confirm button writes the edited user back
 * through UserClass.UpdateUser, and users can be deleted one at a time through the grid's delete
 * command or in bulk through row checkboxes. The user ID A999 is skipped or refused on both delete
 * paths and has its admin level locked in the popup. A department ID read from the session's
 * UserPermission data set narrows the department list, the group list and the search to one
 * department whenever it is not -1. State crosses postbacks in session sort strings, a view-state
 * photo buffer and the shared _error field, and the rendered HTML is passed through Localize
 * before it is sent.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;
using ObraTra.Account;
using AccessManagerCore;

using Iesi.Collections;
using Iesi.Collections.Generic;
using NHibernate;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;



namespace ObraTra.BelsaNixAccessManager 
{
    public partial class frmEditUser : System.Web.UI.Page
    {
        /// <summary>
        /// Localized message texts. LoadLangStrings fills them on every request from Page_Load,
        /// before any event handler reads them, because each request builds a new page instance.
        /// </summary>
        private string msgUpdateSuccess;
        private string msgDeleteUser;
        private string msgDeleteSuccess;
        private string msgUserSelectRemove;
        private string msgFound;

        /// <summary>
        /// Error sink shared by the data source events. Each Selecting or Deleting handler replaces
        /// it with a fresh AccessError and passes it as pError, and the Selected or Deleted handler
        /// that follows reads its status.
        /// </summary>
        AccessError _error = new AccessError();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Both message boxes are hidden at the start of every request, before any event
            // handler later in the page cycle may call Show on them.
            PopupMessageController.Visible = false;
            ucMessageBox.Visible = false;

            LoadLangStrings();


            // The culture is set on every request before the event handlers run. As a result, each
            // DateTime.Parse and date ToString on this page uses en-US with a yyyy-MM-dd short
            // date, matching the calendar extender format below.
            System.Globalization.CultureInfo MyCultureInfo = new System.Globalization.CultureInfo ("en-US");
             MyCultureInfo.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
            System.Threading.Thread.CurrentThread.CurrentCulture = MyCultureInfo;
            System.Threading.Thread.CurrentThread.CurrentUICulture = MyCultureInfo;

           

            CalendarExtenderStartDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
            CalendarExtenderStartDate.Format = "yyyy-MM-dd";

            // The search dropdowns are filled only on the first load. On postbacks their items are
            // restored from view state, so filling them again would duplicate entries.
            if (!IsPostBack)
            {
                LoadDepartment();
                LoadGroup();
                

                // The total user count comes from a UserDAO built on the shared session factory,
                // and the DAO is disposed right after the single query. The same sequence runs
                // again after successful deletes.
                nHibernateSession ss = nHibernateSession.Instance;
                UserDAO dao = new UserDAO(ss.SessionFactory);
                lblUsrCount.Text = dao.UserCount().ToString();
                dao.Dispose();
            }
        }

        /// <summary>
        /// Returns the department the current administrator is restricted to, or -1 for no
        /// restriction. It reads DepartmentID from the first row of the first table in the
        /// session's UserPermission data set. A missing session entry, no tables, a value of -1 or
        /// a non-numeric value each yield -1. Example: "7" gives 7, and "abc" fails TryParse and
        /// gives -1.
        /// </summary>
        private int GetDepartmentID()
        {
            int iDepartmentID=-1;


            if (Session["UserPermission"] != null)
            {
                DataSet dsUP = (DataSet)Session["UserPermission"];
                if (dsUP.Tables.Count > 0 && dsUP.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1")
                {
                    // TryParse sets its out value to 0 on failure, so the reset keeps an
                    // unparsable value from turning into department 0.
                    if (!int.TryParse(dsUP.Tables[0].Rows[0]["DepartmentID"].ToString(), out iDepartmentID))
                        iDepartmentID = -1;
                }
            }

            return iDepartmentID;
        }

        /// <summary>
        /// Fills the department search dropdown. An unrestricted administrator gets a leading All
        /// item with an empty value, followed by every department sorted by name ascending. A
        /// restricted one gets only their own department and no All item, so that department is the
        /// only choice in the filter.
        /// </summary>
        private void LoadDepartment()
        {
            if (GetDepartmentID() == -1)
            {

                AccessError _error = new AccessError();
                List<DepartmentMap> deptList = DepartmentClass.GetAllDepartment("DepartmentName", "asc", _error);

                if (!_error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(edit user), " + _error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadDepartment(edit user), " + _error.ErrorMessage);
                }

                List<DepartmentMap>.Enumerator Enumerator = deptList.GetEnumerator();

                // The All item's empty value is what objDataSourceUser_Selecting turns into a null
                // pDepartmentID.
                ddlDepartment.Items.Add(new ListItem(GetLocalResourceObject("ListItemAll").ToString(), ""));

                while (Enumerator.MoveNext())
                {
                    DepartmentMap dept = Enumerator.Current;
                    ddlDepartment.Items.Add(new ListItem(dept.DepartmentName.ToString(), dept.DepartmentID.ToString()));
                }
            }
            else
            {

                AccessError _error = new AccessError();
                DepartmentMap deptMap = DepartmentClass.GetDepartment(GetDepartmentID(), _error);

                if (!_error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(edit user), " + _error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadDepartment(edit user), " + _error.ErrorMessage);
                }

                ddlDepartment.Items.Add(new ListItem(deptMap.DepartmentName.ToString(), deptMap.DepartmentID.ToString()));
            }


        }

        /// <summary>
        /// Fills the group search dropdown, sorted by group name ascending. It lists every group
        /// for an unrestricted administrator and only the restricted department's groups otherwise.
        /// Both branches add the All item with an empty value. Each item's text reads department
        /// name, slash, group name, while its value carries the group ID.
        /// </summary>
        private void LoadGroup()
        {

            
            if (GetDepartmentID()  == -1)
            {
                AccessError _error = new AccessError();
                List<GroupMap> groupList = GroupClass.GetAllGroups("GroupName", "asc", _error);

                if (!_error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadGroup(edit user), " + _error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadGroup(edit user), " + _error.ErrorMessage);
                }

                List<GroupMap>.Enumerator Enumerator = groupList.GetEnumerator();

                ddlGroup.Items.Add(new ListItem(GetLocalResourceObject("ListItemAll").ToString(), ""));

                while (Enumerator.MoveNext())
                {

                    GroupMap group = Enumerator.Current;

                    ddlGroup.Items.Add(new ListItem(group.DepartmentMap.DepartmentName +" / " + group.GroupName.ToString(), group.GroupID.ToString()));
                }
            }
            else
            {
                AccessError _error = new AccessError();
                List<GroupMap> groupList = GroupClass.GetAllGroupsByDeptID(GetDepartmentID(), "GroupName", "asc", _error);

                if (!_error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadGroup(edit user), " + _error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadGroup(edit user), " + _error.ErrorMessage);
                }

                List<GroupMap>.Enumerator Enumerator = groupList.GetEnumerator();

                ddlGroup.Items.Add(new ListItem(GetLocalResourceObject("ListItemAll").ToString(), ""));

                while (Enumerator.MoveNext())
                {
                    GroupMap group = Enumerator.Current;

                    ddlGroup.Items.Add(new ListItem(group.DepartmentMap.DepartmentName +" / " + group.GroupName.ToString(), group.GroupID.ToString()));
                }


            }

        }

        /// <summary>
        /// Rebuilds the admin-level list, clearing it first because it is refilled on every row
        /// selection. The item order matters: index 0 is the placeholder, 1 PERSONALUSER, 2
        /// USERADMIN, 3 NETWORKADMIN and 4 SUPERADMIN, which gvUser_SelectedIndexChanged relies on
        /// for user A999.
        /// </summary>
        private void LoadPopupAdminLevel()
        {

            ddlPopUpAdminLevel.Items.Clear();
            ddlPopUpAdminLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
            ddlPopUpAdminLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemUser").ToString(), "PERSONALUSER"));
            ddlPopUpAdminLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemUserAdmin").ToString(), "USERADMIN"));
            ddlPopUpAdminLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemNetworkAdmin").ToString(), "NETWORKADMIN"));
            ddlPopUpAdminLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemSuperAdmin").ToString(), "SUPERADMIN"));
            ddlPopUpAdminLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemDeptAdmin").ToString(), "DEPTADMIN"));
           
        }

        /// <summary>
        /// Security level values 0 to 3 are the strings that user.FPLevel.ToString() selects and
        /// that btnConfirm_Click parses back with int.Parse.
        /// </summary>
        private void LoadPopupFPSecurityLevel()
        {

            ddlPopupSecurityLevel.Items.Clear();
            ddlPopupSecurityLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
            ddlPopupSecurityLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemLow").ToString(), "0"));
            ddlPopupSecurityLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemNormal").ToString(), "1"));
            ddlPopupSecurityLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemHigh").ToString(), "2"));
            ddlPopupSecurityLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemHighest").ToString(), "3"));

        }

        /// <summary>
        /// Group IDs 0 to 99, with text and value equal, so a stored FPGroupID in that range can be
        /// selected by its string form.
        /// </summary>
        private void LoadPopupFPGroupID()
        {

            ddlPopupFPGroup.Items.Clear();
            for (int i = 0; i < 100; i++)
            {
                ddlPopupFPGroup.Items.Add((i).ToString());
            }

        }

        /// <summary>
        /// Hours 00 to 23, zero-padded by the {0:00} format (7 becomes 07). The padded strings set
        /// through Text in gvUser_SelectedIndexChanged therefore find a matching item, and
        /// btnConfirm_Click can parse the selected value as a number of hours.
        /// </summary>
        private void LoadPopupExpiryDateHour()
        {

            ddlPopupHour.Items.Clear();
            for (int i = 0; i < 24; i++)
            {
                string hour = String.Format("{0:00}", i);
                ddlPopupHour.Items.Add(hour);
            }

        }

        /// <summary>
        /// Minutes 00 to 59, padded the same way as the hour list.
        /// </summary>
        private void LoadPopupExpiryDateMinute()
        {

            ddlPopupMinute.Items.Clear();
            for (int i = 0; i < 60; i++)
            {
                string minute = String.Format("{0:00}", i);
                ddlPopupMinute.Items.Add(minute);
            }

        }

        /// <summary>
        /// Index 0 of the radio list means the user has an expiry date and index 1 means none. Any
        /// other index, such as -1 with nothing selected, changes nothing.
        /// </summary>
        protected void rblPopupExpiryDateStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
             int index = rblPopupExpiryDateStatus.SelectedIndex;

             switch (index)
             {
                 //1-Yes
                 case 0:

                     EnablePopupExpiryDate(true);



                     break;
                 //2-No
                 case 1:

                     EnablePopupExpiryDate(false);



                     break;



             }
        }

        /// <summary>
        /// Enables or disables the date box and the hour and minute lists together, then shows the
        /// popup again in both cases.
        /// </summary>
        private void EnablePopupExpiryDate(bool pEnabled)
        {
            if (pEnabled)
            {
                txtPopupDate.Enabled = true;
                ddlPopupHour.Enabled = true;
                ddlPopupMinute.Enabled = true;

                ShowPopUp();

            }
            else
            {
                txtPopupDate.Enabled = false;
                ddlPopupHour.Enabled = false;
                ddlPopupMinute.Enabled = false;

                ShowPopUp();

            }
        }

        /// <summary>
        /// Every postback raised from inside the popup ends by calling this, because the
        /// ModalPopupExtender is not shown again after a postback unless Show is called on the
        /// server.
        /// </summary>
        private void ShowPopUp()
        {
            mdlPopup.Show();
        }

        /// <summary>
        /// Hides the department grid's second column with CSS rather than Visible=false, so the
        /// cell is still emitted but not displayed. The rule applies to every row type except the
        /// pager, including the header row.
        /// </summary>
        protected void gvDepartment_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                e.Row.Cells[1].Style.Add("display", "none"); // department ID

            }
        }

        /// <summary>
        /// Hides the group grid's second and third columns the same way, for every row type except
        /// the pager.
        /// </summary>
        protected void gvGroups_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                e.Row.Cells[1].Style.Add("display", "none");
                e.Row.Cells[2].Style.Add("display", "none");

            }
        }


        /// <summary>
        /// Handles sorting itself by keeping the last sort in Session as "expression direction".
        /// Clicking the same column flips the direction, while a new column starts ascending.
        /// Example: with "LastName asc" stored, clicking LastName stores "LastName desc", and
        /// clicking FirstName then stores "FirstName asc". After rebinding, the built-in sort is
        /// cancelled; objDataSourceUser_Selecting splits the stored string into the sort
        /// parameters.
        /// </summary>
        protected void gvUser_Sorting(object sender, GridViewSortEventArgs e)
        {
           
            objDataSourceUser.SelectParameters[0].DefaultValue = e.SortExpression;

            // Seeding the default here gives the split below two parts even when no select has
            // stored a sort yet.
            if (Session["SortExpressionAndDirection1"] == null)
            {
                Session["SortExpressionAndDirection1"] = "UserID asc";
            }

            string[] modeValues = Session["SortExpressionAndDirection1"].ToString().Trim().Split(new Char[] { ' ' });


            if (e.SortExpression == modeValues[0])
            {
                if (modeValues[1] == "asc")
                    Session["SortExpressionAndDirection1"] = e.SortExpression + " desc";
                else
                    Session["SortExpressionAndDirection1"] = e.SortExpression + " asc";
            }
            else
            {
                Session["SortExpressionAndDirection1"] = e.SortExpression + " asc";
            }


            gvUser.DataBind();
            e.Cancel = true;

            }

        /// <summary>
        /// Changing the date posts back, so the popup has to be shown again.
        /// </summary>
        protected void txtPopupDate_TextChanged(object sender, EventArgs e)
        {
            ShowPopUp();

        }


        /// <summary>
        /// Hides the user ID column with CSS for every row type except the pager. The ID still
        /// reaches the code through the grid's data keys and the lblUserID label.
        /// </summary>
        protected void gvUser_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                e.Row.Cells[1].Style.Add("display", "none"); //hidden userID
                
            }
        }

        //user grid
        protected void gvUser_SelectedIndexChanged(object sender, EventArgs e)
        {

            // The grid's first data key is the user ID and the second a card serial number, both
            // turned into strings; Convert.ToString turns a null key into an empty string.
            string userID  = Convert.ToString(gvUser.DataKeys[gvUser.SelectedIndex].Values[0]);
            string cardSN =   Convert.ToString(gvUser.DataKeys[gvUser.SelectedIndex].Values[1]);
            // The user ID is the key used for the update, so it is shown but cannot be edited.
            txtPopupUserID.Enabled = false;
            txtPopupUserID.Text = userID;

            AccessError _error = new AccessError();
            // The user is reloaded from the store rather than taken from the grid row, so the
            // popup shows current values.
            UserMap user = UserClass.GetUserByUserID(userID, _error);

            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Selecting user, " + _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Selecting user, " + _error.ErrorMessage);
                return;
            }


            if (user == null)
            {
                // A missing user is reported with frmAddUser.msgUser, the ID in brackets and
                // msgFound, and the popup stays closed.
                ucMessageBox.Show(MessageController.MessageType.Error, frmAddUser.msgUser + " [" + userID + "] " + msgFound);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, frmAddUser.msgUser + " [" + userID + "] " + msgFound);
                return;
            }
            else
            {
                UserSMS_EmailMap ue = UserClass.GetSMSEmailByUserID(userID, _error);

                if (!_error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "Selecting user, " + _error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Selecting user, " + _error.ErrorMessage);
                    return;
                }

                // Without a contact record, every contact field and flag is reset so that values
                // from the previously edited user do not carry over.
                if (ue == null)
                {
                    txtPopupEmail.Text = "";
                    txtPopupHp.Text = "";
                    txtPopupmessage.Text = "";
                    chkPopupLCD.Checked = false;
                    chkPopupSMS.Checked = false;
                    chkPopupEmail.Checked = false;

                }
                else
                {
                    txtPopupEmail.Text = ue.UserEmail;
                    txtPopupHp.Text = ue.UserHp;
                    txtPopupmessage.Text = ue.UserMessage;
                    chkPopupLCD.Checked = ue.useLCD;
                    chkPopupSMS.Checked = ue.useSMS;
                    chkPopupEmail.Checked = ue.useEmail;

                }
                

                // The popup lists are rebuilt before any SelectedValue is assigned below, since a
                // DropDownList cannot select a value it does not contain.
                LoadPopupAdminLevel();
                LoadPopupFPSecurityLevel();
                LoadPopupFPGroupID();
                LoadPopupExpiryDateHour();
                LoadPopupExpiryDateMinute();

                txtPopupLastName.Text = user.LastName;
                txtPopupFirstName.Text = user.FirstName;
                txtPopupOtherName.Text = user.OtherName;
                // The password box never shows the stored value, and btnConfirm_Click treats an
                // empty box as keeping the current password.
                txtPopupPassword.Attributes.Remove("value");

                if (cardSN.Trim() == user.CardSN.Trim())
                    txtPopupSmartCard.Text = "";
                else
                    txtPopupSmartCard.Text = user.CardSN;

                txtPopupSmartCard.Enabled = false;

                // The smart-card checkbox can only be changed while the card box shows a serial
                // number.
                if (txtPopupSmartCard.Text == "")
                {
                    chkPopupSmartCard.Enabled = false;
                }
                else
                {
                    chkPopupSmartCard.Enabled = true;

                }
                ddlPopUpAdminLevel.SelectedValue = user.AdminLevel;
                ddlPopUpAdminLevel.Enabled = true;

                // User A999 is always shown as SUPERADMIN (index 4 in LoadPopupAdminLevel's order)
                // with the list locked, so its level cannot be changed in the popup.
                if (userID == "A999")
                {
                    ddlPopUpAdminLevel.SelectedIndex = 4;
                    ddlPopUpAdminLevel.Enabled = false;
                }

                ddlPopupSecurityLevel.SelectedValue = user.FPLevel.ToString();
                chkPopupAutomatch.Checked = user.AutoMatch;
                chkPopupFingerPrint.Checked = user.UseFP;
                chkPopupActive.Checked = user.Active;
                chkPopupPassword.Checked = user.UsePass;
                chkPopupSmartCard.Checked = user.UseCard;




                ddlPopupFPGroup.SelectedValue = user.FPGroupID.ToString();

                // The fingerprint controls are enabled when a template is stored for the user.
                if (user.FPTemplate != null)
                {
                    chkPopupAutomatch.Enabled = true;
                    chkPopupFingerPrint.Enabled = true;
                    ddlPopupFPGroup.Enabled = true;
                }


                // A null expiry and the Unix epoch midnight value are both treated as no expiry,
                // with the time lists preset to 23 and 59 for when the administrator switches to
                // Yes. Any other value fills the date as yyyy-MM-dd and the hour and minute as
                // padded strings; for example, a time of 8:05 gives 08 and 05.
                DateTime? expDate = user.ExpiryDate;

                if (!expDate.HasValue)
                {
                    rblPopupExpiryDateStatus.SelectedIndex = 1; //No
                    ddlPopupHour.Text = "23";
                    ddlPopupMinute.Text = "59";
                    EnablePopupExpiryDate(false);
                }
                else
                {
                    if (expDate.Equals(new DateTime(1970, 1, 1, 0, 0, 0)))
                    {
                        rblPopupExpiryDateStatus.SelectedIndex = 1;//No
                        ddlPopupHour.Text = "23";
                        ddlPopupMinute.Text = "59";
                        EnablePopupExpiryDate(false);

                    }
                    else
                    {
                        rblPopupExpiryDateStatus.SelectedIndex = 0; //yes
                        // The round trip through ToString and Parse uses the en-US culture set in
                        // Page_Load.
                        DateTime dt = DateTime.Parse(expDate.ToString());
                        ddlPopupHour.Text = String.Format("{0:00}", dt.Hour);
                        ddlPopupMinute.Text = String.Format("{0:00}", dt.Minute);
                        txtPopupDate.Text = dt.Date.ToString("yyyy-MM-dd");
                        EnablePopupExpiryDate(true);

                    }
                }


                // Each department row's checkbox is cleared, then ticked when its lblDepartmentID
                // text equals the ID of any of the user's department links. Rows without the
                // checkbox are skipped. The reset is needed because the grid keeps checkbox state
                // from the previously edited user.
                for (int i = 0; i < gvDepartment.Rows.Count; i++)
                {
                    Label lblDepartmentID = (Label)gvDepartment.Rows[i].FindControl("lblDepartmentID");
                    CheckBox chkDepartmentCheck = (CheckBox)gvDepartment.Rows[i].FindControl("chkDepartmentCheck");

                    if (chkDepartmentCheck != null)
                    {
                        chkDepartmentCheck.Checked = false;
                        System.Collections.Generic.ISet<UserDeptMap> setDept = user.UserDeptMap;

                        foreach (UserDeptMap dept in setDept)
                        {

                            if (dept.DeptID.ToString() == lblDepartmentID.Text)
                            {
                                chkDepartmentCheck.Checked = true;
                            }
                        }
                    }


                }
                // A department-restricted administrator can see the memberships, but the whole
                // department grid is disabled for them.
                if (GetDepartmentID() != -1)
                    gvDepartment.Enabled = false;


                // The group grid is marked the same way from the user's group links, clearing each
                // row's checkbox before matching lblGroupID against the user's group IDs.
                for (int i = 0; i < gvGroups.Rows.Count; i++)
                {
                    Label lblGroupID = (Label)gvGroups.Rows[i].FindControl("lblGroupID");
                    CheckBox chkGroupCheck = (CheckBox)gvGroups.Rows[i].FindControl("chkGroupCheck");

                    if (chkGroupCheck != null)
                    {
                        chkGroupCheck.Checked = false;

                        System.Collections.Generic.ISet<UserGroupMap> groupSet = user.UserGroupMap;

                        foreach (UserGroupMap pGroup in groupSet)
                        {

                            if (pGroup.GroupID.ToString() == lblGroupID.Text)
                            {
                                chkGroupCheck.Checked = true;
                            }
                        }
                    }


                }

                // A stored photo is served through Getimage.aspx by user ID. Its bytes are kept in
                // view state, so btnConfirm_Click writes them back unchanged unless a picture is
                // uploaded or removed first.
                if (user.UserPhoto != null)
                {
                    ImagePreview_edit.ImageUrl = "~/BelsaNixAccessManager/Getimage.aspx?UserID=" + userID;
                    ViewState["ImageByte"] = user.UserPhoto;
                    btnRemove_edit.Visible = true;

                }
                else
                {
                    ImagePreview_edit.ImageUrl = "~/Images/no_image.gif";
                    ViewState["ImageByte"] = null;
                    btnRemove_edit.Visible = false;
                }

                // The popup always opens on its first tab.
                tbContainerUserInfo.ActiveTabIndex = 0;

                ShowPopUp();
            }

           
        }


        /// <summary>
        /// Takes an uploaded picture for the popup's preview. Only .jpg, .gif and .bmp extensions
        /// are accepted, compared in lower case so that .JPG also passes. Accepted bytes replace
        /// ViewState["ImageByte"], which btnConfirm_Click later stores. The file is also written to
        /// AppLogClass.commonFolder under its own name, which the preview URL then names. Without a
        /// file, nothing changes and the popup is just shown again.
        /// </summary>
        protected void btnPreviewImage_edit_Click(object sender, EventArgs e)
        {


            if (ImageUpload_edit.HasFile)
            {


                Byte[] photo = null;

                photo = ImageUpload_edit.FileBytes;

                // check the file extention
                string strExt = System.IO.Path.GetExtension(ImageUpload_edit.FileName);
                strExt = strExt.ToLower();
                if (strExt.Equals(".jpg") || strExt.Equals(".gif") || strExt.Equals(".bmp"))
                {
                    ViewState["ImageByte"] = photo;

                    // read the file name
                    FileInfo fileInfo = new FileInfo(ImageUpload_edit.PostedFile.FileName);
                    string strFileNameWOPath = fileInfo.Name;
                    // The folder is created on first use, so the save below has a directory to
                    // write into.
                    string fileName = AppLogClass.commonFolder + "\\" + strFileNameWOPath;

                    // Create commom folder, if it does not exist
                    if (!System.IO.Directory.Exists(AppLogClass.commonFolder))
                    {
                        System.IO.Directory.CreateDirectory(AppLogClass.commonFolder);
                    }

                    // save uploaded file to \commonFolder\
                    ImageUpload_edit.PostedFile.SaveAs(fileName);

                    // set image source
                    ImagePreview_edit.ImageUrl = "~/BelsaNixAccessManager/Getimage.aspx?ImageFile=" + strFileNameWOPath;
                    btnRemove_edit.Visible = true;
                }
                else
                {

                    PopupMessageController.Show(MessageController.MessageType.Error, "Only .jpg, .gif and .bmp files allowed");

                }

            }
            ShowPopUp();

        }

        protected void btnRemove_edit_Click(object sender, EventArgs e)
        {
            // Clearing ViewState["ImageByte"] means btnConfirm_Click sets no photo on the user it
            // sends to UpdateUser.
            ImagePreview_edit.ImageUrl = "~/Images/no_image.gif";

            ImageLabel_edit.Text = null;
            ViewState["ImageByte"] = null;
            btnRemove_edit.Visible = false;

            ShowPopUp();

        }

        /// <summary>
        /// Builds a new UserMap from the popup fields instead of editing a loaded one, then sends
        /// it to UserClass.UpdateUser with the contact settings and the ticked department and group
        /// IDs. Validation failures are shown inside the popup through PopupMessageController,
        /// which then reappears. Store errors and success go to the page's ucMessageBox, and only
        /// success rebinds the user grid.
        /// </summary>
        protected void btnConfirm_Click(object sender, EventArgs e)
        {
            UserMap pUser = new UserMap();
            // UserID is trimmed and upper-cased, while the stored-password lookup below uses only
            // the trimmed text.
            pUser.UserID = txtPopupUserID.Text.Trim().ToUpper();
            pUser.LastName = txtPopupLastName.Text.Trim();
            pUser.FirstName = txtPopupFirstName.Text.Trim();
            pUser.OtherName = txtPopupOtherName.Text.Trim();
            pUser.AdminLevel = ddlPopUpAdminLevel.SelectedValue;
            pUser.Password = txtPopupPassword.Text.Trim().ToUpper();
            if (pUser.Password == "")
            {
                // an empty password box keeps the password already stored for the user
                AccessError pwError = new AccessError();
                UserMap storedUser = UserClass.GetUserByUserID(txtPopupUserID.Text.Trim(), pwError);

                if (!pwError.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, pwError.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, pwError.ErrorMessage);
                    return;
                }

                if (storedUser != null && storedUser.Password != null)
                {
                    pUser.Password = storedUser.Password;
                }
            }
            pUser.FPLevel = int.Parse(ddlPopupSecurityLevel.SelectedValue);
            pUser.CardSN = txtPopupSmartCard.Text.Trim();
            pUser.Active = chkPopupActive.Checked;
            pUser.UsePass = chkPopupPassword.Checked;
            pUser.UseFP = chkPopupFingerPrint.Checked;
            pUser.UseCard = chkPopupSmartCard.Checked;

            

            UserSMS_EmailMap ue = new UserSMS_EmailMap();
            ue.UserEmail = txtPopupEmail.Text.Trim();
            ue.UserHp = txtPopupHp.Text.Trim();
            ue.UserMessage = txtPopupmessage.Text.Trim();
            ue.useLCD = chkPopupLCD.Checked;

            // Email and SMS notification are switched on only when the checkbox is ticked and the
            // matching address or number is not blank. For example, a ticked SMS box with an empty
            // number saves useSMS as false.
            if ((chkPopupEmail.Checked) && (txtPopupEmail.Text.Trim() != ""))
            {
                ue.useEmail = true;
            }
            else
            {
                ue.useEmail = false;
            }

            if ((chkPopupSMS.Checked) && (txtPopupHp.Text.Trim() != ""))
            {
                ue.useSMS = true;
            }
            else
            {
                ue.useSMS = false;
            }


            Byte[] photo = null;
            // Without fingerprint use, automatch is forced off and FPGroupID keeps the value a new
            // UserMap starts with.
            if (!pUser.UseFP)
            {
                pUser.AutoMatch = false;
            }
            else
            {

                pUser.AutoMatch = chkPopupAutomatch.Checked;
                pUser.FPGroupID = int.Parse(ddlPopupFPGroup.SelectedValue);

            }
            // ViewState["ImageByte"] holds the stored photo, an uploaded replacement, or null
            // after removal; when it is null, UserPhoto is not set.
            if (ViewState["ImageByte"] != null)
            {
                photo = (Byte[])(ViewState["ImageByte"]);
                pUser.UserPhoto = photo;
            }


            // When expiry is set to No, ExpiryDate is never assigned, and the user goes to
            // UpdateUser with the new UserMap's default for it.
            DateTime expDateTime = DateTime.MinValue;


            if (rblPopupExpiryDateStatus.SelectedIndex == 0) //yes
            {
                if (txtPopupDate.Text == "")
                {
                    PopupMessageController.Show(MessageController.MessageType.Error, "Expiry date is empty");
                    ShowPopUp();
                    return;
                }

                try
                {
                    // Parsing and reformatting as yyyy-MM-dd drops any time part in the text, so
                    // the hour and minute lists alone decide the time. For example, a date with
                    // hour 23 and minute 59 becomes 23:59 on that day.
                    DateTime dt = DateTime.Parse(txtPopupDate.Text);
                    expDateTime = DateTime.Parse(dt.ToString("yyyy-MM-dd"));

                }
                catch (Exception )
                {
                    PopupMessageController.Show(MessageController.MessageType.Error, "Not a valid expiry date, format should be: yyyy-MM-dd");
                    ShowPopUp();
                    return;

                }

                expDateTime = expDateTime.AddHours(double.Parse(ddlPopupHour.SelectedValue));
                expDateTime = expDateTime.AddMinutes(double.Parse(ddlPopupMinute.SelectedValue));

                // DateTime.CompareTo returns -1 for an earlier value, so any time before midnight
                // at the start of 2000 is rejected.
                if (expDateTime.CompareTo(new DateTime(2000, 01, 01, 00, 00, 00)) == -1)
                {

                    PopupMessageController.Show(MessageController.MessageType.Error, "Expiry date should be after year 2000");
                    ShowPopUp();
                    return;

                }

                pUser.ExpiryDate = expDateTime;

            }

            // Department and group IDs are collected as the label strings of the ticked rows, in
            // grid order.
            ArrayList badeptids = new ArrayList();

            for (int i = 0; i < gvDepartment.Rows.Count; i++)
            {
                Label lblDepartmentID = (Label)gvDepartment.Rows[i].FindControl("lblDepartmentID");
                CheckBox chkDepartmentCheck = (CheckBox)gvDepartment.Rows[i].FindControl("chkDepartmentCheck");

                if (chkDepartmentCheck.Checked)
                {
                    badeptids.Add(lblDepartmentID.Text);

                }
            }

            ArrayList bagrpids = new ArrayList();

            for (int i = 0; i < gvGroups.Rows.Count; i++)
            {
                Label lblGroupID = (Label)gvGroups.Rows[i].FindControl("lblGroupID");
                CheckBox chkGroupCheck = (CheckBox)gvGroups.Rows[i].FindControl("chkGroupCheck");

                if (chkGroupCheck.Checked)
                {
                    bagrpids.Add(lblGroupID.Text);

                }
            }

            AccessError _error = new AccessError();
            // UpdateUser's outcome is read from the local AccessError it was given, which hides
            // the shared field inside this method.
            UserClass.UpdateUser(pUser, bagrpids, badeptids, ue, _error);



            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
                return;
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Success, frmAddUser.msgUser + " [" + pUser.UserID + "] " + msgUpdateSuccess);
                AppLogClass.WriteLog("AccessManager", LogLevel.INFO, frmAddUser.msgUser + " [" + pUser.UserID + "] " + msgUpdateSuccess);
                gvUser.DataBind();

            }
        }



        protected void btnCancel_Click(object sender, EventArgs e)
        {

        }


       

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Rebinding runs objDataSourceUser_Selecting, which reads the current filter boxes and
            // dropdowns.
            gvUser.DataBind();

        }

        /// <summary>
        /// Reads a property by name through reflection and returns its value as text. A null object
        /// gives an empty string, and an unknown name gives the literal text no such field; for
        /// example, passing a user and "LastName" returns that user's last name. GetProperty with
        /// only a name finds public properties and matches names case-sensitively.
        /// </summary>
        protected string CheckNullObject<T>(T objGrid, string pProperty)
        {

            if (objGrid == null)
                return "";

            Type TType = objGrid.GetType();
            PropertyInfo PInfo = TType.GetProperty(pProperty);



            if (PInfo != null)
            {

                return PInfo.GetValue(objGrid, null).ToString();

            }


            return "no such field";


        }

        //user onselector
        protected void objDataSourceUser_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {

            // Fills the user query's parameters. The sort expression and direction are split from
            // the session string, seeding UserID asc when none exists. Text filters are passed as
            // null when their box is empty. The department and group IDs follow, along with a
            // fresh AccessError that objDataSourceUser_Selected reads afterwards.
            if ( Session["SortExpressionAndDirection1"] == null )
            {
                e.InputParameters["pSortExpression"] = "UserID";
                e.InputParameters["pSortDirection"] = "asc";

                Session["SortExpressionAndDirection1"] = "UserID asc";
            }
            else
            {
                // The stored string must hold the expression, one space and the direction; for
                // example, "FirstName desc" gives pSortExpression FirstName and pSortDirection
                // desc.
                string[] modeValues = Session["SortExpressionAndDirection1"].ToString().Trim().Split(new Char[] { ' ' });

                e.InputParameters["pSortExpression"] = modeValues[0];
                e.InputParameters["pSortDirection"] = modeValues[1];
            }

            
            if (txtUserID.Text == "")
            {
                e.InputParameters["pUserID"] = null;
            }
            else 
            {
                e.InputParameters["pUserID"] = txtUserID.Text;

            }


            if (txtLastName.Text == "")
            {
                e.InputParameters["pLastName"] = null;
            }
            else
            {
                e.InputParameters["pLastName"] = txtLastName.Text;

            }


            if (txtFirstName.Text == "")
            {
                e.InputParameters["pFirstName"] = null;
            }
            else
            {
                e.InputParameters["pFirstName"] = txtFirstName.Text;

            }


            // A restricted administrator always queries their own department, whatever the
            // dropdown holds. An unrestricted one sends null for All or the chosen ID.
            if (GetDepartmentID() == -1)
            {
                if (ddlDepartment.SelectedValue == "")
                {
                    e.InputParameters["pDepartmentID"] = null;
                }
                else
                {
                    e.InputParameters["pDepartmentID"] = Convert.ToInt32(ddlDepartment.SelectedValue);

                }
            }
            else
            {
                e.InputParameters["pDepartmentID"] = GetDepartmentID();

            }

            
            if (ddlGroup.SelectedValue == "")
            {
                e.InputParameters["pGroupID"] = null;
            }
            else
            {
                e.InputParameters["pGroupID"] = Convert.ToInt32(ddlGroup.SelectedValue);

            }

            // The field is replaced because the data source method fills the object passed as
            // pError, and the Selected handler can only reach it through this field.
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
            
        }

        //user onselected
        protected void objDataSourceUser_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {

            // Shows and logs any error the select reported through _error; on success nothing else
            // happens.
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
                return;
            }
        }

        protected void objDataSourceDepartment_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            // The department grid's select works like the user grid's, with its own session sort
            // key defaulting to DepartmentID asc, and it also replaces the shared _error field.
            if (Session["SortExpressionAndDirection2"] == null)
            {
                e.InputParameters["pSortExpression"] = "DepartmentID";
                e.InputParameters["pSortDirection"] = "asc";

                Session["SortExpressionAndDirection2"] = "DepartmentID asc";
            }
            else
            {
                string[] modeValues = Session["SortExpressionAndDirection2"].ToString().Trim().Split(new Char[] { ' ' });

                e.InputParameters["pSortExpression"] = modeValues[0];
                e.InputParameters["pSortDirection"] = modeValues[1];
            }

            _error = new AccessError();
            e.InputParameters["pError"] = _error;

        }

        protected void objDataSourceDepartment_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {

            // Reads the _error that objDataSourceDepartment_Selecting placed in pError.
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
                return;
            }
        }


         protected void objDataSourceGroup_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            // The group grid follows the same pattern, sorting by GroupID asc by default under a
            // third session key.
            if (Session["SortExpressionAndDirection3"] == null)
            {
                e.InputParameters["pSortExpression"] = "GroupID";
                e.InputParameters["pSortDirection"] = "asc";

                Session["SortExpressionAndDirection3"] = "GroupID asc";
            }
            else
            {
                string[] modeValues = Session["SortExpressionAndDirection3"].ToString().Trim().Split(new Char[] { ' ' });

                e.InputParameters["pSortExpression"] = modeValues[0];
                e.InputParameters["pSortDirection"] = modeValues[1];
            }

            _error = new AccessError();
            e.InputParameters["pError"] = _error;

        }

         protected void objDataSourceGroup_Selected(object sender, ObjectDataSourceStatusEventArgs e)
         {

             // Reads the _error that objDataSourceGroup_Selecting placed in pError.
             if (!_error.NoErrorStatus)
             {
                 ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                 AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
                 return;
             }
         }


        //user on row delete selected
        protected void gvUser_RowDeleting(object sender, GridViewDeleteEventArgs e)
         {
            
            // The delete goes through objDataSourceUser, with the row's lblUserID text as the
            // default for pUserID.
            Label lblUserID = (Label)gvUser.Rows[e.RowIndex].FindControl("lblUserID");
            objDataSourceUser.DeleteParameters["pUserID"].DefaultValue = lblUserID.Text;
            e.Keys.Clear(); // Mono's ObjectDataSource would look for a delete method taking the row's keys too
            // The log entry is written before the A999 check, so a refused attempt is also logged
            // as a deletion.
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, "Deleting user - ID:[" + lblUserID.Text + "]");

            if (lblUserID.Text.Trim() == "A999")
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgDeleteUser);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgDeleteUser);
                // Cancelling stops the data source delete, so objDataSourceUser_Deleting and
                // objDataSourceUser_Deleted do not run for A999.
                e.Cancel = true;

            }
        }

        //starting to delete user
        protected void objDataSourceUser_Deleting(object sender, ObjectDataSourceMethodEventArgs e)
        {

            // A fresh error object goes to the delete method, and objDataSourceUser_Deleted reads
            // its status afterwards.
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
            
            // ObjectDataSource picks the delete method by parameter names, so leftover UserID or
            // ID entries from the row would also have to match parameters of that method.
            e.InputParameters.Remove("UserID");
            e.InputParameters.Remove("ID");
        }

        //ended delete user
        protected void objDataSourceUser_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {



            // Errors are shown and logged. On success, the count label is refreshed with the same
            // DAO query that Page_Load runs.
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
                return;
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Success, msgDeleteSuccess);
                AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgDeleteSuccess);
                nHibernateSession ss = nHibernateSession.Instance;
                UserDAO dao = new UserDAO(ss.SessionFactory);
                lblUsrCount.Text = dao.UserCount().ToString();
                dao.Dispose();
            }

           


        }

        protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the header checkbox's state to every row's chkGridview checkbox. The A999
            // row's checkbox is hidden in gvUser_RowDataBound but is still ticked here, and
            // RemoveUsers skips that ID.
            CheckBox ChkBoxSelectAll = (CheckBox)gvUser.HeaderRow.FindControl("chkSelectAll");
            CheckBox ChkBoxRows;
            if (ChkBoxSelectAll.Checked)
            {
                foreach (GridViewRow row in gvUser.Rows)
                {
                    ChkBoxRows = (CheckBox)row.Cells[0].FindControl("chkGridview"); //0 for first column   
                    ChkBoxRows.Checked = ((CheckBox)sender).Checked;
                }
            }
            else
            {
                foreach (GridViewRow row in gvUser.Rows)
                {
                    ChkBoxRows = (CheckBox)row.Cells[0].FindControl("chkGridview");
                    ChkBoxRows.Checked = false;
                }
            }
        }



         protected void btnRemove_Click(object sender, EventArgs e)
         {       
            // Refuses the bulk removal when no row is ticked; the scan stops at the first ticked
            // row it finds.
            bool rowcheck = false;

            for (int i = 0; i < gvUser.Rows.Count; i++)
            {
                GridViewRow row = gvUser.Rows[i];
                bool isChecked = ((CheckBox)row.FindControl("chkGridview")).Checked;

                if (isChecked)
                {
                    rowcheck = true;
                    break;

                }


            }

            if (!rowcheck)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgUserSelectRemove);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgUserSelectRemove);
                return;
            }

            RemoveUsers();



         }

         private void RemoveUsers()
         {

            
             // Deletes every ticked user one by one through UserClass.DeleteUserByUserID, logging
             // each attempt and skipping A999. A failure does not stop the loop, and each failure
             // is logged, but msgError keeps only the last one: with two failed rows, only the
             // second row's message is shown. The grid is rebound and the count refreshed only
             // when no delete failed.
             bool removeFail = false;
             string msgError = "";

             for (int i = 0; i < gvUser.Rows.Count; i++)
             {
                 GridViewRow row = gvUser.Rows[i];
                 bool isChecked = ((CheckBox)row.FindControl("chkGridview")).Checked;
                 Label lblUserID = ((Label)row.FindControl("lblUserID"));

                 if (isChecked)
                 {
                     AppLogClass.WriteLog("AccessManager", LogLevel.INFO, "Deleting user, userID:[" + lblUserID.Text + "]");

                     if (lblUserID.Text.Trim() == "A999")
                     {
                         AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgDeleteUser + "(mass)");
                     }

                     else
                     {


                         AccessError _error = new AccessError();
                         UserClass.DeleteUserByUserID(lblUserID.Text, _error);

                         if (!_error.NoErrorStatus)
                         {
                             AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
                             removeFail = true;
                             msgError = "Deleting userID:[" + lblUserID.Text + "], error: " + _error.ErrorMessage;
                         }


                     }
                 }
             }

             if (removeFail)
             {
                 ucMessageBox.Show(MessageController.MessageType.Error, msgError);
                 AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgError);

             }
             else
             {
                 ucMessageBox.Show(MessageController.MessageType.Success, msgDeleteSuccess);
                 AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgDeleteSuccess);
                 gvUser.DataBind();


                 nHibernateSession ss = nHibernateSession.Instance;
                 UserDAO dao = new UserDAO(ss.SessionFactory);
                 lblUsrCount.Text = dao.UserCount().ToString();
                 dao.Dispose();
             }




         }
         protected void gvUser_RowDataBound(object sender, GridViewRowEventArgs e)
         {

             // Hides the delete link and the selection checkbox on the A999 row, so it cannot be
             // picked for either delete path. This comparison ignores case through ToLower, while
             // the delete handlers compare the trimmed ID exactly.
             if (e.Row.RowType == DataControlRowType.DataRow)
             {
                 Label lblUserID = (Label)e.Row.FindControl("lblUserID");
                 LinkButton lbtnDelete = (LinkButton)e.Row.FindControl("lbtnDelete");
                 CheckBox chk = (CheckBox)e.Row.FindControl("chkGridview");

                 if (lblUserID.Text.ToLower() == "a999")
                 {
                     if (lbtnDelete != null)
                     {
                         lbtnDelete.Visible = false;
                     }
                     if (chk != null)
                     {
                         chk.Visible = false;
                     }

                 }
             }

         }

         private void LoadLangStrings()
         {
              // Loads watermark texts, tab headers and the message fields from the page's local
              // resources. It is called from Page_Load on every request, because the message
              // fields live only as long as one page instance.
              TextBoxWatermarkExtender1.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender1").ToString();
              TextBoxWatermarkExtender2.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender2").ToString();
              TextBoxWatermarkExtender3.WatermarkText = GetLocalResourceObject("TextBoxWatermarkExtender3").ToString();
             tbPanel1.HeaderText = GetLocalResourceObject("tbPanel1.HeaderText").ToString();
             TabPanel2.HeaderText = GetLocalResourceObject("TabPanel2.HeaderText").ToString();
             TabPanel4.HeaderText = GetLocalResourceObject("TabPanel4.HeaderText").ToString();
            
             TabPanel5.HeaderText = GetLocalResourceObject("TabPanel5.HeaderText").ToString();



             msgUpdateSuccess = GetLocalResourceObject("msgUpdateSuccess").ToString();
             msgDeleteUser = GetLocalResourceObject("msgDeleteUser").ToString();
             msgDeleteSuccess = GetLocalResourceObject("msgDeleteSuccess").ToString();
             msgUserSelectRemove = GetLocalResourceObject("msgUserSelectRemove").ToString();
             msgFound = GetLocalResourceObject("msgFound").ToString();
             



         }

         protected override void Render(HtmlTextWriter writer)
         {
             // Renders the whole page into a StringBuilder, then writes the text returned by
             // Localize to the real writer, so nothing reaches the response until the full page
             // has been produced.
             StringBuilder raw_html = new StringBuilder();
             StringWriter string_writer = new StringWriter(raw_html);
             HtmlTextWriter html_writer = new HtmlTextWriter(string_writer);

             base.Render(html_writer);

             writer.Write(Localize(raw_html.ToString()));
         }

         private String Localize(String html)
         {
             // The character class excludes closing parentheses, so each match runs from the text
             // Localize( to the nearest following closing parenthesis, across line breaks too.
             string pattern = @"Localize\(([^\))]*)\)";
             Regex regex = new Regex(pattern, RegexOptions.Compiled | RegexOptions.Singleline);
             MatchCollection matches = regex.Matches(html);

             foreach (Match m in matches)
             {
                 html = html.Replace(m.Value, GetLocalResourceObject("msg").ToString());
             }

             return html;
         }



    }
}
