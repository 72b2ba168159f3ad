/*
 * This page copies the access rights of one terminal onto another terminal and replaces what the
 * destination had. On the first load it fills a source list and a destination list. The source
 * list shows registered terminals marked "(R)" and marks "(U)" terminals that appear only in
 * access-right data. Both lists are limited to the user's department when the session permission
 * carries one. Two grids, fed by ObjectDataSources, show the rights of the selected terminals, and
 * each grid keeps its own sort state in a session string. Selecting a row loads that right's
 * per-day time patterns into Session["ArrayTimePattern"], which GetAccessRight turns into an
 * hour-by-day table for the popup grid. Submit deletes the destination's rights, then adds the
 * source's rights in batches of one AccessID each.
 */
using AccessManagerBiz;
using AccessManagerCore;
using ObraTra.Account;
using ObraTra.Shared;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ObraTra.BelsaNixAccessManager
{
    public class frmTerminalCopyAccessRight : System.Web.UI.Page
    {
        /// <summary>
        /// Localized messages, filled by LoadLangStrings on every Page_Load, so they are set before
        /// any event handler reads them.
        /// </summary>
        private string msgSameTerminal;
        private string msgCopySource;
        private string msgCopyDest;
        private string msgCopySuccess;
        /// <summary>
        /// Localized day labels used by GetGridviewDayDisplay. They are static, so every instance
        /// of the page in the process shares them, and each load rewrites them from the current
        /// resources.
        /// </summary>
        private static string Mon;
        private static string Tue;
        private static string Wed;
        private static string Thu;
        private static string Fri;
        private static string Sat;
        private static string Sun; 
        private static string Hol;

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
        protected GridView gvSourceAccessRight;
        protected ObjectDataSource objDataSourceAccessRight;
        protected Localize Localize4;
        protected GridView gvDestinationAccessRight;
        protected ObjectDataSource objDataDestinationAccessRight;
        protected Button btnSubmit;
        protected Button btnShowPopup;
        protected AjaxControlToolkit.ModalPopupExtender mdlPopup;
        protected Panel pnlPopup;
        protected Label lblPopupHeader;
        protected MessageController PopupMessageController;
        protected Label lblDepartment;
        protected TextBox txtDepartment;
        protected Label lblGroup;
        protected TextBox txtGroup;
        protected GridView gvAccessRight;
        protected ObjectDataSource objDataAccessRightSchedule;
        protected Button btnPopupClose;


        /// <summary>
        /// Shared by the Selecting and Selected handlers of both data sources. Selecting creates a
        /// fresh instance and passes it as pError, and Selected reads it after the select method
        /// has filled it.
        /// </summary>
        private AccessError _error = new AccessError(); 

        /// <summary>
        /// The message box is hidden on every request, so a message only shows on the request that
        /// raised it. The language strings load before any handler runs. The terminal lists are
        /// built only on the first load, so postbacks do not add their items again.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            ucMessageBox.Visible = false;
            LoadLangStrings();
            if(!IsPostBack)
            {
                LoadTerminal();
            }
        }

        /// <summary>
        /// Reads DepartmentID from the first row of the first table of the session permission
        /// DataSet. It returns -1 when there is no session entry, no table, a stored "-1" or a
        /// value that does not parse; for example, "12" gives 12 and "abc" gives -1. LoadTerminal
        /// treats -1 as the unrestricted case and lists every terminal.
        /// </summary>
        private int GetDepartmentID()
        {
            int deptID = -1;
            if (Session["UserPermission"] != null)
            {
                DataSet dstPermission = (DataSet)Session["UserPermission"];
                if (dstPermission.Tables.Count > 0)
                {
                    if (dstPermission.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1")
                    {
                        if (!int.TryParse(dstPermission.Tables[0].Rows[0]["DepartmentID"].ToString(), out deptID))
                            deptID = -1;
                    }
                }
            }

            return deptID;
        }

        /// <summary>
        /// Builds both drop-down lists. It needs the registered terminal list and the full
        /// access-right list first, and it returns after showing and logging the error if either
        /// call fails, so the lists then stay empty.
        /// </summary>
        private void LoadTerminal()
        {
            AccessError error = new AccessError();
            List<TerminalMap> lstTerminal = TerminalClass.GetAllTerminals("TerminalID", "asc", error);
            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "GetAllTerminals(frmTerminalCopyAccessRight), " + error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "GetAllTerminals(frmTerminalCopyAccessRight), " + error.ErrorMessage);
                return;
            }


            error = new AccessError();
            // Passes no group and no terminal filter, so every access right comes back; only their
            // terminal serials are used below.
            IList<GroupRightsMap> lstAccessRigthGroupBySearchOption = GroupClass.GetAccessRightBySearchOption("GroupID", "asc", null, null, error);
            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "GetAccessRightBySearchOption(frmTerminalCopyAccessRight), " + error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "GetAccessRightBySearchOption(frmTerminalCopyAccessRight), " + error.ErrorMessage);
                return;
            }



            // Construct unregister terminal ID list.
            IEnumerable<string> unregisterTerminalIDlst = lstAccessRigthGroupBySearchOption.OrderBy(t => t.TerminalSN).Select(t => t.TerminalSN).Distinct();
            // Collects the distinct serials, in ascending order, that have access rights but no
            // registered terminal record. For example, rights on A, B and C with only A and C
            // registered give [B].
            ArrayList arlUnregisterTerminalID = new ArrayList();
            foreach (string terminalID in unregisterTerminalIDlst)
            {
                var registerTerminalIDlst = from terminal in lstTerminal
                                            where terminal.TerminalID == terminalID
                                            select terminal.TerminalID;
                if (registerTerminalIDlst.Count() <= 0)     //Which indicated it was an unregister terminal. 
                {
                    arlUnregisterTerminalID.Add(terminalID);
                }

            }
 
            // Load Source Terminal DropDownList 
            ddlSourceTerminal.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
            // GetDepartmentID reads the session again for each branch here and below. The "(R)"
            // suffix is only in the display text, while the item value stays the raw TerminalID
            // that the data sources and submit use.
            if (GetDepartmentID() == -1)   // BelsaNix
            {
                foreach (TerminalMap terminal in lstTerminal)
                {
                    ddlSourceTerminal.Items.Add(new ListItem(terminal.TerminalID + " (R)", terminal.TerminalID));
                }
            }
            else                          // Other Department
            {
                error = new AccessError();
                // The department filter keeps only terminals found in both lists. Items follow
                // lstTerminal's TerminalID order, not the TerminalName order of the department
                // list, and the inner break adds each terminal once.
                List<TerminalMap> lstTerminalByDeptID = TerminalClass.GetTerminalsByDeptID(GetDepartmentID(), "TerminalName", "asc", error);
                foreach (TerminalMap terminal1 in lstTerminal)
                {
                    foreach (TerminalMap terminal2 in lstTerminalByDeptID)
                    {
                        if (terminal1.TerminalID == terminal2.TerminalID)
                        {
                            ddlSourceTerminal.Items.Add(new ListItem(terminal1.TerminalID + " (R)", terminal1.TerminalID));
                            break;
                        }
                    }
                }
            }

            // add unregister terminal
            if (GetDepartmentID() == -1)       // BelsaNix
            {
                // In the unrestricted case every unregistered serial is added after the registered
                // ones, marked "(U)".
                foreach (object terminalID in arlUnregisterTerminalID)
                {
                    ddlSourceTerminal.Items.Add(new ListItem(terminalID.ToString() + " (U)", terminalID.ToString()));
                }
            }
            else                               // Other Department
            {
                error = new AccessError();
                // For a department, an unregistered serial is listed only when the department's
                // unregistered list also holds that TerminalID.
                List<TerminalDept> lstUnregisterTerminalByDeptID = TerminalClass.GetUnregisterTerminalsByDeptID(GetDepartmentID(), error);
                foreach (object terminalID in arlUnregisterTerminalID)
                {
                    foreach (TerminalDept terminal in lstUnregisterTerminalByDeptID)
                    {
                        if (terminalID.ToString() == terminal.TerminalID)
                        {
                            ddlSourceTerminal.Items.Add(new ListItem(terminalID.ToString() + " (U)", terminalID.ToString()));
                            break;
                        }
                    }
                }
            }
             


            // Load Destination Terminal DropDownList 
            ddlDestinationTerminal.Items.Add(new ListItem(GetLocalResourceObject("ListItemSelect").ToString(), ""));
            // The destination list holds only registered terminals, with no suffix and no
            // unregistered entries. btnSubmit_Click also looks up the destination's terminal
            // record to read its hardware version.
            if (GetDepartmentID() == -1)   // BelsaNix
            {
                foreach (TerminalMap terminal in lstTerminal)
                {
                    ddlDestinationTerminal.Items.Add(new ListItem(terminal.TerminalID, terminal.TerminalID));
                }
            }
            else                          // Other Department
            {
                error = new AccessError();
                List<TerminalMap> lstTerminalByDeptID = TerminalClass.GetTerminalsByDeptID(GetDepartmentID(), "TerminalName", "asc", error);
                foreach (TerminalMap terminal1 in lstTerminal)
                {
                    foreach (TerminalMap terminal2 in lstTerminalByDeptID)
                    {
                        if (terminal1.TerminalID == terminal2.TerminalID)
                        {
                            ddlDestinationTerminal.Items.Add(new ListItem(terminal1.TerminalID, terminal1.TerminalID));
                            break;
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Rebinding makes objDataSourceAccessRight_Selecting run again, and it reads the new
        /// ddlSourceTerminal.SelectedValue as the terminal filter.
        /// </summary>
        protected void ddlSourceTerminal_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvSourceAccessRight.DataBind();
        }

        protected void ddlDestinationTerminal_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvDestinationAccessRight.DataBind();
        }

        /// <summary>
        /// Reads a public property by name through reflection and returns its value as a string. It
        /// returns "" for a null object or a null value, and "no such field" when the type has no
        /// property of that name; for example, a null TerminalSN gives "", and a misspelled name
        /// gives "no such field".
        /// </summary>
        protected string CheckNullObject<T>(T objGrid, string pProperty)
        {
            if (objGrid == null)
            {
                return "";
            }
            else
            {
                Type type = objGrid.GetType();
                PropertyInfo p = type.GetProperty(pProperty);

                if (p != null)
                {
                    if (p.GetValue(objGrid, null) != null)
                        return p.GetValue(objGrid, null).ToString();
                    else
                        return "";

                }
                else
                {
                    return "no such field";
                }
            }
        }

        /// <summary>
        /// Session["SortExpressionAndDirection1"] holds "&lt;expression&gt; &lt;direction&gt;",
        /// split on the space into the two sort parameters. The first request stores the
        /// "AccessRightName asc" default. pTerminalSN is the source selection, so the "Select"
        /// placeholder passes an empty string.
        /// </summary>
        protected void objDataSourceAccessRight_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            if (Session["SortExpressionAndDirection1"] == null)
            {
                e.InputParameters["pSortExpression"] = "AccessRightName";
                e.InputParameters["pSortDirection"] = "asc";

                Session["SortExpressionAndDirection1"] = "AccessRightName asc";
            }
            else
            {
                string[] temp = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');
                e.InputParameters["pSortExpression"] = temp[0];
                e.InputParameters["pSortDirection"] = temp[1];
            }

            e.InputParameters["pGroupID"] = null;
            e.InputParameters["pTerminalSN"] = ddlSourceTerminal.SelectedValue;
            _error = new AccessError();
            e.InputParameters["pError"] = _error;  //pass in error class
        }

        /// <summary>
        /// Runs after the select method, which reports failures through the _error instance that
        /// the Selecting handler passed in.
        /// </summary>
        protected void objDataSourceAccessRight_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Clicking the column that is already sorted flips its direction, and clicking another
        /// column sorts it ascending. For example, with "AccessRightName asc" stored,
        /// AccessRightName gives "AccessRightName desc", and GroupName gives "GroupName asc". The
        /// grid is rebound from the session value and e.Cancel stops the GridView's own sort,
        /// because the sort reaches the data source only through the Selecting parameters.
        /// </summary>
        protected void gvSourceAccessRight_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (Session["SortExpressionAndDirection1"] == null)
            {
                Session["SortExpressionAndDirection1"] = "AccessRightName asc";
            }

            string[] temp = Session["SortExpressionAndDirection1"].ToString().Trim().Split(' ');

            if (e.SortExpression.ToString() == temp[0])
            {
                if (temp[1] == "asc")
                {
                    Session["SortExpressionAndDirection1"] = e.SortExpression.ToString() + " desc";
                }
                else
                {
                    Session["SortExpressionAndDirection1"] = e.SortExpression.ToString() + " asc";
                }
            }
            else
            {
                Session["SortExpressionAndDirection1"] = e.SortExpression.ToString() + " asc";
            }

            gvSourceAccessRight.DataBind();
            e.Cancel = true;
        }

        /// <summary>
        /// Copies the source's rights to the destination in steps: look up the destination, read
        /// the source rights, delete every destination right, then add the source rights grouped by
        /// AccessID. Each step returns on its first error with a message and a log entry. Deletes
        /// or adds already done before that error are not reversed in this method.
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string sourceTerminalID = ddlSourceTerminal.SelectedValue;
            string destTerminalID = ddlDestinationTerminal.SelectedValue;

            // Equal values stop the copy, and this also covers both lists left on the empty
            // "Select" item.
            if (sourceTerminalID == destTerminalID)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgSameTerminal);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, msgSameTerminal);
                return;
            }

            TerminalMap destTerminalMap;

            AccessError error = new AccessError();
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgCopySource + ":[" + ddlSourceTerminal.SelectedValue + "], " + msgCopyDest + ":[" + ddlDestinationTerminal.SelectedValue + "]");
            error = new AccessError();
            // The destination record is needed later to decide QuickAccess from its hardware
            // version; a null record is treated like an error.
            destTerminalMap = TerminalClass.GetTerminalByTerminalID(destTerminalID, error);
            if (!error.NoErrorStatus || destTerminalMap == null)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "GetTerminalByTerminalID(frmTerminalCopyAccessRight), " + error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "GetTerminalByTerminalID(frmTerminalCopyAccessRight), " + error.ErrorMessage);
                return;
            }

            error = new AccessError();
            // The source rights are read and checked before anything is deleted, so a failure here
            // leaves the destination unchanged.
            IList<GroupRightsMap> grCopyTerminaltoList = GroupClass.GetGroupRightsByTerminalID(ddlSourceTerminal.SelectedValue, error);
            if (!error.NoErrorStatus || grCopyTerminaltoList == null)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "GetGroupRightsByTerminalID(frmTerminalCopyAccessRight), " + error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "GetGroupRightsByTerminalID(frmTerminalCopyAccessRight), " + error.ErrorMessage);
                return;
            }

            #region delete the existing access rights of the destination terminal
            error = new AccessError();
            // Reads every existing right on the destination terminal with no group filter. The
            // projection plus Distinct deletes each AccessID, GroupID and TerminalSN combination
            // once, even when several rows share it.
            IList<GroupRightsMap> grDescTerminalList = GroupClass.GetAccessRightBySearchOption("AccessID", "asc", null, ddlDestinationTerminal.SelectedValue, error);

            var dstAccessRights =
              (from p in grDescTerminalList select new { p.AccessID, p.GroupID, p.TerminalSN }).Distinct();
            foreach (var dstAccessRight in dstAccessRights)
            {
                error = new AccessError();
                GroupClass.DeleteAccessRight(dstAccessRight.AccessID, dstAccessRight.GroupID, dstAccessRight.TerminalSN, error);
                if (!error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, error.ErrorMessage);
                    return;
                }
            }
            #endregion

            #region copy the source access rights to the destination terminal, one AccessID at a time
            // Rows are collected in arlTempCopyGroupRight while AccessID stays the same. When the
            // AccessID changes, the collected batch goes to one AddAccessRight call with the
            // GroupID and TerminalSN of its first element. Grouping depends on rows of one
            // AccessID being adjacent in the source list; for example, AccessIDs 5, 5, 7 flush [5,
            // 5] when 7 is seen, and [7] is added after the loop.
            ArrayList arlTempCopyGroupRight = new ArrayList();
            GroupRightsMap[] copyAccessRightArray;
            // -1 marks that no row has been seen yet, and the first row's AccessID replaces it.
            int iAccessID = -1;
            foreach (GroupRightsMap groupRightsSel in grCopyTerminaltoList)
            {
                int iCurAccessID = groupRightsSel.AccessID;
                if (iAccessID == -1)
                {
                    iAccessID = iCurAccessID;
                }

                /*****************start add new AccessRight if same AccessID****************/
                if (iAccessID != groupRightsSel.AccessID)
                {
                    copyAccessRightArray = arlTempCopyGroupRight.ToArray(typeof(GroupRightsMap)) as GroupRightsMap[];

                    #region add access right for the same AccessID
                    error = new AccessError();
                    GroupClass.AddAccessRight(copyAccessRightArray[0].GroupID, copyAccessRightArray[0].TerminalSN, copyAccessRightArray, error);
                    arlTempCopyGroupRight = new ArrayList();
                    if (!error.NoErrorStatus)
                    {
                        ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                        AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, error.ErrorMessage);
                        return;
                    }
                    #endregion
                }



                // Builds a new row that copies the identifying, name and schedule fields and
                // points TerminalSN at the destination instead of the source.
                GroupRightsMap bean = new GroupRightsMap();
                bean.ID = groupRightsSel.ID;
                bean.AccessID = groupRightsSel.AccessID;
                bean.GroupID = groupRightsSel.GroupID;
                bean.AccessRightName = groupRightsSel.AccessRightName;

                // A T5 destination always gets QuickAccess true; any other hardware keeps the
                // source row's value.
                if (destTerminalMap.TerminalProperties.HardwareVersion == TERMINAL_VERSION.T5)
                {
                    bean.QuickAccess = true;
                }
                else
                {
                    bean.QuickAccess = groupRightsSel.QuickAccess;
                }


                bean.TerminalSN = ddlDestinationTerminal.SelectedValue;
                bean.WeekDay = groupRightsSel.WeekDay;
                bean.TimePattern = groupRightsSel.TimePattern;

                arlTempCopyGroupRight.Add(bean);
                iAccessID = iCurAccessID;
            }

            #region add access right for the last one, the same AccessID
            // Adds the last batch, which the loop never flushes itself. The guard skips the add
            // when the source had no rights, so the destination then ends with none after the
            // deletes.
            if (grCopyTerminaltoList.Count > 0)
            {
                copyAccessRightArray = arlTempCopyGroupRight.ToArray(typeof(GroupRightsMap)) as GroupRightsMap[];
                error = new AccessError();
                GroupClass.AddAccessRight(copyAccessRightArray[0].GroupID, copyAccessRightArray[0].TerminalSN, copyAccessRightArray, error);
                if (!error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, error.ErrorMessage);
                    return;
                }
            }
            #endregion
            #endregion

            ucMessageBox.Show(MessageController.MessageType.Success, msgCopySuccess);
            AppLogClass.WriteLog("AccessManager", LogLevel.INFO, msgCopySuccess);
            // Only the destination grid is rebound, so it shows the rights that were just copied.
            gvDestinationAccessRight.DataBind();
        }

        /// <summary>
        /// Hides the first two columns in header, data and footer rows. Their labels remain in the
        /// row, so FindControl in the row command can still read them.
        /// </summary>
        protected void gvSourceAccessRight_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                e.Row.Cells[0].Style.Add("display", "none");
                e.Row.Cells[1].Style.Add("display", "none");
            }
        }

        /// <summary>
        /// CommandArgument carries the clicked row's index. The right's time patterns are looked up
        /// by its name, not by terminal, and each row is stored at the array slot given by its
        /// WeekDay parsed case-insensitively as a WEEKDAY. If the lookup returns no rows,
        /// Session["ArrayTimePattern"] keeps its earlier value, so the popup shows that pattern.
        /// </summary>
        protected void gvSourceAccessRight_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "Select")
            {
                int rowIndex = Convert.ToInt32(e.CommandArgument);
                Label lblTerminalSN = (Label)gvSourceAccessRight.Rows[rowIndex].FindControl("lblTerminalSN");
                Label lblGroupID = (Label)gvSourceAccessRight.Rows[rowIndex].FindControl("lblGroupID");
                Label lblDepartmentName = (Label)gvSourceAccessRight.Rows[rowIndex].FindControl("lblDepartmentName");
                Label lblGroupName = (Label)gvSourceAccessRight.Rows[rowIndex].FindControl("lblGroupName");
                Label lblRightName = (Label)gvSourceAccessRight.Rows[rowIndex].FindControl("lblRightName");
                txtDepartment.Text = lblDepartmentName.Text;
                txtGroup.Text = lblGroupName.Text;

                AccessError error = new AccessError();
                IList<GroupRightsMap> groupRightsBeans = GroupClass.GetGroupRightsByName(lblRightName.Text, error);
                if (!error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "gvSourceAccessRight_RowCommand - " + error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "gvSourceAccessRight_RowCommand - " + error.ErrorMessage);
                    return;
                }

                if (groupRightsBeans.Count > 0)
                {
                    GroupRightsMap bean = groupRightsBeans[0];
                    string[] arrTimeSchedule = new string[8];

                    foreach (GroupRightsMap groupRightsSel in groupRightsBeans)
                    {
                        WEEKDAY day = (WEEKDAY)Enum.Parse(typeof(WEEKDAY), groupRightsSel.WeekDay, true);
                        arrTimeSchedule[(int)day] = groupRightsSel.TimePattern;
                    }

                    Session["ArrayTimePattern"] = arrTimeSchedule;
                }

                gvAccessRight.DataBind();

                mdlPopup.Show();
            }
        }

        /// <summary>
        /// Stores eight all-'0' pattern strings, one per WEEKDAY slot, so GetAccessRight can build
        /// a table when no row has been selected yet and every cell shows as disabled.
        /// </summary>
        private void SetupTimeScheduleArray()
        {
            string[] arrTimeSchedule = new string[8];
            string defaultTime = "000000000000000000000000000000000000000000000000";
            for (int ctr = 0; ctr < arrTimeSchedule.Length; ctr++)
            {
                arrTimeSchedule[ctr] = defaultTime;
            }

            Session["ArrayTimePattern"] = arrTimeSchedule;
        }

        /// <summary>
        /// Maps a WEEKDAY to its localized label loaded by LoadLangStrings; any value not listed
        /// gives "".
        /// </summary>
        private string GetGridviewDayDisplay(WEEKDAY pDay)
        {
            string str = "";
            switch (pDay)
            {
                case WEEKDAY.MONDAY:
                    str = Mon;
                    break;
                case WEEKDAY.TUESDAY:
                    str = Tue;
                    break;
                case WEEKDAY.WEDNESDAY:
                    str = Wed;
                    break;
                case WEEKDAY.THURSDAY:
                    str = Thu;
                    break;
                case WEEKDAY.FRIDAY:
                    str = Fri;
                    break;
                case WEEKDAY.SATURDAY:
                    str = Sat;
                    break;
                case WEEKDAY.SUNDAY:
                    str = Sun;
                    break;
                case WEEKDAY.HOLIDAY:
                    str = Hol;
                    break;
            }
            return str;
        }
         
        /// <summary>
        /// Builds a one-table DataSet with a "Day" column and the columns Time00 to Time23, and one
        /// row for each of the eight pattern strings in the session. Each hour takes the next two
        /// characters of the pattern, so a pattern that begins "1001" gives Time00 = "10" and
        /// Time01 = "01". The data index is i + 1 because column 0 holds the day label.
        /// </summary>
        public DataSet GetAccessRight()
        {
            DataSet dsAccessRights = new DataSet();
            DataTable tblData = new DataTable();
            
            DataColumn col = new DataColumn("Day", Type.GetType("System.String"));
            tblData.Columns.Add(col);
            int i;
            for (i = 0; i < 24; i++)
            {
                string colName = "Time" + String.Format("{0:00}", i);
                col = new DataColumn(colName);
                tblData.Columns.Add(col);
            }



            string[] arrTimeSchedule = null;
            if (Session["ArrayTimePattern"] != null)
            {
                arrTimeSchedule = (string[])Session["ArrayTimePattern"];
            }
            else
            {
                // With no stored pattern, the all-zero default is stored first, so the array read
                // below is never null.
                SetupTimeScheduleArray();
                arrTimeSchedule = (string[])Session["ArrayTimePattern"];
            }

            string SelectedDayValue = "";
            for (int ctrDay = 0; ctrDay < arrTimeSchedule.Length; ctrDay++)
            {
                int ctrPos = 0;
                SelectedDayValue = arrTimeSchedule[ctrDay].ToString();
                DataRow row = tblData.NewRow();
                // The position in the array is cast to WEEKDAY, so the array order must match the
                // enum values that the row-command handlers use to fill it.
                row["Day"] = GetGridviewDayDisplay((WEEKDAY)ctrDay);
                for (i = 0; i < 24; i++)
                {
                    string timeVal = SelectedDayValue.Substring(ctrPos, 2);

                    row[i + 1] = timeVal;
                    ctrPos = ctrPos + 2;
                }

                tblData.Rows.Add(row);
            }
          
            dsAccessRights.Tables.Add(tblData);

            return dsAccessRights;
        }

        /// <summary>
        /// The cell indexes expect the raw two-character values in cells 0 to 23, the day in cell
        /// 24 and the label pairs in cells 25 to 48. For hour 3, the value comes from cell 3, and
        /// lbl03_first and lbl03_second are found in cell 28.
        /// </summary>
        protected void gvAccessRight_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                TableCell tc = e.Row.Cells[24];
                tc.CssClass = "TimeScheduleDayCell";

                for (int i = 0; i < 24; i++)
                {
                    string cellValue = e.Row.Cells[i].Text.ToString();

                    TableCell tcLabel = e.Row.Cells[i + 1 + 24];
                    string labelVal = "lbl" + String.Format("{0:00}", i);
                    Label lblFirst = (Label)tcLabel.FindControl(labelVal + "_first");
                    Label lblSecond = (Label)tcLabel.FindControl(labelVal + "_second");

                    ShowTimeSetOnGridview(lblFirst, lblSecond, cellValue);
                }
            }
        }

        /// <summary>
        /// Sets the class of each label from one character of the pair: '1' gives
        /// TimeScheduleEnabled and any other character gives TimeScheduleDisabled. For example,
        /// "10" enables the first label and disables the second.
        /// </summary>
        private void ShowTimeSetOnGridview(Label pFirstLabel, Label pSecondLabel, string pTimeSetString)
        {
            char tempVal = pTimeSetString[0];
            if (tempVal.ToString() == "1")
            {
                pFirstLabel.CssClass = "TimeScheduleEnabled";
            }
            else
            {
                pFirstLabel.CssClass = "TimeScheduleDisabled";
            }
            tempVal = pTimeSetString[1];
            if (tempVal.ToString() == "1")
            {
                pSecondLabel.CssClass = "TimeScheduleEnabled";
            }
            else
            {
                pSecondLabel.CssClass = "TimeScheduleDisabled";
            }
        }

        /// <summary>
        /// Hides the 24 raw value columns that RowDataBound reads, leaving the day and label
        /// columns visible.
        /// </summary>
        protected void gvAccessRight_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                for (int ctr = 0; ctr < 24; ctr++)
                {
                    e.Row.Cells[ctr].Style.Add("display", "none");                   
                } 
            }
        }

        /// <summary>
        /// Same as the source data source but with its own session key, so the destination grid
        /// sorts on its own, and it filters on the destination selection.
        /// </summary>
        protected void objDataDestinationAccessRight_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {

            if (Session["SortExpressionAndDirection2"] == null)
            {
                e.InputParameters["pSortExpression"] = "AccessRightName";
                e.InputParameters["pSortDirection"] = "asc";

                Session["SortExpressionAndDirection2"] = "AccessRightName asc";
            }
            else
            {
                string[] temp = Session["SortExpressionAndDirection2"].ToString().Trim().Split(' ');
                e.InputParameters["pSortExpression"] = temp[0];
                e.InputParameters["pSortDirection"] = temp[1];
            }

            e.InputParameters["pGroupID"] = null;
            e.InputParameters["pTerminalSN"] = ddlDestinationTerminal.SelectedValue;

            _error = new AccessError();
            e.InputParameters["pError"] = _error;  //pass in error class
        }

        /// <summary>
        /// Reads the _error instance created in objDataDestinationAccessRight_Selecting after the
        /// select method ran.
        /// </summary>
        protected void objDataDestinationAccessRight_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Same toggle rule as the source grid, applied to Session["SortExpressionAndDirection2"].
        /// </summary>
        protected void gvDestinationAccessRight_Sorting(object sender, GridViewSortEventArgs e)
        {
            if (Session["SortExpressionAndDirection2"] == null)
            {
                Session["SortExpressionAndDirection2"] = "AccessRightName asc";
            }

            string[] temp = Session["SortExpressionAndDirection2"].ToString().Trim().Split(' ');

            if (e.SortExpression.ToString() == temp[0])
            {
                if (temp[1] == "asc")
                {
                    Session["SortExpressionAndDirection2"] = e.SortExpression.ToString() + " desc";
                }
                else
                {
                    Session["SortExpressionAndDirection2"] = e.SortExpression.ToString() + " asc";
                }
            }
            else
            {
                Session["SortExpressionAndDirection2"] = e.SortExpression.ToString() + " asc";
            }

            gvDestinationAccessRight.DataBind();
            e.Cancel = true;
        }

        /// <summary>
        /// Hides the first two columns as in the source grid, so their labels stay readable through
        /// FindControl.
        /// </summary>
        protected void gvDestinationAccessRight_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                e.Row.Cells[0].Style.Add("display", "none");
                e.Row.Cells[1].Style.Add("display", "none");
            }
        }

        /// <summary>
        /// Works like the source grid's row command but reads the clicked row from the destination
        /// grid, and it fills the same session pattern and popup.
        /// </summary>
        protected void gvDestinationAccessRight_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "Select")
            {
                int rowIndex = Convert.ToInt32(e.CommandArgument);
                Label lblTerminalSN = (Label)gvDestinationAccessRight.Rows[rowIndex].FindControl("lblTerminalSN");
                Label lblGroupID = (Label)gvDestinationAccessRight.Rows[rowIndex].FindControl("lblGroupID");
                Label lblDepartmentName = (Label)gvDestinationAccessRight.Rows[rowIndex].FindControl("lblDepartmentName");
                Label lblGroupName = (Label)gvDestinationAccessRight.Rows[rowIndex].FindControl("lblGroupName");
                Label lblRightName = (Label)gvDestinationAccessRight.Rows[rowIndex].FindControl("lblRightName");
                txtDepartment.Text = lblDepartmentName.Text;
                txtGroup.Text = lblGroupName.Text;

                AccessError error = new AccessError();
                IList<GroupRightsMap> groupRightsBeans = GroupClass.GetGroupRightsByName(lblRightName.Text, error);
                if (!error.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "gvDestinationAccessRight_RowCommand - " + error.ErrorMessage);
                    AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "gvDestinationAccessRight_RowCommand - " + error.ErrorMessage);
                    return;
                }

                if (groupRightsBeans.Count > 0)
                {
                    GroupRightsMap bean = groupRightsBeans[0];
                    string[] arrTimeSchedule = new string[8];

                    foreach (GroupRightsMap groupRightsSel in groupRightsBeans)
                    {
                        WEEKDAY day = (WEEKDAY)Enum.Parse(typeof(WEEKDAY), groupRightsSel.WeekDay, true);
                        arrTimeSchedule[(int)day] = groupRightsSel.TimePattern;
                    }

                    Session["ArrayTimePattern"] = arrTimeSchedule;
                }

                gvAccessRight.DataBind();

                mdlPopup.Show();
            }
        }

       
 
        /// <summary>
        /// Reads every localized string from the page's local resources, including the day labels
        /// that GetAccessRight places in the popup's Day column.
        /// </summary>
        private void LoadLangStrings()
        {
            msgSameTerminal = GetLocalResourceObject("msgSameTerminal").ToString();
            msgCopySource = GetLocalResourceObject("msgCopySource").ToString();
            msgCopyDest = GetLocalResourceObject("msgCopyDest").ToString();
            msgCopySuccess = GetLocalResourceObject("msgCopySuccess").ToString();
            Mon = GetLocalResourceObject("Mon").ToString();
            Tue = GetLocalResourceObject("Tue").ToString();
            Wed = GetLocalResourceObject("Wed").ToString();
            Thu = GetLocalResourceObject("Thu").ToString();
            Fri = GetLocalResourceObject("Fri").ToString();
            Sat = GetLocalResourceObject("Sat").ToString();
            Sun = GetLocalResourceObject("Sun").ToString();
            Hol = GetLocalResourceObject("Hol").ToString();
        }
    }
}
