namespace ObraTra.RFID
{
    public partial class SiteRFID
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder SubHeadContent;
        protected global::System.Web.UI.WebControls.Panel PanelRFIDHeader;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton22;
        protected global::System.Web.UI.WebControls.Panel PanelRFIDContent;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ZoneIcon;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton201;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ZoneItem;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink201;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl AccessPointIcon;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton202;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl AccessPointItem;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink202;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl TagIcon;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton203;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl TagItem;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink203;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl AssetIcon;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton204;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl AssetItem;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink204;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl UserAssetIcon;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton207;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl UserAssetItem;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink207;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl AlertRuleIcon;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton205;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl AlertRuleItem;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink205;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl RealTimeAlertIcon;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton206;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl RealTimeAlertItem;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink206;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl RFIDFooter;
        protected global::AjaxControlToolkit.CollapsiblePanelExtender cpExtRFIDMenu;
        protected global::System.Web.UI.WebControls.Panel PanelLogo;
        protected global::System.Web.UI.WebControls.Image ImageLogo;
        protected global::AjaxControlToolkit.DropShadowExtender DropShadowExtender1;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder SubMainContent;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl aliveID;
    }
}
