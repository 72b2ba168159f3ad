namespace ObraTra.DorleVan
{
    public partial class frmShiftRate
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Label lblShiftID;
        protected global::System.Web.UI.WebControls.DropDownList ddlShiftID;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator ShiftIDRequiredForBasicRate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::AjaxControlToolkit.TabContainer tbContainerShiftRate;
        protected global::AjaxControlToolkit.TabPanel tbPanel1;
        protected global::System.Web.UI.WebControls.Label lblBasicRateType;
        protected global::System.Web.UI.WebControls.DropDownList ddlBasicRateType;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator BasicRateTypeRequired;
        protected global::System.Web.UI.WebControls.Label lblBasicRateValue;
        protected global::System.Web.UI.WebControls.TextBox txtBasicRate;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender3;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator BasicRateValueRequired;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator BasicRateValueValidator;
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
        protected global::System.Web.UI.WebControls.Button btnUpdateBasicRate;
        protected global::System.Web.UI.WebControls.GridView gvBasicRate;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceBasicRate;
        protected global::System.Web.UI.WebControls.Button btnRemoveBasicRate;
        protected global::AjaxControlToolkit.TabPanel TabPanel2;
        protected global::System.Web.UI.WebControls.Label lblOvertimeRateType;
        protected global::System.Web.UI.WebControls.DropDownList ddlOvertimeRateType;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox txtOvertimeRate;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.Label lblHour;
        protected global::System.Web.UI.WebControls.TextBox txtOvertimeHour;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorHour;
        protected global::System.Web.UI.WebControls.RadioButtonList rblOvertimeType;
        protected global::System.Web.UI.WebControls.Button btnAddOvertimeRate;
        protected global::System.Web.UI.WebControls.GridView gvOvertimeEarly;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceOvertimeEarly;
        protected global::System.Web.UI.WebControls.Button btnRemoveEarlyOvertime;
        protected global::System.Web.UI.WebControls.GridView gvOvertimeLate;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceOvertimeLate;
        protected global::System.Web.UI.WebControls.Button btnRemoveLateOvertime;
    }
}
