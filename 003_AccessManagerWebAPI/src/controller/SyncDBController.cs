/*
 * Turns the auto-sync setting on or off through AppSettings and reports the result in an
 * AutoSyncStatus.
 */
using System;

using AccessManagerCore;

namespace AccessManagerWebAPI.controller
{
    public class SyncDBController
    {
        private AppSettings m_config;
        public SyncDBController(nHibernateSession nSession)
        {
            m_config = new AppSettings(nSession);
        }
        public void autosyncupdate(bool status, ref   AutoSyncStatus dStatus)
          
        {
            try
            {
                // INFO is set before the call, so success leaves INFO and an unchanged message,
                // while an exception replaces both.
                dStatus.StatusType = InfoType.INFO;
                m_config.SetAutoSync(status, "AutoSync");
            }
            catch (Exception ex)
            {
                dStatus.StatusType = InfoType.ERROR;
                dStatus.StatusMSG = ex.ToString();
            }

        }
    }
}
