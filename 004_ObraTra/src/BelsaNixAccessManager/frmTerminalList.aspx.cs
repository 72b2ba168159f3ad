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
    using AccessManagerCore;
    using AjaxControlToolkit;
    using System.Collections.Generic;

    public partial class frmTerminalList : System.Web.UI.Page
    {
        #region Private fields
        private AccessError _error = new AccessError();
        #endregion

        #region Page Events
        protected void Page_Load(object sender, EventArgs e)
        {
            ucMessageBox.Visible = false;
            PopupDetailsMessageController.Visible = false;

            if (!IsPostBack)
            {

                //by default, we are expecting no departmentID in session variable.
                //so departmentID==-1 then we can't get department id from session

                //populate the terminal count
                nHibernateSession mynHibernateSession = nHibernateSession.Instance;
                TerminalDAO myTerminalDAO = new TerminalDAO(mynHibernateSession.SessionFactory);
                // The full terminal count is shown first and replaced below only when a department
                // admin's own list loads without error.
                lblTermCount.Text = myTerminalDAO.TerminalCount().ToString();

               
                // -1 comes from GetDepartmentID when no usable department is in session, and is
                // treated as a global admin who sees every terminal.
                if (GetDepartmentID() != -1)///DepartmentID:-1 means Global admin always has OrganisationID=NULL record in DB table dept_admin. Only Department admin will get OrganisationID back here
                {
                    AccessError accessERRORLoadTermCount = new AccessError();
                    List<AccessManagerCore.TerminalMap> terminallist = TerminalClass.GetTerminalsByDeptID(GetDepartmentID(), "TerminalName", "asc", accessERRORLoadTermCount);

                    if ((terminallist != null) && (accessERRORLoadTermCount.NoErrorStatus))
                    {
                        lblTermCount.Text = terminallist.Count().ToString();
                    }
                }

                ((BaseDAO)myTerminalDAO).Dispose();
            }
        }

        /// <summary>
        /// Reads the department from the first row of the UserPermission DataSet; -1 means none. A
        /// missing session entry, no tables or an unparsable value all give -1; a DataSet with a
        /// table but no rows would throw on Rows[0].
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
                    // The parse check only guards the path to -1; a literal "-1" skips it and
                    // falls through to Convert, which returns -1 anyway.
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

        #endregion

        #region Protected Functions
        protected DateTime ConvertTime(int pTime)
        {
            // Treats pTime as whole seconds since 1970-01-01, so 86400 gives 1970-01-02 00:00. The
            // result has DateTimeKind.Unspecified and no local-time shift is applied.
            DateTime starttime = new DateTime(1970, 01, 01);
            DateTime time = DateTime.MinValue;

            //convert the last sync time, from UTC to DateTime
            time = starttime + TimeSpan.FromSeconds(pTime);
            return time;
        }
        protected string ConvertURL(string pValue)
        {
            return "http://" + pValue;
        }

        /// <summary>
        /// Returns the SyncType member name for the number. An int with no matching member still
        /// casts and prints as the number itself, so the catch branch shows an error and returns ""
        /// only if Convert throws.
        /// </summary>
        protected string ConvertSyncType(Int32 pSyncType)
        {
            string retVal = "";
            try
            {
                SyncType mySync = (SyncType)pSyncType;
                return Convert.ToString(mySync);
            }
            catch (Exception ex)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, ex.Message);
                return retVal;
            }
        }

        protected void gvTerminalList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            //Get the index of the row command
            int rowIndex = -1;

            //Grab more data from the data source
            if (e.CommandName == "Select2")
            {
                // For the "Select2" command the argument is the row index within the current grid
                // page, which is used both to find the row and as SelectedIndex.
                rowIndex = Convert.ToInt32(e.CommandArgument);

                Label label = (Label)gvTerminalList.Rows[rowIndex].FindControl("lblTerminalID");

                // Setting SelectedIndex before ReloadPopup matters, because the details and sync
                // data sources read the terminal key from the selected row while binding.
                gvTerminalList.SelectedIndex = rowIndex;

                //reload popup windows
                ReloadPopup();
            }
        }
        #endregion

        #region Private Functions
        private void ReloadPopup()
        {
            // Binding the details view raises objDataSourceTerminalDetails_Selecting, which also
            // stores the chosen terminal in this page's view state for a later resync.
            dvTerminalDetails.DataBind();
            dvTerminalDetails.Visible = true;

            gvSyncData.DataBind();

            //show the popup windows
            ShowPopup();
        
        }

        private void ShowPopup()
        {
            //show the popup windows
            mdlDetailsPopup.Show();
        }


        /// <summary>
        /// Assumes a row is selected; with SelectedIndex -1 the DataKeys lookup throws, unlike the
        /// sync data handler, which returns early.
        /// </summary>
        protected void objDataSourceTerminalDetails_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            //Retrieve the terminal id from the selected row.
            //(The grid view is the parent of it's child data source.)
            string terminalID = Convert.ToString(gvTerminalList.DataKeys[gvTerminalList.SelectedIndex].Values[0]);
            e.InputParameters["pTerminalID"] = terminalID;

            // A new error object per select lets the Selected handler tell whether this call
            // failed; _error is then read back in the matching Selected handler.
            _error = new AccessError();
            e.InputParameters["pError"] = _error;

            // This is a static member, so the value is shared by every request using
            // TerminalClass, not only this page's user.
            TerminalClass.currentTerminal = terminalID;
            ViewState["CurrentTerminal"] = terminalID;
        }


        protected void objDataSourceTerminalDetails_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            //Check for error and display the error
            if (!_error.NoErrorStatus)
            {
                PopupDetailsMessageController.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                //add logging entry
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);

                //show the popup windows
                ShowPopup();
            }
        }

        protected void objectDataSourceTerminalSyncData_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {

            if (gvTerminalList.SelectedIndex < 0)
            {
                return;
            }

            string terminalID = Convert.ToString(gvTerminalList.DataKeys[gvTerminalList.SelectedIndex].Values[0]);
            e.InputParameters["pTerminalID"] = terminalID;

            _error = new AccessError();
            e.InputParameters["pError"] = _error;

            
        }

        protected void objectDataSourceTerminalSyncData_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            //Check for error and display the error
            if (!_error.NoErrorStatus)
            {
                PopupDetailsMessageController.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                //add logging entry
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);

                //show the popup windows
                ShowPopup();
            }
        }

        /// <summary>
        /// The sort is kept in session as "Field dir" separated by one space; the split below
        /// relies on that shape, and a missing direction part would throw.
        /// </summary>
        protected void objDataSourceTerminalList_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            //Check sorting session
            if (Session["SortExpressionAndDirection1"] == null)
            {
                e.InputParameters["pSortExpression"] = "TerminalSN";
                e.InputParameters["pSortDirection"] = "asc";
                // This session key is also used by frmEditTrigger with a different default field,
                // so moving between the pages can carry a sort field across.
                Session["SortExpressionAndDirection1"] = "TerminalSN asc";
            }
            else
            {
                String[] sortExpressionAndDirection = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');
                e.InputParameters["pSortExpression"] = sortExpressionAndDirection[0];
                e.InputParameters["pSortDirection"] = sortExpressionAndDirection[1];
            }

          
            e.InputParameters["deptID"]=this.GetDepartmentID();  //for super admin, he always has deptID=NULL

            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceTerminalList_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            //Check for error and display the error
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                //add logging entry
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Clicking the current sort field flips asc/desc; any other field starts ascending. The
        /// grid's own sort is cancelled and the data source sorts from session.
        /// </summary>
        protected void gvTerminalList_Sorting(object sender, GridViewSortEventArgs e)
        {
            //Check for sorting session
            if (Session["SortExpressionAndDirection1"] == null)
            {
                Session["SortExpressionAndDirection1"] = "TerminalSN asc";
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
            gvTerminalList.DataBind();

            //Tell GridView not to perform the default sorting operation
            e.Cancel = true;

        }

        protected void gvTerminalList_RowCreated(object sender, GridViewRowEventArgs e)
        {
            //Hide the first column
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                // Column 0 is kept in the markup but hidden in the browser, for every row type
                // except the pager.
                e.Row.Cells[0].Style.Add("display", "none");
            }
        }

        protected void btnDetailsPopupResync_Click(object sender, EventArgs e)
        {
            //msg
            lblResyncStatus.Text = " ";

            //need confirmation if there is data already in DB sync
            if (gvSyncData.Rows.Count > 0)
            {
                ShowPopup();

                mdlPopup.Show();
            }
            else
            {
                resyncusers();
            }

        }

        protected void btnConfirm_Click(object sender, EventArgs e)
        {
            resyncusers();
          
        }
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            lblResyncStatus.Text = "Resync users has been aborted";
            lblResyncStatus.ForeColor = System.Drawing.Color.Red;

            ShowPopup();
        }

        protected void btnDetailsPopupRefresh_Click(object sender, EventArgs e)
        {
            //reload popup windows
            ReloadPopup();
        }


        protected void btnDetailsPopupClose_Click(object sender, EventArgs e)
        {


            lblResyncStatus.Text = "";

            //for null record of action, so we can refresh this manually
            //likely that it has recently added/removed or updated
            gvTerminalList.DataBind();

        }


        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            //for null record of action, so we can refresh this manually
            //likely that it has recently added/removed or updated
            gvTerminalList.DataBind();
            
                  
        }

        #endregion 

        #region Protected FUNCTIONS 
        /// <summary>
        /// Opens a DAO for every row that is created, including header and footer, and checks
        /// pending sync per data row; this is one database query per terminal shown.
        /// </summary>
        protected void gvTerminalList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            nHibernateSession mynHibernateSession = nHibernateSession.Instance;
            TerminalDAO myTerminalDAO = new TerminalDAO(mynHibernateSession.SessionFactory);

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
            Label lbl=(Label)e.Row.FindControl("lblTerminalSN");  
            string sernum=lbl.Text;

            if (myTerminalDAO.PendingSync(sernum))
            {
                System.Web.UI.WebControls.Image img1 = new System.Web.UI.WebControls.Image();
                img1.ImageUrl = "~/images/warning.png";
                img1.Height = 20; img1.Width = 20;
                
                // Cell 9 must be the warning column in the markup; changing the column order moves
                // or breaks the icon.
                e.Row.Cells[9].Controls.Add(img1);
            }

            }

            ((BaseDAO)myTerminalDAO).Dispose();
        }

        /// <summary>
        /// First rebuilds the terminal's DB sync list from all users, then rereads that list and
        /// builds an import package for it. It works on the terminal kept in view state, set when the
        /// details popup was last bound.
        /// </summary>
        private void resyncusers()
        {
            List<UserMap> users = null;

            AccessError MyERROR = new AccessError();


            users = UserClass.GetAllUser(MyERROR);

            string currentTerminal = Convert.ToString(ViewState["CurrentTerminal"]);

            CopyALLUsers(users, currentTerminal,MyERROR);

            if (!MyERROR.NoErrorStatus)
            {
                lblResyncStatus.Text = MyERROR.ErrorMessage;
                lblResyncStatus.ForeColor = System.Drawing.Color.Red;
                //add logging entry
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, MyERROR.ErrorMessage);

                return;
            }
           

            MyERROR = new AccessError();

            // Runs only when copying succeeded, so the list read here is the freshly rebuilt one.
            var TerminalUserList = TerminalClass.GetAllTerminalUserListByTerminalID(null,null,currentTerminal, MyERROR);

            UserImportClass myIUC = new UserImportClass(currentTerminal, true);
            bool resyncFailed = false;
          
            foreach (TerminalUserMap terminaluser in TerminalUserList)
            {
                String userid =terminaluser.UserID;

                MyERROR = new AccessError();
                UserMap usermap = UserClass.GetUserByUserID(userid, MyERROR);

                if (usermap == null)
                {
                    lblResyncStatus.Text = ("Prepare DB sync - " + MyERROR.ErrorMessage);
                    lblResyncStatus.ForeColor = System.Drawing.Color.Red;
                    //add logging entry
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Prepare DB sync - " + MyERROR.ErrorMessage);
                    resyncFailed = true;
                }
                else
                {



                    MyERROR = new AccessError();
                    int prevuserid = usermap.ID;
                    // The user is sent with the terminal-side unique ID instead of the database
                    // ID.
                    usermap.ID = terminaluser.uniqueID;


                    //if we calculate this value before
                    if (usermap.CardSN == prevuserid.ToString())
                    {
                        usermap.CardSN = usermap.ID.ToString();
                    }


                    myIUC.AddUser(usermap, MyERROR);

                    if (!MyERROR.NoErrorStatus)
                    {
                        lblResyncStatus.Text = ("Prepare DB sync(add users) - " + MyERROR.ErrorMessage);
                        lblResyncStatus.ForeColor = System.Drawing.Color.Red;
                        //add logging entry
                        AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Prepare DB sync(add users) - " + MyERROR.ErrorMessage);
                        resyncFailed = true;
                    }

                }//else on -if (usermap == null)

            }//end of foreach
            AccessError packageError = new AccessError();
            // The package result is checked, and success is shown only when no step failed.
            myIUC.CreateUserSQLPackage(packageError);///we have this package to be executed in the insert query
            if (!packageError.NoErrorStatus)
            {
                lblResyncStatus.Text = ("Prepare DB sync(package) - " + packageError.ErrorMessage);
                lblResyncStatus.ForeColor = System.Drawing.Color.Red;
                //add logging entry
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Prepare DB sync(package) - " + packageError.ErrorMessage);
                resyncFailed = true;
            }
            if (resyncFailed)
            {
                ShowPopup();
                return;
            }
            lblResyncStatus.Text = "Resync users success";
            lblResyncStatus.ForeColor = System.Drawing.Color.Blue;
            //add logging entry
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, "Resync users success");
            ShowPopup();
        }

        /// <summary>
        /// Clears the terminal's sync entries and adds one per source user; the first failure stops
        /// the copy and is reported through the error object passed in.
        /// </summary>
        private void CopyALLUsers(List<UserMap> UserSourceList, string Target_Terminal, AccessError error)
        {
            List<TerminalUserMap> UserList = new List<TerminalUserMap>();//want to check TargetTerminal current users who will be deleted and then added.
            AccessError MyERROR = new AccessError();

            ///get this target_terminal list,though we don't need this result
            UserList = TerminalClass.GetTerminalUserList(Target_Terminal, MyERROR);

            TerminalClass.DeleteAllTerminalUserDBSync(Target_Terminal, error);

            if (!error.NoErrorStatus)
            {
                return;//error encountered
            }

            int userInTerminaluid;

            foreach (UserMap userMap in UserSourceList)
            {
                // The caller's error object is used throughout, so a failure below stops the copy
                // and reaches the caller.

                userInTerminaluid = -1; //init

                userInTerminaluid = //save this userid's userinterminal uid-
                       TerminalClass.GetExistingAccessUserUid(userMap.UserID, error);


                // A uid of 1 or more means the user already has a terminal uid, which is kept;
                // otherwise the user's database ID is used.
                if (userInTerminaluid >= 1) //when user is empty/NULL then userInTerminaluid==0
                {


                    TerminalClass.AddTerminalUserDBSync(userMap.UserID, Target_Terminal, userInTerminaluid, error);
                }
                else
                {


                    TerminalClass.AddTerminalUserDBSync(userMap.UserID, Target_Terminal, userMap.ID, error);
                }
                if (!error.NoErrorStatus)
                {
                    return;
                }
            }


        }

        #endregion



    }
}
