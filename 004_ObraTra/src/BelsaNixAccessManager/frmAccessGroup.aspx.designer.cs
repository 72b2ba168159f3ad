namespace ObraTra.BelsaNixAccessManager
{

    public partial class frmAccessGroup
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.TextBox txtGroupName;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected global::System.Web.UI.WebControls.Button btnAdd;
        protected global::System.Web.UI.WebControls.GridView gvGroups;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceGroup;
    }
}
