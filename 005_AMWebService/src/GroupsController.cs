using System;
using System.Collections.Generic;
using System.Linq;
using AccessManagerCore;
using log4net;

namespace AMWebService
{
    /// <summary>
    /// Access groups between the terminals and the server. A group change only flags the
    /// terminals (GROUPSSYNC, no queued rows), so a terminal that asks gets every group with its
    /// own access rights and the flag is cleared. Access rights are eight rows each (Sunday to
    /// Saturday and holidays) sharing one AccessID, as the admin service (003) stores them.
    /// </summary>
    public class GroupsController : BaseController
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private GroupDAO m_grp;
        private DepartmentDAO m_dept;
        private TerminalDAO m_term;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_grp.Dispose();
                m_dept.Dispose();
                m_term.Dispose();
            }
        }

        public GroupsController(nHibernateSession nSession)
        {
            m_grp = new GroupDAO(nSession.SessionFactory);
            m_dept = new DepartmentDAO(nSession.SessionFactory);
            m_term = new TerminalDAO(nSession.SessionFactory);
        }

        /// <summary>Every group with the terminal's access rights; the terminal's flag of lastsync is cleared. Null when there is no group.</summary>
        public Group[] GetGroups(string terminalID, syncType lastsync)
        {
            DateTime syncTime = DateTime.UtcNow;
            Group[] ret = m_grp.getAllGroups().Select(g => AssignGroup(g, terminalID)).ToArray();
            m_term.UnSync(terminalID, lastsync, syncTime);
            Log.Info(String.Format("GetGroups terminal:{0} count:{1}", terminalID, ret.Length));
            return ret.Length > 0 ? ret : null;
        }

        public Group[] GetGroups2(string terminalID, SyncInfo pSyncInfo)
        {
            DateTime syncTime = DateTime.UtcNow;
            Group[] ret = m_grp.getAllGroups().Select(g => AssignGroup(g, terminalID)).ToArray();
            m_term.UnSync(terminalID, pSyncInfo.SyncTypeID, syncTime);
            return ret;
        }

        /// <summary>Groups are flagged, never queued for deletion one by one, so there is no deleted group to hand out: -1.</summary>
        public int GetDeletedGroupSync(string terminalID)
        {
            Log.Info("GetDeletedGroupSync terminal:" + terminalID + ", no group delete queue");
            return -1;
        }

        /// <summary>
        /// A group the terminal added or changed: saved (a negative ID gets a new one) or updated,
        /// and the other terminals are flagged; its access rights on this terminal are replaced by
        /// the ones sent.
        /// </summary>
        public void AddGroups(Group grp, string terminalID)
        {
            DepartmentMap dept = m_dept.getDepartment(grp.departmentID);
            if (dept == null)
            {
                Log.Error(String.Format("AddGroups: invalid department {0} for group {1}", grp.departmentID, grp.groupID));
                return;
            }
            GroupMap gmap = grp.groupID < 0 ? null : m_grp.getGroups(grp.groupID);
            if (gmap == null)
            {
                gmap = new GroupMap();
                gmap.GroupID = grp.groupID < 0 ? m_grp.GenerateGroupID() : grp.groupID;
                gmap.GroupName = grp.groupName;
                gmap.DepartmentMap = dept;
                m_grp.Save(gmap, terminalID);
            }
            else
            {
                gmap.GroupName = grp.groupName;
                gmap.DepartmentMap = dept;
                m_grp.Update(gmap, terminalID);
            }
            foreach (int accessID in m_grp.getGroupRights(gmap.GroupID, terminalID).Select(r => r.AccessID).Distinct().ToList())
            {
                m_grp.DeleteAccessRightsByID(gmap.GroupID, accessID, terminalID);
            }
            SaveRights(grp, gmap.GroupID, terminalID);
        }

        /// <summary>
        /// A group of a terminal merged into the server: a group ID the server has is left as it
        /// is; a new one keeps its ID, with "_ID" added to a name its department already has.
        /// </summary>
        public void AddGroups(Group grp)
        {
            if (m_grp.getGroups(grp.groupID) != null) return;
            DepartmentMap dept = m_dept.getDepartment(grp.departmentID);
            if (dept == null)
            {
                Log.Error(String.Format("AddGroups(merge): invalid department {0} for group {1}", grp.departmentID, grp.groupID));
                return;
            }
            GroupMap gmap = new GroupMap();
            gmap.GroupID = grp.groupID;
            gmap.GroupName = m_grp.IsGroupNameExist(dept.DepartmentID, grp.groupID, grp.groupName)
                ? grp.groupName + "_" + grp.groupID : grp.groupName;
            gmap.DepartmentMap = dept;
            m_grp.Save(gmap, "");
            SaveRights(grp, gmap.GroupID, null);
        }

        /// <summary>
        /// After a merge: the data layer gives the next group the ID after the highest stored one,
        /// so the merged IDs are already accounted for; the next ID is logged.
        /// </summary>
        public void UpdateUID()
        {
            Log.Info("Groups merged, next group ID: " + m_grp.GenerateGroupID());
        }

        //----------------- Support Function -------------------

        /// <summary>Stores the group's access rights, eight rows each; a right without a terminal gets pTerminalID.</summary>
        private void SaveRights(Group grp, int pGroupID, string pTerminalID)
        {
            if (grp.accessRight == null || grp.accessRight.Length == 0) return;
            List<GroupRightsMap> rows = new List<GroupRightsMap>();
            foreach (AccessRight right in grp.accessRight.Where(r => r != null))
            {
                int accessID = m_grp.GenerateAccessID();
                string[] patterns = { right.SunTimePattern, right.MonTimePattern, right.TueTimePattern, right.WedTimePattern,
                                      right.ThurTimePattern, right.FriTimePattern, right.SatTimePattern, right.HolTimePattern };
                for (int day = 0; day < 8; day++)
                {
                    GroupRightsMap row = new GroupRightsMap();
                    row.AccessID = accessID;
                    row.AccessRightName = right.AccessRightName;
                    row.GroupID = pGroupID;
                    row.QuickAccess = right.quickAccess;
                    row.TerminalSN = String.IsNullOrEmpty(right.terminalSN) ? pTerminalID : right.terminalSN;
                    row.WeekDay = ((Weekday)day).ToString();
                    row.TimePattern = patterns[day];
                    rows.Add(row);
                }
            }
            m_grp.SaveAccessRights(rows.ToArray());
        }

        /// <summary>The wire group with the access rights it has on the terminal, one per AccessID.</summary>
        private Group AssignGroup(GroupMap gmap, string terminalID)
        {
            Group grp = new Group();
            grp.groupID = gmap.GroupID;
            grp.groupName = gmap.GroupName;
            grp.departmentID = gmap.DepartmentMap == null ? 0 : gmap.DepartmentMap.DepartmentID;
            List<AccessRight> rights = new List<AccessRight>();
            foreach (IGrouping<int, GroupRightsMap> rows in m_grp.getGroupRights(gmap.GroupID, terminalID).GroupBy(r => r.AccessID))
            {
                AccessRight right = new AccessRight();
                foreach (GroupRightsMap row in rows)
                {
                    right.AccessRightName = row.AccessRightName;
                    right.quickAccess = row.QuickAccess;
                    right.terminalSN = row.TerminalSN;
                    Weekday day;
                    if (!Enum.TryParse(row.WeekDay, true, out day)) continue;
                    switch (day)
                    {
                        case Weekday.SUNDAY: right.SunTimePattern = row.TimePattern; break;
                        case Weekday.MONDAY: right.MonTimePattern = row.TimePattern; break;
                        case Weekday.TUESDAY: right.TueTimePattern = row.TimePattern; break;
                        case Weekday.WEDNESDAY: right.WedTimePattern = row.TimePattern; break;
                        case Weekday.THURSDAY: right.ThurTimePattern = row.TimePattern; break;
                        case Weekday.FRIDAY: right.FriTimePattern = row.TimePattern; break;
                        case Weekday.SATURDAY: right.SatTimePattern = row.TimePattern; break;
                        case Weekday.HOLIDAY: right.HolTimePattern = row.TimePattern; break;
                    }
                }
                rights.Add(right);
            }
            grp.accessRight = rights.ToArray();
            return grp;
        }
    }
}
