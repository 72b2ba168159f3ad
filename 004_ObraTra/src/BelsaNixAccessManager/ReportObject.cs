/*
 * Defines parameter holders for several attendance reports, one nested class per report, each
 * exposing the subset of filters that report takes. None of the nested classes has fields of its
 * own: every property reads and writes a private static field of the outer class. All instances of
 * all report types in the process therefore share one value per filter. Setting UserID on a
 * ReportFire object also changes what a ReportLate or ReportFILO object returns, and a value stays
 * until something overwrites it. Code that fills one of these objects must set every property it
 * relies on rather than assume fresh defaults.
 */
using System;

namespace ObraTra.BelsaNixAccessManager
{
    public class ReportObject
    {
        /// <summary>
        /// One static slot per filter. The nested classes' same-named properties all map here, and
        /// each slot is null until first set.
        /// </summary>
        private static string _UserID;
        private static int? _DepartmentID;
        private static DateTime? _FromDate;
        private static DateTime? _ToDate;
        private static DateTime? _StartTime;
        private static DateTime? _EndTime;
        /// <summary>
        /// dateDisplay appears on every nested report class and is backed by this single field.
        /// </summary>
        private static string _dateDisplay;
        /// <summary>
        /// IncludeOvernight and IncludeBlankDate are int? rather than bool?, so callers pass
        /// numbers. Only ReportFILO and ReportLate expose them.
        /// </summary>
        private static int? _IncludeOvernight;
        private static int? _IncludeBlankDate;
        private static string _timeDisplay;
        /// <summary>
        /// Day and holiday selections are exposed only by ReportAbsentPresent, again as nullable
        /// ints.
        /// </summary>
        private static int? _HolidaySelected;
        private static int? _MondaySelected;
        private static int? _TuesdaySelected;
        private static int? _WednesdaySelected;
        private static int? _ThursdaySelected;
        private static int? _FridaySelected;
        private static int? _SaturdaySelected;
        private static int? _SundaySelected;
        /// <summary>
        /// The reset time is kept both as text and as a date. Nothing here keeps the two in step,
        /// so each must be set separately.
        /// </summary>
        private static string _ResetTimeString;
        private static DateTime? _resetTimedate;
        /// <summary>
        /// EventID is shared by ReportFire and ReportRollCall.
        /// </summary>
        private static string _EventID;
        private static DateTime? _Time;

        /// <summary>
        /// Instances of the outer class hold nothing, and its constructor neither clears nor sets
        /// the static fields.
        /// </summary>
        public ReportObject()
        {
        }

        public class ReportFILO
        {
            /// <summary>
            /// Example: new ReportFILO { UserID = "a" } followed by new ReportLate().UserID returns
            /// "a", because both properties use _UserID.
            /// </summary>
            public string UserID { get { return _UserID; } set { _UserID = value; } }
            public int? DepartmentID { get { return _DepartmentID; } set { _DepartmentID = value; } }
            public DateTime? FromDate { get { return _FromDate; } set { _FromDate = value; } }
            public DateTime? ToDate { get { return _ToDate; } set { _ToDate = value; } }
            public int? IncludeOvernight { get { return _IncludeOvernight; } set { _IncludeOvernight = value; } }
            public int? IncludeBlankDate { get { return _IncludeBlankDate; } set { _IncludeBlankDate = value; } }
            public DateTime? StartTime { get { return _StartTime; } set { _StartTime = value; } }
            public DateTime? EndTime { get { return _EndTime; } set { _EndTime = value; } }
            public string dateDisplay { get { return _dateDisplay; } set { _dateDisplay = value; } }

            /// <summary>
            /// Constructing a new holder does not reset any filter, so values from earlier use
            /// remain visible.
            /// </summary>
            public ReportFILO()
            {
            }
        }

        /// <summary>
        /// Exposes no time-of-day or range-flag filters. Its date range is the same one the other
        /// holders share.
        /// </summary>
        public class ReportAbsentPresent
        {
            public string UserID { get { return _UserID; } set { _UserID = value; } }
            public int? DepartmentID { get { return _DepartmentID; } set { _DepartmentID = value; } }
            public DateTime? FromDate { get { return _FromDate; } set { _FromDate = value; } }
            public DateTime? ToDate { get { return _ToDate; } set { _ToDate = value; } }
            public int? HolidaySelected { get { return _HolidaySelected; } set { _HolidaySelected = value; } }
            public int? MondaySelected { get { return _MondaySelected; } set { _MondaySelected = value; } }
            public int? TuesdaySelected { get { return _TuesdaySelected; } set { _TuesdaySelected = value; } }
            public int? WednesdaySelected { get { return _WednesdaySelected; } set { _WednesdaySelected = value; } }
            public int? ThursdaySelected { get { return _ThursdaySelected; } set { _ThursdaySelected = value; } }
            public int? FridaySelected { get { return _FridaySelected; } set { _FridaySelected = value; } }
            public int? SaturdaySelected { get { return _SaturdaySelected; } set { _SaturdaySelected = value; } }
            public int? SundaySelected { get { return _SundaySelected; } set { _SundaySelected = value; } }
            public string dateDisplay { get { return _dateDisplay; } set { _dateDisplay = value; } }

