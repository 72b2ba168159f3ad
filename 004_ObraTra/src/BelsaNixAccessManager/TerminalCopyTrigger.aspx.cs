/*
 * An ASP.NET page for copying every trigger and its weekly schedule from one terminal to another.
 * The user picks a source and a destination terminal, and the grid for each side is reloaded
 * through its ObjectDataSource. The Selecting handlers pass the sort order, the terminal and a
 * fresh AccessError, held in _error, which the matching Selected handler then checks. The two
 * schedule buttons fill an 8×48 string array in Session["TriggerSchedule"]. GetScheduleAM and
 * GetSchedulePM read that array as two 24-column tables, so it must be filled before the AM/PM
 * grids are bound. The submit button passes both selected IDs to
 * TriggerClass.CopyAllTriggerAndScheduleByTerminalID.
 */
#region

using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using AccessManagerCore;
using ObraTra.Account;
using ObraTra.BelsaNixAccessWSDL;
using ObraTra.Shared;
using AjaxControlToolkit;

#endregion

namespace ObraTra.BelsaNixAccessManager
{
    /// <summary>
    /// Page code-behind. The protected fields below are the page's controls. The private fields
    /// hold localized text that LoadLangStrings refills on every request.
    /// </summary>
    public class frmTerminalCopyTrigger : System.Web.UI.Page
    {
        protected Localize Localize1;
        protected MessageController ucMessageBox;
        protected Localize Localize2;
        protected Label lblSourceTerminal;
        protected DropDownList ddlSourceTerminal;
        protected RequiredFieldValidator SourceTerminalRequired;
        protected Label lblDestinationTerminal;
        protected DropDownList ddlDestinationTerminal;
        protected RequiredFieldValidator DestinationTerminalRequired;
        protected Label lblWarningText;
        protected Localize Localize3;
        protected LinkButton lbtnSourceSchedule;
        protected GridView gvSourceTrigger;
        protected ObjectDataSource objDataSourceTrigger;
        protected Localize Localize4;
        protected LinkButton lbtnDestinationSchedule;
        protected GridView gvDestinationTrigger;
        protected ObjectDataSource objDataDestinationTrigger;
        protected Button btnSubmit;
        protected Button btnShowPopup;
        protected ModalPopupExtender mdlPopup;
        protected Panel pnlPopup;
        protected Label lblPopupHeader;
        protected MessageController PopupMessageController;
        protected Label lblTerminalID;
        protected TextBox txtTerminalID;
        protected TabContainer tbContainerSchedule;
        protected TabPanel tbPanel1;
        protected GridView gvTriggerScheduleAM;
        protected ObjectDataSource objDataSourceTriggerScheduleAM;
        protected TabPanel TabPanel2;
        protected GridView gvTriggerSchedulePM;
        protected ObjectDataSource objDataSourceTriggerSchedulePM;
        protected Button btnPopupClose;

        /// <summary>
        /// Localized message texts. They are instance fields, so they are empty on each new request
        /// until Page_Load calls LoadLangStrings.
        /// </summary>
        private string msgSameTerminal;
        private string msgCopySource;
        private string msgCopyDest;
        private string msgCopySuccess;
        private string msgSelectSource;
        private string msgSelectDestination;

        /// <summary>
        /// Localized day labels used by GetGridviewDayDisplay. Being static, they are shared by
        /// every instance of this page in the process, and each LoadLangStrings call overwrites
        /// them with the current request's resources.
        /// </summary>
        private static string Mon;
        private static string Tue;
        private static string Wed;
        private static string Thu;
        private static string Fri;
        private static string Sat;
        private static string Sun;
        private static string Hol;

        /// <summary>
        /// Error holder shared by both grids' Selecting/Selected pairs. Each Selecting handler
        /// replaces it with a new AccessError and passes it as pError, and the matching Selected
        /// handler reads its status after the select has run. A pair therefore relies on running
        /// back-to-back, with no other Selecting in between.
        /// </summary>
        private AccessError _error = new AccessError();

        #region events

        /// <summary>
        /// Runs on every request. It hides the message box first, so a message appears only in the
        /// request that calls Show, and it reloads the localized strings because instance fields do
        /// not survive between requests.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            ucMessageBox.Visible = false;

