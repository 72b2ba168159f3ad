namespace ObraTra.DorleVan
{
    public partial class frmLeaveTyCls
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Label lblLeaveType;
        protected global::System.Web.UI.WebControls.TextBox txtLeaveType;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender4;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator LeaveTypeRequired;
        protected global::System.Web.UI.WebControls.Label lblDescription;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator DescriptionRequired;
        protected global::System.Web.UI.WebControls.Button btnAdd;
        protected global::System.Web.UI.WebControls.GridView gvLeave;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceLeave;
    }
}
