using System;
using System.Collections.Generic;

namespace AccessManagerCore
{
    /// <summary>
    /// What a terminal is asked to sync next, as the terminal services exchange it; the value is
    /// stored in TerminalSyncMap.syncType.
    /// </summary>
    public enum syncType
    {
        NONE = 0,
        REGISTRATION = 1,
        GETSYNCDB = 2,
        USERSYNC = 3,
        USERADD = 4,
        USERUPDATE = 5,
        USERDELETE = 6,
        USERMSGUPDATE = 7,
        SENDUSERS = 8,
        SENDUSERID = 9,
        DEPARTMENTSYNC = 10,
        DEPARTMENTADD = 11,
        DEPARTMENTUPDATE = 12,
        DEPARTMENTDELETE = 13,
        SENDDEPARTMENTS = 14,
        GROUPSSYNC = 15,
        GROUPSADD = 16,
        SENDGROUPS = 17,
        TRIGGERSSYNC = 18,
        TRIGGERSADD = 19,
        TRIGGERSUPDATE = 20,
        SENDTRIGGERS = 21,
        INITTRIGGERS = 22,
        HOLIDAYSADD = 23,
        HOLIDAYSUPDATE = 24,
        HOLIDAYSDELETE = 25,
        SETTINGS = 26
    }

    /// <summary>
    /// The sync kinds the data layer stores, with the same values as syncType; the two message
    /// kinds are the terminal flags for a user-ID request and for new server settings.
    /// </summary>
    public enum SyncType
    {
        DEPARTMENTDELETE = (int)syncType.DEPARTMENTDELETE,
        TRIGGERSADD = (int)syncType.TRIGGERSADD,
        SENDTRIGGERS = (int)syncType.SENDTRIGGERS,
        SYNC_SEND_USER_ID_MESSAGE = (int)syncType.SENDUSERID,
        SYNC_SETTING_MESSAGE = (int)syncType.SETTINGS,
    }

    /// <summary>Whether a manual trigger sync is still to be sent.</summary>
    public enum Sync_Status
    {
        PendingSync = 1
    }

    /// <summary>
    /// The pending sync of one terminal: its type, the IDs of the queued detail rows, and the IDs
    /// of the records they point to.
    /// </summary>
    public class SyncInfoObj
    {
        public syncType syncType = syncType.NONE;
        public List<int> syncItemIDList = new List<int>();
        public List<int> syncDataIDList = new List<int>();
    }
}