            LoadLangStrings();

            // The dropdown items are added only on the first request; the items are not re-added
            // on postbacks.
            if (!IsPostBack)
            {
                LoadTerminal();
            }
        }

        #endregion

        #region method

        /// <summary>
        /// Reads DepartmentID from the first row of the first table of the session DataSet
        /// "UserPermission". It returns -1 when that session entry is absent, when the stored value
        /// is "-1", or when the value does not parse as an int. For example, "12" gives 12 and
        /// "abc" gives -1, because TryParse sets 0 and the code then resets it. LoadTerminal treats
        /// -1 as "show all terminals".
        /// </summary>
        private int GetDepartmentID()
        {
            int deptID = -1;
            if (Session["UserPermission"] != null)
            {
                DataSet dsDeptList = (DataSet)Session["UserPermission"];

                if (dsDeptList.Tables.Count > 0 && dsDeptList.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1")
                {
                    if (!int.TryParse(dsDeptList.Tables[0].Rows[0]["DepartmentID"].ToString(), out deptID))
                    {
                        // TryParse writes 0 on failure, so -1 is restored here to keep the "no
                        // department" meaning.
                        deptID = -1;
                    }
                }
            }

            return deptID;
        }

        /// <summary>
        /// Fills both dropdowns. The source list gets registered terminals marked "(R)" followed by
        /// unregistered terminals marked "(U)". The destination list gets registered terminals
        /// only. When GetDepartmentID is not -1, each list is narrowed to the department's
        /// terminals. If either of the first two fetches fails, the error is shown and logged, and
        /// the method returns before any item, even the "select" entry, is added.
        /// </summary>
        private void LoadTerminal()
        {
            //registered terminals
            var objErr = new AccessError();
            var registeredTerminals = TerminalClass.GetAllTerminals("TerminalID", "asc", objErr);
            if (!objErr.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "GetAllTerminals(frmTerminalCopyTrigger), " + objErr.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "GetAllTerminals(frmTerminalCopyTrigger), " + objErr.ErrorMessage);
                return;
            }

            //terminals with trigger and schedule
            objErr = new AccessError();
            // A null terminal ID asks for trigger terminals across all terminals; the result is
            // used only to find terminal IDs that have triggers.
            var triggerTerms = TriggerClass.GetTriggerTermByTerminalID("TerminalID", "asc", null, objErr);
            if (!objErr.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "GetTriggerTermByTerminalID(frmTerminalCopyTrigger), " + objErr.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "GetTriggerTermByTerminalID(frmTerminalCopyTrigger), " + objErr.ErrorMessage);
                return;
            }

            //get the unregistered terminal
            var terms = from t in triggerTerms.OrderBy(t => t.TerminalID) select t.TerminalID;
            var termResult = terms.Distinct();
            ArrayList lsUnregisterTerminal = new ArrayList();
            foreach (var trm in termResult)
            {
                var val = from terminal in registeredTerminals where terminal.TerminalID == trm select terminal.TerminalID;
                // No registered terminal has this ID, so it counts as unregistered.
                if (val.Count() <= 0) //if data not exist
                {
                    lsUnregisterTerminal.Add(trm);
                }
            }

