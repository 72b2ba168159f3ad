namespace ObraTra.BelsaNixAccessManager {
    
    
    public partial class frmEditUser {
        
        protected global::System.Web.UI.WebControls.Localize Localize1;
        
        protected global::ObraTra.Account.MessageController ucMessageBox;
        
        protected global::System.Web.UI.WebControls.Localize Localize2;
        
        protected global::System.Web.UI.WebControls.Label Label7;
        
        protected global::System.Web.UI.WebControls.Label lblUsrCount;
        
        protected global::System.Web.UI.WebControls.Localize Localize3;
        
        protected global::System.Web.UI.WebControls.Label lblLastName;
        
        protected global::System.Web.UI.WebControls.TextBox txtLastName;
        
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        
        protected global::System.Web.UI.WebControls.Label lblFirstName;
        
        protected global::System.Web.UI.WebControls.TextBox txtFirstName;
        
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender2;
        
        protected global::System.Web.UI.WebControls.Label lblUserID;
        
        protected global::System.Web.UI.WebControls.TextBox txtUserID;
        
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender3;
        
        protected global::System.Web.UI.WebControls.Label lblDepartment;
        
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        
        protected global::System.Web.UI.WebControls.Label lblGroup;
        
        protected global::System.Web.UI.WebControls.DropDownList ddlGroup;
        
        protected global::System.Web.UI.WebControls.Button btnSearch;
        
        protected global::System.Web.UI.WebControls.GridView gvUser;
        
        protected global::System.Web.UI.WebControls.Panel Panel1;
        
        protected global::System.Web.UI.WebControls.Button btnRemove;
        
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceUser;
        
        protected global::System.Web.UI.WebControls.Button btnShowPopup;
        
        protected global::AjaxControlToolkit.ModalPopupExtender mdlPopup;
        
        protected global::System.Web.UI.WebControls.Panel pnlPopup;
        
        protected global::System.Web.UI.WebControls.Label Label1;
        
        protected global::ObraTra.Account.MessageController PopupMessageController;
        
        protected global::AjaxControlToolkit.TabContainer tbContainerUserInfo;
        
        protected global::AjaxControlToolkit.TabPanel tbPanel1;
        
        protected global::System.Web.UI.WebControls.Label Label2;
        
        protected global::System.Web.UI.WebControls.TextBox txtPopupUserID;
        
        protected global::System.Web.UI.WebControls.RequiredFieldValidator UserIDRequired;
        
        protected global::System.Web.UI.WebControls.Label Label4;
        
        protected global::System.Web.UI.WebControls.TextBox txtPopupFirstName;
        
        protected global::System.Web.UI.WebControls.Label lblAdminLevel;
        
        protected global::System.Web.UI.WebControls.DropDownList ddlPopUpAdminLevel;
        
        protected global::System.Web.UI.WebControls.RequiredFieldValidator AdminLevelRequired;
        
        protected global::System.Web.UI.WebControls.Label lblPassword;
        
        protected global::System.Web.UI.WebControls.TextBox txtPopupPassword;
        
        protected global::System.Web.UI.WebControls.Label lblOtherName;
        
        protected global::System.Web.UI.WebControls.TextBox txtPopupOtherName;
        
        protected global::System.Web.UI.WebControls.Label Label5;
        
        protected global::System.Web.UI.WebControls.DropDownList ddlPopupSecurityLevel;
        
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        
        protected global::System.Web.UI.WebControls.Label Label6;
        
        protected global::System.Web.UI.WebControls.TextBox txtPopupSmartCard;
        
        protected global::System.Web.UI.WebControls.Label Label3;
        
        protected global::System.Web.UI.WebControls.TextBox txtPopupLastName;
        
        protected global::System.Web.UI.WebControls.Localize Localize4;
        
        protected global::System.Web.UI.WebControls.CheckBox chkPopupActive;
        
        protected global::System.Web.UI.WebControls.CheckBox chkPopupAutomatch;
        
        protected global::System.Web.UI.WebControls.CheckBox chkPopupPassword;
        
        protected global::System.Web.UI.WebControls.CheckBox chkPopupFingerPrint;
        
        protected global::System.Web.UI.WebControls.CheckBox chkPopupSmartCard;
        
        protected global::System.Web.UI.WebControls.Label lblFPGroup;
        
        protected global::System.Web.UI.WebControls.DropDownList ddlPopupFPGroup;
        
        protected global::System.Web.UI.WebControls.Localize Localize7;
        
        protected global::System.Web.UI.WebControls.Label lblEmail;
        
        protected global::System.Web.UI.WebControls.TextBox txtPopupEmail;
        
        protected global::System.Web.UI.WebControls.Label lblHP;
        
        protected global::System.Web.UI.WebControls.TextBox txtPopupHp;
        
        protected global::System.Web.UI.WebControls.CheckBox chkPopupLCD;
        
        protected global::System.Web.UI.WebControls.CheckBox chkPopupSMS;
        
        protected global::System.Web.UI.WebControls.CheckBox chkPopupEmail;
        
        protected global::System.Web.UI.WebControls.Label lblPopupmessage;
        
        protected global::System.Web.UI.WebControls.TextBox txtPopupmessage;
        
        protected global::System.Web.UI.WebControls.Localize Localize5;
        
        protected global::System.Web.UI.WebControls.RadioButtonList rblPopupExpiryDateStatus;
        
        protected global::System.Web.UI.WebControls.Label lblStartDate;
        
        protected global::System.Web.UI.WebControls.TextBox txtPopupDate;
        
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderStartDate;
        
        protected global::System.Web.UI.WebControls.Label lblExpiryTime;
        
        protected global::System.Web.UI.WebControls.DropDownList ddlPopupHour;
        
        protected global::System.Web.UI.WebControls.DropDownList ddlPopupMinute;
        
        protected global::AjaxControlToolkit.TabPanel TabPanel2;
        
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl GridViewDIVDepartment;
        
        protected global::System.Web.UI.WebControls.GridView gvDepartment;
        
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceDepartment;
        
        protected global::AjaxControlToolkit.TabPanel TabPanel4;
        
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl GridViewDIVGroup;
        
        protected global::System.Web.UI.WebControls.GridView gvGroups;
        
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceGroup;
        
        protected global::AjaxControlToolkit.TabPanel TabPanel5;
        
        protected global::System.Web.UI.WebControls.Localize Localize6;
        
        protected global::System.Web.UI.WebControls.Button btnPreviewImage_edit;
        
        protected global::System.Web.UI.WebControls.Image ImagePreview_edit;
        
        protected global::System.Web.UI.WebControls.FileUpload ImageUpload_edit;
        
        protected global::System.Web.UI.WebControls.Label ImageLabel_edit;
        
        protected global::System.Web.UI.WebControls.Button btnRemove_edit;
        
        protected global::System.Web.UI.WebControls.Button btnConfirm;
        
        protected global::System.Web.UI.WebControls.Button btnCancel;
    }
}
