namespace ObraTra.Account
{

    public partial class AuditLogViewer
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Localize Localize2;
        protected global::System.Web.UI.WebControls.Label lblStartDate;
        protected global::System.Web.UI.WebControls.TextBox txtStartDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderStartDate;
        protected global::System.Web.UI.WebControls.Label lblEndDate;
        protected global::System.Web.UI.WebControls.TextBox txtEndDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderEndDate;
        protected global::System.Web.UI.WebControls.Button btnView;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl GridViewDIVAccessManager;
        protected global::System.Web.UI.WebControls.GridView gvLog;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceLog;
    }
}
