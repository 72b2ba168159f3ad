namespace ObraTra.Account
{
    public partial class AssignPermission
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.GridView gvAccount;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceAccount;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl permissionPanel;
        protected global::System.Web.UI.WebControls.Label lblDisplayPermission;
        protected global::AjaxControlToolkit.TabContainer tbContainerPermission;
        protected global::AjaxControlToolkit.TabPanel tbPanel1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl GridViewDIVAccessManager;
        protected global::System.Web.UI.WebControls.GridView gvPermissionsAccessManager;
        protected global::AjaxControlToolkit.TabPanel TabPanel2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl GridViewDIVReport;
        protected global::System.Web.UI.WebControls.GridView gvPermissionsReport;
        protected global::AjaxControlToolkit.TabPanel TabPanel3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl GridViewDIVControlPanel;
        protected global::System.Web.UI.WebControls.GridView gvPermissionsControlPanel;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourcePermissionControlPanel;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourcePermissionAccessManager;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourcePermissionReport;
        protected global::System.Web.UI.WebControls.Button btnApply;
    }
}
