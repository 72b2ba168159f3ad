namespace ObraTra.DorleVan
{
    public partial class frmEmpGrpSchCls
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;

        protected global::System.Web.UI.WebControls.Label lblGroupType;

        protected global::System.Web.UI.WebControls.DropDownList ddlGroupType;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator groupTypeRequired;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl GridViewDIVUser;

        protected global::System.Web.UI.WebControls.GridView gvShift;

        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceShift;

        protected global::System.Web.UI.WebControls.Button btnAssign;
    }
}
