namespace ObraTra.BelsaNixAccessManager {
    
    
    public partial class frmAddAccessRight {
        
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
        /// lblRightName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblRightName;
        
        /// <summary>
        /// txtAcessRightName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox txtAcessRightName;
        
        /// <summary>
        /// TextBoxWatermarkExtender2 control.
        /// </summary>
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender2;
        
        /// <summary>
        /// RightNameRequired control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RightNameRequired;
        
        /// <summary>
        /// lblGroupName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblGroupName;
        
        /// <summary>
        /// ddlGroupName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlGroupName;
        
        /// <summary>
        /// GroupNameRequired control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator GroupNameRequired;
        
        /// <summary>
        /// lblTerminal control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblTerminal;
        
        /// <summary>
        /// ddlTerminal control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlTerminal;
        
        /// <summary>
        /// TerminalRequired control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator TerminalRequired;
        
        /// <summary>
        /// lblQuickAccess control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblQuickAccess;
        
        /// <summary>
        /// optQuickAccess control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RadioButtonList optQuickAccess;
        
        /// <summary>
        /// liEnable control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ListItem liEnable;
        
        /// <summary>
        /// liDisable control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ListItem liDisable;
        
        /// <summary>
        /// Localize3 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Localize Localize3;
        
        /// <summary>
        /// lblExistingRightName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblExistingRightName;
        
        /// <summary>
        /// ddlExistingRightName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlExistingRightName;
        
        /// <summary>
        /// gvAccessRight control.
        /// </summary>
        protected global::System.Web.UI.WebControls.GridView gvAccessRight;
        
        /// <summary>
        /// objDataSourceAccessRight control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceAccessRight;
        
        /// <summary>
        /// Localize4 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Localize Localize4;
        
        /// <summary>
        /// lblDaysSun control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblDaysSun;
        
        /// <summary>
        /// chkDaySun control.
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox chkDaySun;
        
        /// <summary>
        /// lblDayMon control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblDayMon;
        
        /// <summary>
        /// chkDayMon control.
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox chkDayMon;
        
        /// <summary>
        /// lblDayTue control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblDayTue;
        
        /// <summary>
        /// chkDayTue control.
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox chkDayTue;
        
        /// <summary>
        /// lblDayWed control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblDayWed;
        
        /// <summary>
        /// chkDayWed control.
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox chkDayWed;
        
        /// <summary>
        /// lblDayThu control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblDayThu;
        
        /// <summary>
        /// chkDayThu control.
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox chkDayThu;
        
        /// <summary>
        /// lblDayFri control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblDayFri;
        
        /// <summary>
        /// chkDayFri control.
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox chkDayFri;
        
        /// <summary>
        /// lblDaySat control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblDaySat;
        
        /// <summary>
        /// chkDaySat control.
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox chkDaySat;
        
        /// <summary>
        /// lblDayHoliday control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblDayHoliday;
        
        /// <summary>
        /// chkDayHoliday control.
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox chkDayHoliday;
        
        /// <summary>
        /// lblDayDaily control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblDayDaily;
        
        /// <summary>
        /// chkDayDaily control.
        /// </summary>
        protected global::System.Web.UI.WebControls.CheckBox chkDayDaily;
        
        /// <summary>
        /// lblTimeFrom control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblTimeFrom;
        
        /// <summary>
        /// FromPanel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel FromPanel;
        
        /// <summary>
        /// ddlTimeHourFrom control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlTimeHourFrom;
        
        /// <summary>
        /// ddlTimeMinFrom control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlTimeMinFrom;
        
        /// <summary>
        /// lblTimeTo control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblTimeTo;
        
        /// <summary>
        /// ddlTimeHourTo control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlTimeHourTo;
        
        /// <summary>
        /// ddlTimeMinTo control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlTimeMinTo;
        
        /// <summary>
        /// lblTimeSet control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblTimeSet;
        
        /// <summary>
        /// ddlTimeSet control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlTimeSet;
        
        /// <summary>
        /// TimeSetRequired control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator TimeSetRequired;
        
        /// <summary>
        /// btnModify control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btnModify;
        
        /// <summary>
        /// btnAdd control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btnAdd;
    }
}
