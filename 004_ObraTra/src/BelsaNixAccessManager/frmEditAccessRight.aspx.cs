/*
 * Lists access rights in a grid filtered by group and terminal, and lets the user sort, edit and
 * delete them. On the first request, Page_Load fills both dropdowns, limited to the department
 * stored in the session or unrestricted when there is none. Each data-source select or delete
 * first stores a fresh AccessError in _error and passes it as pError, and the matching completion
 * handler reads that same instance to show and log an error or success. The sort order lives in a
 * session string that the Sorting handler toggles and the Selecting handler reads. Render buffers
 * the whole page so Localize can rewrite its markup before output.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using ObraTra.Account;
using AccessManagerCore;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmEditAccessRight : System.Web.UI.Page
    {
        #region Local variable
        /// <summary>
        /// Shared between a data-source call and its completion handler: Selecting or Deleting
        /// replaces it with a new instance, the data-source method fills it through pError, and
        /// Selected or Deleted then reads that same object.
        /// </summary>
        private AccessError _error = new AccessError();
        /// <summary>
        /// Set on every request by LoadLangStrings in Page_Load, so it is ready when Deleted runs
        /// on a postback.
        /// </summary>
        private string msgDeleteSuccess;
        #endregion

        #region Method

        /// <summary>
        /// Renders the page into an in-memory buffer instead of the real writer, so the finished
        /// markup can pass through Localize before it is written out.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            StringBuilder html = new StringBuilder();
            StringWriter stringWriter = new StringWriter(html);
            HtmlTextWriter localhtmlwriter = new HtmlTextWriter(stringWriter);
            base.Render(localhtmlwriter);
            writer.Write(Localize(html.ToString()));
        }

        String Localize(String html) 
        {
          // The pattern matches "Localize(" followed by any characters other than ')' and then the
          // closing ')'. Every match, whatever its argument, is replaced with the same "msg"
          // resource, so "Localize(a)" and "Localize(b)" both become that one text.
          MatchCollection localizeMatches = new Regex("Localize\\(([^\\))]*)\\)", RegexOptions.Compiled | RegexOptions.Singleline).Matches(html);
          foreach (Match match in localizeMatches) {
              html = html.Replace(match.Value, GetLocalResourceObject("msg").ToString());
            }
          return html;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden on every request so a message shows only on the request whose handler calls
            // Show.
            ucMessageBox.Visible = false;
            // Runs before the postback check because the delete handlers, which run on postbacks,
            // need msgDeleteSuccess.
            LoadLangStrings();
            
            // The dropdowns are filled only on the first request; adding items again on a postback
            // would duplicate them.
            if (!Page.IsPostBack)
            {
                LoadTerminal();
                LoadGroup();
            }
        }
        #endregion


        /// <summary>
        /// Returns -1, meaning no department limit, when there is no session data, when the stored
        /// value is "-1", or when it does not parse as an integer. For example, "12" gives 12 and
        /// "abc" gives -1.
        /// </summary>
        private int GetDepartmentID()
        {
            int departmentID = -1;
            if (Session["UserPermission"] != null)
            {
                DataSet userInfo = (DataSet)Session["UserPermission"];

                if (userInfo.Tables.Count > 0 && userInfo.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1")
                {
                    if (!Int32.TryParse(userInfo.Tables[0].Rows[0]["DepartmentID"].ToString(), out departmentID))
                    {
                        departmentID = -1;
                    }
                }
            }
            return departmentID;
        }

        private void LoadTerminal()
        {
            // With no department limit, every terminal is loaded; otherwise only that department's
            // terminals are loaded, both sorted by name.
            if (this.GetDepartmentID() == -1) //view all
            {
                AccessError accessError = new AccessError();
                List<TerminalMap> listTerminal = TerminalClass.GetAllTerminals("TerminalName", "asc", accessError);
                if (!accessError.NoErrorStatus)
                {
                    // On error, the message is shown and logged, and the list is still enumerated
                    // below.
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadTerminal(frmEditAccessRight), " + accessError.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadTerminal(frmEditAccessRight), " + accessError.ErrorMessage);
                }

                List<TerminalMap>.Enumerator terminalEnumerator = listTerminal.GetEnumerator();

                // The leading "all" item has an empty value, which the Selecting handler turns
                // into a null terminal filter.
                ddlTerminal.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemAll").ToString(), ""));

                while (terminalEnumerator.MoveNext())
                {
                    TerminalMap terminal = terminalEnumerator.Current;
                    // The item text is "name / serial" and its value is the serial, so pTerminalSN
                    // receives the serial.
                    ddlTerminal.Items.Add(new ListItem(terminal.TerminalName.ToString() + " / " + terminal.TerminalSN.ToString(), terminal.TerminalSN.ToString()));
                }
            }
            else
            {
                AccessError accessError = new AccessError();
                List<TerminalMap> listTerminal = TerminalClass.GetTerminalsByDeptID(this.GetDepartmentID(), "TerminalName", "asc", accessError);
                if (!accessError.NoErrorStatus)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadTerminal(frmEditAccessRight), " + accessError.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadTerminal(frmEditAccessRight), " + accessError.ErrorMessage);
                }

                List<TerminalMap>.Enumerator terminalEnumerator = listTerminal.GetEnumerator();

                ddlTerminal.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemAll").ToString(), ""));

                while (terminalEnumerator.MoveNext())
                {
                    TerminalMap  terminal = terminalEnumerator.Current;
                    ddlTerminal.Items.Add(new ListItem(terminal.TerminalName.ToString() + " / " + terminal.TerminalSN.ToString(), terminal.TerminalSN.ToString()));
                }
            }
        }

        private void LoadGroup()
        {
            // With no department limit, all groups are listed after an "all" item. The department
            // branch below adds no "all" item, so one of its groups is always selected and the
            // search always filters by a group.
            if (this.GetDepartmentID() == -1) //view all
            {
                AccessError accessError = new AccessError();
                List<GroupMap> groupList = GroupClass.GetAllGroups("GroupID", "asc", accessError);
                if (!accessError.NoErrorStatus)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadGroup(frmEditAccessRight), " + accessError.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadGroup(frmEditAccessRight), " + accessError.ErrorMessage);
                }

                List<GroupMap>.Enumerator groupEnumerator = groupList.GetEnumerator();

                ddlGroupName.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemAll").ToString(), ""));

                while (groupEnumerator.MoveNext())
                {
                    GroupMap group = groupEnumerator.Current;
                    // The item text is "department/group" and its value is the GroupID passed as
                    // pGroupID.
                    ddlGroupName.Items.Add(new ListItem(group.DepartmentMap.DepartmentName +"/"+group.GroupName.ToString(), group.GroupID.ToString()));
                }
            }
            else
            {
                AccessError accessError = new AccessError();
                List<GroupMap> groupList = GroupClass.GetAllGroupsByDeptID(this.GetDepartmentID(), "GroupID", "asc", accessError);
                if (!accessError.NoErrorStatus)
                {
                    this.ucMessageBox.Show(MessageController.MessageType.Error, "LoadGroup(frmEditAccessRight), " + accessError.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadGroup(frmEditAccessRight), " + accessError.ErrorMessage);
                }

                List<GroupMap>.Enumerator groupEnumerator = groupList.GetEnumerator();

                while (groupEnumerator.MoveNext())
                {
                    GroupMap group = groupEnumerator.Current;
                    ddlGroupName.Items.Add(new ListItem(group.DepartmentMap.DepartmentName + "/" + group.GroupName.ToString(), group.GroupID.ToString()));
                }
            }
        }

        #region GridView Events
        //Row DataBound
        protected void gvAccessRight_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows hold the template labels; header and footer rows are skipped.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label lblAccessID = (Label)e.Row.FindControl("lblAccessID");
                Label lblGroupID = (Label)e.Row.FindControl("lblGroupID");
                Label lblGroupName = (Label)e.Row.FindControl("lblGroupName");
                Label lblTerminalSN = (Label)e.Row.FindControl("lblTerminalSN");

                Label lblDepartmentName = (Label)e.Row.FindControl("lblDepartmentName");
                Label lblRightName = (Label)e.Row.FindControl("lblRightName");

                HyperLink hyperUpdate = (HyperLink)e.Row.FindControl("hyperUpdate");
                // The edit link passes the row's values, URL-encoded, into the query string of the
                // details page.
                hyperUpdate.NavigateUrl = "frmEditAccessRightDetails.aspx?" + "GroupID=" + HttpUtility.UrlEncode(lblGroupID.Text) +
                    "&GroupName=" + HttpUtility.UrlEncode(lblGroupName.Text) + "&TerminalSN=" + HttpUtility.UrlEncode(lblTerminalSN.Text) + "&AccessID=" + HttpUtility.UrlEncode(lblAccessID.Text)
                     + "&DeptName=" + HttpUtility.UrlEncode(lblDepartmentName.Text) + "&RightName=" + HttpUtility.UrlEncode(lblRightName.Text);
            }
        }

        /// <summary>
        /// Reads a property by name through reflection. A null object gives "", a missing property
        /// gives the literal "no such field", and otherwise the property value's ToString() is
        /// returned.
        /// </summary>
        protected string CheckNullObject<T>(T objGrid, string pProperty)
        {
            if (objGrid == null)
                return "";
            else
            {
                Type t = objGrid.GetType();
                System.Reflection.PropertyInfo prop = t.GetProperty(pProperty);
                if (prop != null)
                    return prop.GetValue(objGrid, null).ToString();
                else
                    return "no such field";
            }
        }

        /// <summary>
        /// Maps the flag to the fixed display text "Enabled" or "Disabled".
        /// </summary>
        protected string ConvertBoolean(bool pValue)
        {
            if (pValue)
                return "Enabled";
            else
                return "Disabled";
        }

        // ODS select
        protected void objDataSourceAccessRight_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            // The session value has the form "expression direction". On the first select it
            // defaults to "AccessRightName asc" and is stored, so the Sorting handler has a value
            // to toggle.
            if (Session["SortExpressionAndDirection1"] == null)
            {
                e.InputParameters["pSortExpression"] = "AccessRightName";
                e.InputParameters["pSortDirection"] = "asc";
                Session["SortExpressionAndDirection1"] = "AccessRightName asc";
            }
            else
            {
                // Splitting on the single space yields the column and the direction; for example,
                // "GroupName desc" becomes "GroupName" and "desc".
                string[] sortExpressionAndDirectionAry = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');

                e.InputParameters["pSortExpression"] = sortExpressionAndDirectionAry[0];
                e.InputParameters["pSortDirection"] = sortExpressionAndDirectionAry[1];
            }


            // An empty value from the "all" item becomes null, so the select applies no group or
            // terminal filter.
            if (ddlGroupName.SelectedValue == "") e.InputParameters["pGroupID"] = null;
            else e.InputParameters["pGroupID"] = ddlGroupName.SelectedValue;

            if (ddlTerminal.SelectedValue == "") e.InputParameters["pTerminalSN"] = null;
            else e.InputParameters["pTerminalSN"] = ddlTerminal.SelectedValue;

            // A new error object for each select, so an earlier failure is not reported again.
            this._error = new AccessError();
            e.InputParameters["pError"] = this._error;
            
        }

        protected void objDataSourceAccessRight_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // This is the instance that the Selecting handler passed as pError.
            if (!this._error.NoErrorStatus)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, this._error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, this._error.ErrorMessage);
            }
        }

        // GridView Sorting
        protected void gvAccessRight_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (Session["SortExpressionAndDirection1"] == null)
                Session["SortExpressionAndDirection1"] = "AccessRightName asc";

            string[] sortExpressionAndDirectionAry = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');

            // Clicking the current column flips the direction, and clicking another column starts
            // at ascending. For example, with "AccessRightName asc" stored, clicking
            // AccessRightName stores "AccessRightName desc", while clicking GroupName stores
            // "GroupName asc".
            if (e.SortExpression == sortExpressionAndDirectionAry[0])
            {
                if (sortExpressionAndDirectionAry[1] == "asc")
                    Session["SortExpressionAndDirection1"] = e.SortExpression + " desc";
                else
                    Session["SortExpressionAndDirection1"] = e.SortExpression + " asc";
            }
            else
            {
                Session["SortExpressionAndDirection1"] = e.SortExpression + " asc";
            }
            // Rebinding runs the Selecting handler again, which reads the updated session value.
            gvAccessRight.DataBind();

            // Cancelling stops the grid's built-in sort, so the order comes only from the session
            // value passed to the data source.
            e.Cancel = true;
        }
        #endregion

        // Search button click
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // Rebinding runs the Selecting handler, which picks up the current dropdown selections
            // as filters.
            this.gvAccessRight.DataBind();
        }

        //Row Created
        protected void gvAccessRight_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // The first two cells are hidden with CSS but stay in each row. Pager rows are skipped
            // because their cell layout differs from data rows.
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                e.Row.Cells[0].Style.Add("display", "none");
                e.Row.Cells[1].Style.Add("display", "none");
            }
        }

        // Row deleting
        protected void gvAccessRight_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Reads the keys from the row's labels and sets them as default values of the delete
            // parameters before the data source runs its delete. The Deleting handler then adds
            // pError. pTerminalID receives the terminal serial.
            Label lblAccessID = (Label)this.gvAccessRight.Rows[e.RowIndex].FindControl("lblAccessID");
            Label lblGroupID = (Label)this.gvAccessRight.Rows[e.RowIndex].FindControl("lblGroupID");
            Label lblTerminalSN = (Label)this.gvAccessRight.Rows[e.RowIndex].FindControl("lblTerminalSN");

            objDataSourceAccessRight.DeleteParameters["pAccessID"].DefaultValue = lblAccessID.Text;
            objDataSourceAccessRight.DeleteParameters["pGroupID"].DefaultValue = lblGroupID.Text;
            objDataSourceAccessRight.DeleteParameters["pTerminalID"].DefaultValue = lblTerminalSN.Text;

            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, "Deleting access right - accessID:[" + lblAccessID.Text + "], groupID:[" + lblGroupID.Text + "], terminalID:[" + lblTerminalSN.Text + "]");
        }

        // ObjectDataSource delete
        protected void objDataSourceAccessRight_Deleting(object sender, ObjectDataSourceMethodEventArgs e)
        {
            // A new error object for this delete, which the Deleted handler then checks.
            this._error = new AccessError();
            e.InputParameters["pError"] = this._error;


        }
        // ObjectDataSource delete complete
        protected void objDataSourceAccessRight_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // Shows and logs the error recorded during the delete, or else the localized success
            // message.
            if (!this._error.NoErrorStatus)
            {
                this.ucMessageBox.Show(MessageController.MessageType.Error, this._error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, this._error.ErrorMessage);
            }
            else
            {
                this.ucMessageBox.Show(MessageController.MessageType.Success, this.msgDeleteSuccess);
                AppLogClass.WriteLog("AccessManager", LogLevel.INFO, this.msgDeleteSuccess);
            }
        }


        #region Misc. Function

        //initialize common language strings
        private void LoadLangStrings()
        {
            // Read from the page's local resources on each request.
            msgDeleteSuccess = GetLocalResourceObject("msgDeleteSuccess").ToString();
        }

        #endregion        
    }
}
