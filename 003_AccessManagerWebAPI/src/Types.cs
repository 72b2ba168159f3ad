/*
 * Enumerations shared by the API's data types: admin levels, bell durations, fingerprint security
 * levels, status message types, weekdays, event trigger types and fingerprint types. Every member
 * except triggerType.UNKNOWN is numbered implicitly, so each value's number is its position.
 * Inserting or reordering members changes the numbers of every member after it.
 */
using System.Net.Sockets;

namespace AccessManagerWebAPI
{
    /// <remarks/>
    public enum AdminLevel
    {

        /// <remarks/>
        PERSONALUSER,

        /// <remarks/>
        NETWORKADMIN,

        /// <remarks/>
        USERADMIN,

        /// <remarks/>
        SUPERADMIN,


        /// <summary>
        /// DEPTADMIN has value 4, one above SUPERADMIN.
        /// </summary>
        DEPTADMIN,
    }


    public enum BellDuration
    {


        FIVE_SECONDS,


        TEN_SECONDS,


        FIFTHTEEN_SECONDS,
    }

    /// <remarks/>
    public enum FingerprintSecurityLevel
    {

        /// <remarks/>
        LOWEST,


        LOW,


        NORMAL,


        HIGH,


        HIGHEST,
    }

    /// <remarks/>
    public enum InfoType
    {

        /// <remarks/>
        INFO,


        ERROR,


        WARNING,


        DEBUG,
    }

    /// <remarks/>
    public enum Weekday
    {

        /// <remarks/>
        SUNDAY,


        MONDAY,


        TUESDAY,


        WEDNESDAY,


        THURSDAY,


        FRIDAY,


        SATURDAY,


        /// <summary>
        /// SUNDAY through SATURDAY take 0 to 6, the same numbers as System.DayOfWeek, and HOLIDAY
        /// adds 7.
        /// </summary>
        HOLIDAY,
    }

    public enum triggerType
    {


        /// <summary>
        /// Only this member has an explicit value, and the rest count up from it; for example, F10
        /// is 12 and IDUNKNOWN is 13.
        /// </summary>
        UNKNOWN = 0,


        IN,


        OUT,


        F1,


        F2,


        F3,


        F4,


        F5,


        F6,


        F7,


        F8,


        F9,


        F10,


        IDUNKNOWN,


        REJECTED,


        IDRESERVED,


        RESETALL,


        RESETACC,


        RESETDEVICE,


        RESETPASSWORD,


        RESETDEFAULT,


        SYSTEMLOGIN,


        ADMINLOGIN,


        USERLOGIN,


        NETWORKCHANGE,


        PATCHED,


        BACKUPDB,


        RESTOREDB,


        SYSTEMRSVD,


        ENROLLUSER,


        REMOTEDOOROPEN,


        REMOVEUSER,


        SUSPENDUSER,


        EDITEVENT,


        RESETADMINPW,


        ADMINRSVDIT,


        /// <summary>
        /// F11 follows ADMINRSVDIT (35), so F11 is 36 and F40 is 65. As a result, F1 to F10 (3 to
        /// 12) and F11 to F40 are not contiguous.
        /// </summary>
        F11,


        F12,


        F13,


        F14,


        F15,


        F16,


        F17,


        F18,


        F19,


        F20,


        F21,


        F22,


        F23,


        F24,


        F25,


        F26,


        F27,


        F28,


        F29,


        F30,


        F31,


        F32,


        F33,


        F34,


        F35,


        F36,


        F37,


        F38,


        F39,


        F40,


        SCHEDULEDOOROPEN,


        SCHEDULEDOORCLOSE,


        SCHEDULEBELLON,


        DOORISOPENED,


        DOORISCLOSED,


        CASEISOPENED,


        CASEISCLOSED,
    }

    /// <remarks/>
    public enum FPType
    {

        /// <remarks/>
        FLI,


        FAM,
    }


}
