namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmReportAbsentPresent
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
        protected global::System.Web.UI.WebControls.Localize Localize3;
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
        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewerAbsent;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceReportAbsent;
        protected global::System.Web.UI.WebControls.Button btnReportPopupClose;
        protected global::System.Web.UI.WebControls.Localize Localize122;
        protected global::System.Web.UI.WebControls.Label lblDeptSetting;
        protected global::System.Web.UI.WebControls.DropDownList ddlDeptSetting;
        protected global::System.Web.UI.WebControls.Label lblPeriodSetting;
        protected global::System.Web.UI.WebControls.DropDownList ddlPeriodSetting;
        protected global::System.Web.UI.WebControls.Localize Localize33;
        protected global::System.Web.UI.WebControls.Label lblDaysSunSetting;
        protected global::System.Web.UI.WebControls.CheckBox chkDaySunSetting;
        protected global::System.Web.UI.WebControls.Label lblDayMonSetting;
        protected global::System.Web.UI.WebControls.CheckBox chkDayMonSetting;
        protected global::System.Web.UI.WebControls.Label lblDayTueSetting;
        protected global::System.Web.UI.WebControls.CheckBox chkDayTueSetting;
        protected global::System.Web.UI.WebControls.Label lblDayWedSetting;
        protected global::System.Web.UI.WebControls.CheckBox chkDayWedSetting;
        protected global::System.Web.UI.WebControls.Label lblDayThuSetting;
        protected global::System.Web.UI.WebControls.CheckBox chkDayThuSetting;
        protected global::System.Web.UI.WebControls.Label lblDayFriSetting;
        protected global::System.Web.UI.WebControls.CheckBox chkDayFriSetting;
        protected global::System.Web.UI.WebControls.Label lblDaySatSetting;
        protected global::System.Web.UI.WebControls.CheckBox chkDaySatSetting;
        protected global::System.Web.UI.WebControls.Label lblDayHolidaySetting;
        protected global::System.Web.UI.WebControls.CheckBox chkDayHolidaySetting;
        protected global::System.Web.UI.WebControls.Button btnSet;
    }
}
