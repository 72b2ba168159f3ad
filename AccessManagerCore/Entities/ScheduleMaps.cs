using System;
using System.Collections.Generic;

namespace AccessManagerCore
{
    /// <summary>A holiday date (table access_holiday). holidayID is assigned by the program.</summary>
    public class HolidayMap
    {
        public virtual int holidayID { get; set; }
        public virtual int day { get; set; }
        public virtual int mon { get; set; }
        public virtual int year { get; set; }
        public virtual string descriptions { get; set; }
    }

    /// <summary>
    /// A bell ring of a terminal: Day is the weekday number (0 Sunday .. 7 holiday), Time the
    /// minute of the day, Duration the seconds.
    /// </summary>
    public class BellScheduleMap
    {
        public virtual int BellSchedID { get; set; }
        public virtual string TerminalID { get; set; }
        public virtual int Day { get; set; }
        public virtual int Time { get; set; }
        public virtual int Duration { get; set; }
        public virtual bool Bell { get; set; }
        public virtual bool Buzzer { get; set; }
    }

    /// <summary>
    /// One half-hour slot of a terminal's door schedule: DoorSession is the slot number over the
    /// eight days (day * 48 + slot, 0..383), DoorStatus "66" for open and "0" for closed.
    /// </summary>
    public class DoorScheduleMap
    {
        public virtual int ID { get; set; }
        public virtual string TerminalID { get; set; }
        public virtual int DoorSession { get; set; }
        public virtual string DoorStatus { get; set; }
    }

    /// <summary>A work shift (table timeatt_shifts) with its break and its time roundings.</summary>
    public class EmployeeShiftMap
    {
        public virtual int ShiftID { get; set; }
        public virtual string ShiftName { get; set; }
        public virtual string ShiftDesc { get; set; }
        public virtual DateTime ShiftStart { get; set; }
        public virtual DateTime ShiftEnd { get; set; }
        public virtual int Grace_Start { get; set; }
        public virtual int Grace_End { get; set; }
        public virtual bool Enable_MON { get; set; }
        public virtual bool Enable_TUE { get; set; }
        public virtual bool Enable_WED { get; set; }
        public virtual bool Enable_THU { get; set; }
        public virtual bool Enable_FRI { get; set; }
        public virtual bool Enable_SAT { get; set; }
        public virtual bool Enable_SUN { get; set; }
        public virtual bool Enable_HOL { get; set; }
        public virtual bool BreakEnable { get; set; }
        public virtual DateTime? BreakStart { get; set; }
        public virtual DateTime? BreakEnd { get; set; }
        public virtual int BreakAmount { get; set; }
        public virtual ISet<EmployeeShiftTimeRounding> TimeRoundings { get; set; } = new HashSet<EmployeeShiftTimeRounding>();

        /// <summary>
        /// Adds a rounding of pRounding's TimeRounding_ID to this shift, unless the shift already
        /// has one.
        /// </summary>
        public virtual void addTimeRounding(EmployeeShiftTimeRounding pRounding)
        {
            foreach (EmployeeShiftTimeRounding tr in TimeRoundings)
            {
                if (tr.TimeRounding_ID == pRounding.TimeRounding_ID)
                {
                    return;
                }
            }
            EmployeeShiftTimeRounding copy = new EmployeeShiftTimeRounding();
            copy.TimeRounding_ID = pRounding.TimeRounding_ID;
            copy.EmployeeShiftMap = this;
            TimeRoundings.Add(copy);
        }
    }

    /// <summary>A time rounding rule of a shift (table timeatt_shifts_round).</summary>
    public class EmployeeShiftTimeRounding
    {
        public virtual int ID { get; set; }
        public virtual int TimeRounding_ID { get; set; }
        public virtual EmployeeShiftMap EmployeeShiftMap { get; set; }
    }

    /// <summary>A user on a shift.</summary>
    public class EmployeeShiftUsersMap
    {
        public virtual int ID { get; set; }
        public virtual int ShiftID { get; set; }
        public virtual string User_ID { get; set; }
        public virtual int ParentID { get; set; }
    }

    /// <summary>A user on a shift as the shift manager's client sees it.</summary>
    public class EmployeeShift
    {
        public EmployeeShift() { }

        public EmployeeShift(EmployeeShiftUsersMap pUserShift)
        {
            ShiftID = pUserShift.ShiftID;
            UserID = pUserShift.User_ID;
            ParentID = pUserShift.ParentID;
        }

        public int ShiftID { get; set; }
        public string UserID { get; set; }
        public int ParentID { get; set; }
    }
}
