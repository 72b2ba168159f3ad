namespace ObraTra.BelsaNixAccessManager
{
    public partial class ImageGrabber
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
