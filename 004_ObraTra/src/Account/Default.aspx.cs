/*
 * Builds a tree of the control-panel image buttons, grouped under headers with each button tied to
 * a permission name, and stores it in Session. It then disables every button whose permission name
 * is absent from the signed-in user's permission rows. Page_Load runs the build before the check,
 * because the check reads the group back from Session. A missing permission set or group sends the
 * user to the no-access page, and an admin row leaves every button enabled.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;

namespace ObraTra.Account
{
    public partial class Default : System.Web.UI.Page
    {
        /// <summary>
        /// Groups are rebuilt on every request and kept in Session; the permission check
        /// runs on every request because disabling a control is not kept across postbacks by
        /// Enabled alone.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            ConstructGroups();

            IconValidationByPermission();
        }

        private void ConstructGroups()
        {
            // Three headers are built: System Accounts with three items, System Configuration with
            // four and System Utils with one, and each item carries exactly one button. Item names
            // are the keys matched against PermissionName, so renaming one here disables its
            // button for any non-admin user whose rows hold the old text.
            PermissionGroup group = new PermissionGroup();
            PermissionGroupHeader header = new PermissionGroupHeader("System Accounts");
            PermissionGroupItem item = new PermissionGroupItem("Register/Edit/Delete Account");
            item.AddGroupItem(this.imgButtonRegister);
            header.AddGroupItem(item);
            item = new PermissionGroupItem("Change Password");
            item.AddGroupItem(this.imgButtonChgPassword);
            header.AddGroupItem(item);
            item = new PermissionGroupItem("Assign Permission");
            item.AddGroupItem(this.imgButtonPermission);
            header.AddGroupItem(item);
            group.AddHeader(header);

            header = new PermissionGroupHeader("System Configuration");
            item = new PermissionGroupItem("Database Configuration");
            item.AddGroupItem(this.imgButtonDBConfig);
            header.AddGroupItem(item);
            item = new PermissionGroupItem("System Configuration");
            item.AddGroupItem(imgButtonSystemUpdate);
            header.AddGroupItem(item);
            item = new PermissionGroupItem("Server Setup");
            item.AddGroupItem(this.imgButtonServerSetup);
            header.AddGroupItem(item);
            item = new PermissionGroupItem("Edit/Delete Server (Suite Only)");
            item.AddGroupItem(this.imgButtonServerEdit);
            header.AddGroupItem(item);
            group.AddHeader(header);

            header = new PermissionGroupHeader("System Utils");
            item = new PermissionGroupItem("Audit Log");
            item.AddGroupItem(this.imgButtonAuditLog);
            header.AddGroupItem(item);
            group.AddHeader(header);

            // IconValidationByPermission takes the group only from this Session key, so this store
            // must happen before that call.
            Session["DefaultControlPanelGroup"] = group;
        }

        //display icon based on all assigned groups (for each level)
        private void IconValidationByPermission()
        {
            //Check Permission of User
            if ((Session["UserPermission"] == null) || (Session["DefaultControlPanelGroup"] == null))
            {
                // If either Session key is missing, the method stops here: it logs an error and
                // redirects with reason 5, and no button is changed.
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "IconValidationByPermission(ControlPanel) - session is null");
                Response.Redirect("~/NoAccess.aspx?Reason=5");
                return;
            }

            // Only the first row of the first table decides admin status, so that table must hold
            // at least one row. Admin equal to the text 1 skips all disabling.
            DataSet ds = (DataSet)Session["UserPermission"];
            //check if first record is admin
            if (ds.Tables[0].Rows[0]["Admin"].ToString() == "1")
            {
                return;
            }
            //0.load each group
            PermissionGroup group = (PermissionGroup)Session["DefaultControlPanelGroup"];
            // Hashtable order is unspecified, but each item is judged on its own, so the outcome
            // does not depend on it.
            Hashtable groupHeaderList = group.HeaderList;
            IDictionaryEnumerator groupHeaderEnumerator = groupHeaderList.GetEnumerator();
            while (groupHeaderEnumerator.MoveNext())
            {
                PermissionGroupHeader header = (PermissionGroupHeader)groupHeaderEnumerator.Value;
                //1.get item list
                Hashtable groupItemList = header.ItemList;
                IDictionaryEnumerator groupItemEnumerator = groupItemList.GetEnumerator();
                while (groupItemEnumerator.MoveNext())
                {
                    PermissionGroupItem groupItem = (PermissionGroupItem)groupItemEnumerator.Value;
                    //2.check if session permission has this item; if yes: break out loop
                    bool isFound = false;
                    // Each item scans every permission row with an exact, case-sensitive match on
                    // PermissionName. For example, rows naming only Change Password and Audit Log
                    // leave those two buttons enabled and disable the other six.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        if (row["PermissionName"].ToString() == groupItem.Name)
                        {
                            isFound = true;
                            break;
                        }
                    }
                    //3.if match not found, disable relavant object(s)
                    if (!isFound)
                    {
                        ArrayList groupObjectList = groupItem.ObjectList;
                        IEnumerator groupObjectEnumerator = groupObjectList.GetEnumerator();
                        while (groupObjectEnumerator.MoveNext())
                        {
                            object objectItem = groupObjectEnumerator.Current;
                            // Every object in an item's list must be an ImageButton or this cast
                            // throws. Only Enabled is changed, so the button stays visible.
                            ImageButton imgBtn = (ImageButton)objectItem;
                            imgBtn.Enabled = false;
                        }
                    }
                }
            }
        }
    }
}
