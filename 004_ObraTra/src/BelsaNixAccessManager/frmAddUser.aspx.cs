/*
 * Code-behind for a form that creates one access-control user from posted form input. Page_Load
 * sets a fixed en-US culture that uses the yyyy-MM-dd date format, loads localized texts and, on
 * first load only, fills the drop-downs, sets the defaults and shows the current user count. Two
 * grids are fed by ObjectDataSources whose Selecting handlers read the sort order from Session and
 * pass in a fresh AccessError held in _error; the Selected handlers then read that error.
 * btnPreviewImage_Click keeps uploaded photo bytes in ViewState, and btnAdd_Click checks the
 * licence user limit, builds a UserMap from the controls and grid ticks, and saves it through
 * UserClass.AddUser.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Globalization;
using System.Threading;
using AccessManagerCore;
using ObraTra.Account;

namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmAddUser : Page
    {
        /// <summary>
        /// Shared between each data source's Selecting and Selected handlers. Selecting replaces it
        /// with a new AccessError and passes it as pError, and the following Selected reports
        /// whatever the select filled in.
        /// </summary>
        AccessError _error = new AccessError();
        /// <summary>
        /// Static, so these texts are held by the type, not by one page instance. LoadLangStrings
        /// reassigns them from local resources on every request.
        /// </summary>
        public static string msgUserID, msgUserIDMinLength, msgUserIDMaxLength, msgPasswordLength, msgFirstName, msgNameLength, msgLastName, msgOtherName, msgExist, msgUser;
        /// <summary>
        /// Literal default that LoadLangStrings replaces with the localized resource before
        /// Page_Load can show it.
        /// </summary>
        public static string msgNoUSerReg = "System has not been  initialised , requires a terminal registration to initialise the system";
        public static string msgNoUSerLimit = "User limit has been exceed, delete user first or upgrade to higher user capacity";
        /// <summary>
        /// Not reloaded from resources, so the add-time limit message keeps this fixed text.
        /// </summary>
        string msgUserLimitExceed = "The number of users per server has been exceeded.";
        
        /// <summary>
        /// Instance messages for expiry-date and upload checks. They are filled by LoadLangStrings
        /// on each request because a new page instance starts with them null.
        /// </summary>
        private string msgEmptyExDate, msgExDateFormat, msgExDateCheck;
        private string msgAddSuccess, msgFileFormat;

        protected void Page_Load(object sender, EventArgs e)
        {            
            //clear all ajax messages
            ucMessageBox.Visible = false;

            // Runs before the IsPostBack branch so that every message field is set for both the
            // first load and postback handlers.
            LoadLangStrings();
            // Set on every request because the thread culture is not carried between requests.
            // btnAdd_Click parses txtDate with DateTime.Parse under this yyyy-MM-dd short date
            // pattern.
            CultureInfo ci = new CultureInfo("en-US");        
            ci.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";            
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
            CalendarExtenderStartDate.FirstDayOfWeek = FirstDayOfWeek.Monday;
            CalendarExtenderStartDate.Format = "yyyy-MM-dd";

            if (!IsPostBack)
            {
                CalendarExtenderStartDate.SelectedDate = DateTime.Now;
                txtDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                
                // The lists must be filled before the index and Text assignments below, which
                // select existing items.
                LoadAdminLevel();
                LoadFPSecurityLevel();
                LoadFPGroupID();

                LoadExpiryDateHour();
                LoadExpiryDateMinute();

                // Index 1 disables the date inputs and makes btnAdd_Click skip setting ExpiryDate,
                // so a new user has no expiry unless index 0 is chosen.
                rblExpiryDateStatus.SelectedIndex = 1;
                EnableExpiryDate(false);

                // Setting Text selects the item whose value is "23", which exists only because
                // LoadExpiryDateHour ran first.
                ddlHour.Text = "23";
                ddlMinute.Text = "59";

                txtSmartCardSN.Enabled = false;
                // Index 0 in both lists is the empty-valued select placeholder, so index 1 is
                // PERSONALUSER and index 2 is security value "1".
                ddlAdminLevel.SelectedIndex = 1; //Default to User level
                ddlSecurityLevel.SelectedIndex = 2; //Default to normal level
                ddlFPGroupID.Enabled = false;
                chkAutomatch.Enabled = false;
                chkFingerPrint.Enabled = false;
                chkSmartCard.Enabled = false;

                chkActive.Checked = true;
                btnRemove.Visible = false;

                int userCount = 0;
                AccessError error = new AccessError();
                userCount = UserClass.GetUserCount(error);
                lblUsrCount.Text = userCount.ToString();

                // Zero or fewer users shows the registration warning. A count of 100000 or more
                // shows the limit warning. Both cases disable btnAccessMgrSetup, which is enabled
                // only for counts in between.
                if (userCount <= 0)
                {
                    ucMessageBox.Show(MessageController.MessageType.Warning, msgNoUSerReg);
                    btnAccessMgrSetup.Enabled = false;

                }
                else if (userCount >= 100000)
                {
                    ucMessageBox.Show(MessageController.MessageType.Warning, msgNoUSerLimit);
                    btnAccessMgrSetup.Enabled = false;
                }
                else
                {
                    btnAccessMgrSetup.Enabled = true;
                }

                ImagePreview.ImageUrl = @"~/Images/no_image.gif";
                // A logged-in account tied to one department cannot choose departments.
                // btnAdd_Click then uses that department instead of reading the grid.
                if (GetDepartmentID() != -1)
                {
                    gvDepartment.Enabled = false;   
                }
            }
        }

        /// <summary>
        /// Returns the DepartmentID from the first row of the first table of the DataSet stored in
        /// Session["UserPermission"], or -1 when there is no session entry, no table, the value is
        /// "-1" or the value does not parse. For example, "7" gives 7 and "abc" gives -1. Rows[0]
        /// is read directly, so a present table must have at least one row.
        /// </summary>
        private int GetDepartmentID()
        {
            int DepartmentID = -1;

            if (Session["UserPermission"] != null)
            {
                DataSet ds = (DataSet)Session["UserPermission"];

                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1")
                    {
                        // TryParse sets the output to 0 on failure, so it is reset to -1 to keep
                        // -1 as the only "no department" value.
                        if (!int.TryParse(ds.Tables[0].Rows[0]["DepartmentID"].ToString(), out DepartmentID))
                        {
                            DepartmentID = -1;
                        }

                    }

                }
            }
            return DepartmentID;
        }

        /// <summary>
        /// Reads a property by name through reflection and returns its string. It returns "" for a
        /// null object and "no such field" when the type has no public property of that name. A
        /// found property's value must be non-null, because ToString is called on it directly.
        /// </summary>
        protected string CheckNullObject<T>(T objGrid, string pProperty)
        {
            if (objGrid == null)
                return "";

            Type type = objGrid.GetType();
            System.Reflection.PropertyInfo prop = type.GetProperty(pProperty);
            if (prop != null)
            { return prop.GetValue(objGrid, null).ToString(); }
            else
            { return "no such field"; }
        }

        #region LoadDropDownList

        private void LoadAdminLevel()
        {
            // Items are added in a fixed order. Page_Load's default index and the placeholder at
            // index 0 with an empty value depend on that order.
            ddlAdminLevel.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemSelect").ToString(), ""));
            ddlAdminLevel.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemUser").ToString(), "PERSONALUSER"));
            ddlAdminLevel.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemUserAdmin").ToString(), "USERADMIN"));
            ddlAdminLevel.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemNetworkAdmin").ToString(), "NETWORKADMIN"));
            ddlAdminLevel.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemSuperAdmin").ToString(), "SUPERADMIN"));
            ddlAdminLevel.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemDeptAdmin").ToString(), "DEPTADMIN"));
        }

        private void LoadFPSecurityLevel()
        {
            ddlSecurityLevel.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemSelect").ToString(), ""));
            // The values "0" to "3" are parsed with int.Parse into UserMap.FPLevel. Posting the
            // empty placeholder value would throw, and btnAdd_Click's outer catch would report it.
            ddlSecurityLevel.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemLow").ToString(), "0"));
            ddlSecurityLevel.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemNormal").ToString(), "1"));
            ddlSecurityLevel.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemHigh").ToString(), "2"));
            ddlSecurityLevel.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemHighest").ToString(), "3"));
            
        }

        private void LoadFPGroupID()
        {
            // Adds group numbers 0 to 99 as both text and value. btnAdd_Click parses the selected
            // one with int.Parse when fingerprint use is ticked.
            for (int i = 0; i < 100; i++)
                ddlFPGroupID.Items.Add(i.ToString());


        }

        private void LoadExpiryDateHour()
        {
            for (int i = 0; i < 24; i++)
            {
                // Pads to two digits, for example 5 becomes "05". That keeps "23" and "59"
                // matching item values, and double.Parse still reads them as hours or minutes.
                string hour = string.Format("{0:00}", i);
                ddlHour.Items.Add(hour);
            }
        }

        private void LoadExpiryDateMinute()
        {
            for (int i = 0; i < 60; i++)
            {
                string minute = string.Format("{0:00}", i);
                ddlMinute.Items.Add(minute);
            }
        }
        #endregion

        #region ddlExpiryDateStatus
        protected void rblExpiryDateStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            int expiryStatus = rblExpiryDateStatus.SelectedIndex;
            // Index 0 enables the date, hour and minute inputs and index 1 disables them. Any
            // other index leaves them unchanged.
            switch (expiryStatus)
            {
                case 0:
                    EnableExpiryDate(true);
                    break;
                case 1:
                    EnableExpiryDate(false);
                    break;
            }            
        }

        private void EnableExpiryDate(bool pEnabled)
        {
            if (pEnabled)
            {
                txtDate.Enabled = true;
                ddlHour.Enabled = true;
                ddlMinute.Enabled = true;
            }
            else
            {
                txtDate.Enabled = false;
                ddlHour.Enabled = false;
                ddlMinute.Enabled = false;
            }

        }
        #endregion

        #region FingerPrintEnableCheckBox
        protected void chkFingerPrint_CheckedChanged(object sender, EventArgs e)
        {
            // The fingerprint group and auto-match inputs are only usable while fingerprint use is
            // ticked, matching btnAdd_Click, which reads them only in that case.
            if (chkFingerPrint.Checked)
            {
                ddlFPGroupID.Enabled = true;
                chkAutomatch.Enabled = true;
            }
            else
            {
                ddlFPGroupID.Enabled = false;
                chkAutomatch.Enabled = false;
            }
        }
        #endregion

        #region DepartmentGridView

        protected void gvDepartment_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Pager rows have a different cell layout, so the hiding is applied only to other
            // rows. CSS display:none keeps the column in the rendered row and the control tree
            // while making it invisible.
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                e.Row.Cells[1].Style.Add("display", "none");
            }

        }

        protected void objDataSourceDepartment_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            // The first select stores the default "DepartmentID asc" in Session so later selects
            // reuse it. Each grid has its own numbered Session key, so sort orders do not mix.
            if (Session["SortExpressionAndDirection1"] == null)
            {
                e.InputParameters["pSortExpression"] = "DepartmentID";
                e.InputParameters["pSortDirection"] = "asc";
                Session["SortExpressionAndDirection1"] = "DepartmentID asc";
            }
            else
            {
                // The stored value must be a field and a direction separated by one space. For
                // example, "DepartmentID desc" splits into ["DepartmentID", "desc"], and a value
                // without a space would leave index 1 out of range.
                string[] sortExpression = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');
                e.InputParameters["pSortExpression"] = sortExpression[0];
                e.InputParameters["pSortDirection"] = sortExpression[1];
            }
           
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceDepartment_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {

            // _error is the object handed over in objDataSourceDepartment_Selecting. A failure
            // there is shown and logged here, after the data source has run.
            if (_error.NoErrorStatus == false)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
            }

        }

        #endregion

        #region GroupGridView

        protected void objDataSourceGroup_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            // Same sort handling as the department grid, but with its own Session key and a
            // default of "GroupID asc".
            if (Session["SortExpressionAndDirection2"] == null)
            {
                e.InputParameters["pSortExpression"] = "GroupID";
                e.InputParameters["pSortDirection"] = "asc";
                Session["SortExpressionAndDirection2"] = "GroupID asc";
            }
            else
            {
                string[] sortExpression = Session["SortExpressionAndDirection2"].ToString().Trim().Split(' ');
                e.InputParameters["pSortExpression"] = sortExpression[0];
                e.InputParameters["pSortDirection"] = sortExpression[1];
            }
            
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceGroup_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {

            if (_error.NoErrorStatus == false)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
            }

        }

        protected void gvGroups_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                // Two columns are hidden here, against one in the department grid, and pager rows
                // are again left alone.
                e.Row.Cells[1].Style.Add("display", "none");
                e.Row.Cells[2].Style.Add("display", "none");
            }
        }

        #endregion

        #region GridViewNoUse

        protected void objDataSourceUser_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            // Same sort pattern under a third Session key, with a default of "UserID asc".
            if (Session["SortExpressionAndDirection3"] == null)
            {
                e.InputParameters["pSortExpression"] = "UserID";
                e.InputParameters["pSortDirection"] = "asc";
                Session["SortExpressionAndDirection3"] = "UserID asc";
            }
            else
            {
                string[] sortExpression = Session["SortExpressionAndDirection3"].ToString().Trim().Split(' ');
                e.InputParameters["pSortExpression"] = sortExpression[0];
                e.InputParameters["pSortDirection"] = sortExpression[1];
            }

            // Each filter parameter is passed as null, and a new AccessError is handed over as in
            // the other grids.
            e.InputParameters["pUserID"] = null;
            e.InputParameters["pLastName"] = null;
            e.InputParameters["pFirstName"] = null;
            e.InputParameters["pDepartmentID"] = null;
            e.InputParameters["pGroupID"] = null;
            _error = new AccessError();
            e.InputParameters["pError"] = _error;

        }
        #endregion

        #region btnAdd
        protected void btnAdd_Click(object sender, EventArgs e)
        {
        try
            {
                AccessError error = new AccessError();
                // The count is read again at click time rather than trusting the label, and a read
                // error stops the add before anything is built.
                int userCount = UserClass.GetUserCount(error);
                if (error.NoErrorStatus == false)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, error.ErrorMessage);
                    return;
                }

                //get userlimit
                ActivationKeyObj ActKey = new ActivationKeyObj();
                error = new AccessError();
                // Fills ActKey with the licensed counts. A new user is refused once the current
                // count reaches uCount. For example, with 50 users and uCount "50", 50 >= 50, so
                // the add stops.
                LicenseClass.GetLimitedTerminalAndUserCount(ActKey, error);
                if (userCount >= Convert.ToInt32(ActKey.uCount))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgUserLimitExceed);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgUserLimitExceed);
                    return;
                }

            UserMap User = new UserMap();

            // User ID and password are trimmed and upper-cased, so " abc " is stored as "ABC".
            // Names are only trimmed.
            User.UserID = txtUserID.Text.Trim().ToUpper();
            User.LastName = txtLastName.Text.Trim();
            User.FirstName = txtFirstName.Text.Trim();
            User.OtherName = txtOtherName.Text.Trim();
            User.AdminLevel = ddlAdminLevel.SelectedValue;
            User.Password = txtPassword.Text.Trim().ToUpper();

            User.FPLevel = int.Parse(ddlSecurityLevel.SelectedValue);
            User.CardSN = txtSmartCardSN.Text.Trim();
            User.Active = chkActive.Checked;
            User.UsePass = chkPassword.Checked;
            User.UseFP = chkFingerPrint.Checked;
            User.UseCard = chkSmartCard.Checked;
            // FPGroupID is set only when fingerprint use is ticked. Without it, AutoMatch is
            // forced to false whatever the disabled checkbox holds.
            if (User.UseFP == false)
            {
                User.AutoMatch = false;
            }
            else
            {
                User.AutoMatch = chkAutomatch.Checked;
                User.FPGroupID = int.Parse(ddlFPGroupID.SelectedValue);
            }

            
            // Save photo file
            byte[] emp_Photo = null;
            // The bytes come from btnPreviewImage_Click in an earlier postback. btnRemove_Click
            // clears them, so UserPhoto is then left unset.
            if (ViewState["ImageByte"] != null)
            {
                emp_Photo = (byte[])ViewState["ImageByte"];
                User.UserPhoto = emp_Photo;
            }

            DateTime expiryDate = DateTime.MinValue;
            int expiryStatus = rblExpiryDateStatus.SelectedIndex;

            // ExpiryDate is assigned only when the first radio option is chosen. Otherwise the
            // UserMap keeps whatever default it has.
            if (expiryStatus == 0)
            {
                if (txtDate.Text == "")
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgEmptyExDate);
                    return;
                }

                try
                {
                    // Parsing, formatting as yyyy-MM-dd and parsing again keeps only the date part
                    // at midnight. The hour and minute are added next, so "2030-05-01" with 23 and
                    // 59 becomes 2030-05-01 23:59.
                    expiryDate = DateTime.Parse(DateTime.Parse(txtDate.Text).ToString("yyyy-MM-dd"));
                }
                catch(Exception)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgExDateFormat + "yyyy-MM-dd");
                    return;
                }

                expiryDate = expiryDate.AddHours(double.Parse(ddlHour.SelectedValue));
                expiryDate = expiryDate.AddMinutes(double.Parse(ddlMinute.SelectedValue));

                // DateTime.CompareTo returns -1 when this date is earlier, so any expiry before
                // 2000-01-01 00:00 is rejected with msgExDateCheck.
                if (expiryDate.CompareTo(new DateTime(2000, 1, 1, 0, 0, 0)) == -1)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgExDateCheck);
                    return;
                }

                User.ExpiryDate = expiryDate;
            }


            //Set user department
            int DepartmentID = GetDepartmentID();

            // Without a session department, every ticked grid row is added. Otherwise only the
            // session's department is added and the grid is ignored.
            if (DepartmentID == -1)
            {
                for (int index = 0; index < gvDepartment.Rows.Count; index++)
                {
                    Label lblDepartmentID1 = ((Label)gvDepartment.Rows[index].FindControl("lblDepartmentID"));
                    CheckBox chkDepartmentCheck = ((CheckBox)gvDepartment.Rows[index].FindControl("chkDepartmentCheck"));

                    if (chkDepartmentCheck.Checked == true)
                    {
                        // The label text must be an integer. A parse failure, or a row lacking the
                        // named controls, falls to the outer catch.
                        int deptID1 = int.Parse(lblDepartmentID1.Text);
                        User.AddDept(new UserDeptMap(deptID1));

                    }
                }

            }
            else
            {
                User.AddDept(new UserDeptMap(DepartmentID));
            }


            //Set user group
            for (int index = 0; index < gvGroups.Rows.Count; index++)
            {
                Label lblGroupID = ((Label)gvGroups.Rows[index].FindControl("lblGroupID"));
                CheckBox chgGroupCheck = ((CheckBox)gvGroups.Rows[index].FindControl("chkGroupCheck"));

                if (chgGroupCheck.Checked == true)
                {
                    int groupID = int.Parse(lblGroupID.Text);

                    User.AddGroup(new UserGroupMap(groupID));

                }
            }
            
            //Set user SMS/Email/LCD
            UserSMS_EmailMap userSMSEmail = new UserSMS_EmailMap();

            userSMSEmail.UserMessage = txtUserMsg.Text.Trim();
            userSMSEmail.UserHp = txtHp.Text.Trim();
            // SMS is enabled only when ticked and the trimmed phone text is non-empty. For
            // example, a ticked box with "  " gives false. The phone and email texts are stored
            // either way.
            if (chkSMS.Checked == true && txtHp.Text.Trim() != "")
            {
                userSMSEmail.useSMS = true;
            }
            else
            {
                userSMSEmail.useSMS = false;
            }
            if (chkEmail.Checked == true && txtEmail.Text.Trim() != "")
            {
                userSMSEmail.useEmail = true;
            }
            else
            {
                userSMSEmail.useEmail = false;
            }
            userSMSEmail.UserEmail = txtEmail.Text.Trim();
            userSMSEmail.useLCD = chkLCD.Checked;
           
            error = new AccessError();
            // AddUser reports failure through the AccessError it is given, not by throwing, so its
            // status is checked next.
            UserClass.AddUser(User, userSMSEmail, error);

            if (error.NoErrorStatus == false)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, error.ErrorMessage);
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Success, msgUser + " [" + User.UserID + "] " + msgAddSuccess);
                AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgUser + " [" + User.UserID + "] " + msgAddSuccess);
                // After a successful add, the visible count is re-read through a UserDAO built on
                // the nHibernateSession singleton's factory, and the DAO is disposed.
                nHibernateSession m_nHSession = nHibernateSession.Instance;
                UserDAO UserDAO = new UserDAO(m_nHSession.SessionFactory);
                lblUsrCount.Text = UserDAO.UserCount().ToString();
                ((BaseDAO)UserDAO).Dispose();
            }
            }
            catch (Exception ex)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "btnAdd_Click exception: " + ex.Message);
                AppLogClass.WriteLog("AccessManager", LogLevel.EXCEPTION, "btnAdd_Click exception: " + ex.Message);
            }
            // The early returns above exit before this point. These controls are hidden only after
            // an add attempt or a caught exception.
            btnRemove.Visible = false;
            ImageUpload.Visible = false;

        }
        #endregion

        #region ImageFormat
        protected void btnPreviewImage_Click(object sender, EventArgs e)
        {
            // With no file posted, nothing changes and no message is shown.
            if (ImageUpload.HasFile)
            {
                byte[] emp_Photo = null;

                emp_Photo = ImageUpload.FileBytes;

                string sFileExtension =
                    System.IO.Path.GetExtension(ImageUpload.FileName);
                // The extension is lower-cased, so ".JPG" is accepted. Only .jpg, .gif and .bmp
                // pass, so ".jpeg" is rejected.
                sFileExtension = sFileExtension.ToLower();

                if (sFileExtension.Equals(".jpg")
                    || sFileExtension.Equals(".gif")
                    || sFileExtension.Equals(".bmp"))
                {
                        // Save to memory
                        ViewState["ImageByte"] = emp_Photo;
                        // Only the file's name part is used, so the copy lands directly in
                        // AppLogClass.commonFolder. A later upload with the same name is saved to
                        // the same path.
                        System.IO.FileInfo file = new System.IO.FileInfo(ImageUpload.PostedFile.FileName);
                        string fileName = file.Name;
                        string sSaveLocation = AppLogClass.commonFolder + "\\" + fileName;

                        // The folder is created on demand, so SaveAs has a directory to write
                        // into.
                        if(!System.IO.Directory.Exists(AppLogClass.commonFolder))
                        {
                            System.IO.Directory.CreateDirectory(AppLogClass.commonFolder);
                        }
                        ImageUpload.PostedFile.SaveAs(sSaveLocation);
                        // The preview is served through Getimage.aspx with the saved file's name
                        // in the query string.
                        ImagePreview.ImageUrl = "~/BelsaNixAccessManager/Getimage.aspx?ImageFile=" + fileName;
                        ImageLabel.Text = file.Name;
                        btnRemove.Visible = true;
                }
                else
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgFileFormat);
                    return;
                }
            }
        }
        protected void btnRemove_Click(object sender, EventArgs e)
        {
            // Clearing ViewState is what stops btnAdd_Click from attaching the photo. The other
            // lines only reset the display.
            ImagePreview.ImageUrl = @"~/Images/no_image.gif";
            ImageLabel.Text = null;
            ViewState["ImageByte"] = null; 
            btnRemove.Visible = false;
        }
        #endregion

        #region gvDepartment Check
        protected void gvDepartment_RowDataBound(object sender, GridViewRowEventArgs e)
        {
        try
            {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Recomputed for each bound row from Session, which gives the same result on every row
            // of one request.
            int DepartmentID = GetDepartmentID();

            // With no session department, the first data row is ticked as a default choice.
            // Otherwise only the row whose label matches the session department is ticked.
            if (DepartmentID == -1)
            {
                //Set default value only since login that's super admin
                if (e.Row.RowIndex == 0)
                {
                    TableCell cell1 = e.Row.Cells[0];
                    CheckBox chkDepartmentCheck1 = (CheckBox)cell1.FindControl("chkDepartmentCheck");
                    chkDepartmentCheck1.Checked = true;
                }
            }
            else
            {
                TableCell cell = e.Row.Cells[2];
                Label lblDepartmentID = (Label)cell.FindControl("lblDepartmentID");

                // Compares as text, so the label must show the ID exactly as int.ToString writes
                // it, for example "7".
                if (lblDepartmentID.Text == DepartmentID.ToString())
                {
                    CheckBox chkDepartmentCheck = (CheckBox)cell.FindControl("chkDepartmentCheck");
                    chkDepartmentCheck.Checked = true;
                }
            }

        }
            }
            catch (Exception ex)
            {

                // Errors while finding or casting the row controls are shown and logged rather
                // than thrown, so the rest of the grid still binds.
                ucMessageBox.Show(MessageController.MessageType.Error, "gvDepartment_RowDataBound exception," + ex.Message);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "gvDepartment_RowDataBound exception," + ex.Message);
            }
        }

        #endregion

        #region gvGroups Check
        protected void gvGroups_RowDataBound(object sender, GridViewRowEventArgs e)
        {
        try
            {
        // Only the first data row's group checkbox is ticked, so a new user gets that group unless
        // it is cleared.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            //Set default value
            if (e.Row.RowIndex == 0)
            {
            TableCell cell1 = e.Row.Cells[0];
            CheckBox chkGroupCheck1 = (CheckBox)cell1.FindControl("chkGroupCheck");
            chkGroupCheck1.Checked = true;
            }
        }
            }
            catch (Exception ex)
            {

                ucMessageBox.Show(MessageController.MessageType.Error, "gvGroups_RowDataBound exception," + ex.Message);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "gvGroups_RowDataBound exception," + ex.Message);
            }
        }
        #endregion

        #region ImagetoByte
        /// <summary>
        /// Reads the whole file into one array sized from FileInfo.Length. The length is cast to
        /// Int32, so the file size must fit in an int.
        /// </summary>
        public byte[] ReadByteArrayFromFile(string fileName)
        {
            // Open file for reading
            byte[] result = null;
            System.IO.FileStream fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);

            // attach filestream to binary reader
            System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(fileStream);

            // calculate total bytes of a file
            long totalBytes = new System.IO.FileInfo(fileName).Length;

            // read entire file into buffer
            result = binaryReader.ReadBytes((Int32)totalBytes);
            return result;

        }

        #endregion

        #region LoadLangStrings
        /// <summary>
        /// Must run before any handler shows a message, since the instance message fields start
        /// null on each request. It also replaces the static msgNoUSerReg default with its
        /// localized text.
        /// </summary>
        private void LoadLangStrings()
        {            
            //Assign Field Names            
            TextBoxWatermarkExtender1.WatermarkText = this.GetLocalResourceObject("TextBoxWatermarkExtender1").ToString();
            TextBoxWatermarkExtender2.WatermarkText = this.GetLocalResourceObject("TextBoxWatermarkExtender2").ToString();
            TextBoxWatermarkExtender3.WatermarkText = this.GetLocalResourceObject("TextBoxWatermarkExtender3").ToString();
            TextBoxWatermarkExtender4.WatermarkText = this.GetLocalResourceObject("TextBoxWatermarkExtender4").ToString();

            // Tab headers are set in code from the page's local resources rather than left as
            // declared in markup.
            tbPanel1.HeaderText = this.GetLocalResourceObject("tbPanel1.HeaderText").ToString();
            TabPanel2.HeaderText = this.GetLocalResourceObject("TabPanel2.HeaderText").ToString();
            TabPanel3.HeaderText = this.GetLocalResourceObject("TabPanel3.HeaderText").ToString();

            msgNoUSerReg = this.GetLocalResourceObject("msgNoUSerReg").ToString();
            msgEmptyExDate = this.GetLocalResourceObject("msgEmptyExDate").ToString();
            msgExDateFormat = this.GetLocalResourceObject("msgExDateFormat").ToString();
            msgExDateCheck = this.GetLocalResourceObject("msgExDateCheck").ToString();
            msgUser = this.GetLocalResourceObject("msgUser").ToString();
            msgAddSuccess = this.GetLocalResourceObject("msgAddSuccess").ToString();
            msgFileFormat = this.GetLocalResourceObject("msgFileFormat").ToString();

            // These static validation texts are loaded on every request, although the handlers
            // here do not read them.
            msgUserID = this.GetLocalResourceObject("msgUserID").ToString();
            msgUserIDMinLength = this.GetLocalResourceObject("msgUserIDMinLength").ToString();
            msgUserIDMaxLength = this.GetLocalResourceObject("msgUserIDMaxLength").ToString();
            msgPasswordLength = this.GetLocalResourceObject("msgPasswordLength").ToString();
            msgFirstName = this.GetLocalResourceObject("msgFirstName").ToString();
            msgNameLength = this.GetLocalResourceObject("msgNameLength").ToString();
            msgLastName = this.GetLocalResourceObject("msgLastName").ToString();
            msgOtherName = this.GetLocalResourceObject("msgOtherName").ToString();
            msgExist = this.GetLocalResourceObject("msgExist").ToString();

        }
        #endregion
       
    }
}
