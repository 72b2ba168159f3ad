namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmTerminalList
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Localize Localize2;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.Label lblTermCount;
        protected global::System.Web.UI.WebControls.Button btnRefresh;
        protected global::System.Web.UI.WebControls.GridView gvTerminalList;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceTerminalList;
        protected global::System.Web.UI.WebControls.Button btnShowPopup;
        protected global::AjaxControlToolkit.ModalPopupExtender mdlDetailsPopup;
        protected global::System.Web.UI.WebControls.Panel pnlDetailsPopup;
        protected global::System.Web.UI.WebControls.Label lblDetailsPopupHeader;
        protected global::ObraTra.Account.MessageController PopupDetailsMessageController;
        protected global::System.Web.UI.WebControls.DetailsView dvTerminalDetails;
        protected global::System.Web.UI.WebControls.Label lblSyncRequest;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl GridViewDIVTerminalSyncData;
        protected global::System.Web.UI.WebControls.GridView gvSyncData;
        protected global::System.Web.UI.WebControls.Label lblResyncStatus;
        protected global::System.Web.UI.WebControls.ObjectDataSource objectDataSourceTerminalSyncData;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceTerminalDetails;
        protected global::System.Web.UI.WebControls.Button btnDetailsPopupResync;
        protected global::System.Web.UI.WebControls.Button btnShowmsgPopup;
        protected global::AjaxControlToolkit.ModalPopupExtender mdlPopup;
        protected global::System.Web.UI.WebControls.Panel pnlPopup;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Button btnConfirm;
        protected global::System.Web.UI.WebControls.Button btnCancel;
        protected global::System.Web.UI.WebControls.Button btnDetailsPopupRefresh;
        protected global::System.Web.UI.WebControls.Button btnDetailsPopupClose;
    }
}
