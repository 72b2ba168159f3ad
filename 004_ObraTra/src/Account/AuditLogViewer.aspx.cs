/*
 * Shows audit log rows in a grid for a date range typed into two text boxes with calendar pop-ups.
 * Each request loads the localized messages, then sets the thread culture to en-US with a
 * yyyy-MM-dd short date. The View button checks both dates and their order before binding the
 * grid. The Selecting handler then reads the text boxes again and passes the whole-day range plus
 * an AccessError holder as select parameters. The Selected handler reports any error recorded in
 * that holder, which the two handlers share through _accessError.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObraTra.Account;
using System.Data;
using System.Threading;
using System.Globalization;

namespace ObraTra.Account
{
    public partial class AuditLogViewer : System.Web.UI.Page
    {
        /// <summary>
        /// Error holder handed to the data source's select method. objDataSourceLog_Selecting
        /// replaces it on every select and objDataSourceLog_Selected reads it afterwards, so both
        /// must run in the same request.
        /// </summary>
        private AccessError _accessError = new AccessError();

        /// <summary>
        /// Language support
        /// </summary>
        string msgDateCheck = string.Empty;
        string msgDateError = string.Empty;
        string msgEndDateError = string.Empty;
        string msgException = string.Empty;
        string msgObjDataSourceError = string.Empty;
        string msgStartDateError = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
           
            ucMessageBox.Visible = false;           
     
            // This runs before the culture is switched below, so the strings come from the local
            // resources for the UI culture the request arrived with, not en-US.
            LoadLangStrings();

            // Every request sets both the formatting and UI culture of the current thread to en-US
            // with a yyyy-MM-dd short date. DateTime.Parse and the parameterless ToString on this
            // page therefore read and write dates in that form whatever the server settings are.
            CultureInfo provEng = new CultureInfo("en-US");
            provEng.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";

            Thread.CurrentThread.CurrentCulture = provEng;
            Thread.CurrentThread.CurrentUICulture = provEng;

            CalendarExtenderStartDate.FirstDayOfWeek = FirstDayOfWeek.Monday;
            CalendarExtenderEndDate.FirstDayOfWeek = FirstDayOfWeek.Monday;
            CalendarExtenderStartDate.Format = "yyyy-MM-dd";
            CalendarExtenderEndDate.Format = "yyyy-MM-dd";
            

            // Defaults are set only on the first request; on postbacks the text boxes keep what
            // the user entered.
            if (!this.IsPostBack)
            {
                CalendarExtenderStartDate.SelectedDate = DateTime.Now;
                CalendarExtenderEndDate.SelectedDate = DateTime.Now;

                txtStartDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                txtEndDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
               
                // Under the culture set above, the parameterless ToString gives the yyyy-MM-dd
                // date followed by the long time, and replaces the date-only text written just
                // before. The parsing methods below drop the time part again.
                txtStartDate.Text = DateTime.Now.ToString();
                txtEndDate.Text = DateTime.Now.ToString();

            }
        }

        /// <summary>
        /// This function populates the controls with data
        /// </summary>
        private void PopulateControls()
        {

        }

        /// <summary>
        /// Event fires when start date is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void txtStartDate_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Event fires when end date is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void txtEndDate_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// This function converts the date time
        /// </summary>
        /// <param name="pStartDate"> </param>
        /// <param name="pEndDate"></param>
        private void GetStartAndEndDate(ref DateTime pStartDate,ref DateTime pEndDate, AccessError pError)
        {
            
            // The boxes are read directly rather than taken from btnView_Click, so each select
            // uses whatever text was posted.
            string strStartDate = txtStartDate.Text;
            string strEndDate = txtEndDate.Text;

            try
            {
                // An empty box leaves the matching ref argument untouched. From
                // objDataSourceLog_Selecting that is DateTime.MinValue, which is then passed on as
                // the bound.
                if (!strStartDate.Equals(""))
                {
                    // Parsing, formatting as yyyy-MM-dd and parsing again drops the time of day,
                    // so text holding a date and a time becomes midnight of that date.
                    pStartDate = DateTime.Parse(DateTime.Parse(strStartDate).ToString("yyyy-MM-dd")); ;
                }

                if (!strEndDate.Equals(""))
                {
                    pEndDate = DateTime.Parse(DateTime.Parse(strEndDate).ToString("yyyy-MM-dd")); ;
                    // The end moves to midnight after the chosen day, so equal start and end dates
                    // span one full day rather than none.
                    pEndDate = pEndDate.AddDays(1);
                }
            
            }
            catch (Exception ex)
            {
                // A parse failure is recorded in pError instead of thrown. A start date parsed
                // before the failure keeps its new value, while the end date stays as passed in.
                pError.SetErrorMessage(ex.Message);
            }

        }

        string errMsgDate = "Invalid date";
        /// <summary>
        /// Wrapper method for parsing DateTime String
        /// </summary>
        /// <param name="pDateTimeString"></param>
        /// <param name="pDateFormat"></param>
        /// <param name="pDateTime"></param>
        /// <param name="pErrorMessage"></param>
        /// <returns></returns>
        public bool ValidateDateTimeString(string pDateTimeString, string pDateFormat, ref DateTime pDateTime, ref string pErrorMessage)
        {
            // Preset value handed back through pDateTime whenever parsing does not succeed, so
            // callers must go by the return value, not the date.
            DateTime dateTime = new DateTime(2008, 1, 1);
            Boolean normalFlow = false;

            try
            {
                if (!String.IsNullOrEmpty(pDateTimeString))
                {
                    // Same round trip as in GetStartAndEndDate; with yyyy-MM-dd as pDateFormat the
                    // time part is dropped.
                    dateTime = DateTime.Parse(DateTime.Parse(pDateTimeString).ToString(pDateFormat)); ;
                    normalFlow = true;
                }
                else
                {
                    dateTime = new DateTime(2008, 1, 1);
                    pErrorMessage = errMsgDate;
                    normalFlow = false;
                }
            }
            catch (Exception ex)
            {
                // An exception from either Parse call, such as a FormatException for unreadable
                // text, becomes the error text and a false result.
                pErrorMessage = ex.Message;
                normalFlow = false;
            }
            pDateTime = dateTime;

            return normalFlow;
        }


        /// <summary>
        /// View button click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnView_Click(object sender, EventArgs e)
        {
            try
            {
                DateTime pStartDate = new DateTime(2008, 1, 1);
                DateTime pEndDate = new DateTime(2008, 1, 1);

                string errMsg = "";

                // errMsg is shared by both checks. It is read only right after a failed check,
                // which has just set it.
                if (!ValidateDateTimeString (txtStartDate.Text, "yyyy-MM-dd", ref pStartDate, ref errMsg))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgStartDateError +  errMsg);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR,   msgStartDateError +   errMsg);
                    return;
                }

                if (!ValidateDateTimeString(txtEndDate.Text, "yyyy-MM-dd", ref pEndDate, ref errMsg))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgEndDateError + errMsg);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR,msgEndDateError + errMsg);
                    return;
                }

                // A start after the end is rejected and equal dates pass. The comparison is
                // skipped when either date equals DateTime.MinValue.
                if (pStartDate.CompareTo(pEndDate) > 0 &&
                    !pStartDate.Equals(DateTime.MinValue) &&
                    !pEndDate.Equals(DateTime.MinValue))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, msgDateCheck);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgDateCheck);
                    return;
                }

                // The dates validated here are not handed to the grid. Binding runs the data
                // source select, whose Selecting handler reads the text boxes again.
                this.gvLog.DataBind();

            }
            catch (Exception ex)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgException + ex.Message);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgException + ex.Message);
            }
        }
        protected void objDataSourceLog_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            // A fresh holder for each select keeps an error from an earlier bind from being
            // reported again by objDataSourceLog_Selected.
            _accessError = new AccessError();            
            e.InputParameters["pError"] = _accessError;

            DateTime pStartDate = DateTime.MinValue ;
            DateTime pEndDate = DateTime.MinValue;
            AccessError pError = new AccessError();

            GetStartAndEndDate(ref pStartDate, ref pEndDate, pError);

            // A bad date is reported, but the select still goes ahead with whatever values were
            // parsed or left at DateTime.MinValue.
            if (!pError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgDateError + pError.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgDateError + pError.ErrorMessage);
            }

            e.InputParameters["pStartDate"] = pStartDate;
            e.InputParameters["pEndDate"] = pEndDate;

        }

        protected void objDataSourceLog_Selected(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // Reads the holder set in objDataSourceLog_Selecting, after the select method has had
            // the chance to record a failure in it.
            if (!_accessError.NoErrorStatus)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, msgObjDataSourceError + _accessError.ErrorMessage);
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msgObjDataSourceError + _accessError.ErrorMessage);
            }

        }
        protected void gvLog_DataBound(object sender, EventArgs e)
        {
            // When the grid is bound through a data source control, its DataSource property stays
            // null and this block is skipped. When it is set, the cast requires a DataSet.
            if (this.gvLog.DataSource != null)
            {
                DataSet dsTable = (DataSet)this.gvLog.DataSource;
                dsTable.Dispose();
            }

        }

        /// <summary>
        /// Function uses to load all the LocalResource variables for the Language Support
        /// </summary>
        private void LoadLangStrings()
        {
            // Each key must exist in the page's local resources. For a missing key
            // GetLocalResourceObject returns null, and ToString then throws during Page_Load.
            msgDateCheck = GetLocalResourceObject("msgDateCheck").ToString();
            msgDateError = GetLocalResourceObject("msgDateError").ToString();
            msgEndDateError = GetLocalResourceObject("msgEndDateError").ToString();
            msgException = GetLocalResourceObject("msgException").ToString();
            msgObjDataSourceError = GetLocalResourceObject("msgObjDataSourceError").ToString();
            msgStartDateError = GetLocalResourceObject("msgStartDateError").ToString();

        }

    }  

}       
