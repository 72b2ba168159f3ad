namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmManualEventLog
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Label lblUserID;
        protected global::System.Web.UI.WebControls.TextBox txtUserID;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator UserIDRequired;
        protected global::System.Web.UI.WebControls.Label lblTerminal;
        protected global::System.Web.UI.WebControls.Label lblEvent;
        protected global::System.Web.UI.WebControls.DropDownList ddlTerminal;
        protected global::System.Web.UI.WebControls.DropDownList ddlEvent;
        protected global::System.Web.UI.WebControls.Label lblDate;
        protected global::System.Web.UI.WebControls.Label lblTime;
        protected global::System.Web.UI.WebControls.TextBox txtDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderStartDate;
        protected global::System.Web.UI.WebControls.DropDownList ddlHour;
        protected global::System.Web.UI.WebControls.DropDownList ddlMinute;
        protected global::System.Web.UI.WebControls.Label lblRemark;
        protected global::System.Web.UI.WebControls.TextBox txtRemarks;
        protected global::System.Web.UI.WebControls.Button btnAddEventLog;
    }
}
