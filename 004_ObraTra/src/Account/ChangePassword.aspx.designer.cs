namespace ObraTra.Account
{
    public partial class ChangePassword
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Localize Localize2;
        protected global::System.Web.UI.WebControls.Label lblOldPassword;
        protected global::System.Web.UI.WebControls.TextBox txtOldPassword;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator OldPasswordRequired;
        protected global::System.Web.UI.WebControls.Label lblNewPassword;
        protected global::System.Web.UI.WebControls.TextBox txtNewPassword;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator NewPasswordRequired;
        protected global::System.Web.UI.WebControls.Label lblConfirmPassword;
        protected global::System.Web.UI.WebControls.TextBox txtConfirmPassword;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator ConfirmPasswordRequired;
        protected global::System.Web.UI.WebControls.Button btnChangePassword;
    }
}
