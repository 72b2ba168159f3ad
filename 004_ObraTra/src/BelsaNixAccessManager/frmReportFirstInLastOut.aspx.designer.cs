namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmReportFirstInLastOut
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Localize Localize2;
        protected global::System.Web.UI.WebControls.Label lblUserID;
        protected global::System.Web.UI.WebControls.TextBox txtUserID;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender4;
        protected global::System.Web.UI.WebControls.Label lblDepartment;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.Label lblStartDate;
        protected global::System.Web.UI.WebControls.TextBox txtStartDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderStartDate;
        protected global::System.Web.UI.WebControls.Label lblEndDate;
        protected global::System.Web.UI.WebControls.TextBox txtEndDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderEndDate;
        protected global::System.Web.UI.WebControls.CheckBox chkOvernightInclude;
        protected global::System.Web.UI.WebControls.CheckBox chkBlankDateInclude;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Button btnReportShowPopup;
        protected global::AjaxControlToolkit.ModalPopupExtender mdlReportPopup;
        protected global::System.Web.UI.WebControls.Panel pnlReportPopup;
        protected global::System.Web.UI.WebControls.Label lblReportPopupHeader;
        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewerFILO;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceReportFILO;
        protected global::System.Web.UI.WebControls.Button btnReportPopupClose;
        protected global::System.Web.UI.WebControls.Localize Localize122;
        protected global::System.Web.UI.WebControls.Label lblDeptSetting;
        protected global::System.Web.UI.WebControls.DropDownList ddlDeptSetting;
        protected global::System.Web.UI.WebControls.Label lblPeriodSetting;
        protected global::System.Web.UI.WebControls.DropDownList ddlPeriodSetting;
        protected global::System.Web.UI.WebControls.CheckBox chkOvernightIncludeSetting;
        protected global::System.Web.UI.WebControls.CheckBox chkBlankDateIncludeSetting;
        protected global::System.Web.UI.WebControls.Button btnSet;
    }
}
