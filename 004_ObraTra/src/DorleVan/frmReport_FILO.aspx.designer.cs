namespace ObraTra.DorleVan
{
    public partial class frmReport_FILO
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Label lblUserID;
        protected global::System.Web.UI.WebControls.DropDownList ddlUserID;
        protected global::System.Web.UI.WebControls.Label lblEmployeeNo;
        protected global::System.Web.UI.WebControls.TextBox txtEmployeeNo;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected global::System.Web.UI.WebControls.Label lblFirstName;
        protected global::System.Web.UI.WebControls.TextBox txtFirstName;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender3;
        protected global::System.Web.UI.WebControls.Label lblDepartment;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.Label lblEmployeeType;
        protected global::System.Web.UI.WebControls.DropDownList ddlEmpoyeeType;
        protected global::System.Web.UI.WebControls.Label lblGroupType;
        protected global::System.Web.UI.WebControls.DropDownList ddlGroupType;
        protected global::System.Web.UI.WebControls.Label lblShift;
        protected global::System.Web.UI.WebControls.DropDownList ddlShift;
        protected global::System.Web.UI.WebControls.Label lblFromDate;
        protected global::System.Web.UI.WebControls.TextBox txtFromDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFromDate;
        protected global::System.Web.UI.WebControls.Label lblToDate;
        protected global::System.Web.UI.WebControls.TextBox txtToDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderToDate;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Button btnReportShowPopup;
        protected global::AjaxControlToolkit.ModalPopupExtender mdlReportPopup;
        protected global::System.Web.UI.WebControls.Panel pnlReportPopup;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.Label lblReportPopupHeader;
        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewerFILO;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceReportFILO;
        protected global::System.Web.UI.WebControls.Button btnReportPopupClose;
    }
}
