namespace ObraTra.DorleVan
{
    public partial class frmEmp_GrpCls
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Label lblEmpGroupName;
        protected global::System.Web.UI.WebControls.TextBox txtGroupName;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender4;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator GroupNameRequired;
        protected global::System.Web.UI.WebControls.Label lblDescription;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator DescriptionRequired;
        protected global::System.Web.UI.WebControls.Button btnAdd;
        protected global::System.Web.UI.WebControls.GridView gvGroup;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceGroup;
        protected global::System.Web.UI.WebControls.Button btnShowPopup;
        protected global::AjaxControlToolkit.ModalPopupExtender mdlPopup;
        protected global::System.Web.UI.WebControls.Panel pnlPopup;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Button btnYes;
        protected global::System.Web.UI.WebControls.Button btnNo;
    }
}
