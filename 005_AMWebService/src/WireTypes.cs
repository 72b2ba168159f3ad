global using AccessManagerWebAPI;
using System;
using System.Xml.Serialization;
using AccessManagerCore;

namespace AMWebService
{
    #region Sync

    /// <summary>
    /// One pending sync job as the terminal receives it (syncType is the data layer's): the sync-queue
    /// row IDs to remove once handed out (SyncItemIDs) and the IDs of the records to send
    /// (SyncDataIDs).
    /// </summary>
    [Serializable]
    public class SyncInfo
    {
        public syncType SyncTypeID { get; set; }
        public int[] SyncItemIDs { get; set; }
        public int[] SyncDataIDs { get; set; }
    }

    #endregion Sync

    #region Terminal

    /// <summary>
    /// A terminal as it registers itself and reports its state.
    /// </summary>
    [Serializable]
    public class Terminal
    {
        public string terminalID { get; set; }
        public string terminalSN { get; set; }
        public string terminalName { get; set; }
        public string terminalIP { get; set; }
        public string terminalType { get; set; }
        public string terminalGroup { get; set; }
        public TerminalStatus terminalStatus { get; set; }
    }

    [Serializable]
    public class TerminalStatus
    {
        public int registeredUsers { get; set; }
        public int maximumUsers { get; set; }
        public int maximumAutomatchUsers { get; set; }
        public string modelNumber { get; set; }
        public string description { get; set; }
        public string firmwareVersion { get; set; }
        public string FAMVersion { get; set; }
    }

    /// <summary>
    /// Anti-passback method of a terminal group; the settings row stores it as a number (0 is
    /// disabled).
    /// </summary>
    public enum ApbMethod
    {
        DISABLE = 0,
    }

    /// <summary>
    /// The server settings a terminal runs with (agent server, SNTP, time zone, anti-passback).
    /// </summary>
    [Serializable]
    public class TerminalSetting
    {
        public string agentIP { get; set; }
        public int agentPort { get; set; }
        public string agentEndpoint { get; set; }
        public string agentMagic { get; set; }
        public bool sntpEnable { get; set; }
        public string sntpServer { get; set; }
        public string timezone { get; set; }
        public int userCount { get; set; }
        public string remarks { get; set; }
        public ApbMethod apbMethod { get; set; }
    }

    #endregion Terminal

    #region Trigger

    /// <summary>
    /// A function key or event of a terminal. A name starting with '!' marks a disabled trigger.
    /// </summary>
    [Serializable]
    public class Trigger
    {
        public triggerType triggerType { get; set; }
        public string triggerName { get; set; }
        public Timespec[] timeSpec { get; set; }
    }

    /// <summary>
    /// The 48 half-hour slots of a day ('0'/'1'); the controllers read and write only weekday[0].
    /// Each weekday is its own &lt;weekday&gt; element, so one weekday reads as in the other API's
    /// Timespec.
    /// </summary>
    [Serializable]
    public class Timespec
    {
        [XmlElement("weekday")]
        public Weekday[] weekday { get; set; }
        public string timePattern { get; set; }
    }

    #endregion Trigger

    #region Anti-passback

    /// <summary>
    /// An entry a terminal asks the server to authorise against the anti-passback rules.
    /// </summary>
    [Serializable]
    public class ApbEventLog
    {
        public string userID { get; set; }
        public string terminalSN { get; set; }
        public DateTime timestamp { get; set; }
        public triggerType eventTrigger { get; set; }
    }

    [Serializable]
    public class ApbEventResponse
    {
        public bool Authorise { get; set; }
        public string userID { get; set; }
        public DateTime timestamp { get; set; }
        public triggerType eventTrigger { get; set; }
        public string remark { get; set; }
    }

    #endregion Anti-passback

    #region User sync

    /// <summary>The message a terminal shows a user.</summary>
    [Serializable]
    public class UserMsgInfo
    {
        public string userID { get; set; }
        public string message { get; set; }
    }

    /// <summary>One user ID a terminal reports holding.</summary>
    [Serializable]
    public class UserIDInfo
    {
        public string userID { get; set; }
    }

    #endregion User sync

    #region Types the services pass through without reading their fields

    [Serializable]
    public class LogEvent
    {
    }

    [Serializable]
    public class JobCode
    {
    }

    [Serializable]
    public class JobCodeSetting
    {
    }

    #endregion
}
