using System;

// Written with the DAO classes because Entities/ has no shift report entities: the tables are
// created by ScheduleManagement.ShiftReportBuilder when they are missing (see DAO/ShiftReport.hbm.xml).
namespace AccessManagerCore
{
    /// <summary>
    /// One shift of one user on one date (table timeatt_shift_report): the shift's start and end on
    /// that date, the first IN and last OUT logged around it, minutes late, minutes left early,
    /// minutes worked (less the break) and Status PRESENT, ABSENT or HOLIDAY.
    /// </summary>
    public class EmpShiftReportMain
    {
        public virtual int ID { get; set; }
        public virtual string UserID { get; set; }
        public virtual int ShiftID { get; set; }
        public virtual string ShiftName { get; set; }
        public virtual DateTime ReportDate { get; set; }
        public virtual DateTime ShiftStart { get; set; }
        public virtual DateTime ShiftEnd { get; set; }
        public virtual DateTime? FirstIN { get; set; }
        public virtual DateTime? LastOUT { get; set; }
        public virtual int LateMinutes { get; set; }
        public virtual int EarlyMinutes { get; set; }
        public virtual int WorkMinutes { get; set; }
        public virtual string Status { get; set; }
    }

    /// <summary>An IN log counted for a shift report row (table timeatt_shift_report_in).</summary>
    public class EmpShiftReportLogsIN
    {
        public virtual int ID { get; set; }
        public virtual int ReportID { get; set; }
        public virtual string UserID { get; set; }
        public virtual DateTime ReportDate { get; set; }
        public virtual DateTime LogTime { get; set; }
        public virtual string TerminalSN { get; set; }
    }

    /// <summary>An OUT log counted for a shift report row (table timeatt_shift_report_out).</summary>
    public class EmpShiftReportLogsOUT
    {
        public virtual int ID { get; set; }
        public virtual int ReportID { get; set; }
        public virtual string UserID { get; set; }
        public virtual DateTime ReportDate { get; set; }
        public virtual DateTime LogTime { get; set; }
        public virtual string TerminalSN { get; set; }
    }
}
