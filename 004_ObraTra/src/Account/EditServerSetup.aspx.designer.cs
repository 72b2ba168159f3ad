namespace ObraTra.Account
{
    public partial class EditServerSetup
    {
        protected System.Web.UI.WebControls.Localize Localize1;
        protected MessageController ucMessageBox;
        protected System.Web.UI.WebControls.GridView gvServerList;
        protected System.Web.UI.WebControls.ObjectDataSource objDataSourceServerList;
        protected System.Web.UI.WebControls.Button btnShowPopup;
        protected AjaxControlToolkit.ModalPopupExtender mdlPopup;
        protected System.Web.UI.WebControls.Panel pnlPopup;
        protected System.Web.UI.WebControls.Label lblPopupHeader;
        protected MessageController PopupMessageController;
        protected System.Web.UI.WebControls.Localize Localize2;
        protected System.Web.UI.WebControls.Label lblTerminalGroup;
        protected System.Web.UI.WebControls.TextBox txtTerminalGroup;
        protected System.Web.UI.WebControls.Label lblTermGrpID;
        protected System.Web.UI.WebControls.Label lblServerIP;
        protected System.Web.UI.WebControls.TextBox txtServerIPAddress;
        protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender3;
        protected System.Web.UI.WebControls.RequiredFieldValidator IPAddressRequired;
        protected System.Web.UI.WebControls.Label lblSelectMethod;
        protected System.Web.UI.WebControls.DropDownList ddlSelectMethod;
        protected System.Web.UI.WebControls.RequiredFieldValidator SelectMethodRequired;
        protected System.Web.UI.WebControls.Localize Localize3;
        protected System.Web.UI.WebControls.Label lblTimezone;
        protected System.Web.UI.WebControls.DropDownList ddlTimezone;
        protected System.Web.UI.WebControls.CheckBox chkSNTPServer;
        protected System.Web.UI.WebControls.TextBox txtSNTPServer;
        protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected System.Web.UI.WebControls.Localize Localize4;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox txtAgentIPAddress;
        protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender2;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.Label lblMagicString;
        protected System.Web.UI.WebControls.TextBox txtMagicString;
        protected System.Web.UI.WebControls.Label lblServerPort;
        protected System.Web.UI.WebControls.TextBox txtServerPort;
        protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender5;
        protected System.Web.UI.WebControls.RequiredFieldValidator serverPortRequired;
        protected System.Web.UI.WebControls.RegularExpressionValidator PortValidator;
        protected System.Web.UI.WebControls.Label lblEndPoint;
        protected System.Web.UI.WebControls.TextBox txtEndPoint;
        protected AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender6;
        protected System.Web.UI.WebControls.Button btnPopupUpdate;
        protected System.Web.UI.WebControls.Button btnPopupClose;
    }
}
