/*
 * Builds the Access Manager home page. On each load it hides the message box, reads a localized
 * database-setup warning, maps every menu image button to a named permission under a header, and
 * stores that map in session state. IconValidationByPermission then reads the map together with
 * the session's permission DataSet. It disables the buttons of any permission the user lacks,
 * unless the first row marks the user as admin. That call must come after ConstructGroups, since
 * it redirects to the no-access page when the map is missing. Finally the page checks the Access
 * Manager database connection and shows an error or a setup warning.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ObraTra.Account;

namespace ObraTra.BelsaNixAccessManager
{
    public partial class frmDefault : System.Web.UI.Page
    {
        /// <summary>
        /// Localized warning shown when the connection check returns false; it is refilled from the
        /// page's resources on every load.
        /// </summary>
        string msgDBSetup;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden by default, so the box appears only when a later step in this handler calls
            // Show.
            ucMessageBox.Visible = false;

            // The text comes from the page's local resource file under the key msgDBSetup, so it
            // can differ per culture.
            msgDBSetup = this.GetLocalResourceObject("msgDBSetup").ToString();

            // The permission map holds this page instance's buttons, so it is built on every request.
            ConstructGroups();

            // Runs after ConstructGroups because it reads the map back from Session; it may
            // redirect away before the connection check below runs.
            IconValidationByPermission();

            // IsConnected reports failures through fieldError and through its return value
            // separately. An error status is handled first and ends the load, while a plain false
            // result only shows the database-setup warning.
            AccessError fieldError = new AccessError();
            bool rtn;
            rtn = ControlClass.IsConnected(APPLICATON_DATABASE.ACCESSMANAGER, fieldError);

            if (!fieldError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "frmDefault(AM), " + fieldError.ErrorMessage);
                // The failure is also logged under the AccessManager source, with the page name as
                // a prefix so entries can be traced to this form.
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, "frmDefault(AM), " + fieldError.ErrorMessage);
                return;
            }
            if (rtn == false)
            {
                ucMessageBox.Show(MessageController.MessageType.Warning, msgDBSetup);
            }
        }

        /// <summary>
        /// Builds a three-level map: the group, headers such as User Admin or Reports, and items.
        /// Item names are the exact permission strings compared with the PermissionName column in
        /// IconValidationByPermission. Renaming an item's text here without matching the permission
        /// data disables its button for every non-admin user. Each item here carries one button,
        /// but an item holds a list, so several controls could share one permission.
        /// </summary>
        private void ConstructGroups()
        {
            PermissionGroup group = new PermissionGroup();
            PermissionGroupHeader hItem = new PermissionGroupHeader("User Admin", null, null, null);
            PermissionGroupItem item = new PermissionGroupItem("Add Users");
            item.AddGroupItem(this.imgButtonUserAdd);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("View/Edit User");
            item.AddGroupItem(this.imgButtonViewUser);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("Add/Remove User To Terminal (Suite Only)");
            item.AddGroupItem(this.imgButtonAddTerminalUser);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("Bulk Changes On Users (Suite Only)");
            item.AddGroupItem(this.imgButtonBulkChangesOnUsers);
            hItem.AddGroupItem(item);
            group.AddHeader(hItem);

            hItem = new PermissionGroupHeader("Departments", null, null, null);
            item = new PermissionGroupItem("Add/Edit/Delete Department");
            item.AddGroupItem(this.imgButtonDept);
            hItem.AddGroupItem(item);
            group.AddHeader(hItem);

            hItem = new PermissionGroupHeader("Group & Access Rights", null, null, null);
            item = new PermissionGroupItem("Add/Edit/Delete Access Group");
            item.AddGroupItem(this.imgButtonGroups);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("Add Access Right");
            item.AddGroupItem(this.imgButtonAddRight);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("View/Edit Access Right");
            item.AddGroupItem(this.imgButtonViewRight);
            hItem.AddGroupItem(item);
            group.AddHeader(hItem);

            hItem = new PermissionGroupHeader("Triggers & Holidays", null, null, null);
            item = new PermissionGroupItem("Edit Triggers");
            item.AddGroupItem(this.imgButtontrigger);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("Trigger Schedule Setup");
            item.AddGroupItem(this.imgButtonTriSchedule);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("Holiday Setup");
            item.AddGroupItem(this.imgButtonHoliday);
            hItem.AddGroupItem(item);
            group.AddHeader(hItem);

            hItem = new PermissionGroupHeader("Event Logs", null, null, null);
            item = new PermissionGroupItem("View Event Logs");
            item.AddGroupItem(this.imgButtonViewLogs);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("Add Manual Logs");
            item.AddGroupItem(this.imgButtonManualLogs);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("View/Delete Manual Logs");
            item.AddGroupItem(this.imgButtonViewDeleteManualLogs);
            hItem.AddGroupItem(item);
            group.AddHeader(hItem);

            hItem = new PermissionGroupHeader("Terminals", null, null, null);
            item = new PermissionGroupItem("View Terminal Lists");
            item.AddGroupItem(this.imgButtonTerminal);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("Copy Terminal User (Suite Only)");
            item.AddGroupItem(this.imgButtonCopyTerminalUser);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("Copy Group Access Right (Suite Only)");
            item.AddGroupItem(this.imgButtonCopyAccessRight);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("Copy Trigger (Suite Only)");
            item.AddGroupItem(this.imgButtonCopyTrigger);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("Department Association (Suite Only)");
            item.AddGroupItem(this.imgButtonDeptAssoc);
            hItem.AddGroupItem(item);
            group.AddHeader(hItem);

            hItem = new PermissionGroupHeader("Utilities", null, null, null);
            item = new PermissionGroupItem("Data Import");
            item.AddGroupItem(this.imgbuttonImport);
            hItem.AddGroupItem(item);
            group.AddHeader(hItem);

            hItem = new PermissionGroupHeader("Reports", null, null, null);
            item = new PermissionGroupItem("Daily In/Out Report");
            item.AddGroupItem(this.imgButtonReportFILO);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("Detail Report");
            item.AddGroupItem(this.imgButtonReportInOutDetails);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("Absent Report");
            item.AddGroupItem(this.imgButtonReportAbsentPresent);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("Late Report");
            item.AddGroupItem(this.imgButtonReportLate);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("User Status Report");
            item.AddGroupItem(this.imgButtonReportUserStatus);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("Roll Call/ Fire Report");
            item.AddGroupItem(this.imgButtonReportFire);
            hItem.AddGroupItem(item);
            item = new PermissionGroupItem("Auto In/Out Report");
            item.AddGroupItem(this.imgButtonReportAutoInOut);
            hItem.AddGroupItem(item);
            group.AddHeader(hItem);

            // Replaces any map from a previous request; the stored map references this request's
            // button instances, which is why it is rebuilt on each load.
            Session["DefaultAMGroup"] = group;
        }

        private void IconValidationByPermission()
        {
            // Both session values are required; a missing one is logged and sends the user to the
            // no-access page with reason code 5.
            if ((Session["UserPermission"] == null) || (Session["DefaultAMGroup"] == null))
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "IconValidationByPermission(AM) - session is null");
                // Redirect with a single argument ends the response, so the return below is only a
                // guard.
                Response.Redirect("~/NoAccess.aspx?Reason=5");
                return;
            }

            DataSet ds = (DataSet)Session["UserPermission"];
            // Only the first row's Admin column is checked. The value 1 leaves every button in its
            // current state and skips all permission matching.
            if (ds.Tables[0].Rows[0]["Admin"].ToString() == "1")
            {
                return;
            }
            PermissionGroup group = (PermissionGroup)Session["DefaultAMGroup"];
            Hashtable headerList = group.HeaderList;

            IDictionaryEnumerator headerEnumItem = headerList.GetEnumerator();
            while (headerEnumItem.MoveNext())
            {
                PermissionGroupHeader header = (PermissionGroupHeader)headerEnumItem.Value;

                Hashtable itemList = header.ItemList;
                IDictionaryEnumerator itemEnum = itemList.GetEnumerator();
                while (itemEnum.MoveNext())
                {
                    PermissionGroupItem item = (PermissionGroupItem)itemEnum.Value;
                    bool pass = false;
                    // Exact, case-sensitive match against every permission row. Example: if the
                    // rows hold only Add Users and Daily In/Out Report, imgButtonUserAdd and
                    // imgButtonReportFILO stay as they are and every other mapped button is
                    // disabled.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        if (row["PermissionName"].ToString() == item.Name)
                        {
                            pass = true;
                            break;
                        }
                    }

                    // Buttons are only ever disabled here, never re-enabled, so a permitted button
                    // keeps whatever state it already had.
                    if (!pass)
                    {
                        ArrayList objectList = item.ObjectList;
                        foreach (Object obj in objectList)
                        {
                            // The cast requires every object added through AddGroupItem to be an
                            // ImageButton; any other control would throw InvalidCastException.
                            ImageButton imgButton = (ImageButton)obj;
                            imgButton.Enabled = false;
                        }
                    }
                }
            }
        }
    }
}
