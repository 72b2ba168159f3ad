namespace ObraTra.RFID
{
    public partial class frmRFIDDefault
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonZone;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonAccessPoint;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonTag;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonAsset;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonUserAsset;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonAlertRule;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonAlert;
    }
}
