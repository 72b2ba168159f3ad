namespace ObraTra
{
    public partial class About
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;
        protected global::System.Web.UI.WebControls.Image imgLogo;
        protected global::System.Web.UI.WebControls.Localize Localize2;
        protected global::System.Web.UI.WebControls.Localize Localize3;
        protected global::System.Web.UI.WebControls.Label lblAccessManager;
        protected global::System.Web.UI.WebControls.Label lblAccessCore;
        protected global::System.Web.UI.WebControls.Localize Localize4;
        protected global::System.Web.UI.WebControls.Label lblAccessService;
        protected global::System.Web.UI.WebControls.Label lblAGentService;
        protected global::System.Web.UI.WebControls.Label lblServerAccessCore;
        protected global::System.Web.UI.WebControls.Label lblAPI;
        protected global::System.Web.UI.WebControls.Label lblAPICore;
        protected global::System.Web.UI.WebControls.Label lblTerminalCount;
        protected global::System.Web.UI.WebControls.Label lblExpDate;
        protected global::System.Web.UI.WebControls.Localize Localize38;
        protected global::System.Web.UI.WebControls.Localize Localize39;
        protected global::System.Web.UI.WebControls.Localize Localize40;
        protected global::System.Web.UI.WebControls.Localize Localize41;
        protected global::System.Web.UI.WebControls.Localize Localize5;
        protected global::System.Web.UI.WebControls.Localize Localize14;
        protected global::System.Web.UI.WebControls.Localize Localize6;
        protected global::System.Web.UI.WebControls.Localize Localize7;
        protected global::System.Web.UI.WebControls.Localize Localize8;
        protected global::System.Web.UI.WebControls.Localize Localize9;
        protected global::System.Web.UI.WebControls.Localize Localize10;
        protected global::System.Web.UI.WebControls.Localize Localize11;
        protected global::System.Web.UI.WebControls.Localize Localize12;
        protected global::System.Web.UI.WebControls.Localize Localize13;
        protected global::System.Web.UI.WebControls.Localize Localize15;
        protected global::System.Web.UI.WebControls.Localize Localize16;
        protected global::System.Web.UI.WebControls.Localize Localize17;
        protected global::System.Web.UI.WebControls.Localize Localize18;
        protected global::System.Web.UI.WebControls.Localize Localize19;
        protected global::System.Web.UI.WebControls.Localize Localize20;
        protected global::System.Web.UI.WebControls.Localize Localize21;
        protected global::System.Web.UI.WebControls.Localize Localize22;
        protected global::System.Web.UI.WebControls.Localize Localize23;
        protected global::System.Web.UI.WebControls.Localize Localize24;
        protected global::System.Web.UI.WebControls.Localize Localize25;
        protected global::System.Web.UI.WebControls.Localize Localize26;
        protected global::System.Web.UI.WebControls.Localize Localize27;
        protected global::System.Web.UI.WebControls.Localize Localize28;
        protected global::System.Web.UI.WebControls.Localize Localize29;
        protected global::System.Web.UI.WebControls.Localize Localize30;
        protected global::System.Web.UI.WebControls.Localize Localize31;
        protected global::System.Web.UI.WebControls.Localize Localize32;
        protected global::System.Web.UI.WebControls.Localize Localize33;
        protected global::System.Web.UI.WebControls.Localize Localize34;
        protected global::System.Web.UI.WebControls.Localize Localize35;
        protected global::System.Web.UI.WebControls.Localize Localize36;
        protected global::System.Web.UI.WebControls.Localize Localize37;
        protected global::System.Web.UI.WebControls.Localize Localize42;
        protected global::System.Web.UI.WebControls.Localize Localize43;
        protected global::System.Web.UI.WebControls.Localize Localize44;
        protected global::System.Web.UI.WebControls.Localize Localize45;
        protected global::System.Web.UI.WebControls.Localize Localize46;
        protected global::System.Web.UI.WebControls.Localize Localize47;
        protected global::System.Web.UI.WebControls.Localize Localize49;
    }
}
