namespace ObraTra.RFID
{
    public partial class frmAccessPointMgmt
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Label lblUnregMacAddress;
        protected global::System.Web.UI.WebControls.DropDownList ddlUnregMacAddress;
        protected global::System.Web.UI.WebControls.ObjectDataSource dsUnregAP;
        protected global::System.Web.UI.WebControls.Label lblAccessPointName;
        protected global::System.Web.UI.WebControls.TextBox txtAccessPointName;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.DropDownList ddlZoneName2;
        protected global::System.Web.UI.WebControls.ObjectDataSource dsZoneName2;
        protected global::System.Web.UI.WebControls.Button btnRegisterAccessPoint;
        protected global::System.Web.UI.WebControls.Label lblRegAccessPoint;
        protected global::System.Web.UI.WebControls.DropDownList ddlRegAccessPoint;
        protected global::System.Web.UI.WebControls.ObjectDataSource dsRegAP;
        protected global::System.Web.UI.WebControls.CheckBox chkEnabled;
        protected global::System.Web.UI.WebControls.Label lblHardwareVersion;
        protected global::System.Web.UI.WebControls.TextBox txtHardwareVersion;
        protected global::System.Web.UI.WebControls.Label lblIPAddress;
        protected global::System.Web.UI.WebControls.TextBox txtIPAddress;
        protected global::System.Web.UI.WebControls.Label lblFirmwareVersion;
        protected global::System.Web.UI.WebControls.TextBox txtFirmwareVersion;
        protected global::System.Web.UI.WebControls.Label lblSubnetMask;
        protected global::System.Web.UI.WebControls.TextBox txtSubnetMask;
        protected global::System.Web.UI.WebControls.Label lblProtocolVersion;
        protected global::System.Web.UI.WebControls.TextBox txtProtocolVersion;
        protected global::System.Web.UI.WebControls.Label lblGateway;
        protected global::System.Web.UI.WebControls.TextBox txtGateway;
        protected global::System.Web.UI.WebControls.Label lblLastOnlineTime;
        protected global::System.Web.UI.WebControls.TextBox txtLastOnlineTime;
        protected global::System.Web.UI.WebControls.Label lblServerIP;
        protected global::System.Web.UI.WebControls.TextBox txtServerIP;
        protected global::System.Web.UI.WebControls.Label lblAntenna;
        protected global::System.Web.UI.WebControls.CheckBox chkDirectional;
        protected global::System.Web.UI.WebControls.Label lblInsideRoom;
        protected global::System.Web.UI.WebControls.Label lblOutsideRoom;
        protected global::System.Web.UI.WebControls.DropDownList ddlInsideRoomAnt;
        protected global::System.Web.UI.WebControls.Label lblOutsideRoomAnt;
        protected global::System.Web.UI.WebControls.Label lblZoneName;
        protected global::System.Web.UI.WebControls.DropDownList ddlZoneName;
        protected global::System.Web.UI.WebControls.ObjectDataSource dsZone;
        protected global::System.Web.UI.WebControls.Button btnUpdate;
    }
}
