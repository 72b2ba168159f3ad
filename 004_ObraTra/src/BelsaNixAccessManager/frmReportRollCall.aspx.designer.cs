namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmReportRollCall
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Localize Localize2;
        protected global::System.Web.UI.WebControls.Label lblUserID;
        protected global::System.Web.UI.WebControls.TextBox txtUserID;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender4;
        protected global::System.Web.UI.WebControls.Label lblDepartment;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.Label lblTrigger;
        protected global::System.Web.UI.WebControls.DropDownList ddlTrigger;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Button btnReportShowPopup;
        protected global::AjaxControlToolkit.ModalPopupExtender mdlReportPopup;
        protected global::System.Web.UI.WebControls.Panel pnlReportPopup;
        protected global::System.Web.UI.WebControls.Label lblReportPopupHeader;
        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewerRollCall;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceReportRollCall;
        protected global::System.Web.UI.WebControls.Button btnReportPopupClose;
        protected global::System.Web.UI.WebControls.Localize Localize122;
        protected global::System.Web.UI.WebControls.Label lblDeptSetting;
        protected global::System.Web.UI.WebControls.DropDownList ddlDeptSetting;
        protected global::System.Web.UI.WebControls.Label lblTriggerSetting;
        protected global::System.Web.UI.WebControls.DropDownList ddlTriggerSetting;
        protected global::System.Web.UI.WebControls.Button btnSet;
    }
}
