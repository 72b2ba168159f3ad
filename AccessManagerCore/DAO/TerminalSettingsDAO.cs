/*
 * Stores terminal group settings rows and flags the group's terminals to fetch them again. Save
 * and Update handle TerminalSettingsMap entities themselves: in the same transaction as the write,
 * they find every TerminalMap whose TerminalGroupID equals the settings' Terminal_GroupID and flag
 * each one with SYNC_SETTING_MESSAGE. Any other entity passes straight to the BaseDAO method.
 * DeleteByName removes rows without flagging anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;

namespace AccessManagerCore
{
    /// <summary>
    /// Terminal group settings (one row per access server). A saved or changed row flags its
    /// terminals to fetch the settings again (SYNC_SETTING_MESSAGE).
    /// </summary>
    public class TerminalSettingsDAO : BaseDAO
    {
        public TerminalSettingsDAO() : base() { }
        public TerminalSettingsDAO(nHibernateSession pSession) : base(pSession) { }
        public TerminalSettingsDAO(ISessionFactory pFactory) : base(pFactory) { }

        public IList<TerminalSettingsMap> GetAllTerminalSetting()
        {
            return Session.Query<TerminalSettingsMap>().OrderBy(t => t.Terminal_GroupID).ToList();
        }

        public TerminalSettingsMap GetTerminalSettingByTerminalGroup(string pTerminalGroup)
        {
            // FirstOrDefault returns null when no row has the group name; with several matches, no
            // ordering fixes which one comes back.
            return Session.Query<TerminalSettingsMap>().FirstOrDefault(t => t.Terminal_Group == pTerminalGroup);
        }

        public TerminalSettingsMap GetTerminalSettingByTerminalGroupByIPAddress(string pServerIP)
        {
            return Session.Query<TerminalSettingsMap>().FirstOrDefault(t => t.access_server_ip == pServerIP);
        }

        /// <summary>True when a settings row of another server (not pServerIP) already uses the group name.</summary>
        public bool CheckTerminalGroupNameExists(string pTerminalGroup, string pServerIP)
        {
            // Example: group "A" is stored only for server X. Checking ("A", X) gives false, so a
            // server may keep its own name, while ("A", Y) gives true.
            return Session.Query<TerminalSettingsMap>().Any(t => t.Terminal_Group == pTerminalGroup && t.access_server_ip != pServerIP);
        }

        public void DeleteByName(string pTerminalGroup)
        {
            InTransaction(s =>
            {
                // The rows are materialised with ToList before deleting, so the query is not
                // enumerated while rows are removed.
                foreach (TerminalSettingsMap row in s.Query<TerminalSettingsMap>().Where(t => t.Terminal_Group == pTerminalGroup).ToList())
                    s.Delete(row);
            });
        }

        private static void FlagTerminals(ISession s, TerminalSettingsMap pSettings)
        {
            // Only terminal IDs are projected. The flags go through the same session s, so they
            // commit or roll back together with the settings write.
            foreach (string term in s.Query<TerminalMap>().Where(t => t.TerminalGroupID == pSettings.Terminal_GroupID)
                .Select(t => t.TerminalID).ToList())
                SyncQueue.Flag(s, term, (syncType)SyncType.SYNC_SETTING_MESSAGE);
        }

        public override void Save(object pEntity)
        {
            TerminalSettingsMap settings = pEntity as TerminalSettingsMap;
            if (settings == null) { base.Save(pEntity); return; }
            // The write and the flags share one transaction, so terminals are flagged only if the
            // settings row is saved.
            InTransaction(s => { s.Save(settings); FlagTerminals(s, settings); });
        }

        public override void Update(object pEntity)
        {
            TerminalSettingsMap settings = pEntity as TerminalSettingsMap;
            if (settings == null) { base.Update(pEntity); return; }
            InTransaction(s => { Attach(s, settings); FlagTerminals(s, settings); });
        }

        /// <summary>Removes the terminal's sync flags of type pType.</summary>
        public void RemoveSyncByTermSyncType(string pTerminalID, SyncType pType)
        {
            // Converts SyncType to the syncType that SyncQueue.Unflag takes; with
            // SYNC_SETTING_MESSAGE it clears the flag that FlagTerminals sets.
            InTransaction(s => SyncQueue.Unflag(s, pTerminalID, (syncType)pType));
        }
    }
}
