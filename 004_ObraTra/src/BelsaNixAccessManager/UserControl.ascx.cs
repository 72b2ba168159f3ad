/*
 * An ASP.NET user control for editing one access-control user record. It covers personal details,
 * credentials, expiry, photo, SMS/email/LCD options, employee profile, department and group
 * memberships, and anti-passback (APB) settings. On the first request Page_Load fills the
 * dropdowns and grids and sets defaults. The host page then calls loadUser, which fills every tab
 * through populateUserControl, or calls setUserControlMode to open the form for a new user. On
 * save, btnUpdate_Click reads the form back into a UserMap, and updateOrSaveUser validates it,
 * adjusts memberships and department terminal rows, and writes it through UserDAO. Between
 * postbacks, lbluID holds the record's numeric ID (-1 or 0 for a new user) and
 * ViewState["ImageByte"] holds the photo bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.Collections;
using System.Data;
using System.Reflection;


using AccessManagerCore;
using ObraTra.Account;
using Iesi.Collections.Generic;


namespace ObraTra.BelsaNixAccessManager
{
    public partial class  UserControl : System.Web.UI.UserControl
    {
        /// <summary>
        /// Error text shown by btnPreviewImage_Click when the uploaded file's extension is not
        /// .jpg, .gif or .bmp.
        /// </summary>
        private String msgFileFormat = "";
        /// <summary>
        /// Prefix for the success message; updateOrSaveUser appends the saved user's UserID to it.
        /// </summary>
        private String msgUpdateSuccess = "Updated Sucessfully , User:";
        /// <summary>
        /// Shared between each ObjectDataSource pair: the Selecting handler replaces it with a
        /// fresh instance and passes it in as pError, and the matching Selected handler reads it
        /// afterwards. Selecting must therefore run before Selected for the same source.
        /// </summary>
        AccessError _error = new AccessError();     

        /// <summary>
        /// The lists and grids are built only on the first request. On postbacks their items come
        /// back from view state, and adding them again would duplicate every entry.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // user interface setting
                LoadAdminLevel();
                LoadFPSecurityLevel();
                LoadFPGroupID();
                LoadExpiryDateTime();
                LoadDepartments();
                LoadGroups();
                LoadAPB();
                //
                tbContainerUserInfo.ActiveTabIndex = 0;
                // Index 1 is the option that rblExpiryDateStatus_SelectedIndexChanged treats as
                // "no expiry", so a fresh form starts with the date inputs disabled.
                rblExpiryDateStatus.SelectedIndex = 1;
                EnableExpiryDate(false);
                // The 23:59 default means that picking only a date gives an expiry at the end of
                // that day.
                ddlHour.Text = "23";
                ddlMinute.Text = "59";

                // These stay disabled until chkFingerPrint_CheckedChanged or enableFPControls
                // turns them on; enableFPControls does so when a loaded user has enrolled
                // fingerprints.
                txtSmartCardSN.Enabled = false;
                ddlFPGroupID.Enabled = false;
                chkAutomatch.Enabled = false;
                chkFingerPrint.Enabled = false;
                chkSmartCard.Enabled = false;
                chkActive.Checked = true;
                btnRemove.Visible = false;
                ucMessageBox.ShowCloseButton = true;
                ucMessageBox.Visible = false;
                // Enabled again by setUserControlMode(false, ...) or after a successful save in
                // updateOrSaveUser.
                btnNewUser.Enabled = false;
                ImagePreview.ImageUrl = "~/Images/no_image.gif";

                // Group 0 is the DEFAULT entry, so the custom APB panel and both of its sub-panels
                // start hidden.
                set_APB_Group(0);
                set_APB_Settings(APBTYPE.Default);
            }
        }

        #region USER INTERFACE SETTINGS

        /// <summary>
        /// The display text comes from local resources, and the values are what UserMap.AdminLevel
        /// stores. populateUserControl selects by value, so a stored level must be one of these
        /// four strings.
        /// </summary>
        private void LoadAdminLevel()
        {
            ddlAdminLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemUser").ToString(), "PERSONALUSER"));
            ddlAdminLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemUserAdmin").ToString(), "USERADMIN"));
            ddlAdminLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemNetworkAdmin").ToString(), "NETWORKADMIN"));
            ddlAdminLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemSuperAdmin").ToString(), "SUPERADMIN"));
            ddlAdminLevel.SelectedValue = "PERSONALUSER";
        }

        /// <summary>
        /// Values "0" to "3" are converted to an integer for UserMap.FPLevel in btnUpdate_Click;
        /// "1" is the default for new users.
        /// </summary>
        private void LoadFPSecurityLevel()
        {
            ddlSecurityLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemLow").ToString(), "0"));
            ddlSecurityLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemNormal").ToString(), "1"));
            ddlSecurityLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemHigh").ToString(), "2"));
            ddlSecurityLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemHighest").ToString(), "3"));
            ddlSecurityLevel.SelectedValue = "1";            
        }

        /// <summary>
        /// Adds the strings "0" to "99". populateUserControl selects FPGroupID by its string form,
        /// so a stored ID outside this range cannot be selected.
        /// </summary>
        private void LoadFPGroupID()
        {
            for (int i = 0;i<100;i++)
            {
                ddlFPGroupID.Items.Add(i.ToString());
            }            
        }

        /// <summary>
        /// Two-digit strings "00"–"23" and "00"–"59", for example 7 becomes "07". They match
        /// expiryDate.ToString("HH") and ("mm") in populateUserControl and are read back with
        /// Double.Parse in btnUpdate_Click.
        /// </summary>
        private void LoadExpiryDateTime()
        {
            for (int i= 0; i < 24 ; i++)
            {
                string j = String.Format("{0:00}", i);
                ddlHour.Items.Add(j);
            }

            for (int i = 0; i< 60 ; i++)
            {
                string j = String.Format("{0:00}", i);
                ddlMinute.Items.Add(j);
            }
        }

        /// <summary>
        /// Switches the date box and both time dropdowns on or off together.
        /// </summary>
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

        /// <summary>
        /// The grid's rows carry the hidden lblDepartmentID label and the chkDepartmentCheck box,
        /// which btnUpdate_Click and populateUserControl look up with FindControl.
        /// </summary>
        private void LoadDepartments()
        {
            DepartmentDAO dao = new DepartmentDAO(nHibernateSession.Instance);
            // This empty list is replaced at once by the DAO result on the next line.
            IList<DepartmentMap> pList = new List<DepartmentMap>();
            pList = dao.getDepartments();

            gvDepartment.DataSource = pList;
            gvDepartment.DataBind();         
        }

        private void LoadGroups()
        {
            // Same pattern as LoadDepartments; rows carry lblGroupID and chkGroupCheck.
            GroupDAO dao = new GroupDAO(nHibernateSession.Instance);
            IList<GroupMap> pList = new List<GroupMap>();
            pList = dao.getAllGroups();

            gvGroups.DataSource = pList;
            gvGroups.DataBind();
        }

        /// <summary>
        /// Group value "0" (DEFAULT) makes btnUpdate_Click copy the global APB configuration, and
        /// "-1" (CUSTOM) makes it take every APB setting from this form. Those exact values drive
        /// its branches.
        /// </summary>
        private void LoadAPB()
        {
            // compose APB group
            ddlAPBgroup.Items.Add(new ListItem("DEFAULT", "0"));
            ddlAPBgroup.Items.Add(new ListItem("CUSTOM", "-1"));
            // These values are parsed case-insensitively into TRIGGERTYPE in btnUpdate_Click, so
            // they must match that enum's member names.
            ddlInOutStatus.Items.Add(new ListItem("OUT", "OUT"));
            ddlInOutStatus.Items.Add(new ListItem("IN", "IN"));

            // compose APB type
            ddlAPB.Items.Add(new ListItem("DEFAULT", AccessManagerCore.APBTYPE.Default.ToString()));
            // Each value is an APBTYPE name, so Enum.Parse in ddlAPB_SelectedIndexChanged and
            // btnUpdate_Click can turn the selection back into the enum.
            ddlAPB.Items.Add(new ListItem("AUTO IN/OUT", AccessManagerCore.APBTYPE.AutoInOut.ToString()));
            ddlAPB.Items.Add(new ListItem("ANTI-PASSBACK", AccessManagerCore.APBTYPE.AntiPassBack.ToString()));
            ddlAPB.Items.Add(new ListItem("LUNCH IN/OUT", AccessManagerCore.APBTYPE.Lunch.ToString()));

            set_APB_Settings(AccessManagerCore.APBTYPE.Default);
        }


        /// <summary>
        /// pnlAuto is visible only for AutoInOut and pnlAPBLunch only for Lunch. Every other type,
        /// including the three forgive variants and any unlisted value, hides both.
        /// </summary>
        private void set_APB_Settings(AccessManagerCore.APBTYPE pType)
        {
            switch (pType)
            {
                case APBTYPE.Default:
                    pnlAuto.Visible = false;
                    pnlAPBLunch.Visible = false;
                    break;
                case APBTYPE.AutoInOut:
                    pnlAuto.Visible = true;
                    pnlAPBLunch.Visible = false;
                    break;
                case APBTYPE.AntiPassBack:
                    pnlAuto.Visible = false;
                    pnlAPBLunch.Visible = false;
                    break;
                case APBTYPE.Lunch:
                    pnlAuto.Visible = false;
                    pnlAPBLunch.Visible = true;
                    break;
                case APBTYPE.APB_Forgive_IN:
                    pnlAuto.Visible = false;
                    pnlAPBLunch.Visible = false;
                    break;
                case APBTYPE.APB_Forgive_OUT:
                    pnlAuto.Visible = false;
                    pnlAPBLunch.Visible = false;
                    break;
                case APBTYPE.APB_Forgive_All:
                    pnlAuto.Visible = false;
                    pnlAPBLunch.Visible = false;
                    break;
                default:
                    pnlAuto.Visible = false;
                    pnlAPBLunch.Visible = false;
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Keeps the accepted image bytes in ViewState so they survive postbacks until
        /// btnUpdate_Click copies them into UserPhoto. It also saves a copy in the common folder so
        /// the preview page can serve it.
        /// </summary>
        protected void btnPreviewImage_Click(object sender, EventArgs e)
        {
            if (ImageUpload.HasFile)
            {
                byte[] bimage = null;
                // The bytes are read before the extension check but stored only if the extension
                // is accepted.
                bimage = ImageUpload.FileBytes;

                // only .jpg, .gif and .bmp supported
                string extn = System.IO.Path.GetExtension(ImageUpload.FileName);
                // Lower-casing lets ".JPG" or ".Gif" match the comparisons below.
                extn = extn.ToLower();
                
                if (extn.Equals(".jpg") || extn.Equals(".gif") || extn.Equals(".bmp"))
                {
                    this.ViewState["ImageByte"] = bimage;
                    // FileInfo.Name reduces the posted name to its last path segment, so a name
                    // sent with a folder path keeps only the file name.
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(ImageUpload.PostedFile.FileName);
                    String strFileName = fileInfo.Name;

                    String filename = AppLogClass.commonFolder + "\\" + strFileName;
                    // The folder is created on first use so that SaveAs has a target.
                    if (!System.IO.Directory.Exists(AppLogClass.commonFolder))
                    {
                        System.IO.Directory.CreateDirectory(AppLogClass.commonFolder);
                    }

                    // A later upload with the same file name replaces the earlier file in this
                    // folder.
                    ImageUpload.PostedFile.SaveAs(filename);
                    // The preview page is addressed by file name here. populateUserControl
                    // addresses it by UserID for a stored photo.
                    ImagePreview.ImageUrl = "~/BelsaNixAccessManager/Getimage.aspx?ImageFile="+ strFileName;
                    ImageLabel.Text = fileInfo.Name;

                    btnRemove.Visible = true;


                }
                else
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgFileFormat);
                }
            }  
        }

        /// <summary>
        /// Clearing ViewState means the next save writes a null UserPhoto and removes the stored
        /// photo.
        /// </summary>
        protected void btnRemove_Click(object sender, EventArgs e)
        {
            ImagePreview.ImageUrl = "~/Images/no_image.gif";
            ImageLabel.Text = null;
            this.ViewState["ImageByte"] = null;
            btnRemove.Visible = false;     
        }

        /// <summary>
        /// Reads the whole form into a UserMap and passes it to updateOrSaveUser. A positive lbluID
        /// loads the existing user and overwrites the fields that the form controls; any other
        /// value builds a new entity. Any exception inside the try is shown in the message box, and
        /// the DAO is disposed in every case.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            // 1 user info
            // 2 group (optional))
            // 3 department (optional))
            int uid = Convert.ToInt32(lbluID.Text);

            // uid has already been parsed outside the try, so a non-numeric lbluID throws before
            // the message box handling applies.
            UserDAO dao = new UserDAO(nHibernateSession.Instance);
            UserMap user = new UserMap();
            try
            {
                // This placeholder is replaced in both branches below.
                DateTime expiryTime = DateTime.MinValue;
                // Index 0 is the dated-expiry option; index 1 stores the 1970 "forever" marker set
                // in the else branch.
                if (rblExpiryDateStatus.SelectedIndex == 0)
                {
                    // have to input something
                    if (txtDate.Text == "")
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, "Expiry date is empty");
                        return;
                    }
                    try
                    {
                        // Parsing, formatting as yyyy-MM-dd and parsing again drops any time part
                        // the user typed. A value with a time becomes midnight of that day before
                        // the dropdown hour and minute are added.
                        expiryTime = DateTime.Parse(DateTime.Parse(txtDate.Text).ToString("yyyy-MM-dd"));
                    }
                    catch (Exception)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, "Not a valid expiry date, format should be: yyyy-MM-dd");
                        return;
                    }
                    // For example, hour "23" and minute "59" add 23 h 59 min to midnight, giving
                    // 23:59 on the chosen day.
                    expiryTime = expiryTime.AddHours(Double.Parse(ddlHour.SelectedValue));
                    expiryTime = expiryTime.AddMinutes(Double.Parse(ddlMinute.SelectedValue));

                    // system check to make sure the expiry time is not early than year 2000
                    // this is to make sure when forever is selected than date should be earlier than 2000 Jan 01
                    // so upto 99 years limit
                    if ( expiryTime.CompareTo(new DateTime(2000, 1, 1, 0, 0, 0)) == -1)
                    {
                        // The year-2000 threshold keeps dated expiries apart from the 1970 forever
                        // marker. populateUserControl uses the same threshold and shows anything
                        // not after it as "forever".
                        ucMessageBox.Show(MessageController.MessageType.Error, "Expiry date should be after year 2000");
                        return;
                    }
                }
                else
                {
                    //forever = 1970 Jan 01 00:00
                    expiryTime = new DateTime(1970, 1, 1, 0, 0, 0);
                }
            
                // user with UID
                if (uid > 0)
                {
                    // Properties the form does not set keep the values loaded here.
                    user = dao.getUser(uid);
                }
                else
                {
                    // ID 0 marks a new record; updateOrSaveUser replaces it with a generated ID.
                    // UserID is taken from the text box only here, since edit mode disables that
                    // box.
                    user.ID = 0;//new
                    user.UserID = txtUserID.Text.Trim();                   
                }
             
                user.LastName = txtLastName.Text;
                user.FirstName = txtFirstName.Text;
                user.OtherName = txtOtherName.Text;
                user.AdminLevel = ddlAdminLevel.SelectedValue;
                // A blank box keeps a loaded user's stored password, which the form does not show.
                if (uid <= 0 || txtPassword.Text.Trim() != "" || user.Password == null)
                    user.Password = txtPassword.Text.Trim();
                // The value is the "0"–"3" string from LoadFPSecurityLevel.
                user.FPLevel = Convert.ToInt32(ddlSecurityLevel.SelectedValue);
                // Stored as typed. On load, populateUserControl blanks the box when CardSN equals
                // the numeric ID.
                user.CardSN = txtSmartCardSN.Text;
                user.Active = chkActive.Checked;
                user.UsePass = chkPassword.Checked;
                user.UseFP = chkFingerPrint.Checked;
                user.UseCard = chkSmartCard.Checked;
                user.Message = txtUserMsg.Text.Trim();
                user.ExpiryDate = expiryTime;

                // A user without an SMS/email record gets a new one created here.
                if (user.UserSMS_Email  == null)
                    user.UserSMS_Email = new UserSMS_EmailMap();

                user.UserSMS_Email.UserEmail = txtEmail.Text;
                user.UserSMS_Email.UserHp = txtHp.Text;
                user.UserSMS_Email.UserMessage = txtUserMsg.Text;
                user.UserSMS_Email.useLCD = chkLCD.Checked;

                // With LCD ticked, Message keeps the trimmed text, and an empty message just
                // unticks the box on the form. With LCD unticked, Message is blanked, while
                // UserSMS_Email.UserMessage still keeps the text.
                if (chkLCD.Checked)
                {
                    if (string.IsNullOrEmpty(user.Message))
                    {
                        chkLCD.Checked = false;
                    }
                }
                else
                {
                    user.Message = "";
                }

                // Email is enabled only when the box is ticked and the address is not blank after
                // trimming; SMS below follows the same rule with the phone number.
                if (chkEmail.Checked && !string.IsNullOrEmpty(txtEmail.Text.Trim()))
                {
                    user.UserSMS_Email.useEmail = true;
                }
                else
                {
                    user.UserSMS_Email.useEmail = false;
                }

                if (chkSMS.Checked && !string.IsNullOrEmpty(txtHp.Text.Trim()))
                {
                    user.UserSMS_Email.useSMS = true; 
                }
                else
                {
                    user.UserSMS_Email.useSMS = false;
                }

                // AutoMatch and FPGroupID are read only when fingerprint use is on. Otherwise
                // AutoMatch is forced off and FPGroupID keeps whatever the entity already held.
                if (user.UseFP == false)
                {
                    user.AutoMatch = false;
                }
                else
                {
                    user.AutoMatch = chkAutomatch.Checked;
                    user.FPGroupID = Convert.ToInt32(ddlFPGroupID.SelectedValue);
                }

                // user photo
                byte[] bimage = null;
                // populateUserControl puts a loaded photo into ViewState, so an untouched photo is
                // written back unchanged. A removed or absent photo gives null here.
                if (this.ViewState["ImageByte"] != null)
                {
                    bimage = (byte[])(this.ViewState["ImageByte"]);                    
                }
                user.UserPhoto = bimage;

                // user employee profile
                if (user.UserEmp == null)
                    user.UserEmp = new UserEmpMap();

                // The employee profile carries the same ID as the user record.
                user.UserEmp.ID = user.ID;
                user.UserEmp.EmpAddr1 = txtEmpAddress1.Text;
                user.UserEmp.EmpAddr2 = txtEmpAddress2.Text;
                user.UserEmp.EmpCity = txtEmpCity.Text;
                user.UserEmp.Contact1 = txtEmpContact1.Text;
                user.UserEmp.Contact2 = txtEmpContact2.Text;
                user.UserEmp.EmpCountry = txtEmpCountry.Text;
                // An empty date is stored as null. Otherwise Convert.ToDateTime uses the current
                // culture, and a value it cannot parse throws into the outer catch.
                if (string.IsNullOrEmpty(txtEmpDOB.Text.ToString()))
                {
                    user.UserEmp.Emp_DOB = null;
                }else
                {   
                    user.UserEmp.Emp_DOB = Convert.ToDateTime(txtEmpDOB.Text.ToString());
                }
                // The remaining profile fields are copied as typed, without trimming.
                user.UserEmp.Email = txtEmpEmail.Text;
                user.UserEmp.EmpNo = txtEmployeeID.Text;
                user.UserEmp.EmpPostcode = txtEmpPostCode.Text;
                user.UserEmp.Remarks = txtEmpRemarks.Text;
                user.UserEmp.VisaNo = txtEmpVisaNo.Text;
                // Same rule as the date of birth: empty gives null, anything else must parse as a
                // date.
                if (string.IsNullOrEmpty(txtEmpVisaExpiry.Text))
                {
                    user.UserEmp.VisaExpire = null;
                }else
                {
                    user.UserEmp.VisaExpire = Convert.ToDateTime(txtEmpVisaExpiry.Text.ToString());
                }

                
            
                // Collects the IDs of ticked departments from the hidden label column. A label
                // that is not an integer throws into the outer catch.
                ArrayList Departments = new ArrayList();
                // process checkbox in grideview "gvDepartment".
                Label lblDeptID;
                CheckBox chkDepartmentCheck;
                for (int i = 0; i < gvDepartment.Rows.Count; i++)
                {
                    lblDeptID = (Label)gvDepartment.Rows[i].FindControl("lblDepartmentID");
                    chkDepartmentCheck = (CheckBox)gvDepartment.Rows[i].FindControl("chkDepartmentCheck");

                    if (chkDepartmentCheck.Checked == true)
                    {
                        Departments.Add(Convert.ToInt32(lblDeptID.Text.Trim()));
                    }

                }
                //if no dept is selected the value is 0
                if (Departments.Count == 0)
                {
                    // Ensures the list is never empty, so updateOrSaveUser always receives at
                    // least one department ID.
                    Departments.Add(0);
                }


                // Groups are collected the same way from gvGroups.
                ArrayList Groups = new ArrayList();
                // process checkbox in grideview "gvGroups".
                Label lblGroupID;
                CheckBox chkGroupCheck;

                for (int i = 0; i < gvGroups.Rows.Count; i++)
                {
                    lblGroupID = (Label)gvGroups.Rows[i].FindControl("lblGroupID");
                    chkGroupCheck = (CheckBox)gvGroups.Rows[i].FindControl("chkGroupCheck");

                    if (chkGroupCheck.Checked == true)
                    {
                        Groups.Add(Convert.ToInt32(lblGroupID.Text.Trim()));
                    }

                }
                //if no group is selected the value is 0
                if (Groups.Count == 0)
                {
                    // As for departments, the group list always holds at least one ID.
                    Groups.Add(0);
                }

                // "0" selects the DEFAULT branch, "-1" the CUSTOM branch, and any other value
                // leaves the APB fields as they are.
                int aPB_GroupID = Convert.ToInt32(ddlAPBgroup.SelectedValue.ToString());
                EventAPBLogMap eventAPB = new EventAPBLogMap();
                String APBEvent_INorOut = ddlInOutStatus.SelectedValue.ToString();

                // A status record is created when the user has none or is new. Its ID mirrors
                // user.ID and User_ID the login ID, and it is seeded from the APB configuration
                // when one is returned.
                if (user.User_APB_Status == null || user.ID<=0)
                {
                    user.User_APB_Status = new EventAPBLogMap();
                    user.User_APB_Status.ID = user.ID;
                    user.User_APB_Status.User_ID = user.UserID;
                    ConfigDAO d = new ConfigDAO(nHibernateSession.Instance);
                 
                    APBConfigMap conf = d.getAPBConfig();
                    if (conf != null)
                    {
                        user.User_APB_Status.APB_Type = conf.APB_Type;
                        user.User_APB_Status.APB_EventID = TRIGGERTYPE.AntiPASSBack;
                        user.User_APB_Status.Lunch_IN = conf.APB_LunchIN;
                        user.User_APB_Status.Lunch_OUT = conf.APB_LunchOUT;
                        user.User_APB_Status.ResetEnable = conf.APB_AutoResetEnable;
                        user.User_APB_Status.ResetTime = conf.APB_AutoResetTime;
                    }


                }

                // The group ID is stored in every case; the branches below fill in the rest.
                user.User_APB_Status.APB_GroupID = aPB_GroupID;
                // DEFAULT copies the configuration again on every save, so configuration changes
                // reach this user on the next save. The remark and IN/OUT status are taken from
                // the form only when a configuration exists.
                if (aPB_GroupID == 0)
                {
                    //=> DEFAULT
                    ConfigDAO d = new ConfigDAO(nHibernateSession.Instance);

                    APBConfigMap conf = d.getAPBConfig();
                    if (conf != null)
                    {
                        user.User_APB_Status.APB_Type = conf.APB_Type;
                        user.User_APB_Status.Lunch_IN = conf.APB_LunchIN;
                        user.User_APB_Status.Lunch_OUT = conf.APB_LunchOUT;
                        user.User_APB_Status.ResetEnable = conf.APB_AutoResetEnable;
                        user.User_APB_Status.ResetTime = conf.APB_AutoResetTime;
                        user.User_APB_Status.Remarks = txtApbRemark.Text.ToString();
                        // Case-insensitive parse of "IN" or "OUT" into TRIGGERTYPE.
                        user.User_APB_Status.APB_EventID = (TRIGGERTYPE)Enum.Parse(typeof(TRIGGERTYPE), APBEvent_INorOut, true);
                    }
                    
                     
                }
                else if (aPB_GroupID == -1)
                {
                    //=> USER CUSTOM
                    APBTYPE aptype = (APBTYPE)Enum.Parse(typeof(APBTYPE), ddlAPB.SelectedValue.ToString(), true);
                    // CUSTOM takes every setting from the form: the type from ddlAPB, the lunch
                    // and reset times from the time picker controls, and the reset flag from its
                    // checkbox.
                    user.User_APB_Status.Remarks = txtApbRemark.Text.ToString();
                    user.User_APB_Status.APB_EventID = (TRIGGERTYPE)Enum.Parse(typeof(TRIGGERTYPE), APBEvent_INorOut, true);
                    user.User_APB_Status.APB_Type = aptype;
                    user.User_APB_Status.Lunch_IN = ucTimeIn.getTime();
                    user.User_APB_Status.Lunch_OUT = ucTimeOut.getTime();
                    user.User_APB_Status.ResetEnable = chkAutoResetEnable.Checked;
                    user.User_APB_Status.ResetTime = ucResetTime.getTime();

                }
                else
                {
                    //=> FUTURE extension
                }

                // Passed by ref so the same DAO does the lookups and the write; the finally block
                // below disposes it.
                updateOrSaveUser(user, Groups, Departments, ref dao);
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is shown in the message box.
                ucMessageBox.Show(MessageController.MessageType.Error, ex.ToString());
            }
            finally
            {
                dao.Dispose();
            }
            
        }

        /// <summary>
        /// Puts the form into new-user mode: lbluID -1 makes btnUpdate_Click build a new entity.
        /// Only UserID is cleared, so the other fields still show the previous user's values and
        /// are saved with the new ID.
        /// </summary>
        protected void btnNewUser_Click(object sender, EventArgs e)
        {
            lbluID.Text = "-1";
            txtUserID.Text = "";
            btnNewUser.Enabled = false;
            ucMessageBox.Visible = false;
            txtUserID.Enabled = true;
            
        }

        /// <summary>
        /// Fingerprint group and automatch are editable only while fingerprint use is ticked.
        /// </summary>
        protected void chkFingerPrint_CheckedChanged(object sender, EventArgs e)
        {
            if (chkFingerPrint.Checked == true)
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

        #region DEPARTMENT

        /// <summary>
        /// The ID column is hidden with CSS, so the cell stays in the grid while the user does not
        /// see it. Pager rows are skipped because they do not have the same cell layout.
        /// </summary>
        protected void gvDepartment_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                // hide the 2nd column (DepartmentID)
                e.Row.Cells[1].Style.Add("display", "none");
            }
        }

        /// <summary>
        /// The sort is kept in Session as "field direction" and split on the space. For example,
        /// "DepartmentID asc" gives pSortExpression "DepartmentID" and pSortDirection "asc". The
        /// first call seeds this default.
        /// </summary>
        protected void objDataSourceDepartment_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            if (Session["SortExpressionAndDirection1"] == null)
            {
                e.InputParameters["pSortExpression"] = "DepartmentID";
                e.InputParameters["pSortDirection"] = "asc";

                Session["SortExpressionAndDirection1"] = "DepartmentID asc";
            }
            else
            {
                string[] tmp = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');
                e.InputParameters["pSortExpression"] = tmp[0];
                e.InputParameters["pSortDirection"] = tmp[1];
            }

            // A fresh error object for each select, so a failure from an earlier select is not
            // reported again.
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        /// <summary>
        /// Runs after the select and shows and logs any error it recorded in _error.
        /// </summary>
        protected void objDataSourceDepartment_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (_error.NoErrorStatus == false)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        #endregion

        #region GROUPS

        /// <summary>
        /// Same scheme as the department source, using its own Session key and GroupID as the
        /// default sort.
        /// </summary>
        protected void objDataSourceGroup_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            if (Session["SortExpressionAndDirection2"] == null)
            {
                e.InputParameters["pSortExpression"] = "GroupID";
                e.InputParameters["pSortDirection"] = "asc";

                Session["SortExpressionAndDirection2"] = "GroupID asc";
            }
            else
            {
                string[] tmp = Session["SortExpressionAndDirection2"].ToString().Trim().Split(' ');
                e.InputParameters["pSortExpression"] = tmp[0];
                e.InputParameters["pSortDirection"] = tmp[1];
            }

            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        /// <summary>
        /// Reports and logs a failed group select, like objDataSourceDepartment_Selected.
        /// </summary>
        protected void objDataSourceGroup_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (_error.NoErrorStatus == false)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
            }
        }
        
        /// <summary>
        /// Hides the ID and terminal columns with CSS, for the same reason as in
        /// gvDepartment_RowCreated.
        /// </summary>
        protected void gvGroups_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                // hide the 2nd column (GroupID)
                e.Row.Cells[1].Style.Add("display", "none");

                // hide the 3rd column (Terminal in Group)
                e.Row.Cells[2].Style.Add("display", "none");
            }
        }

        #endregion

        /// <summary>
        /// The user list is sorted from its own Session key. With all filters null, the select is
        /// unfiltered.
        /// </summary>
        protected void objDataSourceUser_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            if (Session["SortExpressionAndDirection3"] == null)
            {
                e.InputParameters["pSortExpression"] = "UserID";
                e.InputParameters["pSortDirection"] = "asc";

                Session["SortExpressionAndDirection3"] = "UserID asc";
            }
            else
            {
                string[] tmp = Session["SortExpressionAndDirection3"].ToString().Trim().Split(' ');
                e.InputParameters["pSortExpression"] = tmp[0];
                e.InputParameters["pSortDirection"] = tmp[1];
            }
                                         
            e.InputParameters["pUserID"] = null;
            e.InputParameters["pLastName"] = null;
            e.InputParameters["pFirstName"] = null;
            e.InputParameters["pDepartmentID"] = null;
            e.InputParameters["pGroupID"] = null;

            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }
      
        /// <summary>
        /// Copies a loaded user into every tab. The department and group grids must already be
        /// bound, because their rows are matched against the user's memberships.
        /// </summary>
        private void populateUserControl(UserMap pUsr)
        {
            lbluID.Text = pUsr.ID.ToString();
            txtLastName.Text = pUsr.LastName;
            txtFirstName.Text = pUsr.FirstName;
            txtUserID.Text = pUsr.UserID;
            txtOtherName.Text = pUsr.OtherName;
            // Removing the value attribute keeps the password box empty. A blank box on save then
            // keeps the stored password.
            txtPassword.Attributes.Remove("value");


            // When CardSN equals the numeric ID, the box shows blank; for example, ID 42 with
            // CardSN "42" shows an empty card number.
            if (pUsr.ID.ToString() == pUsr.CardSN)
                txtSmartCardSN.Text = "";
            else
                txtSmartCardSN.Text = pUsr.CardSN;

            // These select by value, so a stored value that is not in the list makes the
            // assignment throw.
            ddlAdminLevel.SelectedValue = pUsr.AdminLevel;
            ddlSecurityLevel.SelectedValue = pUsr.FPLevel.ToString();
            ddlFPGroupID.SelectedValue = pUsr.FPGroupID.ToString();
            chkActive.Checked = pUsr.Active;
            chkAutomatch.Checked = pUsr.AutoMatch;
            chkFingerPrint.Checked = pUsr.UseFP;
            chkSmartCard.Checked = pUsr.UseCard;
            chkPassword.Checked = pUsr.UsePass;
            if (pUsr.ExpiryDate != null)
            {
                DateTime NullDate = new DateTime(2000, 1, 1, 0, 0, 0);
                DateTime expiryDate = pUsr.ExpiryDate.Value;

                // Only expiries after the year-2000 threshold count as dated. The 1970 marker
                // written by btnUpdate_Click, and any value up to the threshold, show as
                // "forever".
                if (expiryDate > NullDate)
                {
                    rblExpiryDateStatus.SelectedIndex = 0;
                    EnableExpiryDate(true);
                    // ToShortDateString uses the current culture, which is the same culture
                    // DateTime.Parse uses when btnUpdate_Click reads the box back.
                    txtDate.Text = expiryDate.ToShortDateString();
                    ddlHour.Text = expiryDate.ToString("HH");
                    ddlMinute.Text = expiryDate.ToString("mm");
                }
                else //forever
                {
                    rblExpiryDateStatus.SelectedIndex = 1;
                    EnableExpiryDate(false);
                    txtDate.Text = "";
                    ddlHour.Text = "00";
                    ddlMinute.Text = "00" ;
                }
            }
            else
            {
                // A null expiry clears the date fields without changing the radio selection or the
                // enabled state.
                txtDate.Text = "";
                ddlHour.Text = "00";
                ddlMinute.Text = "00";
            }

            IList<UserFPMap> UserFPlist = new List<UserFPMap>();
            UserFPlist = pUsr.UserFPs.ToList<UserFPMap>();
            // Enrolled fingerprint records decide whether the fingerprint controls are usable.
            // Each record ticks the radio that matches its type, and other types leave both radios
            // as they are.
            if (UserFPlist.Count >= 1)
            {
                enableFPControls(true);
                foreach (UserFPMap fp in UserFPlist)
                {
                    switch (fp.FP_Type)
                    {
                        case "FAM": // FP_Type holds the reader family as 003 stores it
                            optFAM.Checked = true;
                            break;
                        case "FLI":
                            optFLI.Checked = true;
                            break;
                    }

                }
            }
            else
            {
                enableFPControls(false);
            }

            #region Department Group list

            // process checkbox in grideview "gvDepartment".
            Label lblDeptID;
            CheckBox chkDepartmentCheck;
            // Each row is cleared first and then ticked if any membership's DeptID, as a string,
            // equals the row's hidden ID label.
            for (int i = 0; i < gvDepartment.Rows.Count; i++)
            {
                lblDeptID = (Label)gvDepartment.Rows[i].FindControl("lblDepartmentID");
                chkDepartmentCheck = (CheckBox)gvDepartment.Rows[i].FindControl("chkDepartmentCheck");

                // Rows without the template checkbox are skipped.
                if (chkDepartmentCheck != null)
                {
                    chkDepartmentCheck.Checked = false;

                    ISet<UserDeptMap> dlist = pUsr.UserDeptMap;
                    foreach (UserDeptMap dept in dlist)
                    {
                        if (dept.DeptID.ToString() == lblDeptID.Text)
                        {
                            chkDepartmentCheck.Checked = true;
                        }
                    }                    
                }
            }

            // process checkbox in grideview "gvGroups".
            Label lblGroupID;
            CheckBox chkGroupCheck;

            // Group rows are matched the same way, against the user's UserGroupMap.
            for (int i = 0; i < gvGroups.Rows.Count; i++)
            {
                lblGroupID = (Label)gvGroups.Rows[i].FindControl("lblGroupID");
                chkGroupCheck = (CheckBox)gvGroups.Rows[i].FindControl("chkGroupCheck");

                if (chkGroupCheck != null)
                {
                    chkGroupCheck.Checked = false;

                    ISet<UserGroupMap> glist = pUsr.UserGroupMap;
                    foreach (UserGroupMap grp in glist)
                    {
                        if (grp.GroupID.ToString() == lblGroupID.Text)
                        {
                            chkGroupCheck.Checked = true;
                        }
                    }
                }
            }

            #endregion

            #region User PIC

            // The stored photo is copied into ViewState so that saving without touching the image
            // keeps it.
            if (pUsr.UserPhoto != null)
            {
                ImagePreview.ImageUrl = "~/BelsaNixAccessManager/Getimage.aspx?UserID="+pUsr.UserID;
                this.ViewState["ImageByte"] = pUsr.UserPhoto;
                btnRemove.Visible = true;
            }
            else
            {
                ImagePreview.ImageUrl = "~/Images/no_image.gif";
                this.ViewState["ImageByte"] = null;
                btnRemove.Visible = false;
            }

            #endregion

            #region SMS & Email

            // A user without an SMS/email record shows empty fields and unticked boxes.
            if (pUsr.UserSMS_Email == null)
            {
                txtEmail.Text = "";
                txtHp.Text = "";
                txtUserMsg.Text = "";
                chkEmail.Checked = false;
                chkLCD.Checked = false;
                chkSMS.Checked = false;
            }
            else
            {
                txtEmail.Text = pUsr.UserSMS_Email.UserEmail;
                txtHp.Text = pUsr.UserSMS_Email.UserHp;
                txtUserMsg.Text = pUsr.UserSMS_Email.UserMessage;
                chkEmail.Checked = pUsr.UserSMS_Email.useEmail;
                chkLCD.Checked = pUsr.UserSMS_Email.useLCD;
                chkSMS.Checked = pUsr.UserSMS_Email.useSMS;

            }

            #endregion

            #region Employee Profile

            // Dates equal to midnight on 1900-01-01 are shown as blank below, the same as null
            // dates.
            string EmpCompareDateString = "1900-01-01";
            DateTime dtEmpCompareDate = DateTime.Parse(EmpCompareDateString);
            DateTime empCompareDate = DateTime.Parse(dtEmpCompareDate.ToString("yyyy-MM-dd"));

                

            // When the user has no employee profile, these fields keep whatever they showed
            // before.
            if (pUsr.UserEmp != null)
            {                
                txtEmpAddress1.Text= pUsr.UserEmp.EmpAddr1;
                txtEmpAddress2.Text = pUsr.UserEmp.EmpAddr2;
                txtEmpCity.Text = pUsr.UserEmp.EmpCity;
                txtEmpContact1.Text = pUsr.UserEmp.Contact1;
                txtEmpContact2.Text = pUsr.UserEmp.Contact2;
                txtEmpCountry.Text = pUsr.UserEmp.EmpCountry;
                if (pUsr.UserEmp.Emp_DOB != null)
                {
                    if (pUsr.UserEmp.Emp_DOB != empCompareDate)
                    {
                        DateTime dt_Emp_DOB = pUsr.UserEmp.Emp_DOB.Value; 
                        // Written as MM/dd/yyyy; btnUpdate_Click reads it back with
                        // Convert.ToDateTime under the current culture.
                        String dtstr_Emp_DOB = dt_Emp_DOB.Date.ToString("MM/dd/yyyy");
                        txtEmpDOB.Text = dtstr_Emp_DOB;
                    }
                    else
                    {
                        txtEmpDOB.Text = "";
                    }
                    
                }else
                {
                    txtEmpDOB.Text = "";
                }
                txtEmpEmail.Text= pUsr.UserEmp.Email;
                txtEmployeeID.Text= pUsr.UserEmp.EmpNo;
                txtEmpPostCode.Text= pUsr.UserEmp.EmpPostcode;
                txtEmpRemarks.Text = pUsr.UserEmp.Remarks;
                txtEmpVisaNo.Text = pUsr.UserEmp.VisaNo;
                if (pUsr.UserEmp.VisaExpire != null)
                {
                    // The visa expiry follows the same blank rules as the date of birth.
                    if (pUsr.UserEmp.VisaExpire != empCompareDate)
                    {
                        string dt_Emp_Visa = pUsr.UserEmp.VisaExpire.Value.Date.ToString("MM/dd/yyyy");
                        txtEmpVisaExpiry.Text = dt_Emp_Visa;
                    }
                    else
                    {
                        txtEmpVisaExpiry.Text = "";
                    }
                }else
                {
                    txtEmpVisaExpiry.Text = "";
                }
            }

            #endregion

            #region APB GROUP

            // The group dropdown and panel are set whenever a status exists. The remaining fields
            // are filled only for non-default groups, which requires Remarks and all three times
            // to be non-null.
            if (pUsr.User_APB_Status != null)
            {
                int groupID = pUsr.User_APB_Status.APB_GroupID;
                ddlAPBgroup.SelectedValue = groupID.ToString();
                set_APB_Group(groupID);
                if (groupID != 0)
                {
                    txtApbRemark.Text = pUsr.User_APB_Status.Remarks.ToString();
                    ddlInOutStatus.SelectedValue = pUsr.User_APB_Status.APB_EventID.ToString();
                    APBTYPE appType = pUsr.User_APB_Status.APB_Type;
                    ddlAPB.SelectedValue = appType.ToString();
                    // The .Value reads require non-null lunch and reset times.
                    ucTimeIn.setTimeDisplay(pUsr.User_APB_Status.Lunch_IN.Value);
                    ucTimeOut.setTimeDisplay(pUsr.User_APB_Status.Lunch_OUT.Value);
                    ucResetTime.setTimeDisplay(pUsr.User_APB_Status.ResetTime.Value);
                    chkAutoResetEnable.Checked = pUsr.User_APB_Status.ResetEnable;
                    set_APB_Settings(appType);
                }
            }
            #endregion

            // Returns the user to the first tab after loading.
            tbContainerUserInfo.ActiveTabIndex = 0;

        }

        /// <summary>
        /// Turns the fingerprint inputs on or off as a set. Disabling also clears both reader-type
        /// radios so that a previous user's choice does not remain.
        /// </summary>
        private void enableFPControls(bool pEnable)
        {
            chkFingerPrint.Enabled = pEnable;
            chkAutomatch.Enabled = pEnable;
            ddlFPGroupID.Enabled = pEnable;
            if (!pEnable)
            {
                optFAM.Checked = false;
                optFLI.Checked = false; 
            }
        }

        /// <summary>
        /// Only group 0 hides the custom APB panel; -1 and any other ID show it.
        /// </summary>
        private void set_APB_Group(int pGrpID)
        {
            bool isCustom;

            switch (pGrpID)
            {
                case 0:
                    isCustom = false;
                    break;
                case -1:
                    isCustom = true;
                    break;
                default:
                    isCustom = true;
                    break;

            }
            pnlAPB.Visible = isCustom;
            
        }

        /// <summary>
        /// Edit mode locks UserID and hides the New button. Add mode unlocks UserID and shows and
        /// enables the New button.
        /// </summary>
        public void setUserControlMode(bool pEditMode, bool pDeptAdminMode, int pDeptID)
        {
            ucMessageBox.ShowCloseButton = true;
            if (pEditMode)
            {
                txtUserID.Enabled = false;
                btnNewUser.Visible = false;
                btnNewUser.Enabled = false;
            }//editmode
            else
            {
                txtUserID.Enabled = true;
                btnNewUser.Visible = true;
                btnNewUser.Enabled = true;
            }
            
        }

        /// <summary>
        /// Loads by login UserID, fills the form, hides any earlier message and switches to edit
        /// mode.
        /// </summary>
        public void loadUser(string pUserID, bool pDeptAdminMode, int pDeptID)
        {
            UserDAO dao = new UserDAO(nHibernateSession.Instance);
            UserMap user = new UserMap();
            user = dao.getUser(pUserID);

            populateUserControl(user);
            ucMessageBox.Visible = false;
            setUserControlMode(true, pDeptAdminMode, pDeptID);
            dao.Dispose();
        }

        /// <summary>
        /// Loads by numeric ID and fills the form. Unlike the string overload, it leaves the edit
        /// or add mode unchanged.
        /// </summary>
        public void loadUser(int pUid)
        {
                UserDAO dao = new UserDAO(nHibernateSession.Instance);
                UserMap user = new UserMap();
                user = dao.getUser(pUid);

                populateUserControl(user);
                ucMessageBox.Visible = false;
                dao.Dispose();            
        }

        /// <summary>
        /// Enables or disables only the update button.
        /// </summary>
        public void enableControl(bool pMode)
        {
            // 0) Update 
            btnUpdateUser.Enabled = pMode;
        }

        protected void gvDepartment_RowDataBound(object sender, GridViewRowEventArgs e)
        {

        }

        protected void gvGroups_RowDataBound(object sender, GridViewRowEventArgs e)
        {

        }

        /// <summary>
        /// Index 0 enables the date and time inputs, index 1 disables them, and any other index
        /// changes nothing.
        /// </summary>
        protected void rblExpiryDateStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            int j = rblExpiryDateStatus.SelectedIndex;
            switch (j)
            {
                case 0:
                    EnableExpiryDate(true);
                    break;
                case 1:
                    EnableExpiryDate(false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Validates the user and reads the auto-sync setting before writing anything. An existing
        /// user gets its memberships replaced and department terminal rows adjusted, then Update. A
        /// new user is checked for a duplicate UserID, given a generated ID, given memberships and
        /// terminal rows, then Save. Department terminal rows are touched only when auto-sync is
        /// off.
        /// </summary>
        private void updateOrSaveUser(UserMap pUsr, ArrayList pGroups, ArrayList pDepartments, ref UserDAO pUserDAO)
        {
            if (ValidateUserData(pUsr) == false)
                return ;

            // RETRIEVE SYNC MODE
            AccessError _error = new AccessError();
            Boolean autoSyncBlackList = ControlClass.GetAutoSync(_error);

            if (_error.NoErrorStatus == false)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                return;
            }


            if (pUsr.ID > 0)
            {
                // The user's current department IDs are collected as strings before the
                // memberships are replaced.
                ISet<UserDeptMap> existingDeptMap = pUsr.UserDeptMap;

                ArrayList existingDeptList = new ArrayList();
                foreach (UserDeptMap dept in existingDeptMap)
                {
                    existingDeptList.Add(dept.DeptID.ToString());
                }

                ArrayList newDeptList = pDepartments;


                // Keeps each entry of existingDeptList that Contains does not find among the newly
                // selected department IDs.
                var deptList =
                    from i in Enumerable.Range(0, existingDeptList.Count)
                    where !(from j in Enumerable.Range(0, newDeptList.Count) select newDeptList[j]).Contains(existingDeptList[i])
                    select existingDeptList[i];

                List<object> unAuthorizeTerminals = deptList.ToList();

                // Memberships are replaced only after the previous set has been read above.
                pUsr.UpdateUserDepartments(pDepartments.Cast<int>().ToList());
                pUsr.UpdateUserGroups(pGroups.Cast<int>().ToList());

                
                //0) update database
                //remove the terminal
                if (autoSyncBlackList == false)
                {
                    // For each department in that list, the user's row for the department's first
                    // terminal is deleted; other terminals of that department are not touched.
                    foreach (string deptID in unAuthorizeTerminals)
                    {
                        List<TerminalDept> terminals = new List<TerminalDept>();

                        terminals = TerminalClass.GetUnregisterTerminalsByDeptID(Convert.ToInt32(deptID), _error);
                        if (terminals.Count > 0)
                        {
                            pUserDAO.DeleteDeptTerminalUser(pUsr.UserID, terminals[0].TerminalID);
                        }
                    }
                }

                if (autoSyncBlackList == false)
                {

                    // After the update, a row is saved for the first terminal of each current
                    // department. A department with no terminal gets no row on this path.
                    foreach (UserDeptMap dept in pUsr.UserDeptMap)
                    {
                        List<TerminalDept> Terminals = new List<TerminalDept>();

                        Terminals = TerminalClass.GetUnregisterTerminalsByDeptID(dept.DeptID, _error);
                        if (Terminals.Count > 0)
                        {
                            pUserDAO.SaveDeptTerminalUser(pUsr, Terminals[0].TerminalID);
                        }
                    }
                }
                // The auto-sync flag is passed on to the DAO's update.
                pUserDAO.Update(pUsr, autoSyncBlackList);
            }
            else
            {
                // The duplicate check matches on UserID; if a match exists, nothing is saved.
                UsersCriteria crit = new UsersCriteria();
                crit.userIDField = pUsr.UserID;
                IList<UserMap> filtered = pUserDAO.getUsersWithCriteria(crit);
                if (filtered.Count > 0)
                {
                    string msgExist = String.Format("User ID [{0}] already exist", pUsr.UserID);
                    ucMessageBox.Show(MessageController.MessageType.Error, msgExist);
                    return;
                }

                // The DAO generates the ID only after the duplicate check has passed.
                int userID = pUserDAO.GenerateID();
                pUsr.ID = userID;

                // The entries are unboxed to Int32. When nothing was ticked, the single 0 added in
                // btnUpdate_Click becomes a membership too.
                foreach (Int32 value in pDepartments)
                {
                    pUsr.AddDept(new UserDeptMap(value));
                }
                foreach (Int32 value in pGroups)
                {
                    pUsr.AddGroup(new UserGroupMap(value));
                }

                pUserDAO.Save(pUsr, autoSyncBlackList);
                // The new ID is stored in lbluID so the next update edits this record instead of
                // inserting another, and UserID is locked.
                lbluID.Text = pUsr.ID.ToString();
                txtUserID.Enabled = false;

                if (autoSyncBlackList == false)
                {
                    foreach (UserDeptMap dept in pUsr.UserDeptMap)
                    {
                        List<TerminalDept> Terminals = new List<TerminalDept>();

                        Terminals = TerminalClass.GetUnregisterTerminalsByDeptID(dept.DeptID, _error);
                        if (Terminals.Count > 0)
                        {
                            pUserDAO.SaveDeptTerminalUser(pUsr, Terminals[0].TerminalID);
                        }
                        else
                        {
                            // Unlike the update path, a department with no terminal still gets a
                            // row, saved with an empty terminal ID.
                            pUserDAO.SaveDeptTerminalUser(pUsr, "");
                        }
                    }
                }
            }

            // Reached only when no check above returned early.
            ucMessageBox.Show(MessageController.MessageType.Success, msgUpdateSuccess + pUsr.UserID);
            btnNewUser.Enabled = true;


            
        }

        /// <summary>
        /// Reads a property by name through reflection. A null object gives "" and an unknown
        /// property name gives "no such field". A property whose value is null makes ToString
        /// throw.
        /// </summary>
        protected string CheckNullObject<T>(T objGrid, string pProperty)
        {

            if (objGrid == null)
                return "";

            
            Type objType = objGrid.GetType();
              PropertyInfo propInfo = objType.GetProperty(pProperty);
              if (propInfo != null)
              {
                  return propInfo.GetValue(objGrid, null).ToString();
              }
              else
              {
                  return "no such field";
              }
        }

        /// <summary>
        /// Runs the checks in order and stops at the first failure, showing its message. The
        /// password may have at most 9 characters, drawn from digits and A–C in either case; each
        /// name may have at most 19 characters; the phone number may contain digits only. An empty
        /// password or phone number passes.
        /// </summary>
        private bool ValidateUserData(UserMap pUsr)
        {
            string ErrorMessage;
            bool retvalue = false;

            if (pUsr.Password.Length > 9)
            {
                ErrorMessage = "Password cannot be more than 9 characters";
                ucMessageBox.Show(MessageController.MessageType.Error, ErrorMessage);
                return retvalue;
            }

            // Only a non-empty password reaches the character check.
            if (pUsr.Password.Length <= 9 && pUsr.Password.Length >= 1)
            {
                if (ValidInputValue(pUsr.Password)==false)
                {
                    ErrorMessage = "Invalid characters in password, Only 0-1 and A-C allowed";
                    ucMessageBox.Show(MessageController.MessageType.Error, ErrorMessage);
                    return retvalue;
                }
            }

            if (pUsr.FirstName.Length > 19)
            {
                ErrorMessage = "First Name [" + pUsr.FirstName + "] cannot be more than 19 characters";
                ucMessageBox.Show(MessageController.MessageType.Error, ErrorMessage);
                return retvalue;
            }

            if (pUsr.LastName.Length > 19)
            {
                ErrorMessage = "Last Name [" + pUsr.LastName + "] cannot be more than 19 characters";
                ucMessageBox.Show(MessageController.MessageType.Error, ErrorMessage);
                return retvalue;
            }

            if(pUsr.OtherName.Length > 19)
            {
                ErrorMessage = "Other Name [" + pUsr.OtherName + "] cannot be more than 19 characters";
                ucMessageBox.Show(MessageController.MessageType.Error, ErrorMessage);
                return retvalue;
            }

            if (pUsr.UserSMS_Email.UserHp.Length !=0 ) {
                if (ValidInputNumber(pUsr.UserSMS_Email.UserHp) == false)
                {
                    ErrorMessage = "Invalid characters in phone number, Only 0-9 allowed";
                    ucMessageBox.Show(MessageController.MessageType.Error, ErrorMessage);
                    return retvalue;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Returns false at the first character not in the allowed set; for example, "12AB" passes
        /// and "12D" fails at 'D'. An empty string returns true.
        /// </summary>
        private Boolean ValidInputValue(String input)
        {
            String ValidInput;
            ValidInput = "0123456789ABCabc";

            int index = 0;
            char c;
            for (; index < input.Length; ++index)
            {
                c = input[index];
                if (ValidInput.IndexOf(c) == -1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Digits-only check; for example, "0123" passes and "01-23" fails at '-'. An empty string
        /// returns true.
        /// </summary>
        public bool ValidInputNumber(String input)
        {
            String ValidInput;
            ValidInput = "0123456789";

            int index = 0;
            char c;
            for (; index < input.Length; ++index)
            {
                c = input[index];
                if (ValidInput.IndexOf(c) == -1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shows or hides the custom APB panel to match the chosen group.
        /// </summary>
        protected void ddlAPBgroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            int groupID = Convert.ToInt32(ddlAPBgroup.SelectedValue.ToString());
            set_APB_Group(groupID);

        }

        /// <summary>
        /// Parses the selected APBTYPE name and shows the matching sub-panel.
        /// </summary>
        protected void ddlAPB_SelectedIndexChanged(object sender, EventArgs e)
        {
            APBTYPE appType = (APBTYPE)Enum.Parse(typeof(APBTYPE), ddlAPB.SelectedValue.ToString(), true);
            set_APB_Settings(appType);
        }
    }
}
