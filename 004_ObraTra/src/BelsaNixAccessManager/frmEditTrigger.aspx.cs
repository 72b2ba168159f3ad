/*
 * Lists the triggers of the chosen terminal in a grid and lets the user change a trigger's name
 * and status. Page_Load loads the localized strings on every request and fills the terminal
 * drop-down only on first load. Each data source call gets a fresh AccessError through its pError
 * parameter, also kept in _error, and the matching Selected or Updated handler reads it
 * afterwards. The sort order lives in the session key SortExpressionAndDirection1, which the
 * terminal list page also reads and writes, so sorting on one page changes the starting sort of
 * the other.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace ObraTra.BelsaNixAccessManager
{
    using ObraTra.Account;
    using ObraTra.BelsaNixAccessWSDL;

    public partial class frmEditTrigger : System.Web.UI.Page
    {
        #region Private fields
        /// <summary>
        /// Replaced by each Selecting and Updating handler and read by the Selected or Updated
        /// handler that follows, so it only ever reflects the latest data call.
        /// </summary>
        private AccessError _error = new AccessError();

        private string msgUpdateSuccess;
        /// <summary>
        /// Static, so one value serves the whole application; LoadLangStrings overwrites these with
        /// the current request's localized text on every load.
        /// </summary>
        public static string msgTriggerName;
        public static string msgLength;
        #endregion

        #region Page Events
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs before the IsPostBack check because the postback-driven Updated handler needs
            // msgUpdateSuccess to be set.
            LoadLangStrings();

            // The terminal list is bound only once and relies on the drop-down keeping its items
            // across postbacks.
            if (!IsPostBack)
            {
                //Load the terminal 
                LoadTerminal();
            }
        }
        #endregion

        /// <summary>
        /// Reads DepartmentID from the first row of the first table in the UserPermission session
        /// DataSet. For example, "3" gives 3, while "-1", a non-numeric value or a DBNull (which
        /// becomes "") gives -1. It also returns -1 when there is no session entry or no table, and
        /// callers treat -1 as a global administrator.
        /// </summary>
        private int GetDepartmentID()
        {
            int deptID = -1;
            int value;
            if (Session["UserPermission"] != null)//this will only be valid for non-global admin
            {
                DataSet myDataSet = (System.Data.DataSet)Session["UserPermission"];

                if (myDataSet.Tables.Count > 0)
                {
                    // A non-numeric value other than "-1" falls back to -1 rather than letting
                    // Convert.ToInt32 throw.
                    if ((myDataSet.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1") && (!Int32.TryParse(myDataSet.Tables[0].Rows[0]["DepartmentID"].ToString(), out value)))
                    {
                        deptID = -1;///invalid DepartmentID parsed from session
                    }
                    else
                    {
                        ///0/1/2/3/4 -level department id can be obtained from session
                        deptID = Convert.ToInt32(myDataSet.Tables[0].Rows[0]["DepartmentID"]);
                    }
                }
            }

            return deptID;
        }

        #region Private Functions
        //Load the terminal 
        private void LoadTerminal()
        {
            // A global administrator sees every terminal plus an "All" item with an empty value. A
            // department administrator sees only that department's terminals and gets no "All"
            // item.
            if (this.GetDepartmentID() == -1) //for global admin
            {   //Get the terminals 
                AccessError myERROR = new AccessError();
                System.Collections.Generic.List<AccessManagerCore.TerminalMap> terminals = TerminalClass.GetAllTerminals("TerminalName","asc",myERROR);
             
                // The error is shown and logged, but binding still goes ahead with whatever list
                // was returned.
                if (!myERROR.NoErrorStatus)
                {
                    //Get Error
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadTerminal(frmEditTrigger), " + myERROR.ErrorMessage);
                    //add logging entry  //write to error log
                    ObraTra.Account.AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadTerminal(frmEditTrigger), " + myERROR.ErrorMessage);               
                }

                System.Collections.Generic.List<AccessManagerCore.TerminalMap>.Enumerator enumTp = terminals.GetEnumerator();

                //add in All selection
                ddlTerminal.Items.Add(new ListItem(GetLocalResourceObject("ListItemAll").ToString(), ""));

                //bind terminals to Dropdownlist
                while (enumTp.MoveNext())
                {
                    AccessManagerCore.TerminalMap terminalMap = enumTp.Current;
                    // Item text is "name / serial" and the value is the serial, which
                    // objDataSourceTrigger_Selecting passes on as pTerminalSN.
                    ddlTerminal.Items.Add(new ListItem(terminalMap.TerminalName.ToString() + " / " + terminalMap.TerminalSN.ToString(), terminalMap.TerminalSN.ToString()));
                }

            }
            else
            {

                //add terminals to drop-down menu

                AccessError myERROR = new AccessError();
                System.Collections.Generic.List<AccessManagerCore.TerminalMap> terminals = TerminalClass.GetTerminalsByDeptID(GetDepartmentID(),"TerminalName","asc", myERROR);

                if (!myERROR.NoErrorStatus)
                {
                    //Get Error
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadTerminal(frmEditTrigger), " + myERROR.ErrorMessage);
                    //add logging entry  //write to error log
                    ObraTra.Account.AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadTerminal(frmEditTrigger), " + myERROR.ErrorMessage);
                }

                System.Collections.Generic.List<AccessManagerCore.TerminalMap>.Enumerator enumTp = terminals.GetEnumerator();
                               
                //bind terminals to Dropdownlist
                while (enumTp.MoveNext())
                {
                    AccessManagerCore.TerminalMap terminalMap = enumTp.Current;
                    ddlTerminal.Items.Add(new ListItem(terminalMap.TerminalName.ToString() + " / " + terminalMap.TerminalSN.ToString(), terminalMap.TerminalSN.ToString()));
                }
            }
        }
        #endregion

        #region  Trigger Page Event Functions

        /// <summary>
        /// Supplies the sort and terminal parameters for every grid bind. The stored session value
        /// is split on a space, so "TerminalID desc" becomes the expression TerminalID and the
        /// direction desc.
        /// </summary>
        protected void objDataSourceTrigger_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            //Check sorting session
            if (Session["SortExpressionAndDirection1"] == null)
            {
                e.InputParameters["pSortExpression"] = "TerminalID";
                e.InputParameters["pSortDirection"] = "asc";
                Session["SortExpressionAndDirection1"] = "TerminalID asc";
            }
            else
            {
                String[] sortExpressionAndDirection = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');
                e.InputParameters["pSortExpression"] = sortExpressionAndDirection[0];
                e.InputParameters["pSortDirection"] = sortExpressionAndDirection[1];
            }

            //Check terminal
            if (ddlTerminal.SelectedValue == "")
            {
                //Internally set the sn to equal null instead
                e.InputParameters["pTerminalSN"] = null;
            }
            else
            {
                // An empty value, the "All" item, is sent as a null serial instead.
                e.InputParameters["pTerminalSN"] = ddlTerminal.SelectedValue;
            }

            // A new error object for each select keeps an earlier call's error from being reported
            // again.
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceTrigger_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            //Check for error and display the error
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                //add logging entry
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Rebinding runs the Selecting handler again, which picks up the drop-down value
            // chosen now.
            gvTrigger.DataBind();
        }

        /// <summary>
        /// Clicking the column already stored toggles its direction, and clicking any other column
        /// starts at ascending. For example, "TerminalID asc" followed by a click on TerminalID
        /// gives "TerminalID desc", while a click on TriggerName gives "TriggerName asc".
        /// </summary>
        protected void gvTrigger_Sorting(object sender, GridViewSortEventArgs e)
        {

            //Check for sorting session
            if (Session["SortExpressionAndDirection1"] == null)
            {
                Session["SortExpressionAndDirection1"] = "TerminalID asc";
            }

            String[] sortExpressionAndDirection = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');
            if (e.SortExpression == sortExpressionAndDirection[0])
            {
                if (sortExpressionAndDirection[1] == "asc")
                {
                    Session["SortExpressionAndDirection1"] = e.SortExpression + " desc";
                }
                else
                {
                    Session["SortExpressionAndDirection1"] = e.SortExpression + " asc";
                }
            }
            else
            {
                Session["SortExpressionAndDirection1"] = e.SortExpression + " asc";
            }

            //Rebind the grid with requested sorting expression
            gvTrigger.DataBind();

            //Tell GridView not to perform the default sorting operation
            e.Cancel = true;
        }

        /// <summary>
        /// Only 1 reads as Enabled; 0 and every other value read as Disabled, matching the "1" and
        /// "0" values in GetEditStatus.
        /// </summary>
        protected string ConvertStatus(Int32 pValue)
        {
            if (pValue == 1)
            {
                return "Enabled";
            }
            else
            {
                return "Disabled";
            }
        }

        /// <summary>
        /// Casts the number to triggerType and returns the member's name; Enum.GetName gives null
        /// for a number with no named member.
        /// </summary>
        protected string ConvertTriggerID(Int32 pValue)
        {
            triggerType myTriggerType = (triggerType)pValue;
            string triggerName = Enum.GetName(typeof(triggerType), myTriggerType);
            return triggerName;
        }

        protected void gvTrigger_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            Label TerminalSN = (Label)gvTrigger.Rows[e.RowIndex].FindControl("lblTerminalID");
            Label TriggerID = (Label)gvTrigger.Rows[e.RowIndex].FindControl("lblTriggerID");

            // Turns the displayed trigger name back into its number, so the label must show
            // ConvertTriggerID's output. Enum.Parse throws for text that is not a member name.
            triggerType triggerType = (triggerType)Enum.Parse(typeof(triggerType), TriggerID.Text);
            int TriggerTypeID = (int)triggerType;

            TextBox TriggerName = (TextBox)gvTrigger.Rows[e.RowIndex].FindControl("gvEditTriggerName");
            DropDownList Status = (DropDownList)gvTrigger.Rows[e.RowIndex].FindControl("ddlEditStatus");
            
            //log entry
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, "Updating trigger - TerminalID:[" + TerminalSN.Text + "], triggerType:[" + TriggerID.Text + "], triggerID:[" + TriggerTypeID.ToString() + "], status:[" + Status.SelectedValue + "], triggerName:[" + TriggerName.Text + "]");

            // These keys feed the data source's update parameters; the status is "1", "0", or ""
            // when the prompt row is chosen.
            e.NewValues["pTerminalSN"] = TerminalSN.Text.Trim();
            e.NewValues["pTriggerID"] = TriggerTypeID;
            e.NewValues["pTriggerName"] = TriggerName.Text.Trim();
            e.NewValues["pStatus"] = Status.SelectedValue;

        }

        /// <summary>
        /// Gives the update call its own error object so that the Updated handler reads only this
        /// update's result.
        /// </summary>
        protected void objDataSourceTrigger_Updating(object sender, ObjectDataSourceMethodEventArgs e)
        {
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        /// <summary>
        /// On failure it returns after logging; otherwise it shows and logs the localized success
        /// text loaded in Page_Load.
        /// </summary>
        protected void objDataSourceTrigger_Updated(object sender, ObjectDataSourceStatusEventArgs e)
        {
            //Check and display resulting error
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
               //add logging entry
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
                return;
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Success, msgUpdateSuccess);
                
                //log entry
                AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgUpdateSuccess);
            }
        }

        /// <summary>
        /// Builds a one-table DataSet of status choices: a prompt row with an empty value, then
        /// Enabled as "1" and Disabled as "0".
        /// </summary>
        public DataSet GetEditStatus()
        {
            //Create data set
            DataSet myData = new DataSet();

            //Create data table
            DataTable myStatus = new DataTable();

            //Create display and value columns of data table
            DataColumn col = new DataColumn("statusDisplay");
            col.DataType = System.Type.GetType("System.String");
            myStatus.Columns.Add(col);

            col = new DataColumn("statusValue");
            col.DataType = System.Type.GetType("System.String");
            myStatus.Columns.Add(col);

            //Create blank row of data table
            DataRow toInsert = myStatus.NewRow();
            // The empty value here passes through as an empty pStatus if the user leaves the
            // prompt selected.
            toInsert["statusDisplay"] = "<-- Select -->";
            toInsert["statusValue"] = "";
            myStatus.Rows.Add(toInsert);

            //Create enabled row of data table
            toInsert = myStatus.NewRow();
            toInsert["statusDisplay"] = "Enabled";
            toInsert["statusValue"] = "1";
            myStatus.Rows.Add(toInsert);

            //Create disabled row of data table
            toInsert = myStatus.NewRow();
            toInsert["statusDisplay"] = "Disabled";
            toInsert["statusValue"] = "0";
            myStatus.Rows.Add(toInsert);

            myData.Tables.Add(myStatus);

            return myData;
        }


        //get language string
        private void LoadLangStrings()
        {
            // Each GetLocalResourceObject result is converted with ToString, so every one of these
            // resource keys must exist for the page's culture.
            msgUpdateSuccess = GetLocalResourceObject("msgUpdateSuccess").ToString();
            msgTriggerName = GetLocalResourceObject("msgTriggerName").ToString();
            msgLength = GetLocalResourceObject("msgLength").ToString();
        }
        #endregion
    }
}
