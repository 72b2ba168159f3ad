/*
 * Code-behind for a page that lists, adds and deletes bell schedules per terminal. On first load
 * it fills the terminal, time, output-type and duration lists; terminals come from either all
 * terminals or one department's, depending on the user's session permissions. The setup button
 * writes one schedule entry per chosen day, and the grid is bound through an object data source
 * whose Selecting/Deleting handlers inject the terminal and an error object that the matching
 * Selected/Deleted handlers then inspect. Sorting keeps its column and direction in session, and
 * row binding turns stored codes into day names, ON/OFF and hh:mm text.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ObraTra.Account;
using ObraTra.Shared;
using System.Collections.Generic;
using AccessManagerCore;

namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmBellSchedule : System.Web.UI.Page
    {
        /// <summary>
        /// Localized message texts, filled by LoadLangStrings on every request because page fields
        /// do not survive between requests.
        /// </summary>
        string msgChooseDay;
        string msgAddBellSchedule;
        string msgAddSuccess;
        string msgDeleteSuccess;
        /// <summary>
        /// Error objects handed to the data source in Deleting and Selecting and read back in
        /// Deleted and Selected during the same request, since those pairs of handlers share no
        /// arguments.
        /// </summary>
        AccessError deleteError;
        AccessError selectError;
        /// <summary>
        /// Renders the whole page into a string buffer first so the HTML can be post-processed
        /// before being written to the real output.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            var sb = new System.Text.StringBuilder();
            System.IO.StringWriter swriter = new System.IO.StringWriter(sb);
            HtmlTextWriter htwriter = new HtmlTextWriter(swriter);
            base.Render(htwriter);
            writer.Write(Localize(sb.ToString()));
        }

        /// <summary>
        /// Replaces every text of the form Localize(...) in the rendered HTML with the page's local
        /// resource "msg"; the match is not used to choose the resource.
        /// </summary>
        private string Localize(string html)
        {
            var r = new System.Text.RegularExpressions.Regex(@"Localize\(([^\))]*)\)", System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.Singleline);
            var m = r.Matches(html);
            foreach (System.Text.RegularExpressions.Match i in m)
            {
                html = html.Replace(i.Value, GetLocalResourceObject("msg").ToString());
            }
            return html;
        }

        protected void Page_Load(object sender, EventArgs e)
        {

            // Hidden on every request so a message shown by an earlier postback does not linger;
            // handlers below re-show it when needed.
            ucMessageBox.Visible = false;
            LoadLangStrings();

            // The lists are filled only on first load; on postbacks their items come back from
            // view state, so adding them again would duplicate entries.
            if (!IsPostBack)
            {
                LoadTerminal();
                LoadTime();
                LoadTimeSetOption();
                LoadDuration();

                gvBellSchedule.DataBind();
            }
        }

        /// <summary>
        /// Item text doubles as value: "00" to "23" for hours and "00" to "59" for minutes, parsed
        /// back to numbers in btnSetup_Click.
        /// </summary>
        private void LoadTime()
        {
            for (int i = 0; i < 24; i++)
            {
                string hr = string.Format("{0:00}", i);
                ddlTimeHour.Items.Add(hr);
            }
            for (int j = 0; j < 60; j++)
            {
                string min = string.Format("{0:00}", j);
                ddlTimeMin.Items.Add(min);
            }
        }

        /// <summary>
        /// Returns -1 when there is no session permission data, when the first row holds "-1", or
        /// when the value cannot be parsed; only the first row of the first table is read.
        /// </summary>
        private int GetDepartmentID()
        {
            int departmentID = -1;

            if (Session["UserPermission"] != null)
            {
                DataSet ds = (DataSet)Session["UserPermission"];
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1")
                {
                    if (!int.TryParse(ds.Tables[0].Rows[0]["DepartmentID"].ToString(), out departmentID))
                    {
                        // failed, set invalid department id (user will not have permission on any departments)
                        departmentID = -1;
                    }
                }
            }
            return departmentID;
        }

        /// <summary>
        /// A department ID of -1 is treated as global permission and loads all terminals; otherwise
        /// only that department's terminals are listed, both sorted by name ascending.
        /// </summary>
        private void LoadTerminal()
        {
            // first, load the terminals into list
            if (GetDepartmentID() == -1)
            {
                // use global permission
                AccessError error = new AccessError();

                List<TerminalMap> terminalList = TerminalClass.GetAllTerminals("TerminalName", "asc", error);
                if (!error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadTerminal(frmBellSchedule), " + error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadTerminal(frmBellSchedule), " + error.ErrorMessage);
                }

                foreach (TerminalMap tmap in terminalList)
                {
                    // Shown as "name / serial number", with the serial number as the value sent to
                    // the schedule and data source calls.
                    ddlTerminal.Items.Add(new ListItem(tmap.TerminalName.ToString() + " / " + tmap.TerminalSN.ToString(), tmap.TerminalSN.ToString()));
                }
            }
            else
            {
                AccessError error = new AccessError();

                List<TerminalMap> terminalList = TerminalClass.GetTerminalsByDeptID(GetDepartmentID(), "TerminalName", "asc", error);
                if (!error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadTerminal(frmBellSchedule), " + error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "LoadTerminal(frmBellSchedule), " + error.ErrorMessage);
                }

                foreach (TerminalMap tmap in terminalList)
                {
                    ddlTerminal.Items.Add(new ListItem(tmap.TerminalName.ToString() + " / " + tmap.TerminalSN.ToString(), tmap.TerminalSN.ToString()));
                }
            }
        }

        /// <summary>
        /// Values 0, 1 and 2 are decoded in btnSetup_Click into bell only, buzzer only and both.
        /// </summary>
        private void LoadTimeSetOption()
        {
            ddlTimeSet.Items.Add(new ListItem(GetLocalResourceObject("ListItemBellOn").ToString(),"0"));
            ddlTimeSet.Items.Add(new ListItem(GetLocalResourceObject("ListItemBuzzerOn").ToString(),"1"));
            ddlTimeSet.Items.Add(new ListItem(GetLocalResourceObject("ListItemBoth").ToString(),"2"));
        }

        /// <summary>
        /// The value is an index, not seconds; btnSetup_Click maps 0, 1 and anything else to 5, 10
        /// and 15 seconds.
        /// </summary>
        private void LoadDuration()
        {
            ddlDuration.Items.Add(new ListItem("5s", "0"));
            ddlDuration.Items.Add(new ListItem("10s", "1"));
            ddlDuration.Items.Add(new ListItem("15s", "2"));
        }

        protected void ddlTerminal_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvBellSchedule.DataBind();
        }

        protected void btnSetup_Click(object sender, EventArgs e)
        {
            string tmnSN = ddlTerminal.SelectedValue;
            // Time is stored as minutes since midnight, e.g. 08:30 gives 8 * 60 + 30 = 510.
            int timeInMin = (int.Parse(ddlTimeHour.SelectedValue)) * 60 + (int.Parse(ddlTimeMin.SelectedValue));
            int duration = 0;
            if ((int.Parse(ddlDuration.SelectedValue)) == 0) duration = 5;
            else if ((int.Parse(ddlDuration.SelectedValue)) == 1) duration = 10;
            else duration = 15;

            bool bell = false;
            bool buzzer = false;
            // An option value other than 0, 1 or 2 leaves both bell and buzzer false.
            if ((ddlTimeSet.SelectedValue) == "2")
            {
                bell = true;
                buzzer = true;
            }
            else if ((ddlTimeSet.SelectedValue) == "0")
            {
                bell = true;
                buzzer = false;
            }
            else if ((ddlTimeSet.SelectedValue) == "1")
            {
                bell = false;
                buzzer = true;
            }

            IList<WEEKDAY> chosenDay = new List<WEEKDAY>();
            // The daily box overrides the individual day boxes and adds all eight values, holiday
            // included.
            if (chkDayDaily.Checked)
            {
                chosenDay.Add(WEEKDAY.SUNDAY);
                chosenDay.Add(WEEKDAY.MONDAY);
                chosenDay.Add(WEEKDAY.TUESDAY);
                chosenDay.Add(WEEKDAY.WEDNESDAY);
                chosenDay.Add(WEEKDAY.THURSDAY);
                chosenDay.Add(WEEKDAY.FRIDAY);
                chosenDay.Add(WEEKDAY.SATURDAY);
                chosenDay.Add(WEEKDAY.HOLIDAY);
            }
            else
            {
                if (chkDaySun.Checked) chosenDay.Add(WEEKDAY.SUNDAY);
                if (chkDayMon.Checked) chosenDay.Add(WEEKDAY.MONDAY);
                if (chkDayTue.Checked) chosenDay.Add(WEEKDAY.TUESDAY);
                if (chkDayWed.Checked) chosenDay.Add(WEEKDAY.WEDNESDAY);
                if (chkDayThu.Checked) chosenDay.Add(WEEKDAY.THURSDAY);
                if (chkDayFri.Checked) chosenDay.Add(WEEKDAY.FRIDAY);
                if (chkDaySat.Checked) chosenDay.Add(WEEKDAY.SATURDAY);
                if (chkDayHoliday.Checked) chosenDay.Add(WEEKDAY.HOLIDAY);
            }

            // With no day chosen nothing is saved; the grid is still rebound so it shows current
            // data.
            if (chosenDay.Count <= 0)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgChooseDay);
                AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgChooseDay);
                gvBellSchedule.DataBind();
                return;
            }

            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgAddBellSchedule);

            int day = -1;
            Account.AccessError err = new AccessError();
            // One add-or-update call per chosen day, all sharing one error object, which is
            // checked only once after the loop.
            for (int i = 0; i < chosenDay.Count; i++)
            {
                day = (int)chosenDay[i];
                BellScheduleClass.AddOrUpdateBellSchedule(tmnSN, day, timeInMin, duration, bell, buzzer, err);
            }

            if (!err.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, err.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, err.ErrorMessage);
                return;
            }
            
            ucMessageBox.Show(MessageController.MessageType.Success, msgAddSuccess);
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgAddSuccess);
            gvBellSchedule.DataBind();
        }

        protected void gvBellSchedule_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The schedule ID is read from a label in the row being deleted and passed, along with
            // the selected terminal, as default values of the data source's delete parameters.
            Label lblBellSchdID = (Label)(gvBellSchedule.Rows[e.RowIndex].FindControl("lblBellSchdID"));
            objDataSourceBellSchedule.DeleteParameters["pBellSchdID"].DefaultValue = lblBellSchdID.Text;
            objDataSourceBellSchedule.DeleteParameters["pTerminalID"].DefaultValue = ddlTerminal.SelectedValue;
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, "Deleting bell schedule - bellSchdID:[" + lblBellSchdID.Text + "]");
        }

        /// <summary>
        /// Creates the error object the delete method receives as pError and keeps a reference so
        /// objDataSourceBellSchedule_Deleted can read what the method recorded.
        /// </summary>
        protected void objDataSourceBellSchedule_Deleting(object sender, ObjectDataSourceMethodEventArgs e)
        {
            AccessError error = new AccessError();
            deleteError = error;
            e.InputParameters["pError"] = error;
        }

        protected void objDataSourceBellSchedule_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // Falls back to a fresh error object if Deleting did not run, so the success path is
            // taken.
            AccessError error = deleteError ?? new AccessError();
            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, error.ErrorMessage);
                return;
            }
            ucMessageBox.Show(MessageController.MessageType.Success, msgDeleteSuccess);
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgDeleteSuccess);
        }

        protected void objDataSourceBellSchedule_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            // An empty selection, such as when no terminals were loaded, is passed as null rather
            // than an empty string.
            if (ddlTerminal.SelectedValue == "") e.InputParameters["pTerminalID"] = null;
            else e.InputParameters["pTerminalID"] = ddlTerminal.SelectedValue;

            AccessError error = new AccessError();
            selectError = error;
            e.InputParameters["pError"] = error;
        }

        protected void objDataSourceBellSchedule_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            AccessError error = selectError ?? new AccessError();
            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, error.ErrorMessage);
            }
        }

        protected void gvBellSchedule_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // The first column is hidden in header, data and footer rows alike; pager rows are
            // skipped because their cell layout differs.
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                e.Row.Cells[0].Style.Add("display", "none");
            }
        }

        /// <summary>
        /// The sort state lives in session as "column direction", defaulting to "Day asc". Clicking
        /// the current column flips asc and desc; clicking another column starts it at asc.
        /// </summary>
        protected void gvBellSchedule_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (Session["SortExpressionAndDirectionBellSchd"] == null)
            {
                Session["SortExpressionAndDirectionBellSchd"] = "Day asc";
            }

            string[] sSortExpressionAndDirection = Session["SortExpressionAndDirectionBellSchd"].ToString().Trim().Split(' ');

            if (e.SortExpression == sSortExpressionAndDirection[0])//already sorted
            {
                if (sSortExpressionAndDirection[1] == "asc")
                {
                    Session["SortExpressionAndDirectionBellSchd"] = e.SortExpression + " " + "desc";
                }
                else
                {
                    Session["SortExpressionAndDirectionBellSchd"] = e.SortExpression + " " + "asc";
                }

            }
            else
            {
                Session["SortExpressionAndDirectionBellSchd"] = e.SortExpression + " " + "asc";
            }
            
            gvBellSchedule.DataBind();

            // Cancelling stops the GridView's built-in sort handling after the rebind has been
            // done here.
            e.Cancel = true;
        }

        protected void gvBellSchedule_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label myLabelDay = (Label)e.Row.FindControl("lblDay");
                // The day label holds the numeric WEEKDAY value; it is mapped to a localized short
                // name in the second cell, and a value outside the listed days leaves the cell
                // unchanged.
                WEEKDAY d = (WEEKDAY)Convert.ToInt32(myLabelDay.Text.Trim());
                switch (d)
                {
                    case WEEKDAY.SUNDAY:
                        e.Row.Cells[1].Text = GetLocalResourceObject("Sun").ToString();
                        break;
                    case WEEKDAY.MONDAY:
                        e.Row.Cells[1].Text = GetLocalResourceObject("Mon").ToString();
                        break;
                    case WEEKDAY.TUESDAY:
                        e.Row.Cells[1].Text = GetLocalResourceObject("Tue").ToString();
                        break;
                    case WEEKDAY.WEDNESDAY:
                        e.Row.Cells[1].Text = GetLocalResourceObject("Wed").ToString();
                        break;
                    case WEEKDAY.THURSDAY:
                        e.Row.Cells[1].Text = GetLocalResourceObject("Thu").ToString();
                        break;
                    case WEEKDAY.FRIDAY:
                        e.Row.Cells[1].Text = GetLocalResourceObject("Fri").ToString();
                        break;
                    case WEEKDAY.SATURDAY:
                        e.Row.Cells[1].Text = GetLocalResourceObject("Sat").ToString();
                        break;
                    case WEEKDAY.HOLIDAY:
                        e.Row.Cells[1].Text = GetLocalResourceObject("Hol").ToString();
                        break;
                }

                Label myLabelBell = (Label)e.Row.FindControl("lblBell");
                // Bell and buzzer labels hold boolean text; only exactly "True" shows ON, anything
                // else shows OFF.
                if (myLabelBell.Text == "True")
                {
                    e.Row.Cells[3].Text = "ON";
                }
                else
                {
                    e.Row.Cells[3].Text = "OFF";
                }

                Label myLabelBuzzer = (Label)e.Row.FindControl("lblBuzzer");
                if (myLabelBuzzer.Text == "True")
                {
                    e.Row.Cells[4].Text = "ON";
                }
                else
                {
                    e.Row.Cells[4].Text = "OFF";
                }

                Label myLabelTime = (Label)e.Row.FindControl("lblTime");
                // Converts stored minutes since midnight back to hh:mm, e.g. 545 gives 545 / 60 =
                // 9 and 545 % 60 = 5, shown as "09:05".
                int hr = (int.Parse(myLabelTime.Text)) / 60;
                int min = (int.Parse(myLabelTime.Text)) % 60;
                e.Row.Cells[2].Text = string.Format("{0:00}", hr) + ":" + string.Format("{0:00}", min);
            }
        }
        
        private void LoadLangStrings()
        {
            msgChooseDay = GetLocalResourceObject("msgChooseDay").ToString();
            msgAddBellSchedule = GetLocalResourceObject("msgAddBellSchedule").ToString();
            msgAddSuccess = GetLocalResourceObject("msgAddSuccess").ToString();
            msgDeleteSuccess = GetLocalResourceObject("msgDeleteSuccess").ToString();
        }

    }
}
