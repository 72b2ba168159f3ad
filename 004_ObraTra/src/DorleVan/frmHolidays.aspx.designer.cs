namespace ObraTra.DorleVan
{
    public partial class frmHolidaysCls
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;

        protected global::System.Web.UI.WebControls.RadioButtonList rblHolidayType;

        protected global::System.Web.UI.WebControls.Label lblFromDate;

        protected global::System.Web.UI.WebControls.TextBox txtFromDate;

        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFromDate;

        protected global::System.Web.UI.WebControls.Label lblToDate;

        protected global::System.Web.UI.WebControls.TextBox txtToDate;

        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderToDate;

        protected global::System.Web.UI.WebControls.Label lblDescription;

        protected global::System.Web.UI.WebControls.TextBox txtDescription;

        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator DescriptionRequired;

        protected global::System.Web.UI.WebControls.CheckBox chkAnnualHoliday;

        protected global::System.Web.UI.WebControls.Button btnAdd;

        protected global::System.Web.UI.WebControls.GridView gvHoliday;

        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceHoliday;
    }
}