            public ReportAbsentPresent()
            {
            }
        }

        /// <summary>
        /// The only report holder with the reset time pair. StartTime and EndTime here are the same
        /// fields that ReportFILO and ReportLate use.
        /// </summary>
        public class ReportAutoInOut
        {
            public string UserID { get { return _UserID; } set { _UserID = value; } }
            public int? DepartmentID { get { return _DepartmentID; } set { _DepartmentID = value; } }
            public DateTime? FromDate { get { return _FromDate; } set { _FromDate = value; } }
            public DateTime? ToDate { get { return _ToDate; } set { _ToDate = value; } }
            public DateTime? StartTime { get { return _StartTime; } set { _StartTime = value; } }
            public DateTime? EndTime { get { return _EndTime; } set { _EndTime = value; } }
            public DateTime? resetTimedate { get { return _resetTimedate; } set { _resetTimedate = value; } }
            public string ResetTimeString { get { return _ResetTimeString; } set { _ResetTimeString = value; } }
            public string dateDisplay { get { return _dateDisplay; } set { _dateDisplay = value; } }

            public ReportAutoInOut()
            {
            }
        }

        /// <summary>
        /// Takes a single Time instead of a date range. Time has its own static field, separate
        /// from StartTime.
        /// </summary>
        public class ReportFire
        {
            public string UserID { get { return _UserID; } set { _UserID = value; } }
            public int? DepartmentID { get { return _DepartmentID; } set { _DepartmentID = value; } }
            public string EventID { get { return _EventID; } set { _EventID = value; } }
            public DateTime? Time { get { return _Time; } set { _Time = value; } }
            public string dateDisplay { get { return _dateDisplay; } set { _dateDisplay = value; } }

            public ReportFire()
            {
            }
        }

        public class ReportInOutDetail
        {
            public string UserID { get { return _UserID; } set { _UserID = value; } }
            public int? DepartmentID { get { return _DepartmentID; } set { _DepartmentID = value; } }
            public DateTime? FromDate { get { return _FromDate; } set { _FromDate = value; } }
            public DateTime? ToDate { get { return _ToDate; } set { _ToDate = value; } }
            public string dateDisplay { get { return _dateDisplay; } set { _dateDisplay = value; } }

            public ReportInOutDetail()
            {
            }
        }

        /// <summary>
        /// Same filters as ReportFILO plus timeDisplay, which no other holder exposes.
        /// </summary>
        public class ReportLate
        {
            public string UserID { get { return _UserID; } set { _UserID = value; } }
            public int? DepartmentID { get { return _DepartmentID; } set { _DepartmentID = value; } }
            public DateTime? FromDate { get { return _FromDate; } set { _FromDate = value; } }
            public DateTime? ToDate { get { return _ToDate; } set { _ToDate = value; } }
            public int? IncludeOvernight { get { return _IncludeOvernight; } set { _IncludeOvernight = value; } }
            public int? IncludeBlankDate { get { return _IncludeBlankDate; } set { _IncludeBlankDate = value; } }
            public DateTime? StartTime { get { return _StartTime; } set { _StartTime = value; } }
            public DateTime? EndTime { get { return _EndTime; } set { _EndTime = value; } }
            public string timeDisplay { get { return _timeDisplay; } set { _timeDisplay = value; } }
            public string dateDisplay { get { return _dateDisplay; } set { _dateDisplay = value; } }

            public ReportLate()
            {
            }
        }

        /// <summary>
        /// Has no date or time filters: only user, department, event and display text.
        /// </summary>
        public class ReportRollCall
        {
            public string UserID { get { return _UserID; } set { _UserID = value; } }
            public int? DepartmentID { get { return _DepartmentID; } set { _DepartmentID = value; } }
            public string EventID { get { return _EventID; } set { _EventID = value; } }
            public string dateDisplay { get { return _dateDisplay; } set { _dateDisplay = value; } }

            public ReportRollCall()
            {
            }
        }
    }
}
