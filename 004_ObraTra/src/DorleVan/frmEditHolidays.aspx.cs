/*
 * Lets a user filter a grid of holidays by date range and description, and delete the rows they
 * check. Page_Load sets an en-US culture with a yyyy-MM-dd short date pattern on every request, so
 * the search check, the Selecting handler and the row formatting all parse dates the same way. A
 * search validates both date boxes and then rebinds gvHoliday. The rebind makes
 * objDataSourceHoliday raise Selecting, which stores a fresh AccessError in _error and hands it to
 * the data method, and then Selected, which reports whatever that method recorded. Removal
 * collects the IDs of the checked rows, deletes them in one batch call and rebinds.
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
using System.Globalization;
using System.Threading;

using ObraTra.Account;
using ObraTra.DorleVan;

namespace ObraTra.DorleVan
{
    public partial class frmEditHolidays : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by the two data source handlers of one bind: Selecting replaces it and passes it
        /// as pError, and Selected reads its status afterwards.
        /// </summary>
        AccessError _error = new AccessError();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The message box starts each request hidden, so any message shown comes from a
            // handler that runs later in the same request.
            ucMessageBox.Visible = false;

            // Set on every request, not only the first, so each DateTime.Parse on this page reads
            // yyyy-MM-dd text under the same culture.
            CultureInfo ci = new CultureInfo("en-US");
            ci.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
            // The calendar pop-ups write the same yyyy-MM-dd text the culture above parses, and
            // their weeks start on Monday.
            CalendarExtenderToDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
            CalendarExtenderFromDate.FirstDayOfWeek = System.Web.UI.WebControls.FirstDayOfWeek.Monday;
            CalendarExtenderToDate.Format = "yyyy-MM-dd";
            CalendarExtenderFromDate.Format = "yyyy-MM-dd";
        }

        /// <summary>
        /// Returns true and sets pDateTime to the parsed date, or to DateTime.MinValue for an empty
        /// string, which callers treat as no bound. On a parse failure it returns false, puts the
        /// exception message in pErrorMessage and leaves pDateTime unchanged. The inner parse reads
        /// the text with the current culture. The outer parse reads it back after formatting with
        /// pDateFormat, so with a date-only format any time part is dropped. A null string throws
        /// inside the try and is reported the same way.
        /// </summary>
        bool ValidateDateTimeString(string pDateTimeString, string pDateFormat, ref DateTime pDateTime, ref string pErrorMessage)
        {
            try
            {
                if (pDateTimeString.Equals(""))
                {
                    pDateTime = DateTime.MinValue;
                }
                else
                {
                    pDateTime = DateTime.Parse(DateTime.Parse(pDateTimeString).ToString(pDateFormat));
                }
            }
            catch (Exception ex)
            {
                pErrorMessage = ex.Message;
                return false;
            }
            return true;
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            DateTime dtFromDate = DateTime.MinValue;
            DateTime dtToDate = DateTime.MinValue;
            string sErrorMessage = "";

            // Each box is checked before any comparison; the first failure is shown, logged and
            // ends the search without a rebind.
            if (!ValidateDateTimeString(txtFromDate.Text, "yyyy-MM-dd", ref dtFromDate, ref sErrorMessage))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "From Date Error: " + sErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "From Date Error: " + sErrorMessage);
                return;
            }
            if (!ValidateDateTimeString(txtToDate.Text, "yyyy-MM-dd", ref dtToDate, ref sErrorMessage))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "To Date Error: " + sErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "To Date Error: " + sErrorMessage);
                return;
            }
            // The order is compared only when both ends are filled, because an empty box yields
            // MinValue; this allows an open-ended range. Equal dates pass.
            if (dtFromDate.CompareTo(dtToDate) > 0 && !dtFromDate.Equals(DateTime.MinValue) && !dtToDate.Equals(DateTime.MinValue))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "From date cannot be greater than To date");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "From date cannot be greater than To date");
                return;
            }

            // Rebinding runs the Selecting and Selected handlers, which read the text boxes again
            // rather than using the dates validated here.
            gvHoliday.DataBind();
        }

        protected void objDataSourceHoliday_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            // A new AccessError for each select means Selected reports only errors from this
            // query.
            _error = new AccessError();
            e.InputParameters["pError"] = _error;

            // Empty filters are passed as null rather than "", so the data method can tell that a
            // filter is absent. Dates are parsed again from the trimmed text.
            if (txtFromDate.Text.Trim().Equals(""))
                e.InputParameters["pFromDate"] = null;
            else
                e.InputParameters["pFromDate"] = DateTime.Parse(txtFromDate.Text.Trim());
            if (txtToDate.Text.Trim().Equals(""))
                e.InputParameters["pToDate"] = null;
            else
                e.InputParameters["pToDate"] = DateTime.Parse(txtToDate.Text.Trim());
            // The description is trimmed first, so a box holding only spaces counts as no filter.
            if (txtDescription.Text.Trim().Equals(""))
                e.InputParameters["pDescription"] = null;
            else
                e.InputParameters["pDescription"] = txtDescription.Text.Trim();
        }

        /// <summary>
        /// Runs after the data method returns and depends on that method having set the status on
        /// the same object passed as pError.
        /// </summary>
        protected void objDataSourceHoliday_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        protected void gvHoliday_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the cell at index 1 with CSS in every row type except the pager; the cell and
            // its controls are still rendered.
            if (e.Row.RowType != DataControlRowType.Pager)
            {
                e.Row.Cells[1].Style.Add("display", "none");                
            }
        }

        /// <summary>
        /// Every data row's chkGridview box on the current page is set to match the header box: the
        /// checked branch copies sender's state and the other branch clears each box.
        /// </summary>
        protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chkGridView;
            CheckBox chkHeader = (CheckBox)gvHoliday.HeaderRow.FindControl("chkSelectAll");

            if (chkHeader.Checked)
            {
                foreach (GridViewRow row in gvHoliday.Rows)
                {
                    chkGridView = (CheckBox)row.Cells[0].FindControl("chkGridview");
                    chkGridView.Checked = ((CheckBox)sender).Checked;
                }
            }
            else
            {
                foreach (GridViewRow row in gvHoliday.Rows)
                {
                    chkGridView = (CheckBox)row.Cells[0].FindControl("chkGridview");
                    chkGridView.Checked = false;
                }
            }
        }

        /// <summary>
        /// Rewrites the bound From and To labels in cells 2 and 3 as yyyy-MM-dd by parsing the
        /// label text with the page culture and formatting it back, which drops any time part. A
        /// parse failure is caught, shown and logged for that row only, and later rows still bind.
        /// </summary>
        protected void gvHoliday_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            try
            {
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    TableCell tc;
                    Label lblTmp;
                    DateTime dtTmp;
                    string sTmp;

                    tc = e.Row.Cells[2];
                    lblTmp = (Label)tc.FindControl("lblFromDate");
                    dtTmp = DateTime.Parse(lblTmp.Text);
                    sTmp = dtTmp.ToString("yyyy-MM-dd");
                    lblTmp.Text = sTmp;

                    tc = e.Row.Cells[3];
                    lblTmp = (Label)tc.FindControl("lblToDate");
                    dtTmp = DateTime.Parse(lblTmp.Text);
                    sTmp = dtTmp.ToString("yyyy-MM-dd");
                    lblTmp.Text = sTmp;
                }
            }
            catch (Exception ex)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "gvHoliday_RowDataBound(edit) exception," + ex.Message);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "gvHoliday_RowDataBound(edit) exception," + ex.Message);
            }
        }

        /// <summary>
        /// Stops at the first checked row, since it only needs to know whether one exists before
        /// RemoveHoliday walks the rows again.
        /// </summary>
        protected void btnRemove_Click(object sender, EventArgs e)
        {
            bool bChecked = false;
            for (int i = 0; i < gvHoliday.Rows.Count; i++)
            {
                GridViewRow row = gvHoliday.Rows[i];
                bool isChecked = ((CheckBox)row.FindControl("chkGridview")).Checked;
                if (isChecked)
                {
                    bChecked = true;
                    break;
                }
            }

            if (!bChecked)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Please select at least a holiday to remove");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Please select at least a holiday to remove");
                return;
            }

            RemoveHoliday();
        }

        /// <summary>
        /// Collects the lblHolID text of each checked row on the current grid page and sends the
        /// IDs in one batch, judging the result only by oAError. The grid is rebound only on
        /// success, so after a failure the rows and their check marks stay as they were.
        /// </summary>
        private void RemoveHoliday()
        {
            ArrayList aDeleteHolidayIDArr = new ArrayList();

            for (int i = 0; i < gvHoliday.Rows.Count; i++)
            {
                GridViewRow row = gvHoliday.Rows[i];
                bool isChecked = ((CheckBox)row.FindControl("chkGridview")).Checked;
                Label lblID = (Label)row.FindControl("lblHolID");

                if (isChecked)
                {
                    AppLogClass.WriteLog("Report", LogLevel.INFO, "Deleting holiday, HID:[" + lblID.Text + "]");
                    aDeleteHolidayIDArr.Add(lblID.Text);
                }
            }

            AccessError oAError = new AccessError();
            HolidayClass.DeleteHolidayByHolidayIDBatch(aDeleteHolidayIDArr, oAError);
            if (!oAError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, oAError.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, oAError.ErrorMessage);
                return;
            }

            ucMessageBox.Show(MessageController.MessageType.Success, "Holidays are deleted successfully");
            AppLogClass.WriteLog("Report", LogLevel.INFO, "Holidays are deleted successfully");
            gvHoliday.DataBind();
        }
    }
}
