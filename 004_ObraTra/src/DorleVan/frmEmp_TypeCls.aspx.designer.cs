namespace ObraTra.DorleVan
{
    public partial class frmEmp_TypeCls
    {
        protected global::ObraTra.Account.MessageController ucMessageBox;
        protected global::System.Web.UI.WebControls.Label lblEmployeeType;
        protected global::System.Web.UI.WebControls.TextBox txtEmployeeType;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender4;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator EmployeeTypeRequired;
        protected global::System.Web.UI.WebControls.Label lblDescription;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator DescriptionRequired;
        protected global::System.Web.UI.WebControls.Button btnAdd;
        protected global::System.Web.UI.WebControls.GridView gvType;
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceType;
        protected global::System.Web.UI.WebControls.Button btnShowPopup;
        protected global::AjaxControlToolkit.ModalPopupExtender mdlPopup;
        protected global::System.Web.UI.WebControls.Panel pnlPopup;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Button btnYes;
        protected global::System.Web.UI.WebControls.Button btnNo;
    }
}
