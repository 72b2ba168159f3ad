namespace ObraTra.RFID
{
    public partial class frmAlert
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;

        protected global::AjaxControlToolkit.TabContainer tbContainerAlertPage;

        protected global::AjaxControlToolkit.TabPanel tbPanelTagView;

        protected global::System.Web.UI.UpdatePanel UpdatePanelTag;

        protected global::System.Web.UI.WebControls.GridView TagGridView;

        protected global::System.Web.UI.Timer TimerPollTag;

        protected global::System.Web.UI.WebControls.ObjectDataSource dsTagView;

        protected global::AjaxControlToolkit.TabPanel tbPanelAlertView;

        protected global::System.Web.UI.UpdatePanel UpdatePanelAlert;

        protected global::System.Web.UI.WebControls.GridView AlertGridView;

        protected global::System.Web.UI.Timer TimerPollAlert;

        protected global::System.Web.UI.WebControls.ObjectDataSource dsPendingAlerts;
    }
}
