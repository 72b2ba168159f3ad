namespace ObraTra.BelsaNixAccessManager
{

    public partial class frmDoorSchedule
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Localize Localize2;
        protected global::System.Web.UI.WebControls.Label lblTerminal;
        protected global::System.Web.UI.WebControls.DropDownList ddlTerminal;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator TerminalRequired;
        protected global::System.Web.UI.WebControls.Localize Localize3;
        protected global::System.Web.UI.WebControls.Localize Localize4;
        protected global::System.Web.UI.WebControls.Label lblExistingDoorSchedule;
        protected global::System.Web.UI.WebControls.DropDownList ddlExistingDoorSchedule;
        protected global::System.Web.UI.WebControls.GridView gvDoorSchedule;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceDoorSchedule;
        protected global::System.Web.UI.WebControls.Localize Localize5;
        protected global::System.Web.UI.WebControls.Label lblTimeSet;
        protected global::System.Web.UI.WebControls.DropDownList ddlTimeSet;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator TimeSetRequired;
        protected global::System.Web.UI.WebControls.Label lblTimeFrom;
        protected global::System.Web.UI.WebControls.DropDownList ddlTimeHourFrom;
        protected global::System.Web.UI.WebControls.DropDownList ddlTimeMinFrom;
        protected global::System.Web.UI.WebControls.Label lblTimeTo;
        protected global::System.Web.UI.WebControls.Panel FromPanel;
        protected global::System.Web.UI.WebControls.DropDownList ddlTimeHourTo;
        protected global::System.Web.UI.WebControls.DropDownList ddlTimeMinTo;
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
        protected global::System.Web.UI.WebControls.Label lblDayDaily;
        protected global::System.Web.UI.WebControls.CheckBox chkDayDaily;
        protected global::System.Web.UI.WebControls.Button btnModify;
        protected global::System.Web.UI.WebControls.Button btnSetup;
    }
}
