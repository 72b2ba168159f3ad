namespace ObraTra.RFID
{
    public partial class frmAssetMgmt
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Label lblNewAssetName;
        protected global::System.Web.UI.WebControls.TextBox txtNewAssetName;
        protected global::System.Web.UI.WebControls.Label lblNewAssetDesc;
        protected global::System.Web.UI.WebControls.TextBox txtNewAssetDesc;
        protected global::System.Web.UI.WebControls.Button btnAddAsset;
        protected global::System.Web.UI.WebControls.Label lblFindAsset;
        protected global::System.Web.UI.WebControls.TextBox txtFindAssetName;
        protected global::System.Web.UI.WebControls.Button btnFindAsset;
        protected global::System.Web.UI.WebControls.Button btnShowAllAsset;
        protected global::System.Web.UI.WebControls.GridView AssetGridView;
        protected global::System.Web.UI.WebControls.ObjectDataSource dsAssetView;
        protected global::System.Web.UI.WebControls.Label lblSelectedAsset;
        protected global::System.Web.UI.WebControls.TextBox txtSelectedAsset;
        protected global::System.Web.UI.WebControls.Label lblSelectedTag;
        protected global::System.Web.UI.WebControls.TextBox txtSelectedTag;
        protected global::System.Web.UI.WebControls.Button btnAssociateAssetWithTag;
        protected global::System.Web.UI.WebControls.Button btnDisassociateAssetWithTag;
        protected global::System.Web.UI.WebControls.Button btnHidden;
        protected global::AjaxControlToolkit.ModalPopupExtender mdlPopup;
        protected global::System.Web.UI.WebControls.Panel pnlPopup;
        protected global::ObraTra.Account.MessageController PopupMessageController;
        protected global::System.Web.UI.WebControls.Label lblPopAssetID;
        protected global::System.Web.UI.WebControls.TextBox txtPopAssetID;
        protected global::System.Web.UI.WebControls.Label lblPopName;
        protected global::System.Web.UI.WebControls.TextBox txtPopName;
        protected global::System.Web.UI.WebControls.Label lblPopDesc;
        protected global::System.Web.UI.WebControls.TextBox txtPopDesc;
        protected global::System.Web.UI.WebControls.Label lblPopActive;
        protected global::System.Web.UI.WebControls.CheckBox chkPopActive;
        protected global::System.Web.UI.WebControls.Label lblPopTag;
        protected global::System.Web.UI.WebControls.DropDownList ddlPopTag;
        protected global::System.Web.UI.WebControls.Button btnUpdate;
        protected global::System.Web.UI.WebControls.Button btnCancel;
    }
}
