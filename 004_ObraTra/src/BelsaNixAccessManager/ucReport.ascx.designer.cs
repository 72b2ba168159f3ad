namespace ObraTra.BelsaNixAccessManager
{
    public partial class ucReport
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewer1;
    }
}
