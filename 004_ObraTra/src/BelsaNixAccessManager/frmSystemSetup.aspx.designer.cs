namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmSystemSetup
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Label lblTerminalGroup;
        protected global::System.Web.UI.WebControls.TextBox txtTerminalGroup;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator TerminalGroupRequired;
        protected global::System.Web.UI.WebControls.Label lblServerIP;
        protected global::System.Web.UI.WebControls.TextBox txtServerIPAddress;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender3;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator IPAddressRequired;
        protected global::System.Web.UI.WebControls.Label lblSelectMethod;
        protected global::System.Web.UI.WebControls.DropDownList ddlSelectMethod;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator SelectMethodRequired;
        protected global::System.Web.UI.WebControls.Label lblTimezone;
        protected global::System.Web.UI.WebControls.DropDownList ddlTimezone;
        protected global::System.Web.UI.WebControls.CheckBox chkSNTPServer;
        protected global::System.Web.UI.WebControls.TextBox txtSNTPServer;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected global::System.Web.UI.WebControls.Label lblMagicString;
        protected global::System.Web.UI.WebControls.TextBox txtMagicString;
        protected global::System.Web.UI.WebControls.Label lblServerPort;
        protected global::System.Web.UI.WebControls.TextBox txtServerPort;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender5;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator serverPortRequired;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator PortValidator;
        protected global::System.Web.UI.WebControls.Label lblEndPoint;
        protected global::System.Web.UI.WebControls.TextBox txtEndPoint;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender6;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.Button btnSetup;
    }
}
