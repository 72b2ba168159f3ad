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
        public static ReportType currentReportpg = ReportType.NONE;

        AccessError error;
        private static String UserID;
        private static int? DepartmentID;
        private static DateTime? FromDate;
        private static DateTime? ToDate;
        private static DateTime? StartTime;
        private static DateTime? EndTime;
        private static int? IncludeOvernight;
        private static int? IncludeBlankDate;
        static string timeDisplay;
        private static int? HolidaySelected;
        private static int? MondaySelected;
        private static int? TuesdaySelected;
        private static int? WednesdaySelected;
        private static int? ThursdaySelected;
        private static int? FridaySelected;
        private static int? SaturdaySelected;
        private static int? SundaySelected;
        static string dateDisplay;
        private static String ResetTimeString;
        private static DateTime? resetTimedate;
        private static String EventID;
        private static DateTime? Time;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack && currentReportpg != ReportType.NONE)
            {
                error = new AccessError();
                this.LoadReport(  currentReportpg, error);
            }
        }

        private void LoadReport(ReportType pReportType, AccessError pError)
        {

            String language = Request.Cookies["Language"] != null ? Request.Cookies["Language"].Value : "en-US";
            switch (pReportType)
            {
                //ReportAbsentPresent
                case ReportType.REPORTABSENTPRESENT:
                    if (language == "en-US")
                    {
                        ReportViewer1.LocalReport.ReportPath = Server.MapPath("Report_AbsentPresent.rdlc");
                    }
                    else
                    {
                        ReportViewer1.LocalReport.ReportPath = MapLocalizedReportPath("Report_AbsentPresent", language);
                    }
                    try
                    {
                        ReportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WebForms.ReportDataSource(ReportViewer1.LocalReport.GetDataSourceNames()[0], ReportAbSentPresentdt()));                        
                        ReportParameter[] parm = new ReportParameter[1];                                                
                        parm[0] = new ReportParameter("DateDisplay", dateDisplay, false);                        
                        ReportViewer1.LocalReport.SetParameters(parm);
                        ReportViewer1.LocalReport.Refresh();
                    }
                    catch (Exception ex)
                    {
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
                        ReportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WebForms.ReportDataSource(ReportViewer1.LocalReport.GetDataSourceNames()[0], ReportAutoInOutdt()));
                        ReportParameter[] parm = new ReportParameter[1];                        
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

       
        private string MapLocalizedReportPath(string baseName, string language)
        {
            string fileName = baseName + "-" + language + ".rdlc";
            if (fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || Path.GetFileName(fileName) != fileName)
            {
                fileName = baseName + ".rdlc";
            }
            return Server.MapPath(fileName);
        }

        #region SetReportParameter
        //ReportFILO
        public static void SetReportFILOParameter(ReportObject.ReportFILO report)
        { 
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
            UserID = report.UserID ;
            DepartmentID = report.DepartmentID;
            FromDate = report.FromDate;
            ToDate = report.ToDate;

            HolidaySelected = report.HolidaySelected;
            MondaySelected = report.MondaySelected;
            TuesdaySelected = report.TuesdaySelected;
            WednesdaySelected = report.WednesdaySelected;
            ThursdaySelected = report.ThursdaySelected;
            FridaySelected = report.FridaySelected;
            SaturdaySelected = report.SaturdaySelected;
            SundaySelected = report.SundaySelected;

            dateDisplay =report.dateDisplay;


        }
        //ReportAutoInOut
        public static void SetReportAutoInOutParameter(ReportObject.ReportAutoInOut report)
        {
           
            UserID = report.UserID;
            DepartmentID = report.DepartmentID;
            FromDate = report.FromDate;
            ToDate = report.ToDate;
            StartTime = report.StartTime;
            EndTime = report.EndTime;
            resetTimedate = report.resetTimedate;
            ResetTimeString = report.ResetTimeString;
        }
        //ReportFire
        public static void SetReportFireParameter(ReportObject.ReportFire report)
        {
           
            UserID = report.UserID;
            DepartmentID = report.DepartmentID;
            EventID = report.EventID;
            Time = report.Time;

        }
        //ReportInOutDetail
        public static void SetReportInOutDetailParameter(ReportObject.ReportInOutDetail report)
        {
            
            UserID = report.UserID;
            DepartmentID = report.DepartmentID;
            FromDate = report.FromDate;
            ToDate = report.ToDate;
        }
        //ReportLate
        public static void SetReportLateParameter(ReportObject.ReportLate report)
        {
           
            UserID = report.UserID;
            DepartmentID = report.DepartmentID;
            FromDate = report.FromDate;
            ToDate = report.ToDate;
            IncludeOvernight = report.IncludeOvernight;
            IncludeBlankDate = report.IncludeBlankDate;
            StartTime = report.StartTime;
            EndTime = report.EndTime;
            
            timeDisplay = report.timeDisplay;
        }
        //ReportRollCall
        public static void SetReportRollCallParameter(ReportObject.ReportRollCall report)
        {
            
            UserID = report.UserID;
            DepartmentID = report.DepartmentID;
            EventID = report.EventID;

        }
        #endregion


        #region GetReportData
        // ReportFILO
        private DataTable ReportFILOdt()
        {
            AccessError error = new AccessError();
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

            if (!error.NoErrorStatus)
            {
                AppLogClass.WriteLog("AccessManager", LogLevel.ERROR, error.ErrorMessage);
                return null;
            }

            return result.Tables[0];
        }
        // ReportAbsentPresent
        private DataTable ReportAbSentPresentdt()
        {
            AccessError error = new AccessError();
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

            return result.Tables[0];
        }

        
        #endregion
        
        
        
        
        
     
    }
}
