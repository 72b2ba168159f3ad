namespace ObraTra.BelsaNixAccessManager {
    
    
    public partial class frmEditAccessRight {
        
        /// <summary>
        /// Localize1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Localize Localize1;
        
        /// <summary>
        /// ucMessageBox control.
        /// </summary>
        protected global::ObraTra.Account.MessageController ucMessageBox;
        
        /// <summary>
        /// Localize2 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Localize Localize2;
        
        /// <summary>
        /// lblSearchGroupName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblSearchGroupName;
        
        /// <summary>
        /// ddlGroupName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlGroupName;
        
        /// <summary>
        /// lblSearchTerminal control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblSearchTerminal;
        
        /// <summary>
        /// ddlTerminal control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlTerminal;
        
        /// <summary>
        /// btnSearch control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btnSearch;
        
        /// <summary>
        /// gvAccessRight control.
        /// </summary>
        protected global::System.Web.UI.WebControls.GridView gvAccessRight;
        
        /// <summary>
        /// objDataSourceAccessRight control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ObjectDataSource objDataSourceAccessRight;
    }
}
