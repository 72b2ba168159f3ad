/*
 * Reads and writes access groups and the GroupRightsMap rows that make up their access rights, and
 * queues group syncs for terminals. Every write runs inside an InTransaction callback that does
 * the change and then calls SyncQueue.Flag with GROUPSSYNC for the affected terminals, on the same
 * session. Group writes flag the terminals listed by SyncQueue.Terminals for the given terminal
 * ID, while rights writes flag the terminals named on the rights themselves. The generic Save,
 * Update and Delete overrides send GroupMap objects through the flagged versions with an empty
 * terminal ID. New IDs come from the current maximum plus one, and access IDs also track what this
 * instance has already handed out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

namespace AccessManagerCore
{
    /// <summary>
    /// Access groups and their access rights. An access right is a set of GroupRightsMap rows that
    /// share one AccessID, one row per weekday and one for holidays. Terminals get group changes
    /// through a GROUPSSYNC flag.
    /// </summary>
    public class GroupDAO : BaseDAO
    {
        /// <summary>
        /// Holds the last access ID returned by this instance. Without it, repeated calls before
        /// any rights are saved would read the same maximum and return the same ID.
        /// </summary>
        private int m_lastAccessID;

        public GroupDAO() : base() { }
        public GroupDAO(nHibernateSession pSession) : base(pSession) { }
        public GroupDAO(ISessionFactory pFactory) : base(pFactory) { }

        public IList<GroupMap> getAllGroups()
        {
            return Session.Query<GroupMap>().OrderBy(g => g.GroupName).ToList();
        }

        public GroupMap getGroups(int pGroupID)
        {
            return Session.Get<GroupMap>(pGroupID);
        }

        public IList<GroupMap> GetGroupsByDeptID(int pDeptID)
        {
            return Session.Query<GroupMap>().Where(g => g.DepartmentMap.DepartmentID == pDeptID).ToList();
        }

        public IList<GroupMap> getGroupsByCriteria(GroupsCriteria pCriteria)
        {
            IQueryable<GroupMap> q = Session.Query<GroupMap>();
            if (pCriteria != null && pCriteria.SearchByDeptID)
                q = q.Where(g => g.DepartmentMap.DepartmentID == pCriteria.DepartmentID);
            if (pCriteria != null && pCriteria.SearchByGroupID)
                q = q.Where(g => g.GroupID == pCriteria.GroupID);
            return q.OrderBy(g => g.GroupID).ToList();
        }

        public int GenerateGroupID()
        {
            int? max = Session.CreateCriteria(typeof(GroupMap))
                .SetProjection(Projections.Max("GroupID")).UniqueResult<int?>();
            // An empty table gives 1; with a highest GroupID of 41 the result is 42.
            return (max ?? 0) + 1;
        }

        /// <summary>
        /// A new access right ID; several calls on one DAO before the rights are saved give
        /// consecutive IDs.
        /// </summary>
        public int GenerateAccessID()
        {
            int? max = Session.CreateCriteria(typeof(GroupRightsMap))
                .SetProjection(Projections.Max("AccessID")).UniqueResult<int?>();
            // Example: stored maximum 7 and field 0 give 8; a second call before saving gives
            // max(7, 8) + 1 = 9; after rows with 9 are saved, the next call gives 10.
            m_lastAccessID = Math.Max(max ?? 0, m_lastAccessID) + 1;
            return m_lastAccessID;
        }

        /// <summary>True when another group (not pGroupID) of the department already has this name.</summary>
        public bool IsGroupNameExist(int pDepartmentID, int pGroupID, string pGroupName)
        {
            // Excluding pGroupID lets a group being edited keep its own name without clashing with
            // itself. Names are compared only within the one department.
            return Session.Query<GroupMap>().Any(g => g.DepartmentMap.DepartmentID == pDepartmentID
                && g.GroupID != pGroupID && g.GroupName == pGroupName);
        }

        public bool IsAccessRightNameExist(string pName)
        {
            return Session.Query<GroupRightsMap>().Any(r => r.AccessRightName == pName);
        }

        /// <summary>
        /// The list comes from SyncQueue.Terminals with pExceptTerminal, and each terminal in it
        /// gets one GROUPSSYNC flag in the same session as the change.
        /// </summary>
        private void FlagGroups(ISession s, string pExceptTerminal)
        {
            foreach (string term in SyncQueue.Terminals(s, pExceptTerminal))
                SyncQueue.Flag(s, term, syncType.GROUPSSYNC);
        }

        public void Save(GroupMap pGroup, string pTerminalID)
        {
            InTransaction(s => { s.Save(pGroup); FlagGroups(s, pTerminalID); });
        }

        public void Update(GroupMap pGroup, string pTerminalID)
        {
            InTransaction(s => { Attach(s, pGroup); FlagGroups(s, pTerminalID); });
        }

        /// <summary>Deletes the group with pGroup's ID and its access rights.</summary>
        public void Delete(GroupMap pGroup, string pTerminalID)
        {
            InTransaction(s =>
            {
                // The group is reloaded by ID, so only GroupID needs to be set on pGroup; a
                // missing group returns before anything is deleted or flagged.
                GroupMap stored = s.Get<GroupMap>(pGroup.GroupID);
                if (stored == null) return;
                // The rights rows are removed before the group row, so no right is left referring
                // to a deleted GroupID.
                foreach (GroupRightsMap right in s.Query<GroupRightsMap>().Where(r => r.GroupID == pGroup.GroupID).ToList())
                    s.Delete(right);
                s.Delete(stored);
                FlagGroups(s, pTerminalID);
            });
        }

        public override void Save(object pEntity)
        {
            GroupMap grp = pEntity as GroupMap;
            // Non-group entities fall through to the base behaviour unchanged. Groups are passed
            // an empty terminal ID, so no terminal is named to be skipped.
            if (grp == null) base.Save(pEntity); else Save(grp, "");
        }

        public override void Update(object pEntity)
        {
            GroupMap grp = pEntity as GroupMap;
            if (grp == null) base.Update(pEntity); else Update(grp, "");
        }

        public override void Delete(object pEntity)
        {
            GroupMap grp = pEntity as GroupMap;
            if (grp == null) base.Delete(pEntity); else Delete(grp, "");
        }

        /// <summary>Saves the rights (null slots are skipped) and flags their terminals for a group sync.</summary>
        public void SaveAccessRights(GroupRightsMap[] pRights)
        {
            SaveAccessRights(pRights, null);
        }

        /// <summary>As SaveAccessRights(rights), flagging pTerminalSN as well.</summary>
        public void SaveAccessRights(GroupRightsMap[] pRights, string pTerminalSN)
        {
            InTransaction(s =>
            {
                // The set collapses repeated terminal serials, so a terminal with several rights
                // rows, such as one per weekday, is flagged once.
                HashSet<string> terms = new HashSet<string>();
                foreach (GroupRightsMap right in pRights.Where(r => r != null))
                {
                    s.Save(right);
                    if (!string.IsNullOrEmpty(right.TerminalSN)) terms.Add(right.TerminalSN);
                }
                // The extra terminal is flagged even when no right names it. A null or empty value
                // adds nothing.
                if (!string.IsNullOrEmpty(pTerminalSN)) terms.Add(pTerminalSN);
                foreach (string term in terms) SyncQueue.Flag(s, term, syncType.GROUPSSYNC);
            });
        }

        public void DeleteAccessRightsByGroupID(int pGroupID)
        {
            InTransaction(s =>
            {
                foreach (GroupRightsMap right in s.Query<GroupRightsMap>().Where(r => r.GroupID == pGroupID).ToList())
                {
                    // Each terminal is flagged before its row is deleted, while the row's
                    // TerminalSN is still at hand; rows without a terminal are deleted without a
                    // flag.
                    if (!string.IsNullOrEmpty(right.TerminalSN)) SyncQueue.Flag(s, right.TerminalSN, syncType.GROUPSSYNC);
                    s.Delete(right);
                }
            });
        }

        /// <summary>Deletes the rows of one access right of a group on one terminal.</summary>
        public void DeleteAccessRightsByID(int pGroupID, int pAccessID, string pTerminalID)
        {
            InTransaction(s =>
            {
                foreach (GroupRightsMap right in s.Query<GroupRightsMap>()
                    .Where(r => r.GroupID == pGroupID && r.AccessID == pAccessID && r.TerminalSN == pTerminalID).ToList())
                    s.Delete(right);
                // The terminal is flagged even when no rows matched the three keys.
                if (!string.IsNullOrEmpty(pTerminalID)) SyncQueue.Flag(s, pTerminalID, syncType.GROUPSSYNC);
            });
        }

        /// <summary>A group's rights, for one terminal or (empty terminal) all, ordered by access right then row.</summary>
        public IList<GroupRightsMap> getGroupRights(int pGroupID, string pTerminalSN)
        {
            IQueryable<GroupRightsMap> q = Session.Query<GroupRightsMap>().Where(r => r.GroupID == pGroupID);
            if (!string.IsNullOrEmpty(pTerminalSN)) q = q.Where(r => r.TerminalSN == pTerminalSN);
            // Ordering by AccessID groups the weekday and holiday rows of one right together, and
            // ID keeps their stored order within it.
            return q.OrderBy(r => r.AccessID).ThenBy(r => r.ID).ToList();
        }

        public IList<GroupRightsMap> getGroupRightsByName(string pName)
        {
            return Session.Query<GroupRightsMap>().Where(r => r.AccessRightName == pName)
                .OrderBy(r => r.AccessID).ThenBy(r => r.ID).ToList();
        }

        public IList<GroupRightsMap> getGroupRightsByTerminalID(string pTerminalSN)
        {
            return Session.Query<GroupRightsMap>().Where(r => r.TerminalSN == pTerminalSN)
                .OrderBy(r => r.AccessID).ThenBy(r => r.ID).ToList();
        }

        /// <summary>Rights filtered by group ID (a number; empty for all) and terminal (empty for all).</summary>
        public IList<GroupRightsMap> getAccessRightBySearchOption(string pGroupID, string pTerminalSN)
        {
            IQueryable<GroupRightsMap> q = Session.Query<GroupRightsMap>();
            int groupID;
            // A group ID that is not a whole number is ignored, so the result is the same as for
            // an empty one: rights of every group.
            if (!string.IsNullOrEmpty(pGroupID) && int.TryParse(pGroupID, out groupID))
                q = q.Where(r => r.GroupID == groupID);
            if (!string.IsNullOrEmpty(pTerminalSN)) q = q.Where(r => r.TerminalSN == pTerminalSN);
            return q.OrderBy(r => r.AccessID).ThenBy(r => r.ID).ToList();
        }
    }
}
