/*
 * Disables the icons on this page that the signed-in user has no permission for. ConstructGroups
 * maps each permission name to the ImageButton it controls, grouped under headers, and stores that
 * map in session under "DefaultReportGroup". IconValidationByPermission then reads that map back
 * together with the "UserPermission" DataSet and turns off each button whose permission has no
 * matching row. Both run on every load, in that order, because the map holds this request's
 * control instances. Buttons are disabled rather than hidden, and admin users keep all of them
 * enabled.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObraTra.DALs;
using ObraTra.App_Code;
using ObraTra.Account;
using System.Data;

namespace ObraTra.DorleVan
{
    public partial class frmDefault : System.Web.UI.Page
    {
        /// <summary>
        /// Runs on every request: the permission map of this page instance's buttons is built and
        /// the Enabled flags are applied.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            ConstructGroups();
            // Must come after ConstructGroups, because the check reads the map from session and
            // would otherwise find it missing or holding an earlier request's controls.
            IconValidationByPermission();
        }

        private void ConstructGroups()
        {
            PermissionGroup tmpRFIDGroup = new PermissionGroup();
            // Headers get null for the header panel, extender and footer because this page only
            // disables single buttons and never touches a header object.
            PermissionGroupHeader tmpHeader = new PermissionGroupHeader("Employee", null, null, null);
            PermissionGroupItem tmpItem;

            // Each item name is compared verbatim with the PermissionName column, so any
            // difference in spelling or case here leaves that button disabled for non-admin users.
            tmpItem = new PermissionGroupItem("Enter Employee Detail");
            tmpItem.AddGroupItem(imgButtonAddEmployee);
            tmpHeader.AddGroupItem(tmpItem);

            tmpItem = new PermissionGroupItem("View/Edit Employee Detail");
            tmpItem.AddGroupItem(imgButtonViewEmployee);
            tmpHeader.AddGroupItem(tmpItem);

            tmpItem = new PermissionGroupItem("Assign Employee/Group Type");
            tmpItem.AddGroupItem(imgButtonAssignGroup);
            tmpHeader.AddGroupItem(tmpItem);

            tmpItem = new PermissionGroupItem("Add Employee Leave");
            tmpItem.AddGroupItem(imgButtonAddLeave);
            tmpHeader.AddGroupItem(tmpItem);

            tmpItem = new PermissionGroupItem("View/Edit Employee Leave");
            tmpItem.AddGroupItem(imgButtonViewLeave);
            tmpHeader.AddGroupItem(tmpItem);

            tmpRFIDGroup.AddHeader(tmpHeader);

            tmpHeader = new PermissionGroupHeader("Employee Group Setup", null, null, null);
            tmpItem = new PermissionGroupItem("Add/Edit/Delete Group Type");
            tmpItem.AddGroupItem(imgButtonAddGroup);
            tmpHeader.AddGroupItem(tmpItem);
            tmpRFIDGroup.AddHeader(tmpHeader);

            tmpHeader = new PermissionGroupHeader("Employee Type Setup", null, null, null);
            tmpItem = new PermissionGroupItem("Add/Edit/Delete Employee Type");
            tmpItem.AddGroupItem(imgButtonAddEmpType);
            tmpHeader.AddGroupItem(tmpItem);
            tmpRFIDGroup.AddHeader(tmpHeader);

            tmpHeader = new PermissionGroupHeader("Work/Shift Schedules", null, null, null);
            tmpItem = new PermissionGroupItem("Create Shift Schedule");
            tmpItem.AddGroupItem(imgButtonCreateShift);
            tmpHeader.AddGroupItem(tmpItem);

            tmpItem = new PermissionGroupItem("View/Edit Shift Schedule");
            tmpItem.AddGroupItem(imgButtonEditShift);
            tmpHeader.AddGroupItem(tmpItem);

            tmpItem = new PermissionGroupItem("Assign Schedules");
            tmpItem.AddGroupItem(imgButtonAssignSchedule);
            tmpHeader.AddGroupItem(tmpItem);
            tmpRFIDGroup.AddHeader(tmpHeader);

            tmpHeader = new PermissionGroupHeader("Leave & Holiday", null, null, null);
            tmpItem = new PermissionGroupItem("Add/Edit/Delete Leave Type");
            tmpItem.AddGroupItem(imgButtonLeaveSetup);
            tmpHeader.AddGroupItem(tmpItem);

            tmpItem = new PermissionGroupItem("Add Holidays");
            tmpItem.AddGroupItem(imgButtonAddHoliday);
            tmpHeader.AddGroupItem(tmpItem);

            tmpItem = new PermissionGroupItem("View/Edit Holidays");
            tmpItem.AddGroupItem(imgButtonEditHoliday);
            tmpHeader.AddGroupItem(tmpItem);
            tmpRFIDGroup.AddHeader(tmpHeader);

            tmpHeader = new PermissionGroupHeader("Reports", null, null, null);
            tmpItem = new PermissionGroupItem("Daily In/Out Report");
            tmpItem.AddGroupItem(imgButtonFILO);
            tmpHeader.AddGroupItem(tmpItem);

            tmpItem = new PermissionGroupItem("Detail Report");
            tmpItem.AddGroupItem(imgButtonDetail);
            tmpHeader.AddGroupItem(tmpItem);

            tmpItem = new PermissionGroupItem("Attendance Report");
            tmpItem.AddGroupItem(imgButtonAttendance);
            tmpHeader.AddGroupItem(tmpItem);

            tmpItem = new PermissionGroupItem("Absent Report");
            tmpItem.AddGroupItem(imgButtonAbsent);
            tmpHeader.AddGroupItem(tmpItem);

            tmpItem = new PermissionGroupItem("Late Report");
            tmpItem.AddGroupItem(imgButtonLate);
            tmpHeader.AddGroupItem(tmpItem);
            tmpRFIDGroup.AddHeader(tmpHeader);

            // Overwritten on each load, so the session entry refers to the buttons of the current
            // page instance.
            Session["DefaultReportGroup"] = tmpRFIDGroup;
        }

        private void IconValidationByPermission()
        {
            // Redirects with reason 5 when either the user's permission data or the map is absent,
            // and the return keeps the rest of the method from running.
            if (Session["UserPermission"] == null || Session["DefaultReportGroup"] == null)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "IconValidationByPermission(Report) - session is null");
                Response.Redirect("~/NoAccess.aspx?Reason=5");
                return;
            }

            DataSet tmpUserPermission = (DataSet)Session["UserPermission"];
            
            // The Admin flag is read from the first row only and compared as the text "1", so any
            // other value falls through to the per-item check.
            if (tmpUserPermission.Tables[0].Rows[0]["Admin"].ToString() == "1")
            {
                return; // admin has all rights, all icons are enabled
            }


            // Hashtable enumeration order is unspecified, which does not matter here because each
            // item is decided on its own.
            PermissionGroup tmpGroup = (PermissionGroup)Session["DefaultReportGroup"];
            Hashtable tmpGroupHList = tmpGroup.HeaderList;
            IDictionaryEnumerator tmpGroupHEnumerator = tmpGroupHList.GetEnumerator();
            while (tmpGroupHEnumerator.MoveNext())
            {
                PermissionGroupHeader tmpGroupHItem = (PermissionGroupHeader)tmpGroupHEnumerator.Value;
                Hashtable tmpGroupIList = tmpGroupHItem.ItemList;
                IDictionaryEnumerator tmpGroupIEnumerator = tmpGroupIList.GetEnumerator();
                while (tmpGroupIEnumerator.MoveNext())
                {
                    PermissionGroupItem tmpGroupIItem = (PermissionGroupItem)tmpGroupIEnumerator.Value;
                    bool tmpHasPermission = false;

                    // A button stays enabled only when some row has both a matching PermissionName
                    // and an ApplicationID whose text is "2". For example, a row named "Late
                    // Report" with ApplicationID 5 does not enable imgButtonLate.
                    foreach (DataRow row in tmpUserPermission.Tables[0].Rows)
                    {
                        if (row["PermissionName"].ToString() == tmpGroupIItem.Name)
                        {
                            if (row["ApplicationID"].ToString() == 2.ToString())
                            {
                                tmpHasPermission = true;
                                break;
                            }
                        }
                    }

                    // Nothing in this method sets Enabled back to true; it only turns off the
                    // buttons of items that had no matching row.
                    if (!tmpHasPermission) // disable all buttons of the item
                    {
                        ArrayList tmpIList = tmpGroupIItem.ObjectList;
                        foreach (var tmpObj in tmpIList)
                        {
                            // The cast requires every object added to an item to be an
                            // ImageButton, which holds for all the items built in ConstructGroups.
                            ImageButton tmpControl = (ImageButton)tmpObj;
                            tmpControl.Enabled = false;
                        }
                    }
                }
            }
        }
    }
}
