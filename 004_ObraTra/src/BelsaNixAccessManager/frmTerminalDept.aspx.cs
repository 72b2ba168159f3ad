/*
 * Manages the one-to-one links between terminals and departments on a web page. GetTermDeptView
 * flattens the stored TerminalDept rows into TermDeptView items. GetTerminals offers only
 * terminals that have no link yet, and GetDepts returns all departments. Deleting a link is split
 * across steps: TermDeptGridView_RowDeleting copies the row's ID into dsTermDeptView's delete
 * parameter. DeleteTermDept records its outcome in the "TermDeptGridView_RowDeleted_Success"
 * session value, and TermDeptGridView_RowDeleted reads that value to choose the message. Adding a
 * link validates both selections and the department, re-checks that the terminal is still
 * unlinked, inserts the link, and then rebinds the grid and both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using AccessManagerCore;
using ObraTra.BelsaNixAccessManager;
using ObraTra.Account;

namespace ObraTra.BelsaNixAccessManager
{
    /// <summary>
    /// Flat row for display, copying the department's ID and name out of the TerminalDept's
    /// DepartmentMap.
    /// </summary>
    public class TermDeptView
    {
        public int TerminalDeptID { get; set; }
        public string TerminalID { get; set; }
        public int DepartmentID { get; set; }
        public string DepartmentName { get; set; }

    }
    public partial class frmTerminalDept : System.Web.UI.Page
    {
        #region  events and functions
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Loads every TerminalDept through a new DAO on the shared session factory and maps each
        /// one to a view item, keeping the DAO's order.
        /// </summary>
        public List<TermDeptView> GetTermDeptView()
        {
            nHibernateSession hib = nHibernateSession.Instance;
            TerminalDeptDAO termDeptDAO = new TerminalDeptDAO(hib.SessionFactory);
            List<TermDeptView> termDeptViewList = new List<TermDeptView>();
            List<TerminalDept> tdList = termDeptDAO.GetAllTerminalDept();
            TermDeptView viewItem;
            foreach (TerminalDept item in tdList)
            {
                viewItem = new TermDeptView() { TerminalID = item.TerminalID, TerminalDeptID = item.TerminalDeptID, DepartmentID = item.DepartmentMap.DepartmentID, DepartmentName = item.DepartmentMap.DepartmentName };
                termDeptViewList.Add(viewItem);
            }
            return termDeptViewList;
        }

        /// <summary>
        /// Excludes terminals that already have a link. For example, if the terminals are T1, T2
        /// and T3 and only T2 is linked, the result is T1 and T3. Each terminal scans the whole
        /// link list.
        /// </summary>
        public List<TerminalMap> GetTerminals()
        {
            nHibernateSession hib = nHibernateSession.Instance;
            TerminalDAO terDAO = new TerminalDAO(hib.SessionFactory);
            IList<TerminalMap> terminals = terDAO.RetrieveAll<TerminalMap>(SessionAction.OpenAndCloseSession);
            List<TermDeptView> termDeptViewList = GetTermDeptView();
            List<TerminalMap> terminals1 = new List<TerminalMap>();
            foreach (TerminalMap terminal in terminals)
            {
                if (!IsTerminalExists(termDeptViewList, terminal.TerminalID))
                {
                    terminals1.Add(terminal);
                }
            }
            return terminals1;
        }

        public List<DepartmentMap> GetDepts()
        {
            nHibernateSession hib = nHibernateSession.Instance;
            DepartmentDAO deptDAO = new DepartmentDAO(hib.SessionFactory);
            // The cast only succeeds if getDepartments returns an actual List<DepartmentMap>; any
            // other IList type throws InvalidCastException.
            return (List<DepartmentMap>)deptDAO.getDepartments();
        }

        /// <summary>
        /// Linear scan using ordinal, case-sensitive string equality; an empty list gives false.
        /// </summary>
        private bool IsTerminalExists(List<TermDeptView> terminalDeptList, string terminalID)
        {
            foreach (TermDeptView view in terminalDeptList)
            {
                if (view.TerminalID == terminalID)
                {
                    return true;
                }
            }
            return false;

        }

        private bool IsDeptExists(List<TermDeptView> terminalDeptList, int deptID)
        {
            foreach (TermDeptView view in terminalDeptList)
            {
                if (view.DepartmentID == deptID)
                {
                    return true;
                }
            }
            return false;
        }

        protected void TermDeptGridView_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Takes the ID from the text of the row's first cell, so that column must show
            // TerminalDeptID.
            dsTermDeptView.DeleteParameters["TerminalDeptID"].DefaultValue = TermDeptGridView.Rows[e.RowIndex].Cells[0].Text;      
        }

        protected void TermDeptGridView_RowDeleted(object sender, GridViewDeletedEventArgs e)
        {
            // A missing session value converts to false, so a delete that never set the flag is
            // reported as a failure.
            bool deleteSuccess = Convert.ToBoolean(Session["TermDeptGridView_RowDeleted_Success"]);
            if (deleteSuccess == true)
            {
                // All three controls are rebound, so the terminal freed by the deletion appears
                // again in ddlTerminal.
                TermDeptGridView.DataBind();
                ddlDepartment.DataBind();
                ddlTerminal.DataBind();
                ucMessageBox.Show(MessageController.MessageType.Success, "Terminal and department association is deleted successfully!");
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Terminal and department association fails to be deleted!");
            }
        }

        public bool DeleteTermDept(int terminalDeptID)
        {
            // The flag is cleared first, so every path except a confirmed delete leaves it false
            // for TermDeptGridView_RowDeleted.
            Session["TermDeptGridView_RowDeleted_Success"] = false;
            nHibernateSession hib = nHibernateSession.Instance;
            TerminalDeptDAO tdDAO = new TerminalDeptDAO(hib.SessionFactory);
            // A null result means no link exists with that ID; it is logged and reported as a
            // failure.
            TerminalDept terminalDept = tdDAO.GetTerminalDeptByID(terminalDeptID);
            if (terminalDept != null)
            {
                bool isDeleteSucess = tdDAO.DeleteTerminalDept(terminalDept);
                if (isDeleteSucess == true)
                {
                    Session["TermDeptGridView_RowDeleted_Success"] = true;
                    return true;
                }
                else
                {
                    Session["ErrorMessage"] = "frmTerminalDept.DeleteTermDept error:";
                    AppLogClass.WriteLog(
                    "ControlPanel",
                    LogLevel.ERROR,
                    "frmTerminalDept.DeleteTermDept:DeleteTerminalDept error");
                }
            }
            else
            {
                Session["ErrorMessage"] = "frmTerminalDept.DeleteTermDept error:";
                AppLogClass.WriteLog(
                   "ControlPanel",
                   LogLevel.ERROR,
                   "frmTerminalDept.DeleteTermDept:GetTerminalDeptByID error: ");
            }
            return false;
        }

        protected void btnAssociateTerminalWithDept_Click(object sender, EventArgs e)
        {
            // Both drop-downs must have a selection before any database work is done.
            if (ddlTerminal.SelectedIndex == -1 || ddlDepartment.SelectedItem == null)
            {
                string message0 = "Terminal or department is not specified!";
                ucMessageBox.Show(MessageController.MessageType.Error, message0);
                return;
            }
            nHibernateSession hib = nHibernateSession.Instance;
            TerminalDeptDAO tdDAO = new TerminalDeptDAO(hib.SessionFactory);
            int DeptID = -1;
            // The department's list value must be an integer ID; otherwise the click stops with an
            // error.
            bool isParsed= int.TryParse(ddlDepartment.SelectedItem.Value, out DeptID);
            if (isParsed == false)
            {
                AppLogClass.WriteLog(
                    "ControlPanel",
                    LogLevel.ERROR,
                    "frmTerminalDept.btnAssociateTerminalWithDept_Click:int.TryParse error: ");
                string error = "DeptID fails to be converted to integer!";
                ucMessageBox.Show(MessageController.MessageType.Error, error);
                return;
            }
            DepartmentDAO deptDAO = new DepartmentDAO(hib.SessionFactory);
            // The department is loaded again so that the new link refers to a department that
            // still exists.
            DepartmentMap dMap = deptDAO.getDepartment(DeptID);
            if (dMap == null)
            {
                string message1 = String.Format("Cannot get department object from {0}: ", DeptID);
                AppLogClass.WriteLog(
                   "ControlPanel",
                   LogLevel.ERROR,
                   "frmTerminalDept.btnAssociateTerminalWithDept_Click: " + message1);
                string message = "InsertTerminalDept fails insert record! " + message1;
                ucMessageBox.Show(MessageController.MessageType.Error, message);
                return;
            }
            // The terminal is re-checked for an existing link, since the list only offers unlinked
            // terminals as of the last bind.
            if (IsTerminalExists(GetTermDeptView(), ddlTerminal.SelectedItem.Value.ToString()))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Terminal is already associated with a department!");
                return;
            }
            // Only TerminalID and DepartmentMap are set here; TerminalDeptID is left for the
            // insert to handle.
            TerminalDept td = new TerminalDept();
            td.TerminalID = ddlTerminal.SelectedItem.Value.ToString();
            td.DepartmentMap = dMap;
            bool isInSertSuccess = tdDAO.InsertTerminalDept(td);
            if (isInSertSuccess == false)
            {
                AppLogClass.WriteLog(
                   "ControlPanel",
                   LogLevel.ERROR,
                   "frmTerminalDept.btnAssociateTerminalWithDept_Click:InsertTerminalDept error: ");
                string message = "InsertTerminalDept fails insert record!";
                ucMessageBox.Show(MessageController.MessageType.Error, message);
                return;
            }
            // The rebind drops the newly linked terminal from ddlTerminal, because GetTerminals
            // excludes linked terminals.
            TermDeptGridView.DataBind();
            ddlDepartment.DataBind();
            ddlTerminal.DataBind();
            ucMessageBox.Show(MessageController.MessageType.Success, "Terminal and department association is added successfully!");

        }
        #endregion

      
    }
}
