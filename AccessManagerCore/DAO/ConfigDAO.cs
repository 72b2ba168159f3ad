using System;
using System.Linq;
using NHibernate;
using NHibernate.Linq;

namespace AccessManagerCore
{
    public enum AUTOSYNCSTATUS
    {
        DISABLE = 0,
        ENABLE = 1
    }

    /// <summary>The configuration rows (ConfigMap, keyed by ConfigType) and the anti-passback defaults.</summary>
    public class ConfigDAO : BaseDAO
    {
        public ConfigDAO() : base() { }
        public ConfigDAO(nHibernateSession pSession) : base(pSession) { }
        public ConfigDAO(ISessionFactory pFactory) : base(pFactory) { }

        /// <summary>The configuration row, or null when it is not stored.</summary>
        public ConfigMap getConfigMap(ConfigType pType)
        {
            return Session.Get<ConfigMap>((int)pType);
        }

        /// <summary>The row's value, 0 when it is not stored.</summary>
        public int getValue(ConfigType pType)
        {
            ConfigMap map = getConfigMap(pType);
            return map == null ? 0 : map.Value;
        }

        public AUTOSYNCSTATUS getAutoSyncStatus()
        {
            return getValue(ConfigType.UserAutoSync) == (int)AUTOSYNCSTATUS.ENABLE ? AUTOSYNCSTATUS.ENABLE : AUTOSYNCSTATUS.DISABLE;
        }

        /// <summary>The system-wide anti-passback defaults, or null.</summary>
        public APBConfigMap getAPBConfig()
        {
            return Session.Query<APBConfigMap>().OrderBy(c => c.ID).FirstOrDefault();
        }
    }

    /// <summary>
    /// Record ID counters kept in the configuration table, in rows of their own: the last user ID
    /// a master terminal reported and the last department ID merged from a terminal. New IDs are
    /// generated above them.
    /// </summary>
    internal static class Counters
    {
        public const int USER = 101;
        public const int DEPARTMENT = 102;

        public static int Get(ISession s, int pCounter)
        {
            ConfigMap row = s.Get<ConfigMap>(pCounter);
            return row == null ? 0 : row.Value;
        }

        public static void Set(ISession s, int pCounter, int pValue)
        {
            ConfigMap row = s.Get<ConfigMap>(pCounter);
            if (row == null)
            {
                row = new ConfigMap();
                row.ID = pCounter;
                row.Descriptions = pCounter == USER ? "Last user record ID" : "Last department ID";
                row.Value = pValue;
                s.Save(row);
            }
            else
            {
                row.Value = pValue;
            }
        }
    }
}
