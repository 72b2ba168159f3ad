namespace ObraTra.RFID
{
    public partial class frmZoneMgmt
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.TextBox txtZoneName;

        protected global::System.Web.UI.WebControls.Label lblZoneDesc;

        protected global::System.Web.UI.WebControls.TextBox txtZoneDesc;

        protected global::System.Web.UI.WebControls.Button btnAddNewZone;

        protected global::System.Web.UI.WebControls.Label lblZoneName3;

        protected global::System.Web.UI.WebControls.DropDownList ddlAllZones;

        protected global::System.Web.UI.WebControls.ObjectDataSource dsAllZones;

        protected global::System.Web.UI.WebControls.Label lblTerminalID;

        protected global::System.Web.UI.WebControls.DropDownList ddlTerminalID;

        protected global::System.Web.UI.WebControls.ObjectDataSource dsTerminal;

        protected global::System.Web.UI.WebControls.Button btnAddTerminal;

        protected global::System.Web.UI.WebControls.Label lblFindZone;

        protected global::System.Web.UI.WebControls.TextBox txtFindZone;

        protected global::System.Web.UI.WebControls.Button btnFindZone;

        protected global::System.Web.UI.WebControls.Button btnShowAllZones;

        protected global::System.Web.UI.WebControls.GridView ZoneGridView;

        protected global::System.Web.UI.WebControls.ObjectDataSource dsZoneView;

        protected global::System.Web.UI.WebControls.Button btnHidden;

        protected global::AjaxControlToolkit.ModalPopupExtender mdlPopup;

        protected global::System.Web.UI.WebControls.Panel pnlPopup;

        protected global::ObraTra.Account.MessageController PopupMessageController;

        protected global::System.Web.UI.WebControls.Label lblPopZoneID;

        protected global::System.Web.UI.WebControls.TextBox txtPopZoneID;

        protected global::System.Web.UI.WebControls.Label lblPopName;

        protected global::System.Web.UI.WebControls.TextBox txtPopName;

        protected global::System.Web.UI.WebControls.Label lblPopDesc;

        protected global::System.Web.UI.WebControls.TextBox txtPopDesc;

        protected global::System.Web.UI.WebControls.Label lblPopTerminal;

        protected global::System.Web.UI.WebControls.DropDownList ddlPopTerminal;

        protected global::System.Web.UI.WebControls.Button btnUpdate;

        protected global::System.Web.UI.WebControls.Button btnCancel;
    }
}
