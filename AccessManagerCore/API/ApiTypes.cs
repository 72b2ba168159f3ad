using System;
using System.Collections.Generic;
using System.Linq;
using AccessManagerCore;

namespace AMS.API
{
    public enum SVC_RESPONSE_STATUS
    {
        SUCCESS,
        ERROR,
        SESSION_INVALID,
        INVALID_SESSION,
        SESSION_EXPIRED,
        TIMEOUT
    }

    /// <summary>Outcome of an API call: a status and a message (the session ID after a login).</summary>
    public class SvcRepsonse
    {
        public SVC_RESPONSE_STATUS ResponseStatus;
        public string Message;
    }

    /// <summary>Which Employee fields an update copies onto the stored user.</summary>
    public class UpdateCriteria
    {
        public bool Name;
        public bool Card;
        public bool Active;
        public bool ExpiryDate;
        public bool Departments;
    }

    /// <summary>A user as the employee API sends and receives it.</summary>
    public class Employee
    {
        public string UserID;
        public string FirstName;
        public string LastName;
        public string OtherName;
        public string CardSN;
        public bool Active;
        public DateTime? ExpiryDate;
        public int[] DepartmentIDs;
        public UpdateCriteria UpdateCriteria = new UpdateCriteria();

        public Employee() { }

        public Employee(UserMap pUser)
        {
            UserID = pUser.UserID;
            FirstName = pUser.FirstName;
            LastName = pUser.LastName;
            OtherName = pUser.OtherName;
            CardSN = pUser.CardSN;
            Active = pUser.Active;
            ExpiryDate = pUser.ExpiryDate;
            DepartmentIDs = pUser.UserDeptMap.Select(d => d.DeptID).ToArray();
        }

        /// <summary>Copies the fields selected by UpdateCriteria onto pUser.</summary>
        public void UpdateUserMapProps(ref UserMap pUser)
        {
            UpdateCriteria crit = UpdateCriteria ?? new UpdateCriteria();
            if (crit.Name)
            {
                pUser.FirstName = FirstName ?? "";
                pUser.LastName = LastName ?? "";
                pUser.OtherName = OtherName ?? "";
            }
            if (crit.Card) pUser.CardSN = CardSN ?? "";
            if (crit.Active) pUser.Active = Active;
            if (crit.ExpiryDate) pUser.ExpiryDate = ExpiryDate;
            if (crit.Departments && DepartmentIDs != null)
            {
                pUser.RemoveAllDept();
                foreach (int id in DepartmentIDs) pUser.AddDept(new UserDeptMap(id));
            }
        }
    }

    /// <summary>Filter and page of the employee list; a PageSize of 0 returns every match.</summary>
    public class getEmployeeCriteria
    {
        public string UserID;
        public string FirstName;
        public string LastName;
        public int? DepartmentID;
        public int PageIndex;
        public int PageSize;

        public UsersCriteria generateUsersCriteria()
        {
            UsersCriteria crit = new UsersCriteria();
            crit.userIDField = UserID;
            crit.firstNameField = FirstName;
            crit.lastNameField = LastName;
            crit.departmentIDField = DepartmentID;
            crit.pageIndex = PageIndex;
            crit.pageSize = PageSize;
            return crit;
        }
    }

    public class Department
    {
        public int DepartmentID;
        public string DepartmentName;
        public string DepartmentDesc;

        public Department() { }

        public Department(DepartmentMap pDept)
        {
            DepartmentID = pDept.DepartmentID;
            DepartmentName = pDept.DepartmentName;
            DepartmentDesc = pDept.DepartmentDesc;
        }
    }

    /// <summary>An access group in the API's access group calls, which carry no group data yet.</summary>
    public class AccessGroup
    {
    }

    /// <summary>One event log row as the API returns it.</summary>
    public class Event_Log
    {
        public int LogID;
        public string UserID;
        public string TerminalSN;
        public string EventID;
        public DateTime LocalTimeStamp;

        public Event_Log() { }

        public Event_Log(EventLogsMap pLog)
        {
            LogID = pLog.ID;
            UserID = pLog.UserID;
            TerminalSN = pLog.TerminalSN;
            EventID = pLog.EventID;
            LocalTimeStamp = pLog.LocalTimeStamps;
        }
    }

    /// <summary>Event log filter: logs after LastLogID, for one user and/or terminal, within a time range.</summary>
    public class getEvent_LogCritera
    {
        public int LastLogID;
        public string UserID;
        public string TerminalSN;
        public DateTime? FromDate;
        public DateTime? ToDate;
        public int MaxRows;
    }
}
