namespace ObraTra
{
    public partial class NoAccess
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;
    }
}