            //source terminal list
            ddlSourceTerminal.Items.Add(new System.Web.UI.WebControls.ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
            // GetDepartmentID re-reads the session on each call; with -1 every registered terminal
            // is listed in TerminalID order.
            if (GetDepartmentID() == -1)
            {
                //registered terminals
                foreach (var terminalMap in registeredTerminals)
                {
                    ddlSourceTerminal.Items.Add(new System.Web.UI.WebControls.ListItem(terminalMap.TerminalID + " (R)", terminalMap.TerminalID));
                }
            }
            else
            {
                objErr = new AccessError();
                // Keeps only registered terminals that also appear in the department's list. The
                // order of registeredTerminals (TerminalID ascending) is preserved, and break
                // stops after the first match so a terminal is added at most once.
                var registeredTerminalsByDept = TerminalClass.GetTerminalsByDeptID(GetDepartmentID(), "TerminalName", "asc", objErr);
                foreach (var terminalMap in registeredTerminals)
                {
                    foreach (var terminalMap2 in registeredTerminalsByDept)
                    {
                        if (terminalMap.TerminalID == terminalMap2.TerminalID)
                        {
                            ddlSourceTerminal.Items.Add(new System.Web.UI.WebControls.ListItem(terminalMap.TerminalID + " (R)", terminalMap.TerminalID));
                            break;
                        }
                    }
                }
            }

            {
                //unregistered terminals
                var unregisterEnum = lsUnregisterTerminal.GetEnumerator();
                {
                    if (GetDepartmentID() == -1)
                    {
                        while (unregisterEnum.MoveNext())
                        {
                            ddlSourceTerminal.Items.Add(new System.Web.UI.WebControls.ListItem(unregisterEnum.Current + " (U)", unregisterEnum.Current.ToString()));
                        }
                    }
                    else
                    {
                        objErr = new AccessError();
                        // Under a department filter, an unregistered ID is listed only if the
                        // department's unregistered-terminal list contains the same TerminalID
                        // string.
                        var unregisterTerminalsbyDept = TerminalClass.GetUnregisterTerminalsByDeptID(GetDepartmentID(), objErr);
                        while (unregisterEnum.MoveNext())
                        {
                            foreach (var terminalDept in unregisterTerminalsbyDept)
                            {
                                if (unregisterEnum.Current.ToString() == terminalDept.TerminalID)
                                {
                                    ddlSourceTerminal.Items.Add(new System.Web.UI.WebControls.ListItem(unregisterEnum.Current + " (U)", unregisterEnum.Current.ToString()));
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            //destination terminal list
            ddlDestinationTerminal.Items.Add(new System.Web.UI.WebControls.ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
            if (GetDepartmentID() == -1)
            {
                //registered terminals
                foreach (var terminalMap in registeredTerminals)
                {
                    ddlDestinationTerminal.Items.Add(new System.Web.UI.WebControls.ListItem(terminalMap.TerminalID, terminalMap.TerminalID));
                }
            }
            else
            {
                objErr = new AccessError();
                var registeredTerminalsByDept = TerminalClass.GetTerminalsByDeptID(GetDepartmentID(), "TerminalName", "asc", objErr);
                foreach (var terminalMap in registeredTerminals)
                {
                    foreach (var terminalMap2 in registeredTerminalsByDept)
                    {
                        if (terminalMap.TerminalID == terminalMap2.TerminalID)
                        {
                            ddlDestinationTerminal.Items.Add(new System.Web.UI.WebControls.ListItem(terminalMap.TerminalID, terminalMap.TerminalID));
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns a trigger ID into the triggerType member name by casting the int to the enum.
        /// Enum.GetName returns null when no member has that value, so an undefined ID yields null.
        /// </summary>
        protected string ConvertTriggerID(int pValue)
        {
            triggerType t = (triggerType)pValue;
            string result = Enum.GetName(typeof(triggerType), t);
            return result;
        }

        protected void ddlSourceTerminal_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // Rebinding makes objDataSourceTrigger_Selecting run again and pick up the newly
            // selected source terminal.
            gvSourceTrigger.DataBind();
        }

        protected void ddlDestinationTerminal_SelectedIndexChanged(Object sender, EventArgs e)
        {
            gvDestinationTrigger.DataBind();
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            // Also catches the case where both lists are still on the empty "select" entry,
            // because both values are then "".
            if (ddlSourceTerminal.SelectedValue == ddlDestinationTerminal.SelectedValue)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgSameTerminal);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgSameTerminal);
                return;
            }
            // The copy request is logged before the call, so the log records the attempt even if
            // the copy fails.
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgCopySource + "[" + ddlSourceTerminal.SelectedValue + "], " + msgCopyDest + "[" + ddlDestinationTerminal.SelectedValue + "]");

            AccessError objErr = new AccessError();
            // The copy itself happens in TriggerClass; this page only reports the result through
            // objErr.
            TriggerClass.CopyAllTriggerAndScheduleByTerminalID(ddlSourceTerminal.SelectedValue, ddlDestinationTerminal.SelectedValue, objErr);
            if (!objErr.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, objErr.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, objErr.ErrorMessage);
                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, msgCopySuccess);
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgCopySuccess);
            // Rebinding the destination grid shows the triggers that were just copied onto it.
            gvDestinationTrigger.DataBind();
        }

        #endregion

        #region trigger

        /// <summary>
        /// Supplies the source grid's select parameters. The sort order is kept in
        /// Session["SortExpressionAndDirection1"] as "expression direction"; on the first select it
        /// is seeded with "TriggerID asc". Splitting on the space expects exactly that two-part
        /// form, because index 1 is read.
        /// </summary>
        protected void objDataSourceTrigger_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            if (Session["SortExpressionAndDirection1"] == null)
            {
                e.InputParameters["pSortExpression"] = "TriggerID";
                e.InputParameters["pSortDirection"] = "asc";
                Session["SortExpressionAndDirection1"] = "TriggerID asc";
            }
            else
            {
                string[] sortingExpressionAndDirection = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');
                e.InputParameters["pSortExpression"] = sortingExpressionAndDirection[0];
                e.InputParameters["pSortDirection"] = sortingExpressionAndDirection[1];
            }
            // Before a source is chosen this is "", the value of the "select" entry.
            e.InputParameters["pTerminalSN"] = ddlSourceTerminal.SelectedValue;
            // A fresh holder is used each time so a previous error does not carry over into this
            // select's status.
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceTrigger_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // _error was filled by the select method that received it through pError in the
            // Selecting handler.
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Toggles the stored sort order and rebinds. Example: stored "TriggerID asc" plus a click
        /// on TriggerID gives "TriggerID desc", a second click gives "TriggerID asc", and a click
        /// on another column X gives "X asc". The data source applies the order through its
        /// parameters.
        /// </summary>
        protected void gvSourceTrigger_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (Session["SortExpressionAndDirection1"] == null)
            {
                Session["SortExpressionAndDirection1"] = "TriggerID asc";
            }

            string[] sortingExpressionAndDirection = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');

            if (e.SortExpression == sortingExpressionAndDirection[0])
            {
                if (sortingExpressionAndDirection[1] == "asc")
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
            gvSourceTrigger.DataBind();

            // Cancelling stops the GridView's own sort handling, because the order is already
            // applied through the Selecting parameters on rebind.
            e.Cancel = true;
        }

        /// <summary>
        /// Same as the source handler, but it uses Session["SortExpressionAndDirection2"] and the
        /// destination dropdown, so each grid keeps its own sort order.
        /// </summary>
        protected void objDataDestinationTrigger_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            if (Session["SortExpressionAndDirection2"] == null)
            {
                e.InputParameters["pSortExpression"] = "TriggerID";
                e.InputParameters["pSortDirection"] = "asc";
                Session["SortExpressionAndDirection2"] = "TriggerID asc";
            }
            else
            {
                string[] sortingExpressionAndDirection = Session["SortExpressionAndDirection2"].ToString().Trim().Split(' ');
                e.InputParameters["pSortExpression"] = sortingExpressionAndDirection[0];
                e.InputParameters["pSortDirection"] = sortingExpressionAndDirection[1];
            }
            e.InputParameters["pTerminalSN"] = ddlDestinationTerminal.SelectedValue;
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        protected void objDataDestinationTrigger_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Same toggle as gvSourceTrigger_Sorting, applied to the destination grid's session key.
        /// </summary>
        protected void gvDestinationTrigger_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (Session["SortExpressionAndDirection2"] == null)
            {
                Session["SortExpressionAndDirection2"] = "TriggerID asc";
            }

            string[] sortingExpressionAndDirection = Session["SortExpressionAndDirection2"].ToString().Trim().Split(' ');

            if (e.SortExpression == sortingExpressionAndDirection[0])
            {
                if (sortingExpressionAndDirection[1] == "asc")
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
            gvDestinationTrigger.DataBind();

            e.Cancel = true;
        }

        /// <summary>
        /// Builds the source terminal's weekly schedule and opens the popup. Each trigger's per-day
        /// TimePattern is a string in which character i being '1' marks slot i. That slot is filled
        /// with the trigger's enum name in the matching weekday row of the session array. Triggers
        /// are read in TriggerID ascending order, so when two triggers share a slot, the one with
        /// the higher ID wins.
        /// </summary>
        protected void lbtnSourceSchedule_Click(object sender, EventArgs e)
        {
            // "" is the "select" entry, so nothing is loaded until a real terminal is picked.
            if (ddlSourceTerminal.SelectedValue == "")
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgSelectSource);
                return;
            }
            // Reset to the first tab so the popup always opens on the first panel, whichever tab
            // was last viewed.
            tbContainerSchedule.ActiveTabIndex = 0;
            txtTerminalID.Text = ddlSourceTerminal.SelectedValue;

            AccessError objErr = new AccessError();
            var triggerTerminalList = TriggerClass.GetTriggerTermByTerminalID("TriggerID", "asc", ddlSourceTerminal.SelectedValue, objErr);
            if (!objErr.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "lbtnSourceSchedule_Click - " + objErr.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "lbtnSourceSchedule_Click - " + objErr.ErrorMessage);
                return;
            }
            // Start from an empty array so slots left over from a previously shown terminal do not
            // appear.
            SetupTimeScheduleArray();
            string[][] daysArray = (string[][])Session["TriggerSchedule"];

            foreach (var terminalMap in triggerTerminalList)
            {
                int triggerID = terminalMap.TriggerID;
                triggerType t = (triggerType)triggerID;
                string triggerName = Enum.GetName(typeof(triggerType), t);

                foreach (var triggerTermScheduleMap in terminalMap.TriggerTermScheduleMap)
                {
                    string dayStr = triggerTermScheduleMap.WeekDay;
                    // The stored day name must match a WEEKDAY member name exactly; Enum.Parse
                    // throws on any other text.
                    WEEKDAY day = (WEEKDAY)Enum.Parse(typeof(WEEKDAY), dayStr);
                    int dayVal = (int)day;
                    var dailyArray = daysArray[dayVal];
                    string dailySchedulePattern = triggerTermScheduleMap.TimePattern;
                    // Example: pattern "0011" sets slots 2 and 3 and leaves slots 0 and 1
                    // untouched, which later display as "-".
                    char[] charArray = dailySchedulePattern.ToCharArray();
                    for (int i = 0; i < charArray.Length; i++)
                    {
                        if (charArray[i] == '1')
                            dailyArray[i] = triggerName;
                    }
                }
            }
            // Stored back under the same key so GetScheduleAM and GetSchedulePM read the filled
            // array when the grids bind next.
            Session["TriggerSchedule"] = daysArray; //for am/pm panel to draw their gridview
            gvTriggerScheduleAM.DataBind();
            gvTriggerSchedulePM.DataBind();
            // The popup is shown only after both grids are bound, so it opens with the schedule
            // already in place.
            mdlPopup.Show();
        }

        /// <summary>
        /// Stores a new array in the session, with one 48-slot row per WEEKDAY member, indexed by
        /// that member's int value. The outer array has 8 entries, so the WEEKDAY values must fall
        /// in 0–7. Every slot starts null, which the AM/PM builders render as "-".
        /// </summary>
        private void SetupTimeScheduleArray()
        {
            string[][] daysArray = new string[8][];
            foreach (var v in Enum.GetValues(typeof(WEEKDAY)))
            {
                int day = (int)v;
                string[] dailyArray = new String[48];
                daysArray[day] = dailyArray;
            }
            Session["TriggerSchedule"] = daysArray;
        }

        /// <summary>
        /// Maps a weekday to its localized label from the static fields; a value with no case
        /// returns "".
        /// </summary>
        private string GetGridviewDayDisplay(WEEKDAY pDay)
        {
            string value = "";

            switch (pDay)
            {
                case WEEKDAY.MONDAY:
                    value = Mon;
                    break;
                case WEEKDAY.TUESDAY:
                    value = Tue;
                    break;
                case WEEKDAY.WEDNESDAY:
                    value = Wed;
                    break;
                case WEEKDAY.THURSDAY:
                    value = Thu;
                    break;
                case WEEKDAY.FRIDAY:
                    value = Fri;
                    break;
                case WEEKDAY.SATURDAY:
                    value = Sat;
                    break;
                case WEEKDAY.SUNDAY:
                    value = Sun;
                    break;
                case WEEKDAY.HOLIDAY:
                    value = Hol;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Builds the first-half table: a Day column plus Time00_1 … Time11_2, two columns per
        /// hour, for 24 columns in all. Slots 0–23 of each day go to columns 1–24, so slot j sits
        /// in Time{j/2}_{j%2+1}. For example, slot 5 goes to myRow[6], which is Time02_2. When the
        /// session has no array yet, an empty one is created, and every cell shows "-".
        /// </summary>
        public DataSet GetScheduleAM()
        {
            DataSet ds = new DataSet();

            DataTable dt = new DataTable();

            DataColumn myCol;
            myCol = new DataColumn("Day", System.Type.GetType("System.String"));
            dt.Columns.Add(myCol);

            for (int i = 0; i < 12; i++)
            {
                string colName = "Time" + String.Format("{0:00}", i);

                myCol = new DataColumn(colName + "_1");
                dt.Columns.Add(myCol);
                myCol = new DataColumn(colName + "_2");
                dt.Columns.Add(myCol);
            }

            string[][] daysArray;
            if (Session["TriggerSchedule"] == null)
            {
                SetupTimeScheduleArray();
            }

            daysArray = (string[][])Session["TriggerSchedule"];

            // The row index is cast straight to WEEKDAY for the label, matching how
            // SetupTimeScheduleArray indexes rows by enum value.
            for (int i = 0; i < daysArray.Length; i++)
            {
                string[] dailyArray = daysArray[i];

                DataRow myRow = dt.NewRow();

                myRow["Day"] = GetGridviewDayDisplay((WEEKDAY)i);

                for (int j = 0; j < 24; j++)
                {
                    // Both null (never set) and "" count as empty and are shown as "-".
                    if (dailyArray[j] == null || dailyArray[j] == "")
                        myRow[j + 1] = "-";
                    else
                        myRow[j + 1] = dailyArray[j];
                }

                dt.Rows.Add(myRow);
            }

            ds.Tables.Add(dt);

            return ds;
        }

        /// <summary>
        /// Builds the second-half table with columns Time12_1 … Time23_2, filled from slots 24–47.
        /// k restarts at 0 for each day so slot j lands in column j−23. For example, slot 30 gives
        /// k = 6 and myRow[7], which is Time15_1. An absent session array is created empty, as in
        /// GetScheduleAM.
        /// </summary>
        public DataSet GetSchedulePM()
        {
            DataSet ds = new DataSet();

            DataTable dt = new DataTable();

            DataColumn myCol;
            myCol = new DataColumn("Day", System.Type.GetType("System.String"));
            dt.Columns.Add(myCol);

            for (int i = 12; i < 24; i++)
            {
                string colName = "Time" + String.Format("{0:00}", i);

                myCol = new DataColumn(colName + "_1");
                dt.Columns.Add(myCol);
                myCol = new DataColumn(colName + "_2");
                dt.Columns.Add(myCol);
            }

            string[][] daysArray;
            if (Session["TriggerSchedule"] == null)
            {
                SetupTimeScheduleArray();
            }

            daysArray = (string[][])Session["TriggerSchedule"];

            for (int i = 0; i < daysArray.Length; i++)
            {
                string[] dailyArray = daysArray[i];

                DataRow myRow = dt.NewRow();

                myRow["Day"] = GetGridviewDayDisplay((WEEKDAY)i);

                int k = 0;
                for (int j = 24; j < 48; j++)
                {
                    if (dailyArray[j] == null || dailyArray[j] == "")
                        myRow[k + 1] = "-";
                    else
                        myRow[k + 1] = dailyArray[j];

                    k++;
                }

                dt.Rows.Add(myRow);
            }

            ds.Tables.Add(dt);

            return ds;
        }

        protected void gvTriggerScheduleAM_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Only data rows get the day-cell style; header and footer rows are left alone. The
            // first cell holds the Day value.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //apply formatting to day cell
                TableCell dayCell = e.Row.Cells[0];

                {
                    dayCell.CssClass = "TimeScheduleDayCell";
                }
            }
        }

        protected void gvTriggerSchedulePM_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Same day-cell styling as the AM grid, applied to the PM grid's data rows.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //apply formatting to day cell
                TableCell dayCell = e.Row.Cells[0];

                {
                    dayCell.CssClass = "TimeScheduleDayCell";
                }
            }
        }

