namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmTerminalDept
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;

        protected global::ObraTra.Account.MessageController ucMessageBox;

        protected global::System.Web.UI.WebControls.GridView TermDeptGridView;

        protected global::System.Web.UI.WebControls.ObjectDataSource dsTermDeptView;

        protected global::System.Web.UI.WebControls.Label lblTerminal;

        protected global::System.Web.UI.WebControls.DropDownList ddlTerminal;

        protected global::System.Web.UI.WebControls.ObjectDataSource dsTerminals;

        protected global::System.Web.UI.WebControls.Label lblDept;

        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;

        protected global::System.Web.UI.WebControls.ObjectDataSource dsDept;

        protected global::System.Web.UI.WebControls.Button btnAssociateTerminalWithDept;
    }
}
