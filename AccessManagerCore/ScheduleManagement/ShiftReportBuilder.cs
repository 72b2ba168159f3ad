/*
 * Builds a shift attendance report in SQLite through one NHibernate session. The constructor first
 * creates the three report tables, once per session factory, using a static set under a lock.
 * CreateMainReport then rebuilds one main row per user, date and working shift from the shifts,
 * shift links, holidays and event logs. Each row records the first IN, the last OUT, late, early
 * and worked minutes, and a status. CopyLogs refills the IN and OUT detail tables from whatever
 * main rows exist, so it must run after CreateMainReport for the details to match the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;

namespace AccessManagerCore.ScheduleManagement
{
    /// <summary>
    /// Computes the shift report tables from the shifts, the users' shift links, the holidays and
    /// the event logs. A shift on a date runs from its start to its end time on that date (to the
    /// next day when the end is not after the start); the logs counted for it are those of its
    /// window, the shift widened on both sides by half of the off-shift time of the day.
    /// </summary>
    public class ShiftReportBuilder
    {
        /// <summary>
        /// Stored in Status: PRESENT when any IN or OUT log falls in the window, otherwise HOLIDAY
        /// on a holiday and ABSENT on any other day.
        /// </summary>
        public const string PRESENT = "PRESENT";
        public const string ABSENT = "ABSENT";
        public const string HOLIDAY = "HOLIDAY";

        /// <summary>
        /// Session factories whose database has already had the DDL run; shared by every instance
        /// and touched only under its own lock.
        /// </summary>
        private static readonly HashSet<ISessionFactory> s_ready = new HashSet<ISessionFactory>();
        /// <summary>
        /// IF NOT EXISTS lets the DDL run against a database that already has the tables without
        /// changing them.
        /// </summary>
        private static readonly string[] s_tables =
        {
            "CREATE TABLE IF NOT EXISTS timeatt_shift_report (ID INTEGER PRIMARY KEY AUTOINCREMENT, User_ID NVARCHAR(50), " +
            "Shift_ID INTEGER, Shift_Name NVARCHAR(100), Report_Date DATETIME, Shift_Start DATETIME, Shift_End DATETIME, " +
            "First_IN DATETIME, Last_OUT DATETIME, Late_Minutes INTEGER, Early_Minutes INTEGER, Work_Minutes INTEGER, Status NVARCHAR(20))",
            "CREATE TABLE IF NOT EXISTS timeatt_shift_report_in (ID INTEGER PRIMARY KEY AUTOINCREMENT, Report_ID INTEGER, " +
            "User_ID NVARCHAR(50), Report_Date DATETIME, Log_Time DATETIME, TerminalSN NVARCHAR(50))",
            "CREATE TABLE IF NOT EXISTS timeatt_shift_report_out (ID INTEGER PRIMARY KEY AUTOINCREMENT, Report_ID INTEGER, " +
            "User_ID NVARCHAR(50), Report_Date DATETIME, Log_Time DATETIME, TerminalSN NVARCHAR(50))"
        };

        /// <summary>
        /// The caller's session; every query and transaction of the instance goes through it.
        /// </summary>
        private readonly ISession m_session;

        public ShiftReportBuilder(ISession pSession)
        {
            m_session = pSession;
            EnsureTables(pSession);
        }

        /// <summary>Creates the report tables in a database that does not have them yet (once per session factory).</summary>
        public static void EnsureTables(ISession pSession)
        {
            // The lock makes the check, the DDL and the marking one step across threads.
            lock (s_ready)
            {
                // Keyed by factory, so later sessions from the same factory skip the DDL.
                if (s_ready.Contains(pSession.SessionFactory)) return;
                foreach (string ddl in s_tables) pSession.CreateSQLQuery(ddl).ExecuteUpdate();
                // Marked only after all three statements succeed; if one throws, the next call
                // tries again.
                s_ready.Add(pSession.SessionFactory);
            }
        }

        /// <summary>The window in which logs count for a shift running from pStart to pEnd.</summary>
        public static void Window(DateTime pStart, DateTime pEnd, out DateTime pFrom, out DateTime pTo)
        {
            // The pad is half of 24 hours minus the shift length, never negative. For example,
            // 09:00–17:00 is 8 hours, so the pad is 8 hours and the window runs from 01:00 to
            // 01:00 the next day. A shift of 24 hours or more gets no pad.
            TimeSpan pad = TimeSpan.FromTicks(Math.Max(0, (TimeSpan.FromDays(1) - (pEnd - pStart)).Ticks / 2));
            pFrom = pStart - pad;
            pTo = pEnd + pad;
        }

        private static bool WorksOn(EmployeeShiftMap pShift, DateTime pDate, bool pHoliday)
        {
            // On a holiday only Enable_HOL counts, whatever the weekday.
            if (pHoliday) return pShift.Enable_HOL;
            switch (pDate.DayOfWeek)
            {
                case DayOfWeek.Monday: return pShift.Enable_MON;
                case DayOfWeek.Tuesday: return pShift.Enable_TUE;
                case DayOfWeek.Wednesday: return pShift.Enable_WED;
                case DayOfWeek.Thursday: return pShift.Enable_THU;
                case DayOfWeek.Friday: return pShift.Enable_FRI;
                case DayOfWeek.Saturday: return pShift.Enable_SAT;
                // Sunday is the only day left for the default.
                default: return pShift.Enable_SUN;
            }
        }

        /// <summary>
        /// A positive BreakAmount wins over the break times. Otherwise a break that wraps past
        /// midnight gets a day added: 23:30 to 00:30 gives −23 hours plus 24, which is 60 minutes.
        /// </summary>
        private static int BreakMinutes(EmployeeShiftMap pShift)
        {
            if (!pShift.BreakEnable) return 0;
            if (pShift.BreakAmount > 0) return pShift.BreakAmount;
            if (pShift.BreakStart.HasValue && pShift.BreakEnd.HasValue)
            {
                TimeSpan span = pShift.BreakEnd.Value.TimeOfDay - pShift.BreakStart.Value.TimeOfDay;
                if (span < TimeSpan.Zero) span += TimeSpan.FromDays(1);
                return (int)span.TotalMinutes;
            }
            return 0;
        }

        /// <summary>
        /// Rebuilds the report rows of the users pUserIDs for the dates pFrom to pTo (whole days):
        /// their old rows (and counted logs) in that range are removed, then one row is made per
        /// shift of the user that works on the date.
        /// </summary>
        public void CreateMainReport(IEnumerable<string> pUserIDs, DateTime pFrom, DateTime pTo)
        {
            // Both ends are cut to whole days, and the last day is included.
            DateTime first = pFrom.Date, last = pTo.Date;
            // All shifts are loaded once for the whole run; ToDictionary throws if two shifts
            // share a ShiftID.
            Dictionary<int, EmployeeShiftMap> shifts = m_session.Query<EmployeeShiftMap>().ToList().ToDictionary(s => s.ShiftID);
            HashSet<DateTime> holidays = new HashSet<DateTime>();
            foreach (HolidayMap h in m_session.Query<HolidayMap>().ToList())
            {
                // Holiday rows whose year, month and day make no valid date are skipped.
                try { holidays.Add(new DateTime(h.year, h.mon, h.day)); }
                catch (ArgumentOutOfRangeException) { }
            }

            // One transaction covers all users, so nothing is committed if any step throws before
            // Commit.
            using (ITransaction tx = m_session.BeginTransaction())
            {
                // Distinct keeps a repeated user ID from being rebuilt twice in the same
                // transaction.
                foreach (string userID in pUserIDs.Distinct())
                {
                    // Old rows in the range and their detail logs are deleted first, so a rerun
                    // replaces the rows instead of adding duplicates.
                    foreach (EmpShiftReportMain old in m_session.Query<EmpShiftReportMain>()
                        .Where(r => r.UserID == userID && r.ReportDate >= first && r.ReportDate <= last).ToList())
                    {
                        DeleteLogs(old.ID);
                        m_session.Delete(old);
                    }

                    // Links to shifts that no longer exist are dropped. A user left with none
                    // keeps no rows in the range, since the deletes above have already run.
                    List<int> userShifts = m_session.Query<EmployeeShiftUsersMap>().Where(l => l.User_ID == userID)
                        .Select(l => l.ShiftID).ToList().Distinct().Where(shifts.ContainsKey).ToList();
                    if (userShifts.Count == 0) continue;

                    // Logs are fetched from the day before the first date up to the start of the
                    // day after the next one. This covers windows padded back into the previous
                    // day and overnight shifts ending the next day. For example, 22:00–06:00 on
                    // the last day has a 4-hour pad, so its window ends at 10:00 the next day.
                    DateTime logFrom = first.AddDays(-1), logTo = last.AddDays(2);
                    List<EventLogsMap> logs = m_session.Query<EventLogsMap>()
                        .Where(l => l.UserID == userID && l.LocalTimeStamps >= logFrom && l.LocalTimeStamps < logTo).ToList();

                    for (DateTime day = first; day <= last; day = day.AddDays(1))
                    {
                        bool holiday = holidays.Contains(day);
                        foreach (int shiftID in userShifts)
                        {
                            EmployeeShiftMap shift = shifts[shiftID];
                            if (!WorksOn(shift, day, holiday)) continue;
                            // A row is saved for every working shift on every day, even when the
                            // user was absent.
                            m_session.Save(MakeRow(userID, shift, day, holiday, logs));
                        }
                    }
                }
                tx.Commit();
            }
        }

        private static EmpShiftReportMain MakeRow(string pUserID, EmployeeShiftMap pShift, DateTime pDay, bool pHoliday, List<EventLogsMap> pLogs)
        {
            EmpShiftReportMain row = new EmpShiftReportMain();
            row.UserID = pUserID;
            row.ShiftID = pShift.ShiftID;
            row.ShiftName = pShift.ShiftName;
            row.ReportDate = pDay;
            // Only the time of day of the shift's start and end is used; their dates are ignored.
            row.ShiftStart = pDay + pShift.ShiftStart.TimeOfDay;
            row.ShiftEnd = pDay + pShift.ShiftEnd.TimeOfDay;
            // An end not after the start moves to the next day: 22:00–06:00 ends at 06:00 the next
            // day, and equal times give a 24-hour shift.
            if (row.ShiftEnd <= row.ShiftStart) row.ShiftEnd = row.ShiftEnd.AddDays(1);

            DateTime from, to;
            Window(row.ShiftStart, row.ShiftEnd, out from, out to);
            // Both bounds are inclusive, and adjacent days' windows meet, so a log on the boundary
            // can count for both days.
            List<EventLogsMap> inWindow = pLogs.Where(l => l.LocalTimeStamps >= from && l.LocalTimeStamps <= to).ToList();
            // Casting to a nullable type makes Min and Max return null instead of throwing when
            // there are no IN or OUT logs.
            row.FirstIN = inWindow.Where(l => IsIn(l)).Select(l => (DateTime?)l.LocalTimeStamps).Min();
            row.LastOUT = inWindow.Where(l => IsOut(l)).Select(l => (DateTime?)l.LocalTimeStamps).Max();

            // Grace only decides whether the user is late; the minutes count from the shift start.
            // With a 5-minute grace, an IN at 09:12 is 12 minutes late and an IN at 09:04 is not
            // late.
            if (row.FirstIN.HasValue && row.FirstIN.Value > row.ShiftStart.AddMinutes(pShift.Grace_Start))
                row.LateMinutes = (int)(row.FirstIN.Value - row.ShiftStart).TotalMinutes;
            if (row.LastOUT.HasValue && row.LastOUT.Value < row.ShiftEnd.AddMinutes(-pShift.Grace_End))
                row.EarlyMinutes = (int)(row.ShiftEnd - row.LastOUT.Value).TotalMinutes;
            // Worked minutes are OUT minus IN minus the break, never below zero. For example,
            // 09:12 to 17:30 is 498 minutes, less a 60-minute break gives 438.
            if (row.FirstIN.HasValue && row.LastOUT.HasValue && row.LastOUT.Value > row.FirstIN.Value)
                row.WorkMinutes = Math.Max(0, (int)(row.LastOUT.Value - row.FirstIN.Value).TotalMinutes - BreakMinutes(pShift));

            if (row.FirstIN.HasValue || row.LastOUT.HasValue) row.Status = PRESENT;
            else row.Status = pHoliday ? HOLIDAY : ABSENT;
            return row;
        }

        public static bool IsIn(EventLogsMap pLog)
        {
            // The EventID is matched case-insensitively against the enum's name.
            return string.Equals(pLog.EventID, TRIGGERTYPE.IN.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsOut(EventLogsMap pLog)
        {
            return string.Equals(pLog.EventID, TRIGGERTYPE.OUT.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Runs inside the caller's transaction and removes the detail rows of one report row.
        /// </summary>
        private void DeleteLogs(int pReportID)
        {
            foreach (EmpShiftReportLogsIN row in m_session.Query<EmpShiftReportLogsIN>().Where(r => r.ReportID == pReportID).ToList())
                m_session.Delete(row);
            foreach (EmpShiftReportLogsOUT row in m_session.Query<EmpShiftReportLogsOUT>().Where(r => r.ReportID == pReportID).ToList())
                m_session.Delete(row);
        }

        /// <summary>
        /// Refills the IN and OUT log tables: for every report row, the user's IN and OUT logs in
        /// the window of its shift.
        /// </summary>
        public void CopyLogs()
        {
            // Both detail tables are emptied completely, then refilled for every report row of
            // every user, all in one transaction.
            using (ITransaction tx = m_session.BeginTransaction())
            {
                foreach (EmpShiftReportLogsIN row in m_session.Query<EmpShiftReportLogsIN>().ToList()) m_session.Delete(row);
                foreach (EmpShiftReportLogsOUT row in m_session.Query<EmpShiftReportLogsOUT>().ToList()) m_session.Delete(row);
                foreach (EmpShiftReportMain main in m_session.Query<EmpShiftReportMain>().ToList())
                {
                    DateTime from, to;
                    Window(main.ShiftStart, main.ShiftEnd, out from, out to);
                    string user = main.UserID;
                    // Ordering by time saves each row's detail logs in time order.
                    foreach (EventLogsMap log in m_session.Query<EventLogsMap>()
                        .Where(l => l.UserID == user && l.LocalTimeStamps >= from && l.LocalTimeStamps <= to)
                        .OrderBy(l => l.LocalTimeStamps).ToList())
                    {
                        // Logs that are neither IN nor OUT are not copied.
                        if (IsIn(log))
                        {
                            EmpShiftReportLogsIN row = new EmpShiftReportLogsIN();
                            row.ReportID = main.ID; row.UserID = user; row.ReportDate = main.ReportDate;
                            row.LogTime = log.LocalTimeStamps; row.TerminalSN = log.TerminalSN;
                            m_session.Save(row);
                        }
                        else if (IsOut(log))
                        {
                            EmpShiftReportLogsOUT row = new EmpShiftReportLogsOUT();
                            row.ReportID = main.ID; row.UserID = user; row.ReportDate = main.ReportDate;
                            row.LogTime = log.LocalTimeStamps; row.TerminalSN = log.TerminalSN;
                            m_session.Save(row);
                        }
                    }
                }
                tx.Commit();
            }
        }
    }
}
