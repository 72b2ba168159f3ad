using System;

namespace AccessManagerCore
{
    /// <summary>
    /// A sync flag of a terminal: what the terminal is to ask for next (syncType holds a
    /// syncType value), set at SyncTime.
    /// </summary>
    public class TerminalSyncMap
    {
        public virtual int ID { get; set; }
        public virtual string TerminalID { get; set; }
        public virtual int syncType { get; set; }
        public virtual DateTime SyncTime { get; set; }
    }

    /// <summary>A user change queued for a terminal; Status is NEW, UPDATE or DELETE.</summary>
    public class UserSyncMap
    {
        public virtual int ID { get; set; }
        public virtual string TerminalID { get; set; }
        public virtual string UserID { get; set; }
        public virtual string Status { get; set; }
    }

    /// <summary>A department change queued for a terminal; Status is NEW, UPDATE or DELETE.</summary>
    public class DepartmentSyncMap
    {
        public virtual int ID { get; set; }
        public virtual string TerminalID { get; set; }
        public virtual int DepartmentID { get; set; }
        public virtual string Status { get; set; }
    }

    /// <summary>A holiday change queued for a terminal; Status is NEW, UPDATE or DELETE.</summary>
    public class HolidaySyncMap
    {
        public virtual int ID { get; set; }
        public virtual string TerminalID { get; set; }
        public virtual int holidayID { get; set; }
        public virtual string Status { get; set; }
    }

    /// <summary>A trigger change queued for a terminal; Status is NEW, UPDATE or DELETE.</summary>
    public class TriggerSyncMap
    {
        public virtual int ID { get; set; }
        public virtual string TerminalID { get; set; }
        public virtual int TriggerID { get; set; }
        public virtual string Status { get; set; }
    }

    /// <summary>A database package (SQL text) waiting to be sent to a terminal for a sync type.</summary>
    public class SyncDBMap
    {
        public virtual int ID { get; set; }
        public virtual string TerminalID { get; set; }
        public virtual int syncType { get; set; }
        public virtual byte[] SyncPackage { get; set; }
    }
}
