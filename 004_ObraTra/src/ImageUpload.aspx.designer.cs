namespace ObraTra
{
    public partial class ImageUpload
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
