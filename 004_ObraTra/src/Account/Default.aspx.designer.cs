namespace ObraTra.Account
{
    public partial class Default
    {
        protected global::System.Web.UI.WebControls.Localize Localize8;
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Localize Localize1;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonRegister;
        protected global::System.Web.UI.WebControls.Localize Localize2;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonChgPassword;
        protected global::System.Web.UI.WebControls.Localize Localize3;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonPermission;
        protected global::System.Web.UI.WebControls.Localize Localize4;
        protected global::System.Web.UI.WebControls.Localize Localize5;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonDBConfig;
        protected global::System.Web.UI.WebControls.Localize Localize6;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonSystemUpdate;
        protected global::System.Web.UI.WebControls.Localize Localize7;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonServerSetup;
        protected global::System.Web.UI.WebControls.Localize Localize9;
        protected global::System.Web.UI.WebControls.Localize Localize10;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonServerEdit;
        protected global::System.Web.UI.WebControls.Localize Localize11;
        protected global::System.Web.UI.WebControls.Localize Localize12;
        protected global::System.Web.UI.WebControls.Localize Localize13;
        protected global::System.Web.UI.WebControls.ImageButton imgButtonAuditLog;
        protected global::System.Web.UI.WebControls.Localize Localize14;
    }
}
