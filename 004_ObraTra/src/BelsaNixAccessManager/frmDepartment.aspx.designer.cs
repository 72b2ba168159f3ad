namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmDepartment
    {
        protected global::System.Web.UI.WebControls.Localize Localize13;
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Localize Localize1;
        protected global::System.Web.UI.WebControls.Label lblDepartmentName;
        protected global::System.Web.UI.WebControls.TextBox txtDepartmentName;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender4;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator DepartmentNameRequired;
        protected global::System.Web.UI.WebControls.Label lblDescription;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator DepartmentDescriptionRequired;
        protected global::System.Web.UI.WebControls.Button btnAdd;
        protected global::System.Web.UI.WebControls.GridView gvDepartment;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceDepartment;
    }
}
