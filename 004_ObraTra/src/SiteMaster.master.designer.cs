namespace ObraTra
{
    public partial class SiteMaster
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead pageHead;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder HeadContent;

        protected global::System.Web.UI.WebControls.Localize Localize1;

        protected global::AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;

        protected global::System.Web.UI.WebControls.LoginView HeadLoginView;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl menu_home;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl menu_accessManager;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl menu_report;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl menu_rfid;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor A1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl menu_controlPanel;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl menu_about;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder MainContent;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl aliveID;
    }
}
