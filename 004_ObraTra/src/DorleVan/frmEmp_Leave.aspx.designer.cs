namespace ObraTra.DorleVan
{
    public partial class frmEmp_LeaveCls
    {
        protected global::System.Web.UI.WebControls.Label lblUserID;

        protected global::System.Web.UI.WebControls.DropDownList ddlUserID;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator UserIDRequired;

        protected global::System.Web.UI.WebControls.Label lblFromDate;

        protected global::System.Web.UI.WebControls.TextBox txtFromDate;

        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFromDate;

        protected global::System.Web.UI.WebControls.Label lblToDate;

        protected global::System.Web.UI.WebControls.TextBox txtToDate;

        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderToDate;

        protected global::System.Web.UI.WebControls.Label lblLeaveType;

        protected global::System.Web.UI.WebControls.DropDownList ddlLeaveType;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::System.Web.UI.WebControls.Button btnAdd;

        protected global::System.Web.UI.WebControls.GridView gvEmployee;

        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceEmployeeLeave;

        protected global::System.Web.UI.WebControls.Button btnShowPopup;

        protected global::AjaxControlToolkit.ModalPopupExtender mdlPopup;

        protected global::System.Web.UI.WebControls.Panel pnlPopup;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Label lblMessage;

        protected global::System.Web.UI.WebControls.Button btnYes;

        protected global::System.Web.UI.WebControls.Button btnNo;

        protected global::System.Web.UI.WebControls.Button btnCancel;
    }
}
