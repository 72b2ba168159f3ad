/*
 * Lets a user copy terminal-user assignments to a destination terminal, then builds a user SQL
 * package for that terminal's database sync. The source is either the full Access Manager user
 * list or another terminal's user list, which may include terminals that were deleted but still
 * have users. Page_Load fills both drop-downs on first load. Changing a drop-down or sorting a
 * grid rebinds that grid: its ObjectDataSource Selecting handler takes the sort order from session
 * state and the terminal ID from the drop-down, and hands over the shared _error field that the
 * matching Selected handler then checks. btnSubmit_Click sets maxUser from the destination
 * terminal, copies or merges the users, then re-reads the destination's users to build the sync
 * package. MergeUser reports failure through bMergeFailed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using AccessManagerCore;
using ObraTra.Account;
using System.Security.Cryptography.X509Certificates;
using ICSharpCode.SharpZipLib.Zip;
using System.Security.Cryptography;
using System.Data;

namespace ObraTra.BelsaNixAccessManager
{
    public class frmTerminalCopyUser : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by the Selecting and Selected handlers of both data sources. Each Selecting
        /// handler replaces it with a fresh instance and passes it as pError, so the Selected
        /// handler that follows reads whatever error the select method recorded.
        /// </summary>
        AccessError _error = new AccessError();
        string msgSameTerminal;
        string msgCopySource;
        string msgCopyDestination;
        string msgCopySuccess;
        /// <summary>
        /// Fixed text, unlike the other messages, which LoadLangStrings fills from local resources
        /// on every request.
        /// </summary>
        string msgTerminalUser = "The number of users for the destination terminal exceed.";
        /// <summary>
        /// Set from the destination terminal's MaxUser in btnSubmit_Click before any copy or merge
        /// runs, and read by MergeUser as the cap on the destination's user count.
        /// </summary>
        int maxUser = 0;
        /// <summary>
        /// MergeUser sets this to true on entry and back to false only after it has walked the
        /// whole source list. Any early return leaves it true, which btnSubmit_Click checks so it
        /// can stop before the sync step.
        /// </summary>
        bool bMergeFailed = false;

        protected Localize Localize1;
        protected MessageController ucMessageBox;
        protected Localize Localize2;
        protected Label lblSourceTerminal;
        protected DropDownList ddlSourceTerminal;
        protected RequiredFieldValidator SourceTerminalRequired;
        protected Label lblDestinationTerminal;
        protected DropDownList ddlDestinationTerminal;
        protected RequiredFieldValidator DestinationTerminalRequired;
        protected CheckBox chkCopy;
        protected Label Label10;
        protected Localize Localize3;
        protected GridView gvTerminalUser;
        protected ObjectDataSource objDataSourceTerminalUser;
        protected Localize Localize4;
        protected GridView gvDestination;
        protected ObjectDataSource ObjectDataSourceDestinationTerminalUser;
        protected Label lblDBSync;
        protected Button btnSubmit;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden at the start of every request, so a message appears only if an event handler
            // later in the same request shows one.
            ucMessageBox.Visible = false;
            // Runs on postbacks too, because the message fields are instance fields and start
            // empty on each request.
            LoadLangStrings();
            if (!IsPostBack)
            {
                // The drop-downs are filled only on the first load. On postbacks their items come
                // back from view state, so filling them again would add duplicate entries.
                LoadTerminal();
                chkCopy.Checked = false;
            }

        }

        /// <summary>
        /// Returns -1 when there is no permission data set in session or when the stored
        /// DepartmentID is "-1" or not numeric, and the parsed number otherwise. For example, "12"
        /// gives 12, "abc" gives -1 and "-1" gives -1. Callers treat -1 as no department filter.
        /// </summary>
        private int GetDepartmentID()
        {
            int DepartID = -1;
            if (Session["UserPermission"] != null)
            {
                DataSet ds = (DataSet)Session["UserPermission"];

                // When the value is "-1", the && stops before TryParse, so DepartID keeps its
                // initial -1. When TryParse fails, it sets DepartID to 0, and the body puts it
                // back to -1.
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1" &&
                    !int.TryParse(ds.Tables[0].Rows[0]["DepartmentID"].ToString(), out DepartID))
                {
                    DepartID = -1;
                }
            }

            return DepartID;
        }

        private void LoadTerminal()
        {
            AccessError mError = new AccessError();
            // The list comes back ordered by TerminalID ascending, so both drop-downs list
            // registered terminals in that order, including the department-filtered branches.
            List<TerminalMap> terminalList = TerminalClass.GetAllTerminals("TerminalID", "asc", mError);
            if (!mError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "GetAllTerminals(frmTerminalCopyUser), " + mError.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "GetAllTerminals(frmTerminalCopyUser), " + mError.ErrorMessage);
                return;
            }


            mError = new AccessError();
            List<TerminalUserMap> CheckTerminalUserMapList = TerminalClass.GetAllTerminalUserList(mError);
            if (!mError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "GetAllTerminalUserList(frmTerminalCopyUser), " + mError.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "GetAllTerminalUserList(frmTerminalCopyUser), " + mError.ErrorMessage);
                return;
            }
           

            // Sorted, distinct terminal IDs taken from every terminal-user row. For example, rows
            // for T1, T3 and T3 give T1, T3.
            var uniqueTerminalList = from t in CheckTerminalUserMapList orderby t.TerminalID select t.TerminalID;
            var items = uniqueTerminalList.Distinct();

            ArrayList uniqueterminalsOnly = new ArrayList();
            foreach (var value in items)
            {
                // Keeps only IDs with no matching registered terminal. With registered terminals
                // T1 and T2 and user rows on T1 and T3, uniqueterminalsOnly ends up holding just
                // T3.
                var FilteredTerminal = from terminal in terminalList where terminal.TerminalID == value select terminal.TerminalID;
                if (FilteredTerminal.Count() <= 0)
                {
                    //Collect deleted terminals that still have terminal users
                    uniqueterminalsOnly.Add(value);
                }
            }

            //For Source Terminal
            ddlSourceTerminal.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
            // The value "Access" is what btnSubmit_Click tests to copy from the full Access
            // Manager user list instead of a terminal.
            ddlSourceTerminal.Items.Add(new ListItem(GetLocalResourceObject("ListItemAccessManager").ToString(), "Access"));

            // Registered terminals carry a " (R)" suffix in the text, while the item value is the
            // bare TerminalID that the data source and submit handler use.
            if (GetDepartmentID() == -1)
            {
                foreach (var terminal in terminalList)
                {
                    ddlSourceTerminal.Items.Add(new ListItem(terminal.TerminalID + " (R)", terminal.TerminalID));
                }
            }
            else
            {
                AccessError error2 = new AccessError();
                // With a department, a terminal is listed only if it is also in the department's
                // list. The outer loop over terminalList sets the order, so the department list's
                // TerminalName order is not used here.
                List<TerminalMap> terminals2 = TerminalClass.GetTerminalsByDeptID(GetDepartmentID(), "TerminalName", "asc", error2);

                foreach (var terminal in terminalList)
                {
                    foreach (var terminal2 in terminals2)
                    {
                        if (terminal.TerminalID == terminal2.TerminalID)
                        {
                            ddlSourceTerminal.Items.Add(new ListItem(terminal.TerminalID + " (R)", terminal.TerminalID));
                            break;
                        }
                    }
                }
            }

            //Add uniqueterminalsOnly - For terminal still register terminal user but terminal has been deleted.
            if (GetDepartmentID() == -1)
            {
                // Terminals that still have users but are no longer registered get a " (U)" suffix
                // and appear only in the source list, never as a destination.
                foreach (var value in uniqueterminalsOnly)
                {
                    ddlSourceTerminal.Items.Add(new ListItem(value.ToString() + " (U)", value.ToString()));
                }
            }
            else
            {
                AccessError error3 = new AccessError();
                // The department filter for unregistered terminals compares the boxed ID's string
                // form with TerminalDept.TerminalID.
                List<TerminalDept> terminals3 = TerminalClass.GetUnregisterTerminalsByDeptID(GetDepartmentID(), error3);

                foreach (var value in uniqueterminalsOnly)
                {
                    foreach (var terminal3 in terminals3)
                    {
                        if (value.ToString() == terminal3.TerminalID)
                        {
                            ddlSourceTerminal.Items.Add(new ListItem(value.ToString() + " (U)", value.ToString()));
                            break;
                        }
                    }
                }
            }

            //For Destination Terminal
            ddlDestinationTerminal.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));

            // The destination list has no "Access" entry and no unregistered terminals, and uses
            // the plain TerminalID as both text and value.
            if (GetDepartmentID() == -1)
            {
                foreach (var terminal in terminalList)
                {
                    ddlDestinationTerminal.Items.Add(new ListItem(terminal.TerminalID, terminal.TerminalID));
                }
            }
            else
            {
                AccessError error2 = new AccessError();
                List<TerminalMap> terminals2 = TerminalClass.GetTerminalsByDeptID(GetDepartmentID(), "TerminalName", "asc", error2);

                foreach (var terminal in terminalList)
                {
                    foreach (var terminal2 in terminals2)
                    {
                        if (terminal.TerminalID == terminal2.TerminalID)
                        {
                            ddlDestinationTerminal.Items.Add(new ListItem(terminal.TerminalID, terminal.TerminalID));
                            break;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Supplies the select method's parameters for the source grid. The sort order is stored in
        /// session as "expression direction", for example "UserID asc", and split on the space into
        /// its two parts.
        /// </summary>
        protected void objDataSourceTerminalUser_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            if (Session["SortExpressionAndDirection1"] == null)
            {
                e.InputParameters["pSortExpression"] = "UserID";
                e.InputParameters["pSortDirection"] = "asc";
                // The first bind stores the default, so gvTerminalUser_Sorting can toggle from a
                // known state.
                Session["SortExpressionAndDirection1"] = "UserID asc";
            }
            else
            {
                string[] sortExpressionAndDirection = Session["SortExpressionAndDirection1"].ToString().Trim().Split((' '));
                e.InputParameters["pSortExpression"] = sortExpressionAndDirection[0];
                e.InputParameters["pSortDirection"] = sortExpressionAndDirection[1];
            }

            // Before a terminal is picked, this is the empty value of the placeholder item.
            e.InputParameters["pTerminalID"] = ddlSourceTerminal.SelectedValue;
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceTerminalUser_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Works the same way as the source grid's handler, but uses its own session key so each
        /// grid keeps its own sort order.
        /// </summary>
        protected void ObjectDataSourceDestinationTerminalUser_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            if (Session["SortExpressionAndDirection2"] == null)
            {
                e.InputParameters["pSortExpression"] = "UserID";
                e.InputParameters["pSortDirection"] = "asc";
                Session["SortExpressionAndDirection2"] = "UserID asc";

            }
            else
            {
                string[] sortExpressionAndDirection = Session["SortExpressionAndDirection2"].ToString().Trim().Split((' '));
                e.InputParameters["pSortExpression"] = sortExpressionAndDirection[0];
                e.InputParameters["pSortDirection"] = sortExpressionAndDirection[1];
            }

            e.InputParameters["pTerminalID"] = ddlDestinationTerminal.SelectedValue;
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        protected void ObjectDataSourceDestinationTerminalUser_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        protected void ddlSourceTerminal_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvTerminalUser.DataBind();

        }

        protected void ddlDestinationTerminal_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvDestination.DataBind();
        }

        /// <summary>
        /// Clicking the column that is already sorted flips its direction, and clicking another
        /// column starts ascending. For example, with "UserID asc" stored, clicking UserID stores
        /// "UserID desc", and clicking Name then stores "Name asc".
        /// </summary>
        protected void gvTerminalUser_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (Session["SortExpressionAndDirection1"] == null)
            {
                Session["SortExpressionAndDirection1"] = "UserID asc";
            }

            string[] sortExpressionAndDirection = Session["SortExpressionAndDirection1"].ToString().Trim().Split((' '));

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
            // Rebinding fires objDataSourceTerminalUser_Selecting, which reads the session value
            // just written.
            gvTerminalUser.DataBind();

            // Cancels the GridView's own sort handling, because the order has already been passed
            // to the select method through the session value.
            e.Cancel = true;
        }

        /// <summary>
        /// Same toggle as gvTerminalUser_Sorting, applied to the destination grid's session key.
        /// </summary>
        protected void gvDestination_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (Session["SortExpressionAndDirection2"] == null)
            {
                Session["SortExpressionAndDirection2"] = "UserID asc";
            }

            string[] sortExpressionAndDirection = Session["SortExpressionAndDirection2"].ToString().Trim().Split((' '));

            if (e.SortExpression == sortExpressionAndDirection[0])
            {
                if (sortExpressionAndDirection[1] == "asc")
                {
                    Session["SortExpressionAndDirection2"] = e.SortExpression + " desc";
                }
                else
                {
                    Session["SortExpressionAndDirection2"] = e.SortExpression + " asc";
                }
            }
            else
            {
                Session["SortExpressionAndDirection2"] = e.SortExpression + " asc";
            }
            gvDestination.DataBind();

            e.Cancel = true;

        }


        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string Destination_Terminal = ddlDestinationTerminal.SelectedValue;
            string SourceTerminal = ddlSourceTerminal.SelectedValue;
            // Also catches the case where both drop-downs still hold their empty placeholder
            // values.
            if (SourceTerminal == Destination_Terminal)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgSameTerminal);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgSameTerminal);
                return;
            }
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgCopySource + ":[" + SourceTerminal + "], " + msgCopyDestination + ":[" + Destination_Terminal + "]");

            AccessError mError = new AccessError();
            List<TerminalUserMap> terminalUserSourceList = null;
            List<UserMap> UserSourceList = null;

            bool bControlMaxUser = false;

            TerminalMap SelectedTerminal = new TerminalMap();
            // The destination's record supplies MaxUser, the limit for both copy modes. A lookup
            // error ends the request before anything is changed.
            SelectedTerminal = TerminalClass.GetTerminalByTerminalID(Destination_Terminal, mError);

            if (!mError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, mError.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, mError.ErrorMessage);
                return;
            }

            maxUser = SelectedTerminal.MaxUser;



            mError = new AccessError();
            // The Access source loads every user, and only this branch is checked against maxUser
            // as a user list. The terminal branch loads that terminal's user rows and is checked
            // through terminalUserSourceList instead.
            if (SourceTerminal == "Access")
            {
                // Source From Access Manager
                bControlMaxUser = true;
                UserSourceList = UserClass.GetAllUser(mError);

            }
            else
            {
                // Source From Another Terminal
                bControlMaxUser = false;
                terminalUserSourceList = TerminalClass.GetAllTerminalUserListByTerminalID(null, null, SourceTerminal, mError);
            }

            // Checked means overwrite: the destination's existing terminal users are deleted and
            // replaced by the source list.
            if (chkCopy.Checked) //overwrite
            {
                //Check max_user on source list and destination terminal
                if (bControlMaxUser == true)
                {
                    // A count equal to maxUser is allowed. With maxUser 100, a list of 100 users
                    // copies and a list of 101 is rejected before anything is deleted.
                    if (UserSourceList.Count > maxUser)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, msgTerminalUser);
                        AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgTerminalUser);
                        return;
                    }
                }
                else
                {
                    if (terminalUserSourceList.Count > maxUser)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, msgTerminalUser);
                        AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgTerminalUser);
                        return;
                    }

                }


                if (bControlMaxUser == true)
                {
                    CopyALLUsers(UserSourceList, Destination_Terminal, mError);
                }
                else
                {
                    // Both copy methods take mError and record failures in it, which is why it is
                    // checked right after the call.
                    CopyAndOverwriteUser(terminalUserSourceList, Destination_Terminal, mError);
                }

                if (!mError.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, mError.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, mError.ErrorMessage);
                    return;
                }

            }
            else //merge
            {
                //Check max_user on source list and destination terminal
                if (bControlMaxUser == true)
                {
                    // For the Access source, merge mode also calls CopyALLUsers, which first
                    // deletes all destination users, so the result is the same as overwrite.
                    if (UserSourceList.Count > maxUser)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, msgTerminalUser);
                        AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgTerminalUser);
                        return;
                    }

                    CopyALLUsers(UserSourceList, Destination_Terminal, mError);
                    if (!mError.NoErrorStatus)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, mError.ErrorMessage);
                        AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, mError.ErrorMessage);
                        return;
                    }
                }
                else
                {
                    // Passes true so merged users are added with their source uniqueID through the
                    // DB-sync call. Users over the cap are skipped without a message, and only a
                    // failed call sets bMergeFailed.
                    MergeUser(true, terminalUserSourceList, Destination_Terminal);
                    if (bMergeFailed)
                        return;
                }
            }

            // prepare db sync
            mError = new AccessError();
            // Re-reads the destination after the copy or merge, so the package describes the
            // terminal's full user set and not only the users just added.
            List<TerminalUserMap> terminalUserMapList = TerminalClass.GetAllTerminalUserListByTerminalID(null, null, Destination_Terminal, mError);
            UserImportClass userImport = new UserImportClass(Destination_Terminal, true);
            bool bSyncError = false;
            // A failure for one user is shown and logged, then the loop goes on to the next user.
            // bSyncError remembers that something failed.
            foreach (TerminalUserMap usermap in terminalUserMapList)
            {
                string sUserID = usermap.UserID;
                mError = new AccessError();
                var user = UserClass.GetUserByUserID(sUserID, mError);
                if (user == null)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "Prepare DB sync - " + mError.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Prepare DB sync - " + mError.ErrorMessage);
                    bSyncError = true;

                }
                else
                {
                    mError = new AccessError();
                    int oriUID = user.ID;
                    // The user record is sent under the terminal-specific uniqueID rather than the
                    // Access Manager ID.
                    user.ID = usermap.uniqueID;
                    // A card serial number that equals the old ID follows the ID. For example,
                    // with ID 42, CardSN "42" and uniqueID 7, the result is ID 7 and CardSN "7".
                    // CardSN "A100" stays as it is.
                    if (user.CardSN == oriUID.ToString()) user.CardSN = user.ID.ToString();
                    userImport.AddUser(user, mError);
                    if (!mError.NoErrorStatus)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, "Prepare DB sync(add users) - " + mError.ErrorMessage);
                        AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Prepare DB sync(add users) - " + mError.ErrorMessage);
                        bSyncError = true;
                    }
                }
            }
            // The package is built even after per-user failures, but the success message needs
            // both a clean package and no user errors.
            AccessError mError2 = new AccessError();
            // The package is created even when some users failed to resolve or add above. The
            // success message below is shown only when everything succeeded.
            userImport.CreateUserSQLPackage(mError2);
            if (!mError2.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Prepare DB sync - " + mError2.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "Prepare DB sync - " + mError2.ErrorMessage);
            }
            if (!mError2.NoErrorStatus || bSyncError)
            {
                // The destination grid is rebound on the failure path too, because the
                // terminal-user changes made above are already stored.
                gvDestination.DataBind();
                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, msgCopySuccess);
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgCopySuccess);
            gvDestination.DataBind();
        }

        /// <summary>
        /// For each source user, the destination's user list is reloaded, so its count includes
        /// users added earlier in this same loop. A user is added only if not already on the
        /// destination and while the count is below maxUser. For example, with maxUser 3, two
        /// existing users and three new source users, the first is added and the other two are
        /// skipped.
        /// </summary>
        private void MergeUser(bool pIsDBSync, List<TerminalUserMap> terminalUserSourceList, string Target_Terminal)
        {
            AccessError mError = new AccessError();
            bMergeFailed = true;

            foreach (TerminalUserMap usermap in terminalUserSourceList)
            {
                List<TerminalUserMap> userresult = new List<TerminalUserMap>();
                // A failed lookup returns with bMergeFailed still true, which makes
                // btnSubmit_Click stop before the sync step.
                userresult = TerminalClass.GetTerminalUserList(Target_Terminal, mError);
                if (!mError.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, mError.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, mError.ErrorMessage);
                    return;
                }


                mError = new AccessError();
                bool bTerminalUserExist = TerminalClass.IsTerminalUserExist(usermap.UserID, Target_Terminal, mError);
                if (!mError.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, mError.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, mError.ErrorMessage);
                    return;
                }

                if ((bTerminalUserExist == false) && (userresult.Count < maxUser))  //cannot have count more than maximum user
                {
                    mError = new AccessError();
                    // true takes the DB-sync call, which also stores the source row's uniqueID;
                    // false uses the plain add without one.
                    if (pIsDBSync)
                    {
                        TerminalClass.AddTerminalUserDBSync(usermap.UserID, Target_Terminal, usermap.uniqueID, mError);
                    }
                    else
                    {
                        TerminalClass.AddTerminalUser(usermap.UserID, Target_Terminal, mError);
                    }

                    if (!mError.NoErrorStatus)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, mError.ErrorMessage);
                        AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, mError.ErrorMessage);
                        return;
                    }
                }
            }
            bMergeFailed = false;
        }

        /// <summary>
        /// Clears every terminal user on the destination, then adds each source row. A failure
        /// after the delete returns with the destination holding only the users added so far, and
        /// leaves the caller's error object set.
        /// </summary>
        private void CopyAndOverwriteUser(List<TerminalUserMap> terminalUserSourceList, string Target_Terminal, AccessError error)
        {
            AccessError mError = new AccessError();
            TerminalClass.GetTerminalUserList(Target_Terminal, mError);

            // Uses the caller's error object, so a failed delete is seen by btnSubmit_Click and
            // the loop below never runs.
            TerminalClass.DeleteAllTerminalUserDBSync(Target_Terminal, error);
            if (!error.NoErrorStatus)
                return;

            int userexist;
            foreach (TerminalUserMap usermap in terminalUserSourceList)
            {
                mError = new AccessError();

                userexist = -1;
                // A returned value of 1 or more is an existing ID for this UserID and is reused as
                // the uniqueID. Otherwise the source row's own ID is used.
                userexist = TerminalClass.GetExistingAccessUserUid(usermap.UserID, error);
                if (userexist >= 1)
                {
                    TerminalClass.AddTerminalUserDBSync(usermap.UserID, Target_Terminal, userexist, error);
                }
                else
                {
                    TerminalClass.AddTerminalUserDBSync(usermap.UserID, Target_Terminal, usermap.ID, error);
                }

                // One shared error object collects every call's status, so the first failure stops
                // the loop and stays visible to the caller.
                if (!error.NoErrorStatus)
                    return;
            }
        }

        /// <summary>
        /// Same delete-then-add steps as CopyAndOverwriteUser, but walks UserMap records from the
        /// Access Manager user list, so the fallback uniqueID is the user's own ID.
        /// </summary>
        private void CopyALLUsers(List<UserMap> UserSourceList, string Target_Terminal, AccessError error)
        {
            AccessError mError = new AccessError();
            TerminalClass.GetTerminalUserList(Target_Terminal, mError);

            TerminalClass.DeleteAllTerminalUserDBSync(Target_Terminal, error);
            if (!error.NoErrorStatus)
                return;

            int userexist;
            foreach (UserMap usermap in UserSourceList)
            {
                mError = new AccessError();
                userexist = -1;
                // The lookup writes into the caller's error object as well, so a failed lookup
                // also stops the loop at the check below.
                userexist = TerminalClass.GetExistingAccessUserUid(usermap.UserID, error);
                if (userexist >= 1)
                {
                    TerminalClass.AddTerminalUserDBSync(usermap.UserID, Target_Terminal, userexist, error);
                }
                else
                {

                    TerminalClass.AddTerminalUserDBSync(usermap.UserID, Target_Terminal, usermap.ID, error);
                }

                if (!error.NoErrorStatus)
                    return;
            }
        }

        private void CopyUser(List<TerminalUserMap> sourceTerminalUserList, List<TerminalUserMap> destinationTerminalUserList, string Target_Terminal)
        {
            AccessError mError = new AccessError();

            mError = new AccessError();

            ArrayList temparray = new ArrayList();

            foreach (TerminalUserMap usermap in destinationTerminalUserList)
            {
                var TempResult = from terminaluser in sourceTerminalUserList where terminaluser.UserID == usermap.UserID select terminaluser;
                if (TempResult.Count() == 0)
                    temparray.Add(usermap);
            }

            foreach (TerminalUserMap terminaluserdestination in temparray)
            {
                mError = new AccessError();
                TerminalClass.DeleteTerminalUser(terminaluserdestination.UserID, Target_Terminal, mError);
                if (!mError.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, mError.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, mError.ErrorMessage);
                    return;
                }
            }

            temparray = new ArrayList();

            foreach (TerminalUserMap usermap in sourceTerminalUserList)
            {
                var TempResult = from terminaluser in destinationTerminalUserList where terminaluser.UserID == usermap.UserID select terminaluser;
                if (TempResult.Count() == 0)
                    temparray.Add(usermap);
            }

            foreach (TerminalUserMap terminaluserdestination in temparray)
            {
                mError = new AccessError();
                TerminalClass.AddTerminalUser(terminaluserdestination.UserID, Target_Terminal, mError);
                if (!mError.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, mError.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, mError.ErrorMessage);
                    return;
                }
            }
        }




        /// <summary>
        /// Each key must exist in the page's local resources, because the result is converted with
        /// ToString. A missing key would throw during Page_Load on every request.
        /// </summary>
        private void LoadLangStrings()
        {
            msgSameTerminal = GetLocalResourceObject("msgSameTerminal").ToString();
            msgCopySource = GetLocalResourceObject("msgCopySource").ToString();
            msgCopyDestination = GetLocalResourceObject("msgCopyDestination").ToString();
            msgCopySuccess = GetLocalResourceObject("msgCopySuccess").ToString();
        }

    }
}
