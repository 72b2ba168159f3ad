/*
 * Page for entering holidays as a single date or a date range, with a grid listing the stored
 * holidays. btnAdd_Click validates the dates and the description, works out the duration, rejects
 * ranges that hold duplicates, and then AddHoliday saves one record per day, all under one holiday
 * ID. The grid reads its data through objDataSourceHoliday. Its Selecting handler passes in a
 * fresh AccessError, and its Selected handler shows any message placed on that error. Every
 * request switches the thread culture to en-US with a yyyy-MM-dd short date, so that date parsing
 * across the page reads the same format.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Threading;
using System.Globalization;
using ObraTra.Account;
using ObraTra.BelsaNixAccessManager;

namespace ObraTra.DorleVan
{
    public partial class frmHolidaysCls : System.Web.UI.Page
    {
        /// <summary>
        /// Shared between the Selecting and Selected handlers of the data source. Selecting
        /// replaces it on each select.
        /// </summary>
        private AccessError _error = new AccessError();
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden on every load, so a message appears only on the request that calls Show.
            ucMessageBox.Visible = false;

            // Set on postbacks too, because the handlers parse dates with DateTime.Parse under the
            // current culture.
            CultureInfo oCIintl = new CultureInfo("en-US");
            oCIintl.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
            Thread.CurrentThread.CurrentCulture = oCIintl;
            Thread.CurrentThread.CurrentUICulture = oCIintl;

            CalendarExtenderToDate.FirstDayOfWeek = FirstDayOfWeek.Monday;
            CalendarExtenderFromDate.FirstDayOfWeek = FirstDayOfWeek.Monday;

            CalendarExtenderToDate.Format = "yyyy-MM-dd";
            CalendarExtenderFromDate.Format = "yyyy-MM-dd";

            
            // Defaults are filled in only on first load, so postbacks keep what the user entered.
            if( !IsPostBack )
            {
                CalendarExtenderToDate.SelectedDate = DateTime.Now;
                CalendarExtenderFromDate.SelectedDate = DateTime.Now;

                txtToDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                txtFromDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                rblHolidayType.SelectedIndex = 0;

                // The to date starts disabled. The change handler enables it for any holiday type
                // value other than "1".
                txtToDate.Enabled = false;
            }
        }
        
        protected void rblHolidayType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if( rblHolidayType.SelectedItem.Value == "1" )
            {
                txtToDate.Enabled = false;
            }
            else
                txtToDate.Enabled = true;
        }

        /// <summary>
        /// Parses with the current culture, formats with pDateFormat, then parses again. With
        /// "yyyy-MM-dd", an input of "2024-03-05 14:30" comes back as 2024-03-05 00:00. Empty text
        /// returns true with DateTime.MinValue, which callers treat as "no date". Null text throws
        /// inside the try and returns false. On failure pDateTime is left unchanged and
        /// pErrorMessage holds the exception text.
        /// </summary>
        private bool ValidateDateTimeString(String pDateTimeString, 
                                            String pDateFormat, 
                                            ref DateTime pDateTime, 
                                            ref String pErrorMessage)
        {
            DateTime lDateTime;

            try
            {
                if (!pDateTimeString.Equals(""))
                {
                    DateTime lDate = DateTime.Parse(pDateTimeString);
                    String lDateString = lDate.ToString(pDateFormat);
                    lDateTime = DateTime.Parse(lDateString);
                }
                else
                {
                    lDateTime = DateTime.MinValue;
                }
            }
            catch (Exception ex)
            {
                pErrorMessage = ex.Message;
                return false;
            }

            pDateTime = lDateTime;
            return true;
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            DateTime lFromDateTime = DateTime.MinValue;
            DateTime lToDateTime = DateTime.MinValue;
            String lError = "";

            if( !ValidateDateTimeString(txtFromDate.Text , "yyyy-MM-dd", ref lFromDateTime, ref lError) )
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "From Date Error: " + lError);
                AppLogClass.WriteLog( "Report", LogLevel.ERROR, "From Date Error: " + lError);
                return;
            }

            // MinValue here means the text box was empty.
            if( lFromDateTime == DateTime.MinValue )
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "From date cannot be empty");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "From date cannot be empty");
                return;
            }

            // The to date is read and checked only for range types, that is, values other than
            // "1".
            if( rblHolidayType.SelectedItem.Value != "1" )
            {
                if (!ValidateDateTimeString(txtToDate.Text, "yyyy-MM-dd", ref lToDateTime, ref lError))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "To Date Error: " + lError);
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "To Date Error: " + lError);
                    return;
                }

                if (lToDateTime == DateTime.MinValue)
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "To date cannot be empty");
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "To date cannot be empty");
                    return;
                }
                
                // A from date later than the to date is rejected. Equal dates pass and form a
                // one-day range.
                if( lFromDateTime.CompareTo(lToDateTime) > 0 &&
                    !lFromDateTime.Equals(DateTime.MinValue) && 
                    !lToDateTime.Equals(DateTime.MinValue) )
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "From date cannot be greater than To date");
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "From date cannot be greater than To date");
                    return;
                }
            }

            String lDescription = txtDescription.Text;
            int lDuration = 1;                      // 1 day
            bool lAnnualHoliday = false;

            // Same 50-character limit that HolidayClass.AddHoliday checks before saving.
            if( lDescription.Length > 50 )
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Description [" + lDescription + "] cannot be more than 50 characters");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Description [" + lDescription + "] cannot be more than 50 characters");
                return;
            }

            // For type "1" the to date is set equal to the from date, so the duplicate check and
            // the save loop cover just that one day.
            if (rblHolidayType.SelectedItem.Value != "1")
            {
                // TotalDays is the whole-day gap, so 2024-03-01 to 2024-03-05 gives 4; one is added
                // to match the five dates saved below; a single-day holiday keeps the default of 1.
                lDuration = int.Parse(lToDateTime.Subtract(lFromDateTime).TotalDays.ToString()) + 1;
            }
            else
                lToDateTime = lFromDateTime;

            if( chkAnnualHoliday.Checked )
            {
                lAnnualHoliday = true;
            }

            AccessError lError2 = new AccessError();
            // The duplicate check covers the whole range before any day is saved, so a clash stops
            // the add before any record is written.
            if (HolidayClass.IsHolidayDuplicate(lFromDateTime, lToDateTime, lError2))
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Holiday duplicates exist within the data range specified");
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Holiday duplicates exist within the data range specified");
                return;
            }

            AddHoliday(lDescription, lDuration, lAnnualHoliday, lFromDateTime, lToDateTime);
        }

        /// <summary>
        /// One ID is fetched once and reused for every day. Each call also passes the duration, the
        /// original start date and the end date. A failed day is logged and the loop goes on to the
        /// next day. For 2024-03-01 to 2024-03-03 this makes three calls, for the 1st, 2nd and 3rd,
        /// each with duration 3.
        /// </summary>
        private void AddHoliday(string pDescription, int pDuration, bool pAnnualHoliday, DateTime pFromDate, DateTime pToDate)
        {
            bool lError = false;

            AccessError lError2 = new AccessError();
            int lHolidayID = HolidayClass.GetNextHolidayID(lError2);
            if (!lError2.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Get Holiday ID, error:" + lError2.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "Get Holiday ID, error:" + lError2.ErrorMessage);
                return;
            }

            // pFromDate is advanced by the loop, so the start of the range is kept here.
            DateTime lFromDate = pFromDate;
         
            // The comparison is inclusive, so the end date itself is saved.
            while(pFromDate.CompareTo(pToDate) <= 0)
            {
                AppLogClass.WriteLog("Report", LogLevel.INFO, "Adding holiday, date:[" + pFromDate.ToString() + "], annual:[" + pAnnualHoliday.ToString() + "]");
                lError2 = new AccessError();
                HolidayClass.AddHoliday(lHolidayID, pFromDate, pDescription, pDuration, pAnnualHoliday, lFromDate, pToDate, lError2);
                pFromDate = pFromDate.AddDays(1);

                if (!lError2.NoErrorStatus)
                {
                    AppLogClass.WriteLog("Report", LogLevel.ERROR, "Failed to AddHoliday," + lError2.ErrorMessage);
                    lError = true;
                }
            }

            // The success message and the grid refresh happen only if every day saved. Otherwise
            // the message box stays hidden and the failures appear only in the log.
            if (!lError)
            {
                ucMessageBox.Show(MessageController.MessageType.Success, "Holiday is added successfully");
                AppLogClass.WriteLog("Report", LogLevel.INFO, "Holiday is added successfully");
                // Rebinding runs the data source again, which fires the Selecting and Selected
                // handlers below.
                gvHoliday.DataBind();
            }
        }

        /// <summary>
        /// A new AccessError is supplied as the pError argument of the data method, so Selected
        /// reads the error state of this select only.
        /// </summary>
        protected void objDataSourceHoliday_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            _error = new AccessError();
            e.InputParameters["pError"] = _error;
        }

        protected void objDataSourceHoliday_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (!_error.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, _error.ErrorMessage);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, _error.ErrorMessage);
            }
        }

        /// <summary>
        /// Rewrites the from and to date labels in the first two cells as yyyy-MM-dd. A label that
        /// fails to parse is reported per row, and the grid goes on binding.
        /// </summary>
        protected void gvHoliday_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            try
            {
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    TableCell lTableCell = e.Row.Cells[0];

                    Label lFromDateCtrl = (Label)lTableCell.FindControl("lblFromDate");
                    DateTime lFromDate = DateTime.Parse(lFromDateCtrl.Text);
                    String lFromDateString = lFromDate.ToString("yyyy-MM-dd");
                    lFromDateCtrl.Text = lFromDateString;

                    lTableCell = e.Row.Cells[1];
                    Label lToDateCtrl = (Label)lTableCell.FindControl("lblToDate");
                    String lToDateString = DateTime.Parse(lToDateCtrl.Text).ToString("yyyy-MM-dd");
                    lToDateCtrl.Text = lToDateString;
                }
            }
            catch (Exception lException)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "gvHoliday_RowDataBound exception," + lException.Message);
                AppLogClass.WriteLog("Report", LogLevel.ERROR, "gvHoliday_RowDataBound exception," + lException.Message);
            }
        }
    }
}
