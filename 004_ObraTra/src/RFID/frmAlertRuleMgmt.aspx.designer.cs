namespace ObraTra.RFID
{
    public partial class frmAlertRuleMgmt
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Label lblAlertType;
        protected global::System.Web.UI.WebControls.RadioButtonList rdoListAlertType;
        protected global::System.Web.UI.WebControls.ObjectDataSource dsAlertTypes;
        protected global::System.Web.UI.UpdatePanel UpdatePanelConstraint;
        protected global::System.Web.UI.WebControls.Label lblConstraint;
        protected global::System.Web.UI.UpdatePanel UpdatePanelConstraint2;
        protected global::System.Web.UI.WebControls.DropDownList ddlConstraint;
        protected global::System.Web.UI.WebControls.TextBox txtTemperature;
        protected global::System.Web.UI.WebControls.Label lblTempUnit;
        protected global::System.Web.UI.WebControls.RadioButtonList rdoListTemperatureUnit;
        protected global::System.Web.UI.WebControls.Label lblAlertRuleName;
        protected global::System.Web.UI.WebControls.TextBox txtAlertRuleName;
        protected global::System.Web.UI.WebControls.CheckBox chkEnabled;
        protected global::System.Web.UI.WebControls.Label lblTag;
        protected global::System.Web.UI.WebControls.DropDownList ddlTagName;
        protected global::System.Web.UI.WebControls.ObjectDataSource dsTag;
        protected global::System.Web.UI.WebControls.Button btnAddAlertRule;
        protected global::System.Web.UI.WebControls.Label lblShowRuleForTag;
        protected global::System.Web.UI.WebControls.DropDownList ddlShowRuleForTag;
        protected global::System.Web.UI.WebControls.Label lblFindAlertRule;
        protected global::System.Web.UI.WebControls.TextBox txtFindAlertRule;
        protected global::System.Web.UI.WebControls.Button btnFindAlertRule;
        protected global::System.Web.UI.WebControls.GridView AlertRuleGridView;
        protected global::System.Web.UI.WebControls.ObjectDataSource dsAlertRuleView;
        protected global::System.Web.UI.WebControls.Button btnHidden;
        protected global::AjaxControlToolkit.ModalPopupExtender mdlPopup;
        protected global::System.Web.UI.WebControls.Panel pnlPopup;
        protected global::ObraTra.Account.MessageController PopupMessageController;
        protected global::System.Web.UI.WebControls.Label lblPopAlertRuleID;
        protected global::System.Web.UI.WebControls.TextBox txtPopAlertRuleID;
        protected global::System.Web.UI.WebControls.Label lblPopName;
        protected global::System.Web.UI.WebControls.TextBox txtPopName;
        protected global::System.Web.UI.WebControls.Label lblPopTag;
        protected global::System.Web.UI.WebControls.DropDownList ddlPopTag;
        protected global::System.Web.UI.WebControls.Label lblPopEnabled;
        protected global::System.Web.UI.WebControls.CheckBox chkPopEnabled;
        protected global::System.Web.UI.WebControls.Label lblPopAlertType;
        protected global::System.Web.UI.WebControls.TextBox txtPopAlertType;
        protected global::System.Web.UI.WebControls.Label lblPopConstraint;
        protected global::System.Web.UI.WebControls.TextBox txtPopConstraint;
        protected global::System.Web.UI.UpdatePanel UpdatePanelTempType;
        protected global::System.Web.UI.WebControls.Label lblPopTempType;
        protected global::System.Web.UI.WebControls.RadioButtonList rdoListPopTemperatureUnit;
        protected global::System.Web.UI.WebControls.Button btnUpdate;
        protected global::System.Web.UI.WebControls.Button btnCancel;
    }
}
