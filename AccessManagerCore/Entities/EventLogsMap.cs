using System;

namespace AccessManagerCore
{
    /// <summary>
    /// An access event a terminal reported (table access_event_logs). TimeStamps is UTC,
    /// LocalTimeStamps the terminal's local time. UserMap and TerminalMap are the user and the
    /// terminal of the event, read only (null when unknown).
    /// </summary>
    public class EventLogsMap
    {
        public virtual int ID { get; set; }
        public virtual string UserID { get; set; }
        public virtual string EventID { get; set; }
        public virtual string TerminalSN { get; set; }
        public virtual string TerminalIP { get; set; }
        public virtual DateTime TimeStamps { get; set; }
        public virtual DateTime LocalTimeStamps { get; set; }
        public virtual string AccessMethod { get; set; }
        public virtual string Remarks { get; set; }
        public virtual string Department { get; set; }
        public virtual byte[] Photo { get; set; }
        public virtual int PhotoSize { get; set; }
        public virtual DateTime RecLogDatetime { get; set; }
        public virtual string RecLogFromIP { get; set; }
        public virtual string CustomField1 { get; set; }
        public virtual UserMap UserMap { get; set; }
        public virtual TerminalMap TerminalMap { get; set; }
    }

    /// <summary>The anti-passback modes of a user.</summary>
    public enum APBTYPE
    {
        Default = 0,
        AutoInOut,
        AntiPassBack,
        Lunch,
        APB_Forgive_IN,
        APB_Forgive_OUT,
        APB_Forgive_All
    }

    /// <summary>
    /// The terminal trigger (event) types, by the same names and numbers as the terminal
    /// services' triggerType, and AntiPASSBack for a passback decision.
    /// </summary>
    public enum TRIGGERTYPE
    {
        UNKNOWN = 0, IN, OUT, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10,
        IDUNKNOWN, REJECTED, IDRESERVED, RESETALL, RESETACC, RESETDEVICE, RESETPASSWORD, RESETDEFAULT,
        SYSTEMLOGIN, ADMINLOGIN, USERLOGIN, NETWORKCHANGE, PATCHED, BACKUPDB, RESTOREDB, SYSTEMRSVD,
        ENROLLUSER, REMOTEDOOROPEN, REMOVEUSER, SUSPENDUSER, EDITEVENT, RESETADMINPW, ADMINRSVDIT,
        F11, F12, F13, F14, F15, F16, F17, F18, F19, F20, F21, F22, F23, F24, F25,
        F26, F27, F28, F29, F30, F31, F32, F33, F34, F35, F36, F37, F38, F39, F40,
        SCHEDULEDOOROPEN, SCHEDULEDOORCLOSE, SCHEDULEBELLON, DOORISOPENED, DOORISCLOSED,
        CASEISOPENED, CASEISCLOSED,
        AntiPASSBack
    }

    /// <summary>
    /// The anti-passback status of a user (one row per user, ID = the user's ID): the mode, the
    /// last direction (APB_EventID) with its terminal and time, and the lunch and reset times.
    /// </summary>
    public class EventAPBLogMap
    {
        public virtual int ID { get; set; }
        public virtual string User_ID { get; set; }
        public virtual APBTYPE APB_Type { get; set; }
        public virtual TRIGGERTYPE APB_EventID { get; set; }
        public virtual int APB_GroupID { get; set; }
        public virtual string APB_TerminalSN { get; set; }
        public virtual DateTime? APB_Timestamp { get; set; }
        public virtual DateTime? Lunch_IN { get; set; }
        public virtual DateTime? Lunch_OUT { get; set; }
        public virtual bool ResetEnable { get; set; }
        public virtual DateTime? ResetTime { get; set; }
        public virtual string Remarks { get; set; }
        /// <summary>The user the row belongs to; its ID becomes this row's ID when the row is first saved.</summary>
        protected internal virtual UserMap Owner { get; set; }
    }

    /// <summary>The system-wide anti-passback defaults (a single row).</summary>
    public class APBConfigMap
    {
        public virtual int ID { get; set; }
        public virtual APBTYPE APB_Type { get; set; }
        public virtual DateTime? APB_LunchIN { get; set; }
        public virtual DateTime? APB_LunchOUT { get; set; }
        public virtual bool APB_AutoResetEnable { get; set; }
        public virtual DateTime? APB_AutoResetTime { get; set; }
    }
}
