namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmReportPage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::ObraTra.BelsaNixAccessManager.ucReport ReportControl1;
    }
}
