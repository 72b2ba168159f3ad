namespace ObraTra.DorleVan
{
    public partial class frmReport_AbsentPresent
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
        protected global::System.Web.UI.WebControls.Label lblFromDate;
        protected global::System.Web.UI.WebControls.TextBox txtFromDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFromDate;
        protected global::System.Web.UI.WebControls.Label lblToDate;
        protected global::System.Web.UI.WebControls.TextBox txtToDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderToDate;
        protected global::System.Web.UI.WebControls.Label lblDaysSun;
        protected global::System.Web.UI.WebControls.CheckBox chkDaySun;
        protected global::System.Web.UI.WebControls.Label lblDayMon;
        protected global::System.Web.UI.WebControls.CheckBox chkDayMon;
        protected global::System.Web.UI.WebControls.Label lblDayTue;
        protected global::System.Web.UI.WebControls.CheckBox chkDayTue;
        protected global::System.Web.UI.WebControls.Label lblDayWed;
        protected global::System.Web.UI.WebControls.CheckBox chkDayWed;
        protected global::System.Web.UI.WebControls.Label lblDayThu;
        protected global::System.Web.UI.WebControls.CheckBox chkDayThu;
        protected global::System.Web.UI.WebControls.Label lblDayFri;
        protected global::System.Web.UI.WebControls.CheckBox chkDayFri;
        protected global::System.Web.UI.WebControls.Label lblDaySat;
        protected global::System.Web.UI.WebControls.CheckBox chkDaySat;
        protected global::System.Web.UI.WebControls.Label lblDayHoliday;
        protected global::System.Web.UI.WebControls.CheckBox chkDayHoliday;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Button btnReportShowPopup;
        protected global::AjaxControlToolkit.ModalPopupExtender mdlReportPopup;
        protected global::System.Web.UI.WebControls.Panel pnlReportPopup;
        protected global::System.Web.UI.WebControls.Label lblReportPopupHeader;
        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewerAbsentPresent;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceReportAbsentPresent;
        protected global::System.Web.UI.WebControls.Button btnReportPopupClose;
    }
}
