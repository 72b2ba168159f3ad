namespace ObraTra.BelsaNixAccessManager {
    
    
    public partial class frmAddUser {
        
        /// <summary>
        /// Localize1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Localize Localize1;
        
        /// <summary>
        /// ucMessageBox control.
        /// </summary>
        protected global::ObraTra.Account.MessageController ucMessageBox;
        
        /// <summary>
        /// Localize2 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Localize Localize2;
        
        /// <summary>
        /// Label7 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Label7;
        
        /// <summary>
        /// lblUsrCount control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblUsrCount;
        
        /// <summary>
        /// tbContainerUserInfo control.
        /// </summary>
        protected global::AjaxControlToolkit.TabContainer tbContainerUserInfo;
        
        /// <summary>
        /// tbPanel1 control.
        /// </summary>
        protected global::AjaxControlToolkit.TabPanel tbPanel1;
        
        /// <summary>
        /// lblUserID control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblUserID;
        
        /// <summary>
        /// txtUserID control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox txtUserID;
        
        /// <summary>
        /// TextBoxWatermarkExtender1 control.
        /// </summary>
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        
        /// <summary>
        /// UserIDRequired control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator UserIDRequired;
        
        /// <summary>
        /// UserIDValidator control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RegularExpressionValidator UserIDValidator;
        
        /// <summary>
        /// lblFirstName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblFirstName;
        
        /// <summary>
        /// txtFirstName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox txtFirstName;
        
        /// <summary>
        /// TextBoxWatermarkExtender3 control.
        /// </summary>
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender3;
        
        /// <summary>
        /// lblAdminLevel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblAdminLevel;
        
        /// <summary>
        /// ddlAdminLevel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlAdminLevel;
        
        /// <summary>
        /// AdminLevelRequired control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator AdminLevelRequired;
        
        /// <summary>
        /// lblPassword control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblPassword;
        
        /// <summary>
        /// txtPassword control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox txtPassword;
        
        /// <summary>
        /// lblOtherName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblOtherName;
        
        /// <summary>
        /// txtOtherName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox txtOtherName;
        
        /// <summary>
        /// TextBoxWatermarkExtender4 control.
        /// </summary>
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender4;
        
        /// <summary>
        /// Label1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Label1;
        
        /// <summary>
        /// ddlSecurityLevel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlSecurityLevel;
        
        /// <summary>
        /// RequiredFieldValidator1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        
        /// <summary>
        /// Label2 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Label2;
        
        /// <summary>
        /// txtSmartCardSN control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox txtSmartCardSN;
        
        /// <summary>
        /// lblLastName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblLastName;
        
        /// <summary>
        /// txtLastName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox txtLastName;
        
        /// <summary>
        /// TextBoxWatermarkExtender2 control.
        /// </summary>
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender2;
        
        /// <summary>
        /// Localize3 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Localize Localize3;
        
        /// <summary>
        /// chkActive control.
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox chkActive;
        
        /// <summary>
        /// chkAutomatch control.
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox chkAutomatch;
        
        /// <summary>
        /// chkPassword control.
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox chkPassword;
        
        /// <summary>
        /// chkFingerPrint control.
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox chkFingerPrint;
        
        /// <summary>
        /// chkSmartCard control.
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox chkSmartCard;
        
        /// <summary>
        /// lblFPGroup control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblFPGroup;
        
        /// <summary>
        /// ddlFPGroupID control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlFPGroupID;
        
        /// <summary>
        /// Localize10 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Localize Localize10;
        
        /// <summary>
        /// lblEmail control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblEmail;
        
        /// <summary>
        /// txtEmail control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox txtEmail;
        
        /// <summary>
        /// TextBoxWatermarkExtender6 control.
        /// </summary>
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender6;
        
        /// <summary>
        /// lblHP control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblHP;
        
        /// <summary>
        /// txtHp control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox txtHp;
        
        /// <summary>
        /// TextBoxWatermarkExtender5 control.
        /// </summary>
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender5;
        
        /// <summary>
        /// chkLCD control.
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox chkLCD;
        
        /// <summary>
        /// chkSMS control.
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox chkSMS;
        
        /// <summary>
        /// chkEmail control.
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox chkEmail;
        
        /// <summary>
        /// lblmessage control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblmessage;
        
        /// <summary>
        /// txtUserMsg control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox txtUserMsg;
        
        /// <summary>
        /// Localize4 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Localize Localize4;
        
        /// <summary>
        /// rblExpiryDateStatus control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RadioButtonList rblExpiryDateStatus;
        
        /// <summary>
        /// lblDate control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblDate;
        
        /// <summary>
        /// txtDate control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox txtDate;
        
        /// <summary>
        /// CalendarExtenderStartDate control.
        /// </summary>
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderStartDate;
        
        /// <summary>
        /// Label3 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Label3;
        
        /// <summary>
        /// ddlHour control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlHour;
        
        /// <summary>
        /// ddlMinute control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlMinute;
        
        /// <summary>
        /// TabPanel2 control.
        /// </summary>
        protected global::AjaxControlToolkit.TabPanel TabPanel2;
        
        /// <summary>
        /// Localize5 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Localize Localize5;
        
        /// <summary>
        /// GridViewDIVDepartment control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl GridViewDIVDepartment;
        
        /// <summary>
        /// gvDepartment control.
        /// </summary>
        protected global::System.Web.UI.WebControls.GridView gvDepartment;
        
        /// <summary>
        /// objDataSourceDepartment control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceDepartment;
        
        /// <summary>
        /// Localize6 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Localize Localize6;
        
        /// <summary>
        /// GridViewDIVGroup control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl GridViewDIVGroup;
        
        /// <summary>
        /// gvGroups control.
        /// </summary>
        protected global::System.Web.UI.WebControls.GridView gvGroups;
        
        /// <summary>
        /// objDataSourceGroup control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceGroup;
        
        /// <summary>
        /// TabPanel3 control.
        /// </summary>
        protected global::AjaxControlToolkit.TabPanel TabPanel3;
        
        /// <summary>
        /// Localize7 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Localize Localize7;
        
        /// <summary>
        /// Localize8 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Localize Localize8;
        
        /// <summary>
        /// btnPreviewImage control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btnPreviewImage;
        
        /// <summary>
        /// ImagePreview control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Image ImagePreview;
        
        /// <summary>
        /// ImageUpload control.
        /// </summary>
        protected global::System.Web.UI.WebControls.FileUpload ImageUpload;
        
        /// <summary>
        /// ImageLabel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label ImageLabel;
        
        /// <summary>
        /// btnRemove control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btnRemove;
        
        /// <summary>
        /// Panel1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel Panel1;
        
        /// <summary>
        /// btnAccessMgrSetup control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btnAccessMgrSetup;
    }
}