        #endregion

        /// <summary>
        /// Same steps as lbtnSourceSchedule_Click, but for the destination terminal. Both buttons
        /// write the same session key, so opening one terminal's schedule replaces the other's
        /// data.
        /// </summary>
        protected void lbtnDestinationSchedule_Click(object sender, EventArgs e)
        {
            if (ddlDestinationTerminal.SelectedValue == "")
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgSelectDestination);
                return;
            }
            tbContainerSchedule.ActiveTabIndex = 0;
            txtTerminalID.Text = ddlDestinationTerminal.SelectedValue;

            AccessError objErr = new AccessError();
            var triggerTerminalList = TriggerClass.GetTriggerTermByTerminalID("TriggerID", "asc", ddlDestinationTerminal.SelectedValue, objErr);
            if (!objErr.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "lbtnDestinationSchedule_Click - " + objErr.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "lbtnDestinationSchedule_Click - " + objErr.ErrorMessage);
                return;
            }
            // A fresh empty array again, so the source terminal's triggers are not mixed into the
            // destination view.
            SetupTimeScheduleArray();
            string[][] daysArray = (string[][])Session["TriggerSchedule"];
           
            foreach (var terminalMap in triggerTerminalList)
            {
                int triggerID = terminalMap.TriggerID;
                triggerType t = (triggerType)triggerID;
                string triggerName = Enum.GetName(typeof(triggerType), t);

                foreach (var triggerTermScheduleMap in terminalMap.TriggerTermScheduleMap)
                {
                    string dayStr = triggerTermScheduleMap.WeekDay;
                    WEEKDAY day = (WEEKDAY)Enum.Parse(typeof(WEEKDAY), dayStr);
                    int dayVal = (int)day;
                    var dailyArray = daysArray[dayVal];
                    string dailySchedulePattern = triggerTermScheduleMap.TimePattern;
                    char[] charArray = dailySchedulePattern.ToCharArray();
                    for (int i = 0; i < charArray.Length; i++)
                    {
                        if (charArray[i] == '1')
                            dailyArray[i] = triggerName;
                    }
                }
            }
            // Written back for the AM/PM data methods, exactly as in the source handler.
            Session["TriggerSchedule"] = daysArray; //for am/pm panel to draw their gridview
            gvTriggerScheduleAM.DataBind();
            gvTriggerSchedulePM.DataBind();
            mdlPopup.Show();
        }

        #region lang

        /// <summary>
        /// Loads tab headers, message texts and day labels from the page's local resources. It runs
        /// on every request before any handler that shows a message or builds a schedule table,
        /// because those fields start empty on each new page instance.
        /// </summary>
        private void LoadLangStrings()
        {
            tbPanel1.HeaderText = GetLocalResourceObject("tbPanel1.HeaderText").ToString();
            TabPanel2.HeaderText = GetLocalResourceObject("TabPanel2.HeaderText").ToString();
            
            msgSameTerminal = GetLocalResourceObject("msgSameTerminal").ToString();
            msgCopySource = GetLocalResourceObject("msgCopySource").ToString();
            msgCopyDest = GetLocalResourceObject("msgCopyDest").ToString();
            msgCopySuccess = GetLocalResourceObject("msgCopySuccess").ToString();
            msgSelectSource = GetLocalResourceObject("msgSelectSource").ToString();
            msgSelectDestination = GetLocalResourceObject("msgSelectDestination").ToString();
         
            // These assignments update the static labels that GetGridviewDayDisplay reads.
            Mon = GetLocalResourceObject("Mon").ToString();
            Tue = GetLocalResourceObject("Tue").ToString();
            Wed = GetLocalResourceObject("Wed").ToString();
            Thu = GetLocalResourceObject("Thu").ToString();
            Fri = GetLocalResourceObject("Fri").ToString();
            Sat = GetLocalResourceObject("Sat").ToString();
            Sun = GetLocalResourceObject("Sun").ToString();
            Hol = GetLocalResourceObject("Hol").ToString();
        }

        #endregion
    }
}
