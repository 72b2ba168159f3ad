using System;

namespace AccessManagerCore
{
    /// <summary>A registered terminal (table access_terminal), keyed by TerminalID.</summary>
    public class TerminalMap
    {
        public virtual string TerminalID { get; set; }
        public virtual string TerminalSN { get; set; }
        public virtual string TerminalName { get; set; }
        public virtual string TerminalIP { get; set; }
        public virtual string TerminalGroup { get; set; }
        public virtual int TerminalGroupID { get; set; }
        public virtual string TerminalType { get; set; }
        public virtual string TerminalModel { get; set; }
        public virtual int RegisteredUser { get; set; }
        public virtual int MaxUser { get; set; }
        public virtual int MaxAutomatchUser { get; set; }
        public virtual string Description { get; set; }
        public virtual string FirmwareVersion { get; set; }
        public virtual string FAMVersion { get; set; }
        /// <summary>"master" or "slave".</summary>
        public virtual string dmode { get; set; }
        public virtual string timezone { get; set; }
        /// <summary>"registration", "online", "busy", ...</summary>
        public virtual string CurrentStatus { get; set; }
        public virtual string RegStatus { get; set; }
        public virtual DateTime? last_update { get; set; }

        /// <summary>What the terminal's model number tells about its hardware.</summary>
        public virtual TerminalProperties TerminalProperties
        {
            get { return new TerminalProperties(TerminalModel); }
        }
    }

    /// <summary>The hardware families that change what a terminal supports.</summary>
    public enum TERMINAL_VERSION
    {
        UNKNOWN = 0,
        VERSION_4500,
        VERSION_MODEL_WD,
        T5
    }

    /// <summary>The hardware version read from a terminal's model number.</summary>
    public class TerminalProperties
    {
        public TerminalProperties(string pModel)
        {
            string model = (pModel ?? "").Trim().ToUpperInvariant();
            if (model.Contains("4500")) HardwareVersion = TERMINAL_VERSION.VERSION_4500;
            else if (model.Contains("WD")) HardwareVersion = TERMINAL_VERSION.VERSION_MODEL_WD;
            else if (model.StartsWith("T5")) HardwareVersion = TERMINAL_VERSION.T5;
            else HardwareVersion = TERMINAL_VERSION.UNKNOWN;
        }

        public TERMINAL_VERSION HardwareVersion { get; private set; }
    }

    /// <summary>
    /// A user assigned to a terminal. uniqueID is the row's own generated key, which the terminal
    /// uses as the user's numeric ID; ID is the numeric ID the user had when assigned (-1 for new).
    /// </summary>
    public class TerminalUserMap
    {
        public TerminalUserMap() { }

        public TerminalUserMap(string pTerminalID, string pUserID, int pID)
        {
            TerminalID = pTerminalID;
            UserID = pUserID;
            ID = pID;
        }

        public virtual int uniqueID { get; set; }
        public virtual int ID { get; set; }
        public virtual string TerminalID { get; set; }
        public virtual string UserID { get; set; }
    }

    /// <summary>The settings of one terminal group (server) that terminals receive.</summary>
    public class TerminalSettingsMap
    {
        public virtual int Terminal_GroupID { get; set; }
        public virtual string Terminal_Group { get; set; }
        public virtual int apb_method { get; set; }
        public virtual string apb_level { get; set; }
        public virtual string timezone { get; set; }
        public virtual int sntp_enable { get; set; }
        public virtual string sntp_server { get; set; }
        public virtual string magic_str { get; set; }
        public virtual int agent_server_type { get; set; }
        public virtual string agent_server_ip { get; set; }
        public virtual int agent_port { get; set; }
        public virtual string agent_end_point { get; set; }
        public virtual string access_server_ip { get; set; }
    }

    /// <summary>A terminal serving a department.</summary>
    public class TerminalDept
    {
        public virtual int TerminalDeptID { get; set; }
        public virtual string TerminalID { get; set; }
        public virtual DepartmentMap DepartmentMap { get; set; }
    }
}
