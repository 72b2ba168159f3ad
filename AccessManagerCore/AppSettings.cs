using System;
using NHibernate;

namespace AccessManagerCore
{
    /// <summary>
    /// The system switches kept in the configuration table (ConfigMap rows): automatic terminal
    /// sync and maintenance mode. A switch is on when its row's value is 1.
    /// </summary>
    public class AppSettings : IDisposable
    {
        private ISession m_session;

        public AppSettings(nHibernateSession pSession)
        {
            m_session = pSession.SessionFactory.OpenSession();
        }

        /// <summary>Whether changes are synced to the terminals automatically.</summary>
        public bool IsAutoSync
        {
            get { return IsOn(ConfigType.UserAutoSync); }
        }

        /// <summary>Whether the system is in maintenance mode (terminal requests are then refused).</summary>
        public bool IsMaintenance
        {
            get { return IsOn(ConfigType.Maintenance); }
        }

        /// <summary>Switches automatic sync on or off; pDescription is stored with the setting.</summary>
        public void SetAutoSync(bool pEnable, string pDescription)
        {
            using (ITransaction tx = m_session.BeginTransaction())
            {
                ConfigMap map = m_session.Get<ConfigMap>((int)ConfigType.UserAutoSync);
                if (map == null)
                {
                    map = new ConfigMap();
                    map.ID = (int)ConfigType.UserAutoSync;
                }
                map.Value = pEnable ? 1 : 0;
                map.Descriptions = pDescription;
                m_session.SaveOrUpdate(map);
                tx.Commit();
            }
        }

        private bool IsOn(ConfigType pType)
        {
            ConfigMap map = m_session.Get<ConfigMap>((int)pType);
            return map != null && map.Value == 1;
        }

        public void Dispose()
        {
            if (m_session != null)
            {
                m_session.Close();
                m_session = null;
            }
        }
    }
}
