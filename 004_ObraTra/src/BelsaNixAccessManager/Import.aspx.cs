/*
 * Lets an administrator upload a delimited text file of users, preview it in a grid, map its
 * columns to user fields and then add or update users in bulk. btnLoad_Click saves the upload
 * under tempFolder and keeps its path in ViewState. Binding gvCSVData then makes
 * ObjectDataSourceCSVData_Selecting pass that path, the separator and the header flag, and those
 * parameter names match GetDatasetByFileName. GetMappingColumns turns the preview header into
 * dropdown choices. btnImport_Click later reads those choices through GetMapDataTable and
 * MapUserImportObject, row by row from the grid, and applies the shared settings from the other
 * tabs. Loading must come before importing, because the import reads the grid's rows rather than
 * the file.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Globalization;
using System.Threading;
using System.IO;
using System.Collections;
using ObraTra.Account;
using ObraTra.BelsaNixAccessManager;
using System.Collections.Generic;
using AccessManagerCore;
using AjaxControlToolkit;

namespace ObraTra.BelsaNixAccessManager
{
    /// <summary>
    /// Code-behind page. ASP.NET builds a new instance for each request, so the instance fields
    /// below last only for that request; anything needed across postbacks is kept in ViewState or
    /// Session.
    /// </summary>
    public class frmImport : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by each ObjectDataSource Selecting handler and its matching Selected handler.
        /// Selecting puts a fresh instance into the pError parameter, and Selected then reads its
        /// status to report any failure raised during the select.
        /// </summary>
        private AccessError _error = new AccessError();
        /// <summary>
        /// dtMapping is filled by btnImport_Click from GetMapDataTable and read by
        /// MapUserImportObject for every grid row, so it must be set before the row loop starts.
        /// </summary>
        private DataTable dtMapping, dtData;
        /// <summary>
        /// Put in front of each rejection line appended to ImportError.errormsg, which the import
        /// log box shows when the run ends.
        /// </summary>
        private string rejected = "[REJECTED] ";

        /// <summary>
        /// Localized messages. LoadLangStrings refills them from the page's local resources on
        /// every request, because each new page instance starts with them null.
        /// </summary>
        private string msgNoUSerReg;
        private string msgAbortImport;
        private string msgNotSpecifiedFile;
        private string msgStartNo;
        private string msgNotSpecifiedUserID;
        private string msgEmptyExDate;
        private string msgExDateFormat;
        private string msgImportComplete;
        private string msgLoadSuccess;
        private string msgIncorrectPassword;

        /// <summary>
        /// Server controls declared in the page markup; ASP.NET assigns each field to the control
        /// whose ID matches the field name.
        /// </summary>
        protected Localize Localize1;
        protected MessageController ucMessageBox;
        protected TabContainer tbContainerImport;
        protected TabPanel tbPanel1;
        protected Localize Localize2;
        protected RadioButtonList rblSeparator;
        protected TextBox txtOther;
        protected CheckBox chkFirstColumnHeader;
        protected Localize Localize3;
        protected FileUpload FileUploadControl;
        protected Button btnLoad;
        protected Localize Localize4;
        protected HtmlGenericControl GridViewDIVCSVData;
        protected GridView gvCSVData;
        protected ObjectDataSource ObjectDataSourceCSVData;
        protected TabPanel TabPanel2;
        protected CheckBox chkAutoGenerateUserID;
        protected DropDownList ddlPrefix;
        protected TextBox txtStartNumber;
        protected TextBoxWatermarkExtender txtExtenderStartNumber;
        protected Localize Localize5;
        protected Label lblUserID;
        protected DropDownList ddlUserID;
        protected Label lblFirstName;
        protected DropDownList ddlFirstName;
        protected Label lblPassword;
        protected DropDownList ddlPassword;
        protected Label lblOtherName;
        protected DropDownList ddlOtherName;
        protected Label lblLastName;
        protected DropDownList ddlLastName;
        protected Label lblCardSN;
        protected DropDownList ddlCardSN;
        protected Localize Localize6;
        protected TabContainer TabContainerImportUserSetting;
        protected TabPanel TabPanelGeneral;
        protected Label lblFPSecurityLevel;
        protected DropDownList ddlFPSecurityLevel;
        protected Label lblAdminLevel;
        protected DropDownList ddlAdminLevel;
        protected Label lblCardType;
        protected DropDownList ddlCardType;
        protected CheckBox chkHDNotFromBelsanix;
        protected Label lblHIDSite;
        protected DropDownList ddlHIDsite;
        protected RadioButtonList HIDListType;
        protected TabPanel TabPanelStatusExpiry;
        protected CheckBox chkActive;
        protected CheckBox chkAutomatch;
        protected CheckBox chkPassword;
        protected CheckBox chkFingerPrint;
        protected CheckBox chkSmartCard;
        protected Panel Panel2;
        protected Label lblFPGroup;
        protected DropDownList ddlFPGroupID;
        protected Localize Localize7;
        protected RadioButtonList rblExpiryDateStatus;
        protected Label lblDate;
        protected TextBox txtDate;
        protected CalendarExtender CalendarExtenderStartDate;
        protected Label Label1;
        protected DropDownList ddlHour;
        protected DropDownList ddlMinute;
        protected TabPanel TabPanelDepartment;
        protected HtmlGenericControl GridViewDIVDepartment;
        protected GridView gvDepartment;
        protected ObjectDataSource objDataSourceDepartment;
        protected TabPanel TabPanelGroup;
        protected HtmlGenericControl GridViewDIVGroup;
        protected GridView gvGroups;
        protected ObjectDataSource objDataSourceGroup;
        protected UpdatePanel UpdatePanel1;
        protected Localize Localize8;
        protected TextBox tbImportLog;
        protected Panel Panel1;
        protected CheckBox chkOverwriteExisting;
        protected Button btnImport;
        protected Button btnShowPassword;
        protected ModalPopupExtender mdlPasswordPopup;
        protected Panel pnlPasswordPopup;
        protected Label Label3;
        protected Label lblInfo;
        protected Label Label4;
        protected TextBox txtPassword;
        protected Button btnOKPassword;
        protected Button btnCancelPassword;

        /// <summary>
        /// Runs on every request. It hides the message box, clears the password info label and
        /// reloads the localized strings before any event handler runs, so handlers can show fresh
        /// messages. The list setup and defaults run on the first load only.
        /// </summary>
        protected void Page_Load(Object sender, EventArgs e)
        {
            //remove error message
            ucMessageBox.Visible = false;
            lblInfo.Text = "";
            LoadLangStrings();


            // The en-US culture with a yyyy-MM-dd short date is set on the current thread for each
            // request, so the DateTime.Parse calls in btnImport_Click read the same pattern the
            // calendar extender writes into txtDate.
            CultureInfo ci = new CultureInfo("en-US");
            ci.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;

            CalendarExtenderStartDate.FirstDayOfWeek = FirstDayOfWeek.Monday;
            CalendarExtenderStartDate.Format = "yyyy-MM-dd";

            // On first page load.
            if (!IsPostBack)
            {
                // Counts existing users through a DAO built on the shared NHibernate session
                // factory; the DAO is disposed as soon as the count is read.
                nHibernateSession NHSession = nHibernateSession.Instance;
                UserDAO pDAO = new UserDAO(NHSession.SessionFactory);
                // Must run before the SelectedIndex assignments on rblSeparator and
                // rblExpiryDateStatus below, because those lists get their items here. The items
                // then persist in ViewState across postbacks, which is why this runs on the first
                // load only.
                LoadLangStringsListItem();

                int pUserCount = pDAO.UserCount();
                pDAO.Dispose();

                // With no users at all, loading, uploading and importing are all switched off and
                // a warning is shown; a count of one or more enables them.
                if (pUserCount <= 0)
                {
                    ucMessageBox.Show(MessageController.MessageType.Warning, msgNoUSerReg);
                    btnImport.Enabled = false;
                    btnLoad.Enabled = false;
                    FileUploadControl.Enabled = false;
                }
                else
                {
                    btnLoad.Enabled = true;
                    btnImport.Enabled = true;
                    FileUploadControl.Enabled = true;
                }
                // Index 2 is the third separator item, ListItemResource3, which GetSeparator maps
                // to a comma.
                rblSeparator.SelectedIndex = 2;
                // No file is loaded yet, so ObjectDataSourceCSVData_Selecting skips setting
                // pFileName.
                this.ViewState["FileName"] = null;
                LoadPrefix();
                LoadCarType();
                EnabledPrefixControl(false);

                // An empty table leaves each mapping dropdown with only its empty-valued Select
                // item until a file is loaded.
                DataTable dt = new DataTable();
                BindDataMappingControls(ddlUserID, dt);
                BindDataMappingControls(ddlPassword, dt);
                BindDataMappingControls(ddlFirstName, dt);
                BindDataMappingControls(ddlLastName, dt);
                BindDataMappingControls(ddlOtherName, dt);
                BindDataMappingControls(ddlCardSN, dt);
                BindDataMappingControls(ddlHIDsite, dt);
                // Defaults the expiry date to today in yyyy-MM-dd, matching the calendar format
                // set above.
                CalendarExtenderStartDate.SelectedDate = DateTime.Now;
                txtDate.Text = DateTime.Now.ToString("yyyy-MM-dd");

                LoadAdminLevel();
                LoadFPSecurityLevel();
                LoadFPGroupID();
                LoadExpiryDateHour();
                LoadExpiryDateMinute();
                // Index 1 is the second expiry option. It keeps the date, hour and minute controls
                // disabled, and btnImport_Click then stores the fixed DateTime from its else
                // branch as the expiry.
                rblExpiryDateStatus.SelectedIndex = 1;
                EnableExpiryDate(false);
                // Setting Text on a DropDownList selects the item with that value, so the default
                // expiry time is 23:59 once a date is chosen.
                ddlHour.Text = "23";
                ddlMinute.Text = "59";

                // Index 1 selects PERSONALUSER. Index 2 on the fingerprint list selects value 1,
                // the second real option after the Select item.
                ddlAdminLevel.SelectedIndex = 1;
                ddlFPSecurityLevel.SelectedIndex = 2;
                // Group ID and automatch stay disabled until chkFingerPrint is ticked; see
                // chkFingerPrint_CheckedChanged.
                ddlFPGroupID.Enabled = false;
                chkAutomatch.Enabled = false;

                // A user bound to one department cannot pick departments. btnImport_Click then
                // ignores this grid and uses that department alone.
                if (GetDepartmentID() != -1)
                {
                    gvDepartment.Enabled = false;
                }
            }

            // Raises the ScriptManager's asynchronous postback timeout on every request, postbacks
            // included, so a partial-page import that runs longer than the default limit is not
            // dropped by the client.
            ScriptManager.GetCurrent(this).AsyncPostBackTimeout = 864000000;
        }

        /// <summary>
        /// Reads DepartmentID from the first row of the first table in the session's UserPermission
        /// DataSet. It returns -1 when the session entry is missing, when the DataSet has no
        /// tables, when the value is "-1" or when the value does not parse. For example "12" gives
        /// 12, and "abc" gives -1 because the failed TryParse leaves 0, which is then overwritten.
        /// </summary>
        private int GetDepartmentID()
        {
            int pDeptID = -1;
            if (Session["UserPermission"] != null)
            {
                DataSet dsg = (DataSet)Session["UserPermission"];
                if (dsg.Tables.Count > 0)
                {
                    if (dsg.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1")
                    {
                        if (!int.TryParse(dsg.Tables[0].Rows[0]["DepartmentID"].ToString(), out pDeptID))
                        {
                            pDeptID = -1;
                        }
                    }
                }
            }
            return pDeptID;
        }

        /// <summary>
        /// Card type list: index 0 is an empty Select value, followed by the codes nil, h, i, j, k,
        /// l and m. MapUserImportObject uses the chosen code as a card number prefix and treats nil
        /// as no prefix. ddlCardType_SelectedIndexChanged and chkHDNotFromBelsanix_CheckedChanged
        /// test index 4, the j entry.
        /// </summary>
        private void LoadCarType()
        {
            ddlCardType.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
            ddlCardType.Items.Add(new ListItem(GetLocalResourceObject("ListItemCardTypeMC").ToString(), "nil"));
            ddlCardType.Items.Add(new ListItem(GetLocalResourceObject("ListItemCardTypeACC").ToString(), "h"));
            ddlCardType.Items.Add(new ListItem(GetLocalResourceObject("ListItemCardTypeLC").ToString(), "i"));
            ddlCardType.Items.Add(new ListItem(GetLocalResourceObject("ListItemCardTypeHPC").ToString(), "j"));
            ddlCardType.Items.Add(new ListItem(GetLocalResourceObject("ListItemCardTypeB").ToString(), "k"));
            ddlCardType.Items.Add(new ListItem(GetLocalResourceObject("ListItemCardTypeEC").ToString(), "l"));
            ddlCardType.Items.Add(new ListItem(GetLocalResourceObject("ListItemCardTypeHID").ToString(), "m"));
        }

        /// <summary>
        /// Admin levels stored as string values. Page_Load selects index 1, PERSONALUSER, and
        /// btnImport_Click copies the selected value, which may be empty, to every imported user.
        /// </summary>
        private void LoadAdminLevel()
        {
            ddlAdminLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
            ddlAdminLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemAdminU").ToString(), "PERSONALUSER"));
            ddlAdminLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemAdminUA").ToString(), "USERADMIN"));
            ddlAdminLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemAdminNA").ToString(), "NETWORKADMIN"));
            ddlAdminLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemAdminSA").ToString(), "SUPERADMIN"));
            ddlAdminLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemAdminDA").ToString(), "DEPTADMIN"));    
        }

        /// <summary>
        /// Fingerprint security values 0 to 3 follow an empty Select item; btnImport_Click parses
        /// the selected value with Int32.Parse.
        /// </summary>
        private void LoadFPSecurityLevel()
        {
            ddlFPSecurityLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
            ddlFPSecurityLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemFPLow").ToString(), "0"));
            ddlFPSecurityLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemFPNormal").ToString(), "1"));
            ddlFPSecurityLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemFPHigh").ToString(), "2"));
            ddlFPSecurityLevel.Items.Add(new ListItem(GetLocalResourceObject("ListItemFPHighest").ToString(), "3"));
        }

        /// <summary>
        /// Offers group IDs 0 through 99. Each item's text is also its value, and btnImport_Click
        /// parses that value.
        /// </summary>
        private void LoadFPGroupID()
        {
            for (int i = 0; i < 100; i++)
            {
                ddlFPGroupID.Items.Add(i.ToString());
            }
        }

        /// <summary>
        /// Zero-padded hours 00 to 23, so Page_Load can select 23 by value and btnImport_Click can
        /// parse it with Double.Parse.
        /// </summary>
        private void LoadExpiryDateHour()
        {
            for (int i = 0; i < 24; i++)
            {
                string hour = string.Format("{0:00}", i);
                ddlHour.Items.Add(hour);
            }
        }

        /// <summary>
        /// Zero-padded minutes 00 to 59; Page_Load selects 59 by value.
        /// </summary>
        private void LoadExpiryDateMinute()
        {
            for (int i = 0; i < 60; i++)
            {
                string minute = string.Format("{0:00}", i);
                ddlMinute.Items.Add(minute);
            }
        }

        /// <summary>
        /// The first item holds the localized no-prefix text. btnImport_Click compares the selected
        /// value with that same resource text to decide whether to put A, B or C in front of
        /// generated IDs.
        /// </summary>
        private void LoadPrefix()
        {
            ddlPrefix.Items.Add(GetLocalResourceObject("ListItemPrefix").ToString());
            ddlPrefix.Items.Add("A");
            ddlPrefix.Items.Add("B");
            ddlPrefix.Items.Add("C");
        }

        /// <summary>
        /// Compares the popup's text with ControlClass.currentLoginPassword. On a mismatch it shows
        /// the incorrect-password message and reopens the modal popup so the user can try again.
        /// </summary>
        protected void btnOKPassword_Click(Object sender, EventArgs e)
        {
            String password = txtPassword.Text;

            if (password != ControlClass.currentLoginPassword)
            {
                lblInfo.Text = msgIncorrectPassword;
                mdlPasswordPopup.Show();
            }
        }

        /// <summary>
        /// Cancelling the password popup shows and logs the message that the import was aborted.
        /// </summary>
        protected void btnCancelPassword_Click(Object sender, EventArgs e)
        {
            ucMessageBox.Show(MessageController.MessageType.Info, msgAbortImport);
            AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgAbortImport);
        }

        /// <summary>
        /// Saves the uploaded file to tempFolder and keeps its full path in ViewState for later
        /// postbacks. It then rebinds the preview grid and refills the mapping dropdowns from the
        /// new header row. Any exception is shown as an invalid file type and logged, and the
        /// upload control is disposed in every case.
        /// </summary>
        protected void btnLoad_Click(Object sender, EventArgs e)
        {
            if (!FileUploadControl.HasFile)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgNotSpecifiedFile);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgNotSpecifiedFile);
                return;
            }

            try
            {
                // Sets the second select parameter to the chosen separator;
                // ObjectDataSourceCSVData_Selecting also writes pSeparator at select time.
                ObjectDataSourceCSVData.SelectParameters[1].DefaultValue = GetSeparator();

                // Save file CSV to hard disk 
                string fileName = Path.GetFileName(FileUploadControl.FileName);
                // Path.GetFileName drops any directory part sent with the upload, so only the bare
                // name is joined to tempFolder.
                string savepath = tempFolder + "\\" + fileName;

                // Rejects an empty name and any name whose full path does not resolve directly
                // inside tempFolder. For example, a name of ".." passes GetFileName unchanged,
                // resolves to the parent of temp, and fails the case-insensitive comparison.
                if (fileName.Length == 0 ||
                    !string.Equals(Path.GetDirectoryName(Path.GetFullPath(savepath)),
                                   Path.GetFullPath(tempFolder).TrimEnd('\\'),
                                   StringComparison.OrdinalIgnoreCase))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "Invalid file type used.");
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Load(Import) invalid file name: " + FileUploadControl.FileName);
                    return;
                }

                // Creates the temp folder on first use, so SaveAs has a directory to write into.
                if (!Directory.Exists(tempFolder))
                    Directory.CreateDirectory(tempFolder);

                FileUploadControl.SaveAs(savepath);
                // Kept in ViewState so the preview grid can rebind from the same saved file on
                // later postbacks through ObjectDataSourceCSVData_Selecting.
                this.ViewState["FileName"] = savepath;
                // Display Data CSV ...
                gvCSVData.DataBind();

                // Bind every column of file CSV to Drop down select ... 
                DataTable dt = GetMappingColumns();
                // Each dropdown gets one item per header cell, and the item's value is that cell's
                // column index. GetMapDataTable and MapUserImportObject later use this index to
                // pick the same cell in every data row.
                BindDataMappingControls(ddlUserID, dt);
                BindDataMappingControls(ddlPassword, dt);
                BindDataMappingControls(ddlFirstName, dt);
                BindDataMappingControls(ddlLastName, dt);
                BindDataMappingControls(ddlOtherName, dt);
                BindDataMappingControls(ddlCardSN, dt);
                BindDataMappingControls(ddlHIDsite, dt);
            }
            catch (Exception ex)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Invalid file type used.");
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Load(Import) exception: " + ex.Message);
            }
            finally
            {
                FileUploadControl.Dispose();
            }
        }

        /// <summary>
        /// Upload location under the machine-wide application data folder. btnLoad_Click writes
        /// uploads here, and its path check requires each file to land directly in this folder.
        /// </summary>
        private static string tempFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                                            "\\Belsanix\\AccessManager\\temp";

        /// <summary>
        /// Checks where user IDs come from and gathers the shared settings, departments and groups
        /// once. It then builds one UserImportMapObject per preview grid row and either adds it,
        /// updates an existing user or records a rejection. Rejections collect in
        /// ImportError.errormsg, which tbImportLog shows at the end. An exception stops the
        /// remaining rows and is reported in the message box.
        /// </summary>
        protected void btnImport_Click(Object sender, EventArgs e)
        {
            // Cleared first so the log lists only rejections from this run.
            ImportError.errormsg = null;
            tbImportLog.Text = null;
            tbImportLog.Visible = false;

            bool isAutoGenerateUserID = chkAutoGenerateUserID.Checked;

            try
            {
                int i = 0;
                string startnumber = null;
                // With auto-generation on, the start number must not be blank. startnumber is set
                // only when the text parses as an Int32, and i holds the parsed value that the
                // first generated ID is formatted from.
                if (chkAutoGenerateUserID.Checked)
                {
                    if (txtStartNumber.Text.Trim() != "")
                    {
                        if (Int32.TryParse(txtStartNumber.Text, out i)) 
                            startnumber = txtStartNumber.Text;
                        
                    }
                    else
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, msgStartNo);
                        AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "btnImport_Click - "+msgStartNo);
                        return;
                    }
                }
                else
                {
                    // Without auto-generation, a user ID column must be mapped; otherwise the
                    // import stops before touching any row.
                    if (ddlUserID.SelectedValue == "")
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, msgNotSpecifiedUserID);
                        AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "btnImport_Click - "+msgNotSpecifiedUserID);
                        return;
                    }
                }

                // Built once here and read by MapUserImportObject for every row.
                dtMapping = GetMapDataTable();

                AccessError pError = new AccessError();
                string pAdminLevel = ddlAdminLevel.SelectedValue;
                // Int32.Parse throws a FormatException when the empty Select item is chosen, and
                // the outer catch reports it.
                int pFPLevel = Int32.Parse(ddlFPSecurityLevel.SelectedValue);

                bool pIsActive = chkActive.Checked;
                bool pIsAutomatch = chkAutomatch.Checked;
                bool pUsePassword = chkPassword.Checked;
                bool pUseFP = chkFingerPrint.Checked;
                bool pUseSC = chkSmartCard.Checked;

                // Parsed even while the dropdown is disabled. When no item was ever chosen, the
                // first item, 0, is the selected value.
                int pFPGroup = Int32.Parse(ddlFPGroupID.SelectedValue);
                DateTime pExpiryDate = DateTime.MinValue;
                // Index 0 means an explicit expiry, so the date text is required. It is parsed
                // with this request's en-US culture; formatting it and parsing it again keeps only
                // the date part. The chosen hour and minute are then added, so hour 23 and minute
                // 59 give 23:59 on that day.
                if (rblExpiryDateStatus.SelectedIndex == 0)
                {
                    if (txtDate.Text == "")
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, msgEmptyExDate);
                        return;
                    }
                    try
                    {
                        pExpiryDate = DateTime.Parse(DateTime.Parse(txtDate.Text).ToString("yyyy-MM-dd"));
                    }
                    catch (System.Exception)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, msgExDateFormat + "yyyy-MM-dd");
                        return;
                    }
                    pExpiryDate = pExpiryDate.AddHours(Double.Parse(ddlHour.SelectedValue));
                    pExpiryDate = pExpiryDate.AddMinutes(Double.Parse(ddlMinute.SelectedValue));
                }
                else
                {
                    // Any other choice stores this fixed value as the expiry for every imported
                    // user.
                    pExpiryDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                }

                // Departments are every checked grid row when the user has no fixed department,
                // and otherwise only that department's ID. Both cases hold ID strings, and the
                // same list object is given to every imported user.
                ArrayList depts = new ArrayList();
                if (GetDepartmentID() == -1)
                {
                    for (int j = 0; j < gvDepartment.Rows.Count; j++)
                    {
                        Label lblDeptID = (Label)gvDepartment.Rows[j].FindControl("lblDepartmentID");
                        CheckBox chkDeptCheck = (CheckBox)gvDepartment.Rows[j].FindControl("chkDepartmentCheck");
                        if (chkDeptCheck.Checked)
                        {
                            depts.Add(lblDeptID.Text);
                        }
                    }
                }
                else
                {
                    depts.Add(GetDepartmentID().ToString());
                }

                // Groups come from the checked grid rows. FindControl still finds the ID labels in
                // cells that gvGroups_RowCreated hides with CSS.
                ArrayList grps = new ArrayList();
                for (int j = 0; j < gvGroups.Rows.Count; j++)
                {
                    Label lblGroupID = (Label)gvGroups.Rows[j].FindControl("lblGroupID");
                    CheckBox chkGroupCheck = (CheckBox)gvGroups.Rows[j].FindControl("chkGroupCheck");

                    if (chkGroupCheck.Checked)
                    {
                        grps.Add(lblGroupID.Text);
                    }
                }

                UserImportClass cManageUser = new UserImportClass();
                UserImportMapObject objMapObject = new UserImportMapObject();

                // One pass per row of the preview grid; MapUserImportObject copies the mapped
                // cells of row j into a fresh object.
                for (int j = 0; j < gvCSVData.Rows.Count; j++)
                {
                    objMapObject = new UserImportMapObject();
                    MapUserImportObject(objMapObject, j);
                    string generateUserID = "";
                    
                    // A generated ID is assigned after MapUserImportObject, so it replaces any
                    // user ID taken from a mapped column.
                    if (isAutoGenerateUserID)
                    {
                        string ff;
                        // Start numbers of up to three characters are formatted from i as at least
                        // three digits, so 7 becomes 007. Longer ones are used exactly as typed,
                        // so 0010 stays 0010.
                        if (startnumber.Length <= 3)
                        {
                            ff = string.Format("{0:000}", i);
                        }
                        else
                        {
                            ff = startnumber;
                        }

                        // With a real prefix, a two-character start number is used as typed, so
                        // prefix A with 05 gives A05; other lengths use ff, so A with 7 gives
                        // A007. Without a prefix only ff is used, so 05 gives 005.
                        if (ddlPrefix.SelectedValue != GetLocalResourceObject("ListItemPrefix").ToString())
                        {
                            int length = startnumber.Length;
                            if (length == 2)
                            {
                                generateUserID = ddlPrefix.SelectedValue + startnumber;
                            }
                            else
                            {
                                generateUserID = ddlPrefix.SelectedValue + ff;
                            }
                        }
                        else
                        {
                            generateUserID = ff;
                        }

                        objMapObject.UserID = generateUserID;
                        // Advances the counter while keeping the start number's width. 05 has two
                        // characters but 5 has one, so it becomes 06 after one zero is put back;
                        // 0010 becomes 0011; 7 simply becomes 8. A value whose length grows, such
                        // as 99 to 100, is stored without padding.
                        i = Convert.ToInt32(startnumber);
                        if (startnumber.Length != i.ToString().Length)
                        {
                            i++;
                            int count = startnumber.Length - i.ToString().Length;
                            startnumber = i.ToString();
                            for (int num = 0; num < count; num++)
                            {
                                startnumber = "0" + startnumber;
                            }
                        }
                        else
                        {
                            i++;
                            startnumber = i.ToString();
                        }
                    }
                    // The full user list is fetched again for every row, so the duplicate checks
                    // on later rows see users added or updated by earlier rows of this file. A
                    // fetch failure stops the import at that row.
                    pError = new AccessError();
                    List<UserMap> pUserMaps = UserClass.GetAllUser(pError);

                    if (!pError.NoErrorStatus)
                    {
                        // Log.
                        AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "btnImport_Click, get existing users error: " + pError.ErrorMessage);
                        ucMessageBox.Show(MessageController.MessageType.Error, "btnImport_Click, get existing users error: " + pError.ErrorMessage);
                        return;
                    }
                    // Looks up an existing user with the same user ID and one holding the same
                    // card number. Both lookups search the same list, so when the card belongs to
                    // that same user, both return the same object.
                    UserMap pCurUserMap = pUserMaps.Find(umap => umap.UserID == objMapObject.UserID);
                    UserMap pCardUserMap = pUserMaps.Find(umap => umap.CardSN == objMapObject.CardSN);
                    // Settings from the other tabs are applied the same way to every row, and
                    // fingerprint image data is always left empty.
                    objMapObject.AdminLevel = pAdminLevel;
                    objMapObject.FPLevel = pFPLevel;
                    objMapObject.Message = "";
                    objMapObject.ExpiryDate = pExpiryDate;
                    objMapObject.FPGroupID = pFPGroup;
                    objMapObject.UserActive = pIsActive;
                    objMapObject.AutoMactch = pIsAutomatch;
                    objMapObject.UseFP = pUseFP;
                    objMapObject.UsePassword = pUsePassword;
                    objMapObject.UseCard = pUseSC;
                    objMapObject.FPImage = null;
                    objMapObject.FPImageSize = 0;
                    objMapObject.Groups = grps;
                    objMapObject.Departments = depts;

                    // Use NHibernate Mode to add user
                    if (pCurUserMap == null && pCardUserMap == null)
                    {
                        // Add New User Using NHibernate //
                        cManageUser.AddUserImport(objMapObject, ddlCardType.SelectedValue);
                        if (!pError.NoErrorStatus)
                        {
                            AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Add user(import) error, userID:[" + objMapObject.UserID + "]: " + pError.ErrorMessage);
                        }
                        else
                        {
                            AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "UserID(import):[" + objMapObject.UserID + "] is added successfully");
                        }
                    }
                    else if (pCurUserMap != null && (pCardUserMap == null || pCardUserMap == pCurUserMap))
                    {
                        // Update existing user //
                        // Update User Using NHibernate //
                        if (chkOverwriteExisting.Checked)
                        {
                            // Overwrite is ticked: a fresh error object collects the outcome of
                            // this row's update, which is logged either way.
                            pError = new AccessError();
                            cManageUser.UpdateUserImport(objMapObject, pError, ddlCardType.SelectedValue);

                            if (!pError.NoErrorStatus)
                            {
                                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Update user(import) error, userID:[" + objMapObject.UserID + "]: " + pError.ErrorMessage);
                            }
                            else
                            {
                                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "UserID(import):[" + objMapObject.UserID + "] is updated successfully");
                            }
                        }
                        else
                        {
                            // Overwrite is not ticked: the existing user is left as it is and the
                            // row is listed as rejected.
                            ImportError.errormsg = ImportError.errormsg + rejected + "User ID[" + objMapObject.UserID + "] exists" + '\n';
                        }
                    }

                    // For Card Serial Number
                    else
                    {
                        // Reached when the card number already belongs to a user other than the
                        // one with this row's ID, including when that ID is itself new.
                        ImportError.errormsg = ImportError.errormsg + rejected + "User ID[" + objMapObject.UserID + "]. Card number exists" + '\n';
                    }
                }
                // The log box shows the collected rejections, or nothing when every row was added
                // or updated. The success message appears even when some rows were rejected.
                tbImportLog.Visible = true;
                tbImportLog.Text = ImportError.errormsg;
                AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgImportComplete);
                ucMessageBox.Show(MessageController.MessageType.Success, msgImportComplete);
            }
            catch (System.Exception ex)
            {
                // An exception ends the loop, so rows handled before it keep their changes and
                // later rows are not processed.
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "btnImport_Click exception: " + ex.Message);
                ucMessageBox.Show(MessageController.MessageType.Error, "btnImport_Click exception: " + ex.Message);
            }
        }
       
        /// <summary>
        /// Enables the fingerprint group and automatch controls exactly while fingerprint use is
        /// ticked.
        /// </summary>
        protected void chkFingerPrint_CheckedChanged(object sender, EventArgs e)
        {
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
        
        /// <summary>
        /// Maps the selected separator item back to a character by comparing its text, ignoring
        /// case, with the same resource strings LoadLangStringsListItem used. Resources 1 to 5 give
        /// tab, semicolon, comma, space and the trimmed Other text. If nothing matches, the result
        /// is empty, and String.Split with no separator characters then splits on white space.
        /// </summary>
        private string GetSeparator()
        {
            string pStr = "";
            if (rblSeparator.SelectedItem.Text.ToLower() == GetLocalResourceObject("ListItemResource1").ToString().ToLower())
                pStr = "\t";
            else if (rblSeparator.SelectedItem.Text.ToLower() == GetLocalResourceObject("ListItemResource3").ToString().ToLower())
                pStr = ",";
            else if (rblSeparator.SelectedItem.Text.ToLower() == GetLocalResourceObject("ListItemResource2").ToString().ToLower())
                pStr = ";";
            else if (rblSeparator.SelectedItem.Text.ToLower() == GetLocalResourceObject("ListItemResource4").ToString().ToLower())
                pStr = " ";
            else if (rblSeparator.SelectedItem.Text.ToLower() == GetLocalResourceObject("ListItemResource5").ToString().ToLower())
                pStr = txtOther.Text.Trim();

            return pStr;
        }

        /// <summary>
        /// Builds the dropdown source from the preview grid's header row: one row per header cell,
        /// holding its text and its zero-based position. For example, headers ID and Name give (ID,
        /// 0) and (Name, 1). This relies on the grid's cells being in file column order, because
        /// MapUserImportObject indexes data cells by the same position.
        /// </summary>
        private DataTable GetMappingColumns()
        {
            DataTable dtMap = new DataTable();
            dtMap.Columns.Add("ColumnName");
            dtMap.Columns.Add("ColumnIndex");

            GridViewRow gvRow = gvCSVData.HeaderRow;
            int index = 0;
            foreach (TableCell tCell in gvRow.Cells)
            {
                string colName = tCell.Text;
                DataRow drMap = dtMap.NewRow();
                drMap["ColumnName"] = colName;
                drMap["ColumnIndex"] = index;
                dtMap.Rows.Add(drMap);
                index = index + 1;
            }
            return dtMap;
        }

        //Bind data from text file to dataset
        public DataSet GetDatasetByFileName(string pFileName, string pSeparator, bool pFirstColumnHeader, AccessError pError)
        {
            // Reads the file into one DataTable, using the parameters that
            // ObjectDataSourceCSVData_Selecting supplies. A null file name returns a DataSet with
            // a single empty table, so the grid binds to nothing before a file is loaded.
            DataSet ds = new DataSet();
            ds.Tables.Add(new DataTable());

            if (pFileName == null)
                return ds;

            try
            {
                // Some inputs throw inside this try: an empty file (ReadLine returns null), a
                // repeated header name, or a row with more fields than there are columns. Each
                // such failure records its message in pError and returns a DataSet with no tables,
                // which ObjectDataSourceCSVData_Selected then reports.
                using (TextReader tr = new StreamReader(pFileName))
                {
                    // Input file first line.
                    string[] Headers = tr.ReadLine().Split(pSeparator.ToCharArray());

                    // Create dataset table columns
                    if (pFirstColumnHeader)
                    {
                        foreach (string c in Headers)
                        {
                            ds.Tables[0].Columns.Add(c);
                        }
                    }
                    else
                    {
                        // Without a header line, columns are named col0, col1 and so on, and the
                        // first line is kept as the first data row.
                        for (int i = 0; i < Headers.Length; i++)
                        {
                            ds.Tables[0].Columns.Add("col" + i.ToString());
                        }
                        ds.Tables[0].Rows.Add(Headers);
                    }

                    string allData = tr.ReadToEnd();

                    // Splits on either CR or LF and drops empty pieces, so CRLF line endings and
                    // blank lines do not create empty rows. A line holding only separators is
                    // still kept.
                    string[] dataString = allData.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                    foreach (string ds1 in dataString)
                    {
                        // Each character of the separator splits on its own, so an Other value of
                        // ;| splits on both, and quotes get no special handling. A row with fewer
                        // fields than columns leaves the remaining columns empty.
                        string[] rowvalues = ds1.Split(pSeparator.ToCharArray());
                        ds.Tables[0].Rows.Add(rowvalues);
                    }
                    tr.Close();
                }
            }
            catch (Exception e)
            {
                pError.SetErrorMessage("Invalid file type used : (GetDataSetFromTextFile): " + e.Message);
                ds = new DataSet();
            }

            return ds;
        }

        /// <summary>
        /// Replaces a dropdown's items with an empty-valued Select entry followed by one entry per
        /// mapping row, taking the text from ColumnName and the value from ColumnIndex.
        /// btnImport_Click and GetMapDataTable read the empty value as not mapped.
        /// </summary>
        private void BindDataMappingControls(DropDownList pDropDownControl, DataTable pTable)
        {
            pDropDownControl.Items.Clear();
            pDropDownControl.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
            foreach (DataRow dr in pTable.Rows)
            {
                pDropDownControl.Items.Add(new ListItem(dr["ColumnName"].ToString(), dr["ColumnIndex"].ToString()));
            }
        }

        /// <summary>
        /// Runs whenever gvCSVData binds. A new error object for each select lets
        /// ObjectDataSourceCSVData_Selected see only this select's outcome. The file path comes
        /// from ViewState, so postbacks after btnLoad_Click rebind the same saved file with the
        /// current separator and header setting.
        /// </summary>
        protected void ObjectDataSourceCSVData_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            _error = new AccessError();
            e.InputParameters["pError"] = _error;

            if (this.ViewState["FileName"] != null)
            {
                e.InputParameters["pFileName"] = this.ViewState["FileName"].ToString();
            }
            e.InputParameters["pSeparator"] = GetSeparator();
            if (chkFirstColumnHeader.Checked)
            {
                e.InputParameters["pFirstColumnHeader"] = true;
            }
            else
            {
                e.InputParameters["pFirstColumnHeader"] = false;
            }
        }

        /// <summary>
        /// After the select, reports the error collected in _error, or confirms a successful load
        /// when a file path is stored. It also runs on rebinds, so the success message can appear
        /// again on later postbacks that bind the grid.
        /// </summary>
        protected void ObjectDataSourceCSVData_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
            }
            else
            {
                if (this.ViewState["FileName"] != null)
                {
                    ucMessageBox.Show(MessageController.MessageType.Success, "File [" + this.ViewState["FileName"].ToString() + "] "+msgLoadSuccess);
                }
            }
        }

        /// <summary>
        /// Index 0 enables the date and time controls and index 1 disables them; any other index,
        /// including -1 for no selection, leaves them unchanged.
        /// </summary>
        protected void rblExpiryDateStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            int pIndex = rblExpiryDateStatus.SelectedIndex;
            switch (pIndex)
            {
                default: break;

                case 0:
                    {
                        EnableExpiryDate(true);
                        break;
                    }

                case 1:
                    {
                        EnableExpiryDate(false);
                        break;
                    }
            }
        }

        /// <summary>
        /// Hides the second cell of every non-pager row with CSS instead of removing it, so its
        /// controls still exist for FindControl.
        /// </summary>
        protected void gvDepartment_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                e.Row.Cells[1].Style.Add("display", "none");
            }
        }

        /// <summary>
        /// Ticks departments in advance during data binding. For a user without a fixed department,
        /// the row whose ID is 0 is ticked, looking in cell 1. For a department-bound user, the row
        /// matching GetDepartmentID is ticked, looking in cell 2. A missing label or checkbox
        /// throws, and the catch reports it.
        /// </summary>
        protected void gvDepartment_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            try
            {
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    if (GetDepartmentID() == -1)
                    {
                        TableCell tCell = e.Row.Cells[1];
                        Label lblDepartmentID = (Label)tCell.FindControl("lblDepartmentID");
                        if (lblDepartmentID.Text.ToLower() == "0")
                        {
                            CheckBox chkDepartmentCheck = (CheckBox)tCell.FindControl("chkDepartmentCheck");

                            chkDepartmentCheck.Checked = true;
                        }
                    }
                    else
                    {
                        TableCell tCell = e.Row.Cells[2];
                        Label lblDepartmentID = (Label)tCell.FindControl("lblDepartmentID");
                        if (lblDepartmentID.Text == GetDepartmentID().ToString())
                        {
                            CheckBox chkDepartmentCheck = (CheckBox)tCell.FindControl("chkDepartmentCheck");
                            chkDepartmentCheck.Checked = true;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "gvDepartment_RowDataBound exception," + ex.Message);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "gvDepartment_RowDataBound exception," + ex.Message);
            }
        }

        /// <summary>
        /// Supplies a default sort by DepartmentName only when the session holds no sort key yet,
        /// and then records that key. The group data source shares this session key, so whichever
        /// source selects first sets it, and later selects of either source leave the sort
        /// parameters as configured.
        /// </summary>
        protected void objDataSourceDepartment_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            if (Session["SortExpressionAndDirection"] == null)
            {
                e.InputParameters["pSortExpression"] = "DepartmentName";
                e.InputParameters["pSortDirection"] = "asc";
                Session["SortExpressionAndDirection"] = "DepartmentName asc";
            }

            // A fresh error object for objDataSourceDepartment_Selected to inspect.
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceDepartment_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Same pattern as the department source, with GroupName as the default sort and the same
        /// shared session key.
        /// </summary>
        protected void objDataSourceGroup_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            if (Session["SortExpressionAndDirection"] == null)
            {
                e.InputParameters["pSortExpression"] = "GroupName";
                e.InputParameters["pSortDirection"] = "asc";
                Session["SortExpressionAndDirection"] = "GroupName asc";
            }

            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceGroup_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Hides the second and third cells of every non-pager row with CSS while keeping them in
        /// the control tree, so btnImport_Click can still read the group ID label with FindControl.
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
        /// Reads a named public property of a row object by reflection. A null object gives an
        /// empty string and an unknown property name gives "no such field". The property value is
        /// converted with ToString, so it must not be null.
        /// </summary>
        protected string CheckNullObject<T>(T objGrid, string pProperty)
        {
            if (objGrid == null)
            {
                return "";
            }
            Type objType = objGrid.GetType();
            System.Reflection.PropertyInfo pInfo = objType.GetProperty(pProperty);
            if (pInfo != null)
            {
                return pInfo.GetValue(objGrid, null).ToString();
            }
            return "no such field";
        }

        /// <summary>
        /// Date, hour and minute are always enabled or disabled together.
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
        /// Prefix and start number can be edited only while ID auto-generation is on.
        /// </summary>
        private void EnabledPrefixControl(bool pEnabled)
        {
            if (pEnabled)
            {
                ddlPrefix.Enabled = true;
                txtStartNumber.Enabled = true;
            }
            else
            {
                ddlPrefix.Enabled = false;
                txtStartNumber.Enabled = false;
            }
        }

        /// <summary>
        /// Turning auto-generation on disables ddlUserID. A column already chosen there still feeds
        /// GetMapDataTable, but the generated ID then replaces the mapped value.
        /// </summary>
        protected void chkAutoGenerateUserID_CheckedChanged(object sender, EventArgs e)
        {
            if (chkAutoGenerateUserID.Checked)
            {
                EnabledPrefixControl(true);
                ddlUserID.Enabled = false;
            }
            else
            {
                EnabledPrefixControl(false);
                ddlUserID.Enabled = true;
            }
        }

        /// <summary>
        /// Index 4 is the j card type. If the HID option is ticked and any other type is chosen,
        /// the option is unticked and its list type and site controls are disabled; otherwise any
        /// earlier message is hidden.
        /// </summary>
        protected void ddlCardType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (chkHDNotFromBelsanix.Checked && ddlCardType.SelectedIndex != 4)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Card type is not HID Proximity");
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Card type is not HID Proximity");
                HIDListType.Enabled = false;
                ddlHIDsite.Enabled = false;
                chkHDNotFromBelsanix.Checked = false;
            }
            else
                ucMessageBox.Visible = false;
        }

        /// <summary>
        /// The HID list type and site controls are enabled only when the box is ticked with card
        /// type index 4, j. Ticking it with no type chosen reports that. Every other case,
        /// unticking included, shows the not-HID message, disables the two controls and leaves the
        /// box unticked.
        /// </summary>
        protected void chkHDNotFromBelsanix_CheckedChanged(object sender, EventArgs e)
        {
            if (chkHDNotFromBelsanix.Checked && ddlCardType.SelectedIndex == 4)
            {
                HIDListType.Enabled = true;
                ddlHIDsite.Enabled = true;
            }
            else if (chkHDNotFromBelsanix.Checked && ddlCardType.SelectedIndex == 0)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "You have not select any card type");
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "You have not select any card type");
                HIDListType.Enabled = false;
                ddlHIDsite.Enabled = false;
                chkHDNotFromBelsanix.Checked = false;
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Card type is not HID Proximity");
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Card type is not HID Proximity");
                HIDListType.Enabled = false;
                ddlHIDsite.Enabled = false;
                chkHDNotFromBelsanix.Checked = false;
            }
        }

        /// <summary>
        /// Builds one row per mapped dropdown, holding the chosen column index and the MAPCOL_TYPE
        /// name, which is stored as text and parsed back in MapUserImportObject. HIDSITE is added
        /// before CARD_SN because MapUserImportObject needs the HID site value before it converts
        /// the card number.
        /// </summary>
        private DataTable GetMapDataTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ColumnIndex");
            dt.Columns.Add("MapColumn");
            if (ddlUserID.SelectedValue != "")
            {
                DataRow dr = dt.NewRow();
                dr["ColumnIndex"] = ddlUserID.SelectedValue;
                dr["MapColumn"] = MAPCOL_TYPE.USER_ID;
                dt.Rows.Add(dr);
            }
            if (ddlPassword.SelectedValue != "")
            {
                DataRow dr = dt.NewRow();
                dr["ColumnIndex"] = ddlPassword.SelectedValue;
                dr["MapColumn"] = MAPCOL_TYPE.PASSWORD;
                dt.Rows.Add(dr);
            }
            if (ddlLastName.SelectedValue != "")
            {
                DataRow dr = dt.NewRow();
                dr["ColumnIndex"] = ddlLastName.SelectedValue;
                dr["MapColumn"] = MAPCOL_TYPE.LAST_NAME;
                dt.Rows.Add(dr);
            }
            if (ddlFirstName.SelectedValue != "")
            {
                DataRow dr = dt.NewRow();
                dr["ColumnIndex"] = ddlFirstName.SelectedValue;
                dr["MapColumn"] = MAPCOL_TYPE.FIRST_NAME;
                dt.Rows.Add(dr);
            }
            if (ddlOtherName.SelectedValue != "")
            {
                DataRow dr = dt.NewRow();
                dr["ColumnIndex"] = ddlOtherName.SelectedValue;
                dr["MapColumn"] = MAPCOL_TYPE.OTHER_NAME;
                dt.Rows.Add(dr);
            }
            if (ddlHIDsite.SelectedValue != "")
            {
                DataRow dr = dt.NewRow();
                dr["ColumnIndex"] = ddlHIDsite.SelectedValue;
                dr["MapColumn"] = MAPCOL_TYPE.HIDSITE;
                dt.Rows.Add(dr);
            }
            if (ddlCardSN.SelectedValue != "")
            {
                DataRow dr = dt.NewRow();
                dr["ColumnIndex"] = ddlCardSN.SelectedValue;
                dr["MapColumn"] = MAPCOL_TYPE.CARD_SN;
                dt.Rows.Add(dr);
            }

            return dt;
        }

        private void ValidateUserID(string pUserID, AccessError pError)
        {
            string szValidChar = "0123456789ABCabc";
            char[] cUserId = pUserID.ToCharArray();
            if (pUserID.Length > 15)
            {
                pError.SetErrorMessage("UserID length cannot be greater than 15");
                return;
            }
            for (int i = 0; i < cUserId.Length; i++)
            {
                if (szValidChar.IndexOf(cUserId[i]) == -1)
                {
                    pError.SetErrorMessage("Invalid character in userID, allowed characters is limited to '[0-9][A-C][a-c]'");
                    return;
                }
            }
        }

        /// <summary>
        /// Copies the mapped cells of grid row i into pObj, in the order of dtMapping's rows.
        /// </summary>
        private void MapUserImportObject(UserImportMapObject pObj, int i)
        {
            string HIDsite = null;

            foreach (DataRow dr in dtMapping.Rows)
            {

                MAPCOL_TYPE pMapColType = (MAPCOL_TYPE)Enum.Parse(typeof(MAPCOL_TYPE), dr["MapColumn"].ToString());
                // ColumnIndex is the position set by GetMappingColumns, used here as the cell
                // index within row i.
                int j = Convert.ToInt32(dr["ColumnIndex"].ToString());
                string str = gvCSVData.Rows[i].Cells[j].Text;
                // Cell text is HTML-decoded, so &amp; becomes &. An empty cell's &nbsp; decodes to
                // a non-breaking space, which the later Trim removes, leaving an empty value.
                string str1 = Server.HtmlDecode(str.Trim());
                
                switch (pMapColType)
                {
                    // Specify attribute
                    case MAPCOL_TYPE.USER_ID:
                        pObj.UserID = str1.Trim();
                        break;
                    case MAPCOL_TYPE.FIRST_NAME:
                        pObj.FirstName = str1.Trim();
                        break;
                    case MAPCOL_TYPE.LAST_NAME:
                        pObj.LastName = str1.Trim();
                        break;
                    case MAPCOL_TYPE.OTHER_NAME:
                        pObj.OtherName = str1.Trim();
                        break;
                    case MAPCOL_TYPE.PASSWORD:
                        pObj.Password = str1.Trim();
                        break;
                    case MAPCOL_TYPE.HIDSITE:
                        HIDsite = str1.Trim();
                        break;
                    case MAPCOL_TYPE.CARD_SN:
                        // An empty card number ends the method and leaves CardSN unset. CARD_SN is
                        // the last mapping GetMapDataTable adds, so no later field is skipped.
                        if (str1.Length <= 0)
                            return;

                        string sz = "";
                        // sz1 is the first character of the card number and sz is the selected
                        // card type code; the switch below compares them so a prefix already in
                        // the file is not added twice.
                        string sz1 = str1.Substring(0, 1);
                        sz = ddlCardType.SelectedValue;
                        
                        // With the HID option ticked and a site mapped, the card number and site
                        // go through HIDFunctions.Decimal_To_BelsaNix_HexNo with the chosen list
                        // type. A non-empty result replaces the number and its first character; an
                        // empty result keeps the original number.
                        if(chkHDNotFromBelsanix.Checked && HIDsite != null)
                        {
                            //convert wigand to Hex number fist
                            
                            int listType = HIDListType.SelectedIndex;
                            string Hexstr;
                            Hexstr = HIDFunctions.Decimal_To_BelsaNix_HexNo(HIDsite, str1.Trim(), listType );
                            
                            if(Hexstr!="")
                            {
                                str1 = Hexstr;
                                sz1 = Hexstr.Substring(0,1);
                            }
                            else
                                pObj.CardSN = "";


                        }
                        else
                            pObj.CardSN = sz + str1.Trim();
                            
                        
                        // This switch assigns CardSN in every case, so its result is the value
                        // kept. nil stores the number bare. Other codes, including the empty
                        // Select value, are put in front unless the number already starts with
                        // them: type k with 123 gives k123, k123 stays k123, and with no type
                        // chosen 123 stays 123.
                        switch (sz)
                        {
                            case "nil":
                                pObj.CardSN = str1.Trim(); break;
                                
                            case "j":
                                {
                                    if (sz1 == sz)//prefix match
                                        pObj.CardSN = str1.Trim();
                                    else
                                        pObj.CardSN = sz + str1.Trim(); break;
                                }
                            default: 
                                {
                                    if (sz1 == sz)//prefix match
                                        pObj.CardSN = str1.Trim();
                                    else
                                        pObj.CardSN = sz + str1.Trim(); break;
                                }
                            
                        }
                        

                        break;

                }

            }
        }

        /// <summary>
        /// Adds the expiry and separator options in resource order. Their positions matter, because
        /// Page_Load selects by index and GetSeparator matches item text against these same
        /// resources.
        /// </summary>
        private void LoadLangStringsListItem()
        {
            rblExpiryDateStatus.Items.Add(new ListItem(GetLocalResourceObject("ListItemResource6").ToString()));
            rblExpiryDateStatus.Items.Add(new ListItem(GetLocalResourceObject("ListItemResource7").ToString()));
            rblSeparator.Items.Add(new ListItem(GetLocalResourceObject("ListItemResource1").ToString()));
            rblSeparator.Items.Add(new ListItem(GetLocalResourceObject("ListItemResource2").ToString()));
            rblSeparator.Items.Add(new ListItem(GetLocalResourceObject("ListItemResource3").ToString()));
            rblSeparator.Items.Add(new ListItem(GetLocalResourceObject("ListItemResource4").ToString()));
            rblSeparator.Items.Add(new ListItem(GetLocalResourceObject("ListItemResource5").ToString()));
        }

        /// <summary>
        /// Called on every request before any handler uses the message fields; the tab headers and
        /// the start-number watermark are also reset from the local resources.
        /// </summary>
        private void LoadLangStrings()
        {
            txtExtenderStartNumber.WatermarkText = GetLocalResourceObject("txtExtenderStartNumber").ToString();
            tbPanel1.HeaderText = GetLocalResourceObject("tbPanel1.HeaderText").ToString();
            TabPanel2.HeaderText = GetLocalResourceObject("TabPanel2.HeaderText").ToString();
            TabPanelGeneral.HeaderText = GetLocalResourceObject("TabPanelGeneral.HeaderText").ToString();
            TabPanelDepartment.HeaderText = GetLocalResourceObject("TabPanelDepartment.HeaderText").ToString();
            TabPanelGroup.HeaderText = GetLocalResourceObject("TabPanelGroup.HeaderText").ToString();
            msgNoUSerReg = GetLocalResourceObject("msgNoUSerReg").ToString();
            msgAbortImport = GetLocalResourceObject("msgAbortImport").ToString();
            msgNotSpecifiedFile = GetLocalResourceObject("msgNotSpecifiedFile").ToString();
            msgStartNo = GetLocalResourceObject("msgStartNo").ToString();
            msgNotSpecifiedUserID = GetLocalResourceObject("msgNotSpecifiedUserID").ToString();
            msgEmptyExDate = GetLocalResourceObject("msgEmptyExDate").ToString();
            msgExDateFormat = GetLocalResourceObject("msgExDateFormat").ToString();
            msgImportComplete = GetLocalResourceObject("msgImportComplete").ToString();
            msgLoadSuccess = GetLocalResourceObject("msgLoadSuccess").ToString();
            msgIncorrectPassword = GetLocalResourceObject("msgIncorrectPassword").ToString();
        }
    }
}
