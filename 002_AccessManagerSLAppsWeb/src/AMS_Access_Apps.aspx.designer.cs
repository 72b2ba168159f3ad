namespace AccessManager_SL_Apps.Web
{
    public partial class AMS_Access_Apps
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;

        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected System.Web.UI.HtmlControls.HtmlGenericControl initParams;
    }
}
