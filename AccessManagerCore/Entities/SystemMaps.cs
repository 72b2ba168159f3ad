using System;

namespace AccessManagerCore
{
    /// <summary>The rows of the configuration table (access_config); the value is the row's id.</summary>
    public enum ConfigType
    {
        UserAutoSync = 2,
        SMS = 3,
        EMail = 4,
        Maintenance = 5
    }

    /// <summary>
    /// One configuration row: Value 1 switches it on, Descriptions holds its details (for SMS
    /// "server,user,password", for e-mail "server,user,password,port").
    /// </summary>
    public class ConfigMap
    {
        public virtual int ID { get; set; }
        public virtual int Value { get; set; }
        public virtual string Descriptions { get; set; }
    }

    /// <summary>The display language chosen by a login.</summary>
    public class LocaleMap
    {
        public virtual int ID { get; set; }
        public virtual string LoginUser { get; set; }
        public virtual string Password { get; set; }
        public virtual string Culture { get; set; }
    }

    /// <summary>A login session of the web API; SessionTimout is in minutes.</summary>
    public class SessionMap
    {
        public virtual int ID { get; set; }
        public virtual string Host { get; set; }
        public virtual string UserID { get; set; }
        public virtual string AdminLevel { get; set; }
        public virtual DateTime LastSession { get; set; }
        public virtual int SessionTimout { get; set; }
    }
}
