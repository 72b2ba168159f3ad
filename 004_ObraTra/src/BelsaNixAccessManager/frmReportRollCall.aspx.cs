/*
 * Code-behind for a roll call report page. On first load it fills the department and trigger
 * filter lists, restricting departments to the user's own when the session permissions name one,
 * and then applies a saved report setting. The search button picks a localized RDLC file, rebinds
 * the ReportViewer and opens it in a modal popup, and a ViewState flag keeps that popup open
 * across later postbacks until it is closed. The data source's Selecting handler turns the filter
 * controls into parameters, and its Selected handler reports any error left in the shared _error
 * field; a second pair of dropdowns saves default filters.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ObraTra.Account;
using ObraTra.BelsaNixAccessWSDL;
using AccessManagerCore;
using System.Xml.XPath;
using Microsoft.Reporting.WebForms;
using System.Collections.Generic;
using System.IO;

namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmReportRollCall : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by the data source handlers: Selecting replaces it with a fresh object and passes
        /// it as pError, and Selected reads it afterwards.
        /// </summary>
        AccessError _error = new AccessError();

        #region Page Load
        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden at the start of every request so a message from an earlier request is not
            // left on screen.
            ucMessageBox.Visible = false;
            TextBoxWatermarkExtender4.WatermarkText = this.GetLocalResourceObject("TextBoxWatermarkExtender4").ToString();
            // Runs only on the first request, because DropDownList items are kept in view state
            // across postbacks. LoadDepartment and LoadTrigger must run before LoadReportSetting,
            // which selects values in the lists they fill.
            if (!IsPostBack)
            {
                LoadDepartment();
                LoadTrigger();
                LoadReportSetting();
            }
        }
        #endregion

        #region Private Function
        /// <summary>
        /// Reads DepartmentID from the first row of the first table of the UserPermission DataSet
        /// in session. -1 means no restriction and is also returned when the session holds no
        /// permissions or the value is "-1" or not a number; for example "7" gives 7 and "abc"
        /// gives -1.
        /// </summary>
        private int GetDepartmentID()
        {
            int departmentID = -1;
            if (Session["UserPermission"] != null)
            {
                DataSet objDataSetAccess;

                objDataSetAccess = (DataSet)Session["UserPermission"];
                if (objDataSetAccess.Tables.Count > 0)
                {
                    if (objDataSetAccess.Tables[0].Rows[0]["DepartmentID"].ToString() != "-1")
                    {
                        if (!int.TryParse(objDataSetAccess.Tables[0].Rows[0]["DepartmentID"].ToString(), out departmentID))
                        {
                            // TryParse sets the out value to 0 on failure, so it is reset here;
                            // otherwise an unparsable value would be treated as department 0.
                            departmentID = -1;
                        }
                    }
                }
            }
            return departmentID;
        }
        private void LoadDepartment()
        {
            // Without a restriction, both dropdowns get an All entry with an empty value followed
            // by every department in ascending DepartmentID order. A restricted user gets only
            // their own department and no All entry.
            if (GetDepartmentID() == -1)
            {
                AccessError objErr = new AccessError();
                List<DepartmentMap> pDepartment = DepartmentClass.GetAllDepartment("DepartmentID", "asc", objErr);
                if (!objErr.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmReportRollCall), "+objErr.ErrorMessage);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadDepartment(frmReportRollCall), " + objErr.ErrorMessage);
                }
                else
                {
                    IEnumerator<DepartmentMap> iEnum = pDepartment.GetEnumerator();
                    // The empty value is what the Selecting handler turns into a null department
                    // and what AddSetting leaves unset.
                    ddlDepartment.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemAll").ToString(), ""));
                    ddlDeptSetting.Items.Add(new ListItem(this.GetLocalResourceObject("ListItemAll").ToString(), ""));
                    while (iEnum.MoveNext())
                    {
                        DepartmentMap department = iEnum.Current;
                        ddlDepartment.Items.Add(new ListItem(department.DepartmentName, department.DepartmentID.ToString()));
                        ddlDeptSetting.Items.Add(new ListItem(department.DepartmentName, department.DepartmentID.ToString()));
                    }
                }
            }
            else
            {
                AccessError objErr = new AccessError();
                DepartmentMap objDepartment = DepartmentClass.GetDepartment(GetDepartmentID(), objErr);
                if (!objErr.NoErrorStatus)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "LoadDepartment(frmReportRollCall), " + objErr.ErrorMessage);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "LoadDepartment(frmReportRollCall), " + objErr.ErrorMessage);
                }
                else
                {
                    ddlDepartment.Items.Add(new ListItem(objDepartment.DepartmentName, objDepartment.DepartmentID.ToString()));
                    ddlDeptSetting.Items.Add(new ListItem(objDepartment.DepartmentName, objDepartment.DepartmentID.ToString()));
                }
            }
        }
        private void LoadTrigger()
        {
            // Both lists get the same 43 entries: All with an empty value, then IN, OUT and F1 to
            // F40. An item added from a plain string uses that string as both text and value, and
            // that value is what the Selecting handler passes as pEventID.
            ddlTrigger.Items.Add(new ListItem("<-- All -->", ""));
            ddlTrigger.Items.Add("IN");
            ddlTrigger.Items.Add("OUT");
            ddlTriggerSetting.Items.Add(new ListItem("<-- All -->", ""));
            ddlTriggerSetting.Items.Add("IN");
            ddlTriggerSetting.Items.Add("OUT");
            for (int i = 1; i <= 40; i++)
            {
                ddlTrigger.Items.Add("F" + i.ToString());
                ddlTriggerSetting.Items.Add("F" + i.ToString());
            }
        }
        /// <summary>
        /// Parses event_ID, case-sensitively, as a triggerType member name or numeric value and
        /// returns a hyphenated display code, such as ID-UNKNOWN for IDUNKNOWN. A parsed value with
        /// no case below comes back as the input string unchanged. A string that is neither a name
        /// nor a number makes Enum.Parse throw ArgumentException, which is not caught here.
        /// </summary>
        private string getEventString(string event_ID)
        {
            string eventCode = "";
            triggerType trg = (triggerType)Enum.Parse(typeof(triggerType), event_ID);
            switch (trg)
            {
                case BelsaNixAccessWSDL.triggerType.IDUNKNOWN:
                    eventCode = "ID-UNKNOWN";
                    break;
                case BelsaNixAccessWSDL.triggerType.IDRESERVED:
                    eventCode = "ID-RESERVED";
                    break;
                case BelsaNixAccessWSDL.triggerType.RESETALL:
                    eventCode = "RESET-ALL";
                    break;
                case BelsaNixAccessWSDL.triggerType.RESETACC:
                    eventCode = "RESET-ACC";
                    break;
                case BelsaNixAccessWSDL.triggerType.RESETDEVICE:
                    eventCode = "RESET-DEVICE";
                    break;
                case BelsaNixAccessWSDL.triggerType.RESETPASSWORD:
                    eventCode = "RESET-PASSWORD";
                    break;
                case BelsaNixAccessWSDL.triggerType.RESETDEFAULT:
                    eventCode = "RESET-DEFAULT";
                    break;
                case BelsaNixAccessWSDL.triggerType.SYSTEMLOGIN:
                    eventCode = "SYSTEM-LOGIN";
                    break;
                case BelsaNixAccessWSDL.triggerType.ADMINLOGIN:
                    eventCode = "ADMIN-LOGIN";
                    break;
                case BelsaNixAccessWSDL.triggerType.USERLOGIN:
                    eventCode = "USER-LOGIN";
                    break;
                case BelsaNixAccessWSDL.triggerType.NETWORKCHANGE:
                    eventCode = "NETWORK-CHANGE";
                    break;
                case BelsaNixAccessWSDL.triggerType.BACKUPDB:
                    eventCode = "BACKUP-DB";
                    break;
                case BelsaNixAccessWSDL.triggerType.RESTOREDB:
                    eventCode = "RESTORE-DB";
                    break;
                case BelsaNixAccessWSDL.triggerType.SYSTEMRSVD:
                    eventCode = "SYSTEM-RSVD";
                    break;
                case BelsaNixAccessWSDL.triggerType.ENROLLUSER:
                    eventCode = "ENROLL-USER";
                    break;
                case BelsaNixAccessWSDL.triggerType.REMOTEDOOROPEN:
                    eventCode = "REMOTE-DOOR-OPEN";
                    break;
                case BelsaNixAccessWSDL.triggerType.REMOVEUSER:
                    eventCode = "REMOVE-USER";
                    break;
                case BelsaNixAccessWSDL.triggerType.SUSPENDUSER:
                    eventCode = "SUSPEND-USER";
                    break;
                case BelsaNixAccessWSDL.triggerType.EDITEVENT:
                    eventCode = "EDIT-EVENT";
                    break;
                case BelsaNixAccessWSDL.triggerType.RESETADMINPW:
                    eventCode = "RESET-ADMIN-PW";
                    break;
                case BelsaNixAccessWSDL.triggerType.ADMINRSVDIT:
                    eventCode = "ADMIN-RSVDIT";
                    break;
                case BelsaNixAccessWSDL.triggerType.SCHEDULEDOOROPEN:
                    eventCode = "SCHEDULE-DOOR-OPEN";
                    break;
                case BelsaNixAccessWSDL.triggerType.SCHEDULEDOORCLOSE:
                    eventCode = "SCHEDULE-DOOR-CLOSE";
                    break;
                case BelsaNixAccessWSDL.triggerType.SCHEDULEBELLON:
                    eventCode = "SCHEDULE-BELL-ON";
                    break;
                case BelsaNixAccessWSDL.triggerType.DOORISOPENED:
                    eventCode = "DOOR-IS-OPENED";
                    break;
                case BelsaNixAccessWSDL.triggerType.DOORISCLOSED:
                    eventCode = "DOOR-IS-CLOSED";
                    break;
                case BelsaNixAccessWSDL.triggerType.CASEISOPENED:
                    eventCode = "CASE-IS-OPENED";
                    break;
                case BelsaNixAccessWSDL.triggerType.CASEISCLOSED:
                    eventCode = "CASE-IS-CLOSED";
                    break;
                default:
                    eventCode = event_ID;
                    break;
            }
            return eventCode;
        }
        #endregion

        #region Button Events
        /// <summary>
        /// Passes null for every filter, the same values the Selecting handler sends when the user
        /// ID is blank and both dropdowns are on All.
        /// </summary>
        public DataSet GetUserStatusReport()
        {
            string pUserID = null;
            int? pDepartmentID = null;
            string eventTrigger = null;
            AccessError objErr = new AccessError();
            DataSet dsData = ReportClass.GetReportRollCallBySearchOptions(pUserID, pDepartmentID, eventTrigger, objErr);
            return dsData;
        }
        /// <summary>
        /// Reads the Language cookie; without it the language is "en-US". "en-US", or any value
        /// containing a character that is invalid in a file name, selects the default report. Every other value is inserted into the path. For example,
        /// "fr-FR" gives Report_RollCall-fr-FR.rdlc.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            string pLanguage = HttpContext.Current.Request.Cookies["Language"] != null ? HttpContext.Current.Request.Cookies["Language"].Value : "en-US";
            if (pLanguage == "en-US" || (pLanguage != null && pLanguage.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0))
            {
                ReportViewerRollCall.LocalReport.ReportPath = "BelsaNixAccessManager\\Report_RollCall.rdlc";
            }
            else
            {
                ReportViewerRollCall.LocalReport.ReportPath = "BelsaNixAccessManager\\Report_RollCall-" + pLanguage + ".rdlc";
            }
            // Rebinding and refreshing make a data source bound to the viewer select again with
            // the current filter values. Setting ShowAgain to 1 lets ReportViewerRollCall_Load
            // reopen the popup on later postbacks.
            ReportViewerRollCall.DataBind();
            ReportViewerRollCall.LocalReport.Refresh();
            ViewState["ShowAgain"] = 1;
            mdlReportPopup.Show();
        }
        #endregion

        #region ReportViewer, ObjectDataSource
        /// <summary>
        /// While ShowAgain is 1, every load of the viewer reopens the popup, so postbacks made
        /// while the report is shown do not close it. Only btnReportPopupClose_Click sets the flag
        /// back to 0.
        /// </summary>
        protected void ReportViewerRollCall_Load(object sender, EventArgs e)
        {
            if (ViewState["ShowAgain"] != null)
            {
                if (ViewState["ShowAgain"].ToString() == "1")
                {
                    mdlReportPopup.Show();
                }
                else
                {
                    ViewState["ShowAgain"] = 0;
                }
            }
        }
        protected void btnReportPopupClose_Click(object sender, EventArgs e)
        {
            mdlReportPopup.Hide();
            ViewState["ShowAgain"] = 0;
        }
        protected void objDataSourceReportRollCall_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            _error = new AccessError();
            e.InputParameters["pError"] = (object)_error;
            // Blank text and the empty All values are passed as null. The department value is
            // converted to int because its items hold DepartmentID numbers.
            if (txtUserID.Text == "")
            { e.InputParameters["pUserID"] = null; }
            else
            { e.InputParameters["pUserID"] = (object)txtUserID.Text; }
            if (ddlDepartment.SelectedValue == "")
            { e.InputParameters["pDepartmentID"] = null; }
            else
            { e.InputParameters["pDepartmentID"] = Convert.ToInt32(ddlDepartment.SelectedValue); }
            if (ddlTrigger.SelectedValue == "")
            { e.InputParameters["pEventID"] = null; }
            else
            { e.InputParameters["pEventID"] = ddlTrigger.SelectedValue; }
        }
        /// <summary>
        /// Runs after the select; it sees the object that Selecting created, so any error the
        /// select method wrote into it is shown and logged under Report.
        /// </summary>
        protected void objDataSourceReportRollCall_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }
        }
        protected void ReportViewerRolLCall_ReportRefresh(object sender, System.ComponentModel.CancelEventArgs e)
        {
            mdlReportPopup.Show();
        }
        #endregion
        protected void btnSet_Click(object sender, EventArgs e)
        {
            AddSetting();
        }

        /// <summary>
        /// Builds a rptSetting from the setting dropdowns, leaving departmentID and eventTrigger at
        /// their defaults when All is chosen. It saves the setting under RPTSETTING.USERSTATUS, the
        /// key that LoadReportSetting reads on the next first load. The outcome is both shown to
        /// the user and logged.
        /// </summary>
        private void AddSetting()
        {
            rptSetting rpt = new rptSetting();
            AccessError error = new AccessError();

            if (ddlDeptSetting.SelectedValue != "")
            {
                rpt.departmentID = Convert.ToInt32(ddlDeptSetting.SelectedValue);
            }
            if (ddlTriggerSetting.SelectedValue != "")
            {
                rpt.eventTrigger = ddlTriggerSetting.SelectedValue;
            }

            error = new AccessError();
            ControlClass.SaveRptSetting(RPTSETTING.USERSTATUS, rpt, error);
            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Saving report setting error: " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Saving report setting error: " + error.ErrorMessage);
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Success, "Saving report setting success");
                AppLogClass.WriteLog("Report", LogLevel.INFO, "Saving report setting success");
            }
        }
        /// <summary>
        /// The saved setting is applied to the search filters, ddlDepartment and ddlTrigger, not to
        /// the setting dropdowns. A null rpt leaves the defaults in place. A saved department that
        /// is not in the list, for example when the user is restricted to one department, is not
        /// selected.
        /// </summary>
        private void LoadReportSetting()
        {
            AccessError error = new AccessError();
            rptSetting rpt = new rptSetting();

            rpt = ControlClass.split(RPTSETTING.USERSTATUS, error);
            if (!error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Split report setting error: " + error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Split report setting error: " + error.ErrorMessage);
            }
            else
            {
                if (rpt != null)
                {
                    if (ddlDepartment.Items.FindByValue(rpt.departmentID.ToString()) != null)
                        ddlDepartment.SelectedValue = rpt.departmentID.ToString();
                    ddlTrigger.SelectedValue = rpt.eventTrigger;
                }
            }
        }
    }
}
