namespace ObraTra.DorleVan
{
    public partial class SessionKeepAlive
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form4;
    }
}
