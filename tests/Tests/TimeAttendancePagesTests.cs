/*
 * Drives each time-attendance page through a browser from the shared fixture: it opens a page,
 * posts a button click with form fields, then checks both the rendered text and the database rows
 * behind it. AddShift, AddGroup and AddType create their records through the pages themselves and
 * read back the generated IDs, which later steps post as drop-down values. AddUser inserts
 * directly and only when the user is missing. InRow digs control names and postback arguments out
 * of grid HTML, so tests can act on a row found by its text. Report tests insert rows into the
 * report tables and then search them by date range.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // The time-attendance jobs, each from its page (DorleVan) through PageHost and the SQL Server stand-in.
    [Collection("Pages")]
    public class TimeAttendancePagesTests
    {
        /// <summary>
        /// One fixture instance is shared by every test in the "Pages" collection, so rows written
        /// by one test stay visible to the others; each test uses its own names and user IDs.
        /// </summary>
        readonly PagesFixture app;

        /// <summary>
        /// xUnit passes the collection's fixture in here.
        /// </summary>
        public TimeAttendancePagesTests(PagesFixture app) { this.app = app; }

        [Fact]
        public void ShiftWithBreakAndRoundingIsAddedAndListed()
        {
            // Only Monday and Tuesday are checked. The break length "01:00" is stored as 60
            // minutes, and txtBreak1 "07" becomes Mid_Point 7, as the assertion below shows.
            Browser page = app.Browser().Get("/DorleVan/frmShift.aspx").Click("btnAdd", "txtShiftName", "12Day", "chkDayMon", "on", "chkDayTue", "on",
                "ddlStartTimeHour", "08", "ddlEndHour", "17", "txtStartGrace", "05", "txtEndGrace", "10",
                "ddlBreakStartHour", "12", "ddlBreakEndHour", "13", "txtBreakLength", "01:00",
                "rblTimeRoundType1", "1", "txtFrom1", "07:30", "txtTo1", "08:00", "ddlAmount1", "15", "txtBreak1", "07");
            Assert.Contains("Shift [12Day] has been added successfully", page.Text);
            // The listed row prints the grace values without the leading zero: "05" shows as 5 and
            // "10" as 10.
            Assert.Contains("12Day 08:00 17:00 5 10", page.Text);
            // Round_ID = 1 picks the first rounding rule, the one filled from the "1"-suffixed
            // fields.
            DataRow shift = app.Query("SELECT s.Shift_Mon, s.Shift_Wed, strftime('%H:%M', s.Shift_Start), b.Break_Length, strftime('%H:%M', r.Round_FromDT), r.Round_Type, r.Round_Amount, r.Mid_Point "
                + "FROM timeatt_shifts s JOIN timeatt_shifts_break b ON b.Shift_ID = s.Shift_ID JOIN timeatt_shifts_round r ON r.Shift_ID = s.Shift_ID AND r.Round_ID = 1 WHERE s.Shift_Name = @p0", "12Day").Rows[0];
            // Reading left to right: Monday true and Wednesday false, start 08:00, break 60
            // minutes, rounding from 07:30, type 1, amount 15 and mid point 7.
            Assert.Equal("True False 08:00 60 07:30 1 15 7", string.Join(" ", shift.ItemArray));
        }

        [Fact]
        public void ShiftIsEditedFromTheList()
        {
            AddShift("12Edit");
            Browser page = app.Browser().Get("/DorleVan/frmEditShift.aspx");
            // Posting the grid's Select$n argument for the row holding the shift loads that shift
            // into the form, which btnUpdate then saves.
            page.PostBack("gvShift", InRow(page, "12Edit", @"Select\$\d+"));
            // Fields not posted keep what AddShift stored. The list therefore still shows end
            // 17:00 and start grace 0, while "00:45" is saved as 45 minutes.
            page.Click("btnUpdate", "txtShiftName", "12Night", "ddlStartTimeHour", "20", "txtEndGrace", "15", "txtBreakLength", "00:45");
            Assert.Contains("Shift [12Night] has been updated successfully", page.Text);
            Assert.Contains("12Night 20:00 17:00 0 15", page.Text);
            DataRow shift = app.Query("SELECT strftime('%H:%M', s.Shift_Start), s.End_Grace, b.Break_Length FROM timeatt_shifts s JOIN timeatt_shifts_break b ON b.Shift_ID = s.Shift_ID WHERE s.Shift_Name = @p0", "12Night").Rows[0];
            Assert.Equal("20:00 15 45", string.Join(" ", shift.ItemArray));
        }

        [Fact]
        public void ShiftRatesAreSavedAndListed()
        {
            // Rate type 1201 is inserted only when absent, so a repeated run adds no second row
            // with that ID.
            if (app.Query("SELECT * FROM timeatt_misctype WHERE Misc_ID = 'rtp' AND Misc_TypeID = 1201").Rows.Count == 0)
                app.Query("INSERT INTO timeatt_misctype (Misc_ID, Misc_TypeID, Misc_Type) VALUES ('rtp', 1201, @p0)", "12Normal");
            string shiftID = AddShift("12Rate");
            // The drop-down postback picks the new shift before the basic rate is saved against
            // it.
            Browser page = app.Browser().Get("/DorleVan/frmShiftRate.aspx").PostBack("ddlShiftID", "", "ddlShiftID", shiftID)
                .Click("btnUpdateBasicRate", "ddlBasicRateType", "1201", "txtBasicRate", "12.5", "chkDayMon", "on");
            Assert.Contains("Basic rate is updated successfully", page.Text);
            Assert.Contains("12Rate Monday 12Normal 12.5", page.Text);
            // Overtime here is a rate of 1.5 for a duration of 2 hours, added to the same shift
            // and rate type.
            page.Click("btnAddOvertimeRate", "ddlOvertimeRateType", "1201", "txtOvertimeRate", "1.5", "txtOvertimeHour", "2");
            Assert.Contains("Late Overtime Rate is added successfully", page.Text);
            Assert.Contains("12Rate 12Normal 1.5 2", page.Text);
            // Ordering by SID lists rows in insertion order: the basic rate (category 1, duration
            // 0) comes first, then the overtime rate (category 2, duration 2).
            DataTable rates = app.Query("SELECT Order_Sh_Day_ID, RateCategory, Shift_Rate, Duration FROM timeatt_shifts_rate WHERE Shift_ID = @p0 ORDER BY SID", shiftID);
            Assert.Equal(new[] { "1 1 12.5 0", "1 2 1.5 2" }, rates.Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));
        }

        /// <summary>
        /// Adds a Monday shift from 08 to 17 with a 12-13 break, then returns its ID as text, the
        /// form drop-downs expect. If a shift of that name already exists, the page refuses the add
        /// and the lookup returns the existing ID.
        /// </summary>
        string AddShift(string name)
        {
            app.Browser().Get("/DorleVan/frmShift.aspx").Click("btnAdd", "txtShiftName", name, "chkDayMon", "on",
                "ddlStartTimeHour", "08", "ddlEndHour", "17", "ddlBreakStartHour", "12", "ddlBreakEndHour", "13", "txtBreakLength", "01:00");
            // Rows[0] throws when no shift of that name was stored.
            return app.Query("SELECT Shift_ID FROM timeatt_shifts WHERE Shift_Name = @p0", name).Rows[0][0].ToString();
        }

        // What pattern finds in the grid row that shows text: a command's argument (Select$2), a check box's name.
        static string InRow(Browser page, string text, string pattern)
        {
            // Singleline lets .*? cross line breaks, and the lazy match stops at the first </tr>,
            // so each match is one row. The first row containing the text wins, and the pattern's
            // first match in it is returned, or an empty string if it has none.
            foreach (Match row in Regex.Matches(page.Html, "<tr.*?</tr>", RegexOptions.Singleline))
                if (row.Value.Contains(text)) return Regex.Match(row.Value, pattern).Value;
            // Reached only when no row contains the text.
            throw new ArgumentException(text + " not listed on " + page.Path);
        }

        [Fact]
        public void GroupIsAddedWithItsSchedule()
        {
            Browser page = app.Browser().Get("/DorleVan/frmEmp_Grp.aspx").Click("btnAdd", "txtGroupName", "12Office", "txtDescription", "12 office staff");
            Assert.Contains("Employee group type [12Office] has been added successfully", page.Text);
            Assert.Contains("12Office 12 office staff", page.Text);
            string groupID = app.Query("SELECT EmpGroup_ID FROM timeatt_empgroup WHERE Emp_Group = @p0", "12Office").Rows[0][0].ToString();
            string shiftID = AddShift("12Sched");
            page = app.Browser().Get("/DorleVan/frmEmpGrp_Sch.aspx").PostBack("ddlGroupType", "", "ddlGroupType", groupID);
            // The pattern matches a check box name ending in $chkGridview, such as
            // gv$ctl02$chkGridview. Posting "on" for it ticks that shift's box before btnAssign.
            page.Click("btnAssign", InRow(page, "12Sched", @"[\w$]+\$chkGridview"), "on");
            Assert.Contains("Group [12Office]'s schedule is updated successfully", page.Text);
            // The schedule table links the group to exactly the shift that was ticked.
            Assert.Equal(shiftID, app.Query("SELECT Shift_ID FROM timeatt_empgroup_sch WHERE EmpGroup_ID = @p0", groupID).Rows[0][0].ToString());
        }

        [Fact]
        public void EmployeeTypeIsAddedAndListed()
        {
            Browser page = app.Browser().Get("/DorleVan/frmEmp_Type.aspx").Click("btnAdd", "txtEmployeeType", "12Contract", "txtDescription", "12 contract staff");
            Assert.Contains("Employee type [12Contract] has been added successfully", page.Text);
            Assert.Contains("12Contract 12 contract staff", page.Text);
            Assert.Equal("12 contract staff", app.Query("SELECT EmpTypeDesc FROM timeatt_emptype WHERE EmpTypeName = @p0", "12Contract").Rows[0][0]);
        }

        [Fact]
        public void EmployeeDetailIsEntered()
        {
            AddUser("D1201", "Ann");
            // Group and type are created through their pages so their generated IDs can be posted
            // as drop-down values.
            string groupID = AddGroup("12Shop"), typeID = AddType("12Part");
            Browser page = app.Browser().Get("/DorleVan/frmEmpUser.aspx")
                .Click("btnSubmit", "ddlUserID", "D1201", "txtEmployeeNo", "E1201", "ddlGroupType", groupID, "ddlEmpoyeeType", typeID);
            Assert.Contains("Employee details of User ID [D1201] has been added successfully", page.Text);
            Assert.Contains("D1201 Ann E1201 12Shop 12Part", page.Text);
            Assert.Equal("E1201 " + groupID + " " + typeID, string.Join(" ", app.Query("SELECT EmpNo, EmpGroup_ID, Emp_Type FROM timeatt_useremp WHERE User_ID = @p0", "D1201").Rows[0].ItemArray));
        }

        [Fact]
        public void EmployeesAreAssignedGroupAndType()
        {
            AddUser("D1202", "Bob");
            // The employee is first entered without a group or type, so the assignment page below
            // is what sets them.
            app.Browser().Get("/DorleVan/frmEmpUser.aspx").Click("btnSubmit", "ddlUserID", "D1202", "txtEmployeeNo", "E1202");
            string groupID = AddGroup("12Store"), typeID = AddType("12Temp");
            // Searching by employee number lists the employee's row, which carries the check box
            // used next.
            Browser page = app.Browser().Get("/DorleVan/frmEmp_GrpType.aspx").Click("btnSearch", "txtEmployeeNo", "E1202");
            page.Click("btnAssign", InRow(page, "D1202", @"[\w$]+\$chkGridview"), "on", "ddlAssignGroupType", groupID, "ddlAssignEmpoyeeType", typeID);
            Assert.Contains("Group type or employee type are assigned successfully", page.Text);
            Assert.Contains("D1202 Bob E1202 12Store 12Temp", page.Text);
            // Both columns now hold the assigned IDs rather than the values left by the first
            // entry.
            Assert.Equal(groupID + " " + typeID, string.Join(" ", app.Query("SELECT EmpGroup_ID, Emp_Type FROM timeatt_useremp WHERE User_ID = @p0", "D1202").Rows[0].ItemArray));
        }

        [Fact]
        public void LeaveTypeIsAddedAndANameAlreadyUsedIsRefused()
        {
            Browser page = app.Browser().Get("/DorleVan/frmLeaveTy.aspx").Click("btnAdd", "txtLeaveType", "12Annual", "txtDescription", "12 annual leave");
            Assert.Contains("Leave type [12Annual] has been added successfully", page.Text);
            Assert.Contains("12Annual 12 annual leave", page.Text);
            // Posting the same name again must be refused instead of adding or overwriting a row.
            page.Click("btnAdd", "txtLeaveType", "12Annual", "txtDescription", "again");
            Assert.Contains("Leave type [12Annual] is already exist in database", page.Text);
            // group_concat joins the descriptions of every row with this name. A result of just
            // the first description proves there is one row and it kept its text.
            Assert.Equal("12 annual leave", app.Query("SELECT group_concat(Description) FROM timeatt_leaveType WHERE Leave_Type = @p0", "12Annual").Rows[0][0]);
        }

        [Fact]
        public void LeaveIsAddedForAUser()
        {
            AddUser("D1203", "Cay");
            app.Browser().Get("/DorleVan/frmEmpUser.aspx").Click("btnSubmit", "ddlUserID", "D1203", "txtEmployeeNo", "E1203");
            app.Browser().Get("/DorleVan/frmLeaveTy.aspx").Click("btnAdd", "txtLeaveType", "12Sick", "txtDescription", "12 sick leave");
            string typeID = app.Query("SELECT Leave_TypeID FROM timeatt_leaveType WHERE Leave_Type = @p0", "12Sick").Rows[0][0].ToString();
            Browser page = app.Browser().Get("/DorleVan/frmEmp_Leave.aspx")
                .Click("btnAdd", "ddlUserID", "D1203", "txtFromDate", "2024-03-04", "txtToDate", "2024-03-05", "ddlLeaveType", typeID);
            Assert.Contains("Employee leave is added successfully", page.Text);
            Assert.Contains("D1203 E1203 Cay 2024-03-04", page.Text);
            // date() drops the time part, and one row is stored per day of the range: 2024-03-04
            // and 2024-03-05.
            DataTable leave = app.Query("SELECT date(Leave_Date), Leave_Type FROM timeatt_empLeave WHERE User_ID = @p0 ORDER BY Leave_Date", "D1203");
            Assert.Equal(new[] { "2024-03-04 " + typeID, "2024-03-05 " + typeID }, leave.Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));
            // Overlapping leave, not overwritten ("No"): only the days not stored yet are added.
            page.Click("btnAdd", "ddlUserID", "D1203", "txtFromDate", "2024-03-05", "txtToDate", "2024-03-06", "ddlLeaveType", typeID).Click("btnNo");
            // 2024-03-05 appears once, so the already stored day was kept and only 2024-03-06 was
            // added.
            Assert.Equal(new[] { "2024-03-04", "2024-03-05", "2024-03-06" },
                app.Query("SELECT date(Leave_Date) FROM timeatt_empLeave WHERE User_ID = @p0 ORDER BY Leave_Date", "D1203").Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void HolidaysAreAddedThenFoundAndRemoved()
        {
            // The holiday-type postback has to happen before btnAdd so the form posts with type 2
            // selected.
            Browser page = app.Browser().Get("/DorleVan/frmHolidays.aspx").PostBack("rblHolidayType", "", "rblHolidayType", "2")
                .Click("btnAdd", "txtFromDate", "2031-12-24", "txtToDate", "2031-12-26", "txtDescription", "12 Christmas", "chkAnnualHoliday", "on");
            Assert.Contains("Holiday is added successfully", page.Text);
            Assert.Contains("2031-12-24 2031-12-26 12 Christmas", page.Text);
            // One row is stored per day, so 24 to 26 December gives 3 rows. count(*) comes back as
            // a long, hence 3L.
            Assert.Equal(3L, app.Query("SELECT count(*) FROM timeatt_holidays WHERE Description = @p0 AND Annual_Holiday = 1", "12 Christmas").Rows[0][0]);
            // The duration counts both ends.
            Assert.Equal(3, Convert.ToInt32(app.Query("SELECT DISTINCT Duration FROM timeatt_holidays WHERE Description = @p0", "12 Christmas").Rows[0][0]));

            // The search range covers all of December, around the stored days.
            page = app.Browser().Get("/DorleVan/frmEditHolidays.aspx").Click("btnSearch", "txtFromDate", "2031-12-01", "txtToDate", "2031-12-31", "txtDescription", "12 Christmas");
            Assert.Contains("2031-12-24 2031-12-26 12 Christmas", page.Text);
            // The grid shows the holiday as one row spanning 24 to 26 December, and removing that
            // row deletes all three day rows.
            page.Click("btnRemove", InRow(page, "2031-12-24", @"[\w$]+\$chkGridview"), "on");
            Assert.Contains("Holidays are deleted successfully", page.Text);
            Assert.Equal(0L, app.Query("SELECT count(*) FROM timeatt_holidays WHERE Description = @p0", "12 Christmas").Rows[0][0]);
        }

        // The report pages read tables that SQL Server report procedures (not in this code) fill from
        // the event logs; the rows put there stand for that output.
        [Fact]
        public void FirstInLastOutReportShowsItsRows()
        {
            // A single row with ShiftID 0 and an 08:00 start is enough for the report to list.
            app.Query("INSERT INTO timeatt_report_FILO (UserID, EmpNo, UserFirstName, ShiftID, ShiftStartDateTime) VALUES (@p0, @p1, @p2, 0, @p3)", "D1204", "E1204", "12Dan", "2030-05-06 08:00:00");
            Browser page = app.Browser().Get("/DorleVan/rptFILO.aspx").Click("btnSearch", "txtFromDate", "2030-05-06", "txtToDate", "2030-05-06");
            // The date-time is rendered with a 12-hour clock, so 08:00:00 shows as 8:00:00 AM.
            Assert.Contains("D1204 E1204 12Dan 0 2030-05-06 8:00:00 AM", page.Text);
        }

        [Fact]
        public void InOutDetailReportShowsItsRows()
        {
            // TimeOut 17:10 is expected to render as 5:10:00 PM.
            app.Query("INSERT INTO timeatt_report_InOutDetail (UserID, EmpNo, UserFirstName, TimeIn, TimeOut) VALUES (@p0, @p1, @p2, @p3, @p4)", "D1205", "E1205", "12Eve", "2030-05-08 08:05:00", "2030-05-08 17:10:00");
            Browser page = app.Browser().Get("/DorleVan/rptIODt.aspx").Click("btnSearch", "txtFromDate", "2030-05-08", "txtToDate", "2030-05-08");
            // RowDate and SortDateTime are computed by the query from TimeIn.
            Assert.Contains("D1205 E1205 12Eve 2030-05-08 8:05:00 AM 2030-05-08 5:10:00 PM 2030-05-08 12:00:00 AM 2030-05-08 8:05:00 AM", page.Text);
        }

        [Fact]
        public void InOutAttendanceReportShowsItsRows()
        {
            app.Query("INSERT INTO timeatt_report_InOutDetail (UserID, EmpNo, UserFirstName, TimeIn, TimeOut) VALUES (@p0, @p1, @p2, @p3, @p4)", "D1206", "E1206", "12Fay", "2030-05-09 08:05:00", "2030-05-09 17:10:00");
            Browser page = app.Browser().Get("/DorleVan/rptIOAtt.aspx").Click("btnSearch", "txtFromDate", "2030-05-09", "txtToDate", "2030-05-09");
            // The same table feeds this report, which shows the computed row date (midnight) but
            // not the sort time.
            Assert.Contains("D1206 E1206 12Fay 2030-05-09 8:05:00 AM 2030-05-09 5:10:00 PM 2030-05-09 12:00:00 AM", page.Text);
        }

        [Fact]
        public void AbsentPresentReportShowsItsRows()
        {
            // ReportDate is stored at midnight, so it renders as 12:00:00 AM next to the day name
            // and status.
            app.Query("INSERT INTO timeatt_report_AbsentPresent (UserID, EmpNo, UserFirstName, ReportDate, ReportDay, Status) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", "D1207", "E1207", "12Gus", "2030-05-10 00:00:00", "Friday", "Absent");
            Browser page = app.Browser().Get("/DorleVan/rptAbsPre.aspx").Click("btnSearch", "txtFromDate", "2030-05-10", "txtToDate", "2030-05-10");
            Assert.Contains("D1207 E1207 12Gus 2030-05-10 12:00:00 AM Friday Absent", page.Text);
        }

        [Fact]
        public void LateReportShowsItsRows()
        {
            app.Query("INSERT INTO timeatt_report_FILO (UserID, EmpNo, UserFirstName, ShiftID, ShiftStartDateTime) VALUES (@p0, @p1, @p2, 0, @p3)", "D1208", "E1208", "12Hal", "2030-05-13 08:00:00");
            // The late report reads the same FILO table as the first-in-last-out report, and shows
            // the row in the same form.
            Browser page = app.Browser().Get("/DorleVan/rptLate.aspx").Click("btnSearch", "txtFromDate", "2030-05-13", "txtToDate", "2030-05-13");
            Assert.Contains("D1208 E1208 12Hal 0 2030-05-13 8:00:00 AM", page.Text);
        }

        [Fact]
        public void ShiftRulesRefuseInput()
        {
            // Posting only a name leaves every day box unticked.
            Browser page = app.Browser().Get("/DorleVan/frmShift.aspx").Click("btnAdd", "txtShiftName", "12NoDay");
            Assert.Contains("Please select at least a day for the new shift", page.Text);
            // The name is 18 characters, over the 15 allowed, so the length rule fires even though
            // a day is ticked.
            page.Click("btnAdd", "txtShiftName", "12ShiftNameTooLong", "chkDayFri", "on");
            Assert.Contains("Shift name [12ShiftNameTooLong] cannot be more than 15 characters", page.Text);
            AddShift("12Twice");
            page.Click("btnAdd", "txtShiftName", "12Twice", "chkDayFri", "on");
            Assert.Contains("Shift name [12Twice] is already exist in database", page.Text);
            // Only the one shift added through AddShift was stored; the three refused posts left
            // no rows.
            Assert.Equal(1L, app.Query("SELECT count(*) FROM timeatt_shifts WHERE Shift_Name IN ('12NoDay', '12ShiftNameTooLong', '12Twice')").Rows[0][0]);
        }

        [Fact]
        public void ReportDatesAreChecked()
        {
            // A from date after the to date is refused first.
            Browser page = app.Browser().Get("/DorleVan/rptLate.aspx").Click("btnSearch", "txtFromDate", "2030-05-13", "txtToDate", "2030-05-01");
            Assert.Contains("From date cannot be greater than To date", page.Text);
            // January 1 to May 1 spans four months, over the three allowed.
            page.Click("btnSearch", "txtFromDate", "2030-01-01", "txtToDate", "2030-05-01");
            Assert.Contains("Date duration should not be more than 3 months", page.Text);
            // An empty from date triggers the required-field message.
            page.Click("btnSearch", "txtFromDate", "", "txtToDate", "2030-05-01");
            Assert.Contains("Both 'From date' and 'To date' must be filled in", page.Text);
        }

        void AddUser(string id, string firstName)
        {
            // The insert is skipped when the user exists, so repeated runs do not collide on
            // User_ID. Last and other names are empty, and the user is active.
            if (app.Query("SELECT User_ID FROM access_user WHERE User_ID = @p0", id).Rows.Count == 0)
                app.Query("INSERT INTO access_user (User_ID, User_FirstName, User_LastName, User_OtherName, User_active) VALUES (@p0, @p1, '', '', 1)", id, firstName);
        }

        string AddGroup(string name)
        {
            // The description is the name plus " staff". The lookup reads back the ID the page
            // generated.
            app.Browser().Get("/DorleVan/frmEmp_Grp.aspx").Click("btnAdd", "txtGroupName", name, "txtDescription", name + " staff");
            return app.Query("SELECT EmpGroup_ID FROM timeatt_empgroup WHERE Emp_Group = @p0", name).Rows[0][0].ToString();
        }

        string AddType(string name)
        {
            // Works like AddGroup, against the employee-type page and table.
            app.Browser().Get("/DorleVan/frmEmp_Type.aspx").Click("btnAdd", "txtEmployeeType", name, "txtDescription", name + " staff");
            return app.Query("SELECT EmpTypeID FROM timeatt_emptype WHERE EmpTypeName = @p0", name).Rows[0][0].ToString();
        }
    }
}
