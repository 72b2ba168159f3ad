/*
 * Service contract between a terminal and the access server, grouped into registration and
 * settings, whole database packages, users, departments and groups, schedules, and events. Most
 * calls name the terminal by its ID first. A few pass a terminal serial number, a Terminal or an
 * event record instead. Many reads come in two forms: one takes a syncType naming what changed,
 * and the form ending in 2 takes the SyncInfo that synchronize2 returns.
 */
using System;
using AccessManagerCore;

namespace AMWebService
{
    /// <summary>
    /// The calls a terminal makes on the access server; AccessService and AccessServiceMerge both
    /// serve them.
    /// </summary>
    public interface IBelsaNixAccess
    {
        // registration and terminal settings
        syncType synchronize(string terminalID);
        /// <summary>
        /// In the UserController shown, GetUsers2 sends only the queue rows whose IDs are in
        /// SyncInfo.SyncItemIDs and that belong to this terminal, then removes exactly those rows.
        /// </summary>
        SyncInfo synchronize2(string terminalID);
        string registerDevice(Terminal terminal);
        string unregisterDevice(string terminalSN);
        string confirmRegistration(string terminalID);
        string isRegistered(string terminalSN);
        string nop(string terminalID);
        /// <summary>
        /// The settings come back through ten out parameters rather than one object, unlike
        /// getServerSettings.
        /// </summary>
        int getGeneralSettings(string terminalID, out string apblevel, out string timezone, out bool sntpenable,
                               out string sntpserver, out string magicstring, out int agentservertype,
                               out string agentserverip, out int agentport, out int usercount, out string remarks);
        TerminalSetting getServerSettings(string terminalID);
        string updateTerminalSettings(Terminal terminal);
        string getTerminalGroup(string terminalID);
        int getSyncCount(string terminalID, syncType synctype);

        // database packages
        byte[] getSyncDB(string terminalID);
        byte[] getUpdateSyncDB(string terminalID, syncType lastsync);
        string sendBackup(string terminalID, byte[] dbData);
        byte[] getBackup(string terminalID);

        // users
        User[] getUsers(string terminalID, syncType lastsync);
        User[] getUsers2(string terminalID, SyncInfo syncInfo);
        User[] getUserSync(string terminalID, int nOffset, int nLimit);
        string sendUsers(string terminalID, syncType lastsync, User[] users);
        long getID(string terminalID, string userid);
        string getDeleteUser(string terminalID);
        string sendLastRID(string terminalID, long lastid);
        UserMsgInfo[] getUserMsgs(string terminalID, syncType lastsync);
        /// <summary>
        /// UserController.compareUpdateUsers takes this same UserIDInfo array and upper-cases IDs
        /// on both sides before comparing, so a terminal holding abc matches server user ABC. Users
        /// the terminal lacks are queued NEW, and surplus ones are queued DELETE.
        /// </summary>
        string sendUsersID(string terminalID, syncType lastsync, UserIDInfo[] users);
        string[] deleteFP(string terminalID);
        int getLastEntryOfUser(string terminalID, string userid, out DateTime timestamps);

        // departments and groups
        Department[] getDepartments(string terminalID, syncType lastsync);
        Department[] getDepartments2(string terminalID, SyncInfo syncInfo);
        string sendDepartments(string terminalID, syncType lastsync, Department[] departments);
        long getDeleteDepartment(string terminalID);
        Group[] getGroups(string terminalID, syncType lastsync);
        /// <summary>
        /// In GroupsController an empty result differs by form: the syncType getter returns null,
        /// and the SyncInfo getter returns an empty array.
        /// </summary>
        Group[] getGroups2(string terminalID, SyncInfo syncInfo);
        string sendGroups(string terminalID, syncType lastsync, Group[] groups);
        long getDeleteGroup(string terminalID);

        // triggers and schedules
        Trigger[] getTriggers(string terminalID, syncType lastsync);
        Trigger[] getTriggers2(string terminalID, SyncInfo syncInfo);
        string sendTriggers(string terminalID, syncType lastsync, Trigger[] triggers);
        Holiday[] getHolidaySchedule(string terminalID, syncType lastsync);
        Holiday[] getHolidaySchedule2(string terminalID, SyncInfo syncInfo);
        string sendHolidaySchedule(string terminalID, syncType lastsync, Holiday[] holidays);
        long getDeleteHoliday(string terminalID);
        /// <summary>
        /// BellScheduleController keeps TimeSession as the minute of the day, 0 to 1439, so a ring
        /// at 08:30 is 510.
        /// </summary>
        BellSchedule[] getBellSchedule(string terminalID, syncType lastsync);
        BellSchedule[] getBellSchedule2(string terminalID, SyncInfo syncInfo);
        string sendBellSchedule(string terminalID, syncType lastsync, BellSchedule[] bellschedule);
        long getDeleteBellSchedule(string terminalID);
        DoorSchedule[] getDoorOpenSchedule(string terminalID, syncType lastsync);
        DoorSchedule[] getDoorOpenSchedule2(string terminalID, SyncInfo syncInfo);
        /// <summary>
        /// The door patterns map character i of day d to stored slot d*48+i, so Tuesday's character
        /// 10 is slot 106.
        /// </summary>
        string sendDoorOpenSchedule(string terminalID, syncType lastsync, DoorSchedule[] dooropenschedule);

        // events
        string updateLastEvent(LogEvent eventlog);
        /// <summary>
        /// Unlike most calls, it takes no terminal ID parameter, only the log record.
        /// </summary>
        ApbEventResponse ApbAuthenticate(ApbEventLog apbLog);
    }
}
