using System;

namespace AccessManagerCore
{
    /// <summary>
    /// Filter for UserDAO queries. Null or empty strings and null or non-positive IDs do not filter.
    /// userIDField matches exactly, partialUserIDField and the name fields match as a prefix.
    /// A positive pageSize returns page pageIndex (0-based) of the users ordered by UserID.
    /// </summary>
    public class UsersCriteria
    {
        public string userIDField;
        public string partialUserIDField;
        public string lastNameField;
        public string firstNameField;
        public string otherNameField;
        public int? departmentIDField;
        public int? groupIDField;
        public int? shiftIDField;
        public int pageSize;
        public int pageIndex;
    }

    /// <summary>Filter for HolidayDAO.getHolidayWithCriteria; a null ID returns every holiday.</summary>
    public class HolidayCriteria
    {
        public int? holidayIDField;
    }

    /// <summary>Filter for GroupDAO.getGroupsByCriteria; each value filters only when its flag is set.</summary>
    public class GroupsCriteria
    {
        public int DepartmentID;
        public bool SearchByDeptID;
        public int GroupID;
        public bool SearchByGroupID;
    }

    /// <summary>Which shift-report rows ShiftDAO returns: one user (or all when empty) and a date range.</summary>
    public class ShiftRepCriteria
    {
        public string UserID;
        public DateTime FromDate;
        public DateTime ToDate;
    }

    /// <summary>Which user-to-shift links ShiftDAO returns; a ShiftID of 0 or less returns all.</summary>
    public class ShiftUserCriteria
    {
        public int ShiftID;
    }

    /// <summary>How getEventLogsCriteria.LogID is applied.</summary>
    public enum FILTERQUANTIFIER
    {
        /// <summary>The newest pageSize logs whose ID is above LogID.</summary>
        TOP_LAST
    }

    /// <summary>Filter for EventLogsDAO.getEventLogs.</summary>
    public class getEventLogsCriteria
    {
        public int LogID;
        public FILTERQUANTIFIER FilterQuantifier;
        public int pageSize;
    }
}
