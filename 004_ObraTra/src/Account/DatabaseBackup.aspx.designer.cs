namespace ObraTra.Account
{
    public partial class DatabaseBackup
    {
        protected MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Label lblApplicationType;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator ApplicationRequired;
        protected global::System.Web.UI.WebControls.DropDownList ddlApplicationType;
        protected global::System.Web.UI.WebControls.Label lblBackUpName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator BackupName;
        protected global::System.Web.UI.WebControls.TextBox txtBackupName;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected global::System.Web.UI.WebControls.Label lblBackUpTo;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txtBackupTo;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender2;
        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
        protected global::System.Web.UI.WebControls.Label lblStartDate;
        protected global::System.Web.UI.WebControls.TextBox txtStartDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderStartDate;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.DropDownList DropDownList2;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.DropDownList DropDownList1;
        protected global::System.Web.UI.WebControls.Button btnBackup;
    }
}
