namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmEditTrigger
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Localize Localize2;
        protected global::System.Web.UI.WebControls.Label lblTerminal;
        protected global::System.Web.UI.WebControls.DropDownList ddlTerminal;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.GridView gvTrigger;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceTrigger;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceEditStatus;
    }
}
