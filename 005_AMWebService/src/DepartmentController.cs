/*
 * Bridges department data between the web service and DepartmentDAO, converting between the wire
 * type Department and the persistence type DepartmentMap through the two Assign helpers. Terminal
 * synchronisation works through per-terminal sync records. GetDepartment and
 * GetDeletedDeparmentSync read pending records and delete each one as they hand it out.
 * GetDepartment2 deletes the records the caller acknowledges by ID and then returns the requested
 * departments. DumpDepartment2SQLite writes the whole department table as SQL statements, and the
 * one DAO is built in the constructor and disposed with the controller.
 */
using System;
using System.IO;
using System.Web;
using System.Collections.Generic;
using System.Linq;
using AccessManagerCore;
using log4net;

namespace AMWebService
{
    public class DepartmentController : BaseController
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Created once in the constructor, shared by every method, and released only through
        /// Dispose(true).
        /// </summary>
        private DepartmentDAO m_dept;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only an explicit dispose releases the DAO; a call with disposing false does
                // nothing here.
                m_dept.Dispose();
            }
        }

        //---------- constructor ------------
        public DepartmentController(nHibernateSession nSession)
        {
            // Each controller gets its own DAO built on the session factory of the given session
            // wrapper.
            m_dept = new DepartmentDAO(nSession.SessionFactory);
        }

        //--------------  DEPT ---------------
        public void AddDepartment(Department dept, string terminalID)
        {
            DepartmentMap data;

            // The incoming ID is kept as is, and the save goes through the overload that also
            // takes the terminal ID.
            data = AssignDepartmentMap(dept);
            try
            {
                m_dept.Save(data, terminalID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Department[] GetDepartment(string terminalID, syncType lastsync)
        {
            IList<DepartmentSyncMap> syncList = new List<DepartmentSyncMap>();
            Department[] ret = null;

            // Only ADD and UPDATE pick a sync list; any other syncType leaves the list empty and
            // falls into the cleanup branch below.
            switch (lastsync)
            {
                case syncType.DEPARTMENTADD:
                    {
                        Log.Info("getDepartment - ADD");
                        syncList = m_dept.getDepartmentSync("NEW", terminalID);
                    }
                    break;
                case syncType.DEPARTMENTUPDATE:
                    {
                        Log.Info("getDepartment - UPDATE");
                        syncList = m_dept.getDepartmentSync("UPDATE", terminalID);
                    }
                    break;
            }
            Log.Debug(String.Format("getDepartment SyncListCount: {0} ", syncList.Count));
            if (syncList.Count > 0)
            {
                // The array is sized to the number of sync records, so a record whose department
                // no longer exists leaves a null slot instead of shrinking the result.
                ret = new Department[syncList.Count];
                DepartmentMap deptmap;
                for (int i = 0; i < syncList.Count; i++)
                {
                    deptmap = m_dept.getDepartment(syncList[i].DepartmentID);
                    if (deptmap != null)
                    {
                        ret[i] = AssignDepartment(deptmap);
                    }
                    else
                    {
                        Log.Error("No department found");
                    }
                    // The sync record is removed whether or not its department was found, so the
                    // same record is not handed out on the next call.
                    m_dept.RemoveDepartmentSync(syncList[i].ID);
                }
            }
            else
            {
                Log.Error("No department found");
                // With no pending records the terminal's sync state for this type is cleaned, and
                // null rather than an empty array is returned.
                m_dept.CleanDeptSync(lastsync, terminalID);
            }

            return ret;
        }

        public Department[] GetDepartment2(string terminalID, SyncInfo pSyncInfo)
        {
            List<Department> ret = new List<Department>();
            DepartmentMap deptmap;
            Department dept;
            int i = 0;

            //remove ref
            if (pSyncInfo.SyncItemIDs.Length >= 1)
            {
                // Acknowledged sync records are deleted first, then the departments named in
                // SyncDataIDs are returned; the two lists are walked independently and need not
                // have the same length.
                for (i = 0; i < pSyncInfo.SyncItemIDs.Length; i++)
                {
                    m_dept.RemoveDepartmentSync(pSyncInfo.SyncItemIDs[i]);
                }
                //get data
                for (i = 0; i < pSyncInfo.SyncDataIDs.Length; i++)
                {
                    dept = new Department();
                    // For a delete only the ID is known, so the object added to the result
                    // carries just that ID.
                    if (pSyncInfo.SyncTypeID == syncType.DEPARTMENTDELETE)
                    {
                        dept.departmentID = Convert.ToInt32(pSyncInfo.SyncDataIDs[i]);
                        ret.Add(dept);
                    }
                    else
                    {
                        // For add or update, an ID whose department is missing is skipped, so the
                        // result can be shorter than SyncDataIDs.
                        deptmap = m_dept.getDepartment(Convert.ToInt32(pSyncInfo.SyncDataIDs[i]));
                        if (deptmap != null)
                        {
                            dept = AssignDepartment(deptmap);
                            ret.Add(dept);
                        }
                    }
                }
            }
            else
            {
                //push all
                if (pSyncInfo.SyncTypeID == syncType.DEPARTMENTUPDATE)
                {
                    // With nothing acknowledged, only an UPDATE request returns every department;
                    // any other type returns an empty array.
                    IList<DepartmentMap> deptmaps = new List<DepartmentMap>();

                    deptmaps = m_dept.getDepartments();
                    for (i = 0; i < deptmaps.Count; i++)
                    {
                        dept = AssignDepartment(deptmaps[i]);
                        ret.Add(dept);
                    }
                }
            }

            return ret.ToArray();
        }

        public int GetDeletedDeparmentSync(string terminalID)
        {
            IList<DepartmentSyncMap> syncList;

            Log.Info("getDeletedDepartmentSync");
            // Hands out one deleted department per call by removing the first pending DELETE
            // record and returning its department ID, so a terminal keeps calling until it gets
            // -1.
            syncList = m_dept.getDepartmentSync("DELETE", terminalID);
            if (syncList.Count > 0)
            {
                Log.Debug(String.Format("dsync_list : {0}", syncList.Count));
                m_dept.RemoveDepartmentSync(syncList[0].ID);
                return syncList[0].DepartmentID;
            }

            Log.Error("No department found");
            // -1 means nothing is pending, returned after the terminal's delete sync state has
            // been cleaned.
            m_dept.CleanDeptSync(SyncType.DEPARTMENTDELETE, terminalID);

            return -1;
        }

        public void DumpDepartment2SQLite(string terminalID, StreamWriter sw)
        {
            IList<DepartmentMap> deptmaps = null;
            String line;

            try
            {
                deptmaps = m_dept.RetrieveAll();
                // The DELETE is written only when at least one department exists, so an empty
                // table produces no output at all.
                if ( deptmaps.Count > 0 )
                {
                    line = String.Format("DELETE FROM DB_EMPLOYEEDEPT_T;\n");
                    sw.Write(line);

                    foreach (DepartmentMap deptmap in deptmaps)
                    {
                        // Single quotes are doubled before the values go into quoted literals, a
                        // null value formats as an empty literal, and RoleID is always written as
                        // 0.
                        line = String.Format("INSERT INTO DB_EMPLOYEEDEPT_T (DepartmentID, DeptShortDesc, DeptLongDesc, RoleID) VALUES({0}, '{1}', '{2}',0);\n",
                                deptmap.DepartmentID, EscapeSqlLiteral(deptmap.DepartmentName), EscapeSqlLiteral(deptmap.DepartmentDesc));
                        sw.Write(line);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the writer can be left holding the DELETE
                // with only some of the INSERTs.
                Log.Error("DumpDepartment2SQLite:" + ex.ToString());
            }
            finally
            {
            }
        }

        public void AddDepartment(Department dept)
        {
            try
            {
                // A department whose ID already exists is skipped without error, so repeating the
                // call for the same ID adds nothing.
                if ( ! m_dept.IsDeptIDExist(dept.departmentID) )
                {
                    DepartmentMap deptMap = new DepartmentMap();

                    deptMap.DepartmentID = dept.departmentID;
                    if (m_dept.IsDeptNameExist(dept.departmentName))
                    {
                        // A clashing name gets the ID appended, so an incoming Sales with ID 7 is
                        // stored as Sales_7.
                        deptMap.DepartmentName = dept.departmentName + "_" + Convert.ToString(dept.departmentID);
                    }
                    else
                    {
                        deptMap.DepartmentName = dept.departmentName;
                    }
                    deptMap.DepartmentDesc = dept.departmentDescription;
                    m_dept.Save(deptMap);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void UpdateDepartmentUID()
        {
            try
            {
                // The DAO's last department ID is read and passed straight back to UpdateUID.
                m_dept.UpdateUID( m_dept.getDepartmentLastID() );
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //----------------- Support Function -------------------    
        private Department AssignDepartment(DepartmentMap deptMap)
        {
            Log.Info("AssignDepartment");
            // Plain copy of the three fields; AssignDepartmentMap below is the reverse mapping.
            Department ret = new Department
            {
                departmentID = deptMap.DepartmentID,
                departmentName = deptMap.DepartmentName,
                departmentDescription = deptMap.DepartmentDesc
            };

            return ret;
        }

        private DepartmentMap AssignDepartmentMap(Department dpt)
        {
            DepartmentMap ret = new DepartmentMap
            {
                DepartmentID = dpt.departmentID,
                DepartmentName = dpt.departmentName,
                DepartmentDesc = dpt.departmentDescription
            };

            return ret;
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubling each quote turns it's into it''s, which stays inside its quoted SQL
            // literal; null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
