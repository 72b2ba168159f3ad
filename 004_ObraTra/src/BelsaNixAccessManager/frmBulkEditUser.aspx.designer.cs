namespace ObraTra.BelsaNixAccessManager
{

    public partial class frmBulkEditUser
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.TextBox txtUserID;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender3;
        protected global::System.Web.UI.WebControls.DropDownList ddlDeptSearch;
        protected global::System.Web.UI.WebControls.DropDownList ddlGroupSearch;
        protected global::System.Web.UI.WebControls.GridView gvUser;
        protected global::System.Web.UI.WebControls.HiddenField hdnValue;
        protected global::System.Web.UI.WebControls.DropDownList ddlFPSecurity;
        protected global::System.Web.UI.WebControls.RadioButtonList optUserActive;
        protected global::System.Web.UI.WebControls.RadioButtonList optFingerprint;
        protected global::System.Web.UI.WebControls.RadioButtonList optAutoMatch;
        protected global::System.Web.UI.WebControls.RadioButtonList optPassword;
        protected global::System.Web.UI.WebControls.RadioButtonList optSmartCard;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.CheckBox chkReplaceDept;
        protected global::System.Web.UI.WebControls.Button btnDepartment;
        protected global::System.Web.UI.WebControls.DropDownList ddlAccessGroups;
        protected global::System.Web.UI.WebControls.CheckBox chkReplaceAccessGroups;
    }
}
