/*
 * Shows one of seven access reports in a ReportViewer, using search settings stored in the user's
 * session. The static SetReport...Parameter methods copy a report object's fields into
 * session-backed properties, and currentReportpg records which report to show; both must be set in
 * the same session before the control is first requested. On that first, non-postback load,
 * LoadReport picks an .rdlc file from the report type and the Language cookie, fetches a DataTable
 * from ReportClass using the stored settings, binds it as the report's first data source, sets any
 * display parameter and refreshes. Query errors are logged, and failures while loading the report
 * are shown in ucMessageBox.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data;
using System.IO;
using AccessManagerCore;
using NHibernate;
using ObraTra.Account;
using ObraTra.Shared;
using ObraTra;
using Microsoft.Reporting.WebForms;


namespace ObraTra.BelsaNixAccessManager
{
    public partial class ucReport : System.Web.UI.UserControl
    {
        // The report and its settings are kept in the user's session, so users who set up reports
        // at the same time each see their own.
        private static T Setting<T>([System.Runtime.CompilerServices.CallerMemberName] string pName = null) { return (T)HttpContext.Current.Session["ucReport." + pName]; }
        /// <summary>
        /// CallerMemberName makes the compiler pass the name of the calling property, so the getter
        /// and setter of UserID both use the key "ucReport.UserID" and each property below gets its
        /// own session entry. Both helpers need HttpContext.Current with session state, so they
        /// work only during a request. The getter's cast throws InvalidCastException if a key holds
        /// a value of another type.
        /// </summary>
        private static void Setting(object pValue, [System.Runtime.CompilerServices.CallerMemberName] string pName = null) { HttpContext.Current.Session["ucReport." + pName] = pValue; }

        /// <summary>
        /// An unset key reads as null, which the cast turns into a null ReportType? and the ??
        /// turns into NONE. Page_Load then loads nothing until a report type has been stored.
        /// </summary>
        public static ReportType currentReportpg { get { return Setting<ReportType?>() ?? ReportType.NONE; } set { Setting(value); } }

        /// <summary>
        /// A new AccessError is created on each first load and handed to LoadReport; the data
        /// methods each create their own AccessError for their query.
        /// </summary>
        AccessError error;
        /// <summary>
        /// These settings are static only in form: they live in the current session, so two users
        /// never share them, but one user's reports in the same session read the same keys.
        /// </summary>
        private static String UserID { get { return Setting<String>(); } set { Setting(value); } }
        private static int? DepartmentID { get { return Setting<int?>(); } set { Setting(value); } }
        private static DateTime? FromDate { get { return Setting<DateTime?>(); } set { Setting(value); } }
        private static DateTime? ToDate { get { return Setting<DateTime?>(); } set { Setting(value); } }
        private static DateTime? StartTime { get { return Setting<DateTime?>(); } set { Setting(value); } }
        private static DateTime? EndTime { get { return Setting<DateTime?>(); } set { Setting(value); } }
        /// <summary>
        /// IncludeOvernight and IncludeBlankDate are passed unchanged to the FILO and Late queries;
        /// their meaning is set by ReportClass.
        /// </summary>
        private static int? IncludeOvernight { get { return Setting<int?>(); } set { Setting(value); } }
        private static int? IncludeBlankDate { get { return Setting<int?>(); } set { Setting(value); } }
        private static string timeDisplay { get { return Setting<string>(); } set { Setting(value); } }
        /// <summary>
        /// The holiday and weekday flags are read only by the AbsentPresent query.
        /// </summary>
        private static int? HolidaySelected { get { return Setting<int?>(); } set { Setting(value); } }
        private static int? MondaySelected { get { return Setting<int?>(); } set { Setting(value); } }
        private static int? TuesdaySelected { get { return Setting<int?>(); } set { Setting(value); } }
        private static int? WednesdaySelected { get { return Setting<int?>(); } set { Setting(value); } }
        private static int? ThursdaySelected { get { return Setting<int?>(); } set { Setting(value); } }
        private static int? FridaySelected { get { return Setting<int?>(); } set { Setting(value); } }
        private static int? SaturdaySelected { get { return Setting<int?>(); } set { Setting(value); } }
        private static int? SundaySelected { get { return Setting<int?>(); } set { Setting(value); } }
        /// <summary>
        /// dateDisplay is text only; it becomes the DateDisplay report parameter and is not sent to
        /// the query.
        /// </summary>
        private static string dateDisplay { get { return Setting<string>(); } set { Setting(value); } }
        /// <summary>
        /// ResetTimeString is the text shown as the ResetTime parameter, while resetTimedate is the
        /// value sent to the AutoInOut query.
        /// </summary>
        private static String ResetTimeString { get { return Setting<String>(); } set { Setting(value); } }
        private static DateTime? resetTimedate { get { return Setting<DateTime?>(); } set { Setting(value); } }
        /// <summary>
        /// EventID is read by the Fire and RollCall queries, and Time only by the Fire query.
        /// </summary>
        private static String EventID { get { return Setting<String>(); } set { Setting(value); } }
        private static DateTime? Time { get { return Setting<DateTime?>(); } set { Setting(value); } }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The report is built only on the first GET; postbacks, such as the viewer's own
            // paging, skip this block. With no report type in the session, the control stays
            // empty.
            if (!IsPostBack && currentReportpg != ReportType.NONE)
            {
                error = new AccessError();
                this.LoadReport(  currentReportpg, error);
            }
        }

        private void LoadReport(ReportType pReportType, AccessError pError)
        {

            // A missing Language cookie counts as en-US, which maps to the unlocalized .rdlc
            // files.
            String language = Request.Cookies["Language"] != null ? Request.Cookies["Language"].Value : "en-US";
            // Report types without a case below, NONE among them, leave the viewer untouched.
            switch (pReportType)
            {
                //ReportAbsentPresent
                case ReportType.REPORTABSENTPRESENT:
                    // An exact, case-sensitive match is needed: "en-us" goes down the localized
                    // path and looks for Report_AbsentPresent-en-us.rdlc.
                    if (language == "en-US")
                    {
                        ReportViewer1.LocalReport.ReportPath = Server.MapPath("Report_AbsentPresent.rdlc");
                    }
                    else
                    {
                        // Any other culture asks for a file such as
                        // Report_AbsentPresent-fr-FR.rdlc; no check is made here that the file
                        // exists.
                        ReportViewer1.LocalReport.ReportPath = MapLocalizedReportPath("Report_AbsentPresent", language);
                    }
                    // Setting ReportPath stays outside the try, but everything inside, including
                    // the database query in ReportAbSentPresentdt, ends in the message box if it
                    // throws.
                    try
                    {
                        // The table is bound under the first data source name declared in the
                        // .rdlc, so every report file must declare its dataset first. On a query
                        // error the table passed here is null.
                        ReportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WebForms.ReportDataSource(ReportViewer1.LocalReport.GetDataSourceNames()[0], ReportAbSentPresentdt()));                        
                        ReportParameter[] parm = new ReportParameter[1];                                                
                        // The third argument, false, hides this parameter from the viewer's prompt
                        // area. The name must match a parameter defined in the .rdlc, or
                        // SetParameters throws and the catch below reports it.
                        parm[0] = new ReportParameter("DateDisplay", dateDisplay, false);                        
                        ReportViewer1.LocalReport.SetParameters(parm);
                        // Refresh renders the report with the data source and parameters just set.
                        ReportViewer1.LocalReport.Refresh();
                    }
                    catch (Exception ex)
                    {
                        // Only the exception message reaches the user; the stack trace is not
                        // shown or logged here.
                        ucMessageBox.ShowError("Cannot load report Error: " + ex.Message);
                    }
                    break;


                //ReportAutoInOut
                case ReportType.REPORTAUTOINOUT:
                    if (language == "en-US")
                    {
                        ReportViewer1.LocalReport.ReportPath = Server.MapPath("Report_AutoInOutDetail.rdlc");
                    }
                    else
                    {
                        ReportViewer1.LocalReport.ReportPath = MapLocalizedReportPath("Report_AutoInOutDetail", language);
                    }
                    try
                    {    
                        // Binds the AutoInOut table under the report's first data source name, as
                        // in the case above.
                        ReportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WebForms.ReportDataSource(ReportViewer1.LocalReport.GetDataSourceNames()[0], ReportAutoInOutdt()));
                        ReportParameter[] parm = new ReportParameter[1];                        
                        // The report gets the stored reset time as text (ResetTimeString), not the
                        // DateTime used in the query.
                        parm[0] = new ReportParameter("ResetTime", ResetTimeString, false);                        
                        ReportViewer1.LocalReport.SetParameters(parm);
                        ReportViewer1.LocalReport.Refresh();
                    }
                    catch (Exception ex)
                    {
                        ucMessageBox.ShowError("Cannot load report Error: " + ex.Message);
                    }
                    break;


                //ReportFire
                case ReportType.REPORTFIRE:
                    if (language == "en-US")
                    {
                        ReportViewer1.LocalReport.ReportPath = Server.MapPath("Report_Fire.rdlc");
                    }
                    else
                    {
                        ReportViewer1.LocalReport.ReportPath = MapLocalizedReportPath("Report_Fire", language);
                    }
                    try
                    {
                        // The Fire report takes no parameters, so it is refreshed right after its
                        // data is bound.
                        ReportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WebForms.ReportDataSource(ReportViewer1.LocalReport.GetDataSourceNames()[0], ReportFiredt()));                        
                        ReportViewer1.LocalReport.Refresh();
                    }
                    catch (Exception ex)
                    {
                        ucMessageBox.ShowError("Cannot load report Error: " + ex.Message);
                    }
                    
                    break;

                //ReportFirstInLatestOUt
                case ReportType.REPORTFIRSTINLASTOUT:
                    if (language == "en-US")
                    {
                        ReportViewer1.LocalReport.ReportPath = Server.MapPath("Report_FILO.rdlc");
                    }
                    else
                    {
                        ReportViewer1.LocalReport.ReportPath = MapLocalizedReportPath("Report_FILO", language);
                    }
                    try
                    {
                        // The FILO report also sets no parameters; its time window only filters
                        // the query.
                        ReportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WebForms.ReportDataSource(ReportViewer1.LocalReport.GetDataSourceNames()[0], ReportFILOdt()));
                        ReportViewer1.LocalReport.Refresh();
                    }
                    catch (Exception ex)
                    {
                        ucMessageBox.ShowError("Cannot load report Error: " + ex.Message);
                    }

                    break;

                //ReportInOutDetail
                case ReportType.REPORTINOUTDETAIL:
                    if (language == "en-US")
                    {
                        ReportViewer1.LocalReport.ReportPath = Server.MapPath("Report_InOutDetail.rdlc");
                    }
                    else
                    {
                        ReportViewer1.LocalReport.ReportPath = MapLocalizedReportPath("Report_InOutDetail", language);
                    }
                    try
                    {
                        // InOutDetail is bound with no parameters; only the user, department and
                        // date range shape its data.
                        ReportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WebForms.ReportDataSource(ReportViewer1.LocalReport.GetDataSourceNames()[0], ReportInOutDetaildt()));                        
                        ReportViewer1.LocalReport.Refresh();
                    }
                    catch (Exception ex)
                    {
                        ucMessageBox.ShowError("Cannot load report Error: " + ex.Message);
                    }
                    break;

                //ReportLate
                case ReportType.REPORTLATE:
                    if (language == "en-US")
                    {
                        ReportViewer1.LocalReport.ReportPath = Server.MapPath("Report_Late.rdlc");
                    }
                    else
                    {
                        ReportViewer1.LocalReport.ReportPath = MapLocalizedReportPath("Report_Late", language);
                    }
                    try
                    {
                        ReportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WebForms.ReportDataSource(ReportViewer1.LocalReport.GetDataSourceNames()[0], ReportLatedt()));
                        ReportParameter[] parm = new ReportParameter[1];
                        // The StartTime report parameter holds the timeDisplay text, not the
                        // StartTime DateTime passed to the query.
                        parm[0] = new ReportParameter("StartTime", timeDisplay, false);
                        ReportViewer1.LocalReport.SetParameters(parm);
                        ReportViewer1.LocalReport.Refresh();
                    }
                    catch (Exception ex)
                    {
                        ucMessageBox.ShowError("Cannot load report Error: " + ex.Message);
                    }
                    break;

                //ReportRollCall
                case ReportType.REPORTROLLCALL:
                    if (language == "en-US")
                    {
                        ReportViewer1.LocalReport.ReportPath = Server.MapPath("Report_RollCall.rdlc");
                    }
                    else
                    {
                        ReportViewer1.LocalReport.ReportPath = MapLocalizedReportPath("Report_RollCall", language);
                    }
                    try
                    {
                        // The RollCall data depends only on UserID, DepartmentID and EventID.
                        ReportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WebForms.ReportDataSource(ReportViewer1.LocalReport.GetDataSourceNames()[0], ReportRollCalldt()));
                        ReportViewer1.LocalReport.Refresh();
                    }
                    catch (Exception ex)
                    {
                        ucMessageBox.ShowError("Cannot load report Error: " + ex.Message);
                    }
                    break;
            }


        }

       
        /// <summary>
        /// Builds "&lt;base&gt;-&lt;language&gt;.rdlc" and resolves it with Server.MapPath, like
        /// the en-US paths.
        /// </summary>
        private string MapLocalizedReportPath(string baseName, string language)
        {
            string fileName = baseName + "-" + language + ".rdlc";
            // The language comes from a cookie, so a value holding a path separator or other
            // invalid file-name character is refused. For example, "..\x" gives
            // "Report_Fire-..\x.rdlc", which contains a backslash.
            if (fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || Path.GetFileName(fileName) != fileName)
            {
                // In that case the base file is used, the same one en-US gets.
                fileName = baseName + ".rdlc";
            }
            return Server.MapPath(fileName);
        }

        #region SetReportParameter
        //ReportFILO
        public static void SetReportFILOParameter(ReportObject.ReportFILO report)
        { 
            // Stores the FILO search options in the session. currentReportpg is not changed here
            // and must be set separately for the report to load.
            UserID = report.UserID;
            DepartmentID = report.DepartmentID;
            FromDate = report.FromDate;
            ToDate = report.ToDate;
            IncludeOvernight = report.IncludeOvernight;
            IncludeBlankDate = report.IncludeBlankDate;
            StartTime = report.StartTime;
            EndTime = report.EndTime;
        }
        //ReportAbsentPresent
        public static void SetReportAbsentPresentParameter(ReportObject.ReportAbsentPresent report)
        {
            // Stores the user, department and date range for the AbsentPresent query. Each setter
            // writes every key its own query and LoadReport case read, so values left over from
            // another report in the session do not leak in.
            UserID = report.UserID ;
            DepartmentID = report.DepartmentID;
            FromDate = report.FromDate;
            ToDate = report.ToDate;

            // The holiday and seven weekday flags are copied one by one and passed to the query in
            // this same order.
            HolidaySelected = report.HolidaySelected;
            MondaySelected = report.MondaySelected;
            TuesdaySelected = report.TuesdaySelected;
            WednesdaySelected = report.WednesdaySelected;
            ThursdaySelected = report.ThursdaySelected;
            FridaySelected = report.FridaySelected;
            SaturdaySelected = report.SaturdaySelected;
            SundaySelected = report.SundaySelected;

            // Kept only for the DateDisplay report parameter.
            dateDisplay =report.dateDisplay;


        }
        //ReportAutoInOut
        public static void SetReportAutoInOutParameter(ReportObject.ReportAutoInOut report)
        {
           
            // Stores the AutoInOut window; the time-of-day bounds and the reset time travel
            // alongside the date range.
            UserID = report.UserID;
            DepartmentID = report.DepartmentID;
            FromDate = report.FromDate;
            ToDate = report.ToDate;
            StartTime = report.StartTime;
            EndTime = report.EndTime;
            // Both forms of the reset time are kept: the DateTime for the query and the string for
            // the ResetTime parameter.
            resetTimedate = report.resetTimedate;
            ResetTimeString = report.ResetTimeString;
        }
        //ReportFire
        public static void SetReportFireParameter(ReportObject.ReportFire report)
        {
           
            // The Fire report uses an event and a point in time instead of a date range, so
            // FromDate and ToDate keep whatever values they already had.
            UserID = report.UserID;
            DepartmentID = report.DepartmentID;
            EventID = report.EventID;
            Time = report.Time;

        }
        //ReportInOutDetail
        public static void SetReportInOutDetailParameter(ReportObject.ReportInOutDetail report)
        {
            
            // InOutDetail needs only the user, department and date range.
            UserID = report.UserID;
            DepartmentID = report.DepartmentID;
            FromDate = report.FromDate;
            ToDate = report.ToDate;
        }
        //ReportLate
        public static void SetReportLateParameter(ReportObject.ReportLate report)
        {
           
            // Late writes the same keys as FILO, so setting up one overwrites the other's stored
            // options.
            UserID = report.UserID;
            DepartmentID = report.DepartmentID;
            FromDate = report.FromDate;
            ToDate = report.ToDate;
            IncludeOvernight = report.IncludeOvernight;
            IncludeBlankDate = report.IncludeBlankDate;
            StartTime = report.StartTime;
            EndTime = report.EndTime;
            
            // timeDisplay feeds the StartTime parameter that LoadReport sets for the Late report.
            timeDisplay = report.timeDisplay;
        }
        //ReportRollCall
        public static void SetReportRollCallParameter(ReportObject.ReportRollCall report)
        {
            
            // RollCall stores no dates; Time and the date keys are left as they were.
            UserID = report.UserID;
            DepartmentID = report.DepartmentID;
            EventID = report.EventID;

        }
        #endregion


        #region GetReportData
        // ReportFILO
        private DataTable ReportFILOdt()
        {
            // Each data method uses its own AccessError, which ReportClass fills in when the query
            // fails.
            AccessError error = new AccessError();
            // Arguments are read from the session at call time, so they reflect the last
            // Set...Parameter call in this session.
            DataSet result = ReportClass.GetReportFILOBySearchOptions(
                UserID , 
                DepartmentID, 
                FromDate,                
                ToDate,
                IncludeOvernight,
                IncludeBlankDate 
                , StartTime 
                , EndTime
                , error);

            // On a reported error the message is logged under "AccessManager" and null is returned
            // in place of a table.
            if (!error.NoErrorStatus)
            {
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, error.ErrorMessage);
                return null;
            }

            // Only the first table of the DataSet is used. A DataSet with no tables throws here,
            // and the try in LoadReport catches it.
            return result.Tables[0];
        }
        // ReportAbsentPresent
        private DataTable ReportAbSentPresentdt()
        {
            AccessError error = new AccessError();
            // The eight day flags follow the date range in the order holiday, Monday through
            // Sunday.
            DataSet result = ReportClass.GetReportAbsentPresentBySearchOptions(
                UserID , 
                DepartmentID, 
                FromDate,                
                ToDate,
                HolidaySelected,
                MondaySelected,
                TuesdaySelected, 
                WednesdaySelected,
                ThursdaySelected ,
                FridaySelected,
                SaturdaySelected ,
                SundaySelected ,
                error);

            if (!error.NoErrorStatus)
            {
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, error.ErrorMessage);
                return null;
            }

            return result.Tables[0];
        }
        // ReportAutoInOut
        private DataTable ReportAutoInOutdt()
        {
            AccessError error = new AccessError();
            // resetTimedate is the last search value passed, after the time-of-day bounds.
            DataSet result = ReportClass.GetReportAutoInOutDetailBySearchOptions(
                UserID , 
                DepartmentID, 
                FromDate,                
                ToDate,
                StartTime,
                EndTime,
                resetTimedate
                , error);

            if (!error.NoErrorStatus)
            {
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, error.ErrorMessage);
                return null;
            }

            return result.Tables[0];
        }
        // ReportFire
        private DataTable ReportFiredt()
        {
            AccessError error = new AccessError();
            // Fire passes EventID and Time in place of a date range.
            DataSet result = ReportClass.GetReportFireBySearchOptions(
                UserID , 
                DepartmentID, 
                EventID,
                Time
                , error);

            if (!error.NoErrorStatus)
            {
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, error.ErrorMessage);
                return null;
            }

            return result.Tables[0];
        }
        // ReportInOutDetail
        private DataTable ReportInOutDetaildt()
        {
            AccessError error = new AccessError();
            // The smallest query here: user, department and the two dates.
            DataSet result = ReportClass.GetReportInOutDetailBySearchOptions(
                UserID,
                DepartmentID,
                FromDate,
                ToDate
                , error);

            if (!error.NoErrorStatus)
            {
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, error.ErrorMessage);
                return null;
            }

            return result.Tables[0];
        }
        // ReportLate
        private DataTable ReportLatedt()
        {
            AccessError error = new AccessError();
            // It takes the same arguments, in the same order, as the FILO query.
            DataSet result = ReportClass.GetReportLateBySearchOptions(
                UserID, 
                DepartmentID, 
                FromDate,                
                ToDate,
                IncludeOvernight,
                IncludeBlankDate 
                , StartTime 
                , EndTime
                , error);

            if (!error.NoErrorStatus)
            {
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, error.ErrorMessage);
                return null;
            }

            return result.Tables[0];
        }
        // ReportRollCall
        private DataTable ReportRollCalldt()
        {
            AccessError error = new AccessError();
            // The search is made by user, department and event only.
            DataSet result = ReportClass.GetReportRollCallBySearchOptions(
                UserID,
                DepartmentID,
                EventID
                , error);

            if (!error.NoErrorStatus)
            {
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, error.ErrorMessage);
                return null;
            }

            // The first table is returned as in the other data methods, and LoadReport binds it to
            // the report's first data source.
            return result.Tables[0];
        }

        
        #endregion
        
        
        
        
        
     
    }
}
