namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmExport
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Button btnExport;
    }
}
